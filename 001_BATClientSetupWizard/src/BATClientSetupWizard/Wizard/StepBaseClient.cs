/*
 * Base for client wizard pages; exposes the shared state as WizardStateClient.
 */
namespace BATClientSetupWizard.Wizard
{
    #region Using Directives

    using BATClientSetupWizard.Wizard.State;
    using InstallFramework.Windows.Forms.Wizards.Common;

    #endregion

    public class StepBaseClient : StepBase
    {
        #region Methods

        public StepBaseClient()
        {
        }
        protected WizardStateClient WizardState
        {
            get
            {
                // Throws InvalidCastException if the wizard's state is another type.
                return (WizardStateClient)base.WizardState;
            }
        }
        #endregion
    }
}
