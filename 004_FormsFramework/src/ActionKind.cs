/*
 * Distinguishes fixed, custom and wizard command kinds for an action.
 */
namespace FormsFramework
{
  internal enum ActionKind
  {
    FixedCommand,
    CustomCommand,
    WizardCommand
  };
}
