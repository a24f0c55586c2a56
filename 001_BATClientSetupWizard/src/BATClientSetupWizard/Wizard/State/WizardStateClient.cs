/*
 * Wizard state exposing the Destination chosen on the directory page.
 */
namespace BATClientSetupWizard.Wizard.State
{
	#region Using Directives

	using InstallFramework.Wizard;

	#endregion

	public abstract class WizardStateClient : WizardStateInstall
	{
		public abstract Destination Destination
		{
			get;
		}
	}
}
