/*
 * Runs a wizard page that, when its check box is ticked on accept, asks a web service for a newer
 * minor version, downloads the installer zip into a chosen folder, unpacks it to a temporary
 * folder, starts the first .exe found there and force-closes the wizard. AcceptProcess drives the
 * chain: NewVersionCheck, then MandatoryControlsCheck and DirectoryValidate, then
 * NewVersionDownload. NewVersionDownload runs DownloadFilePerform on a background worker through
 * Worker_EventDoWork, and progress flows from DownloadProgressChanged into
 * Worker_EventProgressChanged. The worker thread writes _downloadSuccess and _installer, and the
 * UI thread reads them only after Join.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using LorsaZo.Windows.Forms;
using BATDesktop;
using BATDesktopServiceFramework;
using BATDesktopServiceFramework.Utils;
using FormsFramework.Windows.Forms;
using FormsFramework;
using FrameworkBase.Utils;
using FrameworkBase.Utils.ConsoleUtils;
using FrameworkBase.Utils.Archivers;
using OlapFramework.Utils.Download;

using LorsaZo;
using BATDesktopServiceFramework.Proxy;

namespace BATDesktopInstall.Wizard
{
	public class StepNewVersionCheck : StepBaseDesktop
	{
        /// <summary>
        /// Each constant is a resource key looked up through StringGet or ResourceUtils, not text
        /// shown as it stands.
        /// </summary>
        private const string HelpFileDownloadMenuCommand_DownloadString = "HelpFileDownloadMenuCommand_DownloadString";
        private const string StepNewVersionCheck_Description = "StepNewVersionCheck_Description";
        private const string StepNewVersionCheck_lblDestination_Text = "StepNewVersionCheck_lblDestination_Text";
        private const string StepNewVersionCheck_Message_CannotStartInstaller = "StepNewVersionCheck_Message_CannotStartInstaller";
        private const string StepNewVersionCheck_Message_CannotWriteToDirectory = "StepNewVersionCheck_Message_CannotWriteToDirectory";
        private const string StepNewVersionCheck_Message_ErrorLoadVersion = "StepNewVersionCheck_Message_ErrorLoadVersion";
        private const string StepNewVersionCheck_Message_VersionIsNew = "StepNewVersionCheck_Message_VersionIsNew";
        private const string StepNewVersionCheck_Title = "StepNewVersionCheck_Title";
        private const string WebException_MSG_DownloadFailed_Size = "WebException_MSG_DownloadFailed_Size";

        private const string FILENAME_INSTALLER_ZIP = "BATDesktopInstall.zip";

        private FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit _ceNewVersionLoad;
		private AdvancedLabel _lblDestination;
        private DevExpress.XtraEditors.ButtonEdit _fpDestination;
        private IContainer components;
        /// <summary>
        /// Written on the worker thread and read by NewVersionDownload after the worker has been
        /// joined.
        /// </summary>
        private bool _downloadSuccess;
        private FrameworkBase.Utils.BackgroundWorkerEx _worker;
        /// <summary>
        /// Full path of the first .exe extracted from the zip, or null when the archive held none.
        /// </summary>
        private string _installer;
        private WorkingForm _workingForm;
        /// <summary>
        /// Page index handed to the constructor and returned unchanged by PageNext.
        /// </summary>
        private int _PageNext;
        private readonly Assembly _ResourceAssembly;

        /// <summary>
        /// Proves the target folder is writable by creating the installer file name there.
        /// FileMode.Create truncates any existing file of that name, and DeleteOnClose removes it
        /// again on Close.
        /// </summary>
        private bool DirectoryValidate()
        {
            try
            {
                File.Create(Path.Combine(Folder, FILENAME_INSTALLER_ZIP), 4096, FileOptions.DeleteOnClose).Close();
            }
            catch (Exception ex)
            {
                // Shows the folder and the system error text, and the false result makes
                // AcceptProcess stop before any download.
                AdvancedMessageBox.Show(this,
                    ResourceUtils.StringFormat(
                        ResourceAssembly,
                        StepNewVersionCheck_Message_CannotWriteToDirectory, 
                        Folder),
                    null, MessageBoxButtons.OK, MessageBoxIcon.Error,
                    ex.Message
                );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs on the worker thread. The zip is written into Folder and extracted into a fresh
        /// temporary directory.
        /// </summary>
        private void DownloadFilePerform(Uri aFileUri)
        {
            // Set up front, so only the two catch blocks can turn a run into a failure.
            _downloadSuccess = true;
            string downloadFile = Path.Combine(Folder, FILENAME_INSTALLER_ZIP);

            string tempFile = FileTemp.Get();
            // The path returned by FileTemp.Get is used as a directory, not as a file.
            Directory.CreateDirectory(tempFile);

            try
            {
                long bytesDownloaded;
                long totalBytes;
                FileDownloader.IntoStreamDownload(aFileUri.ToString(), 0, downloadFile,
                    DownloadProgressChanged, null, out totalBytes, out bytesDownloaded);

                // A short transfer is turned into an error. For example, totalBytes 1000 and
                // bytesDownloaded 800 throws a WebException whose message is formatted with 800
                // and 1000.
                if (totalBytes > bytesDownloaded)
                {
                    throw new WebException(
                        ResourceUtils.StringFormat(
                                typeof(OlapFramework.OlapFrameworkDefs).Assembly,
                                WebException_MSG_DownloadFailed_Size,
                                bytesDownloaded,
                                totalBytes
                        ));
                }

                ZipUtils.ToFolderDecompress(downloadFile, tempFile);
                // Cleared before the scan so that a value left from an earlier attempt is not
                // launched. Only top-level files are checked, and ToLower also matches ".EXE".
                _installer = null;
                foreach (string s in Directory.GetFiles(tempFile))
                {
                    if (Path.GetExtension(s).ToLower() == ".exe")
                    {
                        _installer = s;
                        break;
                    }
                }
            }
            catch (ThreadAbortException)
            {
                // A cancel from the dialog aborts the worker, and that abort is recorded as
                // failure without rethrowing here.
                _downloadSuccess = false;
            }
            catch
            {
                // Any other error marks failure and is rethrown to the worker.
                _downloadSuccess = false;
                throw;
            }

        }

        /// <summary>
        /// Converts the byte counts to a percentage, for example 512000 of 1024000 gives 50. The
        /// raw counts travel as a two-element array for the label text. No reports are sent while
        /// the worker is cancelling.
        /// </summary>
        private void DownloadProgressChanged(long aBytesRead, long aBytesTotal)
        {
            if (!_worker.IsCancelling)
                _worker.ProgressReport((int)Math.Round((100D * (double)aBytesRead / (double)aBytesTotal)),
                    new long[] { aBytesRead, aBytesTotal }, true);
        }

        /// <summary>
        /// Opens a folder browser rooted at My Computer and starting at the current Folder. Folder
        /// changes only when the user confirms with OK.
        /// </summary>
        private void FPDestination_EventButtonClick(object aSender, EventArgs aEventArgs)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = StringGet(StepNewVersionCheck_lblDestination_Text);
                dialog.RootFolder = Environment.SpecialFolder.MyComputer;
                dialog.SelectedPath = Folder;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    Folder = dialog.SelectedPath;
            }
        }

        private static bool NewVersionCheck(out Version aNewMinorVersion)
        {
            const string CURRENT_MINOR_VERSION = "2.26.1.0";
            Version current = new Version(CURRENT_MINOR_VERSION);
            Version aNewFullVersion;
            if (DesktopWebServiceExecutor.Instance.UpdateCheck(current, out aNewMinorVersion, out aNewFullVersion))
            {
                if (aNewMinorVersion.Minor > current.Minor)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Shows a cancellable progress dialog while the worker downloads. The result is whatever
        /// the worker or a cancel left in _downloadSuccess.
        /// </summary>
        private bool NewVersionDownload(Uri aFileUri)
        {
            try
            {
                _workingForm = new WorkingForm();
                _workingForm.CanCancel = true;
                _workingForm.ShowOKCancel = true;
                _workingForm.AutoProgress = false;
                _workingForm.Width = 350;

                // Pumps pending messages once the dialog appears, so it paints before progress
                // starts arriving.
                _workingForm.EventShown += () => Application.DoEvents();

                _worker = new BackgroundWorkerEx();
                _worker.EventDoWork += new DoWorkEventHandlerEx(Worker_EventDoWork);
                _worker.EventProgressChanged += new ProgressChangedEventHandlerEx(Worker_EventProgressChanged);
                _worker.Work(aFileUri);

                // A Cancel result aborts the worker and forces failure, even if the worker had
                // already finished.
                if (_workingForm.ShowDialog(this, _worker.SyncRoot, true) == DialogResult.Cancel)
                {
                    _worker.Abort();
                    _downloadSuccess = false;
                }

                // WaitHandle не работает, если работа завершилась в аномальном режиме
                _worker.Join();
            }
            finally
            {
                // Nulling the field matters: Worker_EventProgressChanged checks it for null, so
                // late progress reports are dropped.
                _workingForm.Dispose();
                _workingForm = null;
            }

            return _downloadSuccess;
        }

        private void Worker_EventDoWork(BackgroundWorkerEx aSender, DoWorkEventArgs aEventArgs)
        {
            DownloadFilePerform((Uri)aEventArgs.Argument);
        }

        private void Worker_EventProgressChanged(BackgroundWorkerEx aSender, ProgressChangedEventArgs aEventArgs)
        {
            // UserState is the array built in DownloadProgressChanged: bytes read first, total
            // bytes second.
            long[] downloadState = (long[])aEventArgs.UserState;
            long bytesRead = downloadState[0];
            long bytesTotal = downloadState[1];

            try
            {
                // Progress arrives off the UI thread, so the dialog is updated through Invoke.
                if (_workingForm != null && _workingForm.CanInvoke)
                    _workingForm.Invoke(new MethodInvoker(() =>
                        {
                            // обновление экрана нужно только время от времени, иначе скорость сильно падает
                            if (bytesRead % (50 * 1024) == 0)
                                Application.DoEvents();

                            _workingForm.ProgressReport(aEventArgs.ProgressPercentage);
                            // The label shows rounded kilobytes, for example 51200 of 102400 bytes
                            // becomes 50 and 100.
                            _workingForm.LabelText = String.Format(ResourceUtils.StringGet(HelpFileDownloadMenuCommand_DownloadString,
                                typeof(LorsaZoDefs).Assembly),
                                Math.Round(bytesRead / 1024D), Math.Round(bytesTotal / 1024D));
                        }));
            }
            catch (ObjectDisposedException)
            {
                // сообщения падают в основную очередь приложения, которая может уже выполняться в процессе закрытия
            }
        }

        #region Properties

        /// <summary>
        /// Backed directly by the destination editor's text. The constructor sets it to the
        /// application startup folder.
        /// </summary>
        private string Folder
        {
            get { return _fpDestination.Text; }
            set { _fpDestination.Text = value; }
        }

        protected override int ID
        {
            get { return 13; }
        }

        protected override string PageDescription
        {
            get { return StringGet(StepNewVersionCheck_Description); }
        }

        protected override int PageNext
        {
            get { return _PageNext; }
        }

        protected override string PageTitle
        {
            get { return StringGet(StepNewVersionCheck_Title); }
        }

        #endregion

        /// <summary>
        /// Returns true when the box is unchecked, or when no newer version exists. Every path that
        /// reaches the download returns false, including a successful launch, which closes the
        /// wizard through ForceClose. After a failure the box is unchecked, so the next accept
        /// passes straight through.
        /// </summary>
        protected override bool AcceptProcess()
        {
            base.AcceptProcess();
            if (_ceNewVersionLoad.Checked)
            {
                try
                {
                    Version newMinorVersion;
                    if (NewVersionCheck(out newMinorVersion))
                    {
                        // Both checks run only after a newer version has been found, so an
                        // unwritable folder does not block a user who is already up to date.
                        if (!MandatoryControlsCheck() || !DirectoryValidate())
                            return false;

                        if (NewVersionDownload(DownloadHelper.InstallerDownloadUriBuild(newMinorVersion, InstallationType.Light)))
                        {
                            if (!String.IsNullOrEmpty(_installer))
                            {
                                try
                                {
                                    ArgumentWriter writer = new ArgumentWriter();
                                    writer.Append("NewVersion", String.Empty);
                                    // Starts the extracted installer with a NewVersion argument
                                    // whose value is empty, then closes this wizard.
                                    Process.Start(_installer, writer.CommandLineGet());
                                    Wizard.ForceClose();
                                }
                                catch (Win32Exception ex)
                                {
                                    AdvancedMessageBox.Show(this,
                                        StringGet(StepNewVersionCheck_Message_CannotStartInstaller),
                                        null, MessageBoxButtons.OK, MessageBoxIcon.Error,
                                        ex.Message);
                                    // A launch failure unchecks the box so that the next accept
                                    // skips the update.
                                    _ceNewVersionLoad.Checked = false;
                                }
                            }
                            else
                            {
                                AdvancedMessageBox.Show(this,
                                    StringGet(StepNewVersionCheck_Message_CannotStartInstaller),
                                    null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                _ceNewVersionLoad.Checked = false;
                            }
                        }
                        else
                        {
                            _ceNewVersionLoad.Checked = false;
                        }

                        // Keeps the wizard from advancing after any download attempt, whatever its
                        // outcome.
                        return false;
                    }
                    else
                    {
                        // Informs the user that no newer version exists, then falls through to
                        // return true.
                        AdvancedMessageBox.Show(this,
                            StringGet(StepNewVersionCheck_Message_VersionIsNew),
                            null, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                catch (Exception e)
                {
                    string description;
                    // Errors that MideLia recognises offer Retry, which reruns the whole of
                    // AcceptProcess, including base.AcceptProcess and the version check. Cancel
                    // unchecks the box. Unrecognised errors are rethrown.
                    if (MideLia.KnownExceptionCheck(e, out description))
                    {
                        if (AdvancedMessageBox.Show(this,
                                StringGet(StepNewVersionCheck_Message_ErrorLoadVersion),
                                null, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error,
                                description) == DialogResult.Retry)
                            return AcceptProcess();
                        
                        _ceNewVersionLoad.Checked = false;
                        return false;
                    }

                    throw;
                }
            }

            return true;
        }

        protected override void ShowProcess()
        {
            base.ShowProcess();
            Wizard.LogoLeftVisible = false;
            Wizard.HeaderVisible = true;
        }

        #region Constructor(s) & Destructor

        /// <summary>
        /// aPageNext is the page PageNext reports.
        /// </summary>
        public StepNewVersionCheck(int aPageNext)
        {
			InitializeComponent();

            Folder = Application.StartupPath;
            // Registers the destination editor as mandatory, which MandatoryControlsCheck
            // validates before a download.
            MandatoryControlsPrepare(_fpDestination);
            _PageNext = aPageNext;
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Only components is released here. The controls were added to Controls and are left
			// to the base Dispose.
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            _ceNewVersionLoad = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
            _lblDestination = new FormsFramework.Windows.Forms.AdvancedLabel();
            _fpDestination = new DevExpress.XtraEditors.ButtonEdit();
            (_fpDestination.Properties).BeginInit();
            (_ceNewVersionLoad.Properties).BeginInit();
            SuspendLayout();
            // 
            // _ceNewVersionLoad
            // 
            _ceNewVersionLoad.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left);
            _ceNewVersionLoad.Checked = true;
            _ceNewVersionLoad.Location = new System.Drawing.Point(12, 52);
            _ceNewVersionLoad.Name = "_ceNewVersionLoad";
            _ceNewVersionLoad.ResourceID = "StepNewVersionCheck_ceNewVersionLoad_Text";
            _ceNewVersionLoad.Size = new System.Drawing.Size(300, 18);
            _ceNewVersionLoad.TabIndex = 0;
            // 
            // _lblDestination
            // 
            _lblDestination.AutoSize = true;
            _lblDestination.Location = new System.Drawing.Point(27, 82);
            _lblDestination.Name = "_lblDestination";
            _lblDestination.Size = new System.Drawing.Size(300, 13);
            _lblDestination.TabIndex = 1;
            _lblDestination.ResourceID = StepNewVersionCheck_lblDestination_Text;
            // 
            // _fpDestination
            // 
            _fpDestination.Location = new System.Drawing.Point(40, 101);
            _fpDestination.Name = "_fpDestination";
            _fpDestination.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            _fpDestination.Size = new System.Drawing.Size(435, 20);
            _fpDestination.TabIndex = 2;
            _fpDestination.Click += new System.EventHandler(FPDestination_EventButtonClick);
            // 
            // StepNewVersionCheck
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_ceNewVersionLoad);
            Controls.Add(_fpDestination);
            Controls.Add(_lblDestination);
            Name = "StepNewVersionCheck";
            (_ceNewVersionLoad.Properties).EndInit();
            (_fpDestination.Properties).EndInit();
            ResumeLayout(false);
		}

		#endregion
    }
}
