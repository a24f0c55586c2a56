/*
 * Runs InstallWizardForm over a TestInstaller while a Ui.When timer records each
 * AdvancedMessageBox caption, ticks its check boxes and presses Yes. Wizard builds the form and
 * starts setup, and Until pumps messages until a given page is hosted. One test seeds existing
 * files so the overwrite question appears; the other slows the databases step so Cancel lands
 * mid-setup.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FormsFramework.Tests;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using FormsFramework.Windows.Forms.Wizards;
using InstallFramework.Common;
using InstallFramework.Windows.Forms.Wizards;
using InstallFramework.Windows.Forms.Wizards.Common;
using InstallFramework.Wizard;
using Xunit;

namespace InstallFramework.Tests
{
  /// <summary>
  /// InstallWizardForm walks Welcome, Setup and Finish, asking once about files already there when the user ticks
  /// "apply to all"; a Cancel during Setup rolls the install back and ends on the Cancel page.
  /// </summary>
  public class InstallWizardFormTests
  {
    public class TestState : WizardStateInstall { public override Version Version { get { return new Version(1, 2, 3, 4); } set { } } }

    private readonly List<string> mQuestions = new List<string>();
    private StepWelcome mWelcome;
    private StepSetup mSetup;
    private StepFinish mFinish;
    private StepCancel mCancel;

    /// <summary>
    /// Shows the wizard with its four pages (made after the installer, which StepSetup takes) and starts the setup;
    /// every message box is answered Yes, its box ticked.
    /// </summary>
    private InstallWizardForm Wizard()
    {
      var vForm = new InstallWizardForm(null, "Setup", null, typeof(TestState));
      InstallerBase.Current.InstallWizard = vForm;
      vForm.PageAdd(mWelcome = new StepWelcome(InstallFrameworkDefs.PAGE_ID_SETUP, "1.2"), PageType.ptStart);
      vForm.PageAdd(mSetup = new StepSetup(), PageType.ptNormal);
      vForm.PageAdd(mFinish = new StepFinish(), PageType.ptFinish);
      vForm.PageAdd(mCancel = new StepCancel(), PageType.ptCancel);
      IDisposable vAnswers = Ui.When<AdvancedMessageBox>(b =>
      {
        mQuestions.Add(b.Text);
        foreach (AdvancedCheckEdit vCheck in Ui.Find<AdvancedCheckEdit>(b)) vCheck.Checked = true;
        Ui.Find<AdvancedButton>(b).First(x => x.DialogResult == DialogResult.Yes).PerformClick();
      });
      // The answering timer lives exactly as long as the form, so it stops once the using block
      // disposes the form.
      vForm.Disposed += (s, e) => vAnswers.Dispose();
      vForm.Show();
      // Next is pressed only once the Welcome page is hosted, and that click moves on to setup.
      Until(mWelcome);
      vForm.AcceptButton.PerformClick();
      return vForm;
    }

    private static void Until(Control aPage)
    {
      // Polls every 20 ms and pumps messages so the wizard's page switches run. The test fails
      // after 30 seconds rather than hanging.
      for (Stopwatch vWatch = Stopwatch.StartNew(); aPage.Parent == null; Thread.Sleep(20))
      {
        Assert.True(vWatch.Elapsed < TimeSpan.FromSeconds(30), "the wizard did not reach " + aPage.GetType().Name);
        Application.DoEvents();
      }
    }

    [Fact]
    public void Wizard_WalksWelcomeSetupFinish_AskingOnceAboutExistingFiles()
    {
      TestInstaller.Create();
      Directory.CreateDirectory(Path.Combine(TestInstaller.Dir, "sub"));
      File.WriteAllText(Path.Combine(TestInstaller.Dir, "app.txt"), "old");
      File.WriteAllText(Path.Combine(TestInstaller.Dir, "sub/lib.txt"), "old");
      using (InstallWizardForm vForm = Wizard())
      {
        Until(mFinish);
        // Two existing files yet a single question: the ticked box carries the Yes over to the
        // second file, and both files get the payload's content.
        Assert.Equal(new[] { "T4Product" }, mQuestions);
        Assert.Equal("app", File.ReadAllText(Path.Combine(TestInstaller.Dir, "app.txt")));
        Assert.Equal("lib", File.ReadAllText(Path.Combine(TestInstaller.Dir, "sub/lib.txt")));
        Assert.Contains("sub/deep/x.txt", TestInstaller.InstalledFiles());
        vForm.AcceptButton.PerformClick();
        Assert.Equal(DialogResult.OK, vForm.DialogResult);
      }
    }

    [Fact]
    public void Wizard_CancelDuringSetup_RollsBackAndShowsTheCancelPage()
    {
      // The databases step sleeps 2000 ms, keeping the setup page busy long enough to be cancelled
      // after the files are copied.
      TestInstaller.Create().DatabasesTime = 2000;
      using (InstallWizardForm vForm = Wizard())
      {
        Until(mSetup);
        // About 500 ms of pumping lets the files step finish before Cancel is pressed.
        for (int i = 0; i < 25; i++) { Thread.Sleep(20); Application.DoEvents(); }
        Assert.NotEmpty(TestInstaller.InstalledFiles());
        vForm.CancelButton.PerformClick();
        Until(mCancel);
        // The only box asked is the cancel confirmation titled Setup; its Yes leads to a rollback
        // that removes every installed file.
        Assert.Equal(new[] { "Setup" }, mQuestions);
        Assert.Empty(TestInstaller.InstalledFiles());
        vForm.AcceptButton.PerformClick();
        Assert.Equal(DialogResult.Cancel, vForm.DialogResult);
      }
    }
  }
}
