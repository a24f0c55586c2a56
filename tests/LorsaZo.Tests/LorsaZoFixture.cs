// Shared by the tests of this project (t009a's DesignerPageTests, t009b's workbook/export/NRP tests). How to use it:
//   Workbook lBook = LorsaZoFixture.WorkbookNew(PageType.Table);            // a workbook on the stand-in's Sales cube, as 006's MainForm makes one
//   using (DesignerHost lHost = LorsaZoFixture.DesignerOpen(lBook)) {      // a shown form hosting 009's Designer, as 006's WorkbookForm does
//     DesignerPage lPage = (DesignerPage)lHost.Page;                       // the page of the selected tab, loaded
//     lHost.Drop(lHost.RowsColumns.Rows, "[Product].[Categories]"); lHost.Measure("[Measures].[Sales Amount]"); lHost.Update();
//     ... lPage.OlapVisualizer.LastData.Grid holds the values shown; lHost.Answer<SomeForm>(f => ...) answers a dialog; lHost.Dialogs lists unanswered ones }
//   LorsaZoFixture.MemberAt(...) and Sums(...) sum the fact rows of stubs/AnalysisServices/Data/localhost.xml.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraBars;
using DevExpress.XtraTab;
using FormsFramework.Common.Actions;
using FormsFramework.Common.Module;
using LorsaZo.Business.Settings;
using LorsaZo.Business.XML;
using LorsaZo.Windows.Forms;
using LorsaZo.Windows.Forms.ReportDesigner;
using OlapFormsFramework.Common;
using OlapFormsFramework.Windows.Forms;
using OlapFramework;
using OlapFramework.Olap;
using OlapFramework.Common;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.Metadata;

namespace LorsaZo.Tests
{
  #region The workbook classes 006 derives from 009's XML bases
  [Serializable] public sealed class CubeInfo : CubeInfoXBOBase { public CubeInfo() { } public CubeInfo(string aXmlFilePath) : base(aXmlFilePath) { } }
  [Serializable] public sealed class ReportPage : ReportPageXBOBase { public ReportPage() { } }
  [Serializable] public sealed class ReportPages : ReportPagesXBCBase<ReportPage> { public ReportPages() { } }
  public sealed class CalculatedMember : CalculatedMemberXBOBase { public CalculatedMember() { } }
  public sealed class CalculatedMembers : CalculatedMembersXBCBase<CalculatedMember> { }
  [Serializable] public sealed class ReportVersion : ReportVersionXBOBase<ReportPages, CalculatedMembers> { public ReportVersion() { } }
  [Serializable] public sealed class Report : ReportXBOBase<ReportVersion> { public Report() { } public override int DrillThroughMaxRows { get { return 1000; } } }
  [Serializable] public sealed class Workbook : WorkbookXBOBase<CubeInfo, Report> { public Workbook() { } }
  #endregion

  public static class LorsaZoFixture
  {
    public const string Database = "Sales Sample", Cube = "Sales";

    /// <summary>The settings 006's AppStartup and MainForm give 009; the data portal runs in process (see App.config).</summary>
    static LorsaZoFixture()
    {
      FrameworkBase.Config.ConfigMapBase.AllowPostDeserializeActions = false;
      MideLia.ModuleType = ModuleType.mtDesktop;
      MideLia.IsAdminUser = MideLia.ChartsAllowed = MideLia.PrintAllowed = MideLia.DrillthroughAllowed = MideLia.OlapActionsAllowed = true;
      MideLia.NRPAllowed = MideLia.PagesAllowed = MideLia.CalculationsAllowed = MideLia.CubAllowed = MideLia.WriteBackAllowed = true;
      MideLia.ExportsAllowed = new ExportsAllowed();
      MideLia.AllowedActions = DesignerAction.daStructureChange | DesignerAction.daBasicNavigation | DesignerAction.daLimitedNavigation | DesignerAction.daAdvancedNavigation;
      MideLia.DefaultSettings = DefaultSetting.dsShowDesigners;
      MideLia.HideDesigners = false;
    }

