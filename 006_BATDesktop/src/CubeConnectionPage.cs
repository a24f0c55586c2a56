/*
 * Implements a wizard page where the user sets up an OLAP connection, either to an Analysis
 * Services server or to a local cube file. ShowProcess takes the shared CubeInfoXBO from the
 * wizard state, copies its choices into the controls, shows the panel for its connection type and
 * binds the text editors to it. AcceptProcess checks the inputs and copies the locale and
 * unique-name-style choices back. It then runs a connection test through ThreadExecute, warns
 * about the server version, and records the server list and saved-password settings. The
 * constructor fills the server, locale and name-style lists once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using BATDesktop.AppSettings;
using BATDesktop.Business;
using LorsaZo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using FormsFramework;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using OlapFramework;
using OlapFramework.Olap;
using OlapFramework.Exceptions;
using FrameworkBase.Collections;
using FrameworkBase.Utils;

public sealed class CubeConnectionPage : ConnectWizardPage
{
    #region Constants 
    /// <summary>
    /// Radio items store these values as their Value, and the handlers cast it back to choose
    /// between integrated and specific login.
    /// </summary>
    private enum AuthenticationType
    {
        atIntegrated, 
        atSpecific
    } ;
    #endregion

    #region Members
    /// <summary>
    /// Assigned in ShowProcess from the wizard state, so it is null until the page has been shown
    /// once. AcceptProcess, Databind and the test thread all read it.
    /// </summary>
    private CubeInfoXBO _cubeInfo;
    #endregion

    #region Constructors
    /// <summary>
    /// Fills the combos and registers the server, login, password, file path and local-cube
    /// password editors as mandatory, and the additional-parameters memo as validated, before any
    /// data is bound.
    /// </summary>
    public CubeConnectionPage()
    {
        InitializeComponent();
        InitControls();
        InitServerCombo();

        // Prepare mandatory controls
        base.MandatoryControlsPrepare(_cbeServer, _tbLogin, _tbPassword, _fpFilePath, _tbLCPassword);

        // Prepare validated controls
        base.ValidatedControlsPrepare(_memoAdditionalParams);

        this._fpFilePath.Properties.BeginUpdate();
        this._fpFilePath.Properties.CreateDefaultButton();
        this._fpFilePath.Filter = LocalizedStrings.WizardConnectStep2FpFilePathFilter();
        this._fpFilePath.Properties.EndUpdate();

        _cbLCID.Properties.BeginUpdate();
        // Each installed Win32 culture becomes one entry keyed by its LCID and shown by its
        // English name. The collection is sized to the culture count.
        CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures);
        var lcidCollection = new KeyValueCollectionEx(cultures.Length);
        foreach (CultureInfo info in cultures)
        {
            lcidCollection.Add(info.LCID, info.EnglishName);
        }
        _cbLCID.Properties.DataSource = lcidCollection;
        _cbLCID.Properties.DataBind();
        _cbLCID.Update();
        _cbLCID.Properties.EndUpdate();

        _cbMUNS.Properties.BeginUpdate();
        // Each MDXUniqueNameStyle value is keyed by its int value and labelled with localized text
        // from the enum's own assembly.
        Array enumValues = Enum.GetValues(typeof(MDXUniqueNameStyle));
        var dictionary = new KeyValueCollectionEx(enumValues.Length);
        foreach (MDXUniqueNameStyle style in enumValues)
        {
            dictionary.Add(((int)style), ResourceUtils.StringGet(style, typeof(MDXUniqueNameStyle).Assembly));
        }
        _cbMUNS.Properties.DataSource = dictionary;
        _cbMUNS.Properties.DataBind();
        _cbMUNS.Update();
        // Only a starting selection. ShowProcess overwrites it with the style stored in the cube
        // info.
        _cbMUNS.SelectedValue = 1;
        _cbMUNS.Properties.EndUpdate();
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Splits the text on ';' and skips empty segments, so a trailing ';' is allowed. Each other
    /// segment must split on '=' into exactly two parts, each non-blank after trimming. Names are
    /// compared trimmed and lowercased, so "Timeout=30; timeout =5" is rejected as a duplicate and
    /// "a=b=c" as malformed. A whitespace-only segment also fails because it has no '='. The first
    /// error is shown on the memo, and the method returns false.
    /// </summary>
    private bool CheckAdditionalParams()
    {
        string[] arr = _memoAdditionalParams.Text.Split(';');
        var aps = new List<string>();

        foreach (string s in arr)
        {
            if (!string.IsNullOrEmpty(s))
            {
                string[] nameValuePair = s.Split('=');
                if (nameValuePair.Length != 2 || string.IsNullOrEmpty(nameValuePair[0].Trim()) || string.IsNullOrEmpty(nameValuePair[1].Trim()))
                {
                    base.ControlErrorShow(_memoAdditionalParams, LocalizedStrings.WizardConnectStep2ErrorBadAdditionalParams());
                    return false;
                }
                if (aps.Contains(nameValuePair[0].Trim().ToLower()))
                {
                    base.ControlErrorShow(_memoAdditionalParams, string.Format(LocalizedStrings.WizardConnectStep2ErrorDublicateInAdditionalParams(), nameValuePair[0]));
                    return false;
                }
                aps.Add(nameValuePair[0].Trim().ToLower());
            }
        }

        return true;
    }

    /// <summary>
    /// Offers each server name saved in the registry settings as a combo item. The user can still
    /// type a new one.
    /// </summary>
    private void InitServerCombo()
    {
        List<string> servers = BATDesktopRegSettings.Instance.Servers;
        if (servers.Count > 0)
            foreach (string srv in servers)
                _cbeServer.Properties.Items.Add(new ImageComboBoxItem(srv));
    }

    /// <summary>
    /// Handles CheckedChanged of the local-cube encryption box. It enables the password editor and
    /// its save box together, and clears the password text when the box is unchecked.
    /// </summary>
    private void MarkSaveEncrypted(object sender, EventArgs e)
    {
        if (_chkLCPassword.Checked)
            _tbLCPassword.Enabled = _cheLCSavePassword.Enabled = true;
        else
        {
            _tbLCPassword.Enabled = _cheLCSavePassword.Enabled = false;
            _tbLCPassword.Text = string.Empty;
        }
    }

    private bool ValidateCubeInfoBackground(out Exception exc)
    {
        object result = null;
        // The test thread stores an object[] of {bool success, Exception} in e.Result, and that
        // layout is unpacked here.
        ThreadExecute(this.ValidateCubeInfoThread, null, false, out result);
        object[] threadResult = (object[])result;
        exc = (Exception)threadResult[1];
        return (bool)threadResult[0];
    }

    /// <summary>
    /// Bindings are cleared first because ShowProcess can run again, and adding a second binding to
    /// the same property throws. Both password editors bind to the same Password property.
    /// </summary>
    private void Databind()
    {
        _cbeServer.DataBindings.Clear();
        _tbLogin.DataBindings.Clear();
        _tbPassword.DataBindings.Clear();
        _fpFilePath.DataBindings.Clear();
        _tbLCPassword.DataBindings.Clear();
        _memoAdditionalParams.DataBindings.Clear();

        _cbeServer.DataBindings.Add("Text", _cubeInfo, "Server");
        _tbLogin.DataBindings.Add("Text", _cubeInfo, "Login");
        _tbPassword.DataBindings.Add("Text", _cubeInfo, "Password");
        _fpFilePath.DataBindings.Add("Text", _cubeInfo, "FilePath");
        _tbLCPassword.DataBindings.Add("Text", _cubeInfo, "Password");
        _memoAdditionalParams.DataBindings.Add("Text", _cubeInfo, "AdditionalParameters");
    }

    private void InitControls()
    {
        _rbAuthenticationType.Properties.Items.Add(new RadioGroupItem(AuthenticationType.atIntegrated, ResourceUtils.StringGet(AuthenticationType.atIntegrated, this.ResourceAssembly)));
        _rbAuthenticationType.Properties.Items.Add(new RadioGroupItem(AuthenticationType.atSpecific, ResourceUtils.StringGet(AuthenticationType.atSpecific, this.ResourceAssembly)));
    }

    /// <summary>
    /// Handles the radio group's SelectedIndexChanged. It stores whether integrated security was
    /// chosen in the wizard state, then disables the login, password and save-password controls
    /// when it was.
    /// </summary>
    private void SaveIsEncryptedCheckedChanged(object sender, EventArgs e)
    {
        _tbLogin.Enabled = _tbPassword.Enabled = _cheASSavePassword.Enabled = !(GetWizardState().CubeInfo.UseIntegratedSecurity = (AuthenticationType) _rbAuthenticationType.Properties.Items[_rbAuthenticationType.SelectedIndex].Value == AuthenticationType.atIntegrated);
    }

    /// <summary>
    /// The server is stored lowercased, and settings are saved only when the name is new, so "SRV1"
    /// and "srv1" count once.
    /// </summary>
    private static void SaveServerOnRegistry(string server)
    {
        List<string> srv = BATDesktopRegSettings.Instance.Servers;
        string serv = server.ToLower();
        if (!srv.Contains(serv))
        {
            srv.Add(serv);
            BATDesktopRegSettings.Instance.Servers = srv;
            BATDesktopRegSettings.Instance.Save();
        }
    }
    #endregion

    #region Background Methods 
    /// <summary>
    /// Runs the connection test on the cube info. For ExceptionOlapMDXBase, the inner exception is
    /// reported when there is one. Other exception types are not caught here.
    /// </summary>
    private void ValidateCubeInfoThread(BackgroundWorkerEx backgroundWorker, DoWorkEventArgs e)
    {
        Exception exc = null;
        bool resultSuccess = false;

        try
        {
            resultSuccess = _cubeInfo.Test(_cubeInfo.ConnectionInfoGet(), null, null, out exc, true);
        }
        catch (ExceptionOlapMDXBase exception)
        {
            exc = exception.InnerException ?? exception;
        }

        e.Result = new object[] { resultSuccess, exc };
    }
    #endregion

    #region Overrides WizardPage
    /// <summary>
    /// Stops at the first failed check: base checks, mandatory fields, local cube file, additional
    /// parameters, then the live connection test. The wizard stays on this page when any of them
    /// returns false.
    /// </summary>
    protected override bool AcceptProcess()
    {
        this.ErrorsHide();

        if (!base.AcceptProcess())
            return false;

        if (!this.MandatoryControlsCheck())
            return false;
        
        // Fixed before the test runs, whatever server is entered.
        _cubeInfo.ServerVersion = ASServerVersion.as2005;

        if (_cubeInfo.ConnectionType == OlapConnectionType.octLocalCube)
        {
            if (!File.Exists(_cubeInfo.FilePath))
            {
                base.ControlErrorShow(_fpFilePath, LocalizedStrings.WizardConnectStep2ErrorFileNotExists());
                return false;
            }

            // The extension must be ".cub" in any letter case, so "Sales.CUB" passes and
            // "Sales.cube" fails.
            if (!string.Equals(Path.GetExtension(_cubeInfo.FilePath), string.Format(".{0}", "cub"), StringComparison.InvariantCultureIgnoreCase))
            {
                base.ControlErrorShow(_fpFilePath, LocalizedStrings.WizardConnectStep2ErrorBadFileExtension());
                return false;
            }
        }

        // An empty memo skips the parameter check.
        if (!string.IsNullOrEmpty(_memoAdditionalParams.Text))
        {
            if (!CheckAdditionalParams())
                return false;
        }

        // A cleared locale is stored as 0, which ShowProcess treats as "no locale" and leaves
        // unselected.
        _cubeInfo.LCID = _cbLCID.SelectedValue == null ? 0 : (int)_cbLCID.SelectedValue;
        _cubeInfo.MDXUniqueNameStyle = (MDXUniqueNameStyle)_cbMUNS.SelectedValue;

        // The wait cursor is reset on both the failure path and the success path.
        this.Cursor = Cursors.WaitCursor;
        Exception exc;
        if (!ValidateCubeInfoBackground(out exc))
        {
            this.Cursor = Cursors.Default;
            AdvancedMessageBox.Show(this, new[] { LocalizedStrings.WizardConnectStep2ErrorCubeCannotConnect(), ExceptionUtils.ToStringInternalMessages(exc) }, null, MessageBoxButtons.OK, MessageBoxIcon.Error, null);
            return false;
        }
        this.Cursor = Cursors.Default;

        // Runs only after a successful test. If the name style is already AS2000-compatible, only
        // a warning is shown. Otherwise, Yes switches the style in both the combo and the cube
        // info, No keeps it, and Cancel keeps the user on the page.
        if (_cubeInfo.ServerProperties.ServerVersionValidate() == ServerPropertiesValidationResult.spvrSQLSP2Needed)
        {
            if (_cubeInfo.MDXUniqueNameStyle == MDXUniqueNameStyle.unsAS2000Compatible)
                AdvancedMessageBox.Show(this, LocalizedStrings.CubeInfoWarningSqlsp2(), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            else
            {
                var res = AdvancedMessageBox.Show(this, LocalizedStrings.CubeInfoWarningSqlsp2Uns(), null, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (res == DialogResult.Yes)
                    _cbMUNS.SelectedValue = _cubeInfo.MDXUniqueNameStyle = MDXUniqueNameStyle.unsAS2000Compatible;
                else if (res == DialogResult.Cancel)
                    return false;
            }
        }

        // For a server connection, the server name is remembered and security info counts as set
        // only for a specific login. For a local cube, security info follows the encryption box.
        if (_cubeInfo.ConnectionType == OlapConnectionType.octAS)
        {
            SaveServerOnRegistry(_cubeInfo.Server);

            // The password is kept only when the box is checked; otherwise SavedPassword is
            // cleared to null.
            _cubeInfo.SavedPassword = _cheASSavePassword.Checked ? _cubeInfo.Password : null;
            _cubeInfo.IsSecurityInfoSet = !_cubeInfo.UseIntegratedSecurity;
        }
        else
        {
            _cubeInfo.IsSecurityInfoSet = _chkLCPassword.Checked;
            _cubeInfo.SavedPassword = _cheLCSavePassword.Checked ? _cubeInfo.Password : null;
        }

        return true;
    }

    /// <summary>
    /// Copies the stored choices into the controls before Databind, so the bound editors show the
    /// current cube info.
    /// </summary>
    protected override void ShowProcess()
    {
        base.ShowProcess();

        _cubeInfo = GetWizardState().CubeInfo;

        if (_cubeInfo.LCID != 0)
            _cbLCID.SelectedValue = _cubeInfo.LCID;

        _cbMUNS.SelectedValue = _cubeInfo.MDXUniqueNameStyle;

        // Selects the radio item that matches UseIntegratedSecurity. A change of index fires the
        // authentication handler, which writes the same value back and sets the login controls'
        // enabled state.
        for (int i = 0; i < _rbAuthenticationType.Properties.Items.Count; i++)
        {
            if (((AuthenticationType)_rbAuthenticationType.Properties.Items[i].Value == AuthenticationType.atIntegrated && GetWizardState().CubeInfo.UseIntegratedSecurity)
                || ((AuthenticationType)_rbAuthenticationType.Properties.Items[i].Value == AuthenticationType.atSpecific && !GetWizardState().CubeInfo.UseIntegratedSecurity))
            {
                _rbAuthenticationType.SelectedIndex = i;
                break;
            }
        }


        // These checks only ever set the boxes to checked. A box left checked earlier is not
        // unchecked here.
        if (_cubeInfo.IsSecurityInfoSet)
        {
            _chkLCPassword.Checked = true;
        }

        // A saved password checks both save boxes, the server one and the local-cube one.
        if (!string.IsNullOrEmpty(_cubeInfo.SavedPassword))
        {
            _cheASSavePassword.Checked = _cheLCSavePassword.Checked = true;
        }

        // Connection types other than these two leave the panels' visibility as it was.
        switch (GetWizardState().CubeInfo.ConnectionType)
        {
            case OlapConnectionType.octAS:
                {
                    this._pnlAS.Visible = true;
                    this._pnlLocalCube.Visible = false;
                    break;
                }
            case OlapConnectionType.octLocalCube:
                {
                    this._pnlAS.Visible = false;
                    this._pnlLocalCube.Visible = true;
                    break;
                }
        }

        Databind();

        // Accept is enabled every time the page is shown, and focus goes to the server box.
        base.Wizard.Actions.Enable(WizardCommand.Accept, true);
        _cbeServer.Focus();
    }
    #endregion

    #region Overrides WizardPageBase
    /// <summary>
    /// This page's identifier in the wizard. PageNext sends the wizard on to page 2.
    /// </summary>
    protected override int ID
    {
        get { return 1; }
    }

    protected override string PageTitle
    {
        get { return LocalizedStrings.WizardConnectStep2Title(); }
    }

    protected override string PageDescription
    {
        get { return LocalizedStrings.WizardConnectStep2Description(); }
    }
    #endregion

    #region Overrides IBaseWizard
    protected override int PageNext
    {
        get { return 2; }
    }
    #endregion

    #region IDispose members
    /// <summary>
    /// Disposes the component container when there is one, then lets the base class release the
    /// rest.
    /// </summary>
    protected override void Dispose(bool isDisposing)
    {
        if (isDisposing)
        {
            if (this.components != null)
            {
                this.components.Dispose();
            }
        }
        base.Dispose(isDisposing);
    }
    #endregion

    #region Component Designer generated code
    /// <summary>
    /// Builds and lays out the three panels and wires the two event handlers: the authentication
    /// radio group and the local-cube encryption box.
    /// </summary>
    private void InitializeComponent()
    {
        this._pnlAS = new AdvancedPanel();
        this._cheASSavePassword = new AdvancedCheckEdit();
        this._lblAuthentication = new AdvancedLabel();
        this._tbLogin = new AdvancedTextEdit();
        this._cbeServer = new AdvancedComboBoxEdit();
        this._cbLCID = new AdvancedComboBox();
        this._cbMUNS = new AdvancedComboBox();
        this._lblLogin = new AdvancedLabel();
        this._lblPassword = new AdvancedLabel();
        this._lblServer = new AdvancedLabel();
        this._lblLCID = new AdvancedLabel();
        this._lblMUNS = new AdvancedLabel();
        this._rbAuthenticationType = new RadioGroup();
        this._tbPassword = new AdvancedTextEdit();
        this._pnlAdditionalParams = new AdvancedPanel();
        this._lblAdditionalParams = new AdvancedLabel();
        this._memoAdditionalParams = new AdvancedMemoEdit();
        this._pnlLocalCube = new AdvancedPanel();
        this._cheLCSavePassword = new AdvancedCheckEdit();
        this._chkLCPassword = new AdvancedCheckEdit();
        this._tbLCPassword = new AdvancedTextEdit();
        this._fpFilePath = new FilePicker();
        this._lblFilePath = new AdvancedLabel();
        ((ISupportInitialize)(this._pnlAS)).BeginInit();
        this._pnlAS.SuspendLayout();
        ((ISupportInitialize)(this._cheASSavePassword.Properties)).BeginInit();
        ((ISupportInitialize)(this._tbLogin.Properties)).BeginInit();
        ((ISupportInitialize)(this._cbeServer.Properties)).BeginInit();
        ((ISupportInitialize)(this._cbLCID.Properties)).BeginInit();
        ((ISupportInitialize)(this._cbMUNS.Properties)).BeginInit();
        ((ISupportInitialize)(this._rbAuthenticationType.Properties)).BeginInit();
        ((ISupportInitialize)(this._tbPassword.Properties)).BeginInit();
        ((ISupportInitialize)(this._pnlAdditionalParams)).BeginInit();
        this._pnlAdditionalParams.SuspendLayout();
        ((ISupportInitialize)(this._memoAdditionalParams.Properties)).BeginInit();
        ((ISupportInitialize)(this._pnlLocalCube)).BeginInit();
        this._pnlLocalCube.SuspendLayout();
        ((ISupportInitialize)(this._cheLCSavePassword.Properties)).BeginInit();
        ((ISupportInitialize)(this._chkLCPassword.Properties)).BeginInit();
        ((ISupportInitialize)(this._tbLCPassword.Properties)).BeginInit();
        ((ISupportInitialize)(this._fpFilePath.Properties)).BeginInit();
        this.SuspendLayout();
        // 
        // _pnlAS
        // 
        this._pnlAS.Controls.Add(this._cheASSavePassword);
        this._pnlAS.Controls.Add(this._lblAuthentication);
        this._pnlAS.Controls.Add(this._tbLogin);
        this._pnlAS.Controls.Add(this._cbeServer);
        this._pnlAS.Controls.Add(this._lblLogin);
        this._pnlAS.Controls.Add(this._lblPassword);
        this._pnlAS.Controls.Add(this._lblServer);
        this._pnlAS.Controls.Add(this._rbAuthenticationType);
        this._pnlAS.Controls.Add(this._tbPassword);
        this._pnlAS.Dock = DockStyle.Top;
        this._pnlAS.Location = new Point(0, 0);
        this._pnlAS.Name = "_pnlAS";
        this._pnlAS.Size = new Size(554, 160);
        this._pnlAS.TabIndex = 2;
        // 
        // _cheASSavePassword
        // 
        this._cheASSavePassword.IsRotated90CounterClockwise = false;
        this._cheASSavePassword.Location = new Point(167, 144);
        this._cheASSavePassword.Name = "_cheASSavePassword";
        this._cheASSavePassword.Properties.Caption = "Save password";
        this._cheASSavePassword.ResourceID = "Wizard_Connect_Step2_chkSavePassword";
        this._cheASSavePassword.Size = new Size(145, 19);
        this._cheASSavePassword.TabIndex = 9;
        this._cheASSavePassword.Enabled = false;
        // 
        // _lblAuthentication
        // 
        this._lblAuthentication.Cursor = Cursors.Default;
        this._lblAuthentication.IsResourceIDCustom = false;
        this._lblAuthentication.IsRotated90CounterClockwise = false;
        this._lblAuthentication.Location = new Point(52, 40);
        this._lblAuthentication.Name = "_lblAuthentication";
        this._lblAuthentication.Reference = null;
        this._lblAuthentication.ResourceID = "Wizard_Connect_Step2_lblAuthentication_Text";
        this._lblAuthentication.Size = new Size(98, 20);
        this._lblAuthentication.TabIndex = 0;
        this._lblAuthentication.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // _tbLogin
        // 
        this._tbLogin.Location = new Point(233, 94);
        this._tbLogin.Name = "_tbLogin";
        this._tbLogin.Size = new Size(268, 20);
        this._tbLogin.TabIndex = 4;
        // 
        // _cbeServer
        // 
        this._cbeServer.Location = new Point(154, 17);
        this._cbeServer.Name = "_cbeServer";
        this._cbeServer.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
        this._cbeServer.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
        this._cbeServer.Properties.DataSource = null;
        this._cbeServer.Properties.ReadOnly = false;
        this._cbeServer.Size = new Size(347, 20);
        this._cbeServer.TabIndex = 1;
        // 
        // _cbLCID
        // 
        this._cbLCID.Location = new Point(154, 5);
        this._cbLCID.Name = "_cbLCID";
        this._cbLCID.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
        this._cbLCID.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
        this._cbLCID.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
        this._cbLCID.Properties.ReadOnly = false;
        this._cbLCID.Size = new Size(347, 20);
        this._cbLCID.TabIndex = 1;
        this._cbLCID.Properties.Sorted = true;
        // 
        // _cbMUNS
        // 
        this._cbMUNS.Location = new Point(154, 29);
        this._cbMUNS.Name = "_cbMUNS";
        this._cbMUNS.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
        this._cbMUNS.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
        this._cbMUNS.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
        this._cbMUNS.Properties.ReadOnly = false;
        this._cbMUNS.Size = new Size(347, 20);
        this._cbMUNS.TabIndex = 1;
        this._cbMUNS.Properties.Sorted = true;
        // 
        // _lblLogin
        // 
        this._lblLogin.Cursor = Cursors.Default;
        this._lblLogin.IsResourceIDCustom = false;
        this._lblLogin.IsRotated90CounterClockwise = false;
        this._lblLogin.Location = new Point(166, 94);
        this._lblLogin.Name = "_lblLogin";
        this._lblLogin.Reference = null;
        this._lblLogin.ResourceID = "Wizard_Connect_Step2_lblLogin_Text";
        this._lblLogin.Size = new Size(57, 20);
        this._lblLogin.TabIndex = 0;
        this._lblLogin.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // _lblPassword
        // 
        this._lblPassword.Cursor = Cursors.Default;
        this._lblPassword.IsResourceIDCustom = false;
        this._lblPassword.IsRotated90CounterClockwise = false;
        this._lblPassword.Location = new Point(166, 118);
        this._lblPassword.Name = "_lblPassword";
        this._lblPassword.Reference = null;
        this._lblPassword.ResourceID = "Wizard_Connect_Step2_lblPassword_Text";
        this._lblPassword.Size = new Size(57, 20);
        this._lblPassword.TabIndex = 0;
        this._lblPassword.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // _lblServer
        // 
        this._lblServer.Cursor = Cursors.Default;
        this._lblServer.IsResourceIDCustom = false;
        this._lblServer.IsRotated90CounterClockwise = false;
        this._lblServer.Location = new Point(52, 17);
        this._lblServer.Name = "_lblServer";
        this._lblServer.Reference = null;
        this._lblServer.ResourceID = "Wizard_Connect_Step2_lblServer_Text";
        this._lblServer.Size = new Size(84, 20);
        this._lblServer.TabIndex = 0;
        this._lblServer.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // _lblMUNS
        // 
        this._lblMUNS.Cursor = Cursors.Default;
        this._lblMUNS.IsResourceIDCustom = false;
        this._lblMUNS.IsRotated90CounterClockwise = false;
        this._lblMUNS.Location = new Point(52, 29);
        this._lblMUNS.Name = "_lblMUNS";
        this._lblMUNS.Reference = null;
        this._lblMUNS.ResourceID = "Wizard_Connect_Step2_lblMUNS_Text";
        this._lblMUNS.Size = new Size(101, 20);
        this._lblMUNS.TabIndex = 0;
        this._lblMUNS.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // _lblLCID
        // 
        this._lblLCID.Cursor = Cursors.Default;
        this._lblLCID.IsResourceIDCustom = false;
        this._lblLCID.IsRotated90CounterClockwise = false;
        this._lblLCID.Location = new Point(52, 5);
        this._lblLCID.Name = "_lblLCID";
        this._lblLCID.Reference = null;
        this._lblLCID.ResourceID = "Wizard_Connect_Step2_lblLCID_Text";
        this._lblLCID.Size = new Size(101, 20);
        this._lblLCID.TabIndex = 0;
        this._lblLCID.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // _rbAuthenticationType
        // 
        this._rbAuthenticationType.Location = new Point(150, 35);
        this._rbAuthenticationType.Name = "_rbAuthenticationType";
        this._rbAuthenticationType.Properties.Appearance.BackColor = Color.Transparent;
        this._rbAuthenticationType.Properties.Appearance.Options.UseBackColor = true;
        this._rbAuthenticationType.Properties.BorderStyle = BorderStyles.NoBorder;
        this._rbAuthenticationType.Size = new Size(300, 62);
        this._rbAuthenticationType.TabIndex = 3;
        this._rbAuthenticationType.SelectedIndexChanged += new System.EventHandler(this.SaveIsEncryptedCheckedChanged);
        // 
        // _tbPassword
        // 
        this._tbPassword.Location = new Point(233, 118);
        this._tbPassword.Name = "_tbPassword";
        this._tbPassword.Properties.PasswordChar = '*';
        this._tbPassword.Size = new Size(268, 20);
        this._tbPassword.TabIndex = 5;
        // 
        // _pnlAdditionalParams
        // 
        this._pnlAdditionalParams.Controls.Add(this._lblAdditionalParams);
        this._pnlAdditionalParams.Controls.Add(this._memoAdditionalParams);
        this._pnlAdditionalParams.Controls.Add(this._cbLCID);
        this._pnlAdditionalParams.Controls.Add(this._lblLCID);
        this._pnlAdditionalParams.Controls.Add(this._lblMUNS);
        this._pnlAdditionalParams.Controls.Add(this._cbMUNS);
        this._pnlAdditionalParams.Dock = DockStyle.Fill;
        this._pnlAdditionalParams.Location = new Point(0, 306);
        this._pnlAdditionalParams.Name = "_pnlAdditionalParams";
        this._pnlAdditionalParams.Size = new Size(554, 99);
        this._pnlAdditionalParams.TabIndex = 2;
        // 
        // _lblAdditionalParams
        // 
        this._lblAdditionalParams.Cursor = Cursors.Default;
        this._lblAdditionalParams.AutoSize = true;
        this._lblAdditionalParams.IsResourceIDCustom = false;
        this._lblAdditionalParams.IsRotated90CounterClockwise = false;
        this._lblAdditionalParams.Location = new Point(52, 53);
        this._lblAdditionalParams.Name = "_lblAdditionalParams";
        this._lblAdditionalParams.Reference = null;
        this._lblAdditionalParams.ResourceID = "Wizard_Connect_Step2_lblAdditionalParams_Text";
        this._lblAdditionalParams.Size = new Size(150, 20);
        this._lblAdditionalParams.TabIndex = 0;
        this._lblAdditionalParams.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // _memoAdditionalParams
        // 
        this._memoAdditionalParams.Location = new Point(52, 71);
        this._memoAdditionalParams.Name = "_memoAdditionalParams";
        this._memoAdditionalParams.Properties.AcceptsReturn = false;
        this._memoAdditionalParams.Size = new Size(450, 40);
        this._memoAdditionalParams.TabIndex = 4;
        // 
        // _pnlLocalCube
        // 
        this._pnlLocalCube.Controls.Add(this._cheLCSavePassword);
        this._pnlLocalCube.Controls.Add(this._chkLCPassword);
        this._pnlLocalCube.Controls.Add(this._tbLCPassword);
        this._pnlLocalCube.Controls.Add(this._fpFilePath);
        this._pnlLocalCube.Controls.Add(this._lblFilePath);
        this._pnlLocalCube.Dock = DockStyle.Top;
        this._pnlLocalCube.Location = new Point(0, 175);
        this._pnlLocalCube.Name = "_pnlLocalCube";
        this._pnlLocalCube.Size = new Size(554, 123);
        this._pnlLocalCube.TabIndex = 3;
        // 
        // _cheLCSavePassword
        // 
        this._cheLCSavePassword.IsRotated90CounterClockwise = false;
        this._cheLCSavePassword.Location = new Point(50, 100);
        this._cheLCSavePassword.Name = "_cheLCSavePassword";
        this._cheLCSavePassword.Properties.Caption = "Save password";
        this._cheLCSavePassword.ResourceID = "Wizard_Connect_Step2_chkSavePassword";
        this._cheLCSavePassword.Size = new Size(145, 19);
        this._cheLCSavePassword.TabIndex = 10;
        this._cheLCSavePassword.Enabled = false;
        // 
        // _chkLCPassword
        // 
        this._chkLCPassword.IsRotated90CounterClockwise = false;
        this._chkLCPassword.Location = new Point(50, 80);
        this._chkLCPassword.Name = "_chkLCPassword";
        this._chkLCPassword.Properties.Caption = "Encrypted";
        this._chkLCPassword.ResourceID = "Wizard_Connect_Step2_chkLCPassword";
        this._chkLCPassword.Size = new Size(145, 19);
        this._chkLCPassword.TabIndex = 8;
        this._chkLCPassword.CheckedChanged += new System.EventHandler(this.MarkSaveEncrypted);
        // 
        // _tbLCPassword
        // 
        this._tbLCPassword.Enabled = false;
        this._tbLCPassword.Location = new Point(205, 80);
        this._tbLCPassword.Name = "_tbLCPassword";
        this._tbLCPassword.Properties.PasswordChar = '*';
        this._tbLCPassword.Size = new Size(297, 20);
        this._tbLCPassword.TabIndex = 9;
        // 
        // _fpFilePath
        // 
        this._fpFilePath.AddExtension = false;
        this._fpFilePath.CheckFileExists = true;
        this._fpFilePath.CheckPathExists = true;
        this._fpFilePath.DefaultExt = "";
        this._fpFilePath.DereferenceLinks = true;
        this._fpFilePath.FileName = "";
        this._fpFilePath.Filter = "All files | *.*";
        this._fpFilePath.InitialDirectory = "";
        this._fpFilePath.Location = new Point(52, 55);
        this._fpFilePath.Multiselect = false;
        this._fpFilePath.Name = "_fpFilePath";
        this._fpFilePath.ReadOnlyChecked = false;
        this._fpFilePath.RestoreDirectory = false;
        this._fpFilePath.ShowReadOnly = false;
        this._fpFilePath.Size = new Size(450, 20);
        this._fpFilePath.TabIndex = 7;
        this._fpFilePath.Title = "";
        this._fpFilePath.ValidateNames = true;
        // 
        // _lblFilePath
        // 
        this._lblFilePath.Cursor = Cursors.Default;
        this._lblFilePath.IsResourceIDCustom = false;
        this._lblFilePath.IsRotated90CounterClockwise = false;
        this._lblFilePath.Location = new Point(52, 32);
        this._lblFilePath.Name = "_lblFilePath";
        this._lblFilePath.Reference = null;
        this._lblFilePath.ResourceID = "Wizard_Connect_Step2_lblFilePath_Text";
        this._lblFilePath.Size = new Size(348, 20);
        this._lblFilePath.TabIndex = 6;
        this._lblFilePath.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // CubeConnectionPage
        // 
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this._pnlAdditionalParams);
        this.Controls.Add(this._pnlLocalCube);
        this.Controls.Add(this._pnlAS);
        this.Name = "Step2";
        this.Size = new Size(554, 400);
        ((ISupportInitialize)(this._pnlAS)).EndInit();
        this._pnlAS.ResumeLayout(false);
        ((ISupportInitialize)(this._cheASSavePassword.Properties)).EndInit();
        ((ISupportInitialize)(this._tbLogin.Properties)).EndInit();
        ((ISupportInitialize)(this._cbeServer.Properties)).EndInit();
        ((ISupportInitialize)(this._cbLCID.Properties)).EndInit();
        ((ISupportInitialize)(this._cbMUNS.Properties)).EndInit();
        ((ISupportInitialize)(this._rbAuthenticationType.Properties)).EndInit();
        ((ISupportInitialize)(this._tbPassword.Properties)).EndInit();
        ((ISupportInitialize)(this._pnlAdditionalParams)).EndInit();
        this._pnlAdditionalParams.ResumeLayout(false);
        ((ISupportInitialize)(this._memoAdditionalParams.Properties)).EndInit();
        ((ISupportInitialize)(this._pnlLocalCube)).EndInit();
        this._pnlLocalCube.ResumeLayout(false);
        ((ISupportInitialize)(this._cheLCSavePassword.Properties)).EndInit();
        ((ISupportInitialize)(this._chkLCPassword.Properties)).EndInit();
        ((ISupportInitialize)(this._tbLCPassword.Properties)).EndInit();
        ((ISupportInitialize)(this._fpFilePath.Properties)).EndInit();
        this.ResumeLayout(false);
    }

    /// <summary>
    /// Container that Dispose releases when it is not null.
    /// </summary>
    private IContainer components;
    private AdvancedPanel _pnlAdditionalParams;
    private AdvancedLabel _lblAdditionalParams;
    private AdvancedMemoEdit _memoAdditionalParams;
    private AdvancedPanel _pnlAS;
    private AdvancedPanel _pnlLocalCube;
    private RadioGroup _rbAuthenticationType;
    private AdvancedTextEdit _tbPassword;
    private AdvancedLabel _lblAuthentication;
    private AdvancedLabel _lblLogin;
    private AdvancedLabel _lblPassword;
    private AdvancedLabel _lblServer;
    private AdvancedLabel _lblLCID;
    private AdvancedLabel _lblMUNS;
    private AdvancedComboBoxEdit _cbeServer;
    private AdvancedComboBox _cbLCID;
    private AdvancedComboBox _cbMUNS;
    private AdvancedTextEdit _tbLogin;
    private FilePicker _fpFilePath;
    private AdvancedLabel _lblFilePath;
    private AdvancedTextEdit _tbLCPassword;
    private AdvancedCheckEdit _chkLCPassword;
    private AdvancedCheckEdit _cheASSavePassword;
    private AdvancedCheckEdit _cheLCSavePassword;
    #endregion
}
