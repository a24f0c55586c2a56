/*
 * Adds installer behaviour to the wizard page type. InstallWizardPage carries an opt-in flag for
 * handling page changes on cancel and takes its resources from the wizard. StepBase, the base of
 * the setup steps, fixes the page size, the resource assembly and the state type.
 */
using System;
using System.Drawing;
using System.Reflection;
using FormsFramework.Common;
using InstallFramework.Wizard;

namespace InstallFramework.Windows.Forms.Wizards{
	public class InstallWizardPage : FormsFramework.Windows.Forms.Wizards.WizardPage{
    private Boolean _HandlesPageChangeOnCancel;

    [System.ComponentModel.DefaultValue(false)]
    public Boolean HandlesPageChangeOnCancel{
      get { return _HandlesPageChangeOnCancel; }
      set{ _HandlesPageChangeOnCancel = value; }
    }

    protected override Assembly ResourceAssembly {
      get { return (Wizard as IMultiLanguage).ResourceAssembly; }
    }
  }
}

namespace InstallFramework.Windows.Forms.Wizards.Common{
	public class StepBase : InstallWizardPage{
		protected StepBase(){
      this.Size = new Size(506,270); 
		}

    protected WizardStateInstall WizardState {
      // The cast throws if the wizard state is not a WizardStateInstall.
      get { return (WizardStateInstall)base.WizardState; }
    }

    protected override Assembly ResourceAssembly{
      get { return InstallFrameworkDefs.RESOURCE_ASSEMBLY; }
    }
	}
}
