/*
 * Desktop wizard state that adds an evaluation flag, a lazily created serial key object and a
 * settable version to the client state. It also builds the default install destination the first
 * time it is requested.
 */
using System;
using BATClientSetupWizard.Wizard;
using System.Windows.Forms;
using BATClientSetupWizard.Wizard.State;
using InstallFramework;

namespace BATDesktopInstall.Wizard.State
{
	public class WizardStateDesktop: WizardStateClient
	{
    private Destination _Destination;
    public override Destination Destination
    {
      get
      {
        // Built once and reused. For example, the program directory becomes
        // "{ProgramFiles}\{ProductGroupName}\{Version}\Desktop", and the data directory has the
        // same shape under LocalApplicationData.
        if( _Destination == null )
        {
          string dir = String.Format( @"{0}\{1}\{2}\{3}", Environment.GetFolderPath( Environment.SpecialFolder.ProgramFiles ), DesktopInstaller.Instance.ProductGroupName, DesktopInstaller.Instance.Version, DesktopInstaller.Instance.ProductShortName );
          string dirAppData = string.Format( @"{0}\{1}\{2}\{3}", Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData ), DesktopInstaller.Instance.ProductGroupName, DesktopInstaller.Instance.Version, DesktopInstaller.Instance.ProductShortName );
          // An admin login selects an all-users install; any other login selects a
          // current-user-only install.
          _Destination = new Destination( dir, dirAppData, DesktopInstaller.Instance.IsLoggedAsAdmin ? InstallType.itAllUsers : InstallType.itMeOnly );
        }
        return _Destination;
      }
    }

    /// <summary>
    /// Starts as true and changes only through the setter.
    /// </summary>
    private bool _IsEvaluation = true;
		public bool IsEvaluation
		{
			get
			{
				return _IsEvaluation;
			}
			set
			{
				_IsEvaluation = value; 
			}
		}

	  private SerialKeyClass _SerialKey;
    public SerialKeyClass SerialKey
	  {
		  get
		  {
			  // Created on first access, so the same key object persists across wizard steps.
			  return _SerialKey ?? ( _SerialKey = new SerialKeyClass() );
		  }
	  }

    private Version _Version;
    public override Version Version
    {
      get
      {
        return _Version;
      }
      set
      {
        _Version = value; 
      }
    }
  }
}
