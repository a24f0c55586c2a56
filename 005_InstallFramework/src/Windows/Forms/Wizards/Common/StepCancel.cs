/*
 * Fills the wizard page that StepSetup routes to after a cancelled run. ShowProcess runs the base
 * logic and then calls ControlsUpdate. ControlsUpdate sets the header and two body texts, choosing
 * uninstall or install wording from the installer and wizard state. ShowProcess then hides the
 * wizard header, sets a side logo and allows the window to close.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using InstallFramework.Common;
using FormsFramework.Windows.Forms;

namespace InstallFramework.Windows.Forms.Wizards.Common{
	public class StepCancel : StepBase{
		private InstallerBase _installer = InstallerBase.Current;

		private IContainer components;
		private AdvancedLabel _lblUpperText;
		private AdvancedLabel _lblLowerText;
		private AdvancedLabel _lblHeader;

		#region ctor
		public StepCancel(){
			InitializeComponent();
	  }
		#endregion

		#region Methods
		private void ControlsUpdate(){
			String key = "StepCancel_LBL_Header";
			_lblHeader.Text = CustomStringGet(key);

			// Removal covers both a plain uninstall and a removal chosen through modify; either
			// one selects the Uninstall keys for both body labels.
			Boolean isUninstalling = _installer.IsBeingRemoved || WizardState.IsBeingRemovedOnModify;

			String keyUpperText = isUninstalling
				? "StepCancelUninstall_LBL_UpperText"
				: "StepCancelInstall_LBL_UpperText";
			_lblUpperText.Text = CustomStringGet(keyUpperText);

			String keyLowerText = isUninstalling
				? "StepCancelUninstall_LBL_LowerText"
				: "StepCancelInstall_LBL_LowerText";
			_lblLowerText.Text = CustomStringGet(keyLowerText);
		}
		#endregion

		#region Page Methods
		protected override void ShowProcess(){
			base.ShowProcess();

			ControlsUpdate();
			Wizard.HeaderVisible = false;
			Wizard.LogoLeft = ImageGet("LogoLeft_StepCancel.png");
			// CanClose is set back to true because StepSetup turns it off while cancelling.
			Wizard.CanClose = true;
		}
		#endregion

		#region Properties
		protected override Int32 ID {
			get { return InstallFrameworkDefs.PAGE_ID_CANCEL; }
		}

		protected override String PageDescription {
			get { return CustomStringGet("StepCancel_Description"); }
		}

		protected override String PageTitle{
			get { return CustomStringGet("StepCancel_Title"); }
		}
		#endregion

		#region Designer
		protected override void Dispose(bool disposing){
			if (disposing && components != null){
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent(){
			_lblUpperText = new AdvancedLabel();
			_lblHeader = new AdvancedLabel();
			_lblLowerText = new AdvancedLabel();
			SuspendLayout();
			// 
			// _lblUpperText
			// 
			_lblUpperText.Cursor = Cursors.Default;
			_lblUpperText.Location = new Point(0, 95);
			_lblUpperText.Margin = new Padding(0);
			_lblUpperText.Name = "_lblUpperText";
			_lblUpperText.Padding = new Padding(20, 0, 0, 0);
			_lblUpperText.Reference = null;
			_lblUpperText.ResourceID = "";
			_lblUpperText.Size = new Size(338, 54);
			_lblUpperText.TabIndex = 3;
			// 
			// _lblHeader
			// 
			_lblHeader.Cursor = Cursors.Default;
			_lblHeader.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
			_lblHeader.Location = new Point(0, 20);
			_lblHeader.Margin = new Padding(0);
			_lblHeader.Name = "_lblHeader";
			_lblHeader.Padding = new Padding(20, 0, 0, 0);
			_lblHeader.Reference = null;
			_lblHeader.ResourceID = "";
			_lblHeader.Size = new Size(338, 75);
			_lblHeader.TabIndex = 2;
			// 
			// _lblLowerText
			// 
			_lblLowerText.Cursor = Cursors.Default;
			_lblLowerText.Location = new Point(0, 165);
			_lblLowerText.Margin = new Padding(0);
			_lblLowerText.Name = "_lblLowerText";
			_lblLowerText.Padding = new Padding(20, 0, 0, 0);
			_lblLowerText.Reference = null;
			_lblLowerText.ResourceID = "";
			_lblLowerText.Size = new Size(338, 54);
			_lblLowerText.TabIndex = 4;
			// 
			// StepCancel
			// 
			Controls.Add(_lblLowerText);
			Controls.Add(_lblUpperText);
			Controls.Add(_lblHeader);
			Name = "StepCancel";
			ResumeLayout(false);
		}
		#endregion
	}
}
