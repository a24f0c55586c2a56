using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using FormsFramework;
using FormsFramework.Common.Actions;
using FormsFramework.Common.Module;
using FormsFramework.Utils;
using FormsFramework.Windows.Forms;
using FrameworkBase.Business;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Log;
using FrameworkBase.Utils;
using FrameworkBase.Utils.Archivers;
using OlapFramework.Common;
using OlapFramework.Exceptions;
using OlapFramework.Olap;
using OlapFramework.Utils.Download;
using LorsaZo;
using LorsaZo.AppSettings;
using LorsaZo.Business;
using LorsaZo.Windows.Forms;
using BATDesktopServiceFramework;
using BATDesktopServiceFramework.Proxy;
using BATDesktopServiceFramework.Utils;
using BATDesktop.Business;
using BATDesktop.Windows.Forms;
using Action = FormsFramework.Common.Actions.Action;

namespace BATDesktop {

	/// <summary>
	/// The main application form.
	/// </summary>
	public partial class MainForm:AdvancedForm,IActionListener {
		#region Private Fields

		/// <summary>
		/// The action collection.
		/// </summary>
		private ActionCollection actions;

		/// <summary>True when the installer download succeeded.</summary>
		private bool downloadSucceeded;
		/// <summary>Arguments for initialization.</summary>
		private string initializationArgs;
		/// <summary>Initialization state.</summary>
		private StartupState initializationState;

		/// <summary>Delegate used to test the cube connection on a background thread.</summary>
		private readonly TestCubeDelegate m_object_WorkbookTestConnectionMethodInvoker;
		/// <summary>Delegate used to open the workbook on a background thread.</summary>
		private readonly OpenWorkbookDelegate m_object_WorkbookOpenMethodInvoker;

		/// <summary>Glyphs of the menu and toolbar items.</summary>
		private static readonly Images images = AdvancedImageCollection.ImageCollectionGet(typeof(MainForm),new Size(16,16)).Images;

		/// <summary>Path of the downloaded installer.</summary>
		private string installerPath;
		/// <summary>The workbook window that was active last.</summary>
		private WorkbookForm activeWorkbookForm;

		/// <summary>
		/// Auto-reset events are used so each open waits for its own signal, since the event resets
		/// after every wait.
		/// </summary>
		private readonly System.Threading.AutoResetEvent workbookTestConnectionWorkingFormAutoResetEvent = new System.Threading.AutoResetEvent(false);
		private readonly System.Threading.AutoResetEvent workbookOpenWorkingFormAutoResetEvent = new System.Threading.AutoResetEvent(false);

		private FrameworkBase.Utils.BackgroundWorkerEx downloadBackgroundWorkerEx;
		private FormsFramework.Windows.Forms.WorkingForm downloadWorkingForm;

		#endregion
		#region Constructors
		
		/// <summary>
		/// The default constructor.
		/// </summary>
		public MainForm() {
			this.InitializeComponent();
			this.SkinUpdate();

			// Force bar manager to initialize
			this.BarManager.ForceInitialize();

			// Update menu items
			this.MenuItemsUpdate();

			// These static MideLia settings are set once when the main form is constructed.
			LorsaZo.Windows.Forms.MideLia.IsAdminUser = true;
			LorsaZo.Windows.Forms.MideLia.ChartsAllowed = true;
			LorsaZo.Windows.Forms.MideLia.PrintAllowed = true;
			LorsaZo.Windows.Forms.MideLia.DrillthroughAllowed = true;
			LorsaZo.Windows.Forms.MideLia.OlapActionsAllowed = true;
			LorsaZo.Windows.Forms.MideLia.NRPAllowed = true;
			LorsaZo.Windows.Forms.MideLia.ExportsAllowed = new ExportsAllowed();
			LorsaZo.Windows.Forms.MideLia.AllowedActions =
				LorsaZo.DesignerAction.daStructureChange
				| LorsaZo.DesignerAction.daBasicNavigation
				| LorsaZo.DesignerAction.daLimitedNavigation
				| LorsaZo.DesignerAction.daAdvancedNavigation;
			LorsaZo.Windows.Forms.MideLia.PagesAllowed = true;
			LorsaZo.Windows.Forms.MideLia.DefaultSettings = LorsaZo.DefaultSetting.dsShowDesigners;
			LorsaZo.Windows.Forms.MideLia.CalculationsAllowed = true;
			LorsaZo.Windows.Forms.MideLia.CubAllowed = true;
			LorsaZo.Windows.Forms.MideLia.WriteBackAllowed = true;
			LorsaZo.Windows.Forms.MideLia.HideDesigners = false;
			LorsaZo.Windows.Forms.MideLia.IsChildrenCount = BATPrivateRegSettings.Instance.IsChildrenCount;
			LorsaZo.Windows.Forms.MideLia.ShowHints = BATPrivateRegSettings.Instance.ShowHints;
			LorsaZo.Windows.Forms.MideLia.HintDelay = BATPrivateRegSettings.Instance.HintDelay;

			AppPreferences.ApplyDrillthroughMaxRows();

			this.m_object_WorkbookTestConnectionMethodInvoker = new TestCubeDelegate(this.workbookTestConnect);
			this.m_object_WorkbookOpenMethodInvoker = new OpenWorkbookDelegate(this.workbookFormCreate);

			// Files can be dropped on the MDI client area, not only on the form and workbook
			// windows.
			foreach (Control ctTemp in this.Controls) {
				if (ctTemp is MdiClient) {
					MdiClient mcTemp = (MdiClient) ctTemp;

					mcTemp.AllowDrop = true;
					mcTemp.DragDrop += new DragEventHandler(this.mdiClientOnDragDrop);
					mcTemp.DragEnter += new DragEventHandler(MainForm.mdiClientOnDragEnter);
				}
			}

			this.Shown += this.mainFormOnShown;
			this.Shown += MainForm.mainFormProxyOnShown;

			this.FormInit();
		}

		#endregion
		#region Private Methods

		#region Updates Downloads

		/// <summary>
		/// Downloads the installer from the <see cref="System.Uri"/> with a working form.
		/// </summary>
		/// <param name="aUri">Installer download address.</param>
		/// <returns>True for successful download.</returns>
		private bool installerDownload(Uri aUri) {
			try {
				this.downloadWorkingForm = new WorkingForm();
				this.downloadWorkingForm.CanCancel = true;
				this.downloadWorkingForm.ShowOKCancel = true;
				this.downloadWorkingForm.AutoProgress = false;
				this.downloadWorkingForm.Width = 350;
				this.downloadWorkingForm.EventShown += MainForm.downloadFormOnShown;
				this.downloadBackgroundWorkerEx = new BackgroundWorkerEx();
				this.downloadBackgroundWorkerEx.EventDoWork += delegate(BackgroundWorkerEx aSender,DoWorkEventArgs aEventArgs) {
					this.installerFileDownload((Uri) aEventArgs.Argument);
				};
				this.downloadBackgroundWorkerEx.EventProgressChanged += new ProgressChangedEventHandlerEx(this.downloadOnProgressChanged);
				this.downloadBackgroundWorkerEx.Work(aUri);
				// On Cancel, the worker thread is aborted and the download is marked as failed.
				if (this.downloadWorkingForm.ShowDialog(this,this.downloadBackgroundWorkerEx.SyncRoot,true) == DialogResult.Cancel) {
					this.downloadBackgroundWorkerEx.Abort();
					this.downloadSucceeded = false;
				}
				// Join waits for the worker thread to end, including after an abort, before the
				// form is disposed and the result is read.
				this.downloadBackgroundWorkerEx.Join();
			}
			finally {
				this.downloadWorkingForm.Dispose();
				this.downloadWorkingForm = null;
			}
			return this.downloadSucceeded;
		}

		/// <summary>
		/// Downloads and unpacks the installer archive on the worker thread.
		/// </summary>
		/// <param name="aUri">Installer download address.</param>
		private void installerFileDownload(Uri aUri) {
			long downloadedSize = 0;
			long expectedSize = 0;
			// The flag starts true on each run. Cancel, abort or any error sets it back to false.
			this.downloadSucceeded = true;
			string folder = FileTemp.Get();
			string zipPath = Path.Combine(folder,"BATDesktopInstall.zip");
			Directory.CreateDirectory(folder);
			try {
				FileDownloader.IntoStreamDownload(aUri.ToString(),0L,zipPath,new EventHandlerDownloadProgressChanged(this.downloadOnDownloadProgressChanged),null,out expectedSize,out downloadedSize);
				// Fewer bytes than the expected size counts as a failed download.
				if (expectedSize > downloadedSize) {
					throw new WebException(ResourceUtils.StringFormat(typeof(OlapFramework.OlapFrameworkDefs).Assembly,"WebException_MSG_DownloadFailed_Size",new object[] {downloadedSize,expectedSize}));
				}
				ZipUtils.ToFolderDecompress(zipPath,folder);
				File.Delete(zipPath);
				// Find the installer among the unpacked files
				this.installerPath = null;
				// Only the top level of the unpacked folder is searched, and the first .exe found
				// wins. If none is found, the path stays null and updatesShow does not start
				// anything.
				foreach (string file in Directory.GetFiles(folder)) {
					if (Path.GetExtension(file).ToLower() == ".exe") {
						this.installerPath = file;
						break;
					}
				}
			}
			catch (ThreadAbortException) {
				// An abort caused by Cancel ends the download quietly. Other errors are rethrown
				// on the worker thread.
				this.downloadSucceeded = false;
			}
			catch {
				this.downloadSucceeded = false;
				throw;
			}
		}

