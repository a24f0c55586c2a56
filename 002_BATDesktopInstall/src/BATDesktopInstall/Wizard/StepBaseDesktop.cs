/*
 * Base for the desktop wizard steps; it exposes the shared wizard state already cast to the
 * desktop type, and the cast throws for any other type.
 */
using System.Windows.Forms;
using BATDesktopInstall.Wizard.State;
using BATClientSetupWizard.Wizard;

namespace BATDesktopInstall.Wizard
{
	public class StepBaseDesktop: StepBaseClient
  {
    protected new BATDesktopInstall.Wizard.State.WizardStateDesktop WizardState
    {
      get
      {
        return (BATDesktopInstall.Wizard.State.WizardStateDesktop)base.WizardState;
      }
    }

	}
}
