/*
 * A wizard page that lists the installed product versions older than the one being installed and
 * lets the user tick which ones to remove. The list is built once in the constructor, with every
 * entry pre-checked. Accepting the page replaces the installer's VersionsToUninstall contents with
 * the checked entries and sets the wizard's rollback flag from whether that list is empty. The
 * page reports the previous-remove step as its ID, and its next page is whatever page ID the
 * constructor was given.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using InstallFramework;
using InstallFramework.Common;
using Install.Utils;
using FrameworkBase.Utils;
using FormsFramework.Windows.Forms.Editors;

namespace BATClientSetupWizard.Wizard
{
    /// <summary>
    /// Uninstall of previous versions step.
    /// </summary>
    public class StepPreviousUninstall : StepBaseClient
    {
        //Container belonging to the WinFormControl
        private IContainer components = null;
        private FormsFramework.Windows.Forms.AdvancedLabel lblDescription;
        private FormsFramework.Windows.Forms.Editors.AdvancedCheckedListBox clbPreviousVersions;
        private InstallerBase igInstaller;
        private int fNextPage;
        /// <summary>
        /// When false, listed versions that share the installer's major version are added checked
        /// but disabled, so the user cannot untick them.
        /// </summary>
        private bool fAllowMultipleMinorVersion = true;

        /// <summary>
        /// Uses next page ID 0 and allows unticking every listed version.
        /// </summary>
        public StepPreviousUninstall(InstallerBase aInstaller)
            : this(aInstaller, 0)
        {
        }
        public StepPreviousUninstall(InstallerBase aInstaller, int aNextPageID)
            : this(aInstaller, aNextPageID, true)
        {
        }

        public StepPreviousUninstall(InstallerBase aInstaller, int aNextPageID, bool aAllowMultipleMinorVersions)
        {
            // Must run first because Init adds items to the list box it creates. The fields must
            // also be set before Init, which reads the installer and the minor-version flag.
            InitializeComponent();

            fNextPage = aNextPageID;
            igInstaller = aInstaller;
            fAllowMultipleMinorVersion = aAllowMultipleMinorVersions;
            Init();
        }

        private void Init()
        {
            foreach (Pair<Version, InstallType> lInstalledVersion in igInstaller.InstalledVersions)
            {
                // Only strictly older versions are listed. When installing 2.1 with 2.0, 1.5 and
                // 2.1 installed, only 2.0 and 1.5 appear.
                if (SystemUtils.VersionCompare(lInstalledVersion.First, igInstaller.Version) < 0)
                {
                    // The third argument enables the item. With the flag false and the installer
                    // at 2.1, the 2.0 entry is disabled while the 1.5 entry stays enabled.
                    clbPreviousVersions.Items.Add(new CheckedListBoxItem(
                        new PreviousVersionItem(lInstalledVersion.First, lInstalledVersion.Second, igInstaller.ProductLongNameGet(lInstalledVersion.First))
                        , CheckState.Checked
                        , (fAllowMultipleMinorVersion || !(lInstalledVersion.First.Major == igInstaller.Version.Major))));
                }
            }
        }
        
        /// <summary>
        /// Checks if the entered values are valid and updates the
        /// settings to contain the entered values.
        /// </summary>
        /// <returns>true if successful.</returns>
        protected override bool AcceptProcess()
        {
            // Clearing first keeps the list from collecting duplicates when the user goes back and
            // accepts the page again.
            igInstaller.VersionsToUninstall.Clear();
            foreach (CheckedListBoxItem lItem in clbPreviousVersions.CheckedItems)
            {
                // The list shows the product long name through ToString. Version and install type
                // are read back from the wrapped item.
                PreviousVersionItem lVersionAndTag = lItem.Value as PreviousVersionItem;
                igInstaller.VersionsToUninstall.Add(new Pair<Version, InstallType>(lVersionAndTag.Version, lVersionAndTag.InstallType));
            }
            // Rollback is enabled only when no previous version is queued for removal.
            WizardState.IsRollBackEnabled = igInstaller.VersionsToUninstall.Count == 0;

            return base.AcceptProcess();
        }

        //For the custom processing before the page is shown
        protected override void ShowProcess()
        {
            base.ShowProcess();
            Wizard.LogoLeftVisible = false;
            Wizard.HeaderVisible = true;
        }

        #region ID, PageTitle and PageDescription Properties
        //Returns the ID of this page
        /// <summary>
        /// Returns the ID of this page.
        /// </summary>
        protected override int ID
        {
            get { return (int)WizardStepClient.wsPreviousRemove; }
        }
        //Returns the description of this page
        /// <summary>
        /// Returns the description of this page.
        /// </summary>
        protected override string PageDescription
        {
            get { return this.StringGet("CWsPrevUninstDesc"); }
        }
        /// <summary>
        /// Returns the ID of the next page.
        /// </summary>
        protected override int PageNext
        {
            // This is the ID passed to the constructor, or 0 when the one-argument constructor was
            // used.
            get { return this.fNextPage; }
        }
        /// <summary>
        /// Returns the title of this page.
        /// </summary>
        protected override string PageTitle
        {
            get { return this.StringGet("CWsPrevUninstTitle"); }
        }

        #endregion //ID, PageTitle, PageDescription properties


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        
        #region Windows Form Designer generated code
		
        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		
        private void InitializeComponent()
        {
            this.lblDescription = new FormsFramework.Windows.Forms.AdvancedLabel();
            this.clbPreviousVersions = new FormsFramework.Windows.Forms.Editors.AdvancedCheckedListBox();
            ((System.ComponentModel.ISupportInitialize)(this.clbPreviousVersions)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDescription
            // 
            this.lblDescription.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblDescription.IsResourceIDCustom = false;
            this.lblDescription.Location = new System.Drawing.Point(13, 12);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Reference = null;
            this.lblDescription.ResourceID = "WsPrevUninstALabelPrevUninst";
            this.lblDescription.Size = new System.Drawing.Size(342, 15);
            this.lblDescription.TabIndex = 2;
            this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // clbPreviousVersions
            // 
            this.clbPreviousVersions.Location = new System.Drawing.Point(13, this.lblDescription.Bounds.Bottom + 3);
            this.clbPreviousVersions.Name = "clbPreviousVersions";
            this.clbPreviousVersions.Size = new System.Drawing.Size(480, 220);
            this.clbPreviousVersions.CheckOnClick = true;
            this.clbPreviousVersions.TabIndex = 3;
            this.clbPreviousVersions.HighlightedItemStyle = DevExpress.XtraEditors.HighlightStyle.Skinned;
            // 
            // WinFormControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.clbPreviousVersions);
            this.Controls.Add(this.lblDescription);
            this.Name = "WinFormControl";
            ((System.ComponentModel.ISupportInitialize)(this.clbPreviousVersions)).EndInit();
            this.ResumeLayout(false);

        }

		#endregion Windows Form Designer generated code


        /// <summary>
        /// Holds the version and install type for one list entry. ToString returns the display name
        /// so the checked list box shows that text.
        /// </summary>
        private sealed class PreviousVersionItem
        {
            private string fName;
            private InstallType fInstallType;
            private Version fVersion;

            public PreviousVersionItem(Version aVersion, InstallType aInstallType, string aName)
            {
                fName = aName;
                fInstallType = aInstallType;
                fVersion = aVersion;
            }

            public Version Version
            {
                get { return fVersion; }
            }

            public InstallType InstallType
            {
                get { return fInstallType; }
            }

            public override string ToString()
            {
                return fName;
            }
        }
    }
}
