// The jobs of 006's main window (connect, open, save, close) driven through MainForm's IActionListener.ActionPerform,
// against the Analysis Services stand-in (Data Source=localhost, "Sales Sample"/Sales). The licence check stays in
// force: the nag may show, and is closed as a user would close it (its Close button once the countdown ends).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using BATDesktop;
using BATDesktop.Business;
using BATDesktop.Windows.Forms;
using BATDesktopLicenser;
using BATDesktopLicenser.Exceptions;
using DevExpress.XtraTab;
using FormsFramework.Common.Actions;
using FormsFramework.Tests;
using FormsFramework.Windows.Forms;
using LorsaZo.AppSettings;
using LorsaZo.Windows.Forms;
using LorsaZo.Windows.Forms.ReportDesigner;
using OlapFormsFramework.Common;
using OlapFormsFramework.Windows.Forms;
using OlapFramework.Data;
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
using Xunit;

namespace BATDesktop.Tests
{
  /// <summary>A shown main window; modal dialogs are answered by a timer as a user would answer them.</summary>
  public sealed class Desk : IDisposable
  {
    public readonly MainForm Main;
    /// <summary>The texts of the message boxes and other unexpected dialogs shown, each closed with Cancel.</summary>
    public readonly List<string> Dialogs = new List<string>();
    public readonly Dictionary<string, Func<Form, bool>> Answers = new Dictionary<string, Func<Form, bool>>();
    readonly HashSet<Form> mDone = new HashSet<Form>(), mBusy = new HashSet<Form>();
    readonly Timer mTimer = new Timer { Interval = 200 };

    static Desk()
    {
      FrameworkBase.Config.ConfigMapBase.AllowPostDeserializeActions = false;
      MideLia.Initialize();
      mClientConfig = mConfigSystem.GetValue(null);
    }

    // Mono's file dialogs put System.Web's configuration system in place, which finds no sections in a domain without
    // an entry assembly (the xunit domain): the client configuration system is put back before each step.
    static readonly FieldInfo mConfigSystem = typeof(System.Configuration.ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
    static readonly object mClientConfig;
    public static void ConfigRestore() { mConfigSystem.SetValue(null, mClientConfig); }

    public Desk()
    {
      // The licence nag and the update dialog close through their Close buttons (once enabled).
      Answers["LicenseMessageBox"] = f => mNagSeen = Press(f, "_btnClose");
      Answers["UpdatesDialog"] = f => Press(f, "_btnClose");
      // A new workbook asks for its first page: the proposed table page is taken.
      Answers["ReportPageNameForm"] = f => { f.AcceptButton.PerformClick(); return true; };
      mTimer.Tick += delegate
      {
        ConfigRestore();
        foreach (Form lForm in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !mDone.Contains(f)).ToList())
        {
          Func<Form, bool> lAnswer;
          Form lAnswered = lForm;
          // An answer runs after the tick (posted), so that the dialogs its clicks open are answered in turn.
          if (Answers.TryGetValue(lForm.GetType().Name, out lAnswer)) { if (mBusy.Add(lForm)) lForm.BeginInvoke((MethodInvoker)delegate { try { ConfigRestore(); if (lAnswer(lAnswered)) mDone.Add(lAnswered); } finally { mBusy.Remove(lAnswered); } }); }
          else if (lForm is AdvancedMessageBox) { mDone.Add(lForm); Dialogs.Add(Texts(lForm)); lForm.DialogResult = DialogResult.Cancel; }
        }
      };
      mTimer.Start();
      Main = new MainForm();
      Main.Show();
      // The licence check runs when the window shows; the jobs start once its nag (shown on its own thread) is closed.
      for (DateTime lEnd = DateTime.Now.AddSeconds(30); DateTime.Now < lEnd && !mNagSeen; System.Threading.Thread.Sleep(50)) Application.DoEvents();
      Application.DoEvents();
    }

    bool mNagSeen;

