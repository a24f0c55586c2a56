/*
 * Dialog that asks for a proxy login and password. OK first checks that the login box is filled.
 * It then copies both texts into Login and Password and closes with OK. Cancel closes with Cancel.
 * MoreOptions also closes with OK but sets ShowAllOptionsForm and leaves Login and Password null.
 * Callers must therefore check ShowAllOptionsForm as well as DialogResult.
 */
namespace LorsaZo.Modules
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using FormsFramework.Windows.Forms;
	using FormsFramework.Windows.Forms.DMC;
	using FormsFramework.Windows.Forms.Editors;
	using FormsFramework.Common.EventArguments;
	using FormsFramework;
	using LorsaZo.Business;


	/// <summary>
	/// Formulář pro přihlášení uživatele.
	/// </summary>
	public class ProxyLoginForm : AdvancedForm
	{
		private System.ComponentModel.IContainer components;
		private AdvancedPanel _pnlCaption;
		private ActionPanel _pnlButtons;
		private AdvancedPanel panel1;
		private AdvancedLabel _lblCaption;
		private AdvancedTextEdit _tbPassword;
		private AdvancedLabel _lblPassword;
		private AdvancedTextEdit _tbLogin;
		private AdvancedLabel _lblLogin;


		/// <summary>
		/// Konstruktor formuláře.
		/// </summary>
		public ProxyLoginForm()
		{
			this.InitializeComponent();

			// Only the login is mandatory, so an empty password passes the OK check.
			MandatoryControlsPrepare(this._tbLogin);
			// Builds the buttons from the configuration file set in InitializeComponent. This must
			// happen before AcceptButton and CancelButton are read from the panel.
			this._pnlButtons.DataBind();

			this.AcceptButton = this._pnlButtons.AcceptButton;
			this.CancelButton = this._pnlButtons.CancelButton;
			this.ShowAllOptionsForm = false;
		}


		/// <summary>
		/// Definic chování formuláře u jednotlivých tlačítek.
		/// </summary>
		/// <param name="e"></param>
		private object _buttonPanel_ButtonClick(EventArgsCustomButtonClick e)
		{
			// CommandKey is either a FixedCommand or a string such as "MoreOptions". Any other key
			// does nothing.
			if (e.CommandKey is FixedCommand)
			{
				FixedCommand command = (FixedCommand)e.CommandKey;

				switch (command)
				{
					case FixedCommand.OK:
						// Clears the marks left by an earlier failed check. If the check fails
						// again, the form stays open.
						this.ErrorsHide();

						if (this.MandatoryControlsCheck())
						{
							this.Login = this._tbLogin.Text;
							this.Password = this._tbPassword.Text;
							this.DialogResult = DialogResult.OK;
							this.Close();
						}
						break;

					case FixedCommand.Cancel:
						this.DialogResult = DialogResult.Cancel;
						this.Close();
						break;

					default:
						break;
				}
			}
			else if (e.CommandKey as String == "MoreOptions")
			{
				// Returns OK as well, so ShowAllOptionsForm is the only sign that the user chose
				// more options.
				ShowAllOptionsForm = true;
				DialogResult = DialogResult.OK;
				Close();
			}

			// Every command returns null to the panel.
			return null;
		}


		#region Public

		/// <summary>
		/// Vrací login uživatele.
		/// </summary>
		public String Login { get; private set; }


		/// <summary>
		/// Vrací heslo uživatele.
		/// </summary>
		public String Password { get; private set; }


		/// <summary>
		/// Vrací zda zobraziz formulář s nastavením.
		/// </summary>
		public Boolean ShowAllOptionsForm { get; private set; }

		#endregion


		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			this._pnlCaption = new AdvancedPanel();
			this._pnlButtons = new ActionPanel();
			this.panel1 = new AdvancedPanel();
			this._lblLogin = new AdvancedLabel();
			this._tbLogin = new AdvancedTextEdit();
			this._tbPassword = new AdvancedTextEdit();
			this._lblPassword = new AdvancedLabel();
			this._lblCaption = new AdvancedLabel();
			this._pnlCaption.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// _pnlCaption
			// 
			this._pnlCaption.Controls.Add(this._lblCaption);
			this._pnlCaption.Dock = System.Windows.Forms.DockStyle.Top;
			this._pnlCaption.Location = new System.Drawing.Point(0, 0);
			this._pnlCaption.Name = "_pnlCaption";
			this._pnlCaption.Size = new System.Drawing.Size(375, 48);
			this._pnlCaption.TabIndex = 0;
			// 
			// _pnlButtons
			// 
			this._pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._pnlButtons.Location = new System.Drawing.Point(0, 102);
			this._pnlButtons.Name = "_pnlButtons";
			this._pnlButtons.ConfigurationFile = "Config.ProxyLoginForm.ProxyLoginFormButtons.xml";
			this._pnlButtons.Size = new System.Drawing.Size(375, 41);
			this._pnlButtons.TabIndex = 1;
			this._pnlButtons.ResourceAssembly = this.ResourceAssembly;
			this._pnlButtons.EventButtonClick += new EventHandlerCustomButtonClick(this._buttonPanel_ButtonClick);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this._tbPassword);
			this.panel1.Controls.Add(this._lblPassword);
			this.panel1.Controls.Add(this._tbLogin);
			this.panel1.Controls.Add(this._lblLogin);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 48);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(375, 54);
			this.panel1.TabIndex = 2;
			// 
			// _lblLogin
			// 
			this._lblLogin.AutoSize = true;
			this._lblLogin.Location = new System.Drawing.Point(12, 6);
			this._lblLogin.Name = "_lblLogin";
			this._lblLogin.Size = new System.Drawing.Size(36, 13);
			this._lblLogin.TabIndex = 0;
			this._lblLogin.ResourceID = "ProxyLoginForm_lblLogin";
			// 
			// _tbLogin
			// 
			this._tbLogin.Location = new System.Drawing.Point(91, 3);
			this._tbLogin.Name = "_tbLogin";
			this._tbLogin.Size = new System.Drawing.Size(250, 20);
			this._tbLogin.TabIndex = 1;
			// 
			// _tbPassword
			// 
			this._tbPassword.Location = new System.Drawing.Point(91, 29);
			this._tbPassword.Name = "_tbPassword";
			this._tbPassword.Size = new System.Drawing.Size(250, 20);
			this._tbPassword.TabIndex = 3;
			this._tbPassword.Properties.PasswordChar = '*';
			// 
			// _lblPassword
			// 
			this._lblPassword.AutoSize = true;
			this._lblPassword.Location = new System.Drawing.Point(12, 32);
			this._lblPassword.Name = "_lblPassword";
			this._lblPassword.Size = new System.Drawing.Size(56, 13);
			this._lblPassword.TabIndex = 2;
			this._lblPassword.ResourceID = "ProxyLoginForm_lblPassword";
			// 
			// _lblCaption
			// 
			this._lblCaption.Location = new System.Drawing.Point(12, 13);
			this._lblCaption.Name = "_lblCaption";
			this._lblCaption.Size = new System.Drawing.Size(351, 32);
			this._lblCaption.TabIndex = 0;
			this._lblCaption.Text = "Caption";
			this._lblCaption.ResourceID = "ProxyLoginForm_lblCaption";
			// 
			// ProxyLoginForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(375, 143);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this._pnlButtons);
			this.Controls.Add(this._pnlCaption);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProxyLoginForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResourceID = "ProxyLoginForm_Text";
			this._pnlCaption.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
