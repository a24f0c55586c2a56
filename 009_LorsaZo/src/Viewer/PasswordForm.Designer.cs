namespace LorsaZo.Viewer
{
	partial class PasswordForm
	{
		private System.ComponentModel.IContainer components = null;
		private FormsFramework.Windows.Forms.DMC.BusinessObjectDMC _dmcPassword;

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
			this._dmcPassword = new FormsFramework.Windows.Forms.DMC.BusinessObjectDMC();
			this.SuspendLayout();
			// 
			// _dmcPassword
			// 
			this._dmcPassword.ConfigurationFile = "Config.PasswordForm.PasswordForm.xml";
			this._dmcPassword.DataSource = null;
			this._dmcPassword.Dock = System.Windows.Forms.DockStyle.Top;
			this._dmcPassword.Location = new System.Drawing.Point(0, 0);
			this._dmcPassword.Name = "_dmcPassword";
			this._dmcPassword.Size = new System.Drawing.Size(292, 150);
			this._dmcPassword.SizeMode = FormsFramework.SizeMode.Auto;
			this._dmcPassword.TabIndex = 0;
			this._dmcPassword.EventAfterSave += new FormsFramework.EventHandlerBOAfter(this._dmcPassword_EventAfterSave);
			this._dmcPassword.EventClose += new FormsFramework.EventHandlerBOAfter(this._dmcPassword_EventClose);
			// 
			// PasswordForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 176);
			this.Controls.Add(this._dmcPassword);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PasswordForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResourceID = "PasswordForm_Text";
			this.ResumeLayout(false);
		}
	}
}
