/*
 * Gives InstallerBase a small product: fixed names and version, a temp install folder, three
 * payload files, and steps that unzip, sleep, register and unregister. Create clears keys and the
 * folder left by earlier runs and makes this type the current installer, so every test starts from
 * nothing installed. InstalledFiles reads the folder back for comparison.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading;
using FrameworkBase.Business.Attributes;
using InstallFramework.Common;
using InstallFramework.Utils;
using Microsoft.Win32;

[assembly: DefaultNamespace("InstallFramework.Tests")]

namespace InstallFramework.Tests
{
  /// <summary>
  /// A setup program's installer, made as 001's ClientInstaller: unpacks this assembly's InstallResources.Install.zip
  /// (Payload/) for all users, writes the Add/Remove Programs entry and associates the extension "t4x".
  /// </summary>
  public class TestInstaller : InstallerBase
  {
    public const string UNINSTALL = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
    public static readonly string Dir = Path.Combine(Path.GetTempPath(), "t004_install");
    public static readonly string[] Files = { "app.txt", "sub/lib.txt", "sub/deep/x.txt" };

    /// <summary>Set to make the registries step fail, the user choosing Abort (the worker is cancelled, as StepSetup does).</summary>
    public InstallWorker AbortOnRegistries;
    /// <summary>Milliseconds the databases step takes.</summary>
    public int DatabasesTime;

    public override string AppConfigFileName { get { return "app.config"; } }
    public override string Company { get { return "Contoso"; } }
    public override StringCollection FilesList { get { var vList = new StringCollection(); vList.AddRange(Files); return vList; } }
    public override string Product { get { return "T4Product"; } }
    public override Version Version { get { return new Version(1, 2, 3, 4); } }
    public override string ProductGroupName { get { return "T4 Group"; } }
    public override string ProductGroupNameConst { get { return "T4Group"; } }
    public override string ProductShortName { get { return "T4"; } }
    protected override string InstallDirectory { get { return Dir; } }
    protected override InstallType InstallType { get { return InstallType.itAllUsers; } }

    protected override void FilesInstall()
    {
      // Returns early when FilesDecompress reports false, unless IsRollingBackUninstall is set;
      // otherwise it records the folder and every listed file.
      if (!FilesDecompress(Dir) && !IsRollingBackUninstall) return;
      InstallationInfo.ApplicationDir.Value = Dir;
      foreach (string vFile in FilesList) InstallationInfo.ApplicationDir.Add(vFile);
    }
    protected override void FilesUninstall() { FilesAndDirectoriesRemove(); }
    /// <summary>
    /// Zero by default, so the step returns at once; only the cancel test sets it.
    /// </summary>
    protected override void DatabasesInstall() { Thread.Sleep(DatabasesTime); }
    protected override void RegistriesInstall()
    {
      string vApp = Path.Combine(Dir, "app.txt");
      RegistryInstall(vApp, Dir, string.Empty, "uninstall", false, false, true);
      ExtensionAssociate("t4x", vApp, vApp);
      // The cancel comes after the uninstall entry and the association are written, so a rollback
      // has both to undo.
      if (AbortOnRegistries != null) AbortOnRegistries.Cancel();
    }
    protected override void RegistriesUninstall() { RegistryUninstall(); ExtensionAssociationRemove("t4x"); }

    /// <summary>
    /// Built from Product and Version, this is the key the install is expected to write.
    /// </summary>
    public static string UninstallEntry { get { return UNINSTALL + @"\T4Product v1.2.3.4"; } }
    public static string[] InstalledFiles()
    {
      // Substring drops Dir and its separator, so <Dir>/sub/lib.txt becomes sub/lib.txt. A missing
      // folder yields an empty array.
      return Directory.Exists(Dir) ? Directory.GetFiles(Dir, "*", SearchOption.AllDirectories).Select(f => f.Substring(Dir.Length + 1)).OrderBy(f => f).ToArray() : new string[0];
    }

    /// <summary>Seeds Mono's registry with keys every Windows has, makes this assembly the resource assembly, installs nothing.</summary>
    public static TestInstaller Create()
    {
      // Mono's registry starts empty, so keys a Windows machine already has are created first.
      using (RegistryKey vKey = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\.NETFramework")) vKey.SetValue("InstallRoot", "/usr/lib/mono/");
      Registry.LocalMachine.CreateSubKey(UNINSTALL).Close();
      Registry.CurrentUser.CreateSubKey(@"Software\Classes").Close();
      // Passing false makes a key that is already absent no error.
      Registry.LocalMachine.DeleteSubKeyTree(UninstallEntry, false);
      Registry.ClassesRoot.DeleteSubKeyTree(".t4x", false);
      Registry.ClassesRoot.DeleteSubKeyTree("t4xfile", false);
      if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
      // Makes a TestInstaller the current installer and points the resource assembly at this test
      // assembly, from which the payload zip is read.
      InstallerBase.Instantianate(typeof(TestInstaller));
      InstallFrameworkDefs.RESOURCE_ASSEMBLY = typeof(TestInstaller).Assembly;
      return (TestInstaller)InstallerBase.Current;
    }
  }
}
