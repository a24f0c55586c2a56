/*
 * Bit flags marking a button as accept, cancel, both, or neither (zero).
 */
namespace FormsFramework
{
  using System;

  [Flags]
  internal enum ActionButtonKind
  {
    Default = 0x0,
    Accept = 0x1,
    Cancel = 0x2
  };
}
