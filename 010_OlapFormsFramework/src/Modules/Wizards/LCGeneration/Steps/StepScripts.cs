/*
 * Lets the user edit the MDX script that goes into the local cube and decide whether to include it
 * at all. Unticking the checkbox makes the editor read-only and greys it out. ShowProcess fills
 * the editor only when it is empty, so edits survive going back and forth between pages.
 * AcceptProcess stores the editor text, or an empty string when the box is unticked.
 */
using System;
using System.Drawing;
using FormsFramework.Windows.Forms.Editors;
using FrameworkBase.Utils;
using OlapFormsFramework.Windows.Forms.MDXEditor;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Steps
{
    /// <summary>
    /// Summary description for StepScripts.
    /// </summary>
    public class StepScripts : StepLCGBase
    {
        private AdvancedCheckEdit _cheIncludeScript;
        private MDXEditor _memoScript;

        public StepScripts()
            : base()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this._cheIncludeScript = new AdvancedCheckEdit();
            this._memoScript = new OlapFormsFramework.Windows.Forms.MDXEditor.MDXEditor();
            ((System.ComponentModel.ISupportInitialize)(this._cheIncludeScript.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _cheIncludeScript
            // 
            this._cheIncludeScript.IsRotated90CounterClockwise = false;
            this._cheIncludeScript.Location = new System.Drawing.Point(13, 13);
            this._cheIncludeScript.Name = "_cheIncludeScript";
            this._cheIncludeScript.ResourceID = "Wizards_LCGen_StepScripts_Check_Scripts";
            this._cheIncludeScript.Size = new System.Drawing.Size(226, 19);
            this._cheIncludeScript.TabIndex = 0;
            this._cheIncludeScript.CheckedChanged += delegate(object sender, EventArgs e) { _Che_CheckedChanged(); };
            // 
            // _memoScript
            // 
            this._memoScript.Location = new System.Drawing.Point(15, 38);
            this._memoScript.Name = "_memoScript";
            this._memoScript.Size = new System.Drawing.Size(470, 220);
            this._memoScript.TabIndex = 1;
            // 
            // StepScripts
            // 
            this.Controls.Add(this._cheIncludeScript);
            this.Controls.Add(this._memoScript);
            this.Name = "StepScripts";
            ((System.ComponentModel.ISupportInitialize)(this._cheIncludeScript.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        private void _Che_CheckedChanged()
        {
            _memoScript.BeginUpdate();
            try
            {
                // Example: when the box is unticked, ReadOnly becomes true and the background
                // becomes ControlLight; when it is ticked, the editor is editable with a Window
                // background.
                _memoScript.BackColor = (_memoScript.ReadOnly = !_cheIncludeScript.Checked) ?
                    SystemColors.ControlLight : SystemColors.Window;
            }
            finally
            {
                _memoScript.EndUpdate();
            }
        }

        protected override void ShowProcess()
        {
            base.ShowProcess();

            // The cube's own script is used if it has one; otherwise the source cube's script
            // without calculations is used.
            if (string.IsNullOrEmpty(_memoScript.Text))
                this._memoScript.Text = string.IsNullOrEmpty(this.WizardState.Cube.Script) ?
                    this.WizardState.Cube.SourceCube.ScriptWithoutCalculations : this.WizardState.Cube.Script;

            // An empty stored script means the script was excluded, so the box starts unticked.
            _cheIncludeScript.Checked = !string.IsNullOrEmpty(this.WizardState.Cube.Script);
            // Called directly so the editor's state is set even when the line above left Checked
            // unchanged and no CheckedChanged event fired.
            _Che_CheckedChanged();
        }

        protected override bool AcceptProcess()
        {
            bool l_ret = base.AcceptProcess();

            // Storing an empty string for an unticked box is what ShowProcess later reads as
            // "exclude the script".
            if (_cheIncludeScript.Checked)
                this.WizardState.Cube.Script = _memoScript.Text;
            else
                this.WizardState.Cube.Script = string.Empty;

            return l_ret;
        }

        /// <summary>
        /// Wizard page 4; PageNext leads to page 5.
        /// </summary>
        protected override int ID
        {
            get { return 4; }
        }

        protected override string PageDescription
        {
            get { return ResourceUtils.StringGet("Wizards_LCGen_StepScripts_PageDescription", this.ResourceAssembly); }
        }

        protected override int PageNext
        {
            get { return 5; }
        }

        protected override string PageTitle
        {
            get { return ResourceUtils.StringGet("Wizards_LCGen_StepScripts_PageTitle", this.ResourceAssembly); }
        }
    }
}
