namespace LorsaZo.Windows.Forms.CalculatedMembers {
    
    public class CalculatedMemberForm : FormsFramework.Windows.Forms.AdvancedForm {
        private System.ComponentModel.IContainer components = null;
        private FormsFramework.Windows.Forms.DMC.ActionPanel panelMain;
        private FormsFramework.Windows.Forms.AdvancedLabel lineBottom;
        private System.Windows.Forms.Panel header;
        private FormsFramework.Windows.Forms.AdvancedLabel lineTop;
        private FormsFramework.Windows.Forms.AdvancedLabel lblStep;
        private FormsFramework.Windows.Forms.AdvancedLabel lblType;
        private FormsFramework.Windows.Forms.AdvancedLabel lblTypeCaption;
        private FormsFramework.Windows.Forms.AdvancedRadioGroup rgType;

        public CalculatedMemberForm() {
            InitializeComponent();
            panelMain.ResourceAssembly = this.ResourceAssembly;
            panelMain.DataBind();
            panelMain.Actions.Enable("Back", false);
            panelMain.Actions.Enable(FormsFramework.FixedCommand.Save, false);
            rgType.SelectedIndex = 0;

            this.AcceptButton = panelMain.AcceptButton;
            this.CancelButton = panelMain.CancelButton;
		}

		public OlapFramework.Business.CalculatedMembers.CalculatedMemberWizard WizardType {
			get { return (OlapFramework.Business.CalculatedMembers.CalculatedMemberWizard)rgType.EditValue; }
			set { rgType.EditValue = value; }
		}

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent() {
            this.panelMain = new FormsFramework.Windows.Forms.DMC.ActionPanel();
            this.lineBottom = new FormsFramework.Windows.Forms.AdvancedLabel();
            this.header = new System.Windows.Forms.Panel();
            this.lblStep = new FormsFramework.Windows.Forms.AdvancedLabel();
            this.lineTop = new FormsFramework.Windows.Forms.AdvancedLabel();
            this.lblType = new FormsFramework.Windows.Forms.AdvancedLabel();
            this.lblTypeCaption = new FormsFramework.Windows.Forms.AdvancedLabel();
            this.rgType = new FormsFramework.Windows.Forms.AdvancedRadioGroup();
            ((System.ComponentModel.ISupportInitialize)(this.panelMain)).BeginInit();
            this.header.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.rgType.Properties)).BeginInit();
			this.SuspendLayout();
			
            // panelMain
            // 
            this.panelMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panelMain.ConfigurationFile = "Windows.Forms.CalculatedMembers.Config.CalculatedMemberButtons.xml";
            this.panelMain.Controls.Add(this.lineBottom);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelMain.Location = new System.Drawing.Point(0, 298);
            this.panelMain.Name = "_apMain";
            this.panelMain.Size = new System.Drawing.Size(430, 42);
            this.panelMain.TabIndex = 2;
			this.panelMain.EventButtonClick += (FormsFramework.Common.EventArguments.EventArgsCustomButtonClick ex) => {
				if (ex.CommandKey.Equals("Next")) {
					this.DialogResult = System.Windows.Forms.DialogResult.OK;
					this.Close();
				} else if (ex.CommandKey.Equals(FormsFramework.FixedCommand.Cancel)) {
					this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
					this.Close();
				}
				return null;
			};

            // lineBottom
            // 
			this.lineBottom.BackColor = System.Drawing.Color.Black;
            this.lineBottom.Dock = System.Windows.Forms.DockStyle.Top;
            this.lineBottom.Location = new System.Drawing.Point(0, 0);
            this.lineBottom.Name = "_lblLineBottom";
            this.lineBottom.Size = new System.Drawing.Size(430, 1);
            this.lineBottom.TabIndex = 0;
            
            // header
            // 
            this.header.BackColor = System.Drawing.Color.White;
            this.header.Controls.Add(this.lblStep);
            this.header.Controls.Add(this.lblType);
            this.header.Controls.Add(this.lineTop);
            this.header.Dock = System.Windows.Forms.DockStyle.Top;
            this.header.Location = new System.Drawing.Point(0, 0);
            this.header.Name = "_pnlHeader";
            this.header.Size = new System.Drawing.Size(430, 58);
            this.header.TabIndex = 3;
            
            // lineTop
            // 
            this.lineTop.BackColor = System.Drawing.Color.Black;
            this.lineTop.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lineTop.Location = new System.Drawing.Point(0, 57);
            this.lineTop.Name = "_lblLineTop";
            this.lineTop.Size = new System.Drawing.Size(430, 1);
            this.lineTop.TabIndex = 2;
            
            // lblStep
            //
            this.lblStep.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.lblStep.AutoSize = true;
            this.lblStep.Font = FormsFramework.Utils.FontUtils.FontCreate(@"@Verdana", 12F, System.Drawing.FontStyle.Bold);
            this.lblStep.Location = new System.Drawing.Point(12, 9);
            this.lblStep.Name = "_lblStep";
            this.lblStep.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblStep.ResourceID = "Common_Wizard_Step_1_Caption";
            this.lblStep.TabIndex = 0;
            
            // lblType
            //
            this.lblType.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(13, 34);
            this.lblType.Name = "_lblType";
            this.lblType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblType.ResourceID = "CalculatedMemberForm_lblType_Text";
            this.lblType.TabIndex = 1;
            
            // lblTypeCaption
            //
            this.lblTypeCaption.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.lblTypeCaption.Location = new System.Drawing.Point(48, 94);
            this.lblTypeCaption.Name = "_lblTypeCaption";
            this.lblTypeCaption.Size = new System.Drawing.Size(200, 13);
            this.lblTypeCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTypeCaption.ResourceID = "CalculatedMemberForm_lblTypeCaption_Text";
            this.lblTypeCaption.TabIndex = 0;
			
			// _rgType
			//
			this.rgType.BackColor = this.BackColor;
			this.rgType.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.rgType.Location = new System.Drawing.Point(60, 111);
			this.rgType.Name = "_rgType";
			this.rgType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
				new DevExpress.XtraEditors.Controls.RadioGroupItem(OlapFramework.Business.CalculatedMembers.CalculatedMemberWizard.cmwFunctionOverSet,base.StringGet("CalculatedMemberForm_rbFunctionOverSet_Text")), 
				new DevExpress.XtraEditors.Controls.RadioGroupItem(OlapFramework.Business.CalculatedMembers.CalculatedMemberWizard.cmwCustomMDX,base.StringGet("CalculatedMemberForm_rbCustomMDX_Text")) });
			this.rgType.Size = new System.Drawing.Size(300, 66);
			this.rgType.TabIndex = 1;
			
            // CalculatedMemberForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(430, 340);
            this.Controls.Add(this.header);
            this.Controls.Add(this.lblTypeCaption);
            this.Controls.Add(this.rgType);
            this.Controls.Add(this.panelMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CalculatedMemberForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResourceID = "CalculatedMemberForm_FormCaption_Text";
            ((System.ComponentModel.ISupportInitialize)(this.panelMain)).EndInit();
            this.header.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.rgType.Properties)).EndInit();
			this.ResumeLayout(false);
        }
        #endregion
    }
}
