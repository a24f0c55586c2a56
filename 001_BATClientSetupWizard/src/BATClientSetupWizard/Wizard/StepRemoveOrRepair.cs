using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using FormsFramework.Windows.Forms;
using Install.Utils;

namespace BATClientSetupWizard.Wizard
{
	/// <summary>
	/// Step start. This is the step which allows the user to choose whether he wants to repair the application or remove it.
	/// </summary>
    /// <remarks>
    /// Current step <c>StepRemoveOrRepair</c> has the id 1 (value of <c>WizardStepClient.wsRemoveOrRepair</c> enumeration).
    /// </remarks>
    public class StepRemoveOrRepair : StepBaseClient
    {
        private IContainer components = null;
        private AdvancedLabel lblDescription;
        private Panel panel1;

        /// <summary>
        /// Constructor of the <c>StepRemoveOrRepair</c> class.
        /// Call <c>InitComponent</c> for the GUI componenets initialization. Calls <c>Init</c> for the custom initialization.
        /// </summary>
        public StepRemoveOrRepair()
        {
            // Must run before Init, which writes to lblDescription.
            InitializeComponent();
            //assure the custom initalization
            Init();
        }

        /// <summary>
        /// The designer leaves the label's ResourceID empty, so its text comes only from the custom
        /// string set here.
        /// </summary>
        private void Init()
        {
            //initialize the component values
            lblDescription.Text = this.CustomStringGet("CWsRepairUpdateRemoveALabelInstallUpdate");
            return;
        }

        //For the custom processing before the page is shown
        protected override void ShowProcess()
        {
            // Base processing runs first; this page then shows the header and hides the left logo.
            base.ShowProcess();
            Wizard.LogoLeftVisible = false;
            Wizard.HeaderVisible = true;
        }


        #region ID, PageTitle and PageDescription Properties

        //Returns the ID of this page
        /// <summary>
        /// Property, returns the ID of the current step<c>StepRemoveOrRepair</c> (<c>WizardStepClient.wsRemoveOrRepair</c>).
        /// </summary>
        protected override int ID
        {
            // The class remarks depend on this value being 1.
            get { return (int)WizardStepClient.wsRemoveOrRepair; }
        }

        /// <summary>
        /// Overrides the Description property of the <c>StepBaseClient</c>.
        /// </summary>
        protected override string PageDescription
        {
            get { return this.StringGet("CWsRepairUpdateRemoveDesc"); }
        }

        /// <summary>
        /// Overrides the PageNext property of the <c>StepBaseClient</c>.
        /// </summary>
        protected override int PageNext
        {
            // The next page is the fixed ID 1002, which is not one of the WizardStepClient values.
            get { return 1002; }
        }

        /// <summary>
        /// Overrides the Title property of the <c>StepBaseClient</c>.
        /// </summary>
        protected override string PageTitle
        {
            get { return this.StringGet("CWsRepairUpdateRemoveTitle"); }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StepRemoveOrRepair));
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblDescription = new FormsFramework.Windows.Forms.AdvancedLabel();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panel1.Location = new System.Drawing.Point(12, 58);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(32, 32);
            this.panel1.TabIndex = 2;
            // 
            // lblDescription
            // 
            this.lblDescription.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblDescription.IsResourceIDCustom = false;
            this.lblDescription.Location = new System.Drawing.Point(66, 58);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Reference = null;
            this.lblDescription.ResourceID = "";
            this.lblDescription.Size = new System.Drawing.Size(342, 32);
            this.lblDescription.TabIndex = 1;
            this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // StepRemoveOrRepair
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblDescription);
            this.Name = "StepRemoveOrRepair";
            this.Size = new System.Drawing.Size(503, 270);
            this.ResumeLayout(false);

        }
        #endregion Windows Form Designer generated code


    }
}
