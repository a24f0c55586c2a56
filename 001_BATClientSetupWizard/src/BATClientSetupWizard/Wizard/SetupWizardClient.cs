/*
 * Builds the client setup wizard's pages and the form that hosts them. The installer decides the
 * flow: the welcome page leads to remove-or-repair when the product is installed, to removing the
 * previous version when an older one exists, and otherwise to directory selection. The form is
 * created on first access to Wizard with the stored state type, so that type is assigned before
 * any page is added.
 */
namespace BATClientSetupWizard.Wizard
{
    #region Using Directives

    using System;
    using System.Globalization;
    using System.Windows.Forms;

    using BATClientSetupWizard.Wizard.State;
    using FormsFramework.Windows.Forms;
    using FormsFramework.Windows.Forms.Wizards;
    using FrameworkBase;
    using FrameworkBase.Utils;
    using InstallFramework;
    using InstallFramework.Common;
    using InstallFramework.Windows.Forms.Wizards;
    using InstallFramework.Windows.Forms.Wizards.Common;

    #endregion

    public class SetupWizardClient
    {
        #region Methods
        public SetupWizardClient(InstallerBase aInstaller, Type aWizardStateType)
        {
            _mWizardStateType = aWizardStateType;

            bool IsInstalled = aInstaller.IsInstalled;
            // The welcome page receives the next step id and the two-part version, e.g. "3.16"
            // from 3.16.0.0.
            Wizard.PageAdd(new StepWelcome(IsInstalled ?
                (int)WizardStepClient.wsRemoveOrRepair : aInstaller.IsOlderVersionInstalled ?
                (int)WizardStepClient.wsPreviousRemove : (int)WizardStepClient.wsDirectory,
                aInstaller.Version.ToString(2)), PageType.ptStart);
            
            if (aInstaller.IsOlderVersionInstalled)
            {
                Wizard.PageAdd(new StepPreviousUninstall(aInstaller), PageType.ptNormal);
            }

            // An installed product shows the remove-or-repair page in place of directory
            // selection.
            Wizard.PageAdd(IsInstalled ? (WizardPage)new StepRemoveOrRepair() : new StepDirectory(aInstaller), PageType.ptNormal);
            Wizard.PageAdd(new StepSetup(), PageType.ptNormal);
            Wizard.PageAdd(new StepFinish(), PageType.ptFinish);
            Wizard.PageAdd(new StepCancel(), PageType.ptCancel);

            Wizard.Text = ResourceUtils.CustomStringGet(@"000114", InstallFrameworkDefs.RESOURCE_ASSEMBLY);

            // Culture and UI culture are set to en-US after the pages are added.
            FrameworkBaseDefs.CurrentCulture = new CultureInfo(((int)FrameworkBase.LCID.EN_US));
            FrameworkBaseDefs.CurrentUICulture = new CultureInfo(((int)FrameworkBase.LCID.EN_US));
        }
        #endregion

        #region Fields & Properties

        private InstallWizardForm _mWizard;
        private readonly Type _mWizardStateType;

        public WizardStateClient State
        {
            // Casts the form's state, so the type passed to the constructor has to derive from
            // WizardStateClient.
            get { return (WizardStateClient)Wizard.State; }
        }

        public InstallWizardForm Wizard
        {
            get
            {
                if (_mWizard == null)
                {
                    _mWizard = new InstallWizardForm(null, string.Empty,
                                                AdvancedImageCollection.ImageGet(
                                                    InstallFrameworkDefs.RESOURCE_ASSEMBLY, 
                                                    "background.gif"), 
                                                _mWizardStateType);
                }

                return _mWizard;
            }
        }

        #endregion
    }
}
