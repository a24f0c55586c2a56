/*
 * Shows a login dialog whose username, and optionally password, carry over between instances
 * through static fields. The constructor preloads them, OnClosing saves them back, and the
 * checkbox handler sets the shared remember flag. OK and Cancel set the dialog result, and callers
 * then read Username, Password and RememberPassword.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace IxleNia.Utils
{
	public class CredentialsForm : Form
	{
		private IContainer components;
		private static string _lastPassword;
		private static string _lastUsername;
		private PictureBox _pbTop;
		private Button _btnOK;
		private Button _btnCancel;
		private TextBox _txtUsername;
		private TextBox _txtPassword;
		private CheckBox _chkRememberPassword;
		private Label _lblUsername;
		private Label _lblPassword;
		private Label _lblShowText;
		/// <summary>
		/// Shared by every instance and set only by the checkbox's CheckedChanged handler; it
		/// decides whether the password is restored and saved.
		/// </summary>
		private static bool _rememberPassword = false;

		public CredentialsForm(string aShowText, string aServer, bool aRememberPassword)
			: this(aShowText, aServer)
		{
			// The checkbox starts hidden, so only this overload can show it; the two-argument
			// constructor still honours the stored flag.
			_chkRememberPassword.Visible = aRememberPassword;
		}

		public CredentialsForm(string aShowText, string aServer)
		{
			InitializeComponent();
			if (string.IsNullOrEmpty(aShowText))
				_lblShowText.Text = "Please enter username and password";
			else
				_lblShowText.Text = aShowText;
			this.Text = string.Format("Connect to {0}", aServer);

			if (_rememberPassword)
				_txtPassword.Text = _lastPassword;
			_txtUsername.Text = _lastUsername;
			_chkRememberPassword.Checked = _rememberPassword;
		}

		protected override void OnClosing(CancelEventArgs aEventArgs)
		{
			base.OnClosing(aEventArgs);
			// The username is kept every time, but the password only while remembering is on; with
			// the box unchecked the last stored password stays unchanged.
			if (_rememberPassword)
				_lastPassword = _txtPassword.Text;
			_lastUsername = _txtUsername.Text;
		}

		public string Password
		{
			get { return _txtPassword.Text; }
		}

		public bool RememberPassword
		{
			get { return _rememberPassword; }
		}
		
		public string Username
		{
			get { return _txtUsername.Text; }
			set { _txtUsername.Text = value; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(CredentialsForm));
			this._pbTop = new System.Windows.Forms.PictureBox();
			this._btnOK = new System.Windows.Forms.Button();
			this._btnCancel = new System.Windows.Forms.Button();
			this._txtUsername = new System.Windows.Forms.TextBox();
			this._txtPassword = new System.Windows.Forms.TextBox();
			this._chkRememberPassword = new System.Windows.Forms.CheckBox();
			this._lblUsername = new System.Windows.Forms.Label();
			this._lblPassword = new System.Windows.Forms.Label();
			this._lblShowText = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this._pbTop)).BeginInit();
			this.SuspendLayout();
			// 
			// _pbTop
			// 
			this._pbTop.Dock = System.Windows.Forms.DockStyle.Top;
			this._pbTop.Image = ((System.Drawing.Image)(resources.GetObject("_pbTop.Image")));
			this._pbTop.Location = new System.Drawing.Point(0, 0);
			this._pbTop.Name = "_pbTop";
			this._pbTop.Size = new System.Drawing.Size(318, 61);
			this._pbTop.TabIndex = 0;
			this._pbTop.TabStop = false;
			// 
			// _btnOK
			// 
			this._btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._btnOK.Location = new System.Drawing.Point(154, 163);
			this._btnOK.Name = "_btnOK";
			this._btnOK.Size = new System.Drawing.Size(75, 23);
			this._btnOK.TabIndex = 3;
			this._btnOK.Text = "OK";
			this._btnOK.UseVisualStyleBackColor = true;
			// 
			// _btnCancel
			// 
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.Location = new System.Drawing.Point(235, 163);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(75, 23);
			this._btnCancel.TabIndex = 4;
			this._btnCancel.Text = "Cancel";
			this._btnCancel.UseVisualStyleBackColor = true;
			// 
			// _txtUsername
			// 
			this._txtUsername.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this._txtUsername.Location = new System.Drawing.Point(116, 105);
			this._txtUsername.Name = "_txtUsername";
			this._txtUsername.Size = new System.Drawing.Size(194, 20);
			this._txtUsername.TabIndex = 0;
			// 
			// _txtPassword
			// 
			this._txtPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this._txtPassword.Location = new System.Drawing.Point(116, 131);
			this._txtPassword.Name = "_txtPassword";
			this._txtPassword.PasswordChar = '*';
			this._txtPassword.Size = new System.Drawing.Size(194, 20);
			this._txtPassword.TabIndex = 1;
			// 
			// _chkRememberPassword
			// 
			this._chkRememberPassword.AutoSize = true;
			this._chkRememberPassword.Location = new System.Drawing.Point(7, 167);
			this._chkRememberPassword.Name = "_chkRememberPassword";
			this._chkRememberPassword.Size = new System.Drawing.Size(141, 17);
			this._chkRememberPassword.TabIndex = 2;
			this._chkRememberPassword.Text = "Remember password";
			this._chkRememberPassword.UseVisualStyleBackColor = true;
			this._chkRememberPassword.Visible = false;
			this._chkRememberPassword.CheckedChanged += delegate
				{
					_rememberPassword = _chkRememberPassword.Checked;
				};
			// 
			// _lblUsername
			// 
			this._lblUsername.AutoSize = true;
			this._lblUsername.Location = new System.Drawing.Point(10, 108);
			this._lblUsername.Name = "_lblUsername";
			this._lblUsername.Size = new System.Drawing.Size(58, 13);
			this._lblUsername.TabIndex = 6;
			this._lblUsername.Text = "Username:";
			// 
			// _lblPassword
			// 
			this._lblPassword.AutoSize = true;
			this._lblPassword.Location = new System.Drawing.Point(10, 134);
			this._lblPassword.Name = "_lblPassword";
			this._lblPassword.Size = new System.Drawing.Size(56, 13);
			this._lblPassword.TabIndex = 7;
			this._lblPassword.Text = "Password:";
			// 
			// _lblShowText
			// 
			this._lblShowText.AutoSize = true;
			this._lblShowText.Location = new System.Drawing.Point(10, 79);
			this._lblShowText.Name = "_lblShowText";
			this._lblShowText.Size = new System.Drawing.Size(55, 13);
			this._lblShowText.TabIndex = 8;
			this._lblShowText.Text = "ShowText";
			// 
			// CredentialsForm
			// 
			this.AcceptButton = this._btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._btnCancel;
			this.ClientSize = new System.Drawing.Size(318, 194);
			this.Controls.Add(this._lblShowText);
			this.Controls.Add(this._lblPassword);
			this.Controls.Add(this._lblUsername);
			this.Controls.Add(this._chkRememberPassword);
			this.Controls.Add(this._txtPassword);
			this.Controls.Add(this._txtUsername);
			this.Controls.Add(this._btnCancel);
			this.Controls.Add(this._btnOK);
			this.Controls.Add(this._pbTop);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CredentialsForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "CredentialsForm";
			((System.ComponentModel.ISupportInitialize)(this._pbTop)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