		/// <summary>
		/// Download progress changed.
		/// </summary>
		/// <param name="aBytesCompleted">Bytes bytesCompleted.</param>
		/// <param name="aBytesMax">Bytes max.</param>
		private void downloadOnDownloadProgressChanged(long aBytesCompleted,long aBytesMax) {
			if (this.downloadBackgroundWorkerEx.IsCancelling) {
				return;
			}

			// The percent is rounded from the byte counts. For example, 512000 of 2048000 bytes
			// reports 25. Reports stop once a cancel has begun.
			this.downloadBackgroundWorkerEx.ProgressReport((int) (Math.Round((100.0D * aBytesCompleted) / aBytesMax)),new long[] {aBytesCompleted,aBytesMax},true);
		}

		/// <summary>
		/// Shows the download progress on the working form.
		/// </summary>
		/// <param name="aSender">Sender object.</param>
		/// <param name="aEventArgs">Event arguments.</param>
		private void downloadOnProgressChanged(BackgroundWorkerEx aSender,ProgressChangedEventArgs aEventArgs) {
			long[] bytes = (long[]) aEventArgs.UserState;
			long bytesReceived = bytes[0];
			long totalBytes = bytes[1];
			try {
				if (this.downloadWorkingForm != null && this.downloadWorkingForm.CanInvoke) {
					this.downloadWorkingForm.Invoke(new MethodInvoker(delegate {
						// DoEvents runs only on whole multiples of 51200 bytes. For example,
						// 102400 bytes triggers it and 100000 bytes does not.
						if (bytesReceived % 51200L == 0L) {
							Application.DoEvents();
						}
						this.downloadWorkingForm.ProgressReport(aEventArgs.ProgressPercentage);
						// Sizes are shown in rounded kilobytes. For example, 1536000 bytes shows
						// as 1500.
						this.downloadWorkingForm.LabelText = string.Format(ResourceUtils.StringGet("HelpFileDownloadMenuCommand_DownloadString",typeof(LorsaZoDefs).Assembly),Math.Round(bytesReceived / 1024d),Math.Round(totalBytes / 1024d));
					}));
				}
			}
			catch (ObjectDisposedException) {
			}
		}

		/// <summary>
		/// Lets the download working form paint.
		/// </summary>
		private static void downloadFormOnShown() {
			Application.DoEvents();
		}

		/// <summary>
		/// Asks for an update and downloads and starts the installer.
		/// </summary>
		/// <param name="aCurrentVersion">Current version.</param>
		/// <param name="aLatestVersion">Latest version.</param>
		private void updatesShow(Version aCurrentVersion,Version aLatestVersion) {
			using (UpdatesDialog updatesDialog = new UpdatesDialog(aCurrentVersion,aLatestVersion)) {
				// The installer runs only if the user accepts, the download succeeds and an
				// installer file was found. The main form closes once the installer has started.
				if (updatesDialog.ShowDialog(this) == DialogResult.OK && this.installerDownload(DownloadHelper.InstallerDownloadUriBuild(updatesDialog.GetSelectedVersion(),InstallationType.Light)) && !string.IsNullOrEmpty(this.installerPath)) {
					try {
						Process.Start(this.installerPath);
						this.Close();
					}
					catch (Win32Exception ex) {
						AdvancedMessageBox.Show(this,LocalizedStrings.MainFormMessageCannotStartInstaller(),null,MessageBoxButtons.OK,MessageBoxIcon.Hand,ex.Message);
					}
				}
			}
		}

