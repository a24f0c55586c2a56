/*
 * Shows a fixed-size dialog that edits chart axis settings through an embedded AxisSettingsUC. The
 * editor gets a new settings object built from aSettings, and Settings later returns that object.
 * The button panel sets DialogResult to OK for the Save command and to Cancel for any other
 * command, then closes the form. Callers can check IsDirty to see whether anything was edited.
 */
using System.Windows.Forms;

using FormsFramework.Windows.Forms;

namespace OlapFormsFramework.Windows.Forms.Grid.Charting
{
    public class AxisSettingsForm: AdvancedForm
    {
        private System.ComponentModel.IContainer components = null;
        private global::FormsFramework.Windows.Forms.DMC.ActionPanel _pnlButtons;
        private AxisSettingsUC _uc;

        public AxisSettingsForm(OlapChartAxisSettings aSettings, string aAxisCaption, bool aIsRotate)
        {
            InitializeComponent();

            Text = this.StringGet(@"AxisSettingsForm_FormCaption_Text", aAxisCaption);
            _uc.DataSource = new OlapChartAxisSettings(aSettings);
            _uc.IsRotate = aIsRotate;
            // DataBind must come after DataSource and IsRotate are set, because it reads both to
            // fill the controls and only then starts tracking edits.
            _uc.DataBind();

            _pnlButtons.ResourceAssembly = this.ResourceAssembly;
            _pnlButtons.DataBind();
            AcceptButton = _pnlButtons.AcceptButton;
            CancelButton = _pnlButtons.CancelButton;
        }

        public bool IsDirty
        {
            get { return _uc.IsDirty; }
        }

        public OlapChartAxisSettings Settings
        {
            get { return _uc.DataSource; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._pnlButtons = new global::FormsFramework.Windows.Forms.DMC.ActionPanel();
            this._uc = new AxisSettingsUC();
            ((System.ComponentModel.ISupportInitialize)(this._pnlButtons)).BeginInit();
            this._uc.SuspendLayout();
            this.SuspendLayout();
            // 
            // _pnlButtons
            // 
            this._pnlButtons.ConfigurationFile = @"Windows.Forms.Grid.Charting.Config.AxisSettingsForm.xml";
            this._pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._pnlButtons.Location = new System.Drawing.Point(0, 104);
            this._pnlButtons.Name = @"_pnlButtons";
            this._pnlButtons.Size = new System.Drawing.Size(300, 40);
            this._pnlButtons.TabIndex = 1;
            this._pnlButtons.EventButtonClick += new global::FormsFramework.EventHandlerCustomButtonClick(delegate(global::FormsFramework.Common.EventArguments.EventArgsCustomButtonClick aE)
            {
                if (aE.CommandKey.Equals(global::FormsFramework.FixedCommand.Save))
                {
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    DialogResult = DialogResult.Cancel;
                }
                Close();

                return null;
            });
            // 
            // _uc
            // 
            this._uc.Dock = System.Windows.Forms.DockStyle.Fill;
            this._uc.TabIndex = 0;
            // 
            // AxisSettingsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(463, 301);
            this.components = new System.ComponentModel.Container();
            this.Controls.Add(this._uc);
            this.Controls.Add(this._pnlButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = @"AxisSettingsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this._pnlButtons)).EndInit();
            this._uc.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    }
}
