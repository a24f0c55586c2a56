/*
 * An abstract Windows Forms login dialog that collects server, language, authentication kind and
 * credentials, then prepares the remote data, OLAP, job and log portals for the chosen server. The
 * constructor refreshes stored settings, fills the bound login object from them, picks a layout
 * and binds it, and may then submit the login itself for a run-as process id found in shared
 * memory or in the start-up parameter. Saving goes through DmcLogin_EventBeforeSave, which points
 * the portals at the server, and then AfterSave, which publishes the user's rights, hands the
 * session ticket to the portals, stores the choices and closes with OK. NewVersionDownload fetches
 * and unpacks an installer on a background worker while a cancellable progress dialog is shown.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using FrameworkBase;
using FrameworkBase.Business;
using FrameworkBase.Business.DataPortal;
using FrameworkBase.Business.JobManager;
using FrameworkBase.Collections;
using FrameworkBase.Log;
using FrameworkBase.Log.DataPortal;
using FrameworkBase.Utils;
using FrameworkBase.Utils.Archivers;
using FrameworkBase.Utils.FileMap;
using LorsaZo.Log;
using FormsFramework.Common.Actions;
using FormsFramework.Common.EventArguments;
using FormsFramework.Utils;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FormsFramework;
using OlapFramework;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Utils.Download;
using LorsaZo.Business;
using LorsaZo.Windows.Forms;
using LorsaZo.AppSettings;

namespace LorsaZo.Modules
{
  public abstract partial class LoginFormBase : AdvancedForm
  {

    #region Consts, Statics

    /// <summary>
    /// Resource keys for user messages; AdvancedMessageBox.Show receives the key itself rather than
    /// a text.
    /// </summary>
    private const string _LoginFormBase_MSG_CannotDownloadUpdate = "LoginFormBase_MSG_CannotDownloadUpdate";
    private const string _LoginFormBase_MSG_CannotStartInstaller = "LoginFormBase_MSG_CannotStartInstaller";
    private const string _LoginFormBase_MSG_DatabaseVersionMismatch = "LoginFormBase_MSG_DatabaseVersionMismatch";
    private const string _LoginFormBase_MSG_InvalidLoginOrPassword = "LoginFormBase_MSG_InvalidLoginOrPassword";
    private const string _LoginFormBase_MSG_LANRestriction = "LoginFormBase_MSG_LANRestriction";
    private const string _LoginFormBase_MSG_ServerVersionMismatch = "LoginFormBase_MSG_ServerVersionMismatch";
    private const string _LoginFormBase_MSG_ServerVersionMismatchPromt = "LoginFormBase_MSG_ServerVersionMismatchPromt";
    /// <summary>
    /// Public, unlike the other message keys, so code outside this form can use it.
    /// </summary>
    public const string LoginFormBase_MSG_AlreadyLoggedOn = "LoginFormBase_MSG_AlreadyLoggedOn";
    private const string _LoginFormBase_MSG_UserDeleted = "LoginFormBase_MSG_UserDeleted";
    private const string _LoginFormBase_MSG_UserLocked = "LoginFormBase_MSG_UserLocked";
    private const string _LoginFormBase_MSG_UsersCountOverflow = "LoginFormBase_MSG_UsersCountOverflow";
    /// <summary>
    /// Conection Url Connfiguration file key
    /// </summary>
    private const string _APP_KEY_CONNECT_URL = "ConnectURL";
    /// <summary>
    /// Installer Url Configuration file key
    /// </summary>
    private const string _APP_KEY_INSTALLER_URL = "InstallerURL";
    /// <summary>
    /// Installer executable filename pattern
    /// </summary>
    private static readonly Regex _regexInstaller = new Regex(@"^BAT.*Install\.exe$", RegexOptions.IgnoreCase);
    /// <summary>
    /// Child Installer files zip filename
    /// </summary>
    private const string _FILENAME_INSTALLER_ZIP = "installer.zip";

    /// <summary>
    /// Url replacement variable
    /// Used to replace temporary keyword or name from Url with actual string
    /// </summary>
    private const string _URL_REPLACEMENT = "%SITE%";

    #endregion Consts, Statics

    #region Fields

    /// <summary>
    /// Set to true by EventLoginCancelledRaise before the cancel handlers run, so they can read it
    /// through ApplicationClosing.
    /// </summary>
    private bool _ApplicationClosing = false;
    private AdvancedPanel _pnlLang;
    private BusinessObjectDMC _dmcLogin;
    /// <summary>
    /// Written on the download worker thread by DownloadFilePerform and read by NewVersionDownload
    /// after the worker has been joined.
    /// </summary>
    private bool _downloadSuccess = false;
    /// <summary>
    /// Guards DataPortalTicketSet and DataPortalTicketClear, so the authenticate handler is added
    /// once and removed once.
    /// </summary>
    private bool _isDataPortalTicketSet = false;
    /// <summary>
    /// Is the login form Automaticly logged in using RunAs user
    /// </summary>
    private bool _IsRunAsUser = false;
    /// <summary>
    /// Set by AfterSave before it calls Close, so OnClosed does not report a cancelled login after
    /// a successful one.
    /// </summary>
    private bool _isLoggedIn = false;
    /// <summary>
    /// Client installer file path
    /// </summary>
    private string _installer = null;
    private AdvancedLabel _lblLang;
    private System.Windows.Forms.Label _lblLogo;
    /// <summary>
    /// Services base URL built by ServerFullPathForm; stays null until a non-null server has been
    /// seen.
    /// </summary>
    private string _ServerFullPath = null;
    /// <summary>
    /// The worker and the progress form below exist only while NewVersionDownload runs.
    /// </summary>
    private BackgroundWorkerEx _worker;
    private WorkingForm _workingForm = null;

    #endregion Fields

    #region Abstract

    /// <summary>
    /// Login business object supplied by the subclass; the constructor binds it to the login
    /// control and fills it from settings.
    /// </summary>
    protected abstract LoginBaseClass DataSource { get; }
    protected abstract LoginVerifyFormBase LoginVerifyForm { get; }
    /// <summary>
    /// Image placed in the logo label at the top of the form.
    /// </summary>
    public abstract System.Drawing.Image LoginFormLogo { get; }
    /// <summary>
    /// Its assembly is given to the login control as the resource assembly.
    /// </summary>
    public abstract Type LoginFormType { get; }

    #endregion Abstract

    #region Constructors, Destructors

    public LoginFormBase(
      #region Parameters

      MethodInvoker aEventLoginCancelled,
      object aStartUpParameter

      #endregion Parameters
      )
    {

      #region Initializes

      // Subclass hook that runs before InitializeComponent, so no controls exist yet when it is
      // called.
      Initialize();
      InitializeComponent();
      // Shows the active input language as an upper-case two-letter code, for example "EN";
      // LoginFormBase_InputLanguageChanged keeps it current.
      _lblLang.Text = InputLanguage.CurrentInputLanguage.Culture.TwoLetterISOLanguageName.ToUpper();

      #endregion Initializes

      #region Verifies

      if (aEventLoginCancelled != null)
        EventLoginCancelled += aEventLoginCancelled;

      #endregion Verifies

      #region Instances

      #region LoginBaseClass

      LoginBaseClass lLogin = null;

      #endregion LoginBaseClass

      #endregion Instances

      #region Try

      // Layout stays suspended while the form is resized and repositioned below, and the finally
      // block resumes it even if setup throws.
      SuspendLayout();
      Tracer.Write(TraceLevel.Info, "LoginFormBase.Ctor SuspendLayout");
      try
      {
        #region Body

        #region Refresh Settings

        // Settings are reloaded here so the Instance values read below reflect what the last
        // successful login saved.
        BATPrivateFileSettings.Refresh();

        BATPrivateRegSettings.Refresh();
        Tracer.Write(TraceLevel.Info, "LoginFormBase.Ctor SettingsRefresh");

        #endregion Refresh Settings

        // This callback is process-wide: from here on, every HTTPS connection accepts a server
        // certificate only when there are no SSL policy errors.
        ServicePointManager.ServerCertificateValidationCallback = ServerCertificateValidate;

        lLogin = DataSource;
        Tracer.Write(TraceLevel.Info, "LoginFormBase.Ctor DataSource");

        #region Defaults, Options

        // One LCID from the shared settings is stored in the login object and becomes the UI
        // culture, the thread culture and the framework culture.
        Thread.CurrentThread.CurrentUICulture =
          Thread.CurrentThread.CurrentCulture =
          FrameworkBaseDefs.CurrentCulture = new CultureInfo(lLogin.LanguageID = BATSharedFileSettings.Instance.LCID);

        _dmcLogin.ResourceAssembly = LoginFormType.Assembly;
        Tracer.Write(TraceLevel.Info, "LoginFormBase.Ctor set ResourceAssembly");

        // Restores the authentication kind and login name that AfterSave stored last time.
        lLogin.AuthenticationKind = BATPrivateFileSettings.Instance.AuthenticationKind;
        lLogin.Login = BATPrivateFileSettings.Instance.LastLogin;

        // In the browser the server always comes from the ConnectURL app setting and no proxy is
        // set.
        if (MideLia.IsHostedInBrowser)
        {
          lLogin.Server = ConfigurationManager.AppSettings[_APP_KEY_CONNECT_URL];
        }
        else
        {
          Tracer.Write(TraceLevel.Info, "LoginFormBase.Ctor NotHostedInBrowser");
          lLogin.Server = BATSharedFileSettings.Instance.SelectedServer;
          // The configured URL is a fallback only when no server was saved and the setting holds
          // no %SITE% placeholder, which would mean it is a template.
          if (String.IsNullOrEmpty(lLogin.Server) && !ConfigurationManager.AppSettings[_APP_KEY_CONNECT_URL].Contains(_URL_REPLACEMENT))
            lLogin.Server = ConfigurationManager.AppSettings[_APP_KEY_CONNECT_URL];
          lLogin.Proxy = BATSharedRegSettings.Instance.Proxy;
          Tracer.Write(TraceLevel.Info, "LoginFormBase.Ctor ProxySet");
        }
        // Builds the services path from the initial server so the run-as branch below can reach
        // the portals before any save.
        ServerFullPathForm(lLogin);

        // With a single language the "NoLang" layouts are chosen; in total there are four layout
        // files, by hosting and language count.
        Boolean lIsSingleLang = new LanguagesClass().Count == 1;
        _dmcLogin.ConfigurationFile = MideLia.IsHostedInBrowser
                                      ? (lIsSingleLang ? @"Config.LoginForm.LoginForm_Browser_NoLang.xml" : @"Config.LoginForm.LoginForm_Browser.xml")
                                      : (lIsSingleLang ? @"Config.LoginForm.LoginForm_NoLang.xml" : @"Config.LoginForm.LoginForm.xml");

        _dmcLogin.DataSource = lLogin;

        _dmcLogin.DataBind();
        Tracer.Write(TraceLevel.Info, "LoginFormBase.Ctor _dmcLogin.DataBind");

        // Enter and Escape map to the login control's accept and cancel buttons.
        AcceptButton = _dmcLogin.AcceptButton;
        CancelButton = _dmcLogin.CancelButton;
        // The height fits the login control plus the logo; with the designer sizes 140 + 67 this
        // gives 207.
        ClientSize = new Size(ClientSize.Width, _dmcLogin.Height + _lblLogo.Height);
        // The language badge sits 33 pixels (browser) or 58 pixels above the bottom; at a height
        // of 207 that is y = 174 or 149.
        _pnlLang.Location = new Point(_pnlLang.Location.X, MideLia.IsHostedInBrowser ? ClientSize.Height - 33 : ClientSize.Height - 58);
        _lblLogo.Image = LoginFormLogo;

        #region AppearanceController

        // Applies the saved skin to every control that uses the default look and feel.
        AdvancedDefaultLookAndFeel.SkinStyle = BATSharedFileSettings.Instance.Skin;

        #endregion AppearanceController

        #endregion Defaults, Options

        #endregion Body
      }
      finally
      {
        #region Finally

        // Resumes without forcing an immediate layout pass.
        ResumeLayout(false);

        #endregion Finally
      }

      #endregion Try

      #region Finally

      #region Body

      #region Unregistration of user exists

      #region LoginBO

      // The run-as process id is looked for first in the memory-mapped file "BATRunAsReportUser",
      // then in the start-up parameter.
      Int32? lProcessId = null;

      try
      {
        // Reads the first Int32 from a 1024-byte read-only view; a FileMapIOException, as when the
        // mapping does not exist, just leaves the id null.
        using (MemoryMappedFile lMMF = MemoryMappedFile.Open(MapAccess.Read, "BATRunAsReportUser"))
        using (Stream lStream = lMMF.MapView(MapAccess.Read, 0, 1024))
        using (BinaryReader lReader = new BinaryReader(lStream, Encoding.Unicode))
          lProcessId = lReader.ReadInt32();
      }
      catch (FileMapIOException)
      {
      }

      #endregion LoginBO

      // The start-up parameter is Base64 text that decrypts to an Int32; it is used only when
      // shared memory gave no id.
      if (!lProcessId.HasValue && !String.IsNullOrEmpty((String)aStartUpParameter))
        lProcessId = (Int32?)CryptUtils.DecryptObject(Convert.FromBase64String((String)aStartUpParameter), typeof(Int32));

      #endregion Unregistration of user exists

      #region Switches

      if (lProcessId.HasValue)
      {
        // The portals must be set up here because the Save fired below sends the login before the
        // user has done anything.
        LogDataPortalInit(ServerFullPath);
        DataPortalsInit(ServerFullPath, null == lLogin ? string.Empty : lLogin.Server);
        // A non-negative id names a registered run-as user, and a negative id asks AutoCreateTry
        // for Windows authentication.
        if (lProcessId >= 0)
        {
          // Auto login happens only when exactly one row comes back; with zero or several rows the
          // form opens for manual entry.
          DataTable lDataTable = UserInfoClass.RunAsUserUnRegister((Int32)lProcessId);
          if (lDataTable.Rows.Count == 1)
          {
            DataRow lRow = lDataTable.Rows[0];
            // Takes the object bound to the control, so the values set next are the ones the save
            // submits.
            lLogin = (LoginBaseClass)DMCLogin.DataSource;
            lLogin.Login = lRow["usrLogin"] as String;
            // The stored password is passed on as already encoded and uses BAT authentication.
            lLogin.PasswordEncoded = lRow["usrPassword"] as String;
            lLogin.AuthenticationKind = AuthenticationKind.akBATAuthentification;

            #region Buttons

            // Rebinds so the editors show the new values, then enables Save and Cancel so the
            // forced save can run.
            DMCLogin.DataBind();
            DMCLogin.Actions.Enable(FixedCommand.Save);
            DMCLogin.Actions.Enable(FixedCommand.Cancel);

            #endregion Buttons

            // The password editor is disabled only for the duration of the programmatic Save and
            // is re-enabled afterwards.
            IsRunAsUser = true;
            DMCLogin.EditorGet("Password").Enabled = false;
            ((IActionListener)DMCLogin).ActionPerform(FixedCommand.Save, null);
            DMCLogin.EditorGet("Password").Enabled = true;

            return;
          }
        }
        else
        {
          // The default AutoCreateTry returns false, so without an override a negative id leads to
          // the normal interactive form.
          if (AutoCreateTry())
          {
            lLogin = (LoginBaseClass)DMCLogin.DataSource;
            lLogin.AuthenticationKind = AuthenticationKind.akWindowsAuthentification;

            #region Buttons

            DMCLogin.DataBind();
            DMCLogin.Actions.Enable(FixedCommand.Save);
            DMCLogin.Actions.Enable(FixedCommand.Cancel);

            #endregion Buttons

            IsRunAsUser = true;
            ((IActionListener)DMCLogin).ActionPerform(FixedCommand.Save, null);

            return;
          }
        }
      }

      #endregion Switches

      #endregion Body

      #endregion Finally
    }

    #endregion Constructors, Destructors

    #region Abstract Methods

    #endregion  Abstract Methods

    #region Initializations

    /// <summary>
    /// Key under which EventLoginCancelled handlers are kept in the form's Events list.
    /// </summary>
    private static readonly object _EventLoginCancelled = new object();

    #endregion Initializations

    #region IMake

    /// <summary>
    /// Gives every remote data portal the ticket and adds the authenticate handler; only the
    /// guarded parameterless overload calls it, so repeats do not stack handlers.
    /// </summary>
    private void DataPortalTicketSet(DataPortalTicket aDataPortalTicket)
    {
      foreach (DataPortalBase lDataPortalBase in DataPortalFactory.DataPortals.Values)
      {
        if (lDataPortalBase is DataPortalRemote)
        {
          DataPortalRemote lDataPortalRemote = (DataPortalRemote)lDataPortalBase;

          lDataPortalRemote.Ticket = aDataPortalTicket;
          lDataPortalRemote.EventAuthenticateRequest += RemoteDataPortal_EventAuthenticateRequest;
        }
      }
    }
    #region DmcLogin_EventAfterSave

    private void DmcLogin_EventAfterSave(EventArgsBOAfter aEventArgs)
    {
      // Runs once the login has been saved; the overridable AfterSave does all the work.
      AfterSave((LoginBaseClass)aEventArgs.BusinessObject);
    }

    #endregion DmcLogin_EventAfterSave

    #region DmcLogin_EventBeforeSave

    /// <summary>
    /// Points the portals at the server entered before the login is sent to it.
    /// </summary>
    private void DmcLogin_EventBeforeSave(EventArgsBOBefore aEventArgs)
    {
      // The server may have been edited, so the services path is rebuilt before anything is sent.
      LoginBaseClass lLogin = (LoginBaseClass)aEventArgs.BusinessObject;
      ServerFullPathForm(lLogin);
      // Proxy credentials are applied only when both a proxy setting and a default web proxy
      // exist.
      if (lLogin.Proxy != null && WebRequest.DefaultWebProxy != null)
        WebProxyCredentialsSet(lLogin.Proxy, WebRequest.DefaultWebProxy);
      // The log and data portals are re-initialised on every save so they point at the current
      // server.
      LogDataPortalInit(ServerFullPath);
      DataPortalsInit(ServerFullPath, lLogin.Server);
    }

    #endregion DmcLogin_EventBeforeSave

    #region DmcLogin_EventButtonClick

    private bool DmcLogin_EventButtonClick(EventArgsBOButtonClick aEventArgs)
    {
      #region Proxy

      // The "Proxy" button edits the proxy settings in a dialog; the result is stored only when
      // the dialog ends with OK.
      if (aEventArgs.CommandName == "Proxy")
      using (ProxyForm lProxyForm = new ProxyForm(this, DataSource.Proxy, ResourceAssembly))
        if (lProxyForm.ShowDialog(this) == DialogResult.OK)
          DataSource.Proxy = lProxyForm.Proxy;

      #endregion Proxy

      // Always returns true, for every command name.
      return true;
    }

    #endregion DmcLogin_EventButtonClick

    #region DmcLogin_EventClose

    private void DmcLogin_EventClose(EventArgsBOAfter aEventArgs)
    {
      // The cancel handlers run before Close.
      EventLoginCancelledRaise();
      Close();
    }

    #endregion DmcLogin_EventClose

    #region DmcLogin_EventValueChanged

    private void DmcLogin_EventValueChanged(EventArgsBOValueChanged aEventArgs)
    {
      // Only LanguageID and AuthenticationKind are handled; changes to any other column are
      // ignored.
      switch (aEventArgs.Column)
      {
      case "LanguageID":

        #region LanguageID

        // A new language becomes the framework, thread and UI culture, and LanguageUpdate
        // refreshes the form's texts in it.
        FrameworkBaseDefs.CurrentCulture = Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture = new CultureInfo((Int32)aEventArgs.Value);
        FormUtils.LanguageUpdate(this);

        #endregion LanguageID

        break;
      case "AuthenticationKind":

        #region AuthenticationKind

        // The login and password editors are enabled only for BAT authentication; any other kind
        // disables both.
        aEventArgs.EditorsEnabled["Login"] =
        aEventArgs.EditorsEnabled["Password"] = (AuthenticationKind)aEventArgs.Value == AuthenticationKind.akBATAuthentification;

        #endregion AuthenticationKind

        break;
      }
    }

    #endregion DmcLogin_EventValueChanged

    #region DownloadFilePerform

    /// <summary>
    /// Performs background download of a file
    /// </summary>
    /// <param name="aServer">Base Url of a server</param>
    private void DownloadFilePerform(string aServer)
    {
      // Success is assumed at the start; the catch blocks set it to false.
      _downloadSuccess = true;
      //Getting setup file
      String lDownloadUrl = ConfigurationManager.AppSettings[_APP_KEY_INSTALLER_URL].Replace(_URL_REPLACEMENT, StringUtils.StringSuffixForce(aServer, "/"));
      // download to temporary file
      String lTemp = FileTemp.Get();
      // The archive goes into a fresh temporary folder, which is created before the download
      // starts.
      String lFileInstaller = Path.Combine(lTemp, _FILENAME_INSTALLER_ZIP);
      Directory.CreateDirectory(lTemp);
      try
      {
        Int64 lSize, lRead;
        FileDownloader.IntoStreamDownload(lDownloadUrl, 0, lFileInstaller, DownloadProgressChanged, null, out lRead, out lSize);
        // Reading more bytes than the reported size counts as a failed download.
        if (lRead > lSize)
          throw new WebException(
            ResourceUtils.StringFormat(
            typeof(OlapFrameworkDefs).Assembly,
            "WebException_MSG_DownloadFailed_Size",
            lSize,
            lRead));

        // decompress to the temp dir
        ZipUtils.ToFolderDecompress(lFileInstaller, lTemp);
        // The zip is deleted after unpacking, so the folder holds only the unpacked files when it
        // is searched.
        File.Delete(lFileInstaller);
        // find installer
        _installer = null;
        // The first file whose name matches ^BAT.*Install\.exe$, ignoring case, becomes the
        // installer; if none matches, _installer stays null.
        foreach (String lFileInstallerExe in Directory.GetFiles(lTemp))
          if (_regexInstaller.IsMatch(Path.GetFileName(lFileInstallerExe)))
          {
            _installer = lFileInstallerExe;
            break;
          }
      }
      catch (ThreadAbortException)
      {
        // Raised when NewVersionDownload aborts the worker on Cancel; the runtime rethrows a
        // ThreadAbortException at the end of the catch.
        _downloadSuccess = false;
      }
      catch
      {
        // Any other error marks failure and is passed on to the caller.
        _downloadSuccess = false;
        throw;
      }
    }

    #endregion DownloadFilePerform

    #region DownloadProgressChanged

    /// <summary>
    /// Called when download progress is changed
    /// </summary>
    /// <param name="aBytesRead">Current number of bytes downloaded</param>
    /// <param name="aBytesTotal">Total number of bytes to be downloaded</param>
    private void DownloadProgressChanged(Int64 aBytesRead, Int64 aBytesTotal)
    {
      // The percentage is rounded, so 512000 of 2048000 bytes reports 25; both byte counts travel
      // as an Int64 array for Worker_EventProgressChanged.
      if (!_worker.IsCancelling)
        _worker.ProgressReport((Int32)Math.Round(100d * aBytesRead / aBytesTotal), new Int64[] { aBytesRead, aBytesTotal }, true);
    }

    #endregion DownloadProgressChanged

    #region EventLoginCancelledRaise

    private void EventLoginCancelledRaise()
    {
      // Set before the handlers are called, so they see ApplicationClosing as true.
      _ApplicationClosing = true;
      MethodInvoker lEvent = Events[_EventLoginCancelled] as MethodInvoker;
      if (lEvent != null) lEvent();
    }

    #endregion EventLoginCancelledRaise

    #region InitializeComponent

    /// <summary>
    /// Builds the logo, login control and language badge, and wires the login control's events to
    /// the handlers in this form.
    /// </summary>
    private void InitializeComponent()
    {
      _lblLogo = new System.Windows.Forms.Label();
      _dmcLogin = new BusinessObjectDMC();
      _pnlLang = new AdvancedPanel();
      _lblLang = new AdvancedLabel();
      SuspendLayout();
      // 
      // _lblLogo
      // 
      _lblLogo.Dock = DockStyle.Top;
      _lblLogo.Location = new Point(0, 0);
      _lblLogo.Name = "_lblLogo";
      _lblLogo.Size = new Size(359, 67);
      _lblLogo.TabIndex = 6;

      // 
      // _dmcLogin
      // 
      _dmcLogin.DataSource = null;
      _dmcLogin.Dock = DockStyle.Top;
      _dmcLogin.Location = new Point(0, 67);
      _dmcLogin.Name = "_dmcLogin";
      _dmcLogin.Size = new Size(359, 140);
      _dmcLogin.SizeMode = FormsFramework.SizeMode.Strech;
      _dmcLogin.TabIndex = 7;
      _dmcLogin.RaiseValueChangedOnDataBind = true;
      _dmcLogin.EventValueChanged += new EventHandlerEditFormBOValueChanged(DmcLogin_EventValueChanged);
      _dmcLogin.EventAfterSave += new EventHandlerBOAfter(DmcLogin_EventAfterSave);
      _dmcLogin.EventButtonClick += new EventHandlerBOButtonClick(DmcLogin_EventButtonClick);
      _dmcLogin.EventClose += new EventHandlerBOAfter(DmcLogin_EventClose);
      _dmcLogin.EventBeforeSave += new EventHandlerBOBefore(DmcLogin_EventBeforeSave);
      // 
      // _pnlLang
      // 
      _pnlLang.Size = new Size(20, 20);
      _pnlLang.AutoSize = true;
      _pnlLang.BackColor = Color.MediumBlue;
      _pnlLang.Location = new Point(15, 203);
      _pnlLang.LookAndFeel.UseDefaultLookAndFeel = false;
      _pnlLang.Controls.Add(_lblLang);
      _lblLang.Location = new Point(0, 0);
      _lblLang.AutoSize = true;
      _lblLang.TextAlign = ContentAlignment.MiddleCenter;
      _lblLang.ForeColor = Color.White;

      this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
      this.ClientSize = new System.Drawing.Size(359, 207);
      this.Controls.Add(_dmcLogin);
      this.Controls.Add(_lblLogo);
      this.Controls.Add(_pnlLang);
      this.FormBorderStyle = FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "LoginFormBase";
      this.ResourceID = "LoginForm_Text";
      this.StartPosition = FormStartPosition.CenterScreen;
      _pnlLang.BringToFront();
      InputLanguageChanged += new InputLanguageChangedEventHandler(LoginFormBase_InputLanguageChanged);
      ResumeLayout(false);
    }

    #endregion InitializeComponent

    private void LoginFormBase_InputLanguageChanged(object aSender, InputLanguageChangedEventArgs aEventArgs)
    {
      // Keeps the language badge in step with the keyboard layout.
      _lblLang.Text = aEventArgs.Culture.TwoLetterISOLanguageName.ToUpper();
    }

    /// <summary>
    /// Same as DataPortalTicketSet, for the remote job portals.
    /// </summary>
    private void JobPortalTicketSet(DataPortalTicket aDataPortalTicket)
    {
      foreach (JobPortalBase lJobPortalBase in JobPortalFactory.JobPortals.Values)
      {
        if (lJobPortalBase is JobPortalRemote)
        {
          JobPortalRemote lDataPortalRemote = (JobPortalRemote)lJobPortalBase;

          lDataPortalRemote.Ticket = aDataPortalTicket;
          lDataPortalRemote.EventAuthenticateRequest += RemoteDataPortal_EventAuthenticateRequest;
        }
      }
    }

    /// <summary>
    /// Downloads a new version of the installer
    /// </summary>
    /// <param name="aServer">Base Url of a server</param>
    /// <returns>Notifies whether the download was successful or not</returns>
    private bool NewVersionDownload(string aServer)
    {
      try
      {
        try
        {
          // The progress dialog can be cancelled, and its bar is driven by reported progress
          // instead of running by itself.
          _workingForm = new WorkingForm();
          _workingForm.CanCancel = true;
          _workingForm.ShowOKCancel = true;
          _workingForm.AutoProgress = false;
          _workingForm.Width = 350;
          // Pumps pending messages once when the dialog appears.
          _workingForm.EventShown += delegate { Application.DoEvents(); };
          _worker = new BackgroundWorkerEx();
          _worker.EventDoWork += Worker_EventDoWork;
          _worker.EventProgressChanged += Worker_EventProgressChanged;
          // The download runs on the worker thread through Worker_EventDoWork while the modal
          // dialog below is shown.
          _worker.Work(aServer);
          if (_workingForm.ShowDialog(this, _worker.SyncRoot, true) == DialogResult.Cancel)
          {
            // On Cancel the worker thread is aborted and the result is marked as failed.
            _worker.Abort();
            _downloadSuccess = false;
          }
          // Waits until the worker has stopped before _downloadSuccess is read.
          _worker.Join();
        }
        catch (Exception lException)
        {
          // Errors are written to the local log and shown as a message box instead of being
          // thrown.
          AlviRen.Instance.LocalWrite(new LogRecord[] { new LogRecord("LoginFormBase.NewVersionDownload", LogLevel.Error, "Error occured downloading new version", lException) });
          AdvancedMessageBox.Show(this, _LoginFormBase_MSG_CannotDownloadUpdate, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
      finally
      {
        // The progress form is disposed and cleared whether or not the download succeeded.
        _workingForm.Dispose();
        _workingForm = null;
      }
      return _downloadSuccess;
    }

    /// <summary>
    /// Same as DataPortalTicketSet for the remote OLAP portals, which also save MDX statistics
    /// unless the restriction forbids it.
    /// </summary>
    private void OlapDataPortalTicketSet(DataPortalTicket aDataPortalTicket)
    {
      foreach (OlapDataPortalBase lOlapDataPortalBase in OlapDataPortalFactory.DataPortals.Values)
      {
        if (lOlapDataPortalBase is OlapDataPortalRemote)
        {
          OlapDataPortalRemote lDataPortalRemote = (OlapDataPortalRemote)lOlapDataPortalBase;

          lDataPortalRemote.Ticket = aDataPortalTicket;
          lDataPortalRemote.IsMDXStatisticsSaved = !MideLia.Restrictions.MDXStatisticsRestricted;
          lDataPortalRemote.EventAuthenticateRequest += RemoteDataPortal_EventAuthenticateRequest;
        }
      }
    }

    /// <summary>
    /// Always answers false to the portals' authenticate requests.
    /// </summary>
    private static bool RemoteDataPortal_EventAuthenticateRequest()
    {
      return false;
    }

    /// <summary>
    /// Protected OnClosed
    /// </summary>
    /// <param name="aEventArgs">EventArgs</param>
    protected override void OnClosed(EventArgs aEventArgs)
    {
      // Closing without a successful login counts as a cancel.
      if (!_isLoggedIn)
        EventLoginCancelledRaise();
      base.OnClosed(aEventArgs);
    }

    /// <summary>
    /// Protected OnLoad
    /// </summary>
    /// <param name="aEventArgs">EventArgs</param>
    protected override void OnLoad(EventArgs aEventArgs)
    {
      // Applies the current culture to the form's texts before the base load runs.
      FormUtils.LanguageUpdate(this);
      base.OnLoad(aEventArgs);
    }

    private static bool ServerCertificateValidate(object aSender, X509Certificate aCertificate, X509Chain aChain, SslPolicyErrors aSslPolicyErrors)
    {
      // Accepts a certificate only when there are no SSL policy errors at all.
      return aSslPolicyErrors == SslPolicyErrors.None;
    }

    /// <summary>
    /// Makes full server path from server url
    /// </summary>
    /// <param name="aLoginBO">Login BO object</param>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    private void ServerFullPathForm(LoginBaseClass aLoginBO)
    {
      if (aLoginBO.Server != null)
        _ServerFullPath = StringUtils.StringSuffixForce(StringUtils.StringSuffixForce(aLoginBO.Server, "/") + "Service", "/");
    }

    private static void WebProxyCredentialsSet(ProxyClass aProxyBO, IWebProxy aWebProxy)
    {
      // Kinds other than these three leave the proxy credentials unchanged.
      switch (aProxyBO.Authentication)
      {
      case WebProxyAuthKind.None: aWebProxy.Credentials = null; break;
      case WebProxyAuthKind.Current: aWebProxy.Credentials = CredentialCache.DefaultNetworkCredentials; break;
      // Defined uses the login and password stored in the proxy settings.
      case WebProxyAuthKind.Defined: aWebProxy.Credentials = new NetworkCredential(aProxyBO.Login, aProxyBO.Password); break;
      }
    }

    private void Worker_EventProgressChanged(BackgroundWorkerEx aSender, ProgressChangedEventArgs aEventArgs)
    {
      // Unpacks the byte counts that DownloadProgressChanged packed.
      Int64[] lValues = (Int64[])aEventArgs.UserState;
      Int64 lBytesRead = lValues[0];
      Int64 lBytesTotal = lValues[1];
      try
      {
        // Progress comes from the worker thread, so the dialog is updated on its own thread; an
        // ObjectDisposedException from a form already disposed by NewVersionDownload is ignored.
        if (((null != _workingForm) && _workingForm.CanInvoke))
          _workingForm.Invoke((MethodInvoker)
            delegate
            {
              // Messages are pumped only when the byte count is an exact multiple of 51200.
              if (lBytesRead % 51200L == 0) Application.DoEvents();
              _workingForm.ProgressReport(aEventArgs.ProgressPercentage);
              // Sizes are shown in KB rounded, so 1536000 bytes appear as 1500.
              _workingForm.LabelText = String.Format(ResourceUtils.StringGet("HelpFileDownloadMenuCommand_DownloadString", typeof(LorsaZoDefs).Assembly), Math.Round((Double)lBytesRead / 0x400), Math.Round((Double)lBytesTotal / 0x400));
            });
      }
      catch (ObjectDisposedException) { }
    }

    private void Worker_EventDoWork(BackgroundWorkerEx aSender, DoWorkEventArgs aEventArgs)
    {
      // The argument is the server URL that NewVersionDownload passed to Work.
      DownloadFilePerform((String)aEventArgs.Argument);
    }

    #endregion IMake

    #region Virtual Methods

    /// <summary>
    /// Publishes the logged-in user's identity and rights, passes the session ticket to the
    /// portals, saves the choices made in the form and closes it with OK.
    /// </summary>
    protected virtual void AfterSave(
      #region Parameters

      LoginBaseClass aLogin

      #endregion Parameters
      )
    {
      Tracer.DebugWrite(@"owner = new Win32Window(Process.GetCurrentProcess().MainWindowHandle); Begin");

      #region Try

      #region Body

      // Set first so the Close below is not treated as a cancelled login in OnClosed.
      _isLoggedIn = true;

      #region User Info

      MideLia.ActiveUserID = aLogin.UserInfo.UserID;
      String lSpaces = " ";
      String[] lFull = new String[] { aLogin.UserInfo.UserNameFirst, aLogin.UserInfo.UserNameLast };
      // Joins first and last name with a space and trims, so a first name "Ann" with a null last
      // name gives "Ann".
      MideLia.ActiveUserName = String.Join(lSpaces, lFull).Trim();

      #endregion User Info

      #region Login

      // With Windows authentication the identity name is added in brackets after the login, for
      // example "login (identity name)".
      MideLia.LoginInfo = String.Format(
        #region Format

        aLogin.UseWindowsAuthentication ? "{0} ({1})" : "{0}",

        aLogin.Login,
        MideLia.UserIdentity.Name

        #endregion Format
        );

      #endregion Login

      #region Restriction Object

      // Copies the server-side permissions into the shared restriction state; hint and child-count
      // options come from local registry settings instead.
      MideLia.ServerInstance = aLogin.UserInfo.ServerInstance;
      MideLia.AllowedActions = aLogin.UserInfo.AllowedActions;
      MideLia.CalculationsAllowed = aLogin.UserInfo.CalculationsAllowed;
      MideLia.DefaultSettings = aLogin.UserInfo.DefaultSettings;
      MideLia.DrillthroughAllowed = aLogin.UserInfo.DrillthroughAllowed;
      MideLia.DrillthroughMaxRows = aLogin.UserInfo.DrillthroughMaxRows;
      MideLia.OlapActionsAllowed = aLogin.UserInfo.OlapActionsAllowed;
      MideLia.NRPAllowed = aLogin.UserInfo.NRPAllowed;
      MideLia.ExportsAllowed = aLogin.UserInfo.ExportsAllowed;
      MideLia.CubAllowed = aLogin.UserInfo.CubAllowed;
      MideLia.PrintAllowed = aLogin.UserInfo.PrintAllowed;
      MideLia.ChartsAllowed = aLogin.UserInfo.ChartsAllowed;
      MideLia.PagesAllowed = aLogin.UserInfo.PagesAllowed;
      MideLia.ReplaceSpaceWithNBSP = aLogin.UserInfo.ReplaceSpaceWithNBSP;
      MideLia.SchedulesAllowed = aLogin.UserInfo.SchedulesAllowed;
      MideLia.WriteBackAllowed = aLogin.UserInfo.WriteBackAllowed;
      MideLia.HideDesigners = aLogin.UserInfo.HideDesigners;
      MideLia.IsChildrenCount = BATPrivateRegSettings.Instance.IsChildrenCount;
      MideLia.ShowHints = BATPrivateRegSettings.Instance.ShowHints;
      MideLia.HintDelay = BATPrivateRegSettings.Instance.HintDelay;

      #endregion Restriction Object

      #region Prepares DataPortals for Factory with ticket. Only when login and password are correct

      // The ticket goes to the OLAP and job portals only when the user-info portal is remote.
      DataPortalBase lDataPortalBase = DataPortalFactory.DataPortalCreate(aLogin.UserInfo.GetType());
      if (lDataPortalBase is DataPortalRemote)
      {
        OlapDataPortalTicketSet(lDataPortalBase.Ticket);
        JobPortalTicketSet(lDataPortalBase.Ticket);
      }
      DataPortalTicketSet();

      #endregion Prepares DataPortals for Factory with ticket. Only when login and password are correct

      #region Setting

      // The proxy is stored in the registry only outside the browser, which is the case in which
      // the constructor reads it back.
      if (!MideLia.IsHostedInBrowser)
      {
        #region Options

        BATSharedRegSettings.Instance.Proxy = aLogin.Proxy;
        BATSharedRegSettings.Instance.Save();

        #endregion Options
      }

      #region Options

      // These saved values are what the constructor loads as defaults at the next start.
      BATPrivateFileSettings.Instance.AuthenticationKind = aLogin.AuthenticationKind;
      BATPrivateFileSettings.Instance.LastLogin = aLogin.Login;
      BATPrivateFileSettings.Instance.Save();

      #endregion Options

      #region XML Start-up Options

      BATSharedFileSettings.Instance.SelectedServer = aLogin.Server;
      BATSharedFileSettings.Instance.LCID = aLogin.LanguageID;
      BATSharedFileSettings.Instance.Save();

      #endregion XML Start-up Options

      #endregion Setting

      // DialogResult is set before Close so the caller sees OK.
      this.DialogResult = DialogResult.OK;

      #region Closes

      Close();

      // Flushes the log after closing; any flush error is ignored.
      try { AlviRen.Instance.Flush(); }
      catch { }

      #endregion Closes

      #endregion try

      #region Catch

      #endregion Catch

      Tracer.DebugWrite(@"owner = new Win32Window(Process.GetCurrentProcess().MainWindowHandle); End");
      #endregion Body
    }

    /// <summary>
    /// Hook for the negative run-as id; returning true makes the constructor submit Windows
    /// authentication at once.
    /// </summary>
    protected virtual Boolean AutoCreateTry()
    {
      return false;
    }
    #endregion Virtual Methods

    #region Protected Methods

    /// <summary>
    /// Points every remote data and OLAP portal at the services URL and every remote job portal at
    /// it too; OLAP portals also receive the plain server URL.
    /// </summary>
    protected void DataPortalsInit(
      #region Parameters

      String aServerServicesUrl,
      String aServerUrl

      #endregion Parameters
      )
    {
      String lServerServicesUrl;
      #region if

      if ((lServerServicesUrl = aServerServicesUrl).EndsWith("/")) { }
      else lServerServicesUrl += "/";

      #endregion if

      #region Body

      // Each factory is initialised before its portals are listed, so the URLs are set on the
      // current portal instances.
      DataPortalFactory.AllDataPortalsInitialize();

      foreach (DataPortalBase lDataPortalBase in DataPortalFactory.DataPortals.Values)
        if (lDataPortalBase is DataPortalRemote)
          ((DataPortalRemote)lDataPortalBase).URLSet(lServerServicesUrl);

      OlapDataPortalFactory.AllDataPortalsInitialize();

      foreach (OlapDataPortalBase lDataPortalBase in OlapDataPortalFactory.DataPortals.Values)
        if (lDataPortalBase is OlapDataPortalRemote)
          ((OlapDataPortalRemote)lDataPortalBase).URLSet(lServerServicesUrl, aServerUrl);

      JobPortalFactory.AllJobPortalsInitialize();

      foreach (JobPortalBase lDataPortalBase in JobPortalFactory.JobPortals.Values)
        if (lDataPortalBase is JobPortalRemote)
          ((JobPortalRemote)lDataPortalBase).URLSet(lServerServicesUrl);

      #endregion Body
    }
    /// <summary>
    /// Undoes DataPortalTicketSet for the data portals only, and only when a ticket was set; OLAP
    /// and job portals keep theirs.
    /// </summary>
    protected void DataPortalTicketClear()
    {
      if (_isDataPortalTicketSet)
      {
        _isDataPortalTicketSet = false;
        foreach (DataPortalBase lDataPortalBase in DataPortalFactory.DataPortals.Values)
        {
          if (lDataPortalBase is DataPortalRemote)
          {
            DataPortalRemote lDataPortalRemote = (DataPortalRemote)lDataPortalBase;

            lDataPortalRemote.Ticket = null;
            lDataPortalRemote.EventAuthenticateRequest -= RemoteDataPortal_EventAuthenticateRequest;
          }
        }
      }
    }

    /// <summary>
    /// The ticket comes from the user-info portal; the flag is set only when that portal is remote.
    /// </summary>
    protected void DataPortalTicketSet()
    {
      if (!_isDataPortalTicketSet)
      {
        DataPortalBase lDataPortalBase = DataPortalFactory.DataPortalCreate(typeof(UserInfoClass));
        if (lDataPortalBase is DataPortalRemote)
        {
          DataPortalTicketSet(lDataPortalBase.Ticket);
          _isDataPortalTicketSet = true;
        }
      }
    }

    protected override void Dispose(Boolean aDisposing)
    {
      if (aDisposing)
      {
        // The close handler is detached before the login control is disposed.
        _dmcLogin.EventClose -= DmcLogin_EventClose;
        _dmcLogin.Dispose();
      }

      base.Dispose(aDisposing);
    }

    /// <summary>
    /// Called from the constructor before InitializeComponent, so overrides must not use the
    /// controls.
    /// </summary>
    protected virtual void Initialize() { }

    /// <summary>
    /// Same trailing-slash rule as DataPortalsInit, applied to the remote log portals.
    /// </summary>
    protected void LogDataPortalInit(String aServer)
    {
      String lServer;
      #region if

      if ((lServer = aServer).EndsWith("/")) { }
      else lServer += "/";

      #endregion if

      #region Body

      LogDataPortalFactory.AllDataPortalsInitialize();

      foreach (LogDataPortalBase lDataPortalBase in LogDataPortalFactory.DataPortals.Values)
        if (lDataPortalBase is LogDataPortalRemote)
          ((LogDataPortalRemote)lDataPortalBase).URLSet(lServer);

      #endregion Body
    }
    /// <summary>
    /// Null until ServerFullPathForm has seen a server.
    /// </summary>
    protected string ServerFullPath
    {
      get { return _ServerFullPath; }
    }

    #endregion Protected Methods

    #region Internal Methods

    #endregion Internal Methods

    #region Private Methods

    #endregion Private Methods

    #region Internal Properties

    /// <summary>
    /// True once a login cancel has been raised.
    /// </summary>
    public bool ApplicationClosing
    {
      get { return _ApplicationClosing; }
      set { _ApplicationClosing = value; }
    }

    /// <summary>
    /// Set before the programmatic Save, so code that runs during that save can tell it was not
    /// started by the user.
    /// </summary>
    public Boolean IsRunAsUser
    {
      get { return _IsRunAsUser; }
      set { _IsRunAsUser = value; }
    }

    public BusinessObjectDMC DMCLogin
    {
      get { return _dmcLogin; }
    }

    #endregion Internal Properties

    #region Public Properties

    #endregion Public Properties

    #region Events

    #region EventLoginCancelled

    /// <summary>
    /// Kept in the form's Events list under _EventLoginCancelled; the constructor adds the handler
    /// that is passed in, if any.
    /// </summary>
    public event MethodInvoker EventLoginCancelled
    {
    add { Events.AddHandler(_EventLoginCancelled, value); }
    remove { Events.RemoveHandler(_EventLoginCancelled, value); }
    }

    #endregion EventLoginCancelled

    #endregion Events
  }
}
