/*
 * Last options page, where the user chooses between validating the local cube and generating it to
 * a .cub file. The radio group toggles the file picker: Generate enables it and Validate disables
 * it. AcceptProcess records the choice in WizardState by reading whether the picker is enabled,
 * not the radio selection. With aOnlyGeneration, Generate is forced, the radio group is hidden,
 * and the label and picker move up by the group's height.
 */
using System;
using FormsFramework.Windows.Forms.Wizards;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using FormsFramework;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using System.ComponentModel;
using FrameworkBase.Utils;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Steps
{
    public class StepGenerate : StepLCGBase
    {
        private AdvancedRadioGroup _rgAction;
        private FileSaver _fsLC;
        private AdvancedLabel _lblCubPath;

        public StepGenerate(bool aOnlyGeneration)
            : base()
        {
            InitializeComponent();
            ActionItemsFill();

            ((RepositoryItem)_fsLC.Properties).BeginUpdate();
            _fsLC.Properties.CreateDefaultButton();
            ((RepositoryItem)_fsLC.Properties).EndUpdate();

            if (aOnlyGeneration)
            {
                // Index 1 is acGenerate because of the order ActionItemsFill adds the items;
                // changing the selection runs the change handler, which enables the picker.
                _rgAction.SelectedIndex = 1;
                _rgAction.Visible = false;
                _lblCubPath.Location = new System.Drawing.Point(_lblCubPath.Location.X, _lblCubPath.Location.Y - _rgAction.Height);
                _fsLC.Location = new System.Drawing.Point(_fsLC.Location.X, _fsLC.Location.Y - _rgAction.Height);
            }

            // Registers the file picker with the checks that MandatoryControlsCheck runs in
            // AcceptProcess.
            MandatoryControlsPrepare(_fsLC);
        }

        public StepGenerate()
            : this(false)
        {
        }

        private void InitializeComponent()
        {
            _rgAction = new AdvancedRadioGroup();
            _fsLC = new FileSaver();
            _lblCubPath = new AdvancedLabel();
            ((ISupportInitialize)_rgAction.Properties).BeginInit();
            ((ISupportInitialize)_fsLC.Properties).BeginInit();
            SuspendLayout();

            _rgAction.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            _rgAction.Location = new System.Drawing.Point(15, 57);
            _rgAction.Name = "_rgAction";
            _rgAction.Size = new System.Drawing.Size(370, 71);
            _rgAction.TabIndex = 2;
            _rgAction.SelectedIndexChanged += new EventHandler(ActionGroup_SelectedIndexChanged);
            _rgAction.BackColor = BackColor;
            _rgAction.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            _rgAction.CaptionLinesCount = 2;

            _lblCubPath.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            _lblCubPath.Location = new System.Drawing.Point(28, 127);
            _lblCubPath.Name = "_lblCubPath";
            _lblCubPath.Size = new System.Drawing.Size(370, 20);
            _lblCubPath.ResourceID = "StepGenerate_CubPath_Text";

            _fsLC.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            _fsLC.AddExtension = true;
            _fsLC.CheckFileExists = false;
            _fsLC.CheckPathExists = true;
            _fsLC.DefaultExt = "*.cub";
            _fsLC.DereferenceLinks = true;
            _fsLC.FileName = "";
            _fsLC.FilterResourceID = "StepGenerate_FsLC_Filter";
            _fsLC.InitialDirectory = "";
            _fsLC.Location = new System.Drawing.Point(30, 145);
            _fsLC.Name = "_fsLC";
            _fsLC.Properties.ReadOnly = true;
            _fsLC.Size = new System.Drawing.Size(355, 20);
            _fsLC.TabIndex = 1;
            _fsLC.Title = "";
            _fsLC.ValidateNames = true;
            _fsLC.Properties.ReadOnly = true;

            Controls.Add(_rgAction);
            Controls.Add(_fsLC);
            Controls.Add(_lblCubPath);
            Name = "StepGenerate";
            ((ISupportInitialize)_rgAction.Properties).EndInit();
            ((ISupportInitialize)_fsLC.Properties).EndInit();
            ResumeLayout(false);
        }

        private void ActionItemsFill()
        {
            _rgAction.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(LCActionChoise.acValidate, ResourceUtils.StringGet("Wizards_LCGen_LCActionChoise_acValidate", ResourceAssembly)));
            _rgAction.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(LCActionChoise.acGenerate, ResourceUtils.StringGet("Wizards_LCGen_LCActionChoise_acGenerate", ResourceAssembly)));
            // Starting at index 0 (Validate) runs the change handler, which leaves the picker
            // disabled until Generate is picked.
            _rgAction.SelectedIndex = 0;
        }

        private void ActionGroup_SelectedIndexChanged(object x, EventArgs y)
        {
            DevExpress.XtraEditors.Controls.RadioGroupItemCollection s = _rgAction.Properties.Items;
            // Each item's Value is an LCActionChoise member, so the selected item maps straight to
            // the action.
            LCActionChoise u = (LCActionChoise)s[_rgAction.SelectedIndex].Value;
            switch (u)
            {
                case LCActionChoise.acGenerate:
                    _fsLC.Enabled = true;
                    break;
                case LCActionChoise.acValidate:
                    _fsLC.Enabled = false;
                    break;
            }
        }

        protected override bool AcceptProcess()
        {
            if (!base.AcceptProcess())
                return false;
            if (!MandatoryControlsCheck())
                return false;
            // The picker's enabled state stands in for the radio choice, because the change
            // handler keeps the two in step.
            if (_fsLC.Enabled)
            {
                WizardState.LCPath = _fsLC.FileName;
                WizardState.LCAction = LCActionChoise.acGenerate;
            }
            else
                WizardState.LCAction = LCActionChoise.acValidate;
            return true;
        }

        protected override int ID
        {
            get { return 5; }
        }

        protected override string PageDescription
        {
            get { return ResourceUtils.StringGet("Wizards_LCGen_StepGenerate_PageDescription", ResourceAssembly); }
        }

        protected override int PageNext
        {
            get { return 6; }
        }

        protected override string PageTitle
        {
            get { return ResourceUtils.StringGet("Wizards_LCGen_StepGenerate_PageTitle", ResourceAssembly); }
        }
    }
}
