/*
 * Shows the result of the local cube wizard's chosen action in a word-wrapped memo. For validation
 * it runs the validation action and lists its report messages. For generation it runs the create
 * action on an extra thread inside the base class's ThreadExecute, so a cancel can abort it, and
 * then lists the report. If that action returned no local file path, the cube is downloaded as a
 * zip from the action's URL on a BackgroundWorkerEx and unpacked into WizardState.LCPath. A
 * cancellable WorkingForm dialog shows the download's progress. Progress travels from the
 * downloader's callback, through the worker's ProgressReport, to a handler that updates the dialog
 * through Invoke. The form and worker fields are only set while a download is running.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using FrameworkBase.Utils;
using FrameworkBase.Utils.Archivers;
using OlapFramework.Utils.Download;
using OlapFramework;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Actions;
using OlapFramework.Olap.LocalCubes.Generation.Configuration;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Steps
{
    /// <summary>
    /// Summary description for StepReport.
    /// </summary>
    public class StepReport : StepLCGBase
    {
        /// <summary>
        /// Outcome flag: set true when a download starts or a file copy finishes, and set false
        /// when the download is aborted, fails or is cancelled.
        /// </summary>
        private bool m_fineAction = false;
        private AdvancedMemoEdit _memReport;
        private BackgroundWorkerEx m_backWorker;
        private WorkingForm m_form;

        #region Constructor, Destructor ...

        public StepReport()
            : base()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        #endregion

        #region Download

        /// <summary>
        /// Runs on the worker thread; the incoming address is the Uri that ShowProcess passed to
        /// m_backWorker.Work.
        /// </summary>
        private void DownloadDecompressNew(Uri f_uriSource)
        {
            // Set to success up front; each failure path below resets it.
            m_fineAction = true;

            // The zip first goes to a temporary file and is unpacked from there into the wizard's
            // target path.
            string zipFilePath = FileTemp.Get("lc", "zip");
            try
            {
                long l_totalSize, l_downloadedSize;
                FileDownloader.IntoStreamDownload(f_uriSource.ToString(), 0, zipFilePath, new EventHandlerDownloadProgressChanged(DownloadProgressChanged), null, out l_totalSize, out l_downloadedSize);
                // A short transfer counts as a failure: for example, a total of 2000 bytes with
                // only 1500 received throws with both sizes in the message.
                if (l_totalSize > l_downloadedSize)
                    throw new WebException(ResourceUtils.StringFormat(typeof(OlapFrameworkDefs).Assembly, "WebException_MSG_DownloadFailed_Size", new object[] { l_downloadedSize, l_totalSize }));

                ZipUtils.ToFileDecompress(zipFilePath, WizardState.LCPath);

                // The temporary zip is removed only once decompression has succeeded.
                File.Delete(zipFilePath);
            }
            catch (System.Threading.ThreadAbortException)
            {
                m_fineAction = false;
            }
            catch
            {
                m_fineAction = false;
                // Other errors are marked as failures and passed on to the worker unchanged.
                throw;
            }
        }

        #endregion

        #region DownloadProgressChanged

        /// <summary>
        /// Called by the downloader as bytes arrive; turns the byte counts into a whole percentage
        /// for the worker.
        /// </summary>
        private void DownloadProgressChanged(long f_progressAmount, long f_totalSize)
        {
            // Once a cancel is pending, no further progress is reported.
            if (m_backWorker.IsCancelling)
                return;

            // Example: 512000 of 1024000 bytes gives round(50.0) = 50.
            int l_progress = (int)Math.Round((100.0 * f_progressAmount) / f_totalSize);
            // The raw byte counts travel as UserState so the UI handler can build its KB label.
            m_backWorker.ProgressReport(l_progress, new long[] { f_progressAmount, f_totalSize }, true);
        }

        #endregion

        private void InitializeComponent()
        {
            this._memReport = new AdvancedMemoEdit();
            ((System.ComponentModel.ISupportInitialize)(this._memReport.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _memReport
            // 
            this._memReport.Dock = DockStyle.Fill;
            this._memReport.Properties.WordWrap = true;
            this._memReport.Properties.ScrollBars = ScrollBars.Vertical;
            this.Controls.Add(this._memReport);
            this.Name = "StepReport";
            ((System.ComponentModel.ISupportInitialize)(this._memReport.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        private void backWorker_DoWork(BackgroundWorkerEx sender, System.ComponentModel.DoWorkEventArgs e)
        {
            this.DownloadDecompressNew((Uri)e.Argument);
        }

        private void _backWorker_ProgressChanged(BackgroundWorkerEx sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // Unpacks the {downloaded, total} pair that DownloadProgressChanged packed.
            long[] progressValues = (long[])e.UserState;
            long progressAmount = progressValues[0];
            long totalSize = progressValues[1];

            // update WorkingForm --> We must be sure to not access control after it has been closed
            try
            {
                // The dialog may already be closed or disposed when a late progress event arrives,
                // so it is checked here and ObjectDisposedException is swallowed below.
                if (m_form != null && m_form.CanInvoke)
                {
                    m_form.Invoke((MethodInvoker)delegate {
                        // Pumps messages only when the byte count is an exact multiple of 51200,
                        // e.g. at 102400 bytes.
                        if (progressAmount % (50 * 1024) == 0)
                            Application.DoEvents();

                        m_form.ProgressReport(e.ProgressPercentage);
                        // Example: 512000 of 1024000 bytes reads "Downloaded 500KB of 1000KB".
                        m_form.LabelText = string.Format("Downloaded {0}KB of {1}KB. Please, wait...", Math.Round(progressAmount / 1024.0), Math.Round(totalSize / 1024.0));
                    });
                }
            }
            catch (ObjectDisposedException) { }
        }

        #region ShowProcess

        protected override void ShowProcess()
        {
            base.ShowProcess();

            _memReport.Text = string.Empty;
            Application.DoEvents();

            System.Text.StringBuilder l_sb = new System.Text.StringBuilder();
            switch (this.WizardState.LCAction)
            {
                case LCActionChoise.acGenerate:
                    {
                        GenerationAction l_longAction = null;
                        System.Exception l_ex = null;

                        // The results come back to the code after the ThreadExecute call through
                        // the captured l_longAction and l_ex.
                        base.ThreadExecute("Generating local cube", delegate(BackgroundWorkerEx f_sender, System.ComponentModel.DoWorkEventArgs f_e)
                        {
                            // separate thread is used to cause, that thread Action 
                            // can be aborted
                            System.Threading.Thread t = new System.Threading.Thread(delegate()
                            {
                                try
                                {
                                    // The cube's grandparent is cast to the destination server
                                    // item that builds and runs the generation action.
                                    l_longAction = ((DestinationServerItem)WizardState.Cube.Parent.Parent).CreateActionExecute(this.WizardState.InitParams.AccessInfo);
                                }
                                catch (System.Threading.ThreadAbortException)
                                {
                                    // Do nothing, Thread abortion requested by user (Cancel)
                                }
                                catch (Exception tex)
                                {
                                    // The exception is kept and shown in the memo instead of being
                                    // thrown on this thread.
                                    l_ex = tex;
                                }
                            });

                            t.Start();
                            // wait till thread is running
                            while (true)
                            {
                                // Polls for a cancel once per second; on a cancel the inner thread
                                // is aborted and the delegate returns.
                                if (f_sender.IsCancelling)
                                {
                                    // abort thread if cancelling requested
                                    t.Abort();
                                    return;
                                }

                                // wait till thread doesn't finish
                                if (t.Join(new TimeSpan(0, 0, 1)))
                                    return;
                            }
                        }, null, true);

                        // On an error only the innermost exception's message is shown, and no
                        // report or download follows.
                        if (l_ex != null)
                        {
                            _memReport.Text = string.Format("Exception occurs while generating local cube.{0}Exception :{0}{1}",
                                    Environment.NewLine, ExceptionUtils.InnermostFind(l_ex).Message);
                            return;
                        }

                        if (l_longAction != null)
                        {
                            foreach (var l_item in l_longAction.Report)
                                l_sb.AppendLine(l_item.Message);

                            _memReport.Text = l_sb.ToString();

                            // An empty local path means the generated cube must be fetched from
                            // LCUrl.
                            if (string.IsNullOrEmpty(l_longAction.LCPath))
                            {
                                try
                                {
                                    m_form = new WorkingForm();
                                    m_form.CanCancel = true;
                                    m_form.ShowOKCancel = true;
                                    m_form.AutoProgress = false;
                                    m_form.Width = 350;

                                    m_form.EventShown += delegate ()
                                    {
                                        Application.DoEvents();
                                    };

                                    m_backWorker = new BackgroundWorkerEx();
                                    m_backWorker.EventDoWork += delegate(BackgroundWorkerEx x,
                                        System.ComponentModel.DoWorkEventArgs y)
                                    {
                                        backWorker_DoWork(x, y);
                                    };

                                    m_backWorker.EventProgressChanged +=
                                        new ProgressChangedEventHandlerEx(_backWorker_ProgressChanged);

                                    // Calls DownloadDecompressNew
                                    m_backWorker.Work(new Uri(l_longAction.LCUrl));

                                    // Blocks until the dialog closes; Cancel aborts the download
                                    // worker and marks the action as failed.
                                    if (m_form.ShowDialog(this, m_backWorker.SyncRoot, true) == DialogResult.Cancel)
                                    {
                                        m_backWorker.Abort();
                                        m_fineAction = false;
                                    }

                                    // Waits for the worker in both cases, so the form isn't
                                    // disposed while the worker is still running.
                                    m_backWorker.Join();
                                }
                                finally
                                {
                                    m_form.Dispose();
                                    // Clearing the field makes any later progress event skip the
                                    // form.
                                    m_form = null;
                                }
                            }
                            else
                            {
                                // A local result is copied straight to the target path,
                                // overwriting any existing file.
                                File.Copy(l_longAction.LCPath, WizardState.LCPath, true);
                                m_fineAction = true;
                            }
                        }
                    }
                    break;

                case LCActionChoise.acValidate:
                    {
                        // Validation runs on the calling thread, with no progress dialog and no
                        // cancel.
                        ValidationAction l_shortAction = ((DestinationServerItem)WizardState.Cube.Parent.Parent).ValidationActionExecute();
                        foreach (var l_item in l_shortAction.Report)
                            l_sb.AppendLine(l_item.Message);

                        _memReport.Text = l_sb.ToString();
                    }
                    break;

                default:
                    break;
            }
        }

        #endregion

        #region MyRegion
        /// <summary>
        /// Wizard page 6; PageNext points to 7, the ID used by StepSaveSchema.
        /// </summary>
        protected override int ID
        {
            get { return 6; }
        }

        protected override string PageDescription
        {
            get { return ResourceUtils.StringGet("Wizards_LCGen_StepReport_PageDescription", this.ResourceAssembly); }
        }

        protected override int PageNext
        {
            get { return 7; }
        }

        protected override string PageTitle
        {
            get { return ResourceUtils.StringGet("Wizards_LCGen_StepReport_PageTitle", this.ResourceAssembly); }
        }
        #endregion
    }
}
