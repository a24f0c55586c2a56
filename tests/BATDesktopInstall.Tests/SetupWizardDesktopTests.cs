using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using BATClientSetupWizard.Wizard;
using BATDesktopInstall.Wizard;
using DevExpress.XtraEditors;
using FormsFramework.Tests;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using FormsFramework.Windows.Forms.Wizards;
using FrameworkBase.AppSettings;
using InstallFramework.Common;
using InstallFramework.Utils;
using InstallFramework.Windows.Forms.Wizards;
using InstallFramework.Windows.Forms.Wizards.Common;
using LorsaZo;
using Microsoft.Win32;
using Xunit;

namespace BATDesktopInstall.Tests
{
  /// <summary>
  /// The desktop installer's wizard (SetupWizardDesktop) driven page by page as a user would, DesktopInstaller installing
  /// into a temporary folder; Mono's registry and files are seeded with what Windows has: the install keys and the
  /// prerequisites the prerequisites step looks for. Shortcuts are not looked at (WScript.Shell is not there).
  /// </summary>
  public class SetupWizardDesktopTests : IDisposable
  {
    private const string UNINSTALL = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
    /// <summary>The folder step takes a path holding a drive ("[a-zA-Z]:\\.*"): here, a folder named "C:\BAT" in Dir.</summary>
    private static readonly string Dir = Path.Combine(Path.GetTempPath(), "t002_desktop");
    private static readonly string Typed = Path.Combine(Dir, @"C:\BAT");
    private static readonly string[] Guids = { "a07ccd0c-8148-11d0-87bb-00c04fc33942", "B9776FC2-70D8-4664-A0DF-998114524D67", "2933BF90-7B36-11d2-B20E-00C04F983E60", "53F9C3BC-275F-4FA5-B3E6-25EDCD512023" };
    private static readonly string[] Associations = { ".nwb", "nwbfile", ".cub", "cubfile" };
    private static bool mStarted;

    private readonly List<string> mSeededFiles = new List<string>(), mMessages = new List<string>();
    /// <summary>The keys the test made (the first missing one of each path), taken away after it.</summary>
    private readonly List<Tuple<RegistryKey, string>> mSeededKeys = new List<Tuple<RegistryKey, string>>();
    private readonly string mCurrentDirectory = Environment.CurrentDirectory, mWorkDirectory = Path.Combine(Path.GetTempPath(), "t002_cwd");
    private InstallWizardForm mForm;
    private SetupWizardDesktop mSetup;

    /// <summary>
    /// Starts the installer once as the user does (BATDesktopInstall.exe "NewVersion"), so that it is the entry
    /// assembly InstallerBase takes its resources and payload from, and closes the wizard it shows; the error
    /// handlers its Main sets up (they end the process) are taken away again.
    /// </summary>
    private static void Start()
    {
      if (mStarted) return;
      mStarted = true;
      using (Ui.When<InstallWizardForm>(f => f.ForceClose()))
        Assert.Equal(0, AppDomain.CurrentDomain.ExecuteAssembly(typeof(MainClass).Assembly.Location, new[] { "NewVersion" }));
      Assert.Equal(typeof(MainClass).Assembly, Assembly.GetEntryAssembly());
      MethodInfo vHandler = typeof(MainClass).GetMethod("Application_ThreadException", BindingFlags.Static | BindingFlags.NonPublic);
      Application.ThreadException -= (ThreadExceptionEventHandler)Delegate.CreateDelegate(typeof(ThreadExceptionEventHandler), vHandler);
      vHandler = typeof(MainClass).GetMethod("AppDomain_OnUnhandledException", BindingFlags.Static | BindingFlags.NonPublic);
      AppDomain.CurrentDomain.UnhandledException -= (UnhandledExceptionEventHandler)Delegate.CreateDelegate(typeof(UnhandledExceptionEventHandler), vHandler);
    }

