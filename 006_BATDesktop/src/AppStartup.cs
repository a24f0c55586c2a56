/*
 * Starts the desktop application as a single instance and hands a command-line file to a copy that
 * is already running. Main first tries the session-local mutex "BATDesktop". If another copy holds
 * it, Main finds that copy's main window by each localized title, streams the file path to it
 * character by character through WorkbookOpenMessage, and exits. Otherwise the machine-wide mutex
 * in _GlobalMutexLockedIsMyself must also be won before the exception handlers, main form and
 * proxy login handlers are set up and the message loop runs. Both mutex handles are held until
 * Application.Run returns, and a Retry result on the main form restarts the process.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using LorsaZo;
using LorsaZo.Business;
using FormsFramework.Windows.Forms;
using FrameworkBase.Utils;
using BATDesktop;
using BATDesktop.Windows.Forms;

public sealed class AppStartup
{
    /// <summary>
    /// Kept after Application.Run returns so its DialogResult can decide whether to restart.
    /// </summary>
    private static MainForm _mainForm;
    /// <summary>
    /// Session-local single-instance mutex; it may be closed and reopened while waiting for another
    /// copy, and is otherwise closed only after the message loop ends.
    /// </summary>
    private static Mutex _mutexGlobal;
    private static Mutex _mutexMachine;
    /// <summary>
    /// Combined delegate that is subscribed to MideLia.CustomFatalErrorHandler and handed out by
    /// GetCustomFatalErrorHandler.
    /// </summary>
    private static LorsaZo.Windows.Forms.MideLia.DelegateCustomFatalErrorHandler _fatalErrorHandler;
    private static Boolean _settingsChecked = false;

    #region Application Events

    /// <summary>
    /// Last-chance handler for exceptions on any thread; a thrown object that is not an Exception
    /// is wrapped in an ExceptionFramework, so ExceptionShow always receives an Exception.
    /// </summary>
    private static void _CurrentDomain_UnhandledException(Object sender, UnhandledExceptionEventArgs e)
    {
        Exception exception;

        exception = e.ExceptionObject as Exception;

        if (exception == null)
        {
            exception = new FrameworkBase.Exceptions.ExceptionFramework("UnhandledException");
        }

        LorsaZo.Windows.Forms.MideLia.ExceptionShow(exception);
    }

    /// <summary>
    /// Receives exceptions left unhandled in UI-thread event handlers, because the unhandled
    /// exception mode is set to CatchException.
    /// </summary>
    private static void _Application_ThreadException(Object sender, ThreadExceptionEventArgs e)
    {
        LorsaZo.Windows.Forms.MideLia.ExceptionShow(e.Exception);
    }

    /// <summary>
    /// Fatal error hook: the record is written to the log first, then LogsUploadForm is shown
    /// modally, owned by the last active form.
    /// </summary>
    private static void _FatalErrorShow(FrameworkBase.Log.LogRecord record)
    {
        LorsaZo.Log.AlviRen.Instance.Write(new FrameworkBase.Log.LogRecord[] { record });

        using (LogsUploadForm frm = new LogsUploadForm(record))
        {
            frm.ShowDialog(AdvancedForm.LastActiveForm);
        }
    }

    #endregion

    #region Methods

    private static Boolean _GlobalMutexLockedIsMyself()
    {
        Boolean globalMutexIsMine;

        // Machine-wide name, so an instance in another session is refused too. The handle is
        // kept for the whole run, so copies started later in any session are refused.
        _mutexMachine = new Mutex(false, "Global\\BATDesktopGlobal", out globalMutexIsMine);

        if (!globalMutexIsMine)
        {
            AdvancedMessageBox.Show(null, LocalizedStrings.MainFormMessageOnlyOneInstanceAllowed());

            return false;
        }

        return true;
    }

    /// <summary>
    /// Runs before _CreateInstance because SetUnhandledExceptionMode throws once any window has
    /// been created.
    /// </summary>
    private static void _ApplicationInitializeEvents()
    {
        Application.ThreadException += new ThreadExceptionEventHandler(_Application_ThreadException);

        if (!_settingsChecked)
        {
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(_CurrentDomain_UnhandledException);
            // Adds _FatalErrorShow to the _fatalErrorHandler field and subscribes the resulting
            // delegate, so the field and the event carry the same handler.
            LorsaZo.Windows.Forms.MideLia.CustomFatalErrorHandler += (_fatalErrorHandler += _FatalErrorShow);
        }
    }

    private static MainForm _CreateInstance()
    {
        return new MainForm();
    }

    [STAThread]
    private static void Main(String[] args)
    {
        LorsaZo.Windows.Forms.MideLia.Initialize();

        String file = String.Empty;

        if (args.Length > 0)
        {
            // Arguments are rejoined with single spaces, so an unquoted path the shell split at
            // spaces becomes one path again; e.g. args {"C:\My", "File"} give "C:\My File".
            file = String.Join(" ", args);

            // If the joined text is not a valid path, GetFullPath throws and the joined text is
            // kept as it is.
            try
            {
                file = Path.GetFullPath(file);
            }
            catch (Exception) { }
        }

        Boolean globalMutexIsMine;

        // No Global\ prefix, so owning this name means no other copy runs in the current session
        // only.
        _mutexGlobal = new Mutex(false, "BATDesktop", out globalMutexIsMine);

        // already runned
        if (!globalMutexIsMine)
        {
            LanguagesClass languages;

            languages = new LanguagesClass();
            IntPtr mainHwnd;
            Int32 error;

            mainHwnd = IntPtr.Zero;
            error = 0;

            // Polls until the running copy's window is found, or until the mutex can be owned
            // because that copy has exited.
            do
            {
                // Find the main window of the application by it's title
                foreach (LanguageClass language in languages.Values)
                {
                    // It's localized!
                    String actTitle;

                    // Every available language is tried because the running copy may show its
                    // title in a different UI culture than this process.
                    actTitle = ResourceUtils.CustomStringGet("MainForm_Text", typeof(MainForm).Assembly, language.CultureInfo);

                    if ((mainHwnd = FormsFramework.Utils.NativeUtils.FindWindow(null, actTitle)) != IntPtr.Zero)
                    {
                        break;
                    }
                }

                // wait a little while
                if (mainHwnd == IntPtr.Zero)
                {
                    Thread.Sleep(100);
                }

                // error counts the passes starting at 0, so the mutex is reopened on every
                // eleventh pass, about every 1.1 seconds while each pass sleeps 100 ms.
                if (error == 10)
                {
                    // Its own handle would keep the named mutex alive after the other copy exits.
                    _mutexGlobal.Close();
                    _mutexGlobal = new Mutex(false, "BATDesktop", out globalMutexIsMine);
                    error = 0;
                }
                else
                {
                    ++error;
                }
            }
            while ((mainHwnd == IntPtr.Zero) && !globalMutexIsMine);

            // first open it if minimized...
            if (!globalMutexIsMine)
            {
                // Restores the found window even when no file was given.
                FormsFramework.Utils.NativeUtils.WindowOpen(mainHwnd);

                if (!String.IsNullOrEmpty(file))
                {
                    Boolean tryAgain;

                    tryAgain = true;

                    // Protocol: Start until acknowledged, then one Receive per UTF-16 character in
                    // lParam, then Finish; any reply other than ResultOk restarts the whole
                    // transfer from Start. For "C:\a" that is Start, four Receive messages and
                    // Finish.
                    while (tryAgain)
                    {
                        tryAgain = false;

                        // Blocks, retrying every 100 ms, until the other copy accepts the start of
                        // a transfer.
                        while (((IntPtr)FormsFramework.Utils.NativeUtils.SendMessage(mainHwnd, AppPaths.WorkbookOpenMessage, (IntPtr)(Int32)MainForm.IpcMessageKind.Start, IntPtr.Zero)).ToInt32() != (Int32)MainForm.IpcMessageKind.ResultOk)
                        {
                            Thread.Sleep(100);
                        }

                        for (Int32 i = 0; i < file.Length; i++)
                        {
                            if (((IntPtr)FormsFramework.Utils.NativeUtils.SendMessage(mainHwnd, AppPaths.WorkbookOpenMessage, (IntPtr)(Int32)MainForm.IpcMessageKind.Receive, (IntPtr)file[i])).ToInt32() != (Int32)MainForm.IpcMessageKind.ResultOk)
                            {
                                tryAgain = true;

                                break;
                            }
                        }

                        if (((IntPtr)FormsFramework.Utils.NativeUtils.SendMessage(mainHwnd, AppPaths.WorkbookOpenMessage, (IntPtr)(Int32)MainForm.IpcMessageKind.Finish, IntPtr.Zero)).ToInt32() != (Int32)MainForm.IpcMessageKind.ResultOk)
                        {
                            tryAgain = true;
                        }
                    }
                }

                // This copy ends after the hand-over and never shows its own window.
                return;
            }

            // if not allready running...
            if (!_GlobalMutexLockedIsMyself())
            {
                return;
            }
        }
        else
        {
            // Owning the session mutex is not enough, because a copy in another session holds only
            // the machine-wide one.
            if (!_GlobalMutexLockedIsMyself())
            {
                return;
            }
        }

        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        LorsaZo.Windows.Forms.MideLia.ModuleType = ModuleType.mtDesktop;

        _ApplicationInitializeEvents();

        _mainForm = _CreateInstance();
        // An empty FileName means no file was passed on the command line.
        _mainForm.FileName = file;

        LorsaZo.Windows.Forms.MideLia.MainFormSet(_mainForm);

        // Both handlers are set before the registry proxy settings are applied and before the
        // message loop starts, so proxy login errors from licensing and web service calls reach
        // ProxyLoginFormShow.
        BATDesktopLicenser.Proxy.DesktopLicExecutor.ProxyLoginErrorHandler = LorsaZo.Utils.ProxyHelper.ProxyLoginFormShow;
        BATDesktopServiceFramework.Proxy.DesktopWebServiceExecutor.ProxyLoginErrorHandler = LorsaZo.Utils.ProxyHelper.ProxyLoginFormShow;

        LorsaZo.Utils.ProxyHelper.ProxyFromRegSettingsApply();

        Application.Run(_mainForm);

        // Runs after the main form closes; the tracer is closed before the mutexes are released.
        FrameworkBase.Log.Tracer.Close();

        _mutexGlobal.Close();
        _mutexMachine.Close();

        // Retry requests a restart. The mutexes are already closed, so the new process can own them.
        if (_mainForm.DialogResult == DialogResult.Retry)
        {
            Application.Restart();
        }
    }

    /// <summary>
    /// Returns the combined handler built in _ApplicationInitializeEvents, which is null until that
    /// method has run.
    /// </summary>
    public static LorsaZo.Windows.Forms.MideLia.DelegateCustomFatalErrorHandler GetCustomFatalErrorHandler()
    {
        return _fatalErrorHandler;
    }

    #endregion
}