    /// <summary>A new workbook on the stand-in's cube with one new page per type, as MainForm's "Connect" and the designer's "Add" (_NewPage: default settings) make them.</summary>
    public static Workbook WorkbookNew(params PageType[] aPages)
    {
      Workbook lWorkbook = new Workbook { CubeInfo = new CubeInfo { Alias = "Sales", Server = "localhost", DB = Database, Cube = Cube, ConnectionType = OlapConnectionType.octAS, ServerVersion = ASServerVersion.as2005, UseIntegratedSecurity = true }, Report = new Report() };
      Exception lError;
      if (!lWorkbook.CubeInfo.Test(out lError)) throw new InvalidOperationException("Cube test failed", lError);
      lWorkbook.Report.ReportVersion = new ReportVersion { Pages = new ReportPages(), CalculatedMembers = new CalculatedMembers() };
      for (int i = 0; i < aPages.Length; i++)
      {
        ReportPage lPage = (ReportPage)lWorkbook.Report.ReportVersion.Pages.New();
        lPage.Name = aPages[i] + " " + (i + 1);
        lPage.PageType = aPages[i];
        lPage.SortOrder = i;
        ReportPageSettingsBase lSettings = aPages[i] == PageType.TreeMap ? new TreeMapReportPageSettings() : aPages[i] == PageType.Scatter ? (ReportPageSettingsBase)new ScatterReportPageSettings() : new ReportPageSettings();
        lSettings.Load(null);
        lPage.SettingsData = lSettings.Save();
      }
      return lWorkbook;
    }

    /// <summary>Opens a workbook in a shown window hosting 009's Designer, in WorkbookForm's and MainForm's order.</summary>
    public static DesignerHost DesignerOpen(Workbook aWorkbook) { return new DesignerHost(aWorkbook); }

    #region The sample data
    public static string DataFile { get { return Path.Combine(Path.GetDirectoryName(typeof(MDXExecuter).Assembly.Location), "Data/localhost.xml"); } }
    public static XElement CubeXml { get { return XDocument.Load(DataFile).Descendants("Cube").First(); } }

    /// <summary>Per leaf key of a dimension, the caption of its ancestor (or itself) at a depth (0 = top level).</summary>
    public static Dictionary<string, string> MemberAt(string aDimension, int aDepth)
    {
      return CubeXml.Elements("Dimension").Single(d => (string)d.Attribute("Name") == aDimension).Descendants("Member").Where(m => !m.HasElements)
        .ToDictionary(m => (string)m.Attribute("Key"), m => (string)m.AncestorsAndSelf("Member").Reverse().ElementAt(aDepth).Attribute("Name"));
    }

    /// <summary>Sums of a measure over the fact rows grouped by a key made of the fact's leaf keys; null keys drop the row.</summary>
    public static Dictionary<string, double> Sums(string aMeasure, Func<string[], string> aKey)
    {
      XElement lCube = CubeXml;
      int lIndex = lCube.Descendants("Measure").Select(m => (string)m.Attribute("Name")).ToList().IndexOf(aMeasure);
      Dictionary<string, double> lSums = new Dictionary<string, double>();
      foreach (XElement lFact in lCube.Descendants("F"))
      {
        string lKey = aKey(lFact.Attribute("k").Value.Split(' '));
        if (lKey == null) continue;
        double lValue = double.Parse(lFact.Attribute("m").Value.Split(' ')[lIndex], CultureInfo.InvariantCulture);
        lSums[lKey] = (lSums.ContainsKey(lKey) ? lSums[lKey] : 0) + lValue;
      }
      return lSums;
    }
    #endregion
  }

  /// <summary>A shown window with a bar manager (main menu, status bar) hosting 009's Designer on a workbook.</summary>
  public sealed class DesignerHost : IDisposable
  {
    public readonly Form Form = new Form { ClientSize = new Size(1200, 800), StartPosition = FormStartPosition.Manual };
    public readonly Designer Designer;
    public readonly Workbook Workbook;
    /// <summary>The texts of the unanswered dialogs the program opened while the host ran; each is closed at once (Cancel).</summary>
    public readonly List<string> Dialogs = new List<string>();
    readonly Timer mDialogTimer = new Timer { Interval = 300 };
    readonly Dictionary<Type, Action<Form>> mAnswers = new Dictionary<Type, Action<Form>>();
    readonly HashSet<Form> mAnswered = new HashSet<Form>();

