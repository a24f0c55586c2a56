/*
 * Handles each action the tree map designer page receives. The main one is the data update: it
 * prepares the configuration and queues its MDX, retrying while the server is busy. It then runs a
 * ping job and a download job on AbortableThreadPool while the UI thread waits, first under a wait
 * cursor and then behind a cancellable progress dialog. The download job receives
 * TmpFileNameStream, which stays open afterwards so some error reports can attach it as
 * MDDataSet.xml. The job's ThreadResult is sorted by exception kind into log records and messages
 * before the tree is redrawn. IsActual is shared state: ExecutionPrepare clears it, and within
 * this method only a successful draw or an empty configuration sets it again.
 */
namespace LorsaZo.Windows.Forms.ReportDesigner
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing.Imaging;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Runtime.Remoting;
    using System.Text;
    using System.Threading;
    using System.Web.UI;
    using System.Windows.Forms;
    using System.Xml;
    using FrameworkBase.Exceptions;
    using FrameworkBase.Log;
    using FrameworkBase.Utils;
    using FormsFramework.Common.Actions;
    using FormsFramework.Windows.Forms;
    using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
    using OlapFramework;
    using OlapFramework.AdomdClient;
    using OlapFramework.Common.AbortableThreadPools;
    using OlapFramework.Data;
    using OlapFramework.Exceptions;
    using OlapFramework.Olap;
    using OlapFramework.Olap.Metadata;
    using OlapFramework.Olap.MDX;
    using OlapFramework.Utils.Download;
    using LorsaZo.Utils;
    using LorsaZo.Windows.Forms.Formatting;
    using LorsaZo.Log;
    using LorsaZo.Windows.Forms.ReportDesigner.HelpDialog;

    public partial class TreeMapPage : ReportPageBase, IDesignerPage, LorsaZo.Windows.Forms.ReportDesigner.Interface.IUpdatable, IActionListener
    {
        #region Methods

        #region Public

        #region IActionListener Members

        /// <summary>
        /// Dispatches one designer action by its key and returns null on every path, whether the
        /// action ran, was refused or was unknown. aState carries input specific to the action: a
        /// String for "Format", Pair values for "Drilthrough" and ACTION_OLAP_ACTION, and the drill
        /// state for "DrillBy"; the other cases ignore it. ACTION_DATA_AUTO calls back into this
        /// method with ACTION_DATA_UPDATE, so that nested call passes through the same allowance
        /// check.
        /// </summary>
        public override object ActionPerform(object aKey, object aState)
        {
            // Refused actions stop here before any case runs, so a disallowed key has no side
            // effects. The key is switched on as a string, so an allowed key that is not a string,
            // or is null, reaches the default case.
            if (!this.Actions.IsAllowed(aKey))
            {
                return null;
            }

            switch (aKey as string)
            {
                // There are three outcomes. When data may be updated and at least one level item
                // exists, the query is built, queued, downloaded and drawn. When there are no
                // level items, the tree map and its temporary file are cleared. When updates are
                // held back, the current tree is redrawn and UpdateDataResume is called instead.
                case ACTION_DATA_UPDATE:
                    {
                        if (((LorsaZo.Windows.Forms.ReportDesigner.Interface.IUpdatable)this).CanUpdateData)
                        {
                            // With no level items there is nothing to query, so the else branch
                            // below resets the view instead of sending a request.
                            if (this.tmuc_TreeMapData.OdcLevels.ItemControls.Count > 0)
                            {
#region Tracer
                                Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.0", "entered case ACTION_DATA_UPDATE");
#endregion
                                // ConfigurationPrepare is called before Queue, which reads
                                // this.Configuration.XmlDocument. ExecutionPrepare marks the page
                                // as not actual for the whole run.
                                this.ConfigurationPrepare();
                                this.ExecutionPrepare();
                                // The MDX viewer is enabled as soon as a run starts, even if it
                                // later fails or is cancelled; only the no-levels branch disables
                                // it again.
                                this.Actions.Enable(ACTION_DATA_SHOW_MDX, true);
                                // isActual is never changed and stays false. Every failure and
                                // cancel path copies it into IsActual, so only the success branch
                                // marks the page actual.
                                Boolean isActual = false;
                                // The previous run's stream is disposed before the file is
                                // recreated. FileMode.Create truncates the file, so no bytes of an
                                // earlier result remain. FileShare.ReadWrite lets other handles on
                                // TmpFileName, which Queue also receives, read and write the file
                                // while this stream is open.
                                if (this.TmpFileNameStream != null)
                                {
                                    this.TmpFileNameStream.Dispose();
                                }
                                this.TmpFileNameStream = new FileStream(TmpFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                                // requestInfo is passed by ref so Queue can fill ServerBusy,
                                // BusyWaitTime and PingInterval, which the retry loop and the ping
                                // job read.
                                OlapRequestInfo requestInfo = new OlapRequestInfo(RequestKind.rkSimpleOrSecurity);

                                string requestId;
                                try
                                {
                                    Boolean isCancelled = false;
                                    // Queue is called again while the server reports busy. Each
                                    // busy reply shows a WaitForm given BusyWaitTime, and a Cancel
                                    // there ends the loop. For example, two busy replies followed
                                    // by an accepted one queue three times and keep the last
                                    // requestId.
                                    do
                                    {
#region Tracer
                                        Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.1", "Calling MDXExecuter.Instance.Queue");
#endregion 		
                                        requestId = MDXExecuter.Instance.Queue(this.Measures.ConnectionInfo, this.Measures.Database, this.Measures.Cube, this.Configuration.XmlDocument.DocumentElement.OuterXml, this.CalculatedMembersMDXInfo, false, this.ReportVersion.SubSelect, this.TmpFileName, MideLia.ActiveUserID, ref requestInfo);

                                        if (requestInfo.ServerBusy)
                                        {
#region Tracer
                                            Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.2", "Server is busy. Calling using (WaitForm waitForm = new WaitForm())");
#endregion 		
                                            using (WaitForm waitForm = new WaitForm())
                                            {
                                                isCancelled = waitForm.ShowDialog(this, requestInfo.BusyWaitTime) == DialogResult.Cancel;
                                            }
                                        }
                                    } while (requestInfo.ServerBusy && !isCancelled);                                

                                    // A cancelled busy wait skips both background jobs, the
                                    // TestMDX event and the result handling. No ping job was
                                    // started on this path, so there is nothing to cancel.
                                    if (isCancelled)
                                    {
#region Tracer
                                        Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.3", "Queueing request is cancelled because server is busy");
#endregion 		
                                        this.IsActual = isActual;
                                        goto EndOfPage;
                                    }

#region Tracer
                                    Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.4", "Starting thread 'PingExecute'");
#endregion	
                                    // The ping job runs alongside the download under JOB_ID_PING
                                    // at requestInfo.PingInterval. It is cancelled, and its result
                                    // read, in the finally block below once the download job has
                                    // ended.
                                    AbortableThreadPool.QueueUserWorkItem(new WaitCallback(this.PingExecute),
                                        new ReportPageBase.PingParameter(JOB_ID_PING, requestId, requestInfo.PingInterval),
                                        JOB_ID_PING);
                                }
                                catch (ExceptionOlapMDXBase exceptionOlapMDXBase)
                                {
                                    // Queue failures take one of three paths. An inner
                                    // WebException or RemotingException is rethrown to the caller
                                    // wrapped in ExceptionFramework. Any other MDX failure is
                                    // logged, shown to the user and ends the update at EndOfPage.
                                    // On all three paths IsActual is false.
                                    this.IsActual = isActual;
                                    Tracer.WriteError("DesignerPage.ActionPerform.ACTION_DATA_UPDATE.catch.1", exceptionOlapMDXBase);

                                    WebException webExceptionInner = ExceptionUtils.InnerWebExceptionFind(exceptionOlapMDXBase);
                                    if (webExceptionInner != null)
                                    {
#region Tracer
                                        Tracer.WriteError("DesignerPage.ActionPerform.ACTION_DATA_UPDATE.catch.2", exceptionOlapMDXBase);
#endregion 		
                                        throw new ExceptionFramework("Web exception occured during MDXExecuter.Instance.Queue().", exceptionOlapMDXBase);
                                    }

                                    // InnerAnyOfFind searches the exception chain for any listed
                                    // type. Since RemotingException is the only type listed, a
                                    // match can be cast to it.
                                    RemotingException remotingExceptionInner = (RemotingException)ExceptionUtils.InnerAnyOfFind(exceptionOlapMDXBase, new Type[] { typeof(RemotingException) });
                                    if (remotingExceptionInner != null)
                                    {
#region Tracer
                                        Tracer.WriteError("DesignerPage.ActionPerform.ACTION_DATA_UPDATE.catch.3", exceptionOlapMDXBase);
#endregion 		
                                        throw new ExceptionFramework("Remoting exception occured during MDXExecuter.Instance.Queue().", exceptionOlapMDXBase);
                                    }

                                    AlviRen.Instance.Write(new LogRecord(ExceptionPlaceGet("DesignerPage.ACTION_DATA_UPDATE.1"), LogLevel.Error, "MDXExecuter.Queue failed", exceptionOlapMDXBase));
                                    AdvancedMessageBox.Show(this, ResourceUtils.StringGet(ReportPageBase_MSG_ExceptionMDXExecution, this.ResourceAssembly), null,
                                        MessageBoxButtons.OK, MessageBoxIcon.Error, ExceptionUtils.ToStringConditional(exceptionOlapMDXBase));
                                    goto EndOfPage;
                                }

                                // queueCallResult is assigned only in the finally block below, so
                                // on every path that reaches the result checks it holds the
                                // download job's ThreadResult.
                                ThreadResult queueCallResult;
                                // The download job receives this form's cancel event and progress
                                // callback. The outer finally waits on executionFinished, so the
                                // job has ended before the using block disposes the form.
                                using (ExecutingForm executingForm = new ExecutingForm())
                                {
                                    EventHandlerDownloadProgressChanged downloadProgressHandler = new EventHandlerDownloadProgressChanged(executingForm.DownloadCallback);
#region Tracer
                                    Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.5", "Starting thread 'ExecuteRequest'");
#endregion	
                                    // The download job gets the open TmpFileNameStream and the
                                    // requestId returned by the last Queue call. Its ThreadResult
                                    // is collected under JOB_ID_RESULTGET.
                                    AbortableThreadPool.QueueUserWorkItem(this.ExecuteRequest, new ReportPageBase.ExecuteRequestParameter(JOB_ID_RESULTGET,
                                        executingForm.CancelDownloadEvent, downloadProgressHandler, this.TmpFileNameStream, requestId), JOB_ID_RESULTGET);

                                    WaitHandle executionFinished = AbortableThreadPool.ResultWaitHandleGet(JOB_ID_RESULTGET);

                                    WebException webExceptionCancel = null;
                                    try
                                    {
                                        this.Cursor = Cursors.WaitCursor;
#region Tracer
                                        Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.6", "Waiting until 'ExecuteRequest' finishes or until 2 seconds pass");
#endregion 		
                                        // WaitOne returns false on timeout, so isExecuting is true
                                        // only when the job is still running after 2000 ms. Quick
                                        // queries therefore finish under the wait cursor and never
                                        // show the progress dialog.
                                        Boolean isExecuting = !executionFinished.WaitOne(2000, false);
#region Tracer
                                        Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.6.1", "Wait finished");
#endregion 		
                                        this.Cursor = Cursors.Default;

                                        // Only a Cancel result from the modal dialog stops the
                                        // request here, first on the server and then locally. With
                                        // any other result the code goes straight to the finally
                                        // block and waits for the job.
                                        if (isExecuting && executingForm.ShowDialog(this, executionFinished) == DialogResult.Cancel)
                                        {
                                            try
                                            {
#region Tracer
                                                Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.7", "Calling MDXExecuter.Instance.Cancel");
#endregion 		
                                                //When MDXExecuter.Instance.Cancel is called at the same time when MDXExecuter.Instance.State of executed query equals RequestState.Pinged then web exception
                                                //:Unable to connect to the remote server or :It was not possible to connect to the olap data portal. is thrown.
                                                MDXExecuter.Instance.Cancel(requestId);
                                            }
                                            catch (ExceptionOlapMDXBase exceptionCancelled)
                                            {
#region Tracer
                                                // A failed server-side cancel is not rethrown. Its
                                                // inner WebException, if any, is kept and logged
                                                // after the job has ended, in place of any ping
                                                // error.
                                                Tracer.WriteError("DesignerPage.ActionPerform.ACTION_DATA_UPDATE.catch.3", exceptionCancelled);
#endregion 		
                                                WebException webExceptionInner = ExceptionUtils.InnerWebExceptionFind(exceptionCancelled);
                                                webExceptionCancel = webExceptionInner;
                                            }


                                            finally
                                            {
#region Tracer
                                                Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.finally.3", "Cancelling thread JOB_ID_RESULTGET");
#endregion 		
                                                // The local job is cancelled and IsActual cleared
                                                // even when the server-side cancel threw.
                                                AbortableThreadPool.Cancel(JOB_ID_RESULTGET);
                                                this.IsActual = isActual;
                                            }
                                        }
                                    }
                                    finally
                                    {
#region Tracer
                                        Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.8.-1", "Calling finished.WaitOne()");
#endregion 		
                                        // An unbounded wait ensures the download job has ended
                                        // before its result is read and before its ExecutingForm
                                        // is disposed. It also runs when the dialog or the cancel
                                        // code throws, and the exception then propagates after
                                        // this block.
                                        executionFinished.WaitOne();
#region Tracer
                                        Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.8", "Getting result from thread JOB_ID_RESULTGET");
#endregion	
                                        queueCallResult = AbortableThreadPool.ResultGet(JOB_ID_RESULTGET);
#region Tracer
                                        Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.9", "Cancelling thread JOB_ID_PING");
#endregion 		
                                        // The ping job is stopped only after the download has
                                        // ended, so pings continue for the whole download.
                                        AbortableThreadPool.Cancel(JOB_ID_PING);
#region Tracer
                                        Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.10", "Getting result from JOB_ID_PING");
#endregion 		
                                        ReportPageBase.PingResult pingResult = AbortableThreadPool.ResultGet(JOB_ID_PING) as ReportPageBase.PingResult;

                                        // we add ping error only if queue cancel doesn't raise it
                                        Boolean? gettingWebExceptionFromCancel = null;
                                        // gettingWebExceptionFromCancel is set on every path that
                                        // leaves webExceptionCancel non-null: true for a cancel
                                        // error, false for a ping error. Its .Value is read below
                                        // only in that case, so it is never read while null. A
                                        // ping result that is not a PingResult is ignored.
                                        if (!(webExceptionCancel != null))
                                        {
                                            if (pingResult != null)
                                            {
                                                webExceptionCancel = pingResult.ExceptionWeb;
                                                gettingWebExceptionFromCancel = false;
                                            }
                                        }
                                        else
                                        {
                                            gettingWebExceptionFromCancel = true;
                                        }

                                        // Web errors from the cancel or the ping are only logged
                                        // as warnings. They show no message and do not change
                                        // IsActual, and the result checks below still run.
                                        if (webExceptionCancel != null)
                                        {
#region Tracer
                                            Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.11", "The following WebException occured during " + (gettingWebExceptionFromCancel.Value ? "cancel" : "ping"), webExceptionCancel);
#endregion 		
                                            String webExceptionStatus = WebUtils.WebExceptionStatusToString(webExceptionCancel);
                                            String place = gettingWebExceptionFromCancel.Value ? "DesignerPage.ACTION_DATA_UPDATE.Cancel" : "DesignerPage.ACTION_DATA_UPDATE.Ping";
                                            AlviRen.Instance.Write(new LogRecord(ExceptionPlaceGet(place), LogLevel.Warning, "Web exception: " + webExceptionStatus, webExceptionCancel));
                                        }
                                    }
                                }

                                // The TestMDX event is raised on every path that reached the
                                // download, whatever its outcome. The two goto paths above skip
                                // it.
                                this.EventTestMDXPropertyChangedRaise(TestMDXProperty.tmpConfigurationExecuted);

                                // The result checks run in a fixed order and only the first match
                                // is handled: validation, MDDataSet, web, zip and executor errors,
                                // each needing an ExecuteRequestResult; then any other exception
                                // on the ThreadResult; and otherwise success. A result carrying
                                // several exceptions is reported by the first of them only.
                                if (queueCallResult is ReportPageBase.ExecuteRequestResult
                                    && ((ReportPageBase.ExecuteRequestResult)queueCallResult).ExceptionValidation != null)
                                {
                                    ReportPageBase.ExecuteRequestResult executeRequestResult = (ReportPageBase.ExecuteRequestResult)queueCallResult;
#region Tracer
                                    Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.12", "Exception from ExecuteRequest is ExceptionPageValidation", executeRequestResult.ExceptionValidation);
#endregion 		
                                    String page1, page2;

#region problemReporterInfo
                                    String problemReporterMessage = null;
                                    Boolean logAsError = false;
#endregion

                                    page1 = page2 = null;
                                    // vkValidationFailed fills page1 and page2 and is logged as an
                                    // error. vkConnectionLost fills page1 only and is not logged
                                    // as an error. vkOtherErrorResponse fills page1 and is logged
                                    // as an error. Any other kind leaves page1, page2 and the log
                                    // message null.
                                    switch (executeRequestResult.ExceptionValidation.ErrorKind)
                                    {
                                        case PageValidationErrorKind.vkValidationFailed:
#region problemReporterInfo
                                            logAsError = true;
#endregion
                                            page1 = ResourceUtils.StringGet("TreeMapPage_MSG_Validation1", this.ResourceAssembly);
                                            page2 = ResourceUtils.StringGet("TreeMapPage_MSG_Validation2", this.ResourceAssembly);
#region problemReporterInfo
                                            problemReporterMessage = "Page validation failed.";
#endregion
                                            break;
                                        case PageValidationErrorKind.vkConnectionLost:
                                            page1 = ResourceUtils.StringGet("TreeMapPage_MSG_ConnectionLost", this.ResourceAssembly);
#region problemReporterInfo
                                            problemReporterMessage = "Connection is lost.";
#endregion
                                            break;
                                        case PageValidationErrorKind.vkOtherErrorResponse:
#region problemReporterInfo
                                            logAsError = true;
#endregion
                                            page1 = ResourceUtils.StringGet("TreeMapPage_MSG_OtherErrorResponse", this.ResourceAssembly);
#region problemReporterInfo
                                            problemReporterMessage = "Other MDX execution error occured.";
#endregion
                                            break;
                                    }
                                    String innerExceptionMessage = ExceptionUtils.ToStringConditional(executeRequestResult.ExceptionValidation.InnerException);
                                    AlviRen.Instance.Write(new LogRecord(ExceptionPlaceGet("DesignerPage.ACTION_DATA_UPDATE.2"), LogLevel.Warning, problemReporterMessage, LogInformationGet(logAsError, executeRequestResult.ExceptionValidation)));
                                    // An ADOMD error response whose ErrorCode equals
                                    // EXCEPTION_TOKEN_ERROR_CODE gets its own message with extra
                                    // detail instead of the three-part one. Both branches leave
                                    // IsActual false.
                                    if (executeRequestResult.ExceptionValidation.InnerException is AdomdErrorResponseException
                                        && ((AdomdErrorResponseException)executeRequestResult.ExceptionValidation.InnerException).ErrorCode == EXCEPTION_TOKEN_ERROR_CODE)
                                    {
                                        AdvancedMessageBox.Show(this, this.StringGet(ReportPageBase_MSG_ExceptionTokenMDXExecution), null,
                                           MessageBoxButtons.OK, MessageBoxIcon.Error, this.StringGet(ReportPageBase_MSG_ExceptionTokenMDXExecution_MoreInfo));
                                        this.IsActual = false;
                                    }
                                    else
                                    {
                                        // The message shows page1, the inner exception text and
                                        // page2, in that order. page2 is null for every kind
                                        // except vkValidationFailed.
                                        AdvancedMessageBox.Show(this, new String[] {page1, innerExceptionMessage, page2}, null,
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        this.IsActual = isActual;
                                    }


                                }
                                else if (queueCallResult is ReportPageBase.ExecuteRequestResult
                                    && ((ReportPageBase.ExecuteRequestResult)queueCallResult).ExceptionMDDataSetError != null)
                                {
                                    ReportPageBase.ExecuteRequestResult executeRequestResult = (ReportPageBase.ExecuteRequestResult)queueCallResult;
                                    // The log record bundles the server's error text, the full
                                    // page configuration XML and the report information. The user
                                    // sees only the error text.
                                    String errorsText = executeRequestResult.ExceptionMDDataSetError.ErrorsTextGet();
#region Tracer
                                    Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.121", "Exception from ExecuteRequest is ExceptionMDDataSetError:" + errorsText, executeRequestResult.ExceptionMDDataSetError);
#endregion
                                    StringBuilder reportText = new StringBuilder("MDDataSet error" + Environment.NewLine);
                                    reportText.AppendLine("MDDataSet Errors:");
                                    reportText.AppendLine(errorsText);
                                    reportText.AppendLine("PageConfig:");
                                    reportText.AppendLine(this.Configuration.XmlDocument.DocumentElement.OuterXml);
                                    reportText.AppendLine("Report Info:");
                                    reportText.AppendLine(this.LogInformationGet(true, executeRequestResult.ExceptionMDDataSetError));
                                    AlviRen.Instance.Write(new LogRecord(ExceptionPlaceGet("DesignerPage.ACTION_DATA_UPDATE.121"), LogLevel.Warning, "MSAS returned error in MDDataSet", reportText.ToString()));

                                    AdvancedMessageBox.Show(this, new String[] { ResourceUtils.StringGet(ReportPageBase_MSG_ExceptionMDDataSetError, this.ResourceAssembly),
                                        errorsText, null }, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    this.IsActual = isActual;
                                }
                                else if (queueCallResult is ReportPageBase.ExecuteRequestResult
                                    && ((ReportPageBase.ExecuteRequestResult)queueCallResult).ExceptionWeb != null)
                                {
#region Tracer
                                    Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.13", "Exception from ExecuteRequest is WebException", ((ReportPageBase.ExecuteRequestResult)queueCallResult).ExceptionWeb);
#endregion 		
                                    // The web status string is both logged and shown as the detail
                                    // under a shared web error message.
                                    String webExceptionStatus = WebUtils.WebExceptionStatusToString(((ReportPageBase.ExecuteRequestResult)queueCallResult).ExceptionWeb);
                                    AlviRen.Instance.Write(new LogRecord(ExceptionPlaceGet("DesignerPage.ACTION_DATA_UPDATE.3"), LogLevel.Warning, "Web exception: " + webExceptionStatus, ((ReportPageBase.ExecuteRequestResult)queueCallResult).ExceptionWeb));
                                    AdvancedMessageBox.Show(this, WebUtils.WebExceptionErrorMessage, null,
                                        MessageBoxButtons.OK, MessageBoxIcon.Error, webExceptionStatus);
                                    this.IsActual = isActual;
                                }
                                else if (queueCallResult is ReportPageBase.ExecuteRequestResult
                                    && ((ReportPageBase.ExecuteRequestResult)queueCallResult).ExceptionZip != null)
                                {
#region Tracer
                                    Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.14", "Exception from ExecuteRequest is ZipException", ((ReportPageBase.ExecuteRequestResult)queueCallResult).ExceptionZip);
#endregion 		
                                    // The user sees a resource message, with the zip exception's
                                    // own Message as the detail; the log record carries the same
                                    // text and the exception.
                                    String zipExceptionMessage = ResourceUtils.StringGet("TreeMapPage_MSG_ZipDownloadFailed", this.ResourceAssembly);
                                    AlviRen.Instance.Write(new LogRecord(ExceptionPlaceGet("DesignerPage.ACTION_DATA_UPDATE.4"), LogLevel.Warning, "Zip exception: " + ((ReportPageBase.ExecuteRequestResult)queueCallResult).ExceptionZip.Message, ((ReportPageBase.ExecuteRequestResult)queueCallResult).ExceptionZip));
                                    AdvancedMessageBox.Show(this, zipExceptionMessage, null,
                                        MessageBoxButtons.OK, MessageBoxIcon.Error, ((ReportPageBase.ExecuteRequestResult)queueCallResult).ExceptionZip.Message);
                                    this.IsActual = isActual;
                                }
                                else if (queueCallResult is ReportPageBase.ExecuteRequestResult
                                    && ((ReportPageBase.ExecuteRequestResult)queueCallResult).ExceptionExecutor != null)
                                {
#region Tracer
                                    Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.15", "Exception from ExecuteRequest is ExceptionExecutor", ((ReportPageBase.ExecuteRequestResult)queueCallResult).ExceptionExecutor);
#endregion 		
                                    // The executor exception's State is used as a resource key, so
                                    // the text shown comes from the page's resource assembly.
                                    AdvancedMessageBox.Show(this, ResourceUtils.StringGet(((ReportPageBase.ExecuteRequestResult)queueCallResult).ExceptionExecutor.State,
                                        this.ResourceAssembly), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    this.IsActual = isActual;
                                }
                                else if (queueCallResult.Exception != null)
                                {
                                    // Any other exception on the ThreadResult lands here. IsActual
                                    // is cleared first, so even the rethrow below leaves the page
                                    // not actual.
                                    this.IsActual = isActual;
#region Tracer
                                    Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.16", "Exception from ExecuteRequest is unknown", queueCallResult.Exception);
#endregion 								
                                    if (queueCallResult.Exception is ExceptionOlapMDXBase)
                                    {
                                        // MDX failures are logged as errors together with the
                                        // page's log information, and a generic execution message
                                        // is shown.
                                        AlviRen.Instance.Write(new LogRecord(ExceptionPlaceGet("DesignerPage.ACTION_DATA_UPDATE.5"), LogLevel.Error, "MDX execution failed", LogInformationGet(true, queueCallResult.Exception)));
                                        AdvancedMessageBox.Show(this, ResourceUtils.StringGet(ReportPageBase_MSG_ExceptionMDXExecution, this.ResourceAssembly), null,
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    else if (ExceptionUtils.InnerFindFirst(queueCallResult.Exception, typeof(ExceptionInvalidDataset)) != null)
                                    {
                                        // When an ExceptionInvalidDataset appears anywhere in the
                                        // chain, the page configuration and the downloaded result
                                        // are attached to the log record.
                                        ZipAttachments attachments = new ZipAttachments();
                                        attachments.AddFromByteArray("PageConfig.xml", Encoding.UTF8.GetBytes(this.Configuration.XmlDocument.DocumentElement.OuterXml));
                                        // The stream is rewound to 0 so the attachment reads the
                                        // file from its start, wherever the download left the
                                        // position.
                                        this.TmpFileNameStream.Position = 0;
                                        attachments.AddFromStream("MDDataSet.xml",this.TmpFileNameStream);

                                        AlviRen.Instance.Write(new LogRecord(ExceptionPlaceGet("ScatterPage.ACTION_DATA_UPDATE.5"), LogLevel.Error,
                                            "Invalid Dataset returned from server.", LogInformationGet(false, queueCallResult.Exception), null, attachments));
                                        AdvancedMessageBox.Show(this, ResourceUtils.StringGet("TreeMapPage_MSG_ExceptionInvalidDataset",this.ResourceAssembly), null,
                                            MessageBoxButtons.OK, MessageBoxIcon.Error, ExceptionUtils.InnerFindFirst(queueCallResult.Exception, typeof(ExceptionInvalidDataset)).Message);
                                    }
                                    else if (!(queueCallResult.Exception is System.Threading.ThreadAbortException))
                                    {
                                        ExceptionFramework exceptionFramework = new ExceptionFramework(String.Format("Execution error{0}PageConfig:see attachment 'PageConfig.zip'{0}MDDataSet: see attachment 'MDDataSet.zip'", Environment.NewLine), queueCallResult.Exception);
                                        exceptionFramework.ZipAttachments.AddFromByteArray("PageConfig.xml", Encoding.UTF8.GetBytes(this.Configuration.XmlDocument.DocumentElement.OuterXml));
                                        // As in the invalid data set branch, the stream is rewound
                                        // so the attachment holds the whole file.
                                        this.TmpFileNameStream.Position = 0;
                                        exceptionFramework.ZipAttachments.AddFromStream("MDDataSet.xml",this.TmpFileNameStream);

                                        throw exceptionFramework;
                                    }
                                }
                                else
                                {
#region Tracer
                                    Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.17", "Everything successfully executed and result is parsed. Starting to initialize data.");
#endregion 
                                    // An aborted result is neither drawn nor marked actual, but
                                    // the export and print actions below are still enabled.
                                    if (!queueCallResult.IsAborted)
                                    {
                                        // Data is cast to OlapTreeMapTree. A null tree skips
                                        // TreeDataUpdate and leaves IsActual false.
                                        OlapTreeMapTree odcTreeMap = (OlapTreeMapTree)((ReportPageBase.ExecuteRequestResult)queueCallResult).Data;
                                        if (odcTreeMap != null)
                                        {
#region Tracer
                                            Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.18", "Before olapTreeMap.DataInit");
#endregion 									
                                            this.TreeDataUpdate(odcTreeMap);
#region Tracer
                                            Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.19", "_otmTreeMap.DataInit finished");
#endregion 									
                                            this.IsActual = true;
                                        }
                                    }
                                    else
                                    {
#region Tracer
                                        Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.20", "executeRequestResult.IsAborted = true");
#endregion 									
                                    }
                                    // Print is enabled on both the designer's and the page's
                                    // action lists, because the page's Print case forwards to the
                                    // designer.
                                    this.Designer.Actions.Enable("Print", true);
                                    this.Actions.Enable("SaveNRP", true);
                                    this.Actions.Enable("ExportPNG", true);
                                    this.Actions.Enable("Print", true);
                                }
                            // Reached by falling through from the result handling and by both goto
                            // jumps. GC.Collect runs on each of these paths, but not when an
                            // exception leaves the method.
                            EndOfPage:
                                GC.Collect();
#region Tracer
                                Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.21", "GC.Collect() was called");
#endregion
                            }
                            else
                            {
                                // With no level items, the temp stream is closed and dropped and
                                // the tree map is reset with null data. The color range is widened
                                // to the full double range, and the page counts as actual because
                                // there is nothing to fetch. The data-dependent actions are
                                // disabled to match.
                                if (this.TmpFileNameStream != null)
                                {
                                    this.TmpFileNameStream.Dispose();
                                    this.TmpFileNameStream = null;
                                }
                                this.olapTreeMap.DataInit(null, (GradientKindClass)null, null, null, null, null, null, null, 0, null, null, true);
                                this.tmpuc_TreeMapParameters.ColorMeasureMin = double.MinValue;
                                this.tmpuc_TreeMapParameters.ColorMeasureMax = double.MaxValue;
                                this.IsActual = true;
                                this.Designer.Actions.Enable("Print", false);
                                this.Actions.Enable(ACTION_DATA_SHOW_MDX, false);
                                this.Actions.Enable("SaveNRP", false);
                                this.Actions.Enable("ExportPNG", false);
                                this.Actions.Enable("Print", false);
                                // In TestMDX mode the MDX and XML editors are also emptied, so
                                // they show no query left over from an earlier run.
                                if (MideLia.TestMDX)
                                {
                                    this.mdxEditor.Text = String.Empty;
                                    this.xmlEditorDesign.Clear();
                                }
                            }
                        }
                        else
                        {
                            // While data updates are held back, the existing tree is redrawn
                            // through TreeDataUpdate without a query. UpdateDataResume is called
                            // whether or not a tree existed.
                            if (this.olapTreeMap.Tree != null)
                            {
                                this.TreeDataUpdate(this.olapTreeMap.Tree);
                            }
                            ((LorsaZo.Windows.Forms.ReportDesigner.Interface.IUpdatable)this).UpdateDataResume();
                        }
                        break;
                    }
                //----------
                case ACTION_DATA_AUTO:
                    {
                        // The auto flag mirrors the action's Selected state. Turning it on while
                        // the data is stale runs a full update at once through this method;
                        // turning it off only stores the flag.
                        this.IsAutoUpdate = this.Actions[ACTION_DATA_AUTO].Selected;
                        if (this.IsAutoUpdate && !this.IsActual)
                        {
                            ((IActionListener)this).ActionPerform(ACTION_DATA_UPDATE, null);
                        }
                        break;
                    }
                case ACTION_TREEMAP_EMPTY_ITEMS_HIDE:
                    {
                        // Hiding empty items is treated as a configuration change with a null
                        // sender, so it follows whatever path OnEventChangedConfiguration takes
                        // for other edits.
                        this.OnEventChangedConfiguration(null, EventArgs.Empty);
                        break;
                    }

                //----------
                case ACTION_VIEV_ALL_HIDE:
                    {
                        // Layout is suspended so the three visibility changes and
                        // AvailabilityUpdate are laid out in one pass.
                        this.SuspendLayout();
                        try
                        {
                            // Hiding leaves panelData as it is; only the three inner areas are
                            // hidden. AvailabilityUpdate runs while layout is still suspended.
                            this.atp_TreeMapData.PageVisible = this.advancedGroupControl.Visible = this.panelTreeMap.Visible = false;
                            this.AvailabilityUpdate();
                        }
                        finally
                        {
                            this.ResumeLayout();
                        }
                        break;
                    }

                //----------
                case ACTION_VIEV_ALL_SHOW:
                    {
                        try
                        {
                            // Unlike the hide case, showing also makes panelData visible, as Items
                            // and Parameters do, before it shows the three areas.
                            this.SuspendLayout();
                            this.panelData.Visible = true;
                            this.atp_TreeMapData.PageVisible = this.panelTreeMap.Visible = this.advancedGroupControl.Visible = true;
                            this.AvailabilityUpdate();
                        }
                        finally
                        {
                            this.ResumeLayout();
                        }
                        break;
                    }



                //----------
                case "Items":
                    {
                        // Items and Parameters first force panelData visible, then set their own
                        // area from the action's Selected state, so toggling either one never
                        // hides panelData.
                        this.panelData.Visible = true;
                        this.advancedGroupControl.Visible = this.Actions[aKey].Selected;
                        this.AvailabilityUpdate();
                        break;
                    }

                //----------
                case "Parameters":
                    {
                        this.panelData.Visible = true;
                        this.panelTreeMap.Visible = this.Actions[aKey].Selected;
                        this.AvailabilityUpdate();
                        break;
                    }

                //----------
                case "RowsColumns":
                    {
                        // RowsColumns toggles only the data tab page and leaves panelData as it
                        // is.
                        this.atp_TreeMapData.PageVisible = this.Actions[aKey].Selected;
                        this.AvailabilityUpdate();
                        break;
                    }

                //----------
                case "Highlight":
                    {
                        // The highlight view opens with the page's highlightViewOnly setting.
                        this.tmpuc_TreeMapParameters.HighlightShow(this.highlightViewOnly);
                        break;
                    }

                //----------
                case "Format":
                    {
                        // aState is cast to String and passed to the formatting form along with
                        // the measures and the current rules. A state that is not a String throws
                        // InvalidCastException here.
                        using (FormattingForm form = new FormattingForm(this.Measures, this.olapTreeMap.MeasuresFormatRules, (String)aState, true))
                        {
                            if (form.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                            {
                                // The new rules replace the old ones only on OK, and ForceRedraw
                                // repaints with them. UpdateDone(false) runs after the dialog
                                // whatever its result.
                                this.olapTreeMap.MeasuresFormatRules = form.DataFormatRulesGet();
                                this.olapTreeMap.ForceRedraw();
                            }
                        }

                        ((LorsaZo.Windows.Forms.ReportDesigner.Interface.IUpdatable)this).UpdateDone(false);
                        break;
                    }

                case "SaveNRP":
                    {
                        this.Designer.ExportToNRP(false);
                        break;
                    }

                case "ExportPNG":
                    {
                        // Export is skipped entirely while TrialEnd is true, with no dialog or
                        // message.
                        if (!this.olapTreeMap.TrialEnd)
                        {
                            using (SaveFileDialog dlg = new SaveFileDialog())
                            {
                                dlg.DefaultExt = "png";
                                // The default name joins the designer and page titles and passes
                                // the result through FileNameEncode; for example, titles Sales and
                                // Map give "Sales - Map.png" before encoding.
                                dlg.FileName = StringUtils.FileNameEncode(String.Format("{0} - {1}.png", this.Designer.Text, this.Text));
                                dlg.Filter = ExportUtils.FilterPNG;
                                dlg.OverwritePrompt = true;
                                if (dlg.ShowDialog(this) == DialogResult.OK)
                                {
                                    Cursor oldCursor = Cursor.Current;
                                    try
                                    {
                                        // DoEvents lets pending window messages be processed
                                        // before the export runs on this thread.
                                        Application.DoEvents();
                                        Cursor.Current = Cursors.WaitCursor;
                                        this.olapTreeMap.ExportToImage(dlg.FileName, ImageFormat.Png);
                                        // The cursor is restored before the open prompt, and again
                                        // in the catch, so it comes back whether the export or the
                                        // file launch throws.
                                        Cursor.Current = oldCursor;
                                        if (System.Windows.Forms.DialogResult.Yes == AdvancedMessageBox.Show(this, ExportUtils.QuestionOpen,
                                            null, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                                        {
                                            // Process.Start given a file path opens it with the
                                            // shell's default program for that file type.
                                            System.Diagnostics.Process.Start(dlg.FileName);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failure of the export, the prompt or the launch is
                                        // shown with its message and is not rethrown.
                                        Cursor.Current = oldCursor;
                                        AdvancedMessageBox.Show(
                                            this,
                                            String.Format(ExportUtils.ErrorExport, ex.Message),
                                            null,
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Error
                                        );
                                    }
                                }
                            }
                        }
                        break;
                    }

                // Printing is delegated to the designer's own ActionPerform, where the designer's
                // own allowance check applies.
                case "Print":
                    {
                        ((IActionListener)this.Designer).ActionPerform("Print", null);
                        break;
                    }

                case "DrillBy":
                    {
                        // A false from DrillByBegin ends the action before DrillByEnd runs;
                        // otherwise DrillByEnd receives the same state and false.
                        if (!this.DrillByBegin(aState))
                        {
                            break;
                        }
                        this.DrillByEnd(aState, false);
                        break;
                    }

                case "Drilthrough":
                    {
                        // aState must be a Pair of a tree node and a String; any other shape makes
                        // these casts throw.
                        Pair drillThroughState = (Pair)aState;
                        this.OnDrillthrough((OlapTreeMapTree)drillThroughState.First, (String)drillThroughState.Second);
                        break;
                    }

                case ACTION_OLAP_ACTION:
                    {
                        // aState is a Pair whose Second holds the OLAP action object and a String.
                        // Only the action object is unpacked, and the whole state is passed on
                        // alongside it.
                        Pair olapActionState = (Pair)aState;
                        Pair<OlapActionObjectBase, String> olapAction = (Pair<OlapActionObjectBase, String>)olapActionState.Second;
                        this.OlapActionPerform(olapAction.First, aState);
                        break;
                    }


                //----------
                case ACTION_DATA_SHOW_MDX:
                    {
                        // The MDX viewer is modal and its dialog result is ignored.
                        using (ShowMDXForm form = new ShowMDXForm(this.MDXInformationGet()))
                        {
                            form.ShowDialog(this);
                        }
                        break;
                    }

                // Unknown keys do nothing and fall through to the shared return of null.
                default:
                    break;
            }

            return null;
        }
        #endregion


        #endregion

        #region Private

        /// <summary>The page counts as not actual while its query runs; grouping on the levels stays off until data arrives.</summary>
        private void ExecutionPrepare()
        {
            // In ActionPerform, only the success branch and the no-levels branch set IsActual back
            // to true. Every failure, cancel and abort path leaves it false.
            this.IsActual = false;
        }

        #endregion

        #endregion
    }
}
