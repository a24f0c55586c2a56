/*
 * Callback signature taking a code and two pointer-sized parameters, returning a pointer-sized
 * result.
 */
namespace FormsFramework.Utils.Hooks
{
  using System;

  public delegate IntPtr Hook(int ncode, IntPtr wParam, IntPtr lParam);
}
