/*
 * Dispatches the designer page's menu and toolbar actions by string key: refreshing data from the
 * OLAP server, showing and hiding panels, zoom, formatting, exports, the chart view mode,
 * highlight rules and the grid interaction modes. A data refresh queues the page configuration
 * with MDXExecuter and runs a ping job and a download job on AbortableThreadPool. It waits on the
 * download's handle while a modal progress form offers cancel, then turns each kind of failure
 * into a log record and a message box, or loads the parsed grid into ovChart. The cases share the
 * ChangeState triple that feeds the status bar, the temporary result stream, the IsActual flag and
 * the enabled state of the export actions, so the last refresh decides which exports can run.
 * DataGridParamsChange keeps the chart argument and the status bar counts in step after rows and
 * columns are swapped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Diagnostics;
using System.Net;
using System.Runtime.Remoting;
using System.Text;
using System.Threading;
using System.Web.UI; // For Pair class
using DevExpress.XtraBars;
using FrameworkBase.Exceptions;
using FrameworkBase.Log;
using FrameworkBase.Utils;
using FormsFramework.Common.Actions;
using FormsFramework.Windows.Forms;
using OlapFramework;
using OlapFramework.AdomdClient;
using OlapFramework.Common.AbortableThreadPools;
using OlapFramework.Data;
using OlapFramework.Exceptions;
using OlapFramework.Olap;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.Metadata;
using OlapFramework.Utils.Download;
using OlapFormsFramework.Common;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using OlapFormsFramework.Windows.Forms.Grid.Charting;
using ICSharpCode.SharpZipLib.Zip;
using LorsaZo.Business.Settings;
using LorsaZo.Log;
using LorsaZo.Utils;
using LorsaZo.Windows.Forms.Formatting;
using LorsaZo.Windows.Forms.ReportDesigner.Interface;
using LorsaZo.Windows.Forms.ReportDesigner.HelpDialog;

namespace LorsaZo.Windows.Forms.ReportDesigner
{
	/// <summary>
	/// Class realizing page for building olap report.
	/// </summary>
	public partial class DesignerPage: ReportPageBase
	{
		/// <summary>
		/// Runs the action named by aKey, with aState as its optional argument, and always returns
		/// null. Keys that the Actions list does not allow are ignored, and keys matched by no case
		/// do nothing. Some cases cast aState without checking it, so each caller must pass the
		/// type its case expects.
		/// </summary>
		public override object ActionPerform(object aKey, object aState)
		{
			// Disallowed keys return before the cast to string, so a non-string key reaches the
			// cast only if Actions allowed it.
			if (!Actions.IsAllowed(aKey))
				return null;

            // aKey must be a string here; any other type makes this cast throw
            // InvalidCastException.
            string tmp = (string)aKey;
            switch (tmp)
            {
                    // Which data to show
                case ACTION_DATA_UPDATE:
					// The whole refresh runs under a lock on the page, so two refresh requests on
					// this page run one after the other rather than overlapping.
					lock (this)
					{
						// When the page cannot update data, the branch at the end only redraws the
						// current data and resumes updating, with no server request.
						if (((IUpdatable)this).CanUpdateData)
						{
							// A request is sent only if at least one item sits in rows, columns or
							// grcRows, which holds the measure controls, as the Excel 2007 export
							// below shows. Otherwise the page shows an empty grid.
							if (rcData.Rows.Items.Count > 0 || rcData.Columns.Items.Count > 0 || grcRows.Items.Count > 0)
							{
								Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.0", "entered case ACTION_DATA_UPDATE");
								Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.0.1", "get time");
								// The configuration must be prepared before its XML is read for
								// the queue call and for the error attachments below.
								ConfigurationPrepare();
								Actions.Enable(ACTION_DATA_SHOW_MDX, true);
								Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.0.2", "get time");
								// actualState stays false throughout, so every failure path below
								// marks the page as not up to date.
								bool actualState = false;
								// Keeps the grid shown before this refresh so that it can be
								// cleared at the end, once ovChart holds a different one.
								OlapDataGrid lastData = ovChart.LastData;
								Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.0.3", "get time");
								// The previous result stream is disposed before its file is opened
								// again. FileMode.Create then truncates the file, so no bytes from
								// an older result remain.
								if (TmpFileNameStream != null)
									TmpFileNameStream.Dispose();
								Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.0.4", "get time");
								// FileShare.ReadWrite lets the download job and the error
								// attachments below use the same file while this stream stays
								// open.
								TmpFileNameStream = new FileStream(TmpFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
								Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.0.5", "get time");
								OlapRequestInfo requestInfo = new OlapRequestInfo(RequestKind.rkComplex);
								Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.0.6", "get time");
								string requestID = null;
								bool queued = false;
								try
								{
									bool cancelled = false;
									// Queues the request again for as long as the server reports
									// busy, each time showing a wait dialog for BusyWaitTime. Only
									// a Cancel result from that dialog ends the loop early.
									do
									{
										Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.1", "Calling MDXExecuter.Instance.Queue");
										requestID = MDXExecuter.Instance.Queue(Measures.ConnectionInfo, Measures.Database, Measures.Cube,
											Configuration.XmlDocument.DocumentElement.OuterXml, CalculatedMembersMDXInfo, IsChildrenCount(),
											ReportVersion.SubSelect, TmpFileName, MideLia.ActiveUserID, ref requestInfo);
										if (requestInfo.ServerBusy)
										{
											Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.2", "Server is busy. Calling using (WaitForm waitForm = new WaitForm())");
											using (WaitForm waitForm = new WaitForm())
											{
												cancelled = waitForm.ShowDialog(this, requestInfo.BusyWaitTime) == DialogResult.Cancel;
											}
										}
									}
									while (requestInfo.ServerBusy && !cancelled);

									// A cancelled queue leaves queued false, so no download starts
									// and the page only becomes not up to date.
									if (cancelled)
									{
										Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.3", "Queueing request is cancelled because server is busy");
										IsActual = actualState;
									}
									else
									{
										Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.4", "Starting thread 'PingExecute'");
										// The ping job starts only after a successful queue, using
										// the returned request ID and the server's PingInterval.
										// Its result is read after the download finishes.
										AbortableThreadPool.QueueUserWorkItem(new WaitCallback(PingExecute), new PingParameter(JOB_ID_PING, requestID, requestInfo.PingInterval), JOB_ID_PING);
										queued = true;
									}
								}
								catch (ExceptionOlapMDXBase ex)
								{
									// A failed queue marks the page as not up to date before the
									// error is sorted.
									IsActual = actualState;
									Tracer.WriteError("DesignerPage.ActionPerform.ACTION_DATA_UPDATE.catch.1", ex);
									// A WebException or RemotingException anywhere in the inner
									// chain is rethrown wrapped in ExceptionFramework, leaving
									// this method. Any other queue failure is logged and shown
									// here, and the method then finishes normally.
									WebException queueWebException = ExceptionUtils.InnerWebExceptionFind(ex);
									if (queueWebException != null)
									{
										Tracer.WriteError("DesignerPage.ActionPerform.ACTION_DATA_UPDATE.catch.2", ex);
										throw new ExceptionFramework("Web exception occured during MDXExecuter.Instance.Queue().", ex);
									}
									RemotingException remotingException = (RemotingException)ExceptionUtils.InnerAnyOfFind(ex, new Type[] { typeof(RemotingException) });
									if (remotingException != null)
									{
										Tracer.WriteError("DesignerPage.ActionPerform.ACTION_DATA_UPDATE.catch.3", ex);
										throw new ExceptionFramework("Remoting exception occured during MDXExecuter.Instance.Queue().", ex);
									}
									AlviRen.Instance.Write(new LogRecord(ExceptionPlaceGet("DesignerPage.ACTION_DATA_UPDATE.1"), LogLevel.Error, "MDXExecuter.Queue failed", ex));
									AdvancedMessageBox.Show(this, ResourceUtils.StringGet(ReportPageBase_MSG_ExceptionMDXExecution, ResourceAssembly),
										null, MessageBoxButtons.OK, MessageBoxIcon.Error, ExceptionUtils.ToStringConditional(ex));
								}

								// Everything in this block depends on a request ID from a queue
								// call that succeeded.
								if (queued)
								{
									ThreadResult result = null;
									// The progress form supplies the cancel event and the progress
									// callback to the download job, so it has to exist before that
									// job is queued.
									using (ExecutingForm executingForm = new ExecutingForm())
									{
										EventHandlerDownloadProgressChanged progressHandler = new EventHandlerDownloadProgressChanged(executingForm.DownloadCallback);
										Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.5", "Starting thread 'ExecuteRequest'");
										AbortableThreadPool.QueueUserWorkItem(new WaitCallback(ExecuteRequest),
											new ExecuteRequestParameter(JOB_ID_RESULTGET, executingForm.CancelDownloadEvent, progressHandler, TmpFileNameStream, requestID), JOB_ID_RESULTGET);
										// finished is signalled when the download job ends,
										// whether it completes, fails or is cancelled.
										WaitHandle finished = AbortableThreadPool.ResultWaitHandleGet(JOB_ID_RESULTGET);
										WebException webException = null;
										try
										{
											Cursor = Cursors.WaitCursor;
											Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.6", "Waiting until 'ExecuteRequest' finishes or until 2 seconds pass");
											// Short requests finish inside the 2000 ms wait, and
											// the progress dialog is never shown. Otherwise the
											// dialog is shown until finished is signalled or the
											// user cancels.
											bool timedOut = !finished.WaitOne(2000, false);
											Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.6.1", "Wait finished");
											Cursor = Cursors.Default;
											if (timedOut && executingForm.ShowDialog(this, finished) == DialogResult.Cancel)
											{
												// On cancel, the server request is cancelled first
												// and the local job second. The finally block makes
												// sure the job is cancelled and the page marked
												// stale even when the server cancel throws.
												try
												{
													try
													{
														Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.7", "Calling MDXExecuter.Instance.Cancel");
														MDXExecuter.Instance.Cancel(requestID);
													}
													catch (ExceptionOlapMDXBase cancelException)
													{
														Tracer.WriteError("DesignerPage.ActionPerform.ACTION_DATA_UPDATE.catch.3", cancelException);
														// A web failure while cancelling is kept and logged
														// after the wait below, not shown to the user.
														webException = ExceptionUtils.InnerWebExceptionFind(cancelException);
													}
												}
												finally
												{
													Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.finally.3", "Cancelling thread JOB_ID_RESULTGET");
													AbortableThreadPool.Cancel(JOB_ID_RESULTGET);
													IsActual = actualState;
												}
											}
										}
										finally
										{
											Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.8.-1", "Calling finished.WaitOne()");
											// Blocks without a timeout until the download job has
											// ended, even after a cancel, so its result can be
											// read safely.
											finished.WaitOne();
											Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.8", "Getting result from thread JOB_ID_RESULTGET");
											result = AbortableThreadPool.ResultGet(JOB_ID_RESULTGET);
											Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.9", "Cancelling thread JOB_ID_PING");
											// The ping job has no more work once the download
											// ended, so it is cancelled before its result is read.
											AbortableThreadPool.Cancel(JOB_ID_PING);
											Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.10", "Getting result from JOB_ID_PING");
											PingResult pingResult = AbortableThreadPool.ResultGet(JOB_ID_PING) as PingResult;
											// duringCancel records where the logged WebException
											// came from. It stays null only when there is no
											// exception, and in that case .Value is never read.
											bool? duringCancel = null;
											// A web error raised during cancel takes precedence.
											// The ping job's error is used only when the cancel
											// produced none.
											if (webException == null)
											{
												if (pingResult != null)
												{
													webException = pingResult.ExceptionWeb;
													duringCancel = false;
												}
											}
											else
												duringCancel = true;

											if (webException != null)
											{
												Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.11",
													"The following WebException occured during " + (duringCancel.Value ? "cancel" : "ping"), webException);
												string webStatus = WebUtils.WebExceptionStatusToString(webException);
												string logPlace = duringCancel.Value ? "DesignerPage.ACTION_DATA_UPDATE.Cancel" : "DesignerPage.ACTION_DATA_UPDATE.Ping";
												AlviRen.Instance.Write(new LogRecord(ExceptionPlaceGet(logPlace), LogLevel.Warning, "Web exception: " + webStatus, webException));
											}
										}
									}

									// The test MDX listeners are told a configuration ran and
									// every cached row, column, filter and measure list is
									// cleared, whatever the outcome. Later reads then rebuild them
									// from the new request.
									EventTestMDXPropertyChangedRaise(TestMDXProperty.tmpConfigurationExecuted);
									_cachedColumnsInfo = null;
									_cachedRowsInfo = null;
									_cachedFilterInfo = null;
									_cachedMeasuresInfo = null;
									_cachedColumnsMembers = null;
									_cachedRowsMembers = null;

									// The result is checked in a fixed order: validation,
									// MDDataSet error, web, zip, executor, other exception,
									// success. Only the first branch that matches runs.
									ExecuteRequestResult executeResult = result as ExecuteRequestResult;
									if (executeResult != null && executeResult.ExceptionValidation != null)
									{
										Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.12", "Exception from ExecuteRequest is ExceptionPageValidation", executeResult.ExceptionValidation);
										string validationMessage = null;
										string validationDetails = null;
										bool showDetails = false;
										string logMessage = null;
										// Only three error kinds are handled. Any other kind
										// leaves the message, details and log text null.
										switch (executeResult.ExceptionValidation.ErrorKind)
										{
											case PageValidationErrorKind.vkValidationFailed:
												showDetails = true;
												validationMessage = ResourceUtils.StringGet("DesignerPage_MSG_Validation1", ResourceAssembly);
												validationDetails = ResourceUtils.StringGet("DesignerPage_MSG_Validation2", ResourceAssembly);
												logMessage = "Page validation failed.";
												break;
											case PageValidationErrorKind.vkConnectionLost:
												validationMessage = ResourceUtils.StringGet("DesignerPage_MSG_ConnectionLost", ResourceAssembly);
												logMessage = "Connection is lost.";
												break;
											case PageValidationErrorKind.vkOtherErrorResponse:
												showDetails = true;
												validationMessage = ResourceUtils.StringGet("DesignerPage_MSG_OtherErrorResponse", ResourceAssembly);
												logMessage = "Other MDX execution error occured.";
												break;
										}
										string innerText = ExceptionUtils.ToStringConditional(executeResult.ExceptionValidation.InnerException);
										AlviRen.Instance.Write(new LogRecord(ExceptionPlaceGet("DesignerPage.ACTION_DATA_UPDATE.2"), LogLevel.Info, logMessage,
											LogInformationGet(showDetails, executeResult.ExceptionValidation)));
										AdomdErrorResponseException responseException = executeResult.ExceptionValidation.InnerException as AdomdErrorResponseException;
										// Two server error codes get their own messages and set
										// IsActual to false directly. Every other validation
										// failure shows the message, inner text and details
										// gathered above.
										if (responseException != null && responseException.ErrorCode == -1056899072)
										{
											AdvancedMessageBox.Show(this, StringGet("DesignerPage_MSG_ExceptionFilterMDXExecution"), null, MessageBoxButtons.OK, MessageBoxIcon.Error,
												StringGet("DesignerPage_MSG_ExceptionFilterMDXExecution_MoreInfo"));
											IsActual = false;
										}
										else if (responseException != null && responseException.ErrorCode == EXCEPTION_TOKEN_ERROR_CODE)
										{
											AdvancedMessageBox.Show(this, StringGet(ReportPageBase_MSG_ExceptionTokenMDXExecution), null, MessageBoxButtons.OK, MessageBoxIcon.Error,
												StringGet(ReportPageBase_MSG_ExceptionTokenMDXExecution_MoreInfo));
											IsActual = false;
										}
										else
										{
											AdvancedMessageBox.Show(this, new string[] { validationMessage, innerText, validationDetails }, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
											IsActual = actualState;
										}
									}
									else if (executeResult != null && executeResult.ExceptionMDDataSetError != null)
									{
										string errorsText = executeResult.ExceptionMDDataSetError.ErrorsTextGet();
										Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.121",
											"Exception from ExecuteRequest is ExceptionMDDataSetError:" + errorsText, executeResult.ExceptionMDDataSetError);
										// The log record carries the server's error text, the full
										// page configuration XML and the report information, while
										// the user sees only the short message and the error text.
										StringBuilder details = new StringBuilder("MDDataSet error" + Environment.NewLine);
										details.AppendLine("MDDataSet Errors:");
										details.AppendLine(errorsText);
										details.AppendLine("PageConfig:");
										details.AppendLine(Configuration.XmlDocument.DocumentElement.OuterXml);
										details.AppendLine("Report Info:");
										details.AppendLine(LogInformationGet(true, executeResult.ExceptionMDDataSetError));
										AlviRen.Instance.Write(new LogRecord(ExceptionPlaceGet("DesignerPage.ACTION_DATA_UPDATE.121"), LogLevel.Warning,
											"MSAS returned error in MDDataSet", details.ToString()));
										AdvancedMessageBox.Show(this, new string[] { ResourceUtils.StringGet(ReportPageBase_MSG_ExceptionMDDataSetError, ResourceAssembly), errorsText, null },
											null, MessageBoxButtons.OK, MessageBoxIcon.Error);
										IsActual = actualState;
									}
									else if (executeResult != null && executeResult.ExceptionWeb != null)
									{
										WebException webError = executeResult.ExceptionWeb;
										Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.13", "Exception from ExecuteRequest is WebException", webError);
										string webErrorStatus = WebUtils.WebExceptionStatusToString(webError);
										AlviRen.Instance.Write(new LogRecord(ExceptionPlaceGet("DesignerPage.ACTION_DATA_UPDATE.3"), LogLevel.Warning, "Web exception: " + webErrorStatus, webError));
										AdvancedMessageBox.Show(this, WebUtils.WebExceptionErrorMessage, null, MessageBoxButtons.OK, MessageBoxIcon.Error, webErrorStatus);
										IsActual = actualState;
									}
									else if (executeResult != null && executeResult.ExceptionZip != null)
									{
										ZipException zipException = executeResult.ExceptionZip;
										Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.14", "Exception from ExecuteRequest is ZipException", zipException);
										string zipMessage = ResourceUtils.StringGet("DesignerPage_MSG_ZipDownloadFailed", ResourceAssembly);
										AlviRen.Instance.Write(new LogRecord(ExceptionPlaceGet("DesignerPage.ACTION_DATA_UPDATE.4"), LogLevel.Warning, "Zip exception: " + zipException.Message, zipException));
										AdvancedMessageBox.Show(this, zipMessage, null, MessageBoxButtons.OK, MessageBoxIcon.Error, zipException.Message);
										IsActual = actualState;
									}
									else if (executeResult != null && executeResult.ExceptionExecutor != null)
									{
										ExceptionOlapDataPortalExecutor executorException = executeResult.ExceptionExecutor;
										Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.15", "Exception from ExecuteRequest is ExceptionExecutor", executorException);
										AdvancedMessageBox.Show(this, ResourceUtils.StringGet(executorException.State, ResourceAssembly), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
										IsActual = actualState;
									}
									else if (result.Exception != null)
									{
										IsActual = actualState;
										Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.16", "Exception from ExecuteRequest is unknown", result.Exception);
										Exception innerException;
										// A plain MDX failure is logged with report information
										// and shown with a generic message and no details.
										if (result.Exception is ExceptionOlapMDXBase)
										{
											AlviRen.Instance.Write(new LogRecord(ExceptionPlaceGet("DesignerPage.ACTION_DATA_UPDATE.5"), LogLevel.Error, "MDX execution failed",
												LogInformationGet(true, result.Exception)));
											AdvancedMessageBox.Show(this, ResourceUtils.StringGet(ReportPageBase_MSG_ExceptionMDXExecution, ResourceAssembly), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
										}
										else if (ExceptionUtils.InnerFindFirst(result.Exception, typeof(ExceptionDuplicateInDataset)) != null)
										{
											AlviRen.Instance.Write(new LogRecord(ExceptionPlaceGet("DesignerPage.ACTION_DATA_UPDATE.5"), LogLevel.Error, "Duplicate element in Dataset.",
												LogInformationGet(true, result.Exception)));
											AdvancedMessageBox.Show(this, ResourceUtils.StringGet("DesignerPage_MSG_ExceptionDuplicateInDataset", ResourceAssembly), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
										}
										else if ((innerException = ExceptionUtils.InnerFindFirst(result.Exception, typeof(ExceptionInvalidDataset))) != null)
										{
											ZipAttachments attachments = new ZipAttachments();
											attachments.AddFromByteArray("PageConfig.xml", Encoding.UTF8.GetBytes(Configuration.XmlDocument.DocumentElement.OuterXml));
											// The result stream is rewound so that the attachment
											// holds the whole downloaded dataset, not what remains
											// after the last read position.
											TmpFileNameStream.Position = 0L;
											attachments.AddFromStream("MDDataSet.xml", TmpFileNameStream);
											AlviRen.Instance.Write(new LogRecord(ExceptionPlaceGet("DesignerPage.ACTION_DATA_UPDATE.5"), LogLevel.Error, "Invalid Dataset returned from server.",
												LogInformationGet(false, result.Exception), (ApplicationUserInfo)null, attachments));
											AdvancedMessageBox.Show(this, ResourceUtils.StringGet("DesignerPage_MSG_ExceptionInvalidDataset", ResourceAssembly), null, MessageBoxButtons.OK, MessageBoxIcon.Error,
												innerException.Message);
										}
										else if ((innerException = ExceptionUtils.InnerFindFirst(result.Exception, typeof(ExceptionASReturnedErrorsInMDDataSet))) != null)
										{
											ZipAttachments attachments = new ZipAttachments();
											attachments.AddFromByteArray("PageConfig.xml", Encoding.UTF8.GetBytes(Configuration.XmlDocument.DocumentElement.OuterXml));
											TmpFileNameStream.Position = 0L;
											attachments.AddFromStream("MDDataSet.xml", TmpFileNameStream);
											string errorMessage = innerException.Message + Environment.NewLine + Environment.NewLine + ((ExceptionASReturnedErrorsInMDDataSet)innerException).ErrorsTextGet();
											// This record uses the place text as given, without
											// ExceptionPlaceGet, and attaches the inner exception
											// rather than the zip files.
											AlviRen.Instance.Write(new LogRecord("DesignerPage.ACTION_DATA_UPDATE.5", LogLevel.Error, errorMessage, innerException));
											AdvancedMessageBox.Show(this, ResourceUtils.StringGet("AdomdErrorResponseException_ErrorOccured", ResourceAssembly), null, MessageBoxButtons.OK, MessageBoxIcon.Error,
												errorMessage);
										}
										else if (!(result.Exception is ThreadAbortException))
										{
											ExceptionFramework frameworkException = new ExceptionFramework(string.Format("Execution error{0}PageConfig:see attachment 'PageConfig.zip'{0}MDDataSet: see attachment 'MDDataSet.zip'",
												Environment.NewLine), result.Exception);
											frameworkException.ZipAttachments.AddFromByteArray("PageConfig.xml", Encoding.UTF8.GetBytes(Configuration.XmlDocument.DocumentElement.OuterXml));
											TmpFileNameStream.Position = 0L;
											frameworkException.ZipAttachments.AddFromStream("MDDataSet.xml", TmpFileNameStream);
											throw frameworkException;
										}
									}
									else
									{
										Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.17", "Everything successfully executed and result is parsed. Starting to initialize data.");
										// An aborted job leaves the grid as it was, but the export
										// and print actions below are still enabled.
										if (!result.IsAborted)
										{
											OlapDataGrid data = (OlapDataGrid)((ExecuteRequestResult)result).Data;
											// A null grid leaves IsActual unchanged, so the page
											// is marked current only when real data was loaded.
											if (data != null)
											{
												// The assignments inside the argument list update
												// ChangeState before the call. First holds
												// "chart view not selected", and the other two hold
												// the grid row and column counts.
												StatusBarChangedRaise(ChangeState.First = !Actions["Chart"].Selected, ChangeState.Second = data.Grid.RowsCount,
													ChangeState.Third = data.Grid.ColumnsCount);
												Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.18", "Before ovChart.DataInit");
												ovChart.DataInit(data, DataGridResult, Measures, Actions["TotalColumns"].Selected, Actions["TotalRows"].Selected, false);
												// Collapse and expand limits apply only when the
												// user's allowed actions include advanced
												// navigation. The limits from sorting are set first
												// and those from multiple selection second.
												if ((MideLia.AllowedActions & DesignerAction.daAdvancedNavigation) == DesignerAction.daAdvancedNavigation)
												{
													ovChart.CanCollapseExpandSet(SortingHierarchiesCheck(srSorting.Columns.ItemControls), SortingHierarchiesCheck(srSorting.Rows.ItemControls));
													ovChart.CanCollapseExpandSet(MultipleSelectionHierarchiesGet(rcData.Columns.ItemControls), MultipleSelectionHierarchiesGet(rcData.Rows.ItemControls));
												}
												Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.19", "_ovGrid.DataInit finished");
												IsActual = true;
											}
										}
										else
											Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.20", "executeRequestResult.IsAborted = true");

										// Exports and printing become available after any refresh
										// that reaches this branch. The empty-grid branch below
										// disables them again.
										Designer.Actions.Enable("Print", true);
										Actions.Enable("ExportToExcel", true);
										Actions.Enable("ExportToExcel2007", true);
										Actions.Enable("ExportToODS", true);
										Actions.Enable("ExportToPDF", true);
										Actions.Enable("ExportToRTF", true);
										Actions.Enable("Print", true);
										ovChart.Panel.ActionsGrid.Enable("Print", true);
									}
								}

								// The previous grid's data is cleared only when ovChart now holds
								// a different grid object, so a grid that is still shown is never
								// emptied.
								if (lastData != null && !object.ReferenceEquals(lastData, ovChart.LastData))
									lastData.Grid.Clear();
								// A full collection runs after every refresh that had something to
								// request, so memory held by the old grid is reclaimed right away.
								GC.Collect();
								Tracer.Write(TraceLevel.Info, "DesignerPage.ActionPerform.ACTION_DATA_UPDATE.label.21", "GC.Collect() was called");
							}
							else
							{
								// The status bar counts are reset only when rows and columns are
								// both empty. With only measures placed, the earlier counts stay.
								if (rcData.Rows.Items.Count == 0 && rcData.Columns.Items.Count == 0)
									StatusBarChangedRaise(ChangeState.First = !Actions["Chart"].Selected, ChangeState.Second = 0, ChangeState.Third = 0);
								// No result file is needed for an empty grid, so the stream is
								// released and set to null.
								if (TmpFileNameStream != null)
								{
									TmpFileNameStream.Dispose();
									TmpFileNameStream = null;
								}
								OlapDataTree topTree = new OlapDataTree("Top");
								OlapDataTree leftTree = new OlapDataTree("Left");
								// Shows an empty grid made from two empty header trees, with no
								// data source, so the view clears without a server call.
								ovChart.DataInit(new OlapDataGrid(new OlapDataArray(leftTree, topTree), topTree, leftTree, false, false), null, Measures,
									Actions["TotalColumns"].Selected, Actions["TotalRows"].Selected, false);
								if ((MideLia.AllowedActions & DesignerAction.daAdvancedNavigation) == DesignerAction.daAdvancedNavigation)
								{
									ovChart.CanCollapseExpandSet(SortingHierarchiesCheck(srSorting.Columns.ItemControls), SortingHierarchiesCheck(srSorting.Rows.ItemControls));
									ovChart.CanCollapseExpandSet(MultipleSelectionHierarchiesGet(rcData.Columns.ItemControls), MultipleSelectionHierarchiesGet(rcData.Rows.ItemControls));
								}
								// An empty layout counts as current, yet the MDX view, export and
								// print actions are disabled because there is nothing to show.
								IsActual = true;
								Designer.Actions.Enable("Print", false);
								Actions.Enable(ACTION_DATA_SHOW_MDX, false);
								Actions.Enable("ExportToExcel", false);
								Actions.Enable("ExportToExcel2007", false);
								Actions.Enable("ExportToODS", false);
								Actions.Enable("ExportToPDF", false);
								Actions.Enable("ExportToRTF", false);
								Actions.Enable("Print", false);
								ovChart.Panel.ActionsGrid.Enable("Print", false);
								// In MDX test mode the filter XML editor and the MDX editor are
								// cleared too, so they do not show text from an earlier query.
								if (MideLia.TestMDX)
								{
									XmlEditorFilter.Text = string.Empty;
									MdxEditor.Clear();
								}
							}
						}
						else
						{
							ovChart.DataRefresh();
							((IUpdatable)this).UpdateDataResume();
						}
					}
					break;
				case ACTION_DATA_AUTO:
					// Auto update takes the new state of its toggle. Turning it on while the data
					// is stale starts a refresh at once through the same ActionPerform entry
					// point.
					IsAutoUpdate = Actions[ACTION_DATA_AUTO].Selected;
					if (IsAutoUpdate && !IsActual)
						((IActionListener)this).ActionPerform(ACTION_DATA_UPDATE, null);
					break;
				case "RowColumnsSwap":
					// The auto update flag is saved before the swaps and put back after them, so
					// the swaps cannot leave it changed.
					bool autoUpdateMode = IsAutoUpdate;
					// The data layout, the filter layout and the sorting layout each swap rows
					// with columns, so all three stay consistent.
					SwapWithAllChilds(rcData.Rows, rcData.Columns);
					SwapWithAllChilds(flAnalisys.Rows, flAnalisys.Columns);
					SwapWithAllChilds(srSorting.Rows, srSorting.Columns);
					DataGridParamsChange(DataGridParamsChangeKind.RowsColumnsSwap);
					IsAutoUpdate = autoUpdateMode;
					// Raising the configuration-changed event after the swap lets the page react
					// to the new layout.
					OnEventChangedConfiguration(null, EventArgs.Empty);
					break;
				case "EmptyColumnsHide":
				case "EmptyRowsHide":
					OnEventChangedConfiguration(null, EventArgs.Empty);
					break;
                case ACTION_VIEV_ALL_HIDE:
					// Layout is suspended while many panels change visibility and resumed in
					// finally, so an exception cannot leave layout suspended.
					SuspendLayout();
					try
					{
				        // The chained assignment hides the three tab pages and both panels in one
				        // statement, with false passed along the chain.
				        grpAnalisys.PageVisible = grpSorting.PageVisible = grpData.PageVisible = grcDMCPanel.Visible = grcTop.Visible = false;
                        // Hides the chart properties panel and clears the ChartProperties toggle
                        // with that same false value.
                        Actions.Selected("ChartProperties", grcGridProperties.Visible = false);
						PanelsVisibilityUpdate();
					}
					finally
					{
						ResumeLayout();
					}
					break;
				case ACTION_VIEV_ALL_SHOW:
					SuspendLayout();
					try
					{
						// Panels become visible only for users who may change the report
						// structure. For anyone else the same assignments hide them.
						_pnlSelectionParametersProperties.Visible = CanChangeStructure; // If user has a rights to change structure.
                        grpAnalisys.PageVisible = grpSorting.PageVisible = grpData.PageVisible = grcDMCPanel.Visible = grcTop.Visible = CanChangeStructure;
                        // The chart properties panel is shown only when a chart is visible, in
                        // chart mode or in table-and-chart mode.
                        grcGridProperties.Visible = CanChangeStructure && (Actions["Chart"].Selected || Actions["TableAndChart"].Selected);
						Actions.Selected("ChartProperties", CanChangeStructure);
						PanelsVisibilityUpdate();
					}
					finally
					{
						ResumeLayout();
					}
					break;
					// Which panels to show
				case "Items":
					// Unlike the other panel toggles, the items panel follows its toggle alone and
					// does not check CanChangeStructure.
					_pnlSelectionParametersProperties.Visible = CanChangeStructure; // If user has a rights to change structure.
					grcTop.Visible = Actions[aKey].Selected;
					PanelsVisibilityUpdate();
					break;
				case "Parameters":
					_pnlSelectionParametersProperties.Visible = CanChangeStructure; // If user has a rights to change structure.
					// Each panel toggle below shows its panel only when the user may change
					// structure and the toggle is selected, then updates panel layout.
					grcDMCPanel.Visible = CanChangeStructure && Actions[aKey].Selected;
					PanelsVisibilityUpdate();
					break;
				case "ChartProperties":
					_pnlSelectionParametersProperties.Visible = CanChangeStructure; // If user has a rights to change structure.
					grcGridProperties.Visible = CanChangeStructure && Actions[aKey].Selected;
					PanelsVisibilityUpdate();
					break;
				case "RowsColumns":
					grpData.PageVisible = CanChangeStructure && Actions[aKey].Selected;
					PanelsVisibilityUpdate();
					break;
				case "Filter":
					grpAnalisys.PageVisible = CanChangeStructure && Actions[aKey].Selected;
					PanelsVisibilityUpdate();
					break;
				case "Sorting":
					grpSorting.PageVisible = CanChangeStructure && Actions[aKey].Selected;
					PanelsVisibilityUpdate();
					break;
				case "Scale":
					// aState is the scale text, such as "125%". It is trimmed of trailing percent
					// signs and parsed, and a non-string or empty value fails the parse.
					string caption = aState as string;
					if (!string.IsNullOrEmpty(caption))
						caption = caption.TrimEnd('%');
                    int captionValue;
					// Only values from 50 to 400 change the panel scale. "125%" sets the scale to
					// 125. "30%" or "500%" only reset the menu text to "50%" or "400%", and text
					// that is not a number resets it to "100%".
					if (!int.TryParse(caption, out captionValue))
						MnuViewPercentage.EditValue = "100%";	   // Set already canged scale to control.
					else if (captionValue < 50)
						MnuViewPercentage.EditValue = "50%";	   // Set already canged scale to control.
					else if (captionValue > 400)
						MnuViewPercentage.EditValue = "400%";	   // Set already canged scale to control.
					else
					{
						ovChart.Panel.Scale = captionValue;
					}
					((DesignerPageOptions)ReportPage.Options).Scale = ovChart.Panel.Scale;
					EventOptionsChangedRaise();												// Raise event 
					break;
				case "Formatting":
					// The form starts from the current data, row and column rules. aState is
					// passed when it is a Pair and null otherwise.
					using (FormattingForm formatForm = new FormattingForm(Measures, Dimensions,
						ovChart.Panel.DataFormatRules, ovChart.Panel.RowFormatRules, ovChart.Panel.ColumnFormatRules,
						aState as Pair))
					{
						if (formatForm.ShowDialog(this) == DialogResult.OK)  // Show form for editing.
						{
							// The data rules are assigned to the chart's measure rules and to the
							// panel, so both use the same object.
							ovChart.Chart.MeasuresFormatRules = ovChart.Panel.DataFormatRules = formatForm.DataFormatRulesGet();
							ovChart.Panel.RowFormatRules = formatForm.RowFormatRulesGet();
							ovChart.Panel.ColumnFormatRules = formatForm.ColumnFormatRulesGet();

							// Redraw(true) is used here, unlike the highlight cases, which pass
							// false so that column sizes are not updated. The chart is refreshed
							// only when the chart flag is part of the view mode.
							ovChart.Panel.Redraw(true);
							if ((ovChart.VisualizationMode & OlapVisualizationMode.ovmChart) == OlapVisualizationMode.ovmChart)
								ovChart.Chart.DataUpdate();
						}
					}
					((IUpdatable)this).UpdateDone(false);
					break;
				case "ExportToExcel":
					// The .xls export refuses grids wider than 256 columns or taller than 65536
					// rows, and shows the actual counts in the message.
					if (ovChart.Panel.ColumnsCount > 256 || ovChart.Panel.RowsCount > 65536)
						AdvancedMessageBox.Show(this, string.Format(ExportUtils.ErrorExcel, ovChart.Panel.ColumnsCount, ovChart.Panel.RowsCount),
							null, MessageBoxButtons.OK, MessageBoxIcon.Error);
					else
					{
						using (SaveFileDialog saveFileDialog = new SaveFileDialog())
						{
							saveFileDialog.DefaultExt = "xls";
							// The suggested name joins the designer text and the page text, for
							// example "Sales - Q1.xls", encoded by FileNameEncode.
							saveFileDialog.FileName = StringUtils.FileNameEncode(string.Format("{0} - {1}.xls", Designer.Text, Text));
							saveFileDialog.Filter = ExportUtils.FilterExcel;
							saveFileDialog.OverwritePrompt = true;
							if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
							{
								try
								{
									Stream tmpXML;

									// The stream is disposed in finally, so the file is closed
									// before the user is asked to open it, and also when the
									// export throws.
									tmpXML = new FileStream(saveFileDialog.FileName, FileMode.Create, FileAccess.Write, FileShare.Write);
									try
									{
                                        ExportUtils.DataGridToExcelExport(tmpXML, ovChart.ExportDataGet(), (String)Tag, Text, MideLia.ActiveUserName, MideLia.ReplaceSpaceWithNBSP);
									}
									finally
									{
										if (tmpXML != null)
											tmpXML.Dispose();
									}
									// On Yes, Process.Start opens the saved file with the program
									// the shell associates with its extension.
									if (AdvancedMessageBox.Show(this, ExportUtils.QuestionOpen, null, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
										Process.Start(saveFileDialog.FileName);
								}
								catch (Exception exp)
								{
                                    AdvancedMessageBox.Show(this, string.Format(ExportUtils.ErrorExport, exp.Message),
                                        null, MessageBoxButtons.OK, MessageBoxIcon.Error);
								}
							}
						}
					}
					break;
				case "ExportToExcel2007":
					// The .xlsx export allows up to 16384 columns and 1048576 rows.
					if (ovChart.Panel.ColumnsCount > 16384 || ovChart.Panel.RowsCount > 1048576)
						AdvancedMessageBox.Show(this, string.Format(ExportUtils.ErrorExcel2007, ovChart.Panel.ColumnsCount, ovChart.Panel.RowsCount),
							null, MessageBoxButtons.OK, MessageBoxIcon.Error);
					else
					{
						using (SaveFileDialog saveFileDialog = new SaveFileDialog())
						{
							saveFileDialog.DefaultExt = "xlsx";
							saveFileDialog.FileName = StringUtils.FileNameEncode(string.Format("{0} - {1}.xlsx",
								Designer.Text, Text));
							saveFileDialog.Filter = ExportUtils.FilterExcel2007;
							saveFileDialog.OverwritePrompt = true;
							if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
							{
								try
								{
									// The export runs through ThreadExecute, with the file name as
									// the worker argument. The question after it is asked once
									// this call returns.
									ThreadExecute(delegate(BackgroundWorkerEx e, DoWorkEventArgs ea )
									{
										string fileName = (string)ea.Argument;

										// Generate the dictionary
										Dictionary<string, OlapMeasureObjectBase> measures = new Dictionary<string, OlapMeasureObjectBase>();
                                        // Builds a lookup of the placed measures by ID for the
                                        // exporter. A repeated measure ID makes Dictionary.Add
                                        // throw.
                                        foreach (MeasuresDragableControl measItem in this.grcRows.ItemControls)
										{
											OlapMeasureObjectBase measureObj = (OlapMeasureObjectBase)measItem.Item;
											measures.Add(measureObj.ID, measureObj);
										}

										// Generate hierarchy captions instance
										ExportHierarchyCaptions hierarchyCaptions = null;
										hierarchyCaptions = new ExportHierarchyCaptions();
                                        // The hierarchy captions are taken from grcColumns for the
                                        // context and from the data layout for columns and rows.
                                        // The final flag is true only for the context.
                                        ColumnNamesFill(hierarchyCaptions.Context, grcColumns.ItemControls, true);
                                        ColumnNamesFill(hierarchyCaptions.Columns, rcData.Columns.ItemControls, false);
                                        ColumnNamesFill(hierarchyCaptions.Rows, rcData.Rows.ItemControls, false);

										// Add an additional information
										if (MeasureToModify != null)
											hierarchyCaptions.Context.Add(StringGet("DesignerPage_PageDescription_Measures"), MeasureToModify.Caption);

										// Export data
										using (OpenXmlExcelExporter exporter = new OpenXmlExcelExporter(fileName, 
											ovChart.ExportDataGet(), (String)Tag, Text, MideLia.ActiveUserName, measures, hierarchyCaptions))
										{
											exporter.Export();
										}
									},
									saveFileDialog.FileName, false);

									if (AdvancedMessageBox.Show(this, ExportUtils.QuestionOpen, null,
										MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
										Process.Start(saveFileDialog.FileName);
								}
								catch (Exception exp)
								{
									// The 'first' exception must be user-friendly one
									AdvancedMessageBox.Show(this, string.Format(ExportUtils.ErrorExport,
										ExceptionUtils.InnermostFind(exp).Message), 
											null, MessageBoxButtons.OK, MessageBoxIcon.Error);
								    LogRecord logRecord = new LogRecord("DesignerPage.DataExportToOpenXml", LogLevel.Error,
										   string.Format(ExportUtils.ErrorExport, ExceptionUtils.InnermostFind(exp).Message), 
											exp);
                                    AlviRen.Instance.Write(logRecord);
								}
							}
						}
					}
					break;
				case "ExportToODS":
					// ODS export uses the same 256-column and 65536-row bounds as the .xls export.
					if (ovChart.Panel.ColumnsCount > 256 || ovChart.Panel.RowsCount > 65536)
						AdvancedMessageBox.Show(this, string.Format(ExportUtils.ErrorODS, ovChart.Panel.ColumnsCount, ovChart.Panel.RowsCount),
							null, MessageBoxButtons.OK, MessageBoxIcon.Error);
					else
					{
						using (SaveFileDialog saveFileDialog = new SaveFileDialog())
						{
							saveFileDialog.DefaultExt = "ods";
							saveFileDialog.FileName = StringUtils.FileNameEncode(string.Format("{0} - {1}.ods", Designer.Text, Text));
							saveFileDialog.Filter = ExportUtils.FilterODS;
							saveFileDialog.OverwritePrompt = true;
							if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
							{
								try
								{
									// Here the exporter takes the file name and opens the file
									// itself, so no stream is created in this method.
									ExportUtils.DataGridToODSExport(saveFileDialog.FileName, ovChart.ExportDataGet(), (String)Tag, Text, MideLia.ActiveUserName);
									if (AdvancedMessageBox.Show(this, ExportUtils.QuestionOpen, null, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
										Process.Start(saveFileDialog.FileName);
								}
								catch (Exception exp)
								{
                                    AdvancedMessageBox.Show(this, string.Format(ExportUtils.ErrorExport, exp.Message),
                                        null, MessageBoxButtons.OK, MessageBoxIcon.Error);
								}
							}
						}
					}
					break;
				case "ExportToPDF":
					// PDF and RTF need the panel's client size at scale 1, so the check and the
					// export do not depend on the current zoom.
					int clientWidth = ovChart.Panel.ClientWidthGet(1f);
					int clientHeight = ovChart.Panel.ClientHeightGet(1f);
					// The final flag is false here and true in the RTF case, and the same flag is
					// passed to the export call.
					if (!ExportUtils.CanExportToPDFRTF(clientWidth, clientHeight, false))
						AdvancedMessageBox.Show(this, ExportUtils.ErrorPDF, 
                            null, MessageBoxButtons.OK, MessageBoxIcon.Error);
					else
					{
						using (SaveFileDialog saveFileDialog = new SaveFileDialog())
						{
							saveFileDialog.DefaultExt = "pdf";
							saveFileDialog.FileName = StringUtils.FileNameEncode(string.Format("{0} - {1}.pdf", Designer.Text, Text));
							saveFileDialog.Filter = ExportUtils.FilterPDF;
							saveFileDialog.OverwritePrompt = true;
							if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
							{
								try
								{
									Stream tmpXML = new FileStream(saveFileDialog.FileName, FileMode.Create, FileAccess.Write, FileShare.Write);
									try
									{
										ExportUtils.DataGridToPDFRTFExport(tmpXML, ovChart.ExportDataGet(), clientWidth, clientHeight, (String)Tag, Text, MideLia.ActiveUserName, false);
									}
									finally
									{
										if (tmpXML != null)
											tmpXML.Dispose();
									}
									if (AdvancedMessageBox.Show(this, ExportUtils.QuestionOpen, null, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
										Process.Start(saveFileDialog.FileName);
								}
								catch (Exception exp)
								{
                                    AdvancedMessageBox.Show(this, string.Format(ExportUtils.ErrorExport, exp.Message), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
								}
							}
						}
					}
					break;
				case "ExportToRTF":
					int clientWidth2 = ovChart.Panel.ClientWidthGet(1f);
					int clientHeight2 = ovChart.Panel.ClientHeightGet(1f);
					if (!ExportUtils.CanExportToPDFRTF(clientWidth2, clientHeight2, true))
						AdvancedMessageBox.Show(this, ExportUtils.ErrorRTF, 
                            null, MessageBoxButtons.OK, MessageBoxIcon.Error);
					else
					{
						using (SaveFileDialog saveFileDialog = new SaveFileDialog())
						{
							// The RTF export is saved with a .doc extension and default.
							saveFileDialog.DefaultExt = "doc";
							saveFileDialog.FileName = StringUtils.FileNameEncode(string.Format("{0} - {1}.doc", Designer.Text, Text));
							saveFileDialog.Filter = ExportUtils.FilterRTF;
							saveFileDialog.OverwritePrompt = true;
							if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
							{
								try
								{
									Stream tmpXML = new FileStream(saveFileDialog.FileName, FileMode.Create, FileAccess.Write, FileShare.Write);
									try
									{
										ExportUtils.DataGridToPDFRTFExport(tmpXML, ovChart.ExportDataGet(), clientWidth2, clientHeight2, (String)Tag, Text, MideLia.ActiveUserName, true);
									}
									finally
									{
										if (tmpXML != null)
											tmpXML.Dispose();
									}
									if (AdvancedMessageBox.Show(this, ExportUtils.QuestionOpen, null, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
										Process.Start(saveFileDialog.FileName);
								}
								catch (Exception exp)
								{
                                    AdvancedMessageBox.Show(this, string.Format(ExportUtils.ErrorExport, exp.Message), 
                                        null, MessageBoxButtons.OK, MessageBoxIcon.Error);
								}
							}
						}
					}
					break;
				case "Print":
					((IActionListener)Designer).ActionPerform("Print", DesignerPagePrintChooseForm.DesignerPagePrintObject.dppoTable); // Execute print action 
					break;
				case "DrillBy":
					// The drill ends only when DrillByBegin returns true, using the same aState.
					// The false passed to DrillByEnd is given for every drill from here.
					if (DrillByBegin(aState))
						DrillByEnd(aState, false);
					break;
				case "Drilthrough":
					// aState must be a ToolTipItem, or the cast throws.
					DrillthroughShow((ToolTipItem)aState);
					break;
				case ACTION_OLAP_ACTION:
					// aState must be a Pair whose Second is the OLAP action. The whole pair is
					// still passed on as the state.
					Pair statePair2 = (Pair)aState;
					OlapActionPerform((OlapActionObjectBase)statePair2.Second, aState);
					break;
				case "Chart":
					// Each of the three view buttons sets the ribbon's mode value and the status
					// bar's first flag. First is false only for chart-only mode, and the counts
					// are kept.
					MnuViewModifyRibbon.EditValue = OlapVisualizationMode.ovmChart;
					StatusBarChangedRaise(ChangeState.First = false, ChangeState.Second, ChangeState.Third);
					break;
				case "Table":
					MnuViewModifyRibbon.EditValue = OlapVisualizationMode.ovmPanel;
					StatusBarChangedRaise(ChangeState.First = true, ChangeState.Second, ChangeState.Third);
					break;
				case "TableAndChart":
					MnuViewModifyRibbon.EditValue = OlapVisualizationMode.ovmPanelAndChart;
					StatusBarChangedRaise(ChangeState.First = true, ChangeState.Second, ChangeState.Third);
					break;
				case "ViewMode":
					// aState must be an OlapVisualizationMode. The old mode is read before it
					// changes so that the chart can be refreshed below when leaving table-only
					// mode.
					OlapVisualizationMode newVizualizationMode = (OlapVisualizationMode)aState;
					OlapVisualizationMode oldVizualizationMode = ovChart.VisualizationMode;

					// The zoom menu is hidden in chart-only mode, and the table swap toolbar links
					// start a group only in that mode.
					MnuViewPercentage.Visibility = (newVizualizationMode == OlapVisualizationMode.ovmChart) ? BarItemVisibility.Never : BarItemVisibility.Always;
					foreach (BarItemLink link in MnuToolbarTableSwap.Links)
						link.BeginGroup = (newVizualizationMode == OlapVisualizationMode.ovmChart);

					// Change visualization
					ovChart.VisualizationMode = newVizualizationMode;
					_pnlSelectionParametersProperties.Visible = true;
					// chartMode is true for every mode with the chart flag, table-and-chart as
					// well as chart. The properties panel also needs its toggle selected.
					bool chartMode = (newVizualizationMode & OlapVisualizationMode.ovmChart) != 0;
					grcGridProperties.Visible = chartMode && Actions["ChartProperties"].Selected; 
					Actions.Enable("ChartProperties", chartMode);
					// Each view button is disabled and selected when its mode is the current one,
					// and enabled and cleared otherwise, so the active mode cannot be chosen
					// again.
					Actions["Chart"].Selected = !(Actions["Chart"].Enabled = !(newVizualizationMode == OlapVisualizationMode.ovmChart));
					Actions["Table"].Selected = !(Actions["Table"].Enabled = !(newVizualizationMode == OlapVisualizationMode.ovmPanel));
					Actions["TableAndChart"].Selected = !(Actions["TableAndChart"].Enabled = !(newVizualizationMode == OlapVisualizationMode.ovmPanelAndChart));
					PanelsVisibleUpdate();
					ToolbarButtonsVisibilityChange(newVizualizationMode);
					Actions.Visible("Search", !(newVizualizationMode == OlapVisualizationMode.ovmChart)); // Neither visible nor accessible in chart
					Actions.Visible("DragMode", !(newVizualizationMode == OlapVisualizationMode.ovmChart)); // Neither visible nor accessible in chart
					Actions.Visible("SelectionMode", !(newVizualizationMode == OlapVisualizationMode.ovmChart)); // Neither visible nor accessible in chart
					// Write mode also needs the write-back right from MideLia.
					Actions.Visible("WriteMode", MideLia.WriteBackAllowed && !(newVizualizationMode == OlapVisualizationMode.ovmChart)); // Neither visible nor accessible in chart
					// The auto update button is visible only when write mode is both visible and
					// selected.
					Actions.Visible("WriteModeAutoUpdate", Actions["WriteMode"].Visible && Actions["WriteMode"].Selected); // Neither visible nor accessible in chart

					if (newVizualizationMode == OlapVisualizationMode.ovmPanelAndChart)
					{
						// The split needed to show all column items is the item count times 21
						// plus 22. Three items give 3 * 21 + 22 = 85.
						int newColumnsRowsSplitPosition = this.grcColumns.ItemControls.Count * 21 + 22;
						// The splitter moves only when the top panel is shorter than that value.
						// The new position is the properties panel height minus the grid
						// properties and parameter panel heights, minus the needed height and the
						// splitter's own height.
						if (this.grcTop.Size.Height < newColumnsRowsSplitPosition)
						{
							int properiesHeight = this._pnlSelectionParametersProperties.Size.Height - (this.grcGridProperties.Size.Height + this.grcDMCPanel.Size.Height);
							this.splTopSplitter.SplitPosition = properiesHeight - (newColumnsRowsSplitPosition + this.splTopSplitter.Size.Height);
						}
					}

					if (oldVizualizationMode == OlapVisualizationMode.ovmPanel)
					{
						// Leaving table-only mode runs ChartWisdom and then refreshes the chart
						// when the new mode shows it.
						ChartWisdom();
						if ((ovChart.VisualizationMode & OlapVisualizationMode.ovmChart) == OlapVisualizationMode.ovmChart)
							ovChart.Chart.DataUpdate();
					}

					((IUpdatable)this).UpdateDone(false);

					// The status bar flag follows the Chart button's new selection, so it is false
					// only in chart-only mode.
					StatusBarChangedRaise(ChangeState.First = !Actions["Chart"].Selected, ChangeState.Second, ChangeState.Third);
					break;
				case "ChartExportPNG":
					// Returns at once, with no dialog, when the chart's TrialEnd flag is set.
					if (ovChart.Chart.TrialEnd)
						return null;
					using (SaveFileDialog saveFileDialog = new SaveFileDialog())
					{
						saveFileDialog.DefaultExt = "png";
						saveFileDialog.FileName = StringUtils.FileNameEncode(string.Format("{0} - {1}.png", Designer.Text, Text));
						saveFileDialog.Filter = ExportUtils.FilterPNG;
						saveFileDialog.OverwritePrompt = true;
						if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
						{
							Cursor cur = Cursor.Current;
							try
							{
								// Pending UI events are processed after the dialog closes and
								// before the wait cursor is set. The previous cursor is restored
								// on success and in the catch.
								Application.DoEvents();
								Cursor.Current = Cursors.WaitCursor;
								ovChart.Chart.ExportToImage(saveFileDialog.FileName, ImageFormat.Png);
								Cursor.Current = cur;
								if (AdvancedMessageBox.Show(this, ExportUtils.QuestionOpen, null, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
									Process.Start(saveFileDialog.FileName);
							}
							catch (Exception exp)
							{
								Cursor.Current = cur;
								AdvancedMessageBox.Show(this, string.Format(ExportUtils.ErrorExport, exp.Message),
                                    null, MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
					}
					break;
				case "ChartPrint":
					((IActionListener)Designer).ActionPerform("Print", DesignerPagePrintChooseForm.DesignerPagePrintObject.dppoChart); // Execute print action 
					break;
				case ACTION_DATA_SHOW_MDX:
					using (ShowMDXForm mdxForm = new ShowMDXForm(MDXInformationGet()))
					{
						mdxForm.ShowDialog(this);
					}
					break;
					// Quick highlight rule
				case "QuickHighlight":
					// aState must be a Pair: First is the data item of the measure, Second is a
					// one-character gradient code from "0" to "9" or "A" to "E".
					Pair quickHighlightInfo = (Pair)aState;
					OlapDataItem measureInfo = (OlapDataItem)quickHighlightInfo.First;
					// Existing highlights for this measure are removed first, so the measure ends
					// up with only the new quick rule.
					HighlightRemove(measureInfo);
					HighlightRuleClass rule = new HighlightRuleClass();
					rule.Name = StringGet("DesignerPage_QuickHighlight_Name", measureInfo.MeasureCaption);
					rule.IsHighlight = false;
					rule.MeasureID = measureInfo.MeasureID;
					// The rule applies to exactly one measure, the one that was clicked.
					rule.Measures = new List<string>(new string[1] { measureInfo.MeasureID });
					string gradientInfo = (string)quickHighlightInfo.Second;
					// Codes "0" to "4" give one-color gradients, "5" to "9" two-color gradients
					// with a begin and an end value, and "A" to "E" rainbows of 2 to 6 colors. Any
					// other code leaves the gradient's defaults.
					switch (gradientInfo)
					{
						case "0":
							rule.GradientKind.GradientType = GradientType.gtOneColor;
							rule.GradientKind.ColorEnd = 0;
							break;
						case "1":
							rule.GradientKind.GradientType = GradientType.gtOneColor;
							rule.GradientKind.ColorEnd = 42;
							break;
						case "2":
							rule.GradientKind.GradientType = GradientType.gtOneColor;
							rule.GradientKind.ColorEnd = 85;
							break;
						case "3":
							rule.GradientKind.GradientType = GradientType.gtOneColor;
							rule.GradientKind.ColorEnd = 127;
							break;
						case "4":
							rule.GradientKind.GradientType = GradientType.gtOneColor;
							rule.GradientKind.ColorEnd = 170;
							break;
						case "5":
							rule.GradientKind.GradientType = GradientType.gtTwoColors;
							rule.GradientKind.ColorBegin = 0;
							rule.GradientKind.ColorEnd = 85;
							break;
						case "6":
							rule.GradientKind.GradientType = GradientType.gtTwoColors;
							rule.GradientKind.ColorBegin = 85;
							rule.GradientKind.ColorEnd = 0;
							break;
						case "7":
							rule.GradientKind.GradientType = GradientType.gtTwoColors;
							rule.GradientKind.ColorBegin = 42;
							rule.GradientKind.ColorEnd = 170;
							break;
						case "8":
							rule.GradientKind.GradientType = GradientType.gtTwoColors;
							rule.GradientKind.ColorBegin = 170;
							rule.GradientKind.ColorEnd = 42;
							break;
						case "9":
							rule.GradientKind.GradientType = GradientType.gtTwoColors;
							rule.GradientKind.ColorBegin = 127;
							rule.GradientKind.ColorEnd = 0;
							break;
						case "A":
							rule.GradientKind.GradientType = GradientType.gtRainbow;
							rule.GradientKind.RainbowColorsCount = 2;
							break;
						case "B":
							rule.GradientKind.GradientType = GradientType.gtRainbow;
							rule.GradientKind.RainbowColorsCount = 3;
							break;
						case "C":
							rule.GradientKind.GradientType = GradientType.gtRainbow;
							rule.GradientKind.RainbowColorsCount = 4;
							break;
						case "D":
							rule.GradientKind.GradientType = GradientType.gtRainbow;
							rule.GradientKind.RainbowColorsCount = 5;
							break;
						case "E":
							rule.GradientKind.GradientType = GradientType.gtRainbow;
							rule.GradientKind.RainbowColorsCount = 6;
							break;
					}
					// Inserting at index 0 places the new rule first in the panel's rule list.
					ovChart.Panel.HighlightRules.Insert(0, rule);
					ovChart.Panel.Redraw(false); // Do not update column sizes...
					((IUpdatable)this).UpdateDone(false);
					break;
					// Add highlight
				case "HighlightAdd":
					HighlightRulesClick((OlapDataItem)aState);
					break;
					// Remove highlight
				case "HighlightRemove":
					OlapDataItem measureInfo3 = (OlapDataItem)aState;
					IList highlightRules = ovChart.Panel.HighlightRules;
					IList measuresIDs;
					bool rulesRemoved = false;

					// Walks the rules from the end, so RemoveAt never moves a rule that has not
					// yet been checked.
					for (int ruleIndex = highlightRules.Count - 1; ruleIndex >= 0; ruleIndex--)
					{
						measuresIDs = ((HighlightRuleClass)highlightRules[ruleIndex]).Measures;
						if (measuresIDs != null && measuresIDs.Contains(measureInfo3.MeasureID))
						{
							// A rule for this measure alone is removed whole, and a shared rule
							// only loses the measure's ID. With rules A {m1} and B {m1, m2},
							// removing m1 deletes A and leaves B with {m2}.
							if (measuresIDs.Count == 1)
								highlightRules.RemoveAt(ruleIndex);
							else
								measuresIDs.Remove(measureInfo3.MeasureID);

							rulesRemoved = true;
						}
					}

					// When no rule mentions the measure, the method returns without a redraw or
					// UpdateDone.
					if (!rulesRemoved)
						return null;

					ovChart.Panel.Redraw(false); // Do not update column sizes...
					((IUpdatable)this).UpdateDone(false);
					break;
					// Remove all highlights
				case "HighlightRemoveAll":
					// A null or empty rule list only shows a warning. Otherwise every rule is
					// cleared, but only after the user answers Yes.
					if (ovChart.Panel.HighlightRules == null || ovChart.Panel.HighlightRules.Count == 0)
						AdvancedMessageBox.Show(this, StringGet("DesignerPage_HighlightRemoveAll_Warning"),
							null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					else if (AdvancedMessageBox.Show(this, StringGet("DesignerPage_HighlightRemoveAll_Question"),
						null, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						ovChart.Panel.HighlightRules.Clear();
						ovChart.Panel.Redraw(false); // Do not update column sizes...
						((IUpdatable)this).UpdateDone(false);
					}
					break;
				case "VisualTotals":
					OnEventChangedConfiguration(null, EventArgs.Empty);
					break;
				case "TotalColumns":
				case "TotalRows":
					// Either toggle re-applies both total settings from their current selections,
					// so the grid always matches both buttons.
					ovChart.TotalsInit(Actions["TotalColumns"].Selected, Actions["TotalRows"].Selected);
					((IUpdatable)this).UpdateDone(false);
					break;
				case "DragMode":
					// Drag and selection modes turn off write mode and hide its auto update
					// button. Clearing one mode selects the other, so exactly one grid mode stays
					// active.
					Actions.Selected("WriteMode", false);
					Actions.Visible("WriteModeAutoUpdate", false); // If Write back is not appear - autoupdate neither
					if (Actions["DragMode"].Selected)
					{
						Actions.Selected("SelectionMode", false);
						ovChart.Panel.GridSelectionMode = GridSelectionMode.gsmDrag;
					}
					else
					{
						Actions.Selected("SelectionMode", true);
						ovChart.Panel.GridSelectionMode = GridSelectionMode.gsmSelect;
					}
					break;
				case "SelectionMode":
					Actions.Selected("WriteMode", false);
					Actions.Visible("WriteModeAutoUpdate", false);
					if (Actions["SelectionMode"].Selected)
					{
						Actions.Selected("DragMode", false);
						ovChart.Panel.GridSelectionMode = GridSelectionMode.gsmSelect;
					}
					else
					{
						Actions.Selected("DragMode", true);
						ovChart.Panel.GridSelectionMode = GridSelectionMode.gsmDrag;
					}
					break;
				case "WriteMode":
					// Turning write mode on clears drag and selection and shows its auto update
					// button. Turning it off falls back to selection mode.
					Actions.Selected("DragMode", false);
					if (Actions["WriteMode"].Selected)
					{
						Actions.Selected("SelectionMode", false);
						Actions.Visible("WriteModeAutoUpdate", true);
						ovChart.Panel.GridSelectionMode = GridSelectionMode.gsmWrite;
					}
					else
					{
						Actions.Visible("WriteModeAutoUpdate", false);
						Actions.Selected("SelectionMode", true);
						ovChart.Panel.GridSelectionMode = GridSelectionMode.gsmSelect;
					}
					break;
				case "WriteModeAutoUpdate":
					// The button image shows the new state, index 20 when selected and 21
					// otherwise, and the choice is stored in the settings.
					MnuToolbarWriteModeAutoUpdate.Glyph = MenuImages[Actions["WriteModeAutoUpdate"].Selected ? 20 : 21]; // Or enable image
					RegSettings.WriteBackAutoUpdate = Actions["WriteModeAutoUpdate"].Selected;
					try
					{
						// A failed save is ignored. The new value stays in memory for this session
						// only.
						RegSettings.Save();
					}
					catch (Exception)
					{
						// Do nothing... default settings
					}
					break;
                case "UpdateConfig":
                    ((IUpdatable)this).UpdateDone(false);
                    break;
                case "UpdateProperties":
                    // Reloads the chart properties control from ovChart, with false passed as the
                    // second argument.
                    OlapChartPropertiesUC1.PropertiesInit(ovChart, false);
                    break;
                case "Search":
                    ovChart.Panel.FindFormShow();
                    break;
			}
			return null;
		}

		/// <summary>What changed in the grid's layout.</summary>
		private enum DataGridParamsChangeKind { RowsColumnsSwap }

		/// <summary>
		/// After rows and columns were swapped, the chart argument and the row and column counts
		/// shown in the status bar swap with them.
		/// </summary>
		private void DataGridParamsChange(DataGridParamsChangeKind aKind)
		{
			// Only the rows and columns swap is handled, and any other kind returns at once.
			if (aKind != DataGridParamsChangeKind.RowsColumnsSwap) return;
			OlapChartSettings lSettings = ovChart.Chart.Settings;
			// The chart argument flips between rows and columns, so the chart keeps charting
			// against the same data after the swap.
			lSettings.ChartArgument = lSettings.ChartArgument == OlapChartArgument.ocaRows ? OlapChartArgument.ocaColumns : OlapChartArgument.ocaRows;
			// The row and column counts held by the status bar are exchanged and sent again. Rows
			// 10 and columns 4 become rows 4 and columns 10.
			int lRows = ChangeState.Second;
			ChangeState.Second = ChangeState.Third;
			ChangeState.Third = lRows;
			StatusBarChangedRaise(ChangeState.First, ChangeState.Second, ChangeState.Third);
		}
	}
}
