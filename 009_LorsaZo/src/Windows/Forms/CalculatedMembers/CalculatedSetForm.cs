/*
 * Shows the first wizard step, where the user picks how to build a calculated set: with a member
 * selector or with custom MDX. The constructor binds the action panel, turns off Back and Save,
 * and fills the radio group with the two wizard values. Callers set or read the choice through
 * WizardType. The Next and Cancel buttons close the dialog with OK or Cancel, so the caller can
 * tell whether to go on.
 */
using System;
using FormsFramework;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;

namespace LorsaZo.Windows.Forms.CalculatedMembers
{
    /// <summary>
    /// Wizard Step: Select a calculated set method or custom MDX
    /// </summary>
    public class CalculatedSetForm : AdvancedForm
    {
        #region Variabili Private

        private System.ComponentModel.IContainer components;

        private ActionPanel _apMain;
        private AdvancedLabel _lblLineBottom;
        private System.Windows.Forms.Panel _pnlHeader;
        private AdvancedLabel _lblLineTop;
        private AdvancedLabel _lblStep;
        private AdvancedLabel _lblType;
        private AdvancedLabel _lblTypeCaption;
        private AdvancedRadioGroup _rgType;

        #endregion

        #region Creazione/Distruzione della Form


        public CalculatedSetForm()
        {
            InitializeComponent();

            _apMain.ResourceAssembly = ResourceAssembly;
            _apMain.DataBind();

            // This is step one, as the header caption shows, so there is nothing to go back to,
            // and nothing is saved at this stage.
            _apMain.Actions.Enable("Back", false);
            _apMain.Actions.Enable(FixedCommand.Save, false);

            // Each item's value is a CalculatedMemberWizard value, so EditValue holds that type
            // and WizardType's cast works. The captions are localized strings.
            _rgType.Properties.Items.AddRange(new[]
			{
				new DevExpress.XtraEditors.Controls.RadioGroupItem(OlapFramework.Business.CalculatedMembers.CalculatedMemberWizard.cmwSetMemberSelector, StringGet("CalculatedSetForm_rbMemberSelector_Text")),
				new DevExpress.XtraEditors.Controls.RadioGroupItem(OlapFramework.Business.CalculatedMembers.CalculatedMemberWizard.cmwCustomMDX, StringGet("CalculatedSetForm_rbCustomMDX_Text"))
			});
            // Index 0 makes the member selector the default, so WizardType has a value even if the
            // user clicks nothing.
            _rgType.SelectedIndex = 0;
            AcceptButton = _apMain.AcceptButton;
            CancelButton = _apMain.CancelButton;
        }

        /// <summary>
        /// Any command other than Next or Cancel leaves the form open. The return value is always
        /// null.
        /// </summary>
        private object OnCustomCommand(EventArgsCustomButtonClick e)
        {
            if (e.CommandKey.Equals("Next"))
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
            else if (e.CommandKey.Equals(FixedCommand.Cancel))
            {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
                Close();
            }

            return null;
        }

        #endregion

        #region Proprietà

        /// <summary>
        /// The setter selects the radio item whose value matches. The getter casts EditValue
        /// directly, so it relies on an item being selected.
        /// </summary>
        public OlapFramework.Business.CalculatedMembers.CalculatedMemberWizard WizardType
        {
            set
            {
                _rgType.EditValue = value;
            }

            get
            {
                return (OlapFramework.Business.CalculatedMembers.CalculatedMemberWizard)_rgType.EditValue;
            }
        }

        #endregion

        #region Componenti generati dal Designer

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Inizializzazione
        /// <summary>
        /// The panel's buttons come from the XML configuration file. Their clicks reach
        /// OnCustomCommand through EventButtonClick.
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
            this._apMain.EventButtonClick += new EventHandlerCustomButtonClick(OnCustomCommand);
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
            this._lblStep.ResourceID = "Common_Wizard_Step_1_Caption";
            this._lblStep.TabIndex = 0;
            this._lblStep.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _lblType
            // 
            this._lblType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._lblType.AutoSize = true;
            this._lblType.Location = new System.Drawing.Point(13, 34);
            this._lblType.Name = "_lblType";
            this._lblType.ResourceID = "CalculatedSetForm_lblType_Text";
            this._lblType.TabIndex = 1;
            this._lblType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
            this._lblTypeCaption.Location = new System.Drawing.Point(48, 94);
            this._lblTypeCaption.Name = "_lblTypeCaption";
            this._lblTypeCaption.ResourceID = "CalculatedSetForm_lblTypeCaption_Text";
            this._lblTypeCaption.Size = new System.Drawing.Size(200, 13);
            this._lblTypeCaption.TabIndex = 0;
            this._lblTypeCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _rgType
            // 
            this._rgType.CaptionLinesCount = 1;
            this._rgType.BackColor = this.BackColor;
            this._rgType.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._rgType.Location = new System.Drawing.Point(60, 111);
            this._rgType.Name = "_rgType";
            this._rgType.Size = new System.Drawing.Size(300, 66);
            this._rgType.TabIndex = 1;
            // 
            // CalculatedSetForm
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
            this.Name = "CalculatedSetForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResourceID = "CalculatedSetForm_FormCaption_Text";
            ((System.ComponentModel.ISupportInitialize)(this._apMain)).EndInit();
            this._pnlHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._rgType.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion


        #endregion
    }
}
