/*
 * Drives TestInstaller without a wizard in three ways: a full install then uninstall, a search for
 * older versions, and an install whose registries step cancels its own worker. Registered asserts
 * that the uninstall entry and the extension key exist or are absent together.
 */
using System;
using System.IO;
using InstallFramework.Utils;
using Microsoft.Win32;
using Xunit;

namespace InstallFramework.Tests
{
  /// <summary>
  /// InstallerBase installs the payload into a folder and writes its uninstall entry and file association (Mono's
  /// registry); its uninstall removes them, and a step that fails with the user aborting rolls back what was done.
  /// </summary>
  public class InstallerBaseTests
  {
    private static bool Registered()
    {
      bool vEntry = Registry.LocalMachine.OpenSubKey(TestInstaller.UninstallEntry) != null, vExtension = Registry.ClassesRoot.OpenSubKey(".t4x") != null;
      Assert.Equal(vEntry, vExtension);
      return vEntry;
    }

    [Fact]
    public void Install_CopiesPayloadAndRegisters_UninstallRemovesThem()
    {
      TestInstaller vInstaller = TestInstaller.Create();
      vInstaller.Install(new InstallWorker());
      // install.xml arrives with the payload although Files does not list it.
      Assert.Equal(new[] { "app.txt", "install.xml", "sub/deep/x.txt", "sub/lib.txt" }, TestInstaller.InstalledFiles());
      Assert.Equal("lib", File.ReadAllText(Path.Combine(TestInstaller.Dir, "sub/lib.txt")));
      Assert.True(Registered());
      using (RegistryKey vEntry = Registry.LocalMachine.OpenSubKey(TestInstaller.UninstallEntry))
      {
        Assert.Equal(TestInstaller.Dir, vEntry.GetValue("InstallLocation"));
        Assert.Equal("Contoso", vEntry.GetValue("Publisher"));
      }
      Assert.Equal("t4xfile", Registry.ClassesRoot.OpenSubKey(".t4x").GetValue(""));
      // The open command quotes the application path and passes the opened file as "%1".
      Assert.Equal("\"" + Path.Combine(TestInstaller.Dir, "app.txt") + "\" \"%1\"", Registry.ClassesRoot.OpenSubKey(@"t4xfile\shell\open\command").GetValue(""));

      vInstaller.Uninstall(new InstallWorker());
      Assert.Empty(TestInstaller.InstalledFiles());
      Assert.False(Registered());
    }

    [Fact]
    public void PreviousVersions_FindsAnOlderVersionsUninstallKey_WhateverItsCase()
    {
      // The key sits under the current user, in upper case and one build older, yet
      // PreviousVersions still yields 1.2.3.1.
      string vOld = TestInstaller.UNINSTALL + @"\T4PRODUCT V1.2.3.1";
      Registry.CurrentUser.CreateSubKey(vOld).Close();
      try
      {
        Assert.Equal(new Version(1, 2, 3, 1), Assert.Single(TestInstaller.Create().PreviousVersions).First);
      }
      finally { Registry.CurrentUser.DeleteSubKeyTree(vOld, false); }
    }

    [Fact]
    public void Install_WhenAStepFailsAndTheUserAborts_RollsBack()
    {
      TestInstaller vInstaller = TestInstaller.Create();
      var vWorker = new InstallWorker();
      // The cancel happens inside the registries step, after files are copied and keys written, so
      // an empty folder and no keys show that both were undone.
      vInstaller.AbortOnRegistries = vWorker;
      vInstaller.Install(vWorker);
      Assert.Empty(TestInstaller.InstalledFiles());
      Assert.False(Registered());
    }
  }
}
