/*
 * Lets the user choose whether to save the cube definition as an XML schema file, and where. The
 * checkbox enables or disables the file picker through data binding. ShowProcess pre-fills both
 * from WizardState.LCSchemaPath. AcceptProcess writes the cube through its IXmlSerializable
 * implementation to the chosen file, but only after the base checks and the mandatory-control
 * checks pass.
 */
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using FrameworkBase.Utils;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Steps
{
    /// <summary>
    /// Summary description for StepSaveSchema.
    /// </summary>
    public class StepSaveSchema : StepLCGBase
    {
        private AdvancedCheckEdit _cheSchema;
        private FileSaver _fpSchema;

        public StepSaveSchema()
            : base()
        {
            InitializeComponent();

            _fpSchema.Properties.BeginUpdate();
            _fpSchema.Properties.CreateDefaultButton();
            _fpSchema.Properties.EndUpdate();

            // Registers the file picker with the base class's mandatory-field handling, which
            // AcceptProcess checks through MandatoryControlsCheck.
            base.MandatoryControlsPrepare(new Control[] { _fpSchema });
        }

        private void InitializeComponent()
        {
            this._fpSchema = new FileSaver();
            this._cheSchema = new AdvancedCheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this._fpSchema.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cheSchema.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _fpSchema
            // 
            this._fpSchema.AddExtension = true;
            this._fpSchema.CheckPathExists = true;
            this._fpSchema.CheckFileExists = false;
            this._fpSchema.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this._cheSchema, "Checked", true));
            this._fpSchema.DefaultExt = "*.xml";
            this._fpSchema.DereferenceLinks = true;
            this._fpSchema.FileName = "";
            this._fpSchema.FilterResourceID = "StepSaveSchema_FpSchema_Filter";
            this._fpSchema.InitialDirectory = "";
            this._fpSchema.Location = new System.Drawing.Point(34, 110);
            this._fpSchema.Name = "_fpSchema";
            this._fpSchema.Size = new System.Drawing.Size(450, 20);
            this._fpSchema.TabIndex = 0;
            this._fpSchema.Title = "";
            this._fpSchema.ValidateNames = true;
            this._fpSchema.Properties.ReadOnly = true;
            // 
            // _cheSchema
            // 
            this._cheSchema.IsRotated90CounterClockwise = false;
            this._cheSchema.Location = new System.Drawing.Point(20, 85);
            this._cheSchema.Name = "_cheSchema";
            this._cheSchema.ResourceID = "StepSaveSchema_CheSaveSchema_Text";
            this._cheSchema.Size = new System.Drawing.Size(450, 19);
            this._cheSchema.TabIndex = 1;
            // 
            // StepSaveSchema
            // 
            this.Controls.Add(this._cheSchema);
            this.Controls.Add(this._fpSchema);
            this.Name = "StepSaveSchema";
            ((System.ComponentModel.ISupportInitialize)(this._fpSchema.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cheSchema.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        protected override bool AcceptProcess()
        {
            base.ErrorsHide();
            if (!base.AcceptProcess())
                return false;

            if (!base.MandatoryControlsCheck())
                return false;

            if (_cheSchema.Checked)
            {
                // XmlTextWriter creates the file, replacing any existing one, and writes UTF-8.
                using (System.Xml.XmlWriter xw = new XmlTextWriter(_fpSchema.FileName, Encoding.UTF8))
                {
                    ((IXmlSerializable)this.WizardState.Cube).WriteXml(xw);
                }
            }

            return true;
        }

        protected override void ShowProcess()
        {
            base.ShowProcess();

            AdvancedCheckEdit l_chb = _cheSchema;
            // The assignment in the condition ticks the checkbox exactly when a saved path exists,
            // and only then copies that path into the picker.
            if (l_chb.Checked = !string.IsNullOrEmpty(this.WizardState.LCSchemaPath))
                _fpSchema.Text = _fpSchema.FileName = this.WizardState.LCSchemaPath;
        }

        protected override int ID
        {
            get { return 7; }
        }

        protected override string PageDescription
        {
            get { return ResourceUtils.StringGet("Wizards_LCGen_StepSaveSchema_PageDescription", this.ResourceAssembly); }
        }

        protected override int PageNext
        {
            get { return 7; }
        }

        protected override string PageTitle
        {
            get { return ResourceUtils.StringGet("Wizards_LCGen_StepSaveSchema_PageTitle", this.ResourceAssembly); }
        }
    }
}