    /// <summary>aRestrictions: the roles' restrictions the designer is opened with (null: none).</summary>
    public DesignerHost(Workbook aWorkbook, IEnumerable<RoleRestrictionsSettings> aRestrictions = null)
    {
      Workbook = aWorkbook;
      mDialogTimer.Tick += delegate
      {
        foreach (Form lDialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && mAnswered.Add(f)).ToList())
          if (AnswerGet(lDialog.GetType()) != null)
            mAnswers[AnswerGet(lDialog.GetType())](lDialog);
          else
          {
            Dialogs.Add(lDialog.GetType().Name + ": " + Texts(lDialog));
            lDialog.DialogResult = DialogResult.Cancel;
          }
      };
      mDialogTimer.Start();
      BarManager lManager = new BarManager { Form = Form };
      lManager.MainMenu = new Bar { BarName = "Main menu" };
      lManager.StatusBar = new Bar { BarName = "Status bar" };
      lManager.Bars.Add(lManager.MainMenu);
      lManager.Bars.Add(lManager.StatusBar);
      Designer = new Designer(new ModuleShowInfo(new ModuleBarInfo(lManager), Form, false)) { Dock = DockStyle.Fill };
      Form.Controls.Add(Designer);
      Designer.DataInit(new ASAccessInfo(aWorkbook.CubeInfo.LCID), aWorkbook.Report.ReportVersion, aWorkbook.CubeInfo, aWorkbook.Report, aRestrictions);
      Designer.ControlsInit();
      Form.Shown += delegate { Designer.Initialize(); Designer.DataLoad(); };
      Form.Show();
      Application.DoEvents();
    }

    /// <summary>Until disposed, aAnswer answers every dialog of type T the program shows, as the user would.</summary>
    public void Answer<T>(Action<T> aAnswer) where T : Form { mAnswers[typeof(T)] = f => aAnswer((T)f); }
    /// <summary>The type answered for a dialog's type: itself or its nearest base type with an answer (null for none).</summary>
    Type AnswerGet(Type aType) { return aType == null || mAnswers.ContainsKey(aType) ? aType : AnswerGet(aType.BaseType); }

    /// <summary>The page of the selected tab.</summary>
    public ReportPageBase Page { get { return (ReportPageBase)Find<XtraTabControl>(Designer).SelectedTabPage.Controls[0]; } }
    public DimensionsMeasures Metadata { get { return Find<DimensionsMeasures>(Designer); } }
    public RowsColumns RowsColumns { get { return Find<RowsColumns>(Page); } }

    /// <summary>The first control of a type under a control (depth first).</summary>
    public static T Find<T>(Control aParent) where T : Control
    {
      foreach (Control lChild in aParent.Controls)
      {
        T lFound = lChild as T ?? Find<T>(lChild);
        if (lFound != null) return lFound;
      }
      return null;
    }

    /// <summary>The user drops a hierarchy or a level of the metadata panel onto a container of the page.</summary>
    public void Drop(OlapDragableContainer aContainer, string aID)
    {
      IEnumerable<OlapMetadataObjectBase> lHierarchies = Metadata.Dimensions.Values.Cast<OlapMetadataObjectBase>().SelectMany(d => d.Children.Values.Cast<OlapMetadataObjectBase>());
      OlapMetadataObjectBase lItem = lHierarchies.Concat(lHierarchies.SelectMany(h => h.Children.Values.Cast<OlapMetadataObjectBase>())).First(o => o.ID == aID);
      aContainer.DragDropPerform(new DragEventArgs(new DataObject(new OlapDragDropObject(lItem)), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
      Application.DoEvents();
    }

    /// <summary>The user double-clicks a measure of the metadata panel.</summary>
    public void Measure(string aMeasure)
    {
      Page.MeasureAdd((OlapMeasureObjectBase)Metadata.Measures[aMeasure]);
      Application.DoEvents();
    }

    /// <summary>The page's Update command (ACTION_DATA_UPDATE).</summary>
    public void Update()
    {
      ((IActionListener)Page).ActionPerform("Update", null);
      Application.DoEvents();
    }

    static string Texts(Control aControl)
    {
      return string.Join(" ", new[] { aControl.Text }.Concat(aControl.Controls.Cast<Control>().Select(Texts)).Where(t => !string.IsNullOrEmpty(t)));
    }

    public void Dispose()
    {
      mDialogTimer.Dispose();
      Form.Close();
      Form.Dispose();
    }
  }
}
