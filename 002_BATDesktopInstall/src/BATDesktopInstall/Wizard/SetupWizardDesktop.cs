/*
 * Builds the page sequence of a desktop setup wizard from the installer's state, then sets the
 * caption and switches the framework culture to English (United States). The constructor checks
 * whether the product or an older version is installed. It adds a start page whose jump target
 * depends on that, then either a remove-or-repair page or the fresh-install pages, and finally the
 * setup, finish and cancel pages. The wizard form is created lazily, and State exposes its state
 * object cast to the desktop type.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using FormsFramework.Windows.Forms.Wizards;
using FormsFramework.Windows.Forms;
using InstallFramework;
using InstallFramework.Common;
using InstallFramework.Windows.Forms.Wizards;
using InstallFramework.Windows.Forms.Wizards.Common;
using FrameworkBase;
using FrameworkBase.Utils;
using BATClientSetupWizard.Wizard;
using BATDesktopInstall.Wizard.State;

namespace BATDesktopInstall.Wizard {
	public class SetupWizardDesktop : UserControl {
		/// <summary>
		/// Step numbers passed to page constructors to pick which step follows.
		/// </summary>
		private const int INSTALL_STEP = 1;
		private const int PREVIOUS_VERSION_UNINSTALL_STEP = 2;
		private const int DIRECTORY_STEP = 12;
		private const int NEW_VERSION_CHECK_STEP = 13;
		private const int SERIALKEY_STEP = 14;

		private InstallWizardForm _Wizard;

		private System.ComponentModel.IContainer components = null;

		public SetupWizardDesktop(InstallerBase aInstaller, bool aIsDownloadedVersion) {
			bool lInstalled = aInstaller.IsInstalled;

            // Pasos constantes en comun
			Wizard.PageAdd(new StepWelcome(lInstalled ? INSTALL_STEP : aInstaller.IsOlderVersionInstalled ? PREVIOUS_VERSION_UNINSTALL_STEP : (aIsDownloadedVersion || IsLocalViewer) ? DIRECTORY_STEP : NEW_VERSION_CHECK_STEP, aInstaller.Version.ToString(2)), PageType.ptStart);
            if (aInstaller.IsOlderVersionInstalled)
            {
                Wizard.PageAdd(new StepPreviousUninstall(aInstaller, (aIsDownloadedVersion || IsLocalViewer) ? DIRECTORY_STEP : NEW_VERSION_CHECK_STEP, false), PageType.ptNormal);
            }

			if (lInstalled) {
                // Modifica o borra una instalación existente
				Wizard.PageAdd(new StepRemoveOrRepair(), PageType.ptNormal);
			} else {
                // IsBeta and IsLocalViewer both return false, so a fresh install always gets the
                // license and serial-key pages, and gets the version check whenever the build was
                // not downloaded.
                if (!IsBeta && !IsLocalViewer)
                {
                    Wizard.PageAdd(new StepLicenseAgreement(), PageType.ptNormal);
                }
				if (!aIsDownloadedVersion && !IsLocalViewer)
                {
					Wizard.PageAdd(new StepNewVersionCheck(IsBeta?DIRECTORY_STEP:SERIALKEY_STEP), PageType.ptNormal);
				}
                Wizard.PageAdd(new StepPrerequisites(), PageType.ptNormal);
                if (!IsBeta && !IsLocalViewer) {
                    Wizard.PageAdd(new StepSerialKey(), PageType.ptNormal);
                }
                Wizard.PageAdd(new StepDirectory(aInstaller), PageType.ptNormal);
            }

			Wizard.PageAdd(new StepSetup(), PageType.ptNormal);
            Wizard.PageAdd(new StepFinish(), PageType.ptFinish);
            Wizard.PageAdd(new StepCancel(), PageType.ptCancel);

			this.Wizard.Text = ResourceUtils.CustomStringGet("Caption_Setup", InstallFrameworkDefs.RESOURCE_ASSEMBLY);

			// 1033 is the Windows locale id for English (United States).
			FrameworkBaseDefs.CurrentCulture   = new CultureInfo(1033);
			FrameworkBaseDefs.CurrentUICulture = new CultureInfo(1033);
		}

        bool IsBeta {
            get {
                return false;
            }
        }

        bool IsLocalViewer {
            get {
                return false;
            }
        }

		public WizardStateDesktop State {
			get {
				return (WizardStateDesktop)Wizard.State;
			}
		}

		public InstallWizardForm Wizard {
			get {
				// Created on first access, which the constructor's first PageAdd triggers; the
				// type passed here matches the cast in State.
				if (_Wizard == null) _Wizard = new InstallWizardForm(
					null, 
					String.Empty, 
					AdvancedImageCollection.ImageGet(
					InstallFrameworkDefs.RESOURCE_ASSEMBLY, 
					"Wizard.png"), 
					typeof(WizardStateDesktop)
					);

				return _Wizard;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion
	}
}
