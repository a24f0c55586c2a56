/*
 * Base class for the local-cube wizard pages; it exposes the shared wizard state cast to this
 * wizard's WizardState type.
 */
using FormsFramework.Windows.Forms.Wizards;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Steps
{
    public class StepLCGBase : WizardPage
    {
        public StepLCGBase()
            : base()
        {
        }

        public new WizardState WizardState
        {
            get { return (WizardState)base.WizardState; }
        }
    }
}