		/// <summary>
		/// Shows that the version is up to date.
		/// </summary>
		private void upToDateShow() {
			AdvancedMessageBox.Show(this,LocalizedStrings.MainFormMessageUpToDateVersion(),null,MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
		}

		/// <summary>
		/// Checks for update and shows update message box.
		/// </summary>
		/// <param name="aSilent">True to only show if update is available.</param>
		private void updatesCheck(bool aSilent) {
			try {
				Version currentVersion = null;
				Version latestVersion = null;
				if (DesktopWebServiceExecutor.Instance.UpdateCheck(new Version("2.26.1.0"),out currentVersion,out latestVersion)) {
					// When started from Shown, this check runs on a background thread. The dialogs
					// are then marshalled to the UI thread, and skipped if the form can no longer
					// be invoked.
					if (this.CanInvoke) {
						if (this.InvokeRequired) {
							this.Invoke(new MethodInvoker(delegate {
								this.updatesShow(currentVersion,latestVersion);
							}));
						}
						else {
							this.updatesShow(currentVersion,latestVersion);
						}
					}
				}
				else if (!aSilent && this.CanInvoke) {
					if (this.InvokeRequired) {
						this.Invoke(new MethodInvoker(this.upToDateShow));
					}
					else {
						AdvancedMessageBox.Show(this,LocalizedStrings.MainFormMessageUpToDateVersion(),null,MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
					}
				}
			}
			catch (Exception ex) {
				// A silent check never reports errors. A check started by the user rethrows known
				// exceptions to its caller, and sends other exceptions to the fatal error handler.
				if (!aSilent) {
					if (!MideLia.KnownExceptionCheck(ex)) {
						AppStartup.GetCustomFatalErrorHandler().Invoke(new LogRecord("MainForm.UpdatesCheck",LogLevel.Error,"Update failed.",ex));
					}
					else {
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Checks silently for updates.
		/// </summary>
		private void updatesCheckSilent() {
			this.updatesCheck(true);
		}

		/// <summary>
		/// Requests a new license analysis.
		/// </summary>
		private static void licenseReanalyse() {
			DesktopLicenseChecker.GetInstance().RequestReanalyse(true);
		}

		#endregion
		#region WorkbookOperation

		/// <summary>
		/// Opens a workbook by testing the connection and running the open worker thread.
		/// </summary>
		/// <param name="aWorkbook">Workbook.</param>
		private void workbookOpen(WorkbookXBO aWorkbook) {
			// Ask for the password when missing
			if (aWorkbook.CubeInfo.IsSecurityInfoSet && string.IsNullOrEmpty(aWorkbook.CubeInfo.Password)) {
				using (PasswordVerifyForm passwordForm = new PasswordVerifyForm(aWorkbook.CubeInfo)) {
					if (passwordForm.ShowDialog(this) != DialogResult.OK) {
						return;
					}
				}
			}

			// Test the connection
			Exception connectionTestError = null;
			Exception asyncTestError = null;
			IAsyncResult testAsyncResult = null;
			using (WorkingForm testWorkingForm = new WorkingForm()) {
				testWorkingForm.EventShown += delegate {
					// The worker starts only once the working form is shown. The worker sets the
					// event in its finally block on every path, and that ends the modal wait.
					testAsyncResult = this.m_object_WorkbookTestConnectionMethodInvoker.BeginInvoke(aWorkbook,out connectionTestError,out asyncTestError,null,null);
				};
				testWorkingForm.ShowDialog(this,ResourceUtils.StringGet("WorkingForm_TestConnection",this.ResourceAssembly),this.workbookTestConnectionWorkingFormAutoResetEvent);
			}
			// With an asynchronous delegate, out values come only from EndInvoke. The variables
			// passed to BeginInvoke are not filled in, so both errors are read again here.
			this.m_object_WorkbookTestConnectionMethodInvoker.EndInvoke(out connectionTestError,out asyncTestError,testAsyncResult);
			// A thrown error from the worker is rethrown on this thread. An error reported by the
			// test itself is shown to the user below.
			if (asyncTestError != null) {
				throw new ExceptionInAnotherThread(asyncTestError);
			}
			if (connectionTestError != null) {
				ExceptionAdoMdLCID exceptionAdoMdLCID = ExceptionUtils.InnerFindLast(connectionTestError,typeof(ExceptionAdoMdLCID)) as ExceptionAdoMdLCID;
				if (exceptionAdoMdLCID != null) {
					AdvancedMessageBox.Show(this,ResourceUtils.StringGet("MainForm_MSG_BAD_LCID",this.ResourceAssembly),null,MessageBoxButtons.OK,MessageBoxIcon.Hand);
					return;
				}
				string[] messageLines = new string[3];
				messageLines[0] = ResourceUtils.StringFormat(this.ResourceAssembly,"MainForm_MSG_CubeAccessError",new object[] {aWorkbook.CubeInfo.Alias});
				messageLines[1] = ExceptionUtils.ToStringConditional(connectionTestError);
				messageLines[2] = LocalizedStrings.MainFormMsgCubeAccessErrorQuestion();
				// OK passes the workbook itself to ChangeConnection. No window exists for it yet,
				// so the non-null parameter branch is taken.
				if (AdvancedMessageBox.Show(this,messageLines,null,MessageBoxButtons.OKCancel,MessageBoxIcon.Hand) == DialogResult.OK) {
					((IActionListener) this).ActionPerform("ChangeConnection",aWorkbook);
				}
				return;
			}
			if (aWorkbook.CubeInfo.ServerProperties.ServerVersionValidate() == ServerPropertiesValidationResult.spvrSQLSP2Needed) {
				AdvancedMessageBox.Show(this,LocalizedStrings.CubeInfoWarningSqlsp2(),null,MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
			}

			// Open the workbook
			Exception openWorkbookError = null;
			IAsyncResult openAsyncResult = null;
			using (WorkingForm openWorkingForm = new WorkingForm()) {
				openWorkingForm.EventShown += delegate {
					Application.DoEvents();
					openAsyncResult = this.m_object_WorkbookOpenMethodInvoker.BeginInvoke(aWorkbook,new ModuleBarInfo(this.BarManager,this.miTools.Links[0]),out openWorkbookError,null,null);
				};
				openWorkingForm.ShowDialog(this,ResourceUtils.StringGet("WorkingForm_OpenWorkbook",this.ResourceAssembly),this.workbookOpenWorkingFormAutoResetEvent);
			}
			WorkbookForm workbookForm = this.m_object_WorkbookOpenMethodInvoker.EndInvoke(out openWorkbookError,openAsyncResult);
			if (openWorkbookError != null) {
				throw new ExceptionInAnotherThread(openWorkbookError);
			}
			// DoEvents lets the Shown event run, so Initialize has finished before
			// ExceptionOnShown is checked.
			workbookForm.Show();
			Application.DoEvents();
			if (workbookForm.ExceptionOnShown != null) {
				if (!workbookForm.IsDisposed && !workbookForm.Disposing && workbookForm.IsHandleCreated) {
					// CloseForce skips the save prompt in workbookFormClosing for a window that
					// never finished opening.
					workbookForm.CloseForce = true;
					workbookForm.Close();
					workbookForm.Dispose();
				}
				throw new ExceptionFramework("Error initializing WorkingForm",workbookForm.ExceptionOnShown);
			}
		}

		/// <summary>
		/// Tests the cube connection on the worker thread.
		/// </summary>
		/// <param name="aWorkbook">Workbook.</param>
		/// <param name="aExceptionOnSuccess">Error of the connection test.</param>
		/// <param name="aExceptionOnException">Unexpected error.</param>
		private void workbookTestConnect(WorkbookXBO aWorkbook, out Exception aExceptionOnSuccess, out Exception aExceptionOnException) {
			// The test's own result comes back in the first out parameter. Anything thrown is
			// moved to the second one, so the caller can tell a failed connection from an
			// unexpected fault.
			try {
				try {
					aExceptionOnException = null;
					aExceptionOnSuccess = null;
					aWorkbook.CubeInfo.Test(out aExceptionOnSuccess);
				}
				catch (Exception ex) {
					aExceptionOnSuccess = null;
					aExceptionOnException = ex;
				}
			}
			finally {
				// Setting the event here, on every path, lets the working form's dialog return
				// even when the test throws.
				this.workbookTestConnectionWorkingFormAutoResetEvent.Set();
			}
		}

		/// <summary>
		/// Creates the workbook window on the main thread and loads its data on the worker thread.
		/// </summary>
		/// <param name="aWorkbook">Workbook.</param>
		/// <param name="aBarInfo">Module bar info.</param>
		/// <param name="aException">Error of opening.</param>
		/// <returns>The workbook window or null on error.</returns>
		private WorkbookForm workbookFormCreate(WorkbookXBO aWorkbook,ModuleBarInfo aBarInfo,out Exception aException) {
			try {
				WorkbookForm workbookForm = null;
				Exception creationError = null;
				aException = null;
				// This method runs on a pool thread through BeginInvoke. The application culture
				// is copied here so the data load formats and parses the same way as the UI.
				Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = FrameworkBase.FrameworkBaseDefs.CurrentCulture;
				// Controls have to be created on the UI thread. That thread is inside the working
				// form's modal loop at this point, and that loop keeps running these Invoke calls.
				this.Invoke(new MethodInvoker(delegate {
					try {
						workbookForm = new WorkbookForm(aWorkbook,aBarInfo);
						// When no page exists yet, 24 pixels are taken off the client height. With
						// pages already open, the full height is used.
						workbookForm.ClientSize = new Size(this.tabbedMdiManager.ClientBounds.Size.Width,(this.tabbedMdiManager.Pages.Count > 0) ? this.tabbedMdiManager.ClientBounds.Size.Height : (this.tabbedMdiManager.ClientBounds.Size.Height - 24));
						// Layout stays suspended from here until ControlsInit has run in the
						// second Invoke below.
						workbookForm.SuspendLayout();
						workbookForm.MdiParent = this;
						workbookForm.EventWorkbookChanged += new EventHandler(this.workbookOnDirtyChanged);
						workbookForm.FormClosing += new FormClosingEventHandler(this.workbookFormClosing);
						workbookForm.AllowDrop = true;
						workbookForm.DragDrop += new DragEventHandler(this.mdiClientOnDragDrop);
						workbookForm.DragEnter += new DragEventHandler(MainForm.mdiClientOnDragEnter);
						// Initialize runs only after the window is first shown. Errors it raises
						// are read back in workbookOpen through ExceptionOnShown.
						workbookForm.Shown += delegate {
							workbookForm.Initialize();
						};
					}
					catch (Exception ex) {
						creationError = ex;
					}
				}));
				if (creationError != null) {
					aException = creationError;
					return null;
				}
				// The data is loaded on the worker thread between the two UI-thread steps, so the
				// working form keeps repainting while it loads.
				workbookForm.DataInit(new ASAccessInfo(aWorkbook.CubeInfo.LCID));
				this.Invoke(new MethodInvoker(delegate {
					try {
						workbookForm.ControlsInit();
						workbookForm.ResumeLayout();
					}
					catch (Exception ex) {
						creationError = ex;
					}
				}));
				if (creationError != null) {
					aException = creationError;
					return null;
				}
				return workbookForm;
			}
			catch (Exception ex) {
				aException = ex;
				return null;
			}
			finally {
				// The event is always set, even on failure, so the open working form closes and
				// EndInvoke does not wait forever.
				this.workbookOpenWorkingFormAutoResetEvent.Set();
			}
		}

		/// <summary>
		/// Creates a workbook name that is not yet used.
		/// </summary>
		/// <returns>New workbook name.</returns>
		private string newWorkbookNameCreate() {
			string name = string.Empty;
			bool nameExists = true;
			// Numbers are tried from 1 upward until no open window has the same display name,
			// ignoring case. For example, with windows 1 and 3 open, number 2 is used.
			for (int number = 1;nameExists;number++) {
				nameExists = false;
				name = string.Format(LocalizedStrings.MainFormNewWorkBookCaption(),number);
				foreach (Form form in this.MdiChildren) {
					WorkbookForm workbookForm = (WorkbookForm) form;
					if (workbookForm.GetWorkbook().GetDisplayName().Equals(name,StringComparison.OrdinalIgnoreCase)) {
						nameExists = true;
						break;
					}
				}
			}
			return name;
		}
		#endregion
		
		#region UI

		/// <summary>
		/// Sets the glyphs of the menu and toolbar items.
		/// </summary>
		private void SkinUpdate() {
			this.mitConnect.Glyph = this.miConnect.Glyph = MainForm.images[0];
			this.mitSave.Glyph = this.miSave.Glyph = MainForm.images[2];
			this.mitOpen.Glyph = this.miOpen.Glyph = MainForm.images[1];
			this.miExit.Glyph = MainForm.images[3];
		}

		/// <summary>
		/// Adds the language menu items and selects the stored language.
		/// </summary>
		private void MenuItemsUpdate() {
			foreach (LanguageClass language in ((CollectionBaseEx) new LanguagesClass()).Values) {
				AdvancedBarButtonItem abbi = this.BarManagerHolder.AdvancedBarButtonItemCreate();
				abbi.ButtonStyle = BarButtonStyle.Check;
				abbi.Caption = language.Name;
				// Group index 1 lets only one language be checked at a time.
				abbi.GroupIndex = 1;
				this.miLanguage.AddItem(abbi);
				((IActionListener) this).Actions.Add(new Action(language.ID,new ActionItemBarItem(abbi)));
			}
			// Select stored language
			((IActionListener) this).Actions.Selected(BATSharedFileSettings.Instance.LCID,true);
			((IActionListener) this).ActionPerform(BATSharedFileSettings.Instance.LCID,null);
		}

		/// <summary>
		/// Writes a status bar caption.
		/// </summary>
		/// <param name="aLabel">Label.</param>
		/// <param name="aValue">Value.</param>
		/// <returns>The caption.</returns>
		private static string statusCaption(string aLabel,object aValue) {
			return string.Format("{0}: {1}",aLabel,aValue);
		}

		/// <summary>
		/// Shows the connection of the cube in the status bar.
		/// </summary>
		/// <param name="aCubeInfo">Cube info or null to hide.</param>
		private void statusBarUpdate(CubeInfoXBO aCubeInfo) {
			if (aCubeInfo == null) {
				this.statusCube.Visibility = this.statusDatabase.Visibility = this.statusServer.Visibility = this.statusServerVersion.Visibility = BarItemVisibility.Never;
				return;
			}
			this.statusCube.Visibility = this.statusServer.Visibility = this.statusServerVersion.Visibility = BarItemVisibility.Always;
			this.statusCube.Hint = this.statusCube.Caption = MainForm.statusCaption(LocalizedStrings.MainFormStatusBarCube(),aCubeInfo.Cube);
			switch (aCubeInfo.ConnectionType) {
				// Only a server connection shows the database. A local cube shows its file path in
				// the server field instead.
				case (OlapConnectionType.octAS):
					this.statusDatabase.Visibility = BarItemVisibility.Always;
					this.statusDatabase.Hint = this.statusDatabase.Caption = MainForm.statusCaption(LocalizedStrings.MainFormStatusBarDataBase(),aCubeInfo.DB);
					this.statusServer.Hint = this.statusServer.Caption = MainForm.statusCaption(LocalizedStrings.MainFormStatusBarServer(),aCubeInfo.Server);
					this.statusServerVersion.Hint = this.statusServerVersion.Caption = MainForm.statusCaption(LocalizedStrings.MainFormStatusBarServerVersion(),ResourceUtils.StringGet(aCubeInfo.ServerVersion));
					break;
				case (OlapConnectionType.octLocalCube):
					this.statusDatabase.Visibility = BarItemVisibility.Never;
					this.statusServer.Hint = this.statusServer.Caption = MainForm.statusCaption(LocalizedStrings.MainFormStatusBarLocalCube(),aCubeInfo.FilePath);
					this.statusServerVersion.Hint = this.statusServerVersion.Caption = MainForm.statusCaption(LocalizedStrings.MainFormStatusBarLocalCubeVersion(),ResourceUtils.StringGet(aCubeInfo.ServerVersion));
					break;
			}
		}
		#endregion
		#region Workbook Menu

		/// <summary>
		/// Add skin menu bar menu items.
		/// </summary>
		/// <param name="anEnumType">Enum type for skins.</param>
		/// <param name="aIsBeginGroup">True to start skin style as a group.</param>
		private void EnumerateSkins(Type anEnumType,bool aIsBeginGroup) {

			// The skin enums are read as integers so that every style set maps onto one
			// SkinStyleKey.
			foreach (int eachSkinStyle in Enum.GetValues(anEnumType)) {
				// InitializeComponent skin style bar button item
				AdvancedBarButtonItem abbi = this.BarManagerHolder.AdvancedBarButtonItemCreate();
				abbi.ButtonStyle = BarButtonStyle.Check;
				abbi.Caption = ResourceUtils.StringGet((SkinStyle) eachSkinStyle);
				// Group index 2 keeps one skin checked, separately from the language group.
				abbi.GroupIndex = 2;
				if (aIsBeginGroup) {
					// Start a new group
					this.miStyle.AddItem(abbi).BeginGroup = true;
					// Next skin style will not be a new group
					aIsBeginGroup = false;
				}
				else {
					this.miStyle.AddItem(abbi);
				}
				// Associate skin style with action
				((IActionListener) this).Actions.Add(new Action(new SkinStyleKey(eachSkinStyle),new ActionItemBarItem(abbi)));
			}
		}

		/// <summary>
		/// Rebuilds the style menu and selects the stored skin.
		/// </summary>
		private void StyleMenuUpdate() {
			this.miStyle.BeginUpdate();
			this.miStyle.Caption = LocalizedStrings.MainFormMenuToolsSkins();
			// The menu is cleared and rebuilt each time, so captions follow the current language.
			this.miStyle.ItemLinks.Clear();
			this.EnumerateSkins(typeof(StandartSkinStyle),false);
			this.EnumerateSkins(typeof(BonusSkinStyle),false);
			// Office and Windows styles each start a new menu group. The standard and bonus styles
			// share the first group.
			this.EnumerateSkins(typeof(OfficeSkinStyle),true);
			this.EnumerateSkins(typeof(WindowsSkinStyle),true);
			this.miStyle.EndUpdate();
			ActionCollection actionCollection = ((IActionListener) this).Actions;
			SkinStyle skinStyle = BATSharedFileSettings.Instance.Skin;
			AdvancedDefaultLookAndFeel.SkinStyle = skinStyle;
			actionCollection.Selected(new SkinStyleKey((int) skinStyle));
		}

		#endregion
		#region Partial Components Declaration

		/// <summary>
		/// The components container.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The miWorkbook menu items.
		/// </summary>
		private AdvancedBarSubItem miWorkbook;
		/// <summary>
		/// The miClose menu items.
		/// </summary>
		private AdvancedBarButtonItem miClose;
		/// <summary>
		/// The miConnect menu items.
		/// </summary>
		private AdvancedBarButtonItem miConnect;
		/// <summary>
		/// The miConnect toolbar items.
		/// </summary>
		private AdvancedBarButtonItem mitConnect;
		/// <summary>
		/// The miChangeConnection menu items.
		/// </summary>
		private AdvancedBarButtonItem miChangeConnection;
		/// <summary>
		/// The miOpen menu items.
		/// </summary>
		private AdvancedBarButtonItem miOpen;
		/// <summary>
		/// The miSave menu items.
		/// </summary>
		private AdvancedBarButtonItem miSave;
		/// <summary>
		/// The miOpen toolbar items.
		/// </summary>
		private AdvancedBarButtonItem mitOpen;
		/// <summary>
		/// The miSave toolbar items.
		/// </summary>
		private AdvancedBarButtonItem mitSave;
		/// <summary>
		/// The miSaveAs menu items.
		/// </summary>
		private AdvancedBarButtonItem miSaveAs;
		/// <summary>
		/// The miOptions menu items.
		/// </summary>
		private AdvancedBarButtonItem miOptions;
		/// <summary>
		/// The miExit menu items.
		/// </summary>
		private AdvancedBarButtonItem miExit;
		/// <summary>
		/// The miLanguage menu items.
		/// </summary>
		private AdvancedBarSubItem miLanguage;
		/// <summary>
		/// The miTools menu items.
		/// </summary>
		private AdvancedBarSubItem miTools;
		/// <summary>
		/// The miHelp menu items.
		/// </summary>
		private AdvancedBarSubItem miHelp;
		/// <summary>
		/// The miAbout menu items.
		/// </summary>
		private AdvancedBarButtonItem miAbout;
		/// <summary>
		/// The miRegister menu items.
		/// </summary>
		private AdvancedBarButtonItem miRegister;
		/// <summary>
		/// The miUpdatesCheck menu items.
		/// </summary>
		private AdvancedBarButtonItem miUpdatesCheck;
		/// <summary>
		/// The miStyle menu items.
		/// </summary>
		private AdvancedBarSubItem miStyle;

		/// <summary>
		/// The top dock control.
		/// </summary>
		private BarDockControl barDockControlTop;
		/// <summary>
		/// The bottom dock control.
		/// </summary>
		private BarDockControl barDockControlBottom;
		/// <summary>
		/// The left dock control.
		/// </summary>
		private BarDockControl barDockControlLeft;
		/// <summary>
		/// The status bar.
		/// </summary>
		private Bar statusBar;
		/// <summary>
		/// The main menu.
		/// </summary>
		private Bar mainMenu;
		/// <summary>
		/// The workbook toolbar.
		/// </summary>
		private Bar workbookBar;
		/// <summary>
		/// The right dock control.
		/// </summary>
		private BarDockControl barDockControlRight;

		/// <summary>
		/// The bar static item for the current cube.
		/// </summary>
		private BarStaticItem statusCube;
		/// <summary>
		/// The bar static item for the current database.
		/// </summary>
		private BarStaticItem statusDatabase;
		/// <summary>
		/// The bar static item for the current olap server.
		/// </summary>
		private BarStaticItem statusServer;
		/// <summary>
		/// The bar static item for the current olap server version.
		/// </summary>
		private BarStaticItem statusServerVersion;

		/// <summary>
		/// The MDI Workbook Tab Manager.
		/// </summary>
		private AdvancedTabbedMdiManager tabbedMdiManager;

		/// <summary>
		/// Creates the components of the form.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.tabbedMdiManager = new AdvancedTabbedMdiManager(this.components);
			this.BarManager = new DevExpress.XtraBars.BarManager(this.components);
			this.statusBar = new Bar();
			this.miStyle = this.BarManagerHolder.AdvancedBarSubItemCreate();
			this.mainMenu = new Bar();
			this.workbookBar = new Bar();
			this.miWorkbook = this.BarManagerHolder.AdvancedBarSubItemCreate();
			this.miClose = this.BarManagerHolder.AdvancedBarButtonItemCreate();
			this.miConnect = this.BarManagerHolder.AdvancedBarButtonItemCreate();
			this.mitConnect = this.BarManagerHolder.AdvancedBarButtonItemCreate();
			this.miChangeConnection = this.BarManagerHolder.AdvancedBarButtonItemCreate();
			this.miOpen = this.BarManagerHolder.AdvancedBarButtonItemCreate();
			this.mitOpen = this.BarManagerHolder.AdvancedBarButtonItemCreate();
			this.miSave = this.BarManagerHolder.AdvancedBarButtonItemCreate();
			this.mitSave = this.BarManagerHolder.AdvancedBarButtonItemCreate();
			this.miSaveAs = this.BarManagerHolder.AdvancedBarButtonItemCreate();
			this.miOptions = this.BarManagerHolder.AdvancedBarButtonItemCreate();
			this.miExit = this.BarManagerHolder.AdvancedBarButtonItemCreate();
			this.miLanguage = this.BarManagerHolder.AdvancedBarSubItemCreate();
			this.miTools = this.BarManagerHolder.AdvancedBarSubItemCreate();
			this.statusServer = new BarStaticItem();
			this.statusServerVersion = new BarStaticItem();
			this.statusDatabase = new BarStaticItem();
			this.statusCube = new BarStaticItem();
			this.miHelp = this.BarManagerHolder.AdvancedBarSubItemCreate();
			this.miAbout = this.BarManagerHolder.AdvancedBarButtonItemCreate();
			this.miRegister = this.BarManagerHolder.AdvancedBarButtonItemCreate();
			this.miUpdatesCheck = this.BarManagerHolder.AdvancedBarButtonItemCreate();
			this.barDockControlTop = new BarDockControl();
			this.barDockControlBottom = new BarDockControl();
			this.barDockControlLeft = new BarDockControl();
			this.barDockControlRight = new BarDockControl();
			((System.ComponentModel.ISupportInitialize) (this.tabbedMdiManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize) (this.BarManager)).BeginInit();
			this.SuspendLayout();
			// 
			// tabbedMdiManager
			// 
			this.tabbedMdiManager.MdiParent = this;
			this.tabbedMdiManager.ClosePageButtonShowMode = DevExpress.XtraTab.ClosePageButtonShowMode.InActiveTabPageHeader;
			// 
			// BarManager
			// 
			this.BarManager.AllowCustomization = false;
			this.BarManager.Bars.AddRange(new Bar[] {
				this.statusBar,
				this.mainMenu,
				this.workbookBar});
			this.BarManager.DockControls.Add(this.barDockControlTop);
			this.BarManager.DockControls.Add(this.barDockControlBottom);
			this.BarManager.DockControls.Add(this.barDockControlLeft);
			this.BarManager.DockControls.Add(this.barDockControlRight);
			this.BarManager.Form = this;
			this.BarManager.Items.AddRange(new BarItem[] {
				this.miWorkbook,
				this.miConnect,
				this.mitConnect,
				this.miChangeConnection,
				this.miClose,
				this.miOpen,
				this.miSave,
				this.mitOpen,
				this.mitSave,
				this.miSaveAs,
				this.miOptions,
				this.miExit,
				this.miLanguage,
				this.miTools,
				this.miHelp,
				this.miAbout,
				this.miUpdatesCheck,
				this.miRegister,
				this.miStyle});
			this.BarManager.MainMenu = this.mainMenu;
			this.BarManager.MaxItemId = 0;
			this.BarManager.StatusBar = this.statusBar;
			// 
			// statusBar
			// 
			this.statusBar.BarName = "Status Bar";
			this.statusBar.CanDockStyle = BarCanDockStyle.Bottom;
			this.statusBar.DockCol = 0;
			this.statusBar.DockRow = 0;
			this.statusBar.DockStyle = BarDockStyle.Bottom;
			this.statusBar.OptionsBar.AllowQuickCustomization = false;
			this.statusBar.OptionsBar.DisableCustomization = true;
			this.statusBar.OptionsBar.DrawDragBorder = false;
			this.statusBar.OptionsBar.UseWholeRow = true;
			this.statusBar.Text = "Status Bar";
			this.statusBar.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
				new LinkPersistInfo(this.statusServer),
				new LinkPersistInfo(this.statusServerVersion),
				new LinkPersistInfo(this.statusDatabase),
				new LinkPersistInfo(this.statusCube)});
			// 
			// miStyle
			// 
			this.miStyle.Caption = "Style";
			this.miStyle.Id = 14;
			this.miStyle.Name = "_miStyle";
			// 
			// mainMenu
			// 
			this.mainMenu.BarName = "Main Menu";
			this.mainMenu.DockCol = 0;
			this.mainMenu.DockRow = 0;
			this.mainMenu.DockStyle = BarDockStyle.Top;
			this.mainMenu.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
				new LinkPersistInfo(this.miWorkbook),
				new LinkPersistInfo(this.miTools),
				new LinkPersistInfo(this.miHelp)});
			this.mainMenu.OptionsBar.AllowQuickCustomization = false;
			this.mainMenu.OptionsBar.DisableCustomization = true;
			this.mainMenu.OptionsBar.MultiLine = true;
			this.mainMenu.OptionsBar.UseWholeRow = true;
			this.mainMenu.Text = "Main Menu";
			// 
			// workbookBar
			// 
			this.workbookBar.BarName = "Workbook";
			this.workbookBar.DockCol = 0;
			this.workbookBar.DockRow = 1;
			this.workbookBar.OptionsBar.AllowQuickCustomization = false;
			this.workbookBar.OptionsBar.DisableCustomization = true;
			this.workbookBar.DockStyle = BarDockStyle.Top;
			this.workbookBar.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
				new LinkPersistInfo(this.mitConnect),
				new LinkPersistInfo(this.mitOpen),
				new LinkPersistInfo(this.mitSave)});
			this.workbookBar.OptionsBar.AllowQuickCustomization = false;
			this.workbookBar.OptionsBar.DisableCustomization = true;
			this.workbookBar.OptionsBar.MultiLine = true;
			this.workbookBar.OptionsBar.UseWholeRow = false;
			this.workbookBar.Text = "Workbook";
			// 
			// miWorkbook
			// 
			this.miWorkbook.Caption = " &Workbook ";
			this.miWorkbook.Id = 0;
			this.miWorkbook.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
				new LinkPersistInfo(this.miConnect),
				new LinkPersistInfo(this.miOpen),
				new LinkPersistInfo(this.miSave),
				new LinkPersistInfo(this.miSaveAs),
				new LinkPersistInfo(this.miClose),
				new LinkPersistInfo(this.miChangeConnection),
				new LinkPersistInfo(this.miExit,true)});
			this.miWorkbook.Name = "_miWorkbook";
			this.miWorkbook.ResourceID = "MainForm_Menu_Workbook";
			// 
			// miClose
			// 
			this.miClose.Caption = "Close";
			this.miClose.Id = 1;
			this.miClose.Name = "_miClose";
			this.miClose.ResourceID = "MainForm_Menu_Workbook_Close";
			this.miClose.ItemClick += new ItemClickEventHandler(this.closeOnItemClick);
			this.miClose.Enabled = false;
			// 
			// miConnect
			// 
			this.miConnect.Caption = "Connect...";
			this.miConnect.Id = 1;
			this.miConnect.Name = "_miConnect";
			this.miConnect.ResourceID = "MainForm_Menu_Workbook_Connect";
			this.miConnect.ItemClick += new ItemClickEventHandler(this.connectOnItemClick);
			// 
			// miChangeConnection
			// 
			this.miChangeConnection.Caption = "Change connection settings";
			this.miChangeConnection.Id = 1;
			this.miChangeConnection.Name = "_miChangeConnection";
			this.miChangeConnection.ResourceID = "MainForm_Menu_Workbook_ChangeConnection";
			this.miChangeConnection.ItemClick += new ItemClickEventHandler(this.changeConnectionOnItemClick);
			this.miChangeConnection.Enabled = false;
			// 
			// miOpen
			// 
			this.miOpen.Caption = "Open...";
			this.miOpen.Id = 1;
			this.miOpen.ItemShortcut = new BarShortcut(Keys.O | Keys.Control);
			this.miOpen.Name = "_miOpen";
			this.miOpen.ResourceID = "MainForm_Menu_Workbook_Open";
			this.miOpen.ItemClick += new ItemClickEventHandler(this.openOnItemClick);
			// 
			// miSave
			// 
			this.miSave.Enabled = false;
			this.miSave.Id = 2;
			this.miSave.ItemShortcut = new BarShortcut(Keys.S | Keys.Control);
			this.miSave.Name = "_miSave";
			this.miSave.ResourceID = "MainForm_Menu_Workbook_Save";
			this.miSave.ItemClick += new ItemClickEventHandler(this.saveOnItemClick);
			// 
			// mitConnect
			// 
			this.mitConnect.Id = 1;
			this.mitConnect.Name = "_miConnect";
			this.mitConnect.ResourceID = "MainForm_ToolBox_Workbook_Connect";
			this.mitConnect.ItemClick += new ItemClickEventHandler(this.connectOnItemClick);
			// 
			// mitOpen
			// 
			this.mitOpen.Id = 1;
			this.mitOpen.Name = "_mitOpen";
			this.mitOpen.ResourceID = "MainForm_ToolBox_Workbook_Open";
			this.mitOpen.ItemClick += new ItemClickEventHandler(this.openOnItemClick);
			// 
			// mitSave
			// 
			this.mitSave.Enabled = false;
			this.mitSave.Id = 2;
			this.mitSave.Name = "_mitSave";
			this.mitSave.ResourceID = "MainForm_ToolBox_Workbook_Save";
			this.mitSave.ItemClick += new ItemClickEventHandler(this.saveOnItemClick);
			// 
			// miSaveAs
			// 
			this.miSaveAs.Enabled = false;
			this.miSaveAs.Id = 3;
			this.miSaveAs.Name = "_miSaveAs";
			this.miSaveAs.ResourceID = "MainForm_Menu_Workbook_SaveAs";
			this.miSaveAs.ItemClick += new ItemClickEventHandler(this.saveAsOnItemClick);
			// 
			// miOptions
			// 
			this.miOptions.Id = 4;
			this.miOptions.Name = "_miOptions";
			this.miOptions.ResourceID = "MainForm_Menu_Tools_Options";
			this.miOptions.ItemClick += new ItemClickEventHandler(this.settingsOnItemClick);
			// 
			// miExit
			// 
			this.miExit.Id = 5;
			this.miExit.Name = "_miExit";
			this.miExit.ResourceID = "MainForm_Menu_Workbook_Exit";
			this.miExit.ItemClick += new ItemClickEventHandler(this.exitOnItemClick);
			// 
			// miTools
			// 
			this.miTools.Id = 16;
			this.miTools.Name = "_miTools";
			this.miTools.ResourceID = "MainForm_Menu_Tools";
			this.miTools.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
				new LinkPersistInfo(this.miLanguage),
				new LinkPersistInfo(this.miStyle),
				new LinkPersistInfo(this.miOptions)});
			// 
			// miLanguage
			// 
			this.miLanguage.Id = 16;
			this.miLanguage.Name = "_miLanguage";
			this.miLanguage.ResourceID = "MainForm_Menu_Tools_Language";
			// 
			// miHelp
			// 
			this.miHelp.Id = 12;
			this.miHelp.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
				new LinkPersistInfo(this.miAbout),
				new LinkPersistInfo(this.miUpdatesCheck),
				new LinkPersistInfo(this.miRegister)});
			this.miHelp.Name = "_miHelp";
			this.miHelp.ResourceID = "MainForm_Menu_Help";
			// 
			// miAbout
			// 
			this.miAbout.Id = 13;
			this.miAbout.Name = "_miAbout";
			this.miAbout.ResourceID = "MainForm_Menu_About";
			this.miAbout.ItemClick += new ItemClickEventHandler(this.aboutOnItemClick);
			// 
			// miRegister
			// 
			this.miRegister.Id = 13;
			this.miRegister.Name = "_miRegister";
			this.miRegister.ResourceID = "MainForm_Menu_Help_Registrate";
			this.miRegister.ItemClick += new ItemClickEventHandler(this.registerOnItemClick);
			// 
			// miUpdatesCheck
			// 
			this.miUpdatesCheck.Id = 13;
			this.miUpdatesCheck.Name = "_miUpdatesCheck";
			this.miUpdatesCheck.ResourceID = "MainForm_Menu_Help_UpdateCheck";
			this.miUpdatesCheck.ItemClick += new ItemClickEventHandler(this.updatesCheckOnItemClick);
			// 
			// MainForm
			// 
			this.AllowDrop = true;
			this.ClientSize = new Size(972,717);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.IsMdiContainer = true;
			this.MinimumSize = new Size(800,600);
			this.Name = "MainForm";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.MdiChildActivate += new EventHandler(this.mainFormOnMdiChildActivate);
			this.DragEnter += new DragEventHandler(MainForm.mdiClientOnDragEnter);
			this.DragDrop += new DragEventHandler(this.mdiClientOnDragDrop);
			((System.ComponentModel.ISupportInitialize) (this.tabbedMdiManager)).EndInit();
			((System.ComponentModel.ISupportInitialize) (this.BarManager)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
		#endregion
		#region IActionListener Implementation

		/// <summary>
		/// Retrieves the action the combined to actions.
		/// </summary>
		ActionCollection IActionListener.Actions {
			get {
				// The collection is created on first use, because MenuItemsUpdate already needs it
				// during construction.
				return this.actions ?? (this.actions = new ActionCollection(this));
			}
		}

		/// <summary>
		/// Contributes to a boolean read only flag on <see cref="AdvancedForm"/>.
		/// </summary>
		bool FormsFramework.Common.Actions.IActionListener.ReadOnly {
			get {
				// The listener reports itself read-only whenever the form is disabled.
				return !this.Enabled;
			}
		}

		/// <summary>
		/// Performs an action associated with the <paramref name="aAction"/>.
		/// </summary>
		/// <param name="aAction">An action identity.</param>
		/// <param name="aParameters">Additional parameters and nulled when not required.</param>
		/// <returns>State of the action.</returns>
		object FormsFramework.Common.Actions.IActionListener.ActionPerform(object aAction,object aParameters) {
			// The result of the action, normally a boolean that depend
			// on the action type.
			object result = null;

			// Special cases for derived action objects
			if (aAction is int) {
				// Select the language on the current thread
				int lcid = (int) aAction;
				// Integer actions are language LCIDs, which are registered in MenuItemsUpdate. The
				// framework culture set here is the one copied onto worker threads in
				// workbookFormCreate.
				CultureInfo culture = new CultureInfo(lcid);
				Thread.CurrentThread.CurrentCulture = culture;
				Thread.CurrentThread.CurrentUICulture = culture;
				FrameworkBase.FrameworkBaseDefs.CurrentCulture = culture;
				FormsFramework.Utils.FormUtils.LanguageUpdate(this);

				// Store the language
				BATSharedFileSettings.Instance.LCID = lcid;
				BATSharedFileSettings.Instance.Save();
				return null;
			}
			else if (aAction is SkinStyleKey) {
				// Set menus and controls
				SkinStyleKey skinStyleInfo = ((SkinStyleKey) aAction);
				SkinStyle skinStyle = ((SkinStyle) skinStyleInfo.SkinStyle());
				BATSharedFileSettings.Instance.Skin = skinStyle;
				AdvancedDefaultLookAndFeel.SkinStyle = skinStyle;
				BATSharedFileSettings.Instance.Save();
				return null;
			}

			string aActionCast = aAction as string;
			switch (aActionCast) {
				case ("Connect"):
					// Connect to a cube
					using (ConnectionForm ncfTemp = new ConnectionForm()) {
						CubeInfoXBO ciTemp = null;
						if (ncfTemp.HasConnections()) {
							if (ncfTemp.ShowDialog(this) == DialogResult.OK) {
								Application.DoEvents();
								ciTemp = ncfTemp.GetSelectedCubeInfo();
							}
						}
						else {
							// Direct create a connection
							ConnectionForm.CreateConnection(this,out ciTemp);
						}
						// Connect if selected
						if (ciTemp != null) {
							// New workbook
							WorkbookXBO wbWork = new WorkbookXBO();
							wbWork.SetCaption(this.newWorkbookNameCreate());
							// Set cube info
							wbWork.CubeInfo = ciTemp;
							// Set report info
							wbWork.Report = new ReportXBO();
							// Open workbook
							this.workbookOpen(wbWork);
						}
					}
					break;
				case ("ChangeConnection"):
					// A null parameter means the menu command, which acts on the active window. A
					// workbook as parameter comes from a failed open and has no window yet.
					bool isChangeConnection = (aParameters == null);
					// Get the workbook window whether exists or not
					WorkbookForm dwChange = this.ActiveMdiChild as WorkbookForm;
					WorkbookXBO wbTemp;
					if (isChangeConnection) {
						// Exit if no selected workbook window.
						if (dwChange == null)
						break;
						// Save all before change connection
						dwChange.SaveAllPages();
						// Get current workbook info for change connection
						wbTemp = dwChange.GetWorkbook();
					}
					else {
						// Get workbook info from argument
						wbTemp = (WorkbookXBO) aParameters;
					}
					CubeInfoXBO ciChange = wbTemp.CubeInfo;
					if (ConnectionForm.EditConnection(this,ref ciChange)) {
						if (isChangeConnection) {
							// Close current workbook
							dwChange.CloseForce = true;
							dwChange.Close();
						}
						// Update with a new cube
						wbTemp.CubeInfo = ciChange;
						// Open Workbook
						this.workbookOpen(wbTemp);
					}
					break;
				case ("Close"):
					if (this.ActiveMdiChild == null)
					break;
					// Close current workbook window
					this.ActiveMdiChild.Close();
					break;
				case ("Exit"):
					this.Close();
					break;
				case ("Open"):
					string filePath;
					bool fileSelected;
					if (aParameters != null) {
						// Use string for file path in parameter.
						filePath = aParameters as string;
						fileSelected = true;
					}
					else {
						// Ask user for file path using a open file dialog.
						OpenFileDialog ofdTemp = new OpenFileDialog();
						try {
							ofdTemp.Multiselect = false;
							ofdTemp.DefaultExt = "nwb";
							ofdTemp.AddExtension = true;
							ofdTemp.Filter = string.Format(LocalizedStrings.MainFormWorkbookOpenFileDialogFilter(),"nwb","cub");
							fileSelected = (ofdTemp.ShowDialog(this) == DialogResult.OK);
							filePath = ofdTemp.FileName;
						}
						finally {
							ofdTemp.Dispose();
						}
					}
					// Search for open workbook
					foreach (Form formTemp in this.MdiChildren) {
						WorkbookForm dwTemp = (WorkbookForm) formTemp;
						// A file that is already open is activated rather than opened again. The
						// path comparison ignores case.
						if (string.Equals(dwTemp.GetWorkbook().XmlFilePath,filePath,StringComparison.OrdinalIgnoreCase)) {
							// Focus to workbook window
							this.ActivateMdiChild(dwTemp);
							return null;
						}
					}
					// Exit when open file was canceled from file dialog or was called
					// without a file path as argument.
					if (!fileSelected)
					break;
					// File does not exist message if error.
					if (!File.Exists(filePath)) {
						AdvancedMessageBox.Show(this,string.Format(LocalizedStrings.MainFormMessageFileNotExists(),filePath),null,MessageBoxButtons.OK,MessageBoxIcon.Hand);
						return null;
					}
					// Free loading for open
					Application.DoEvents();
					// New workbook
					WorkbookXBO wbOpen = new WorkbookXBO();
					// Get extension
					string fileExtention = Path.GetExtension(filePath);
					// The extension match is case-sensitive. Any extension other than these two
					// returns without a message.
					switch (fileExtention) {
						case (".cub"):
							// Initialise cube and report info
							wbOpen.CubeInfo = new CubeInfoXBO();
							wbOpen.CubeInfo.ConnectionType = OlapConnectionType.octLocalCube;
							wbOpen.CubeInfo.FilePath = filePath;
							wbOpen.Report = new ReportXBO();
							// Test cube file connection when select cube file.
							using (LocalCubeOpenForm connectionFormTemp = new LocalCubeOpenForm(wbOpen.CubeInfo,this)) {
								switch (connectionFormTemp.GetOpenResult()) {
									case (CubeCheckResult.LocalCubesNotFound):
										if (AdvancedMessageBox.Show(this,string.Format(LocalizedStrings.MainFormMsgCubeAccessError(),filePath) + Environment.NewLine + LocalizedStrings.MainFormMsgCubeAccessErrorQuestionLc(),null,MessageBoxButtons.OKCancel,MessageBoxIcon.Hand) == DialogResult.OK) {
											// Change the connection of the workbook
											((IActionListener) this).ActionPerform("ChangeConnection",wbOpen);
										}
										return null;
									// After the user's choice, the result is read again. Only a
									// result that is still Canceled stops the open.
									case (CubeCheckResult.Canceled):
										// Let the user decide
										connectionFormTemp.ShowDialog(this);
										// Quit this task on cancel
										if (connectionFormTemp.GetOpenResult() == CubeCheckResult.Canceled) {
											return null;
										}
										break;
									default:
										break;
								}
							}
							break;
						case (".nwb"):
							// Set workbook info for file open.
							wbOpen.XmlFilePath = filePath;
							try {
								((BusinessObjectBase) wbOpen).Fetch();
							}
							catch (ExceptionXmlBusinessObject ebo) {
								// Errors the framework reports as unknown are rethrown. Known ones
								// are shown and end the open.
								if (ebo.IsUnknown) {
									throw;
								}
								AdvancedMessageBox.Show(this,ebo.Message,null,MessageBoxButtons.OK,MessageBoxIcon.Hand);
								return null;
							}
							catch (ExceptionXmlFileProvider ebo) {
								if (ebo.IsUnknown) {
									throw;
								}
								AdvancedMessageBox.Show(this,ebo.Message,null,MessageBoxButtons.OK,MessageBoxIcon.Hand);
								return null;
							}
							break;
						default:
							return null;
					}

					this.workbookOpen(wbOpen);
					break;
				case ("Save"):
					// Save workbook window
					WorkbookForm dwSave = this.ActiveMdiChild as WorkbookForm;
					if (dwSave == null)
					break;
					WorkbookXBO wbSave = dwSave.GetWorkbook();
					// Ask the file path when missing.
					if (string.IsNullOrEmpty(((XmlBusinessObjectBase) wbSave).XmlFilePath)) {
						SaveFileDialog sfdTemp = new SaveFileDialog();
						try {
							sfdTemp.FileName = wbSave.GetDisplayName();
							sfdTemp.DefaultExt = "nwb";
							sfdTemp.AddExtension = true;
							sfdTemp.Filter = string.Format(LocalizedStrings.MainFormWorkbookFileDialogFilter(),"nwb");
							if (sfdTemp.ShowDialog(this) == DialogResult.OK)
							((XmlBusinessObjectBase) wbSave).XmlFilePath = sfdTemp.FileName;
							else {
								result = false;
								// This break leaves the whole Save case. The finally block still
								// disposes the dialog, and the result stays false.
								break;
							}
						}
						finally {
							sfdTemp.Dispose();
						}
					}
					try {
						dwSave.SaveAllPages();
						((BusinessObjectBase) wbSave).Save();
						dwSave.Text = wbSave.GetDisplayName();
						// Save and Save As return true only after the save succeeds. Handled file
						// errors return null instead.
						result = true;
					}
					catch (ExceptionXmlBusinessObject ebo) {
						if (ebo.IsUnknown) {
							throw;
						}
						AdvancedMessageBox.Show(this,ebo.Message,null,MessageBoxButtons.OK,MessageBoxIcon.Hand);
						return null;
					}
					catch (ExceptionXmlFileProvider ebo) {
						if (ebo.IsUnknown) {
							throw;
						}
						AdvancedMessageBox.Show(this,ebo.Message,null,MessageBoxButtons.OK,MessageBoxIcon.Hand);
						return null;
					}
					break;
				case ("Save As"):
					WorkbookForm dwSaveAs = this.ActiveMdiChild as WorkbookForm;
					if (dwSaveAs == null)
					break;
					WorkbookXBO wbSaveAs = dwSaveAs.GetWorkbook();
					// Ask the file path.
					SaveFileDialog sfdSaveAs = new SaveFileDialog();
					try {
						sfdSaveAs.FileName = wbSaveAs.GetDisplayName();
						sfdSaveAs.DefaultExt = "nwb";
						sfdSaveAs.AddExtension = true;
						sfdSaveAs.Filter = string.Format(LocalizedStrings.MainFormWorkbookFileDialogFilter(),"nwb");
						if (sfdSaveAs.ShowDialog(this) == DialogResult.OK)
						((XmlBusinessObjectBase) wbSaveAs).XmlFilePath = sfdSaveAs.FileName;
						else {
							result = false;
							break;
						}
					}
					finally {
						sfdSaveAs.Dispose();
					}

					try {
						dwSaveAs.SaveAllPages();
						((BusinessObjectBase) wbSaveAs).Save();
						dwSaveAs.Text = wbSaveAs.GetDisplayName();
						result = true;
						// Enable file options
						this.mitSave.Enabled = this.miSave.Enabled = !wbSaveAs.IsReadOnly;
					}
					catch (ExceptionXmlBusinessObject ebo) {
						if (ebo.IsUnknown) {
							throw;
						}
						AdvancedMessageBox.Show(this,ebo.Message,null,MessageBoxButtons.OK,MessageBoxIcon.Hand);
						return null;
					}
					catch (ExceptionXmlFileProvider ebo) {
						if (ebo.IsUnknown) {
							throw;
						}
						AdvancedMessageBox.Show(this,ebo.Message,null,MessageBoxButtons.OK,MessageBoxIcon.Hand);
						return null;
					}
					break;
				case ("Settings"):
					// Active window is settings owner
					AdvancedForm owner = this;
					// The active workbook window, if there is one, owns the settings dialog.
					// Otherwise the main form owns it.
					WorkbookForm settingsWindow = this.ActiveMdiChild as WorkbookForm;
					if (settingsWindow != null) {
						owner = settingsWindow;
					}
					using (LorsaZo.Windows.Forms.SettingsForm settingsForm = new LorsaZo.Windows.Forms.SettingsForm(AppPreferences.GetDrillthroughMaxRows(),AppPreferences.GetAutoUpdates())) {
						if (settingsForm.ShowDialog(owner) == DialogResult.OK) {
							AppPreferences.SetDrillthroughMaxRows(settingsForm.DrillThroughMaxRows);
							AppPreferences.SetAutoUpdates(settingsForm.AutoUpdates);
							AppPreferences.SaveSettings();
							// The new drillthrough limit is applied first, and then every open
							// workbook is told that the settings changed.
							AppPreferences.ApplyDrillthroughMaxRows();
							foreach (Form eachForm in this.MdiChildren) {
								((WorkbookForm) eachForm).SettingsChange();
							}
						}
					}
					break;
			}
			return result;
		}
		#endregion

		/// <summary>
		/// Application file name.
		/// </summary>
		/// <remarks>Open the file when application load.</remarks>
		public string FileName {
			get {
				return this.initializationArgs;
			}
			set {
				this.initializationArgs = value;
			}
		}

		/// <summary>
		/// Releases the components.
		/// </summary>
		/// <param name="aDisposing">True when disposing.</param>
		protected override void Dispose(bool aDisposing) {
			try {
				if (aDisposing) {
					if (this.components != null) {
						this.components.Dispose();
					}
					// The action collection is disposed together with the components. The base
					// class is disposed in finally even if that fails.
					if (this.actions != null) {
						((IDisposable) this.actions).Dispose();
					}
				}
			}
			finally {
				base.Dispose(aDisposing);
			}
		}

		/// <summary>
		/// Updates the texts for the current language.
		/// </summary>
		protected override void LanguageUpdate() {
			base.LanguageUpdate();
			this.StyleMenuUpdate();
			this.Text = this.CustomStringGet("MainForm_Text");
			// The DevExpress localizers are replaced so that editor and grid texts follow the new
			// language.
			DevExpress.XtraEditors.Controls.Localizer.Active = new AdvancedLocalizer();
			DevExpress.XtraGrid.Localization.GridLocalizer.Active = new AdvancedGridLocalizer();
			WorkbookForm workbookForm = this.ActiveMdiChild as WorkbookForm;
			if (workbookForm != null && workbookForm.GetWorkbook() != null) {
				this.statusBarUpdate(workbookForm.GetWorkbook().CubeInfo);
				return;
			}
			this.statusBarUpdate(null);
		}

		/// <summary>
		/// Shown event handler.
		/// </summary>
		/// <param name="aEventArgs">Event arguments.</param>
		/// <remarks><see cref="Form.OnShown"/>.</remarks>
		protected override void OnShown(EventArgs aEventArgs) {
			base.OnShown(aEventArgs);

			try {
				//Open a workbook file
				if (!string.IsNullOrEmpty(this.initializationArgs)) {
					((IActionListener) this).ActionPerform("Open",this.initializationArgs);
				}
			}
			finally {
				// Ready is set in finally so that a command-line file that fails to open does not
				// block file names sent later by message.
				this.initializationState = StartupState.Ready;
			}
		}

		/// <summary>
		/// Closing event handler.
		/// </summary>
		/// <param name="aEventArgs">Event arguments.</param>
		protected override void OnClosing(CancelEventArgs aEventArgs) {
			// One shared event argument carries the Cancel flag. The reason None makes
			// workbookFormClosing ask as it would for a user close.
			FormClosingEventArgs formClosingEvent = new FormClosingEventArgs(CloseReason.None,false);
			// MdiChildren returns a new array, so closing windows inside this loop is allowed.
			// Every MDI child is expected to be a WorkbookForm.
			foreach (Form form in this.MdiChildren) {
				WorkbookForm dw = (WorkbookForm) form;
				// Make sure this is the client active window
				this.ActivateMdiChild(dw);
				dw.Activate();
				this.workbookFormClosing(dw,formClosingEvent);
				// Cancel if dirty window is not closed.
				if (formClosingEvent.Cancel) {
					aEventArgs.Cancel = true;
					return;
				}
				// The prompt has already been answered, so the window is closed with force to
				// avoid asking a second time.
				dw.CloseForce = true;
				dw.Close();
			}
			base.OnClosing(aEventArgs);
		}
	

		#region WndProc

		/// <summary>
		/// Overrides to process messages that comes to this window.
		/// </summary>
		/// <param name="aMessage">The Win32 Message to process.</param>
		protected override void WndProc(ref Message aMessage) {
			// Handle a message sent to the main form.
			if (aMessage.Msg == AppPaths.WorkbookOpenMessage) {
				// aMessage.WParam is its specific argument from sender.
				IpcMessageKind pmState = (IpcMessageKind) ((int) aMessage.WParam);
				switch (pmState) {
					// Start
					case (IpcMessageKind.Start):
						// Start is accepted only in the Ready state, and OnShown sets Ready only
						// after the command-line file has been handled. A sender must wait for
						// result 0 before it sends characters. Result 1 tells it that the form is
						// busy or not yet shown.
						if (this.initializationState != StartupState.Ready) {
							// Fail process message on an invalid case.
							aMessage.Result = new IntPtr(1);
							break;
						}
						// Any text left from an earlier transfer is dropped, so each Start begins
						// a new file name.
						this.initializationArgs = string.Empty;
						this.initializationState = StartupState.Receiving;
						// OK process message result
						aMessage.Result = new IntPtr(0);
						break;
					// Receive
					case (IpcMessageKind.Receive):
						if (this.initializationState == StartupState.Receiving) {
							// Each Receive message carries one UTF-16 character in LParam. For
							// example, sending "a.nwb" takes 7 messages in all: Start, five
							// Receive messages, then Finish.
							this.initializationArgs += (char) ((int) aMessage.LParam);
							// OK process message result
							aMessage.Result = new IntPtr(0);
						}
						else {
							// Fail process message on an invalid case.
							aMessage.Result = new IntPtr(1);
						}
						break;
					// Finish
					case (IpcMessageKind.Finish):
						if (this.initializationState == StartupState.Receiving) {
							// A Finish with no characters after Start only returns to Ready and
							// opens nothing.
							if (this.initializationArgs != string.Empty) {
								// WndProc already runs on the UI thread, so Invoke runs the open
								// right away. The state stays Receiving until the open returns,
								// which means a new Start sent from a dialog shown during the open
								// is refused.
								this.Invoke(new MethodInvoker(this.fileNameOpen));
							}
							// Ready to be opened.
							this.initializationState = StartupState.Ready;
							// OK process message result
							aMessage.Result = new IntPtr(0);
						}
						else {
							// Fail process message on an invalid case.
							aMessage.Result = new IntPtr(1);
						}
						break;
					default:
						break;
				}
			}
			else {
				// Only messages other than the workbook-open message reach the base handler. The
				// custom message is always answered here.
				base.WndProc(ref aMessage);
			}
		}

		/// <summary>
		/// Opens the received file name.
		/// </summary>
		private void fileNameOpen() {
			((IActionListener) this).ActionPerform("Open",this.initializationArgs);
		}

		#endregion
		#region Events

		/// <summary>
		/// Opens the dropped files.
		/// </summary>
		/// <param name="aSender">Sender object.</param>
		/// <param name="aEventArgs">Event arguments.</param>
		private void mdiClientOnDragDrop(object aSender,DragEventArgs aEventArgs) {
			if (!aEventArgs.Data.GetDataPresent(DataFormats.FileDrop)) {
				return;
			}
			string[] files = (string[]) aEventArgs.Data.GetData(DataFormats.FileDrop);
			foreach (string file in files) {
				((IActionListener) this).ActionPerform("Open",file);
			}
		}

		/// <summary>
		/// Accepts dragged files.
		/// </summary>
		/// <param name="aSender">Sender object.</param>
		/// <param name="aEventArgs">Event arguments.</param>
		private static void mdiClientOnDragEnter(object aSender,DragEventArgs aEventArgs) {
			aEventArgs.Effect = aEventArgs.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
		}

		/// <summary>
		/// Updates menu states and the status bar for the activated workbook window.
		/// </summary>
		/// <param name="aSender">Sender object.</param>
		/// <param name="aEventArgs">Event arguments.</param>
		private void mainFormOnMdiChildActivate(object aSender,EventArgs aEventArgs) {
			this.SuspendLayout();
			// The window that was active last is deinitialized before the new one is initialized.
			// A window that is already disposed is skipped.
			if (this.activeWorkbookForm != null) {
				if (!this.activeWorkbookForm.IsDisposed && !this.activeWorkbookForm.Disposing) {
					this.activeWorkbookForm.Deinitialize();
				}
			}
			// One assignment enables Close, Change Connection and Save As, and also tests whether
			// any child is active.
			if (this.miChangeConnection.Enabled = this.miClose.Enabled = this.miSaveAs.Enabled = (this.ActiveMdiChild != null)) {
				WorkbookForm workbookForm = this.activeWorkbookForm = (WorkbookForm) this.ActiveMdiChild;
				// A window that has not been shown yet is initialized later by its own Shown
				// handler.
				if (workbookForm.WasShown) {
					workbookForm.Initialize();
				}
				this.mitSave.Enabled = this.miSave.Enabled = !workbookForm.GetWorkbook().IsReadOnly;
				if (workbookForm.GetWorkbook() != null) {
					this.statusBarUpdate(workbookForm.GetWorkbook().CubeInfo);
				}
			}
			else {
				this.activeWorkbookForm = null;
				this.mitSave.Enabled = this.miSave.Enabled = false;
				this.statusBarUpdate(null);
			}
			this.ResumeLayout();
		}

		private void aboutOnItemClick(object aSender,ItemClickEventArgs aEventArgs) {
			using (LorsaZo.Modules.AboutForm aboutForm = new LorsaZo.Modules.AboutForm()) {
				aboutForm.ShowDialog(this);
			}
		}

		private void changeConnectionOnItemClick(object aSender,ItemClickEventArgs aEventArgs) {
			((IActionListener) this).ActionPerform("ChangeConnection",null);
		}

		private void closeOnItemClick(object aSender,ItemClickEventArgs aEventArgs) {
			((IActionListener) this).ActionPerform("Close",null);
		}

		private void connectOnItemClick(object aSender,ItemClickEventArgs aEventArgs) {
			((IActionListener) this).ActionPerform("Connect",null);
		}

		private void exitOnItemClick(object aSender,ItemClickEventArgs aEventArgs) {
			((IActionListener) this).ActionPerform("Exit",null);
		}

		private void openOnItemClick(object aSender,ItemClickEventArgs aEventArgs) {
			((IActionListener) this).ActionPerform("Open",null);
		}

		private void registerOnItemClick(object aSender,ItemClickEventArgs aEventArgs) {
			if (!DesktopLicenseChecker.GetInstance().IsLicensed) {
				using (LicenseMessageBox licenseMessageBox = new LicenseMessageBox(false)) {
					licenseMessageBox.ShowDialog(this);
				}
				return;
			}
			AdvancedMessageBox.Show(this,LocalizedStrings.MainFormMessageRegisteredCopy(),null,MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
		}

		private void saveOnItemClick(object aSender,ItemClickEventArgs aEventArgs) {
			((IActionListener) this).ActionPerform("Save",null);
		}

		private void saveAsOnItemClick(object aSender,ItemClickEventArgs aEventArgs) {
			((IActionListener) this).ActionPerform("Save As",null);
		}

		private void settingsOnItemClick(object aSender,ItemClickEventArgs aEventArgs) {
			((IActionListener) this).ActionPerform("Settings",null);
		}

		private void updatesCheckOnItemClick(object aSender,ItemClickEventArgs aEventArgs) {
			this.updatesCheck(false);
		}

		/// <summary>
		/// Asks to save a dirty workbook before its window closes.
		/// </summary>
		/// <param name="aSender">Sender object.</param>
		/// <param name="aEventArgs">Event arguments.</param>
		private void workbookFormClosing(object aSender,FormClosingEventArgs aEventArgs) {
			WorkbookForm workbookForm = (WorkbookForm) aSender;
			if (workbookForm.CloseForce) {
				return;
			}
			// Only a user close, or the None reason passed from OnClosing, asks about unsaved
			// changes. Any other close reason closes the window without asking.
			if (aEventArgs.CloseReason == CloseReason.None || aEventArgs.CloseReason == CloseReason.UserClosing) {
				if (workbookForm.GetWorkbook().IsDirty) {
					// While MideLia.Terminating is set, Cancel is not offered, so the window will
					// close.
					DialogResult maxMenu = AdvancedMessageBox.Show(this,string.Format(LocalizedStrings.MainFormWorkbookCloseWarning(),workbookForm.GetWorkbook().GetDisplayName()),null,MideLia.Terminating ? MessageBoxButtons.YesNo : MessageBoxButtons.YesNoCancel,MessageBoxIcon.Exclamation);
					switch (maxMenu) {
						// Close workbook without saving.
						case (DialogResult.No):
							break;
						case (DialogResult.Yes):
							// A read-only workbook is saved through Save As. Closing goes on only
							// if the action returns a boxed true. False means the file dialog was
							// cancelled, and null means a save error was shown.
							object saved = ((IActionListener) this).ActionPerform(workbookForm.GetWorkbook().IsReadOnly ? "Save As" : "Save",null);
							if (saved != null && (bool) saved) {
								break;
							}
							aEventArgs.Cancel = true;
							return;
						// Quit closing on workbook cancel.
						case (DialogResult.Cancel):
							aEventArgs.Cancel = true;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Updates save states on workbook change.
		/// </summary>
		/// <param name="aSender">Sender object.</param>
		/// <param name="aEventArgs">Event arguments.</param>
		private void workbookOnDirtyChanged(object aSender, EventArgs aEventArgs) {
			WorkbookForm workbookForm = aSender as WorkbookForm;
			if (workbookForm == null)
			return;

			// Only the active window controls the state of the Save buttons.
			if (workbookForm == this.ActiveMdiChild) {
				// Update file options
				this.mitSave.Enabled = this.miSave.Enabled = !workbookForm.ReadOnly;
			}
		}

		/// <summary>
		/// Starts the update check when enabled.
		/// </summary>
		/// <param name="aSender">Sender object.</param>
		/// <param name="aEventArgs">Event arguments.</param>
		private void mainFormOnShown(object aSender,EventArgs aEventArgs) {
			if (!AppPreferences.GetAutoUpdates()) {
				return;
			}
			// The update check runs on a background thread so the form stays responsive. Being a
			// background thread, it does not keep the process alive when the form closes.
			Thread updatesThread = new Thread(new ThreadStart(this.updatesCheckSilent));
			updatesThread.IsBackground = true;
			updatesThread.Start();
		}

		/// <summary>
		/// Starts the license analysis.
		/// </summary>
		/// <param name="aSender">Sender object.</param>
		/// <param name="aEventArgs">Event arguments.</param>
		private static void mainFormProxyOnShown(object aSender,EventArgs aEventArgs) {
			Thread licenseThread = new Thread(new ThreadStart(MainForm.licenseReanalyse));
			licenseThread.IsBackground = true;
			licenseThread.Start();
		}
		#endregion

		private delegate void TestCubeDelegate(WorkbookXBO aWorkbook, out Exception aExceptionOnSuccess, out Exception aExceptionOnException);
		private delegate WorkbookForm OpenWorkbookDelegate(WorkbookXBO aWorkbook, ModuleBarInfo aBarInfo, out Exception aExceptionOnOpen);
		private partial struct SkinStyleKey {
			private readonly int skinStyle;
		}
	}
}
