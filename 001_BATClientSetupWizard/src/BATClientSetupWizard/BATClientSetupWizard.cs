using InstallFramework;
using System.Windows.Forms;
using System.Resources;
using BATClientSetupWizard.Wizard;

namespace BATClientSetupWizard
{
    /// <summary>
    /// Wizard definition for setup single machine.
    /// </summary>
    public static class BATClientSetupWizardDefs
    {
        /// <summary>
        /// From this version, the installer contains the config file for each module separately.
        /// </summary>
        public const string VERSION_WITH_FILESLIST = "1.29.0.0";
    }

    /// <summary>
	/// Client wizard steps.
	/// </summary>
    public enum WizardStepClient
    {
        /// <summary>
        /// Values are the page IDs that steps return from their ID property.
        /// </summary>
        wsDirectory = 0,
        wsRemoveOrRepair = 1,
        wsPreviousRemove = 2
    }
}
