/*
 * Specializes the client installer for the desktop executable. It supplies the product names, the
 * config file name and the file list from the install archive embedded in the setup assembly, and
 * hooks desktop steps into the install lifecycle. On install it writes the license type to both
 * the license helper and the desktop settings, then saves the entered serial key. It also
 * associates two file extensions with the installed executable and adds that executable to the
 * Windows Firewall authorized list. On uninstall it sets the same license type and removes the
 * license. Other code reaches the object through Instance, which casts the framework's current
 * installer.
 */
using System;
using System.Diagnostics;
using System.IO;
using FormsFramework;
using InstallFramework;
using InstallFramework.Common;
using System.Windows.Forms;
using BATDesktopInstall.Wizard.State;
using LorsaZo;
using LorsaZo.Windows.Forms;
using BATClientSetupWizard.Wizard;
using System.Collections.Specialized;
using Install.Utils;

namespace BATDesktopInstall.Wizard
{
  public class DesktopInstaller: ClientInstaller
  {

    #region Private Constants
    private const string BAT_DESKTOP = "BATDesktop.exe";
    #endregion Private Constants

    public override string AppConfigFileName
    {
      get
      {
        // Produces "BATDesktop.exe.config", the usual .NET application config name that sits next
        // to the executable.
        return String.Format( "{0}.config", BAT_DESKTOP );
      }
    }

		public override StringCollection FilesList
		{
			get
			{
				// These are the names of the non-directory entries in the embedded Install.zip,
				// built once by ResourceManager and cached there.
				return global::Install.Utils.ResourceManager.FilesList;
			}
		}

    public static DesktopInstaller Instance
    {
      get
      {
        // Because this is an as-cast, it yields null when the framework's current installer is
        // some other installer type.
        return InstallerBase.Current as DesktopInstaller;
      }
    }

    protected override bool ShouldInstallStartUpBat
    {
      get
      {
        return false; //should never be the case for desktop
      }
    }

		public override string Company
		{
			get
			{
				return LorsaZoDefs.ASSEMBLY_COMPANY;
			}
		}

    /// <summary>
    /// Hides the base State with the desktop-typed state; the getter throws InvalidCastException if
    /// the base holds a state of another type.
    /// </summary>
    public new BATDesktopInstall.Wizard.State.WizardStateDesktop State
    {
      get
      {
        return (BATDesktopInstall.Wizard.State.WizardStateDesktop)base.State;
      }
      set
      {
        base.State = value; 
      }
    }

		private string _Product;
    public override string Product
    {
      get
      {
				// Read lazily from the resource assembly's custom strings. The test is
				// IsNullOrEmpty, so an empty result is fetched again on each get.
				if( string.IsNullOrEmpty( _Product ) )
				{
					_Product = FrameworkBase.Utils.ResourceUtils.CustomStringGet( "Product", InstallFrameworkDefs.RESOURCE_ASSEMBLY );
				}
				return _Product;
      }
    }

		private string _ProductGroupName;
    public override string ProductGroupName
    {
      get
      {
				if( string.IsNullOrEmpty( _ProductGroupName ) )
				{
					// Cached the same way as Product; an empty string is not cached.
					_ProductGroupName = FrameworkBase.Utils.ResourceUtils.CustomStringGet( "ProductGroupName", InstallFrameworkDefs.RESOURCE_ASSEMBLY );
				}
				return _ProductGroupName;
      }
    }

    public override string ProductGroupNameConst
    {
      get
      {
        return "Business Analysis Tool";
      }
    }

    public override string ProductShortName
    {
      get
      {
        return "Desktop";
      }
    }
    
    /// <summary>
    /// Private, and hands the executable name to the base installer.
    /// </summary>
    private DesktopInstaller()
      : base( BAT_DESKTOP )
    {
      
    }

		protected override void LicenseInstall()
		{
			base.LicenseInstall(); 

      try
      {
        // The module type is set before the license helper is used.
        MideLia.ModuleType = ModuleType.mtDesktop;
	
			  BATDesktop.AppSettings.BATDesktopRegSettings settings = BATDesktop.AppSettings.BATDesktopRegSettings.Instance;
        License.LicenseHelper helper= License.LicenseHelper.Instance;
        // The license scope follows the install type: itAllUsers maps to ltAllUsers, and any other
        // type maps to ltCurrentUser.
        BATDesktopLicenser.LicenseType lt = this.InstallType == InstallType.itAllUsers ? BATDesktopLicenser.LicenseType.ltAllUsers : BATDesktopLicenser.LicenseType.ltCurrentUser;
			  helper.LicenseType = lt;
			  settings.LicenseType = lt;
			  // The settings are saved before the key is stored, so the stored license type
			  // matches the saved key.
			  settings.Save();
			  License.LicenseHelper.Instance.LicenseSave( State.SerialKey.Key );
      }
      catch( Exception ex )
      {
        FrameworkBase.Log.Tracer.Write( TraceLevel.Error, "LicenseInstall", ex.Message );
        // The exception is rethrown after logging, so a license failure propagates to the caller,
        // whereas RegistriesInstall only logs its failures.
        throw;
      }
		}

    protected override void RegistriesInstall()
    {
      try
      {
			  base.RegistriesInstall();
        string desktopPath = Path.Combine( InstallDirectory, BAT_DESKTOP );
        // The nwb and cub extensions are both tied to the executable's full path inside
        // InstallDirectory.
        ExtensionAssociate( "nwb", desktopPath, desktopPath );
        ExtensionAssociate( "cub", desktopPath, desktopPath );
      }
      catch( Exception ex )
      {
        // The exception is logged and swallowed, so a failed association does not propagate.
        FrameworkBase.Log.Tracer.Write( TraceLevel.Error, "RegistriesInstall", ex );
      }
    }

    protected override void SetupFinish( bool aIsInstalling )
    {
      base.SetupFinish( aIsInstalling );
      if( ! aIsInstalling )
      {
        try
        {
          // Uses the same mapping from install type to license type as LicenseInstall, and sets it
          // before LicenseRemove runs.
          License.LicenseHelper.Instance.LicenseType = this.InstallType == InstallType.itAllUsers ? BATDesktopLicenser.LicenseType.ltAllUsers : BATDesktopLicenser.LicenseType.ltCurrentUser; 
          License.LicenseHelper.Instance.LicenseRemove();
        }
        catch( Exception ex )
        {
          FrameworkBase.Log.Tracer.WriteError( "SetupFinish", ex.Message );
        }
      }
      else
      {
        try
        {
          // Runs only on install; the application is registered under its executable name, and any
          // failure is only logged.
          FrameworkBase.Utils.WindowsFirewallUtils.AuthorizedApplicationAdd( BAT_DESKTOP, Path.Combine( InstallDirectory, BAT_DESKTOP ) );
        }
        catch( Exception ex )
        {
          FrameworkBase.Log.Tracer.WriteError( "SetupFinish", ex.Message );
        }
      }
    }
    protected override void SetupStart( bool aIsInstalling )
    {
      base.SetupStart( aIsInstalling );
      // Takes the starting assembly location from MainClass once the base start step has run.
      StartingAssemblyPath = MainClass.StartingAssemblyLocation;
    }
	}
}