    public SetupWizardDesktopTests()
    {
      try
      {
        using (RegistryKey vKey = Seed(Registry.LocalMachine, @"Software\Microsoft\.NETFramework")) vKey.SetValue("InstallRoot", "/usr/lib/mono/");
        Seed(Registry.LocalMachine, UNINSTALL).Close();
        Seed(Registry.CurrentUser, UNINSTALL).Close();
        Seed(Registry.CurrentUser, @"Software\Classes").Close();
        Start();
        Clean();
        // The desktop settings, which the install writes and the remove keeps.
        Seed(Registry.CurrentUser, AppSettingsUtils.RegKeyPrivatePathGet(LorsaZoDefs.ASSEMBLY_COMPANY, LorsaZoDefs.PRODUCT_GROUP_NAME, ProductInfo.Version, LorsaZoDefs.PRODUCT_SHORT_NAME_DESKTOP)).Close();
        // The prerequisites (Analysis Services OLE DB, ADOMD.NET, MSXML 6, Native Client): their COM classes and files.
        foreach (string vKey in Guids.SelectMany(g => new[] { @"CLSID\{" + g + "}", @"Wow6432Node\CLSID\{" + g + "}" }))
          Seed(Registry.ClassesRoot, vKey).Close();
        Directory.CreateDirectory(mWorkDirectory);
        Environment.CurrentDirectory = mWorkDirectory;
        foreach (string vFile in new[] { ASPrerequisitesInfo.PATH_ADOMD, ASPrerequisitesInfo.PATH_MSXML6, ASPrerequisitesInfo.PATH_OLE_DB })
          if (!File.Exists(vFile)) { close(creat(FileName(vFile), 0x1a4)); mSeededFiles.Add(vFile); }
      }
      catch { Dispose(); throw; }
    }

    public void Dispose()
    {
      if (mForm != null) { mForm.ForceClose(); mForm.Dispose(); }
      Clean();
      foreach (Tuple<RegistryKey, string> vKey in mSeededKeys) vKey.Item1.DeleteSubKeyTree(vKey.Item2, false);
      foreach (string vFile in mSeededFiles) unlink(FileName(vFile));
      Environment.CurrentDirectory = mCurrentDirectory;
      if (Directory.Exists(mWorkDirectory)) Directory.Delete(mWorkDirectory, true);
    }