    public IActionListener Actions { get { return (IActionListener)Main; } }
    public WorkbookForm Window { get { return (WorkbookForm)Main.ActiveMdiChild; } }
    public WorkbookXBO Workbook { get { return (WorkbookXBO)typeof(WorkbookForm).GetMethod("GetWorkbook", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Window, null); } }
    public ReportPageBase Page { get { return (ReportPageBase)Ui.Find<XtraTabControl>(Window).First().SelectedTabPage.Controls[0]; } }

    public static T Field<T>(object aObject, string aName)
    {
      return (T)aObject.GetType().GetField(aName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(aObject);
    }

    /// <summary>Clicks a button of a form when it is enabled; false while it is not.</summary>
    public static bool Press(Control aForm, string aButton)
    {
      Button lButton = Field<Button>(aForm, aButton);
      if (!lButton.Enabled) return false;
      lButton.PerformClick();
      Application.DoEvents();
      return true;
    }

    /// <summary>Opens a workbook on the stand-in's cube as Connect does with the wizard's result (MainForm.workbookOpen).</summary>
    public void Connect()
    {
      WorkbookXBO lWorkbook = new WorkbookXBO { CubeInfo = new CubeInfoXBO { Alias = "Sales", Server = "localhost", DB = "Sales Sample", Cube = "Sales", ConnectionType = OlapConnectionType.octAS, UseIntegratedSecurity = true }, Report = new ReportXBO() };
      lWorkbook.SetCaption("Workbook 1");
      typeof(MainForm).GetMethod("workbookOpen", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Main, new object[] { lWorkbook });
      Application.DoEvents();
    }

    /// <summary>Drops Geography on rows and double-clicks Sales Amount, then Update; gives the cells by row caption.</summary>
    public Dictionary<string, double> GeographySales()
    {
      DimensionsMeasures lMetadata = Ui.Find<DimensionsMeasures>(Window).First();
      OlapMetadataObjectBase lHierarchy = lMetadata.Dimensions.Values.Cast<OlapMetadataObjectBase>().SelectMany(d => d.Children.Values.Cast<OlapMetadataObjectBase>()).First(h => h.ID == "[Geography].[Locations]");
      Ui.Find<RowsColumns>(Page).First().Rows.DragDropPerform(new DragEventArgs(new DataObject(new OlapDragDropObject(lHierarchy)), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
      Page.MeasureAdd((OlapMeasureObjectBase)lMetadata.Measures["[Measures].[Sales Amount]"]);
      ((IActionListener)Page).ActionPerform("Update", null);
      Application.DoEvents();
      return Cells(Page);
    }

    public static Dictionary<string, double> Cells(ReportPageBase aPage)
    {
      OlapDataArray lArray = ((DesignerPage)aPage).OlapVisualizer.LastData.Grid;
      return Enumerable.Range(0, lArray.RowsCount).ToDictionary(r => lArray.TreeLeftGet(r).Caption, r => Convert.ToDouble(lArray[r, 0].Value));
    }

    /// <summary>The sample's Sales Amount summed per country (stubs/AnalysisServices/Data/localhost.xml).</summary>
    public static Dictionary<string, double> SampleSums()
    {
      XElement lCube = XDocument.Load(Path.Combine(Path.GetDirectoryName(typeof(OlapConnectionType).Assembly.Location), "Data/localhost.xml")).Descendants("Cube").First();
      Dictionary<string, string> lCountry = lCube.Elements("Dimension").Single(d => (string)d.Attribute("Name") == "Geography").Descendants("Member").Where(m => !m.HasElements)
        .ToDictionary(m => (string)m.Attribute("Key"), m => (string)m.AncestorsAndSelf("Member").Last().Attribute("Name"));
      int lDimension = lCube.Elements("Dimension").Select(d => (string)d.Attribute("Name")).ToList().IndexOf("Geography");
      return lCube.Descendants("F").GroupBy(f => lCountry[f.Attribute("k").Value.Split(' ')[lDimension]])
        .ToDictionary(g => g.Key, g => g.Sum(f => double.Parse(f.Attribute("m").Value.Split(' ')[0], CultureInfo.InvariantCulture)));
    }

    static string Texts(Control aControl)
    {
      return string.Join(" ", new[] { aControl.Text }.Concat(aControl.Controls.Cast<Control>().Select(Texts)).Where(t => !string.IsNullOrEmpty(t)));
    }

    public void Dispose()
    {
      foreach (WorkbookForm lWindow in Main.MdiChildren.Cast<WorkbookForm>()) lWindow.CloseForce = true;
      Main.Close();
      Main.Dispose();
      mTimer.Dispose();
    }
  }

  public class MainFormTests
  {
    static void AssertSums(Dictionary<string, double> aCells)
    {
      Dictionary<string, double> lSums = Desk.SampleSums();
      Assert.Equal(lSums.Keys.OrderBy(k => k), aCells.Keys.OrderBy(k => k));
      foreach (KeyValuePair<string, double> lSum in lSums) Assert.Equal(lSum.Value, aCells[lSum.Key], 6);
    }

    [Fact]
    public void ConnectOpensAWorkbookWhoseTablePageShowsTheSums()
    {
      using (Desk lDesk = new Desk())
      {
        lDesk.Connect();
        Assert.Empty(lDesk.Dialogs);
        Assert.IsType<DesignerPage>(lDesk.Page);
        AssertSums(lDesk.GeographySales());
        Assert.Empty(lDesk.Dialogs);
      }
    }

    /// <summary>A workbook with the Geography page saved to a .nwb through "Save" (the path as the save dialog gives it).</summary>
    static string WorkbookSave(Desk aDesk)
    {
      aDesk.Connect();
      aDesk.GeographySales();
      string lPath = Path.Combine(Path.GetTempPath(), "t006-" + Guid.NewGuid().ToString("N") + ".nwb");
      aDesk.Workbook.XmlFilePath = lPath;
      Assert.Equal(true, aDesk.Actions.ActionPerform("Save", null));
      return lPath;
    }

    [Fact]
    public void SaveWritesTheWorkbookWithItsPage()
    {
      using (Desk lDesk = new Desk())
      {
        string lPath = WorkbookSave(lDesk);
        Assert.True(File.Exists(lPath));
        Assert.Contains("Geography", File.ReadAllText(lPath));
        Assert.False(lDesk.Workbook.IsDirty);
        File.Delete(lPath);
      }
    }

    [Fact]
    public void OpenShowsTheSavedPageAgain()
    {
      string lPath;
      using (Desk lDesk = new Desk()) lPath = WorkbookSave(lDesk);
      using (Desk lDesk = new Desk())
      {
        lDesk.Actions.ActionPerform("Open", lPath);
        Application.DoEvents();
        Assert.Empty(lDesk.Dialogs);
        Assert.Equal(lPath, lDesk.Workbook.XmlFilePath);
        AssertSums(Desk.Cells(lDesk.Page));
      }
      File.Delete(lPath);
    }

    [Fact]
    public void CloseAsksToSaveAChangedWorkbookAndClosesItsWindow()
    {
      using (Desk lDesk = new Desk())
      {
        lDesk.Connect();
        lDesk.GeographySales();
        Assert.True(lDesk.Workbook.IsDirty);
        lDesk.Answers["AdvancedMessageBox"] = f => { lDesk.Dialogs.Add(f.Text); f.DialogResult = DialogResult.No; return true; };
        lDesk.Actions.ActionPerform("Close", null);
        Application.DoEvents();
        Assert.Single(lDesk.Dialogs);
        Assert.Empty(lDesk.Main.MdiChildren);
      }
    }

    /// <summary>
    /// A copy with no licence and no trial (no trial record can be kept under Mono) saves no new connection. BATDesktop.exe
    /// is started as the user starts it, so that it is the entry assembly (its folder is the licence folder), and closed
    /// once its licence nag is closed; the error handlers its Main sets up are taken away again. While it runs, a copy in
    /// another session finds its machine-wide mutex taken.
    /// </summary>
    [Fact]
    public void SaveOfANewConnectionIsRefusedWithoutLicenceOrTrial()
    {
      bool lNagSeen = false, lStarted = false, lMachineTaken = false;
      // Started while a first copy still holds its mutex: it starts once that copy has gone (else it is interrupted).
      System.Threading.Mutex lFirst = new System.Threading.Mutex(false, "BATDesktop");
      System.Threading.Thread lMain = System.Threading.Thread.CurrentThread;
      new System.Threading.Thread(() => { System.Threading.Thread.Sleep(500); lFirst.Close(); System.Threading.Thread.Sleep(30000); if (!lStarted) lMain.Interrupt(); }) { IsBackground = true }.Start();
      using (Timer lTimer = new Timer { Interval = 200 })
      {
        lTimer.Tick += delegate
        {
          lStarted = true;
          foreach (Form lForm in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
            if (lForm is LicenseMessageBox || lForm is UpdatesDialog) lNagSeen |= Desk.Press(lForm, "_btnClose");
            else if (lForm is MainForm && lNagSeen)
            {
              bool lMachineFree;
              new System.Threading.Mutex(false, "Global\\BATDesktopGlobal", out lMachineFree).Close();
              lMachineTaken = !lMachineFree;
              lForm.Close();
            }
        };
        lTimer.Start();
        Assert.Equal(0, AppDomain.CurrentDomain.ExecuteAssembly(typeof(MainForm).Assembly.Location));
      }
      Application.ThreadException -= (System.Threading.ThreadExceptionEventHandler)Delegate.CreateDelegate(typeof(System.Threading.ThreadExceptionEventHandler), typeof(AppStartup).GetMethod("_Application_ThreadException", BindingFlags.Static | BindingFlags.NonPublic));
      AppDomain.CurrentDomain.UnhandledException -= (UnhandledExceptionEventHandler)Delegate.CreateDelegate(typeof(UnhandledExceptionEventHandler), typeof(AppStartup).GetMethod("_CurrentDomain_UnhandledException", BindingFlags.Static | BindingFlags.NonPublic));
      Assert.True(lMachineTaken);
      CubeInfoXBO lCubeInfo = new CubeInfoXBO { Alias = "Sales", Server = "localhost", DB = "Sales Sample", Cube = "Sales", ConnectionType = OlapConnectionType.octAS, UseIntegratedSecurity = true };
      Assert.Equal(ExceptionLicenseType.eltTrialPeriodEnd, Assert.Throws<ExceptionLicense>(() => lCubeInfo.Save()).Type);
      Assert.True(lCubeInfo.IsNew);
    }

    /// <summary>The hint delay set in Options is read back after a restart (a new settings object on the registry key).</summary>
    [Fact]
    public void OptionsHintDelayStaysAfterRestart()
    {
      int lOld = BATPrivateRegSettings.Instance.HintDelay;
      BATPrivateRegSettings.Instance.HintDelay = lOld;
      BATPrivateRegSettings.Instance.Save();
      using (Desk lDesk = new Desk())
      {
        lDesk.Answers["SettingsForm"] = f => { Desk.Field<DevExpress.XtraEditors.SpinEdit>(f, "_seHintDelay").EditValue = lOld + 3; f.AcceptButton.PerformClick(); return true; };
        lDesk.Actions.ActionPerform("Settings", null);
      }
      BATPrivateRegSettings.Refresh();
      Assert.Equal(lOld + 3, BATPrivateRegSettings.Instance.HintDelay);
      BATPrivateRegSettings.Instance.HintDelay = lOld;
      BATPrivateRegSettings.Instance.Save();
    }
  }
}
