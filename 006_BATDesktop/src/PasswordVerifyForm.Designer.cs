using System.ComponentModel;
using System.Windows.Forms;
using BATDesktop.Business;
using LorsaZo;
using OlapFramework.Olap;
using DevExpress.XtraEditors;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FormsFramework.Windows.Forms.Editors;

public sealed class PasswordVerifyForm : AdvancedForm
{
	private readonly CubeInfoXBO _cubeInfo;
	private IContainer components;
	private ActionPanel _apButtons;
	private AdvancedPanel _pnlContent;
	private AdvancedLabel _lblTitle;
	private AdvancedTextEdit _tbPassword;
	private AdvancedLabel _lblPassword;
	private AdvancedTextEdit _tbLogin;
	private AdvancedLabel _lblLogin;
	private AdvancedMemoEdit _memoConnection;
	private AdvancedCheckEdit _cheSavePassword;

	public PasswordVerifyForm()
	{
		InitializeComponent();
	}

	public PasswordVerifyForm(CubeInfoXBO cubeInfo)
	{
		InitializeComponent();
		_apButtons.ResourceAssembly = ResourceAssembly;
		_apButtons.DataBind();
		AcceptButton = _apButtons.AcceptButton;
		CancelButton = _apButtons.CancelButton;
		_cubeInfo = cubeInfo;
		_memoConnection.Text = _cubeInfo.ConnectionDescription();
		MandatoryControlsPrepare(new Control[] { _tbLogin, _tbPassword });
		if (cubeInfo.ConnectionType == OlapConnectionType.octLocalCube)
		{
			_tbLogin.Visible = _lblLogin.Visible = false;
			Height -= 23;
		}
		_tbLogin.Text = cubeInfo.Login;
	}

	private object Handle_apButtonsEventButtonClick(EventArgsCustomButtonClick e)
	{
		switch ((string)e.CommandKey)
		{
			case "Accept":
				if (!MandatoryControlsCheck())
					break;
				_cubeInfo.Login = _tbLogin.Text;
				_cubeInfo.Password = _tbPassword.Text;
				if (_cheSavePassword.Checked)
				{
					_cubeInfo.DirtyMark();
					_cubeInfo.SavedPassword = _cubeInfo.Password;
				}
				DialogResult = DialogResult.OK;
				Close();
				break;
			case "Cancel":
				DialogResult = DialogResult.Cancel;
				Close();
				break;
		}
		return null;
	}

