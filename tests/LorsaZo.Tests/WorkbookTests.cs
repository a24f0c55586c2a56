/*
 * Tests that a workbook saved to its XML file and fetched into a new Workbook comes back with the
 * same content. The first test builds a table page and a tree map page with serialized settings
 * and adds a calculated member. It saves, fetches, and compares names, cube info, settings XML and
 * a second save of the opened workbook, then tests the cube connection. The second test drives a
 * scatter page through a designer host with a simulated click and checks that the selection
 * survives saving and fetching. Each file gets a Guid name in the temp folder so runs never share
 * a file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using FrameworkBase.Business;
using LorsaZo.Business;
using LorsaZo.Business.Interface;
using LorsaZo.Business.Settings;
using LorsaZo.Business.XML;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid.Scatter;
using OlapFramework;
using OlapFramework.Olap;
using Xunit;

namespace LorsaZo.Tests
{
  /// <summary>
  /// The desktop's workbook file (.nwb) on 009's XML business objects, joined as 006's WorkbookXBO, ReportXBO… join them.
  /// </summary>
  public class WorkbookTests
  {
    /// <summary>Settings of a table page: product categories on rows, years on columns, empty rows shown.</summary>
    public static string TablePageSettings()
    {
      ReportPageSettings lSettings = new ReportPageSettings();
      // Settings are loaded from null before any item is added, the same order the tree map
      // settings follow below.
      lSettings.Load(null);
      lSettings.Rows.Add(new ItemSettings("[Product]", "[Product].[Categories]", "[Product].[Categories].[Category]", Hierarchy("[Product].[Categories]", "[Product].[Categories].[Category]")));
      lSettings.Columns.Add(new ItemSettings("[Time]", "[Time].[Calendar]", "[Time].[Calendar].[Year]", Hierarchy("[Time].[Calendar]", "[Time].[Calendar].[Year]")));
      lSettings.EmptyRowsHide = false;
      // Save returns the settings as a string holding one XML element, which the first test later
      // parses with XElement.Parse.
      return lSettings.Save();
    }

    static XmlNode Hierarchy(string aID, string aLevel)
    {
      XmlDocument lDocument = new XmlDocument();
      // The ID and level go into the attributes exactly as passed, selecting one level; the root
      // element, not the document, is handed to ItemSettings.
      lDocument.LoadXml("<Hierarchy ID='" + aID + "'><Selection><Set LevelID='" + aLevel + "' Selected='true'/></Selection></Hierarchy>");
      return lDocument.DocumentElement;
    }

    [Fact]
    public void WorkbookWithATableAndATreeMapPageIsReadBackEqual()
    {
      // A new workbook as MainForm's "Connect" and the designer's "Add" make it, with the pages' settings as the designer saves them.
      Workbook lWorkbook = LorsaZoFixture.WorkbookNew(PageType.Table, PageType.TreeMap);
      lWorkbook.Report.Name = "Sales report";
      // Pages are taken by index, so index 0 must be the table and index 1 the tree map, in the
      // order passed to WorkbookNew.
      ReportPage lTable = (ReportPage)lWorkbook.Report.ReportVersion.Pages[0], lTreeMap = (ReportPage)lWorkbook.Report.ReportVersion.Pages[1];
      lTable.Name = "Sales by year";
      lTable.SettingsData = TablePageSettings();
      ((DesignerPageOptions)lTable.Options).Scale = 150;
      // ShowFilters is left as the new page has it; the read-back check expects true.
      lTreeMap.Name = "Categories map";
      TreeMapReportPageSettings lMap = lTreeMap.TreeMapSettings;
      lMap.Load(null);
      lMap.TreeMapMeasureSize = "[Measures].[Sales Amount]";
      lMap.TreeMapGroupCount = 3;
      lMap.TreeMapLevels.Add(new ItemSettings("[Product]", "[Product].[Categories]", "[Product].[Categories].[Category]", Hierarchy("[Product].[Categories]", "[Product].[Categories].[Category]")));
      lTreeMap.SettingsData = lMap.Save();
      ((CalculatedMember)lWorkbook.Report.ReportVersion.CalculatedMembers.New()).Definition = "<Member Name='[Measures].[Margin]'/>";

      // Save and Open as MainForm does them.
      string lFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".nwb");
      // The path must be set before Save, since it names the file written.
      lWorkbook.XmlFilePath = lFile;
      ((BusinessObjectBase)lWorkbook).Save();
      // The opened workbook starts with only the path; Fetch fills everything else from the file.
      Workbook lOpened = new Workbook { XmlFilePath = lFile };
      ((BusinessObjectBase)lOpened).Fetch();

      Assert.Equal("Sales report", lOpened.Report.Name);
      Assert.Equal(lWorkbook.Report.ReportVersion.Number, lOpened.Report.ReportVersion.Number);
      Assert.Equal(new[] { "localhost", LorsaZoFixture.Database, LorsaZoFixture.Cube, "Sales" }, new[] { lOpened.CubeInfo.Server, lOpened.CubeInfo.DB, lOpened.CubeInfo.Cube, lOpened.CubeInfo.Alias });
      Assert.Equal(OlapConnectionType.octAS, lOpened.CubeInfo.ConnectionType);
      // Pages are read from the collection's Values and sorted by SortOrder, so the check does not
      // rely on enumeration order.
      ReportPage[] lRead = lOpened.Report.ReportVersion.Pages.Values.Cast<ReportPage>().OrderBy(p => p.SortOrder).ToArray();
      Assert.Equal(new[] { "Sales by year", "Categories map" }, lRead.Select(p => p.Name));
      Assert.Equal("Table TreeMap", string.Join(" ", lRead.Select(p => p.PageType)));
      // DeepEquals compares XML trees, so differences in whitespace or quoting between saves do
      // not fail the test.
      Assert.True(XNode.DeepEquals(XElement.Parse(lTable.SettingsData), XElement.Parse(lRead[0].SettingsData)));
      Assert.True(XNode.DeepEquals(XElement.Parse(lTreeMap.SettingsData), XElement.Parse(lRead[1].SettingsData)));
      Assert.Equal(150, ((DesignerPageOptions)lRead[0].Options).Scale);
      Assert.True(((DesignerPageOptions)lRead[0].Options).ShowFilters);

      // The page settings come back as the designer loads them.
      ReportPageSettings lSettings = new ReportPageSettings();
      lSettings.Load(lRead[0].SettingsData);
      Assert.Equal("[Product].[Categories].[Category]", lSettings.Rows.Single().ID);
      Assert.Equal("[Time].[Calendar].[Year]", lSettings.Columns.Single().ID);
      Assert.False(lSettings.EmptyRowsHide);
      lRead[1].TreeMapSettings.Load(lRead[1].SettingsData);
      Assert.Equal("[Measures].[Sales Amount]", lRead[1].TreeMapSettings.TreeMapMeasureSize);
      Assert.Equal(3, lRead[1].TreeMapSettings.TreeMapGroupCount);
      Assert.Equal("[Product].[Categories].[Category]", lRead[1].TreeMapSettings.TreeMapLevels.Single().ID);
      Assert.Equal("<Member Name='[Measures].[Margin]'/>", lOpened.Report.ReportVersion.CalculatedMembers.Values.Cast<CalculatedMember>().Single().Definition);

      // Saved again unchanged, the file is the same; and the opened workbook still reaches its cube.
      string lAgain = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".nwb");
      lOpened.XmlFilePath = lAgain;
      // The opened workbook is marked dirty before saving, since nothing was changed on it after
      // Fetch.
      lOpened.DirtyMark();
      ((BusinessObjectBase)lOpened).Save();
      // On failure, the message holds both files' text, separated by a dashed line, for
      // comparison.
      Assert.True(XNode.DeepEquals(XDocument.Load(lFile).Root, XDocument.Load(lAgain).Root), File.ReadAllText(lFile) + "\n----\n" + File.ReadAllText(lAgain));
      Exception lError;
      // Prepending "" turns a null error into an empty message.
      Assert.True(lOpened.CubeInfo.Test(out lError), "" + lError);
    }

    [Fact]
    public void AClickedScatterPointIsSavedWithThePageAndReadBack()
    {
      // Countries in Details, Sales Amount on X, Cost on Y, Refresh; a click at the plot's top right corner selects the country
      // with the most of both (saving threw ArgumentOutOfRangeException in ScatterSelectionSave); the designer saves, then the workbook.
      Workbook lWorkbook = LorsaZoFixture.WorkbookNew(PageType.Scatter);
      string lCountry;
      using (DesignerHost lHost = LorsaZoFixture.DesignerOpen(lWorkbook))
      {
        // Controls.Find searches child controls recursively, and the first match is the details
        // container.
        lHost.Drop((OlapDragableContainer)lHost.Page.Controls.Find("_odcDetails", true)[0], "[Geography].[Locations].[Country]");
        lHost.Measure("[Measures].[Sales Amount]");
        lHost.Measure("[Measures].[Cost]");
        lHost.Update();
        OlapScatter lScatter = DesignerHost.Find<OlapScatter>(lHost.Page);
        // OnMouseUp is protected on Control, so it is invoked by reflection; with a scatter 400
        // pixels wide, the left click lands at x 370, y 30.
        typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lScatter, new object[] { new MouseEventArgs(MouseButtons.Left, 1, lScatter.Width - 30, 30, 0) });
        OlapScatterFormsData lData = lScatter.Data;
        // The expected country is the item with the greatest X value; OrderBy is ascending, so
        // Last takes the largest, and on ties the last of them. Its first member's unique name is
        // kept.
        lCountry = lData.ItemsMemberItems[Enumerable.Range(0, lData.ItemsCount).OrderBy(i => lData.Pages[0][i].MX.NumericValue).Last()][0].UniqueName;
        // SaveAll runs inside the using block, before the host is disposed, so the scatter
        // selection reaches the page before the workbook is saved.
        lHost.Designer.SaveAll();
      }
      string lFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".nwb");
      lWorkbook.XmlFilePath = lFile;
      ((BusinessObjectBase)lWorkbook).Save();
      Workbook lOpened = new Workbook { XmlFilePath = lFile };
      ((BusinessObjectBase)lOpened).Fetch();
      ReportPage lPage = lOpened.Report.ReportVersion.Pages.Values.Cast<ReportPage>().Single();
      // ScatterSettings has to be loaded from the page's SettingsData before Selection is read.
      lPage.ScatterSettings.Load(lPage.SettingsData);
      Assert.Equal(new[] { "[Geography].[Locations].[Country]" }, lPage.ScatterSettings.Selection.Details);
      // SelectedItems must hold exactly one entry, itself an array holding only the clicked
      // country's unique name.
      Assert.Equal(new[] { lCountry }, lPage.ScatterSettings.Selection.SelectedItems.Single());
    }
  }
}