    /// <summary>Opens key aPath of aHive, making it (and noting the first of its keys that was missing) when it is not there.</summary>
    private RegistryKey Seed(RegistryKey aHive, string aPath)
    {
      string[] vPath = aPath.Split('\\');
      string vMissing = Enumerable.Range(1, vPath.Length).Select(n => string.Join(@"\", vPath.Take(n))).FirstOrDefault(k => aHive.OpenSubKey(k) == null);
      if (vMissing != null) mSeededKeys.Add(Tuple.Create(aHive, vMissing));
      return aHive.CreateSubKey(aPath);
    }

    [DllImport("libc")] private static extern int creat(string aPath, int aMode);
    [DllImport("libc")] private static extern int close(int aFile);
    [DllImport("libc")] private static extern int unlink(string aPath);

    /// <summary>
    /// The file Mono's File.Exists finds for a Windows path: Program Files and the system folder are empty here, so
    /// "X\Y.dll" is a file of that very name in the current folder and "\Y.dll" is /Y.dll.
    /// </summary>
    private static string FileName(string aPath) { return aPath.StartsWith(@"\") ? aPath.Replace('\\', '/') : aPath; }

    /// <summary>Takes away what an install leaves: the folder, the uninstall entries and the file associations.</summary>
    private static void Clean()
    {
      if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
      InstallerBase.Instantianate(typeof(DesktopInstaller));
      foreach (RegistryKey vHive in new[] { Registry.LocalMachine, Registry.CurrentUser })
        vHive.DeleteSubKeyTree(UNINSTALL + @"\" + Installer.ProductLongName, false);
      foreach (string vKey in Associations) Registry.ClassesRoot.DeleteSubKeyTree(vKey, false);
    }

    private static DesktopInstaller Installer { get { return DesktopInstaller.Instance; } }

    private static RegistryKey UninstallEntry { get { return (Installer.IsLoggedAsAdmin ? Registry.LocalMachine : Registry.CurrentUser).OpenSubKey(UNINSTALL + @"\" + Installer.ProductLongName); } }

    /// <summary>
    /// Runs the installer as a new start of the program does (MainClass.MainFormGet): a new DesktopInstaller, the wizard
    /// on it sharing its state; message boxes are answered OK (their texts kept). Returns the first page.
    /// </summary>
    private StepWelcome Run()
    {
      if (mForm != null) { mForm.ForceClose(); mForm.Dispose(); }
      // As under Application.Run: the wizard's workers report and finish on this thread (not on xunit's context).
      SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
      InstallerBase.Instantianate(typeof(DesktopInstaller));
      mSetup = new SetupWizardDesktop(Installer, true);
      Installer.State = mSetup.State;
      mSetup.State.Version = Installer.Version;
      mForm = mSetup.Wizard;
      IDisposable vAnswers = Ui.When<AdvancedMessageBox>(b =>
      {
        mMessages.Add(string.Join(" ", Ui.Find<Control>(b).Select(c => c.Text)));
        Ui.Find<AdvancedButton>(b).First(x => x.DialogResult == DialogResult.OK || x.DialogResult == DialogResult.Yes).PerformClick();
      });
      mForm.Disposed += (s, e) => vAnswers.Dispose();
      mForm.Show();
      return Until<StepWelcome>();
    }

    /// <summary>Waits (the wizard's workers running) until page T shows.</summary>
    private T Until<T>(int aSeconds = 15) where T : Control
    {
      for (Stopwatch vWatch = Stopwatch.StartNew(); ; Thread.Sleep(20))
      {
        T vPage = Ui.Find<T>(mForm).FirstOrDefault();
        if (vPage != null) return vPage;
        Assert.True(vWatch.Elapsed < TimeSpan.FromSeconds(aSeconds), "the wizard did not reach " + typeof(T).Name + " but " + string.Join(", ", Ui.Find<WizardPage>(mForm).Select(p => p.GetType().Name)) + "; " + string.Join(" / ", mMessages));
        Application.DoEvents();
      }
    }

    private void Next() { mForm.AcceptButton.PerformClick(); Application.DoEvents(); }

    /// <summary>Welcome, then the prerequisites step (which finds them installed and goes on by itself) to the serial key.</summary>
    private StepSerialKey SerialKeyStep()
    {
      Run();
      Next();
      return Until<StepSerialKey>();
    }

    /// <summary>On to the folder step, as an evaluation.</summary>
    private StepDirectory DirectoryStep()
    {
      SerialKeyStep();
      Next();
      return Until<StepDirectory>();
    }

    /// <summary>
    /// An evaluation install into Typed, to the end of the wizard; the finish page's options (run the program, show
    /// the log) are unticked: BATDesktop.exe would be started and left running.
    /// </summary>
    private void Install()
    {
      Ui.Find<ButtonEdit>(DirectoryStep()).First().Text = Typed;
      Next();
      foreach (AdvancedCheckEdit vOption in Ui.Find<AdvancedCheckEdit>(Until<StepFinish>(60))) vOption.Checked = false;
      Next();
      Assert.Equal(DialogResult.OK, mForm.DialogResult);
    }

    [Fact]
    public void SerialKey_RefusesAnEmptyOrMalformedKey_EvaluationGoesOn()
    {
      StepSerialKey vStep = SerialKeyStep();
      Ui.Find<RadioGroup>(vStep).First().SelectedIndex = 1;
      foreach (string vKey in new[] { string.Empty, "ABCD-EFGH-IJKL-MNOP-QRST-UVWX-YZ12-3456" })
      {
        Ui.Find<AdvancedTextEdit>(vStep).First().Text = vKey;
        Next();
        Assert.NotNull(vStep.Parent);
      }
      Assert.Equal(2, mMessages.Count);
      Assert.All(mMessages, m => Assert.Contains("The key is not valid.", m));
      Assert.False(mSetup.State.IsEvaluation);

      Ui.Find<RadioGroup>(vStep).First().SelectedIndex = 0;
      Next();
      Until<StepDirectory>();
      Assert.True(mSetup.State.IsEvaluation);
    }

    [Fact]
    public void Directory_RefusesAnInvalidFolder()
    {
      StepDirectory vStep = DirectoryStep();
      foreach (string vFolder in new[] { "Program Files", @"/proc/C:\BAT" })
      {
        Ui.Find<ButtonEdit>(vStep).First().Text = vFolder;
        Next();
        Assert.NotNull(vStep.Parent);
        Assert.NotNull(mSetup.State.Destination.ErrorMessagesGet()["Directory"]);
      }
      Assert.Equal("The folder is not valid or cannot be written to.", mSetup.State.Destination.ErrorMessagesGet()["Directory"]);
      Assert.False(Directory.Exists(Dir));
    }

    [Fact]
    public void Install_CopiesTheProductIntoTheFolder_WritesItsUninstallEntryAndFileAssociations()
    {
      Install();
      Assert.NotEmpty(Installer.FilesList);
      foreach (string vFile in Installer.FilesList) Assert.True(File.Exists(Path.Combine(Typed, vFile)), vFile);
      Assert.True(File.Exists(Path.Combine(Typed, "bin/BATDesktopInstall.exe")));
      using (RegistryKey vEntry = UninstallEntry)
      {
        Assert.Equal(Typed, vEntry.GetValue("InstallLocation"));
        Assert.Equal(Installer.ProductLongName, vEntry.GetValue("DisplayName"));
        Assert.StartsWith(Path.Combine(Typed, "bin", "BATDesktopInstall.exe") + ", Version=", (string)vEntry.GetValue("UninstallString"));
      }
      foreach (string vExtension in new[] { "nwb", "cub" })
      {
        Assert.Equal(vExtension + "file", Registry.ClassesRoot.OpenSubKey("." + vExtension).GetValue(string.Empty));
        Assert.Equal("\"" + Path.Combine(Typed, "BATDesktop.exe") + "\" \"%1\"", Registry.ClassesRoot.OpenSubKey(vExtension + @"file\shell\open\command").GetValue(string.Empty));
      }
    }

    [Fact]
    public void CancelWhileUnpacking_LeavesNoFiles()
    {
      Ui.Find<ButtonEdit>(DirectoryStep()).First().Text = Typed;
      Next();
      Until<StepSetup>();
      for (Stopwatch vWatch = Stopwatch.StartNew(); !Directory.Exists(Typed) || Directory.GetFiles(Typed).Length < 3; Application.DoEvents())
        Assert.True(vWatch.Elapsed < TimeSpan.FromSeconds(30), "nothing was unpacked");
      mForm.CancelButton.PerformClick();
      Until<StepCancel>(60);
      Assert.Empty(Directory.GetFiles(Dir, "*", SearchOption.AllDirectories));
      Assert.Null(UninstallEntry);
    }

    [Fact]
    public void SecondRun_OffersRemoveOrRepair_RemoveTakesTheProductAway()
    {
      Install();
      Run();
      Assert.True(Installer.IsInstalled);
      Next();
      Until<StepRemoveOrRepair>();
      Next();
      Until<StepFinish>(60);
      Next();
      Assert.Equal(DialogResult.OK, mForm.DialogResult);
      Assert.Empty(Directory.Exists(Dir) ? Directory.GetFiles(Dir, "*", SearchOption.AllDirectories) : new string[0]);
      Assert.Null(UninstallEntry);
      InstallerBase.Instantianate(typeof(DesktopInstaller));
      Assert.False(Installer.IsInstalled);
    }
  }
}