	#region Disposing
	protected override void Dispose(bool disposing)
	{
		if (disposing == true)
		{
			if (components != null)
				components.Dispose();
		}
		base.Dispose(disposing);
	}
	#endregion
	#region Component Designer generated code
	private void InitializeComponent()
	{
		_apButtons = new ActionPanel();
		_pnlContent = new AdvancedPanel();
		_cheSavePassword = new AdvancedCheckEdit();
		_tbPassword = new AdvancedTextEdit();
		_lblPassword = new AdvancedLabel();
		_tbLogin = new AdvancedTextEdit();
		_lblLogin = new AdvancedLabel();
		_memoConnection = new AdvancedMemoEdit();
		_lblTitle = new AdvancedLabel();
		((ISupportInitialize) _apButtons).BeginInit();
		((ISupportInitialize) (_pnlContent)).BeginInit();
		_pnlContent.SuspendLayout();
		((ISupportInitialize) (_cheSavePassword.Properties)).BeginInit();
		((ISupportInitialize) (_tbPassword.Properties)).BeginInit();
		((ISupportInitialize) (_tbLogin.Properties)).BeginInit();
		((ISupportInitialize) (_memoConnection.Properties)).BeginInit();
		SuspendLayout();
		// 
		// _apButtons
		// 
		_apButtons.Border = new System.Drawing.Rectangle(13, 9, 0, 0);
		_apButtons.ConfigurationFile = "Config.PasswordVerifyForm.FormButtons.xml";
		_apButtons.Dock = DockStyle.Bottom;
		_apButtons.Location = new System.Drawing.Point(0, 159);
		_apButtons.Name = "_apButtons";
		_apButtons.Size = new System.Drawing.Size(344, 40);
		_apButtons.TabIndex = 0;
		_apButtons.EventButtonClick += Handle_apButtonsEventButtonClick;
		// 
		// _pnlContent
		// 
		_pnlContent.Controls.Add(_cheSavePassword);
		_pnlContent.Controls.Add(_tbPassword);
		_pnlContent.Controls.Add(_lblPassword);
		_pnlContent.Controls.Add(_tbLogin);
		_pnlContent.Controls.Add(_lblLogin);
		_pnlContent.Controls.Add(_memoConnection);
		_pnlContent.Controls.Add(_lblTitle);
		_pnlContent.Dock = DockStyle.Fill;
		_pnlContent.Location = new System.Drawing.Point(0, 0);
		_pnlContent.Name = "_pnlContent";
		_pnlContent.Size = new System.Drawing.Size(344, 159);
		_pnlContent.TabIndex = 1;
		// 
		// _cheSavePassword
		// 
		_cheSavePassword.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Left)));
		_cheSavePassword.IsRotated90CounterClockwise = false;
		_cheSavePassword.Location = new System.Drawing.Point(13, 141);
		_cheSavePassword.Name = "_cheSavePassword";
		_cheSavePassword.ResourceID = "PasswordVerifyForm_chkSavePassword";
		_cheSavePassword.Size = new System.Drawing.Size(145, 19);
		_cheSavePassword.TabIndex = 11;
		// 
		// _tbPassword
		// 
		_tbPassword.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Left)));
		_tbPassword.Location = new System.Drawing.Point(85, 120);
		_tbPassword.Name = "_tbPassword";
		_tbPassword.Properties.PasswordChar = '*';
		_tbPassword.Size = new System.Drawing.Size(243, 20);
		_tbPassword.TabIndex = 5;
		// 
		// _lblPassword
		// 
		_lblPassword.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Left)));
		_lblPassword.Cursor = Cursors.Default;
		_lblPassword.IsResourceIDCustom = false;
		_lblPassword.IsRotated90CounterClockwise = false;
		_lblPassword.Location = new System.Drawing.Point(13, 122);
		_lblPassword.Name = "_lblPassword";
		_lblPassword.Reference = null;
		_lblPassword.ResourceID = "PasswordVerifyForm_lblPassword";
		_lblPassword.Size = new System.Drawing.Size(60, 13);
		_lblPassword.TabIndex = 4;
		// 
		// _tbLogin
		// 
		_tbLogin.Location = new System.Drawing.Point(85, 96);
		_tbLogin.Name = "_tbLogin";
		_tbLogin.Size = new System.Drawing.Size(243, 20);
		_tbLogin.TabIndex = 3;
		// 
		// _lblLogin
		// 
		_lblLogin.Cursor = Cursors.Default;
		_lblLogin.IsResourceIDCustom = false;
		_lblLogin.IsRotated90CounterClockwise = false;
		_lblLogin.Location = new System.Drawing.Point(13, 98);
		_lblLogin.Name = "_lblLogin";
		_lblLogin.Reference = null;
		_lblLogin.ResourceID = "PasswordVerifyForm_lblLogin";
		_lblLogin.Size = new System.Drawing.Size(60, 13);
		_lblLogin.TabIndex = 2;
		// 
		// _memoConnection
		// 
		_memoConnection.Location = new System.Drawing.Point(13, 27);
		_memoConnection.Name = "_memoConnection";
		_memoConnection.Properties.ReadOnly = true;
		_memoConnection.Size = new System.Drawing.Size(315, 65);
		_memoConnection.TabIndex = 1;
		// 
		// _lblTitle
		// 
		_lblTitle.Cursor = Cursors.Default;
		_lblTitle.IsResourceIDCustom = false;
		_lblTitle.IsRotated90CounterClockwise = false;
		_lblTitle.Location = new System.Drawing.Point(12, 9);
		_lblTitle.Name = "_lblTitle";
		_lblTitle.Reference = null;
		_lblTitle.ResourceID = "PasswordVerifyForm_lblTitle";
		_lblTitle.Size = new System.Drawing.Size(316, 13);
		_lblTitle.TabIndex = 0;
		// 
		// PasswordVerifyForm
		// 
		AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new System.Drawing.Size(344, 199);
		Controls.Add(_pnlContent);
		Controls.Add(_apButtons);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "PasswordVerifyForm";
		ResourceID = "PasswordVerifyForm_Text";
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		((ISupportInitialize) _apButtons).EndInit();
		((ISupportInitialize) (_pnlContent)).EndInit();
		_pnlContent.ResumeLayout(false);
		((ISupportInitialize) (_cheSavePassword.Properties)).EndInit();
		((ISupportInitialize) (_tbPassword.Properties)).EndInit();
		((ISupportInitialize) (_tbLogin.Properties)).EndInit();
		((ISupportInitialize) (_memoConnection.Properties)).EndInit();
		ResumeLayout(false);
	}
	#endregion Component Designer generated code
}
