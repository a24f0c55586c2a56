using System;
using System.Reflection;
using System.Windows.Forms;
using FormsFramework.Windows.Forms.Wizards;

namespace LorsaZo.Windows.Forms
{
	/// <summary>
	/// Wizard window base whose only change is letting the window close unconditionally while the
	/// application is shutting down.
	/// </summary>
	public class BATWizardForm : WizardForm
	{
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public BATWizardForm() :
            base()
        {
            this.InitializeComponent();
        }

        public BATWizardForm(IWin32Window aParent, string aTitle, System.Drawing.Image aHeaderImage, Type aWizardStateType) :
            base(aParent, aTitle, aHeaderImage, aWizardStateType)
        { }

        /// <summary>
        /// During shutdown the close is always allowed and the base wizard's closing logic is
        /// skipped, so it cannot hold the window open.
        /// </summary>
        protected override void WizardClosing(object aSender, System.ComponentModel.CancelEventArgs aCancelEventArgs)
        {
            if (MideLia.Terminating)
                aCancelEventArgs.Cancel = false;
            else
                base.WizardClosing(aSender, aCancelEventArgs);
        }

        /// <summary>
        /// The resource assembly.
        /// </summary>
        protected override Assembly ResourceAssembly
        {
            get
            {
                // Resources are looked up in the assembly that defines WizardForm, not in this
                // one.
                return typeof(WizardForm).Assembly;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is only created by the parameterless constructor, so it may be null here.
            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "BATWizardForm";
        }
        #endregion
    }
}
