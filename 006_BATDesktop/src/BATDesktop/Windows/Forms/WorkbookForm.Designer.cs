namespace BATDesktop.Windows.Forms
{
	using System.ComponentModel;
	using System.Windows.Forms;

	using FormsFramework.Windows.Forms;


	partial class WorkbookForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            // 
            // WorkbookForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "WorkbookForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "WorkbookForm [FormsFramework.Windows.Forms.AdvancedForm]";
            this.ResumeLayout(false);

		}
		#endregion

		#region CPU Factory

		private static void ThreadProcCpu()
		{
			DesktopLicenseChecker.GetInstance().Reanalyse();
		}

		#endregion
	}
}
