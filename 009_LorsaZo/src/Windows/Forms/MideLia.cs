/*
 * Keeps the application's process-wide static state and is the central place where exceptions
 * reach the user. ExceptionShow looks through an exception and its inner chain for known types and
 * picks one branch per type. Each branch writes a LogRecord through AlviRen (Write, or LocalWrite
 * when asked), shows an AdvancedMessageBox and, for fatal kinds, calls ExitPerform. The form
 * references stored by LoginFormSet, MainFormSet and MainUCSet decide both the owner window of
 * every message box and which shutdown path ExitPerform takes. When the license limits the user
 * count, UserLogin starts a background worker that verifies the user with the server at a fixed
 * interval, and UserLogout aborts that worker before logging out on the server.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Web.Services.Protocols;
using System.Threading;
using LorsaZo.AppSettings;
using LorsaZo.Business;
using LorsaZo.Log;
using LorsaZo.Modules;
using LorsaZo.Res;
using LorsaZo.Utils;
using FormsFramework.Windows.Forms;
using FrameworkBase;
using FrameworkBase.Log;
using FrameworkBase.Utils;
using OlapFormsFramework.Exceptions;
using FrameworkBase.Exceptions;
using OlapFramework.AdomdClient;
using OlapFramework.Common;
using OlapFramework.Exceptions;


namespace LorsaZo.Windows.Forms
{
    public partial class MideLia : ApplicationBase
    {
        /// <summary>
        /// Resource keys looked up through ResourceUtils.StringGet in _resourceAssembly; each
        /// constant holds a key name, not the displayed text.
        /// </summary>
        private const string MideLia_MSG_SendToAdministrator = "MideLia_MSG_SendToAdministrator";
        private const string MideLia_MSG_InternalError = "MideLia_MSG_InternalError";
        private const string MideLia_MSG_InternalErrorInDesktop = "MideLia_MSG_InternalErrorInDesktop";
        private const string MideLia_MSG_InternalErrorCaption = "MideLia_MSG_InternalErrorCaption";
        /// <summary>
        /// Type objects passed to ExceptionUtils.InnerAnyOfFind. Together with the
        /// FrameworkBaseDefs.TYPE_* values they decide which inner exceptions get a dedicated
        /// branch in ExceptionShow or count as known in KnownExceptionCheck.
        /// </summary>
        private static readonly Type TYPE_AdomdConnectionException = typeof(AdomdConnectionException);
        private static readonly Type TYPE_ExceptionActivation = typeof(ExceptionActivation);
        private static readonly Type TYPE_ExceptionAMODSO = typeof(ExceptionAMODSO);
        private static readonly Type TYPE_RemotingException = typeof(System.Runtime.Remoting.RemotingException);
        private static readonly Type TYPE_Win32Exception = typeof(System.ComponentModel.Win32Exception);
        private static readonly Type TYPE_SoapException = typeof(System.Web.Services.Protocols.SoapException);
        private static readonly Type TYPE_ExceptionPagePrint = typeof(ExceptionPagePrint);
        private static readonly Type TYPE_InvalidPrinterException = typeof(System.Drawing.Printing.InvalidPrinterException);

        /// <summary>
        /// By default hints are shown with zero delay; these fields are only read and written
        /// through the matching properties below.
        /// </summary>
        private static int _HintDelay = 0;
        /// <summary>
        /// Every ResourceUtils.StringGet call in this class looks up its keys in the assembly that
        /// contains MideLia.
        /// </summary>
        private static System.Reflection.Assembly _resourceAssembly = typeof(MideLia).Assembly;
        private static bool _ShowHints = true;
        /// <summary>
        /// Set to true by ExitPerform before anything is closed, so code that runs during shutdown
        /// can read Terminating and see it.
        /// </summary>
        private static bool _Terminating = false;
        private static bool _TestMDX = false;
        private static bool _UserChoseExitOnConfirmLogin = false;

        /// <summary>
        /// Read by the ping worker thread on every loop pass and by UserLogout; UserLogout clears
        /// it only after a successful server logout.
        /// </summary>
        private static LorsaZo.Business.LoginBaseClass _ActiveUser;
        private static int _ActiveUserID;
        /// <summary>
        /// Filled lazily by the ActiveUserInfo getter on first use and then cached; nothing in this
        /// class clears it.
        /// </summary>
        private static ApplicationUserInfo _ActiveUserInfo;
        private static string _ActiveUserName;
        /// <summary>
        /// Created on first read of ActiveUsers, so callers never get null from the property.
        /// </summary>
        private static Dictionary<int, UserAppInfo> _ActiveUsers;
        private static DesignerAction _AllowedActions;
        private static bool _CalculationsAllowed;
        private static bool _ChartsAllowed;
        private static bool _CubAllowed;
        private static DefaultSetting _DefaultSettings;
        private static bool _DrillthroughAllowed;
        private static int _DrillthroughMaxRows;
        private static ExportsAllowed _ExportsAllowed;
        private static bool _HideDesigners;
        private static bool _IsAdminUser;
        private static bool _IsChildrenCount;
        /// <summary>
        /// Created on first read of IgnoredFormTypes with WorkingForm as its only entry.
        /// </summary>
        private static List<Type> _IgnoredFormTypes;
        private static bool _IsHostedInBrowser;
        private static string _LoginInfo;
        /// <summary>
        /// These three references drive ParentForMessageBoxGet and the choice of path in
        /// ExitPerform; MainFormSet and MainUCSet both clear _loginForm.
        /// </summary>
        private static LoginFormBase _loginForm;
        private static Form _mainForm;
        private static MainUCBase _mainUC;
        private static ModuleType _ModuleType;
        private static bool _NoVersionCheck;
        private static bool _NRPAllowed;
        private static bool _OlapActionsAllowed;
        private static bool _PagesAllowed;
        private static bool _PrintAllowed;
        private static bool _ReplaceSpaceWithNBSP;
        /// <summary>
        /// Read by MultipleUserLogonRestricted with no null check, so it must be assigned before
        /// UserLogin or UserLogout is called.
        /// </summary>
        private static LicenseRestrictionsClass _Restrictions;
        private static bool _SchedulesAllowed;
        private static string _Server;
        private static string _ServerInstance;
        /// <summary>
        /// Assigned by UserLogin when the ping worker starts; UserLogout aborts and joins it.
        /// </summary>
        private static BackgroundWorkerEx _userPingWorker;
        private static bool _WriteBackAllowed;

        /// <summary>
        /// Обработчик фатальных ошибок, заменяющий стандартный
        /// </summary>
        public static DelegateCustomFatalErrorHandler CustomFatalErrorHandler;

        /// <summary>
        /// Receives the Fatal LogRecord built in the generic branch of ExceptionShow. When a
        /// handler is set, it replaces the screenshots, the AlviRen write and the message box, and
        /// ExitPerform still runs after it returns.
        /// </summary>
        public delegate void DelegateCustomFatalErrorHandler(LogRecord aLogRecord);

        #region method handle errors

        /// <summary>
        /// Обработка известных исключений, типа отсутствия корректного лицензионного ключа
        /// </summary>
        /// <param name="aSqlException">исключение SQL</param>
        private static bool KnownSqlExceptionProcess(System.Data.SqlClient.SqlException aSqlException)
        {
            // Если превышено кол-во администраторов - сообщим об этом пользователю
            if (StringUtils.CompareTrimmedCI(aSqlException.Message, "<<!ADMIN_USER_COUNT_OVERFLOW!>>"))
            {
                // The whole exception message is compared through StringUtils.CompareTrimmedCI
                // with a fixed marker. On a match the user gets a license message, and returning
                // true makes ExceptionShow skip its general SQL logging and message box.
                AdvancedMessageBox.Show(ParentForMessageBoxGet(), Strings.MideLia_MSG_AdminUsersCountOverflow(),
                    null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }
            // Если превышено кол-во пользователей - сообщим об этом там пользователю
            if (StringUtils.CompareTrimmedCI(aSqlException.Message, "<<!REPORT_USER_COUNT_OVERFLOW!>>"))
            {
                AdvancedMessageBox.Show(ParentForMessageBoxGet(), Strings.MideLia_MSG_ReportUsersCountOverflow(),
                    null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }

            // Any other SQL message falls through to the general SQL branch in ExceptionShow,
            // which logs it and shows the SQL error text.
            return false;
        }

        /// <summary>
        /// Обрабатывает ошибки логгера, отображает сообщение, сообщает об ошибки админу
        /// </summary>
        /// <param name="aException"></param>
        private static void LogFailureShow(ExceptionLoggerFailure aException)
        {
            // Builds a plain-text report: a header, the text of the logger exception, then each
            // non-null failed record between blank lines.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(" ======= ERROR WRITING TO LOG =======");
            sb.AppendLine(ExceptionUtils.ToString(aException));
            // When LogRecordsWhichFailed is null, the second header and the record list are left
            // out, and only the exception text is shown.
            if (aException.LogRecordsWhichFailed != null)
            {
                sb.AppendLine(" ======= ORIGINAL LOG RECORDS =======");
                sb.AppendLine();
                foreach (LogRecord logRecord in aException.LogRecordsWhichFailed)
                    if (logRecord != null)
                    {
                        sb.AppendLine();
                        sb.AppendLine(logRecord.ToString());
                        sb.AppendLine();
                    }
            }

            // The report is only shown, not logged, because this path handles a failure of the
            // logger itself. The string array holds the localized request to contact the
            // administrator and the report text.
            AdvancedMessageBox.Show(ParentForMessageBoxGet(),
                new string[] { ResourceUtils.StringGet(MideLia_MSG_SendToAdministrator, _resourceAssembly), sb.ToString(), null },
                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Главное окно для MessageBox(ов) которые будут открыты вызовом ExceptionShow
        /// </summary>
        private static IWin32Window ParentForMessageBoxGet()
        {
            // The login form is the owner only while no main form has been set. After MainFormSet
            // or MainUCSet, _loginForm is null and this test fails.
            if (_mainForm == null && _loginForm != null && !_loginForm.IsDisposed)
                return _loginForm;
            // When there is no live main form (including the case where only a UserControl was set
            // via MainUCSet), null is returned and the message box has no owner window.
            if (_mainForm == null || _mainForm.IsDisposed)
                return null;
            return _mainForm;
        }

        #endregion

        /// <summary>
        /// Runs on the worker thread until it is aborted. Each pass sleeps for the ping timeout and
        /// then asks the server to verify _ActiveUser. Failures are collected rather than ending
        /// the loop, so one network error doesn't stop later pings.
        /// </summary>
        private static void UserPingWorker_EventDoWork(FrameworkBase.Utils.BackgroundWorkerEx aSender,
            DoWorkEventArgs aEventArgs)
        {
            List<Exception> exceptionList = new List<Exception>();
            try
            {
                while (true)
                {
                    try
                    {
                        Tracer.DebugWrite("Client: Verifying user: " + _ActiveUser.Login);
                        // The sleep comes before the call, so the first verification happens one
                        // full timeout after UserLogin, not right away.
                        System.Threading.Thread.Sleep(LorsaZoDefs.ACTIVE_USER_SERVER_PING_TIMEOUT);

                        bool result = _ActiveUser.UserVerify();
                    }
                    catch (System.Threading.ThreadAbortException)
                    {
                        // The runtime raises ThreadAbortException again at the end of this catch
                        // block, but the finally below still runs first.
                        Tracer.DebugWrite("Client: Verifying user. Thread aborted: " + _ActiveUser.Login);
                        break;
                    }
                    catch (Exception ex)
                    {
                        Tracer.DebugWrite("Client: Verifying user. Exception occured: " + _ActiveUser.Login);
                        // The list grows with every failed pass for as long as the worker lives.
                        exceptionList.Add(ex);
                    }
                }
            }
            finally
            {
                // Thrown only when at least one ping failed. For example, three failed pings
                // followed by Abort give one ExceptionFramework carrying all three, which the
                // completion handler then sees as aEventArgs.Error.
                if (exceptionList.Count > 0)
                    throw new ExceptionFramework("Exceptions occured while pinging server", exceptionList);
            }
        }

        /// <summary>
        /// UserLogin sets CompleteOnBackgroundThread, so this handler runs off the UI thread. For
        /// that reason it only writes an Error record through AlviRen and shows no message box.
        /// </summary>
        private static void UserPingWorker_EventWorkCompleted(FrameworkBase.Utils.BackgroundWorkerEx aSender,
            RunWorkerCompletedEventArgs aEventArgs)
        {
            Tracer.DebugWrite("Client: Verifying user. Work completed:");
            if (aEventArgs.Error != null)
            {
                LogRecord logRecord = new LogRecord("MideLia.UserPingWorker_EventWorkCompleted",
                    LogLevel.Error, "Exceptions occured while pinging server", aEventArgs.Error);
                AlviRen.Instance.Write(logRecord);
            }
        }

        /// <summary>
        /// Получает список форм которые открыты в приложении
        /// </summary>
        /// <param name="aHandles"> Если используется хост для IE, вернет хэндл хоста</param>
        /// <param name="aForms"> Все остальные формы</param>
        public static void ApplicationFormsGet(out IntPtr[] aHandles, out Form[] aForms)
        {
            // Both outputs stay null when nothing qualifies, and ScreenShotManager receives null
            // rather than empty arrays.
            aHandles = null;
            aForms = null;

            Type afType = typeof(AdvancedForm);
            List<Form> formsList = new List<Form>();
            // IsSubclassOf is strict, so a plain AdvancedForm instance is skipped. The ignore list
            // matches exact types only, so a subclass of WorkingForm is still included.
            foreach (Form form in Application.OpenForms)
                if (form.IsHandleCreated && !form.IsDisposed && !form.Disposing && form.GetType().IsSubclassOf(afType) && !IgnoredFormTypes.Contains(form.GetType()))
                    formsList.Add(form);
            if (formsList.Count > 0)
                aForms = formsList.ToArray();

            // In browser-hosted mode the main UserControl has no form of its own, so its window
            // handle is passed on separately.
            if (IsHostedInBrowser && _mainUC != null)
                aHandles = new[] { _mainUC.Handle };
        }

        /// <summary>
        /// Вывод исключения в Windows-окне
        /// </summary>
        /// <param name="aException">передаваемое исключение</param>
        public static void ExceptionShow(Exception aException)
        {
            // Passing false routes every record through AlviRen.Write instead of the local file.
            ExceptionShow(aException, false);
        }

        /// <summary>
        /// Вывод исключения в Windows-окне
        /// </summary>
        /// <param name="aException">передаваемое исключение</param>
        /// <param name="aWriteLogToFile">
        /// Если True - исключение будет также выведено в файл лога на сервере
        /// </param>
        public static void ExceptionShow(Exception aException, bool aWriteLogToFile)
        {
            // The exception is traced before any classification, so it is recorded even if logging
            // or display below fails.
            Tracer.WriteError("MideLia.ExceptionShow", aException);

            // Only the top-level exception is tested here. The catch at the end of this method
            // also sends logger failures raised while handling back into this branch, which shows
            // the report and shuts down.
            if (aException is ExceptionLoggerFailure)
            {
                LogFailureShow((ExceptionLoggerFailure)aException);
                ExitPerform();
                return;
            }

            try
            {
                // Returns one exception of a listed type found in aException's chain, or null. Its
                // runtime type selects exactly one of the branches below. If no branch returns,
                // execution continues to the Adomd checks.
                Exception exception = ExceptionUtils.InnerAnyOfFind(aException,
                    FrameworkBaseDefs.TYPE_COMException, FrameworkBaseDefs.TYPE_SqlException,
                    FrameworkBaseDefs.TYPE_ExceptionConfig,
                    FrameworkBaseDefs.TYPE_WebException,
                    FrameworkBaseDefs.TYPE_SocketException,
                    TYPE_ExceptionActivation,
                    TYPE_RemotingException,
                    TYPE_ExceptionAMODSO,
                    TYPE_Win32Exception,
                    FrameworkBaseDefs.TYPE_ExceptionSqlExecuter,
                    TYPE_SoapException,
                    TYPE_ExceptionPagePrint,
                    TYPE_InvalidPrinterException);
                if (exception != null)
                {
                    // Web errors are logged at Warning level, and the status text from WebUtils is
                    // used both in the log and as the details of the message box.
                    WebException webException = exception as WebException;
                    if (webException != null)
                    {
                        String report = WebUtils.WebExceptionStatusToString(webException);
                        LogRecord logRecord = new LogRecord("MideLia.ExceptionShow (web exception)",
                            LogLevel.Warning, "Web exception: " + report, aException);

                        // aWriteLogToFile chooses AlviRen.LocalWrite over AlviRen.Write. The same
                        // choice is repeated in every branch except the config, Adomd and
                        // custom-handler paths.
                        if (aWriteLogToFile)
                            AlviRen.Instance.LocalWrite(logRecord);
                        else
                            AlviRen.Instance.Write(logRecord);

                        AdvancedMessageBox.Show(ParentForMessageBoxGet(), WebUtils.WebExceptionErrorMessage,
                            null, MessageBoxButtons.OK, MessageBoxIcon.Error, report);
                        return;
                    }

                    System.Net.Sockets.SocketException socketException = exception as System.Net.Sockets.SocketException;
                    if (socketException != null)
                    {
                        LogRecord logRecord = new LogRecord("MideLia.ExceptionShow (socket exception)",
                            LogLevel.Warning, "Socket exception: " + socketException.Message, aException);

                        if (aWriteLogToFile)
                            AlviRen.Instance.LocalWrite(logRecord);
                        else
                            AlviRen.Instance.Write(logRecord);

                        AdvancedMessageBox.Show(ParentForMessageBoxGet(),
                            ResourceUtils.StringGet("SocketException_ErrorOccured", _resourceAssembly),
                            null, MessageBoxButtons.OK, MessageBoxIcon.Error, socketException.Message);
                        return;
                    }

                    // KnownSqlExceptionProcess shows its own message for the license markers.
                    // Either way the method returns here, so an SQL exception never reaches the
                    // generic fatal path.
                    System.Data.SqlClient.SqlException sqlException = exception as System.Data.SqlClient.SqlException;
                    if (sqlException != null)
                    {
                        // Если ошибка - известна, то не обрабатываем ее здесь на общих основаниях 
                        if (!KnownSqlExceptionProcess(sqlException))
                        {
                            LogRecord logRecord = new LogRecord("MideLia.ExceptionShow (sql exception)",
                                LogLevel.Error, "Sql exception: " + sqlException.Message, aException);

                            if (aWriteLogToFile)
                                AlviRen.Instance.LocalWrite(logRecord);
                            else
                                AlviRen.Instance.Write(logRecord);

                            AdvancedMessageBox.Show(ParentForMessageBoxGet(),
                                ResourceUtils.StringGet("SqlException_ErrorOccured", _resourceAssembly),
                                null, MessageBoxButtons.OK, MessageBoxIcon.Error, sqlException.Message);
                        }
                        return;
                    }

                    System.Runtime.InteropServices.COMException comException =
                        exception as System.Runtime.InteropServices.COMException;
                    if (comException != null)
                    {
                        LogRecord logRecord = new LogRecord("MideLia.ExceptionShow (com exception)",
                            LogLevel.Error, "Com exception: " + comException.Message, aException);

                        if (aWriteLogToFile)
                            AlviRen.Instance.LocalWrite(logRecord);
                        else
                            AlviRen.Instance.Write(logRecord);

                        AdvancedMessageBox.Show(ParentForMessageBoxGet(),
                            ResourceUtils.StringGet("ComException_ErrorOccured", _resourceAssembly),
                            null, MessageBoxButtons.OK, MessageBoxIcon.Error, comException.Message);
                        return;
                    }

                    ExceptionAMODSO exceptionAMODSO = exception as ExceptionAMODSO;
                    if (exceptionAMODSO != null)
                    {
                        LogRecord logRecord = new LogRecord("MideLia.ExceptionShow (analysis server exception)",
                            LogLevel.Error, "Analysis server exception: " + exceptionAMODSO.Message, aException);

                        if (aWriteLogToFile)
                            AlviRen.Instance.LocalWrite(logRecord);
                        else
                            AlviRen.Instance.Write(logRecord);

                        AdvancedMessageBox.Show(ParentForMessageBoxGet(),
                            ResourceUtils.StringGet("ExceptionAMODSO_ErrorOccured", _resourceAssembly),
                            null, MessageBoxButtons.OK, MessageBoxIcon.Error, exceptionAMODSO.Message);
                        return;
                    }

                    ExceptionConfig exception1 = exception as ExceptionConfig;
                    if (exception1 != null)
                    {
                        // The last ConfigurationErrorsException in the config exception's chain
                        // supplies both the log text and the formatted details shown to the user.
                        System.Configuration.ConfigurationErrorsException
                            exceptionQ = (System.Configuration.ConfigurationErrorsException)
                                ExceptionUtils.InnerFindLast(exception1,
                                    FrameworkBaseDefs.TYPE_ConfigurationErrorsException);
                        LogRecord logRecord = new LogRecord("MideLia.ExceptionShow (config exception)",
                            LogLevel.Fatal, "cofig exception: " + exceptionQ.Message, aException);

                        // Local writing is chosen when the caller asks for it or the log
                        // configuration section is invalid, except for SharedUserFile errors,
                        // which always go through Write. For example: aWriteLogToFile false, log
                        // section invalid, another ConfigKind gives LocalWrite.
                        if ((aWriteLogToFile || !ConfigUtils.IsLogSectionValid) && exception1.ConfigKind != ConfigKind.SharedUserFile)
                            AlviRen.Instance.LocalWrite(logRecord);
                        else
                            AlviRen.Instance.Write(logRecord);

                        AdvancedMessageBox.Show(ParentForMessageBoxGet(),
                            ResourceUtils.StringGet("ConfigException_ErrorOccured", _resourceAssembly),
                            null, MessageBoxButtons.OK, MessageBoxIcon.Error,
                            ExceptionUtils.ConfigExceptionFormat(exceptionQ));
                        // Configuration errors end the application after the user closes the
                        // message box.
                        ExitPerform();
                        return;
                    }

                    ExceptionActivation exceptionA = exception as ExceptionActivation;
                    if (exceptionA != null)
                    {
                        // Logged at Stop level with the server name and no attached exception, and
                        // the application then exits like it does for config errors.
                        LogRecord logRecord = new LogRecord("MideLia.ExceptionShow (activation exception)",
                            LogLevel.Stop, string.Format("Activation exception: {0}(On server - {1})",
                            exceptionA.Message, _Server), (Exception)null);
                        
                        if (aWriteLogToFile)
                            AlviRen.Instance.LocalWrite(logRecord);
                        else
                            AlviRen.Instance.Write(logRecord);

                        AdvancedMessageBox.Show(ParentForMessageBoxGet(),
                            ResourceUtils.StringGet("ActivationException_ErrorOccured", _resourceAssembly),
                            null, MessageBoxButtons.OK, MessageBoxIcon.Error, exceptionA.Message);
                        ExitPerform();
                        return;
                    }

                    System.Runtime.Remoting.RemotingException exceptionRe = exception as System.Runtime.Remoting.RemotingException;
                    if (exceptionRe != null)
                    {
                        LogRecord logRecord = new LogRecord("MideLia.ExceptionShow (remoting exception)",
                            LogLevel.Error, exceptionRe.Message, aException);

                        if (aWriteLogToFile)
                            AlviRen.Instance.LocalWrite(logRecord);
                        else
                            AlviRen.Instance.Write(logRecord);

                        AdvancedMessageBox.Show(ParentForMessageBoxGet(),
                            ResourceUtils.StringGet("OlapExecutorException_ErrorOccured", _resourceAssembly),
                            null, MessageBoxButtons.OK, MessageBoxIcon.Error, exceptionRe.Message);
                        return;
                    }

                    ExceptionSQLExecuter exceptionSE = exception as ExceptionSQLExecuter;
                    if (exceptionSE != null)
                    {
                        LogRecord logRecord = new LogRecord("MideLia.ExceptionShow (sqlExecuter exception)",
                            LogLevel.Error, exceptionSE.Message, aException);

                        if (aWriteLogToFile)
                            AlviRen.Instance.LocalWrite(logRecord);
                        else
                            AlviRen.Instance.Write(logRecord);

                        AdvancedMessageBox.Show(ParentForMessageBoxGet(),
                            ResourceUtils.StringGet("SqlExecutorException_ErrorOccured", _resourceAssembly),
                            null, MessageBoxButtons.OK, MessageBoxIcon.Error, exceptionSE.Message);
                        return;
                    }

                    // Only two Win32 cases are handled here. Any other Win32Exception fails the
                    // Soap, page-print and printer casts below and goes on to the Adomd checks and
                    // then the generic fatal path.
                    Win32Exception winE = exception as Win32Exception;
                    if (winE != null)
                    {
                        // A window-handle failure in the DevExpress scrollbar's delayed update is
                        // dropped with no log record and no message box; the only trace left is
                        // the Tracer write at the start.
                        if ((winE.Message == "Error creating window handle.") &&
                            (winE.StackTrace.Contains("DevExpress.XtraEditors.ScrollBarBase.DelayedUpdate()")))
                        {
                            // if it is "error creating window handle" in devexpress's scrollbar - then just nothing to do
                            return;
                        }
                        // Detected by a frame in the stack trace. A failure while starting a print
                        // job is logged at Message level together with screenshots of the open
                        // forms.
                        if (winE.StackTrace.Contains("System.Drawing.Printing.StandardPrintController.OnStartPrint(PrintDocument document, PrintEventArgs e)"))
                        {
                            // В случае ошибки печати отравляем на сервер скрины
                            Bitmap[] screenShots = null;
                            // A screenshot failure is only traced, so the log record is still
                            // written with null screenshots.
                            try
                            {
                                screenShots = ScreenShotsGet();
                            }
                            catch (Exception ex)
                            {
                                Tracer.WriteError("MideLia.Win32Exception - Print.MakingScreenShotsFailed", ex);
                            }

                            // ActiveUserInfo returns null instead of throwing when the user info
                            // can't be fetched, so building this record can't fail on it.
                            LogRecord logRecord = new LogRecord("MideLia.ExceptionShow (Win32Exception - Print)",
                                LogLevel.Message,
                                String.Format("Message: {0} NativeErrorCode: {1}", winE.Message, winE.NativeErrorCode),
                                winE.InnerException, ActiveUserInfo, screenShots);

                            if (aWriteLogToFile)
                                AlviRen.Instance.LocalWrite(logRecord);
                            else
                                AlviRen.Instance.Write(logRecord);

                            AdvancedMessageBox.Show(ParentForMessageBoxGet(),
                                ResourceUtils.StringGet("PrintException_ErrorOccured", _resourceAssembly),
                                null, MessageBoxButtons.OK, MessageBoxIcon.Error, winE.Message);

                            return;
                        }

                    }

                    SoapException soapE = exception as SoapException;
                    if (soapE != null)
                    {
                        LogRecord logRecord = new LogRecord("MideLia.ExceptionShow (soap exception)",
                            LogLevel.Error, soapE.Message, aException);

                        if (aWriteLogToFile)
                            AlviRen.Instance.LocalWrite(logRecord);
                        else
                            AlviRen.Instance.Write(logRecord);

                        AdvancedMessageBox.Show(ParentForMessageBoxGet(),
                            ResourceUtils.StringGet("SoapException_ErrorOccured", _resourceAssembly),
                            null, MessageBoxButtons.OK, MessageBoxIcon.Error, soapE.Message);
                        return;
                    }

                    // Page-print errors log BaseException as the attached exception and show its
                    // message, not the message of the wrapper.
                    ExceptionPagePrint printE = exception as ExceptionPagePrint;
                    if (printE != null)
                    {
                        // В случае ошибки печати отравляем на сервер скрины
                        Bitmap[] screenShots = null;
                        try
                        {
                            screenShots = ScreenShotsGet();
                        }
                        catch (Exception ex)
                        {
                            Tracer.WriteError("MideLia.ExceptionPagePrint.MakingScreenShotsFailed", ex);
                        }

                        LogRecord logRecord = new LogRecord("MideLia.ExceptionShow (print exception)",
                            LogLevel.Message, printE.Message, printE.BaseException, ActiveUserInfo, screenShots);

                        if (aWriteLogToFile)
                            AlviRen.Instance.LocalWrite(logRecord);
                        else
                            AlviRen.Instance.Write(logRecord);

                        AdvancedMessageBox.Show(ParentForMessageBoxGet(),
                            ResourceUtils.StringGet("PrintException_ErrorOccured", _resourceAssembly),
                            null, MessageBoxButtons.OK, MessageBoxIcon.Error, printE.BaseException.Message);

                        return;
                    }

                    // Same screenshot handling as the other print branches, but logged at Warning
                    // level with the full aException attached.
                    System.Drawing.Printing.InvalidPrinterException invalidPrinterE = exception as System.Drawing.Printing.InvalidPrinterException;
                    if (invalidPrinterE != null)
                    {
                        // В случае ошибки печати отравляем на сервер скрины
                        Bitmap[] screenShots = null;
                        try
                        {
                            screenShots = ScreenShotsGet();
                        }
                        catch (Exception ex)
                        {
                            Tracer.WriteError("MideLia.InvalidPrinterException.MakingScreenShotsFailed", ex);
                        }

                        LogRecord logRecord = new LogRecord("MideLia.ExceptionShow (invalid printer exception)",
                            LogLevel.Warning, invalidPrinterE.Message, aException, ActiveUserInfo, screenShots);

                        if (aWriteLogToFile)
                            AlviRen.Instance.LocalWrite(logRecord);
                        else
                            AlviRen.Instance.Write(logRecord);

                        AdvancedMessageBox.Show(ParentForMessageBoxGet(),
                            ResourceUtils.StringGet("InvalidPrinterException_ErrorOccured", _resourceAssembly),
                            null, MessageBoxButtons.OK, MessageBoxIcon.Error, invalidPrinterE.Message);

                        return;
                    }
                }

                // если это ошибки AdOMDServer
                Exception
                    eQUOM = ExceptionUtils.InnerFindFirst(aException, typeof(AdomdErrorResponseException)),
                    eQUO = ExceptionUtils.InnerFindFirst(aException, typeof(AdomdUnknownResponseException)),
                    eQo = ExceptionUtils.InnerFindFirst(aException, typeof(ExceptionASReturnedErrorsInMDDataSet));
                // Reached when no earlier branch returned. The report text is taken in priority
                // order: the Error response, then the Unknown response, then the dataset errors
                // with their error text appended. For example, if only an
                // AdomdErrorResponseException is found, the source reads "MideLia.ExceptionShow
                // (AdomdErrorResponseException exception)".
                if ((eQUOM != null) || (eQUO != null) || (eQo != null))
                {
                    string report;
                    if (eQUOM != null)
                        report = eQUOM.Message;
                    else if (eQUO != null)
                        report = eQUO.Message;
                    else
                        report = eQo.Message + Environment.NewLine + Environment.NewLine +
                            ((ExceptionASReturnedErrorsInMDDataSet)eQo).ErrorsTextGet();

                    // Вывод сообщения об ошибке
                    LogRecord logRecord = new LogRecord("MideLia.ExceptionShow " + (eQo != null ?
                        "ExceptionASReturnedErrorsInMDDataSet" :
                            ("(Adomd" + (eQUOM != null ? "Error" : "Unknown") + "ResponseException")) +
                        " exception)", LogLevel.Error, report, aException);
                    // Always goes through Write; aWriteLogToFile is not used in this branch.
                    AlviRen.Instance.Write(logRecord);

                    AdvancedMessageBox.Show(ParentForMessageBoxGet(),
                        ResourceUtils.StringGet("AdomdErrorResponseException_ErrorOccured", _resourceAssembly),
                        null, MessageBoxButtons.OK, MessageBoxIcon.Error, report);

                    // Если форма, на которой возникла ошибка - закрываем ее
                    Form form = AdvancedForm.LastActiveForm;
                    // The last active form gets DialogResult Cancel so that a modal form closes
                    // after the query error.
                    if (form != null)
                    {
                        // Setting DialogResult from a non-UI thread is marshalled through Invoke
                        // onto the thread that owns the form.
                        if (form.InvokeRequired)
                            form.Invoke(new MethodInvoker(() => { form.DialogResult = DialogResult.Cancel; }));
                        else
                            form.DialogResult = DialogResult.Cancel;
                    }
                    return;
                }

                {
                    // Если ничего не нашлось - то общая ошибка
                    LogRecord logRecord = new LogRecord("MideLia.ExceptionShow (unhandled exception)", LogLevel.Fatal,
                        aException.Message, aException);
                    // Fallback for everything else, at Fatal level. With a custom handler, the
                    // handler gets the record and the application exits. No screenshots are taken
                    // and nothing is written through AlviRen here.
                    if (CustomFatalErrorHandler != null)
                    {
                        CustomFatalErrorHandler(logRecord);
                        ExitPerform();
                    }
                    else
                    {
                        // Отправляем на сервер скрины
                        Bitmap[] screenShots = null;
                        try
                        {
                            // Если вылезла ошибка с блокировкой, то скрины слать не будем
                            if (ExceptionUtils.InnerFindFirst(aException, typeof(ExceptionLockHelper)) == null)
                            {
                                screenShots = ScreenShotsGet();
                            }
                        }
                        catch (Exception ex)
                        {
                            Tracer.WriteError("MideLia.FatalError.MakingScreenShotsFailed", ex);
                        }

                        // The record is rebuilt so that it carries the user info and the
                        // screenshots, which the first record left out.
                        logRecord = new LogRecord("MideLia.ExceptionShow (unhandled exception)",
                            LogLevel.Fatal, aException.Message, aException, ActiveUserInfo, screenShots);

                        if (aWriteLogToFile)
                            AlviRen.Instance.LocalWrite(logRecord);
                        else
                            AlviRen.Instance.Write(logRecord);

                        // ExitPerform runs whether or not showing the message box throws, so a
                        // fatal error always ends the application.
                        try
                        {
                            AdvancedMessageBox.Show(ParentForMessageBoxGet(),
                                ResourceUtils.StringGet(MideLia_MSG_InternalError, _resourceAssembly),
                                ResourceUtils.StringGet(MideLia_MSG_InternalErrorCaption, _resourceAssembly),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);

                            ExitPerform();
                        }
                        catch
                        {
                            ExitPerform();
                        }
                    }
                }
            }
            catch (ExceptionLoggerFailure exceptionLoggerFailure)
            {
                // Goes back through the top of ExceptionShow, where the ExceptionLoggerFailure
                // branch shows the failed records and exits.
                ExceptionShow(exceptionLoggerFailure);
            }
        }


        /// <summary>
        /// Marks shutdown, closes the trace files, then takes one of three paths. If the login form
        /// is open, only it is closed. If only a main UserControl is set, all forms are closed and
        /// the UserControl shuts down. Otherwise all forms are closed and Application.Exit runs.
        /// </summary>
        public static void ExitPerform()
        {
            _Terminating = true;

            //Не открываются более лог файлы
            Tracer.Close();

            // Если логин форма открыта - закрываем ее
            if (_loginForm != null && !_loginForm.IsDisposed)
            {
                _loginForm.Close();
                // Returning here skips Application.Exit; closing the login form is left to end the
                // session.
                return;
            }

            // Если главной формы не существует, но существует в статическом состоянии UC - закрываем ее
            if (_mainForm == null && _mainUC != null)
            {
                // Хитровывернутый цикл закрытия всех окон нужен,
                // т.к. открытые в данный момент формы - похоже могут менять свою коллекцию
                try
                {
                    // Goes backwards because each Close can remove the form from
                    // Application.OpenForms. Any exception stops the loop but is swallowed, so the
                    // shutdown still goes on.
                    for (int formIndex = Application.OpenForms.Count - 1; formIndex >= 0; formIndex--)
                    {
                        Application.OpenForms[formIndex].Close();
                    }

                }
                catch { }
                // In browser-hosted mode there is no main form whose closing would end the
                // application, so shutdown is handed to the UserControl.
                _mainUC.ExitPerform();
                return;
            }

            // В противном случае - стандартная формочка эксита
            try
            {
                for (int formIndex = Application.OpenForms.Count - 1; formIndex >= 0; formIndex--)
                {
                    Application.OpenForms[formIndex].Close();
                }
            }
            catch { }
            Application.Exit();
        }
        /// <summary>
        /// Метод позволяет определить - является ли переданное исключение известным значением
        /// </summary>
        /// <param name="aException">Исключение - о котором мы хотим получить информацию</param>
        public static bool KnownExceptionCheck(Exception aException)
        {
            string message;
            // The message is thrown away; only the true or false result is returned.
            return KnownExceptionCheck(aException, out message);
        }

        /// <summary>
        /// Метод позволяет определить - является ли переданное исключение известным значением.
        /// Если так - то метод возвращает текст ошибки
        /// </summary>
        /// <param name="aException">Исключение - о котором мы хотим получить информацию</param>
        /// <param name="aMessage">Отчет об ошибке</param>
        public static bool KnownExceptionCheck(Exception aException, out String aMessage)
        {
            // Searches for a smaller set of types than ExceptionShow and adds
            // AdomdConnectionException, which ExceptionShow does not search for. A web error
            // yields the WebUtils status text; the other types yield their Message.
            Exception exception = ExceptionUtils.InnerAnyOfFind(aException,
                FrameworkBaseDefs.TYPE_SqlException, FrameworkBaseDefs.TYPE_WebException,
                FrameworkBaseDefs.TYPE_SocketException, FrameworkBaseDefs.TYPE_COMException, 
                TYPE_RemotingException, TYPE_AdomdConnectionException);

            if (exception != null)
            {
                // Если веб-эксепшн - то обработаем его логику здесь
                WebException webException = exception as WebException;
                if (webException != null)
                {
                    aMessage = WebUtils.WebExceptionStatusToString(webException);
                    return true;
                }

                // Cокет эксепшн
                System.Net.Sockets.SocketException socketException = exception as System.Net.Sockets.SocketException;
                if (socketException != null)
                {
                    aMessage = socketException.Message;
                    return true;
                }

                // Эксепшн запроса к БД
                System.Data.SqlClient.SqlException sqlException = exception as System.Data.SqlClient.SqlException;
                if (sqlException != null)
                {
                    aMessage = sqlException.Message;
                    return true;
                }

                // Com эксепшн
                System.Runtime.InteropServices.COMException comException = exception as System.Runtime.InteropServices.COMException;
                if (comException != null)
                {
                    aMessage = comException.Message;
                    return true;
                }

                // Remoting Exception
                System.Runtime.Remoting.RemotingException remotingException = exception as System.Runtime.Remoting.RemotingException;
                if (remotingException != null)
                {
                    aMessage = remotingException.Message;
                    return true;
                }

                // Connection Exception
                AdomdConnectionException adomdConnectionException = exception as AdomdConnectionException;
                if (adomdConnectionException != null)
                {
                    aMessage = adomdConnectionException.Message;
                    return true;
                }
            }

            // Если ошибки нет
            aMessage = string.Empty;
            return false;
        }



        /// <summary>
        /// Initializes the application.
        /// </summary>
        public static void Initialize()
        {
            // Uses +=, so each call adds one more subscription; calling it twice formats through
            // the handler twice.
            ResourceUtils.EventCustomStringFormat += new EventCustomStringFormat(CustomStrings.Instance.OnEventCustomStringFormat);
        }

        /// <summary>
        /// Сохраняет запомненную форму для отображения сообщения об ошибке в случае ее открытия
        /// </summary>
        public static void LoginFormSet(LoginFormBase aLoginForm)
        {
            // Эта настройка нужна для открытия форм лога о ошибках, чтобы не было перекрытия логин формой
            _loginForm = aLoginForm;
        }

        /// <summary>
        /// Сохраняет запомненную форму для отображения сообщения об ошибке в случае ее открытия
        /// </summary>
        public static void MainFormSet(Form aForm)
        {
            // Эта настройка нужна для открытия форм лога о ошибках, чтобы не было перекрытия логин формой
            _mainForm = aForm;
            // Clearing the login form makes ParentForMessageBoxGet and ExitPerform use the main
            // form from now on.
            _loginForm = null;
        }
        /// <summary>
        /// Сохраняет запомненную форму для отображения сообщения об ошибке в случае ее открытия
        /// </summary>
        public static void MainUCSet(MainUCBase aMainUC)
        {
            // Эта настройка нужна для открытия форм лога о ошибках, чтобы не было перекрытия логин формой
            _mainUC = aMainUC;
            // _mainForm stays as it was. If it is null, ExitPerform takes the UserControl path and
            // message boxes get no owner.
            _loginForm = null;
        }

        public static Bitmap[] ScreenShotsGet()
		{
            IntPtr[] handles = null;
            Form[] forms = null;
            // Either array may be null when there are no qualifying forms or the application is
            // not hosted in a browser.
            ApplicationFormsGet(out handles, out forms);
            return ScreenShotManager.ScreenShotsGet(handles, forms);
        }

        public static void ServerApplicationInit()
        {
            // Запускаем поток для ревизии активных пользователей системы
            BackgroundWorkerEx worker = new BackgroundWorkerEx(new DoWorkEventHandlerEx(ActiveUsersWorker_EventDoWork), true);
        }

        public static bool UserLogin()
        {
            // Если версия лицензии не поддерживает множество пользователей
            if (!MultipleUserLogonRestricted)
                return true;

            // Only reached when the license limits the user count. A server refusal returns false
            // and starts no ping worker.
            if (!_ActiveUser.UserLogin())
                return false;

            // Запускаем поток для пинга сервера о присутствии пользователей в системе
            BackgroundWorkerEx worker = new BackgroundWorkerEx();
            // The completion handler runs on the worker thread, so it never waits for the UI
            // thread.
            worker.CompleteOnBackgroundThread = true;
            // Kept in a static field so that UserLogout can abort and join this thread.
            _userPingWorker = worker;
            _userPingWorker.EventDoWork += new DoWorkEventHandlerEx(UserPingWorker_EventDoWork);
            _userPingWorker.EventWorkCompleted += new RunWorkerCompletedEventHandlerEx(UserPingWorker_EventWorkCompleted);
            _userPingWorker.Work();

            return true;
        }

        public static bool UserLogout(out string aErrorMessage)
        {
            aErrorMessage = null;
            // Если версия лицензии не поддерживает множество пользователей
            if (!MultipleUserLogonRestricted)
                return true;

            if (_ActiveUser == null)
                return true;

            try
            {
                // The local copy lets the null check run once; Abort and Join still go through the
                // field.
                BackgroundWorkerEx worker = _userPingWorker;
                if (worker != null)
                {
                    Tracer.DebugWrite("Client: Logout. Aborting and joining thread: " + _ActiveUser.Login);
                    // Abort raises ThreadAbortException inside the sleep or verification. Join
                    // then waits for the thread to end, so no ping overlaps the server logout
                    // below.
                    _userPingWorker.Abort();
                    bool joined = _userPingWorker.Join(null, true);
                    Tracer.DebugWrite("Client: Logout. Thread joined: " + _ActiveUser.Login);
                }

                _ActiveUser.UserLogout();
            }
            catch (Exception ex)
            {
                // On failure _ActiveUser stays set and false is returned. The record is at Error
                // level with aErrorMessage filled when KnownExceptionCheck recognizes the cause;
                // otherwise it is Fatal and aErrorMessage is empty.
                string errMessage = String.Format("Failed to log out user '{0}'", _ActiveUser.Login);
                LogRecord logRecord = new LogRecord("MideLia.UserLogout",
                    KnownExceptionCheck(ex, out aErrorMessage) ? LogLevel.Error : LogLevel.Fatal, errMessage, ex);
                AlviRen.Instance.Write(logRecord);
                return false;
            }
            // Cleared only after a successful server logout, so a failed logout can be tried again
            // with the same user.
            _ActiveUser = null;

            return true;
        }

        #region static properties
        /// <summary>
        /// Текущий пользователь.
        /// </summary>
        public static LorsaZo.Business.LoginBaseClass ActiveUser
        {
            get { return _ActiveUser; }
            set { _ActiveUser = value; }
        }

        /// <summary>
        /// Код текущего пользователя.
        /// </summary>
        public static int ActiveUserID
        {
            get { return _ActiveUserID; }
            set { _ActiveUserID = value; }
        }

        public static ApplicationUserInfo ActiveUserInfo
        {
            get
            {
                try
                {
                    // Fetched from the server once and then cached. If the fetch throws, null is
                    // returned, and the next read tries again because the field is still null.
                    if ((_ActiveUserInfo == null) && (_ActiveUser != null))
                        _ActiveUserInfo = _ActiveUser.ApplicationUserInfoGet();
                    return _ActiveUserInfo;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Имя текущего пользователя.
        /// </summary>
        public static string ActiveUserName
        {
            get { return _ActiveUserName; }
            set { _ActiveUserName = value; }
        }

        /// <summary>
        /// Список текущих пользователей.
        /// </summary>
        public static Dictionary<int, UserAppInfo> ActiveUsers
        {
            get
            {
                // The field is read once into a local, created if null and stored, so a caller
                // always gets a dictionary.
                Dictionary<int, UserAppInfo> result = _ActiveUsers;
                if (result == null)
                {
                    result = new Dictionary<int, UserAppInfo>();
                    _ActiveUsers = result;
                }
                return result;
            }
        }

        /// <summary>
        /// Доступ к действиям
        /// </summary>
        public static DesignerAction AllowedActions
        {
            get { return _AllowedActions; }
            set { _AllowedActions = value; }
        }

        /// <summary>
        /// Доступ к вычислениям
        /// </summary>
        public static bool CalculationsAllowed
        {
            get { return _CalculationsAllowed; }
            set { _CalculationsAllowed = value; }
        }

        /// <summary>
        /// Доступ к показу диаграм в отчетах
        /// </summary>
        public static bool ChartsAllowed
        {
            get { return _ChartsAllowed; }
            set { _ChartsAllowed = value; }
        }

        /// <summary>
        /// Доступ к кубам
        /// </summary>
        public static bool CubAllowed
        {
            get { return _CubAllowed; }
            set { _CubAllowed = value; }
        }

        /// <summary>
        /// Culture для отчетов
        /// </summary>
        public static int CurrentReportLCID
        {
            get 
            {
                // A value of -1 means no report culture is set in the shared file settings. For
                // example, 1049 returns 1049, and -1 falls back to the LCID of the current
                // framework culture.
                int reportLCID = BATSharedFileSettings.Instance.ReportLCID;
                if (reportLCID != -1)
                    return reportLCID;
                else
                    return FrameworkBaseDefs.CurrentCulture.LCID;
            }
        }

         /// <summary>
        /// Настройки.
        /// </summary>
        public static DefaultSetting DefaultSettings
        {
            get { return _DefaultSettings; }
            set { _DefaultSettings = value; }
        }

        /// <summary>
        /// Доступ к дрилтру
        /// </summary>
        public static bool DrillthroughAllowed
        {
            get { return _DrillthroughAllowed; }
            set { _DrillthroughAllowed = value; }
        }

        /// <summary>
        /// Максимальное кол-во строк во время drillthrough
        /// </summary>
        public static int DrillthroughMaxRows
        {
            get { return _DrillthroughMaxRows; }
            set { _DrillthroughMaxRows = value; }
        }

        /// <summary>
        /// Доступ к экспортам
        /// </summary>
        public static ExportsAllowed ExportsAllowed
        {
            get { return _ExportsAllowed; }
            set { _ExportsAllowed = value; }
        }

        /// <summary>
        /// Список типов форм, для которых не надо отправлять скриншоты
        /// </summary>
        public static List<Type> IgnoredFormTypes
        {
            get
            {
                // The returned list is the shared, mutable instance. Types added to it are also
                // left out by ApplicationFormsGet, and so by every screenshot.
                if (_IgnoredFormTypes == null)
                {
                    List<Type> formList = new List<Type>();
                    formList.Add(typeof(WorkingForm));
                    _IgnoredFormTypes = formList;
                }
                return _IgnoredFormTypes;
            }
        }

        /// <summary>
        /// Дополнительная информация о пользователе, заносящаяся в лог в строке Login
        /// </summary>
        public static string LoginInfo
        {
            get { return _LoginInfo; }
            set { _LoginInfo = value; }
        }

        /// <summary>
        /// Тип модуля.
        /// </summary>
        public static ModuleType ModuleType
        {
            get { return _ModuleType; }
            set { _ModuleType = value; }
        }

        /// <summary>
        /// Производит проверку лицензии, если таковая загружена
        /// </summary>
        public static bool MultipleUserLogonRestricted
        {
            get
            {
                // Если версия лицензии не поддерживает множество пользователей
                if (_ModuleType == ModuleType.mtAdmin && _Restrictions.AdminUsersCountLimited)
                    return true;
                if (_ModuleType == ModuleType.mtReport && _Restrictions.ReportUsersCountLimited)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Отключение проверки версий клиента и сервера
        /// </summary>
        public static bool NoVersionCheck
        {
            get { return _NoVersionCheck; }
            set { _NoVersionCheck = value; }
        }

        /// <summary>
        /// Доступ к НРП
        /// </summary>
        public static bool NRPAllowed
        {
            get { return _NRPAllowed; }
            set { _NRPAllowed = value; }
        }

        /// <summary>
        /// Доступ к OlapActions
        /// </summary>
        public static bool OlapActionsAllowed
        {
            get { return _OlapActionsAllowed; }
            set { _OlapActionsAllowed = value; }
        }

        /// <summary>
        /// Доступ к наличию страниц в отчетах
        /// </summary>
        public static bool PagesAllowed
        {
            get { return _PagesAllowed; }
            set { _PagesAllowed = value; }
        }

        /// <summary>
        /// Доступ к печати
        /// </summary>
        public static bool PrintAllowed
        {
            get { return _PrintAllowed; }
            set { _PrintAllowed = value; }
        }

        /// <summary>
        /// Заменять " " на "&nbsp;"
        /// </summary>
        public static bool ReplaceSpaceWithNBSP
        {
            get { return _ReplaceSpaceWithNBSP; }
            set { _ReplaceSpaceWithNBSP = value; }
        }

        /// <summary>
        /// Ограничения лицензии
        /// </summary>
        public static LicenseRestrictionsClass Restrictions
        {
            get { return _Restrictions; }
            set { _Restrictions = value; }
        }

        /// <summary>
        /// Доступ к расписаниям отчетов
        /// </summary>
        public static bool SchedulesAllowed
        {
            get { return _SchedulesAllowed; }
            set { _SchedulesAllowed = value; }
        }

        /// <summary>
        /// SQL-сервер.
        /// </summary>
        public static string Server
        {
            get { return _Server; }
            set { _Server = value; }
        }

        /// <summary>
        /// Экземпляр SQL-сервера.
        /// </summary>
        public static string ServerInstance
        {
            get { return _ServerInstance; }
            set { _ServerInstance = value; }
        }

        /// <summary>
        /// Whether to show hint windows.
        /// </summary>
        public static bool ShowHints
        {
            get { return _ShowHints; }
            set { _ShowHints = value; }
        }

        /// <summary>
        /// Приложении в процессе терминирования.
        /// </summary>
        public static bool Terminating
        {
            // ExitPerform sets this to true; nothing in this class sets it back.
            get { return _Terminating; }
            set { _Terminating = value; }
        }

        /// <summary>
        /// Включить/выключить детальное логгирование выполнения запросов к серверу аналитики
        /// </summary>
        public static bool TestMDX
        {
            get { return _TestMDX; }
            set { _TestMDX = value; }
        }

        /// <summary>
        /// Пользователь сделал выход при панели логона
        /// </summary>
        public static bool UserChoseExitOnConfirmLogin
        {
            get { return _UserChoseExitOnConfirmLogin; }
            set { _UserChoseExitOnConfirmLogin = value; }
        }

        /// <summary>
        /// Текущая windows-идентификация пользователя.
        /// </summary>
        public static System.Security.Principal.IIdentity UserIdentity
        {
            // Each read calls WindowsIdentity.GetCurrent and returns a new identity object for the
            // current process user.
            get { return System.Security.Principal.WindowsIdentity.GetCurrent(); }
        }

        /// <summary>
        /// Доступ к записи Write-Back
        /// </summary>
        public static bool WriteBackAllowed
        {
            get { return _WriteBackAllowed; }
            set { _WriteBackAllowed = value; }
        }

        /// <summary>
        /// Доступ к дополнительным действиям при создании отчета
        /// </summary>
        public static bool HideDesigners
        {
            get { return _HideDesigners; }
            set { _HideDesigners = value; }
        }

        /// <summary>
        /// Изменения в логике показа скролбаров окон для работы в web
        /// </summary>
        public static bool IsHostedInBrowser
        {
            // ApplicationFormsGet adds the main UserControl's handle to the screenshot handles
            // only when this is true.
            get { return _IsHostedInBrowser; }
            set { _IsHostedInBrowser = value; }
        }

        /// <summary>
        /// Текущий пользователь является администратором
        /// </summary>
        public static bool IsAdminUser
        {
            get { return _IsAdminUser; }
            set { _IsAdminUser = value; }
        }

        /// <summary>
        /// Количество элементов является "связанным" с тем или иным элементов
        /// </summary>
        public static bool IsChildrenCount
        {
            get { return _IsChildrenCount; }
            set { _IsChildrenCount = value; }
        }

        /// <summary>
        /// Настройка задержки для всплывающих окон
        /// </summary>
        public static int HintDelay
        {
            // Starts at 0.
            get { return _HintDelay; }
            set { _HintDelay = value; }
        }
        #endregion
    }
}
