/*
 * Lets the user pick one of six kinds of calculated member from a radio group, then closes with OK
 * on the Next command or Cancel on the cancel command. The action panel's buttons are built from a
 * configuration file in the constructor, and callers read the chosen kind afterwards through
 * WizardType.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FormsFramework.Common.EventArguments;
using OlapFramework.Business.CalculatedMembers;

namespace LorsaZo.Windows.Forms.CalculatedMembers
{
	public class CalculatedMeasureForm : FormsFramework.Windows.Forms.AdvancedForm
	{
		#region Fields

		private System.ComponentModel.IContainer components = null;
		private FormsFramework.Windows.Forms.DMC.ActionPanel _apMain;
		private FormsFramework.Windows.Forms.AdvancedLabel _lblLineBottom;
		private System.Windows.Forms.Panel _pnlHeader;
		private FormsFramework.Windows.Forms.AdvancedLabel _lblLineTop;
		private FormsFramework.Windows.Forms.AdvancedLabel _lblStep;
		private FormsFramework.Windows.Forms.AdvancedLabel _lblType;
		private FormsFramework.Windows.Forms.AdvancedLabel _lblTypeCaption;
		private FormsFramework.Windows.Forms.AdvancedRadioGroup _rgType;

		#endregion

		#region Constructor

        public CalculatedMeasureForm() : base() 
        {
            this.InitializeComponent();

            //
            // DMC
            //
            this._apMain.ResourceAssembly = this.ResourceAssembly;
            // Binding runs only after InitializeComponent has set the configuration file and the
            // resource assembly has been assigned, so both are in place when the panel builds its
            // actions.
            this._apMain.DataBind();

            // The form shows the step-one caption, so there is no earlier step to go back to.
            this._apMain.Actions.Enable("Back", false);
            this._apMain.Actions.Enable(FormsFramework.WizardCommand.Cancel, false);

            // Index 0 preselects the first item, cmwRelationship, so WizardType has a value even
            // if the user changes nothing.
            this._rgType.SelectedIndex = 0;

            // Enter and Escape trigger the panel's own buttons.
            this.AcceptButton = this._apMain.AcceptButton;
            this.CancelButton = this._apMain.CancelButton;
        }
		#endregion

        #region Properties

        public CalculatedMemberWizard WizardType
        {
            get
            {
                // The cast works because each radio item's value is a CalculatedMemberWizard
                // member.
                return (CalculatedMemberWizard)this._rgType.EditValue;
            }
            set
            {
                this._rgType.EditValue = value;
            }
        }

		#endregion

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if( disposing )
                if(this.components != null)
                    this.components.Dispose();
            base.Dispose( disposing );
        }
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._apMain = new FormsFramework.Windows.Forms.DMC.ActionPanel();
            this._lblLineBottom = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._pnlHeader = new System.Windows.Forms.Panel();
            this._lblStep = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._lblType = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._lblLineTop = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._lblTypeCaption = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._rgType = new FormsFramework.Windows.Forms.AdvancedRadioGroup();
            ((System.ComponentModel.ISupportInitialize)(this._apMain)).BeginInit();
            this._pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._rgType.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _apMain
            // 
            this._apMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._apMain.ConfigurationFile = "Windows.Forms.CalculatedMembers.Config.CalculatedMemberButtons.xml";
            this._apMain.Controls.Add(this._lblLineBottom);
            this._apMain.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._apMain.Location = new System.Drawing.Point(0, 298);
            this._apMain.Name = "_apMain";
            this._apMain.Size = new System.Drawing.Size(430, 42);
            this._apMain.TabIndex = 2;
            this._apMain.EventButtonClick += new FormsFramework.EventHandlerCustomButtonClick(delegate(EventArgsCustomButtonClick aSender)
            {
                if (((EventArgsCustomButtonClick)aSender).CommandKey.Equals("Next"))
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else if (((EventArgsCustomButtonClick)aSender).CommandKey.Equals(FormsFramework.FixedCommand.Cancel))
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
                return null;
            });
            // 
            // _lblLineBottom
            // 
            this._lblLineBottom.BackColor = System.Drawing.Color.Black;
            this._lblLineBottom.Dock = System.Windows.Forms.DockStyle.Top;
            this._lblLineBottom.Location = new System.Drawing.Point(0, 0);
            this._lblLineBottom.Name = "_lblLineBottom";
            this._lblLineBottom.Size = new System.Drawing.Size(430, 1);
            this._lblLineBottom.TabIndex = 0;
            // 
            // _pnlHeader
            // 
            this._pnlHeader.BackColor = System.Drawing.Color.White;
            this._pnlHeader.Controls.Add(this._lblStep);
            this._pnlHeader.Controls.Add(this._lblType);
            this._pnlHeader.Controls.Add(this._lblLineTop);
            this._pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this._pnlHeader.Location = new System.Drawing.Point(0, 0);
            this._pnlHeader.Name = "_pnlHeader";
            this._pnlHeader.Size = new System.Drawing.Size(430, 58);
            this._pnlHeader.TabIndex = 3;
            // 
            // _lblStep
            // 
            this._lblStep.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._lblStep.AutoSize = true;
            this._lblStep.Font = FormsFramework.Utils.FontUtils.FontCreate("@Verdana", 12F, System.Drawing.FontStyle.Bold);
            this._lblStep.Location = new System.Drawing.Point(12, 9);
            this._lblStep.Name = "_lblStep";
            this._lblStep.TabIndex = 0;
            this._lblStep.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._lblStep.ResourceID = "Common_Wizard_Step_1_Caption";
            // 
            // _lblType
            // 
            this._lblType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._lblType.AutoSize = true;
            this._lblType.Location = new System.Drawing.Point(13, 34);
            this._lblType.Name = "_lblType";
            this._lblType.TabIndex = 1;
            this._lblType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._lblType.ResourceID = "CalculatedMeasureForm_lblType_Text";
            // 
            // _lblLineTop
            // 
            this._lblLineTop.BackColor = System.Drawing.Color.Black;
            this._lblLineTop.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._lblLineTop.Location = new System.Drawing.Point(0, 57);
            this._lblLineTop.Name = "_lblLineTop";
            this._lblLineTop.Size = new System.Drawing.Size(430, 1);
            this._lblLineTop.TabIndex = 2;
            // 
            // _lblTypeCaption
            // 
            this._lblTypeCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._lblTypeCaption.Location = new System.Drawing.Point(48, 76);
            this._lblTypeCaption.Name = "_lblTypeCaption";
            this._lblTypeCaption.Size = new System.Drawing.Size(200, 13);
            this._lblTypeCaption.TabIndex = 0;
            this._lblTypeCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._lblTypeCaption.ResourceID = "CalculatedMeasureForm_lblTypeCaption_Text";
            // 
            // _rgType
            // 
            this._rgType.CaptionLinesCount = 2;
            this._rgType.BackColor = this.BackColor;
            this._rgType.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._rgType.Location = new System.Drawing.Point(60, 90);
            this._rgType.Name = "_rgType";
            this._rgType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                                                                                                              new DevExpress.XtraEditors.Controls.RadioGroupItem(CalculatedMemberWizard.cmwRelationship, this.StringGet("CalculatedMeasureForm_rbRelationship_Text")),
                                                                                                              new DevExpress.XtraEditors.Controls.RadioGroupItem(CalculatedMemberWizard.cmwParallelPeriod, this.StringGet("CalculatedMeasureForm_rbParallelPeriod_Text")),
                                                                                                              new DevExpress.XtraEditors.Controls.RadioGroupItem(CalculatedMemberWizard.cmwGrowth, this.StringGet("CalculatedMeasureForm_rbGrowth_Text")),
                                                                                                              new DevExpress.XtraEditors.Controls.RadioGroupItem(CalculatedMemberWizard.cmwRolling, this.StringGet("CalculatedMeasureForm_rbRolling_Text")),
                                                                                                              new DevExpress.XtraEditors.Controls.RadioGroupItem(CalculatedMemberWizard.cmwPeriodToDate, this.StringGet("CalculatedMeasureForm_rbPeriodToDate_Text")),
                                                                                                              new DevExpress.XtraEditors.Controls.RadioGroupItem(CalculatedMemberWizard.cmwCustomMDX, this.StringGet("CalculatedMeasureForm_rbCustomMDX_Text"))});
            this._rgType.Size = new System.Drawing.Size(350, 204);
            this._rgType.TabIndex = 1;
            // 
            // CalculatedMeasureForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(430, 340);
            this.Controls.Add(this._pnlHeader);
            this.Controls.Add(this._lblTypeCaption);
            this.Controls.Add(this._rgType);
            this.Controls.Add(this._apMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CalculatedMeasureForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResourceID = "CalculatedMeasureForm_FormCaption_Text";
            ((System.ComponentModel.ISupportInitialize)(this._apMain)).EndInit();
            this._pnlHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._rgType.Properties)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
