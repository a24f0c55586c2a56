/*
 * Wizard page where the user picks the install type and destination folder. The radio group and
 * browse dialog feed the folder box and the shared Destination. On accept, the typed path is
 * copied into Destination and validated, which also creates the folder. Showing the page restores
 * the saved type and directory.
 */
namespace BATClientSetupWizard.Wizard
{
    #region Using Directives

    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using FormsFramework.Windows.Forms;
    using FrameworkBase.Utils;
    using InstallFramework;
    using InstallFramework.Common;

    #endregion

    public class StepDirectory : StepBaseClient
    {
        #region Fields

        private AdvancedLabel advancedLabelDirectory;
        private AdvancedLabel advancedLabelInstallType;
        private ButtonEdit buttonEditDirectory;
        private AdvancedRadioGroup radioGroup1;

        #endregion

        #region Methods
        public StepDirectory(InstallerBase aInstaller):this()
        {
            // Only administrators may change the install type; others keep the type taken from
            // Destination.
            this.radioGroup1.Enabled = aInstaller.IsLoggedAsAdmin;
        }

        public StepDirectory()
        {
            InitializeComponent();

            // Item order puts itMeOnly at index 0 and itAllUsers at index 1. ShowProcess sets
            // SelectedIndex from the enum's numeric value, so the two must line up.
            radioGroup1.Properties.Items.Add(new RadioGroupItem(InstallType.itMeOnly, ResourceUtils.StringGet(InstallType.itMeOnly)));
            radioGroup1.Properties.Items.Add(new RadioGroupItem(InstallType.itAllUsers, ResourceUtils.StringGet(InstallType.itAllUsers)));

            // Marks the folder box as mandatory; MandatoryControlsCheck checks it on accept.
            MandatoryControlsPrepare(buttonEditDirectory);
        }

        #endregion

        #region Designer

        private void InitializeComponent()
        {
            this.advancedLabelDirectory = new AdvancedLabel();
            this.advancedLabelInstallType = new AdvancedLabel();
            this.buttonEditDirectory = new ButtonEdit();
            this.radioGroup1 = new AdvancedRadioGroup();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditDirectory.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroup1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // advancedLabelInstallType
            // 
            this.advancedLabelInstallType.AutoSize = true;
            this.advancedLabelInstallType.Cursor = Cursors.Default;
            this.advancedLabelInstallType.IsResourceIDCustom = false;
            this.advancedLabelInstallType.IsRotated90CounterClockwise = false;
            this.advancedLabelInstallType.Location = new Point(12, 12);
            this.advancedLabelInstallType.Name = "advancedLabelInstallType";
            this.advancedLabelInstallType.Reference = null;
            this.advancedLabelInstallType.Size = new Size(107, 13);
            this.advancedLabelInstallType.TabIndex = 0;
            this.advancedLabelInstallType.ResourceID = "InstallTypeLabel";
            // 
            // advancedLabelDirectory
            // 
            this.advancedLabelDirectory.AutoSize = true;
            this.advancedLabelDirectory.Cursor = Cursors.Default;
            this.advancedLabelDirectory.IsResourceIDCustom = false;
            this.advancedLabelDirectory.IsRotated90CounterClockwise = false;
            this.advancedLabelDirectory.Location = new Point(12, 84);
            this.advancedLabelDirectory.Name = "advancedLabelDirectory";
            this.advancedLabelDirectory.Reference = null;
            this.advancedLabelDirectory.Size = new Size(107, 13);
            this.advancedLabelDirectory.TabIndex = 0;
            this.advancedLabelDirectory.ResourceID = "DestinationFolderLabel";
            // 
            // buttonEditDirectory
            // 
            this.buttonEditDirectory.Location = new Point(24, 103);
            this.buttonEditDirectory.Name = "buttonEditDirectory";
            this.buttonEditDirectory.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton()});
            this.buttonEditDirectory.Size = new Size(465, 20);
            this.buttonEditDirectory.TabIndex = 1;
            this.buttonEditDirectory.Click += new EventHandler(this.buttonEdit1_Click);
            // 
            // radioGroup1
            // 
            this.radioGroup1.CaptionLinesCount = 1;
            this.radioGroup1.Location = new Point(19, 25);
            this.radioGroup1.Name = "radioGroup1";
            this.radioGroup1.Properties.Appearance.BackColor = Color.Transparent;
            this.radioGroup1.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroup1.Properties.BorderStyle = BorderStyles.NoBorder;
            this.radioGroup1.Size = new Size(475, 57);
            this.radioGroup1.TabIndex = 2;
            this.radioGroup1.SelectedIndexChanged += new EventHandler(this.radioGroup1_SelectedIndexChanged);
            // 
            // StepDirectory
            // 
            this.Controls.Add(this.radioGroup1);
            this.Controls.Add(this.buttonEditDirectory);
            this.Controls.Add(this.advancedLabelDirectory);
            this.Controls.Add(this.advancedLabelInstallType);
            this.Name = "StepDirectory";
            this.Size = new Size(506, 270);
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditDirectory.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroup1.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Handles the process action of the Click event of the Button Edit control.
        /// </summary>
        /// <param name="sender">Click Sender</param>
        /// <param name="e">Click Event handler</param>
        private void buttonEdit1_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                dlg.Description = ResourceUtils.StringGet(@"BrowseCaption",System.Reflection.Assembly.GetExecutingAssembly());
                dlg.RootFolder = Environment.SpecialFolder.MyComputer;
                // The dialog opens at the current Destination directory; cancelling leaves both
                // the box and Destination unchanged.
                dlg.SelectedPath = WizardState.Destination.Directory;

