/*
 * Entry point of the desktop installer. Main registers embedded-assembly resolution and global
 * exception routing, then Run wires up the proxy login handlers, reads the command line, opens a
 * temporary log and, unless NewVersion is passed, defers to any copy already running, before
 * showing the setup wizard. Static fields carry state between these steps: Run records the
 * temporary-process and new-version flags, MainFormRun fills in the starting assembly location,
 * and MainFormGet builds the form that the exception handlers use. If Main's preparation throws,
 * an error box is shown, the exit code becomes 100 and Run is never reached.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Globalization;
using System.Diagnostics;
using System.Reflection;
using System.Security;
using System.Windows.Forms;

using LorsaZo.Windows.Forms;

using FormsFramework;
using FormsFramework.Windows.Forms;

using InstallFramework.Common;
using InstallFramework.Utils;
using InstallFramework.Windows.Forms;

using FrameworkBase.Log;
using FrameworkBase.Utils;
using FrameworkBase.Utils.ConsoleUtils;

using BATDesktopInstall.Wizard;

namespace BATDesktopInstall
{
  public class MainClass
  {
    #region Constants

    private const string CAPTION_NOT_ENOUGH_PERMISSIONS = "Error";
    private const string ERROR_NOT_ENOUGH_PERMISSIONS =
      "Application has insufficient permission to run."; 
    private const string ERROR_INTRANET_NOT_ENOUGH_PERMISSIONS =
      "Application has insufficient permission to run. \n" +
      "This may be because you're running the application from the network share. \n" +
      "Please, copy it to local disk and run from there."; 
    private const int EXITCODE_NOT_ENOUGH_PERMISSIONS = 100;
    private const string METHODNAME_SECURITY_OMIT = "SecurityOmit";
    private const string PROCESS_UID = "BATDesktopInstall";

    #endregion

    #region Class members

    private static readonly Type TYPE_MainClass = typeof(MainClass);

    #endregion

    #region Class properties

    /// <summary>
    /// Points DesktopInstallBO, the installer instance and the wizard at one State object, so all
    /// three share the same state, then copies the installer's version into it. This relies on Run
    /// having already set _isNewVersion.
    /// </summary>
    internal static Form MainFormGet() 
    { 
      AdvancedDefaultLookAndFeel.SkinStyle = SkinStyle.Black;

      SetupWizardDesktop aSetupWizardDesktop = new SetupWizardDesktop(DesktopInstaller.Instance, _isNewVersion);
      Wizard.State.DesktopInstallBO.State =
        DesktopInstaller.Instance.State =
        aSetupWizardDesktop.State;

      aSetupWizardDesktop.State.Version = DesktopInstaller.Instance.Version;

      return aSetupWizardDesktop.Wizard;
    }
    
    #endregion

    #region Class event handlers

    /// <summary>
    /// Both handlers pass the current main form, which is still null if the failure happens before
    /// MainFormGet returns. A non-Exception ExceptionObject becomes null through the as cast.
    /// </summary>
    private static void AppDomain_OnUnhandledException(object aSender, UnhandledExceptionEventArgs aEventArgs)
    {
      ErrorsHandler.ErrorShowAndExit(_mainForm, aEventArgs.ExceptionObject as Exception);
    }
    private static void Application_ThreadException(object aSender, ThreadExceptionEventArgs aEventArgs)
    {
      ErrorsHandler.ErrorShowAndExit(_mainForm, aEventArgs.Exception);
    }

    #endregion

    #region Class methods

    private static void Run(string[] aArgs) 
    {
      MideLia.Initialize();
      BATDesktopLicenser.Proxy.DesktopLicExecutor.ProxyLoginErrorHandler =  new BATDesktopLicenser.Proxy.ProxyLoginErrorDelegate(LorsaZo.Utils.ProxyHelper.ProxyLoginFormShow);
      BATDesktopServiceFramework.Proxy.DesktopWebServiceExecutor.ProxyLoginErrorHandler = new BATDesktopServiceFramework.Proxy.ProxyLoginErrorDelegate(LorsaZo.Utils.ProxyHelper.ProxyLoginFormShow);
      InstallerBase.Instantianate(typeof(DesktopInstaller));

      ArgumentReader args = new ArgumentReader(aArgs);

      //the 'startingAssembly' argument in used to set main assembly location when 
      //running the 'temporary' process
      string sStartingAssemblyLocation = args.ValueGet("startingAssembly");
      if (!string.IsNullOrEmpty(sStartingAssemblyLocation))
      {
        _isTempProcess = true;
        _StartingAssemblyLocation = sStartingAssemblyLocation;
      }

      // This must be set before MainFormRun builds the wizard, which receives the flag.
      _isNewVersion = args.KeyExists("NewVersion");

      string sLogPath = FileTemp.Get("bat_Desktop", "log");
      InstallFramework.InstallFrameworkDefs.LOG_FILE = sLogPath;
      Tracer.ForceInitialize(sLogPath, TraceLevel.Info, TYPE_MainClass.Assembly.GetName().Name);

      // A positive PID recorded under PROCESS_UID means another copy is running, so that process
      // is brought forward and this one returns. Otherwise this process tries to record itself,
      // and if the write fails the check repeats.
      if (!_isNewVersion)
      {
        while (true)
        {
          int iTempPid = InstallApplication.ProcessInfoRead(PROCESS_UID);

          if (iTempPid > 0)
          {
            InstallApplication.ProcessShow(iTempPid);
            return;
          }
          else
          {
            if (InstallApplication.ProcessInfoWrite(PROCESS_UID))
            {
              break;
            }
          }
        }
      }

      // From the installed directory, MainFormRun is handed to TempProcessManager as a callback.
      // In every other case the form runs here, and the finally block removes temporary files only
      // in the temporary process, then closes the log even if the form threw.
      if (DesktopInstaller.Instance.IsInstalled && DesktopInstaller.Instance.IsRunFromInstalledDirectory)
      {
        TempProcessManager.EntryAssemblyExecute(args, MainFormRun);
        return;
      }
      else
      {
        try
        {
          MainFormRun();
        }
        finally
        {
          if (_isTempProcess)
          {
            TempProcessManager.TempFilesDelete();
          }

          Tracer.Close();
        }
      }
    }
    
    private static void MainFormRun() 
    {
      // Without a startingAssembly argument, this process's own assembly becomes the location
      // exposed by StartingAssemblyLocation.
      if (!_isTempProcess)
      {
        _StartingAssemblyLocation = TYPE_MainClass.Assembly.Location;
      }

      Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
      _mainForm = MainFormGet();
      if (_mainForm != null)
      {
        Application.Run(_mainForm);
      }
    }

    private static void SecurityOmit()
    {
      AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(Install.Utils.ResourceManager.AssemblyResolve);
      Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);

      // SetUnhandledExceptionMode must run before any window exists, which holds because Main
      // calls SecurityOmit ahead of Run.
      Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
      AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(AppDomain_OnUnhandledException);
    }
    
    #endregion

    #region Class fields

    private static Form _mainForm;
    private static bool _isNewVersion = false;
    private static bool _isTempProcess = false;
    private static string _StartingAssemblyLocation;
    internal static string StartingAssemblyLocation
    {
      get { return _StartingAssemblyLocation; }
    }

    #endregion

    [STAThread]
    public static void Main(params string[] aArgs)
    {
      try
      {
        Install.Utils.ResourceManager.DefaultNamespace = PROCESS_UID;
        Install.Utils.ResourceManager.EmbeddedAssemblies.AddRange(new string[] {
          "InstallFramework.dll",
          "ICSharpCode.SharpZipLib.dll",
          "BATClientSetupWizard.dll",
          "System.Resources.Extensions.dll"
          });
        // Because the call goes through reflection, an exception inside SecurityOmit reaches the
        // catch wrapped in a TargetInvocationException, which is why the handler reads
        // InnerException.
        TYPE_MainClass.GetMethod(METHODNAME_SECURITY_OMIT, 
          BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
      }
      catch (Exception ex)
      {
        if (ex.InnerException != null)
        {
          Install.Utils.EventLogger.Write(ex.InnerException.Message);
        }

        // A SecurityException from any zone other than MyComputer gets the network-share message.
        // Every other failure gets the generic one, including a failure with no inner exception.
        // Errors from showing the box are swallowed, so the exit code is still set.
        SecurityException sex = ex.InnerException as SecurityException;
        if (sex != null && sex.Zone != SecurityZone.MyComputer)
        {//display error
          try
          {
            MessageBox.Show(null, ERROR_INTRANET_NOT_ENOUGH_PERMISSIONS, 
                            CAPTION_NOT_ENOUGH_PERMISSIONS, MessageBoxButtons.OK, 
                            MessageBoxIcon.Error);
          }
          catch
          {
          }
        }
        else
        {//display error
          try
          {
            MessageBox.Show(null, ERROR_NOT_ENOUGH_PERMISSIONS, 
                            CAPTION_NOT_ENOUGH_PERMISSIONS, MessageBoxButtons.OK, 
                            MessageBoxIcon.Error);
          }
          catch
          {
          }
        }

        Environment.ExitCode = EXITCODE_NOT_ENOUGH_PERMISSIONS;
        return;
      }
      Run(aArgs);
    }
  }
}
