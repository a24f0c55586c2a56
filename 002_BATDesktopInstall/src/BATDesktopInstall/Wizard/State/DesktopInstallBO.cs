/*
 * Base for the desktop wizard's business objects: one static field holds the wizard state for
 * every instance, and resources resolve from the runtime type's assembly.
 */
using System.Windows.Forms;
using InstallFramework.Business;
using System.Reflection;

namespace BATDesktopInstall.Wizard.State
{
	public class DesktopInstallBO: InstallBO
	{
    static private WizardStateDesktop _State;
    static internal WizardStateDesktop State
    {
			get
			{
				return _State;
			}
			set
			{
				_State = value; 
			}
    }

	  protected override Assembly ResourceAssembly
	  {
		  get
		  {
				return this.GetType().Assembly;
		  }
	  }

  }
}