                if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    // The chained assignment stores the chosen path in Destination and shows it in
                    // the box.
                    buttonEditDirectory.Text = WizardState.Destination.Directory = dlg.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Handles the process action of the SelectedIndexChanged event for radioGroup1 control.
        /// </summary>
        /// <param name="sender">SelectedIndexChanged Sender</param>
        /// <param name="e">SelectedIndexChanged Event handler</param>
        private void radioGroup1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Switching type replaces the folder box text with that type's default directory,
            // discarding any typed path. Destination.Directory itself changes only on accept.
            switch ((InstallType)radioGroup1.Properties.Items[radioGroup1.SelectedIndex].Value)
            {
                case InstallType.itAllUsers:
                    WizardState.Destination.InstallationType = InstallType.itAllUsers;
                    buttonEditDirectory.Text = WizardState.Destination.DefaultAdminsDirectory;
                    break;
                case InstallType.itMeOnly:
                    WizardState.Destination.InstallationType = InstallType.itMeOnly;
                    buttonEditDirectory.Text = WizardState.Destination.DefaultUsersDirectory;
                    break;
                // Any other value is treated as itMeOnly.
                default:
                    WizardState.Destination.InstallationType = InstallType.itMeOnly;
                    buttonEditDirectory.Text = WizardState.Destination.DefaultUsersDirectory;
                    break;
            }
        }

        /// <summary>
        /// Hanldes Accept mechanism
        /// </summary>
        /// <returns>True if OK, otherwise false.</returns>
        protected override bool AcceptProcess()
        {
            // Old errors are cleared first, because Destination.ValidationCheck fails at once
            // while any error is recorded.
            ErrorsHide();
            WizardState.Destination.ErrorMessagesClear();
            // The typed text is copied in before validation, so a path entered by hand is checked,
            // not only one set by the browse dialog.
            WizardState.Destination.Directory = buttonEditDirectory.Text;

            if (!base.AcceptProcess()) return false;

            if (!MandatoryControlsCheck())
            {
                return false;
            }

            // Validate also creates the folder; on failure, the message stored under "Directory"
            // is shown beside the box.
            if (!WizardState.Destination.Validate())
            {
                ControlErrorShow(buttonEditDirectory, (string)WizardState.Destination.ErrorMessagesGet()[@"Directory"]);
                return false;
            }

            return true;
        }

        protected override void ShowProcess()
        {
            base.ShowProcess();

            Wizard.LogoLeftVisible = false;
            Wizard.HeaderVisible = true;

            // Restores the earlier type. If the index changes, SelectedIndexChanged fills the box
            // with that type's default directory, so a saved directory is put back afterwards when
            // not empty.
            radioGroup1.SelectedIndex = (int)WizardState.Destination.InstallationType;

            if (!string.IsNullOrEmpty(WizardState.Destination.Directory))
            {
                buttonEditDirectory.Text = WizardState.Destination.Directory;
            }
        }

        protected override int ID
        {
            get
            {
                return 0;
            }
        }
        protected override string PageDescription
        {
            get
            {
                return StringGet(@"SelectFolderPageDescription");
            }
        }
        protected override int PageNext
        {
            get
            {
                return 1002;
            }
        }

        protected override string PageTitle
        {
            get { return StringGet(@"SelectFolderPageTitle"); }
        }
    }
}
