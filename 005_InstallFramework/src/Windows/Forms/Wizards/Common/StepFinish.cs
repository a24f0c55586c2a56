/*
 * Builds the final wizard page. On each show, ControlsUpdate sets the texts and decides which of
 * three options stay in the options panel. An option that does not apply is taken out of the panel
 * and its field is set to null. AcceptProcess later acts only on options whose field is still set
 * and checked: it opens the log, opens the readme file or launches the installed application.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using InstallFramework.Common;
using FrameworkBase.Log;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;

namespace InstallFramework.Windows.Forms.Wizards.Common{
	public class StepFinish : StepBase{
		private InstallerBase _installer = InstallerBase.Current;

		private IContainer components;
		private AdvancedLabel _lblText;
		private AdvancedLabel _lblHeader;
		private FlowLayoutPanel _pnlOptions;
		private AdvancedCheckEdit _chkLog;
		private AdvancedCheckEdit _chkReadme;
		private AdvancedCheckEdit _chkRunApplication;

		#region ctor
		public StepFinish(){
			InitializeComponent();
		}
		#endregion

		#region Methods
		private void ControlsUpdate(){
			_lblHeader.Text = CustomStringGet("StepFinish_LBL_Header");

			// This is the same removal test as on the cancel page: a plain uninstall or a removal
			// through modify picks the Uninstalled text.
			String key = _installer.IsBeingRemoved || WizardState.IsBeingRemovedOnModify
				? "StepFinish_LBL_Text_Uninstalled"
				: "StepFinish_LBL_Text_Installed";
      		_lblText.Text = CustomStringGet(key);

            _chkLog.Text = CustomStringGet("StepFinish_chkLog");
            _chkReadme.Text = CustomStringGet("StepFinish_chkReadme");
            _chkRunApplication.Text = CustomStringGet("StepFinish_chkRunApplication");
            
            if(String.IsNullOrEmpty(_installer.ReadmeFile)){
                _pnlOptions.Controls.Remove(_chkReadme);
                _chkReadme = null;
            }else{
                _chkReadme.Checked = true;
            }

            // The log option needs a configured log path that exists on disk. When kept, it is
            // pre-checked only if the tracer recorded errors, so a run without errors leaves it
            // unchecked.
            if(String.IsNullOrEmpty(InstallFrameworkDefs.LOG_FILE) || !System.IO.File.Exists(InstallFrameworkDefs.LOG_FILE)){
                _pnlOptions.Controls.Remove(_chkLog);
                _chkLog = null;
            }else{
                _chkLog.Checked = Tracer.HasErrors;
            }

            // The run option is dropped whenever anything is being removed or no target path is
            // known; otherwise it starts checked.
            if(String.IsNullOrEmpty(_installer.TargetAppPath) || WizardState.IsBeingRemovedOnModify || _installer.IsBeingRemoved){
                _pnlOptions.Controls.Remove(_chkRunApplication);
                _chkRunApplication = null;
            }else{
                _chkRunApplication.Checked = true;
            }
		}

		/// <summary>
		/// Runs the base acceptance first and stops on false. The null checks cover options that
		/// ControlsUpdate removed, and the actions run in the order log, readme, application.
		/// </summary>
		protected override Boolean AcceptProcess(){
			if (!base.AcceptProcess()){ return false; }
            if((_chkLog != null) && _chkLog.Checked){
                InstallApplication.LogShow();
            }
            if((_chkReadme != null) && _chkReadme.Checked){
                InstallApplication.FileShow(_installer.ReadmeFile);
            }
            if((_chkRunApplication != null) && _chkRunApplication.Checked){
                InstallApplication.ApplicationLaunch(_installer.TargetAppPath);
            }
			return true;
		}
		#endregion

		#region Page Methods
		protected override void ShowProcess(){
			base.ShowProcess();

			ControlsUpdate();
			Wizard.HeaderVisible = false;
			Wizard.LogoLeft = ImageGet("LogoLeft_StepFinish.png");
			Wizard.CanClose = true;
		}
		#endregion

		#region Properties
		protected override Int32 ID {
			get { return InstallFrameworkDefs.PAGE_ID_FINISH; }
		}

		protected override String PageDescription{
			get{ return CustomStringGet("StepFinish_Description"); }
		}

		protected override String PageTitle{
			get { return CustomStringGet("StepFinish_Title"); }
		}

     /// <summary>
     /// Gives derived pages access to the options panel.
     /// </summary>
     protected FlowLayoutPanel PanelOptions{
       get { return _pnlOptions; }
     }

     protected override Boolean ShouldAskToClose{
       get { return false; }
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
			_lblText = new AdvancedLabel();
			_lblHeader = new AdvancedLabel();
			_pnlOptions = new FlowLayoutPanel();
			_chkRunApplication = new AdvancedCheckEdit();
			_chkLog = new AdvancedCheckEdit();
			_chkReadme = new AdvancedCheckEdit();
			_pnlOptions.SuspendLayout();
			((ISupportInitialize)_chkRunApplication.Properties).BeginInit();
			((ISupportInitialize)_chkLog.Properties).BeginInit();
			((ISupportInitialize)_chkReadme.Properties).BeginInit();
			SuspendLayout();
			// 
			// _lblText
			// 
			_lblText.Cursor = Cursors.Default;
			_lblText.IsResourceIDCustom = false;
			_lblText.Location = new Point(0, 97);
			_lblText.Margin = new Padding(0);
			_lblText.Name = "_lblText";
			_lblText.Padding = new Padding(20, 0, 0, 0);
			_lblText.Reference = null;
			_lblText.ResourceID = "";
			_lblText.Size = new Size(338, 86);
			_lblText.TabIndex = 3;
			// 
			// _lblHeader
			// 
			_lblHeader.Cursor = Cursors.Default;
			_lblHeader.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
			_lblHeader.IsResourceIDCustom = false;
			_lblHeader.Location = new Point(0, 20);
			_lblHeader.Margin = new Padding(0);
			_lblHeader.Name = "_lblHeader";
			_lblHeader.Padding = new Padding(20, 0, 0, 0);
			_lblHeader.Reference = null;
			_lblHeader.ResourceID = null;
			_lblHeader.Size = new Size(338, 54);
			_lblHeader.TabIndex = 2;
			// 
			// _pnlOptions
			// 
			_pnlOptions.Controls.Add(_chkRunApplication);
			_pnlOptions.Controls.Add(_chkLog);
			_pnlOptions.Controls.Add(_chkReadme);
			_pnlOptions.Location = new Point(20, 186);
			_pnlOptions.Name = "_pnlOptions";
			_pnlOptions.Size = new Size(318, 81);
			_pnlOptions.TabIndex = 6;
			// 
			// _chkRunApplication
			// 
			_chkRunApplication.Location = new Point(3, 3);
			_chkRunApplication.Name = "_chkRunApplication";
			_chkRunApplication.ResourceID = null;
			_chkRunApplication.Size = new Size(315, 19);
			_chkRunApplication.TabIndex = 8;
			// 
			// _chkLog
			// 
			_chkLog.Location = new Point(3, 28);
			_chkLog.Name = "_chkLog";
			_chkLog.ResourceID = null;
			_chkLog.Size = new Size(315, 19);
			_chkLog.TabIndex = 7;
			// 
			// _chkReadme
			// 
			_chkReadme.Location = new Point(3, 78);
			_chkReadme.Name = "_chkReadme";
			_chkReadme.ResourceID = null;
			_chkReadme.Size = new Size(315, 19);
			_chkReadme.TabIndex = 6;
			// 
			// StepFinish
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(_pnlOptions);
			Controls.Add(_lblText);
			Controls.Add(_lblHeader);
			Name = "StepFinish";
			_pnlOptions.ResumeLayout(false);
			((ISupportInitialize)_chkRunApplication.Properties).EndInit();
			((ISupportInitialize)_chkLog.Properties).EndInit();
			((ISupportInitialize)_chkReadme.Properties).EndInit();
			ResumeLayout(false);
		}
		#endregion
	}
}
