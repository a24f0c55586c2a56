/*
 * Carries out the scatter page's designer actions, each only when the action set allows its key,
 * with a wait cursor shown for the whole call. The data update action queues the page
 * configuration as an MDX request, retrying while the server reports itself busy. It then starts a
 * ping job and a download job on the abortable thread pool, which write the result into a
 * temporary file stream, and blocks until the download job finishes. The result is sorted by the
 * kind of exception it carries into log records and message boxes; on success the scatter data is
 * applied and export and print are enabled. The other actions toggle panels, swap axes, edit
 * formatting, export, print, drill, run OLAP actions or show the MDX, mostly ending in a
 * visibility or configuration refresh.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

using LorsaZo.Log;
using FrameworkBase.Log;

using LorsaZo.Utils;
using LorsaZo.Windows.Forms.Formatting;
using LorsaZo.Windows.Forms.ReportDesigner.Interface;
using LorsaZo.Windows.Forms.ReportDesigner.HelpDialog;

using FormsFramework.Common.Actions;
using FormsFramework.Windows.Forms;

using FrameworkBase.Log;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;


using OlapFramework.Common.AbortableThreadPools;
using OlapFramework.Olap;
using OlapFramework.Olap.MDX;
using OlapFramework.Exceptions;
using OlapFramework.Olap.Metadata;
using OlapFramework.Utils.Download;
using OlapFramework.Data;
using OlapFramework.AdomdClient;

using ICSharpCode.SharpZipLib.Zip;


namespace LorsaZo.Windows.Forms.ReportDesigner
{

	public partial class ScatterPage : ReportPageBase, IDesignerPage, IUpdatable, IActionListener
	{
		/// <summary>
		/// Returns null on every path that returns. Any action arriving while the scatter is
		/// animating stops it first. Exceptions that are wrapped and rethrown below leave this
		/// method, and only the cursor reset in the outer finally runs on the way out.
		/// </summary>
		public override object ActionPerform(object aKey, object aState) 
		{
			// The cursor is reset to Default in the finally at the end of the method, whatever the
			// action does or throws.
			this.Cursor = Cursors.WaitCursor;
			try
			{
				// Keys the action set does not allow fall through without effect, and null is
				// still returned.
				if (Actions.IsAllowed(aKey))
				{
					if (scatter.IsInAction)
					{
						scatter.Stop();
					}
					// The key is cast to string, so a non-string key throws here; every case label
					// below is a string.
					switch ((string)aKey)
					{
						case ACTION_DATA_UPDATE:
							// While updating is held off, no request is sent: the page reapplies
							// whatever data the selection panel already holds and then resumes
							// updating.
							if (!((IUpdatable)this).CanUpdateData)
							{
								if (this.scatterSelection.Data != null)
								{
									this.DataApply(this.scatterSelection.Data);
								}
								((IUpdatable)this).UpdateDataResume();
							}
							else if (this.CheckCorrectSelection())
							{
								FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.0", "entered case ACTION_DATA_UPDATE");
								ConfigurationPrepare();
								Actions.Enable(ACTION_DATA_SHOW_MDX, true);
								// isActualNew is never set to true, so every failure or cancel
								// path below that assigns it marks the page as not actual.
								bool isActualNew = false;
								// The temporary stream is rebuilt for each run. FileMode.Create
								// truncates the previous result, and FileShare.ReadWrite lets the
								// file be opened again by path while this handle stays open. The
								// executer is given the file name, while the download job is given
								// this stream.
								if (TmpFileNameStream != null)
								{
									TmpFileNameStream.Dispose();
								}
								TmpFileNameStream = new System.IO.FileStream(TmpFileName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
								
								string executeID;
								bool aborted;
								ThreadResult executeRequestResult;
								// Queue fills this object by ref; ServerBusy, BusyWaitTime and
								// PingInterval are read from it after each call.
								OlapRequestInfo requiestInfo = new OlapRequestInfo(RequestKind.rkComplex);
								try
								{
									aborted = false;
									// Queues repeatedly: when the server is busy, a WaitForm waits
									// for BusyWaitTime and the request is queued again, until the
									// server accepts it or the user cancels the wait form.
									do
									{
										FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.1", "Calling MDXExecuter.Instance.Queue");
										executeID = OlapFramework.Olap.MDX.MDXExecuter.Instance.Queue(Measures.ConnectionInfo, Measures.Database, Measures.Cube, Configuration.XmlDocument.DocumentElement.OuterXml, CalculatedMembersMDXInfo, false, ReportVersion.SubSelect, TmpFileName, MideLia.ActiveUserID, ref requiestInfo);
										if (requiestInfo.ServerBusy)
										{
											FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.2", "Server is busy. Calling using (WaitForm waitForm = new WaitForm())");
											using (WaitForm waitForm = new WaitForm())
											{
												aborted = waitForm.ShowDialog(this, requiestInfo.BusyWaitTime) == DialogResult.Cancel;
											}
										}
									}
									while (requiestInfo.ServerBusy && !aborted);
									// A cancelled busy wait ends the whole update here, so no ping
									// or download job is started and the test-MDX event is not
									// raised.
									if (aborted)
									{
										FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.3", "Queueing request is cancelled because server is busy");
										IsActual = isActualNew;
										System.GC.Collect();
										FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.21", "GC.Collect() was called");
										// This break leaves the action switch, not the do loop,
										// which has already ended.
										break;
									}

									FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.4", "Starting thread 'PingExecute'");
									// The ping job runs beside the download under JOB_ID_PING,
									// using the interval the server returned. It is cancelled and
									// its result collected in the finally further down.
									AbortableThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(this.PingExecute), new ReportPageBase.PingParameter(JOB_ID_PING, executeID, requiestInfo.PingInterval), JOB_ID_PING);
								}
								catch (OlapFramework.Exceptions.ExceptionOlapMDXBase e)
								{
									// The page is marked not actual before the exception is
									// examined, because both rethrow paths below leave the method.
									IsActual = isActualNew;

									FrameworkBase.Log.Tracer.WriteError("ScatterPage.ActionPerform.ACTION_DATA_UPDATE.catch.1", e);
									// A WebException or RemotingException anywhere in the inner
									// chain is wrapped and rethrown to the caller. Any other MDX
									// queue failure is logged as an error and reported in a
									// message box, and the update stops.
									System.Net.WebException eWebInner = FrameworkBase.Utils.ExceptionUtils.InnerWebExceptionFind(e);
									if (eWebInner != null)
									{
										FrameworkBase.Log.Tracer.WriteError("ScatterPage.ActionPerform.ACTION_DATA_UPDATE.catch.2", e);
										throw new FrameworkBase.Exceptions.ExceptionFramework("Web exception occured during MDXExecuter.Instance.Queue().", e);
									}
									System.Runtime.Remoting.RemotingException eRemotingInner = (System.Runtime.Remoting.RemotingException)FrameworkBase.Utils.ExceptionUtils.InnerAnyOfFind(e, typeof(System.Runtime.Remoting.RemotingException));
									if (eRemotingInner != null)
									{
										FrameworkBase.Log.Tracer.WriteError("ScatterPage.ActionPerform.ACTION_DATA_UPDATE.catch.3", e);
										throw new FrameworkBase.Exceptions.ExceptionFramework("Remoting exception occured during MDXExecuter.Instance.Queue().", e);
									}
									{
										LorsaZo.Log.AlviRen.Instance.Write(
										new FrameworkBase.Log.LogRecord(this.ExceptionPlaceGet("ScatterPage.ACTION_DATA_UPDATE.1"), FrameworkBase.Log.LogLevel.Error,
										"MDXExecuter.Queue failed", e));

										AdvancedMessageBox.Show(
											this,
											FrameworkBase.Utils.ResourceUtils.StringGet(ReportPageBase.ReportPageBase_MSG_ExceptionMDXExecution, this.ResourceAssembly),
											MessageBoxIcon.Error,
											e.ToStringConditional());
									}
									System.GC.Collect();
									FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.21", "GC.Collect() was called");
									break;
								}

								{
									// The executing form supplies the download job with its cancel
									// event and progress callback, so it must stay alive until the
									// job has finished, which the finally block below ensures.
									using (ExecutingForm executingForm = new ExecutingForm())
									{
										EventHandlerDownloadProgressChanged downloadProgressChanged = new EventHandlerDownloadProgressChanged(executingForm.DownloadCallback);

										FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.5", "Starting thread 'ExecuteRequest'");
										AbortableThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(this.ExecuteRequest), new ReportPageBase.ExecuteRequestParameter(JOB_ID_RESULTGET, executingForm.CancelDownloadEvent, downloadProgressChanged, TmpFileNameStream, executeID), JOB_ID_RESULTGET);

										System.Threading.WaitHandle finished = AbortableThreadPool.ResultWaitHandleGet(JOB_ID_RESULTGET);
										System.Net.WebException eWeb = null;
										try
										{
											this.Cursor = Cursors.WaitCursor;
											FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.6", "Waiting until 'ExecuteRequest' finishes or until 2 seconds pass");
											// finishedWait is true when the job has NOT signalled
											// within 2000 ms. For example, a download that
											// finishes after 1.5 s shows no dialog, while one
											// still running at 2 s opens the executing form. That
											// form closes when the handle signals or when the user
											// cancels.
											bool finishedWait = !finished.WaitOne(2000, false);
											FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.6.1", "Wait finished");
											this.Cursor = Cursors.Default;
											// On cancel, the server-side execution is cancelled
											// first and then the local download job is cancelled.
											// A WebException raised by the cancel call is kept in
											// eWeb for logging below.
											if (finishedWait && executingForm.ShowDialog(this, finished) == DialogResult.Cancel)
											{
												try
												{
													FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.7", "Calling MDXExecuter.Instance.Cancel");
													OlapFramework.Olap.MDX.MDXExecuter.Instance.Cancel(executeID);
												}
												catch (OlapFramework.Exceptions.ExceptionOlapMDXBase ecancel)
												{
													FrameworkBase.Log.Tracer.WriteError("ScatterPage.ActionPerform.ACTION_DATA_UPDATE.catch.3", ecancel);
													eWeb = FrameworkBase.Utils.ExceptionUtils.InnerWebExceptionFind(ecancel);
												}
												finally
												{
													FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.finally.3", "Cancelling thread JOB_ID_RESULTGET");
													AbortableThreadPool.Cancel(JOB_ID_RESULTGET);
													IsActual = isActualNew;
												}
											}
										}
										finally
										{
											FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.8.-1", "Calling finished.WaitOne()");
											finished.WaitOne();
											FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.8", "Getting result from thread JOB_ID_RESULTGET");
											executeRequestResult = AbortableThreadPool.ResultGet(JOB_ID_RESULTGET);
											FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.9", "Cancelling thread JOB_ID_PING");
											AbortableThreadPool.Cancel(JOB_ID_PING);
											FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.10", "Getting result from JOB_ID_PING");
											ReportPageBase.PingResult pingResult = AbortableThreadPool.ResultGet(JOB_ID_PING) as ReportPageBase.PingResult;
											// A web error from the cancel call takes precedence
											// over one reported by the ping job. wentOkCancel
											// records which source supplied eWeb (true for cancel,
											// false for ping) and always has a value whenever eWeb
											// is non-null.
											bool? wentOkCancel = null;
											if (eWeb == null)
											{
												if (pingResult != null)
												{
													eWeb = pingResult.ExceptionWeb;
													wentOkCancel = false;
												}
											}
											else
											{
												wentOkCancel = true;
											}

											// Web errors from cancel or ping are only logged as
											// warnings; the result is still sorted below as usual.
											if (eWeb != null)
											{
												FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.11", "The following WebException occured during " + (wentOkCancel.Value ? "cancel" : "ping"), eWeb);
												string webMessage = FrameworkBase.Utils.WebUtils.WebExceptionStatusToString(eWeb);
												string key = wentOkCancel.Value ? "ScatterPage.ACTION_DATA_UPDATE.Cancel" : "ScatterPage.ACTION_DATA_UPDATE.Ping";
												LorsaZo.Log.AlviRen.Instance.Write(
													new FrameworkBase.Log.LogRecord(this.ExceptionPlaceGet(key), FrameworkBase.Log.LogLevel.Warning,
													"Web exception: " + webMessage, eWeb));
											}
										}
									}
								}

								// Raised after every execution that got as far as the download,
								// before its outcome is examined.
								this.EventTestMDXPropertyChangedRaise(TestMDXProperty.tmpConfigurationExecuted);

								// The branches are checked in this order: validation, MDDataSet
								// errors, web, zip, executor, then any other exception. Only the
								// first non-null exception on the result is reported, and the
								// final else is reached only when none is set.
								if (executeRequestResult is ReportPageBase.ExecuteRequestResult && ((ReportPageBase.ExecuteRequestResult)executeRequestResult).ExceptionValidation != null)
								{
									ReportPageBase.ExecuteRequestResult eaResult = (ReportPageBase.ExecuteRequestResult)executeRequestResult;
									FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.12", "Exception from ExecuteRequest is ExceptionPageValidation", eaResult.ExceptionValidation);
									string message1 = null;
									string message2 = null;
									bool logAsError = false;
									string logMsg = null;
									// Connection loss is logged without error detail and has no
									// second message line. Kinds not listed here leave message1,
									// message2 and logMsg null.
									switch (eaResult.ExceptionValidation.ErrorKind)
									{
										case PageValidationErrorKind.vkValidationFailed: 
											logAsError = true;
											message1 = FrameworkBase.Utils.ResourceUtils.StringGet("ScatterPage_MSG_Validation1", this.ResourceAssembly);
											message2 = FrameworkBase.Utils.ResourceUtils.StringGet("ScatterPage_MSG_Validation2", this.ResourceAssembly);
											logMsg = "Page validation failed.";
											break;
										case PageValidationErrorKind.vkConnectionLost:
											message1 = FrameworkBase.Utils.ResourceUtils.StringGet("ScatterPage_MSG_ConnectionLost", this.ResourceAssembly);
											logMsg = "Connection is lost.";
											break;
										case PageValidationErrorKind.vkOtherErrorResponse:
											logAsError = true;
											message1 = FrameworkBase.Utils.ResourceUtils.StringGet("ScatterPage_MSG_OtherErrorResponse", this.ResourceAssembly);
											logMsg = "Other MDX execution error occured.";
											break;
									}
									string innerMessage = eaResult.ExceptionValidation.InnerException.ToStringConditional();

									{
										LorsaZo.Log.AlviRen.Instance.Write(
											new FrameworkBase.Log.LogRecord(this.ExceptionPlaceGet("ScatterPage.ACTION_DATA_UPDATE.2"), FrameworkBase.Log.LogLevel.Warning,
											logMsg, LogInformationGet(logAsError, eaResult.ExceptionValidation)));
									}

									// An Adomd error response carrying EXCEPTION_TOKEN_ERROR_CODE
									// gets its own token message in place of the validation text
									// built above.
									if (eaResult.ExceptionValidation.InnerException is OlapFramework.AdomdClient.AdomdErrorResponseException && 
										((OlapFramework.AdomdClient.AdomdErrorResponseException)eaResult.ExceptionValidation.InnerException).ErrorCode == EXCEPTION_TOKEN_ERROR_CODE)
									{
										AdvancedMessageBox.Show(this, base.StringGet(ReportPageBase.ReportPageBase_MSG_ExceptionTokenMDXExecution),	MessageBoxIcon.Error, base.StringGet(ReportPageBase.ReportPageBase_MSG_ExceptionTokenMDXExecution_MoreInfo));	
										this.IsActual = false;
									}
									else
									{
										AdvancedMessageBox.Show(this, new string[] { message1, innerMessage, message2 }, MessageBoxIcon.Error);
										IsActual = isActualNew;
									}
									
								}
								else if (executeRequestResult is ReportPageBase.ExecuteRequestResult && ((ReportPageBase.ExecuteRequestResult)executeRequestResult).ExceptionMDDataSetError != null)
								{
									ReportPageBase.ExecuteRequestResult eaResult = (ReportPageBase.ExecuteRequestResult)executeRequestResult;
									// The same error text goes to the trace, to the log record and
									// to the message box shown to the user.
									string logDgMDDataMessage = eaResult.ExceptionMDDataSetError.ErrorsTextGet();
									FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.121", "Exception from ExecuteRequest is ExceptionMDDataSetError:" + logDgMDDataMessage, eaResult.ExceptionMDDataSetError);

									// The warning record bundles the MDDataSet errors, the page
									// configuration XML and the report information into one
									// multi-line text.
									StringBuilder sbLog = new StringBuilder("MDDataSet error" + Environment.NewLine);
									sbLog.AppendLine("MDDataSet Errors:");
									sbLog.AppendLine(logDgMDDataMessage);
									sbLog.AppendLine("PageConfig:");
									sbLog.AppendLine(this.Configuration.XmlDocument.DocumentElement.OuterXml);
									sbLog.AppendLine("Report Info:");
									sbLog.AppendLine(LogInformationGet(true, eaResult.ExceptionMDDataSetError));

									{
										LorsaZo.Log.AlviRen.Instance.Write(
											new FrameworkBase.Log.LogRecord(
												this.ExceptionPlaceGet("ScatterPage.ACTION_DATA_UPDATE.121"), FrameworkBase.Log.LogLevel.Warning,
												"MSAS returned error in MDDataSet", sbLog.ToString()));
									}
									// The message box gets three lines: the resource message, the
									// server error text and a null third entry.
									AdvancedMessageBox.Show(this, new string[] {
										FrameworkBase.Utils.ResourceUtils.StringGet(ReportPageBase.ReportPageBase_MSG_ExceptionMDDataSetError, this.ResourceAssembly),
										logDgMDDataMessage, null}, MessageBoxIcon.Error);
									IsActual = isActualNew;
								}
								else if (executeRequestResult is ReportPageBase.ExecuteRequestResult && ((ReportPageBase.ExecuteRequestResult)executeRequestResult).ExceptionWeb != null)
								{
									System.Net.WebException eWeb = ((ReportPageBase.ExecuteRequestResult)executeRequestResult).ExceptionWeb;
									FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.13", "Exception from ExecuteRequest is WebException", eWeb);

									// The web status is turned into text once and used for both
									// the log record and the message box detail.
									string webMessage = FrameworkBase.Utils.WebUtils.WebExceptionStatusToString(eWeb);
									{
										LorsaZo.Log.AlviRen.Instance.Write(
											new FrameworkBase.Log.LogRecord(
												this.ExceptionPlaceGet("ScatterPage.ACTION_DATA_UPDATE.3"), FrameworkBase.Log.LogLevel.Warning,
												"Web exception: " + webMessage, eWeb));
									}
									AdvancedMessageBox.Show(this, FrameworkBase.Utils.WebUtils.WebExceptionErrorMessage, MessageBoxIcon.Error, webMessage);
									IsActual = isActualNew;
								}
								else if (executeRequestResult is ReportPageBase.ExecuteRequestResult && ((ReportPageBase.ExecuteRequestResult)executeRequestResult).ExceptionZip != null)
								{
									ZipException eZip = ((ReportPageBase.ExecuteRequestResult)executeRequestResult).ExceptionZip;
									FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.14", "Exception from ExecuteRequest is ZipException", eZip);

									string zipExceptionMessage = FrameworkBase.Utils.ResourceUtils.StringGet("ScatterPage_MSG_ZipDownloadFailed", this.ResourceAssembly);
									{
										LorsaZo.Log.AlviRen.Instance.Write(
											new FrameworkBase.Log.LogRecord(
												this.ExceptionPlaceGet("ScatterPage.ACTION_DATA_UPDATE.4"), FrameworkBase.Log.LogLevel.Warning,
												"Zip exception: " + eZip.Message, eZip));
									}
									AdvancedMessageBox.Show(this, zipExceptionMessage, MessageBoxIcon.Error, eZip.Message);
									IsActual = isActualNew;
								}
								else if (executeRequestResult is ReportPageBase.ExecuteRequestResult && ((ReportPageBase.ExecuteRequestResult)executeRequestResult).ExceptionExecutor != null)
								{
									ExceptionOlapDataPortalExecutor exceptionExecutor = ((ReportPageBase.ExecuteRequestResult)executeRequestResult).ExceptionExecutor;
									FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.15", "Exception from ExecuteRequest is ExceptionExecutor", exceptionExecutor);
									// The executor exception's State is used as a resource key to
									// look up the text shown.
									AdvancedMessageBox.Show(this, FrameworkBase.Utils.ResourceUtils.StringGet(exceptionExecutor.State, this.ResourceAssembly), MessageBoxIcon.Error);
									this.IsActual = isActualNew;
								}
								else if (executeRequestResult.Exception != null)
								{
									// For any other exception: MDX failures are logged and shown,
									// an invalid-dataset inner exception is reported with
									// attachments, and anything else except a thread abort is
									// wrapped and rethrown. A thread abort, which can come from
									// the cancel path, shows nothing and only leaves the page not
									// actual.
									this.IsActual = isActualNew;
									FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.16", "Exception from ExecuteRequest is unknown", executeRequestResult.Exception);
									if (executeRequestResult.Exception is ExceptionOlapMDXBase)
									{
										LorsaZo.Log.AlviRen.Instance.Write(
											new FrameworkBase.Log.LogRecord(
												this.ExceptionPlaceGet("ScatterPage.ACTION_DATA_UPDATE.5"), FrameworkBase.Log.LogLevel.Error,
												"MDX execution failed", LogInformationGet(true, executeRequestResult.Exception)));
										AdvancedMessageBox.Show(this, FrameworkBase.Utils.ResourceUtils.StringGet(ReportPageBase.ReportPageBase_MSG_ExceptionMDXExecution, this.ResourceAssembly), MessageBoxIcon.Error);	
									}
									else if (FrameworkBase.Utils.ExceptionUtils.InnerFindFirst(executeRequestResult.Exception, typeof(OlapFramework.Exceptions.ExceptionInvalidDataset)) != null)
									{
										// The attachment holds the page configuration and the
										// downloaded result file for the log record.
										FrameworkBase.Utils.ZipAttachments zips = new FrameworkBase.Utils.ZipAttachments();
										zips.AddFromByteArray("PageConfig.xml", System.Text.Encoding.UTF8.GetBytes(this.Configuration.XmlDocument.DocumentElement.OuterXml));
										// The stream is rewound because the download left its
										// position at the end; without this the attachment would
										// be read from the end and carry none of the downloaded
										// result.
										this.TmpFileNameStream.Position = 0;
										zips.AddFromStream("MDDataSet.xml", this.TmpFileNameStream);

										LorsaZo.Log.AlviRen.Instance.Write(
											new FrameworkBase.Log.LogRecord(
												this.ExceptionPlaceGet("ScatterPage.ACTION_DATA_UPDATE.5"), FrameworkBase.Log.LogLevel.Error,
												"Invalid Dataset returned from server.", LogInformationGet(false, executeRequestResult.Exception), null, zips));
										AdvancedMessageBox.Show(this, FrameworkBase.Utils.ResourceUtils.StringGet("ScatterPage_MSG_ExceptionInvalidDataset", this.ResourceAssembly), MessageBoxIcon.Error, FrameworkBase.Utils.ExceptionUtils.InnerFindFirst(executeRequestResult.Exception, typeof(OlapFramework.Exceptions.ExceptionInvalidDataset)).Message);
									}
									else if (!(executeRequestResult.Exception is System.Threading.ThreadAbortException))
									{
										// The wrapped exception carries the page configuration and
										// the downloaded result as zip attachments and leaves this
										// method. Because of that, the GC.Collect after the chain
										// is skipped on this path.
										FrameworkBase.Exceptions.ExceptionFramework eFwk = new FrameworkBase.Exceptions.ExceptionFramework(
											string.Format("Execution error{0}PageConfig:see attachment 'PageConfig.zip'{0}MDDataSet: see attachment 'MDDataSet.zip'", Environment.NewLine), 
											executeRequestResult.Exception);
										eFwk.ZipAttachments.AddFromByteArray("PageConfig.xml", System.Text.Encoding.UTF8.GetBytes(this.Configuration.XmlDocument.DocumentElement.OuterXml));
										this.TmpFileNameStream.Position = 0;
										eFwk.ZipAttachments.AddFromStream("MDDataSet.xml", this.TmpFileNameStream);
										throw eFwk;
									}
								}
								else
								{
									FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.17", "Everything successfully executed and result is parsed. Starting to initialize data.");
									// An aborted download applies no data. A null data result also
									// leaves IsActual unchanged; only applied data marks the page
									// actual.
									if (!executeRequestResult.IsAborted)
									{
										OlapScatterData scatterData = (OlapScatterData)((ReportPageBase.ExecuteRequestResult)executeRequestResult).Data;
										if (scatterData != null)
										{
											FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.18", "Before _sScatterUC.DataInit");
											this.DataApply(scatterData);
											FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.19", "_sScatterUC.DataInit finished");
											IsActual = true;
										}
									}
									else
									{
										FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.20", "executeRequestResult.IsAborted = true");
									}
									// Print, save and export are enabled once execution ends
									// without an exception on the result, even if it was aborted
									// or returned no data.
									this.Designer.Actions.Enable("Print", true);
									Actions.Enable("SaveNRP", true);
									Actions.Enable("ExportPNG", true);
									Actions.Enable("Print", true);
								}
								
								// Reached after every outcome that did not break out earlier or
								// throw.
								System.GC.Collect();
								FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Info, "ScatterPage.ActionPerform.ACTION_DATA_UPDATE.label.21", "GC.Collect() was called");
							}
							else
							{
								// When the selection is not valid, the temporary stream is closed
								// and cleared. The selection and parameter data are dropped, and
								// the chart is re-initialised with no data but the current
								// gradient and range. The page counts as actual, and every action
								// that needs data is disabled.
								if (TmpFileNameStream != null)
								{
									TmpFileNameStream.Dispose();
									TmpFileNameStream = null;
								}
								scatterSelection.Data = null;
								scatterParameters.Data = null;
								scatter.DataInit(null, scatterParameters.Gradient, scatterParameters.MinValue, scatterParameters.MaxValue);
								IsActual = true;
								scatterPages.PagesSet(new List<MemberItem>());
								scatterPages.CanPlay = false;
								this.Designer.Actions.Enable("Print", false);
								Actions.Enable(ACTION_DATA_SHOW_MDX, false);
								Actions.Enable("SaveNRP", false);
								Actions.Enable("ExportPNG", false);
								Actions.Enable("Print", false);
								// In MDX test mode the MDX text and configuration editors are
								// emptied as well.
								if (MideLia.TestMDX)
								{
									editorMDX.Text = string.Empty;
									editorConfigurationXml.Clear();
								}
							}
							break;

						case ACTION_DATA_AUTO:
							// Turning auto update on while the data is stale runs the update
							// immediately through this same method. That nested call resets the
							// cursor to Default in its own finally, before this outer call ends.
							this.IsAutoUpdate = this.Actions[ACTION_DATA_AUTO].Selected;
							if (this.IsAutoUpdate && !this.IsActual)
							{
								((IActionListener)this).ActionPerform(ACTION_DATA_UPDATE, null);
							}
							break;

						case ACTION_VIEV_ALL_HIDE:
							// Layout is suspended so toggling five panels causes a single
							// relayout. ControlsVisibilityUpdate runs after all visibility changes.
							this.SuspendLayout();
							try
							{
								this.scatterPages.Visible = false;
								this.containerSplitPanel2.Visible = false;
								this.containerColor.Visible = false;
								this.containerPages.Visible = false;
								this.scatterSelection.Visible = false;
								ControlsVisibilityUpdate();
							}
							finally
							{
								this.ResumeLayout();
							}
							break;

						// Mirror of the hide case: the same five panels are shown with one
						// relayout.
						case ACTION_VIEV_ALL_SHOW:
							this.SuspendLayout();
							try
							{
								this.scatterPages.Visible = true;
								this.containerSplitPanel2.Visible = true;
								this.containerColor.Visible = true;
								this.containerPages.Visible = true;
								this.scatterSelection.Visible = true;
								ControlsVisibilityUpdate();
							}
							finally
							{
								this.ResumeLayout();
							}
							break;

						case "Items":
							// The Items, Parameters and Details toggles show or hide their
							// container and switch to the parameters tab when it is shown.
							// Selection switches to the scatter tab, and TimeScale switches no
							// tab.
							this.containerColor.Visible = (bool)this.Actions[aKey].Selected;
							if (this.Actions[aKey].Selected)
							{
								this.tabContent.SelectedTabPage = this.pageScatterParameters;
							}
							ControlsVisibilityUpdate();
							break;

						case "Parameters":
							this.containerSplitPanel2.Visible = (bool)this.Actions[aKey].Selected;
							if (this.Actions[aKey].Selected)
							{
								this.tabContent.SelectedTabPage = this.pageScatterParameters;
							}
							ControlsVisibilityUpdate();
							break;

						case "Details":
							this.containerPages.Visible = (bool)this.Actions[aKey].Selected;
							if (this.Actions[aKey].Selected)
							{
								this.tabContent.SelectedTabPage = this.pageScatterParameters;
							}
							ControlsVisibilityUpdate();
							break;

						case "Selection":
							this.scatterSelection.Visible= (bool)this.Actions[aKey].Selected;
							if (this.Actions[aKey].Selected)
							{
								this.tabContent.SelectedTabPage = this.pageScatter;
							}
							ControlsVisibilityUpdate();
							break;

						case "TimeScale":
							this.scatterPages.Visible = (bool)this.Actions[aKey].Selected;
							ControlsVisibilityUpdate();
							break;

						case "AxesSwap":
							// After the swap, the stored selection is refreshed from the selection
							// panel's total selection, when one exists, before the
							// configuration-changed handler runs.
							this.scatter.SwapAxes(false);
							if (this.scatterSelection.Data != null)
							{
								this.selection = this.scatterSelection.Data.TotalSelection;
							}
							OnEventChangedConfiguration(null, EventArgs.Empty);
							break;
						case "Highlight":
							scatterParameters.HighlightShow(this.highlightViewOnly);
							break;
						case "Format":
							// aState must be a string, or null, here, because it is cast and
							// passed to the formatting form. UpdateDone(false) is called whether
							// the dialog was confirmed or cancelled.
							using (FormattingForm formattingForm = new FormattingForm(this.Measures, this.scatter.MeasuresFormatRules, (string)aState, false))
							{
								if (formattingForm.ShowDialog(this) == DialogResult.OK)
								{
									this.scatter.MeasuresFormatRules = formattingForm.DataFormatRulesGet();
									this.scatter.Redraw();
								}
							}
							((IUpdatable)this).UpdateDone(false);
							break;
						case "SaveNRP":
							this.Designer.ExportToNRP(false);
							
							break;
						case "ExportPNG":
							using (SaveFileDialog dialog= new SaveFileDialog())
							{
								dialog.DefaultExt = "png";
								// The suggested name combines the designer title and the page
								// title, passed through FileNameEncode.
								dialog.FileName = FrameworkBase.Utils.StringUtils.FileNameEncode(string.Format("{0} - {1}.png", this.Designer.Text, this.Text));
								dialog.Filter = LorsaZo.Utils.ExportUtils.FilterPNG;
								dialog.OverwritePrompt = true;
								if (dialog.ShowDialog(this) == DialogResult.OK)
								{
									Cursor oldCursor = Cursor.Current;
									try
									{
										// Pending messages are handled before the export so the
										// window can repaint after the save dialog closes.
										System.Windows.Forms.Application.DoEvents();
										Cursor.Current = Cursors.WaitCursor;
										scatter.ExportToImage(dialog.FileName, System.Drawing.Imaging.ImageFormat.Png);
										Cursor.Current = oldCursor;
										
										if(AdvancedMessageBox.Show(
											this, LorsaZo.Utils.ExportUtils.QuestionOpen, 
											null, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
											== DialogResult.Yes)
										{
											// Process.Start with a file path opens the image in
											// the viewer the shell associates with PNG files.
											System.Diagnostics.Process.Start(dialog.FileName);											
										}
									}
									catch (Exception ex)
									{
										
										// A failed export restores the cursor and reports the
										// exception message through the ErrorExport format string.
										Cursor.Current = oldCursor;
										AdvancedMessageBox.Show(
											this, string.Format(LorsaZo.Utils.ExportUtils.ErrorExport, ex.Message), MessageBoxIcon.Stop, null);
									}
								}
							}
							break;
						case "Print":
							((IActionListener)this.Designer).ActionPerform("Print", null);
							break;							
						case "Drilthrough":
                            // aState must be a Pair whose First is a MemberItem array and whose
                            // Second is a string; any other state throws InvalidCastException.
                            System.Web.UI.Pair pair = (System.Web.UI.Pair)aState;
                            this.DrillThrough((MemberItem[])pair.First, (string)pair.Second);
							break;
						case "DrillBy":
							// DrillByEnd is called only when DrillByBegin reports success for the
							// same state.
							if (this.DrillByBegin(aState))
							{
								DrillByEnd(aState, false);
							}
							break;
						case ACTION_SCATTER_EMPTY_PAGES_HIDE:
							OnEventChangedConfiguration(null, EventArgs.Empty);
							break;
						case ACTION_OLAP_ACTION:
							
							// The OLAP action object is the First item of the FrameworkBase Pair
							// stored in Second, and the whole original state is passed along with
							// it.
							System.Web.UI.Pair paireOA = (System.Web.UI.Pair)aState;
							this.OlapActionPerform(((FrameworkBase.Utils.Pair<OlapActionObjectBase, string>)paireOA.Second).First, aState);							
							break;
						case ACTION_DATA_SHOW_MDX:
							// The dialog shows the MDX information gathered from the page and is
							// disposed when it closes.
							using (ShowMDXForm showFormMDX = new ShowMDXForm(this.MDXInformationGet()))
							{
								showFormMDX.ShowDialog(this);
							}
							break;
					}
				}
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
			return null;
		}
	}
}
