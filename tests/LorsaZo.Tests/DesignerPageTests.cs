/*
 * Drives a table page in a designer host end to end. Each test opens a host on a new table
 * workbook, puts hierarchies and measures on the page, works the grid's menus and dialogs, and
 * compares what the grid shows with sums built by LorsaZoFixture. Cells reads the visualizer's
 * last data into a "row|column" map. Items hit-tests a grid control's tooltip info to find cells
 * and header members with their rectangles, and HeaderMenu uses that to right-click a member
 * before it performs an action. Modal dialogs are handled by answers registered on the host before
 * the action that opens them, and each test checks afterwards that the host's Dialogs list is
 * empty. The highlight tests copy the grid from the screen and read pixel colours, so the form
 * must be visible and painted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils;
using ToolTipItem = OlapFormsFramework.Common.ToolTipItem;
using FormsFramework.Common.Actions;
using LorsaZo.Windows.Forms;
using LorsaZo.Windows.Forms.CalculatedMembers;
using LorsaZo.Windows.Forms.Highlight;
using FormsFramework.Windows.Forms.DMC;
using FormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using LorsaZo.Windows.Forms.ReportDesigner;
using OlapFormsFramework.Common;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid;
using DevExpress.XtraEditors.Controls;
using OlapFramework;
using OlapFramework.Business.CalculatedMembers;
using OlapFramework.Data;
using OlapFramework.Olap.Metadata;
using Xunit;

namespace LorsaZo.Tests
{
  /// <summary>
  /// 009's table page (DesignerPage) in its Designer, as 006's WorkbookForm hosts it, run against the Analysis Services stand-in:
  /// the user drops hierarchies from the metadata panel, adds measures, and works in the grid's menus; the values shown are
  /// compared with sums of the fact rows of stubs/AnalysisServices/Data/localhost.xml.
  /// </summary>
  public class DesignerPageTests
  {
    /// <summary>
    /// Unique names of the measure and hierarchies most tests put on the page; Products is the
    /// Product level under Categories.
    /// </summary>
    const string SalesAmount = "[Measures].[Sales Amount]", Categories = "[Product].[Categories]", Products = "[Product].[Categories].[Product]";

    #region Helpers
    /// <summary>The values the page's visualizer shows, keyed "row|column" by caption; aRows and aColumns in the order shown.</summary>
    static Dictionary<string, double> Cells(DesignerPage aPage, out List<string> aRows, out List<string> aColumns)
    {
      // LastData.Grid holds what the visualizer showed last, so Cells must be called after the
      // page has updated; row and column captions come from the left and top trees at each index.
      OlapDataArray lArray = aPage.OlapVisualizer.LastData.Grid;
      aRows = Enumerable.Range(0, lArray.RowsCount).Select(r => lArray.TreeLeftGet(r).Caption).ToList();
      aColumns = Enumerable.Range(0, lArray.ColumnsCount).Select(c => lArray.TreeTopGet(c).Caption).ToList();
      Dictionary<string, double> lCells = new Dictionary<string, double>();
      // Keys join the captions with "|", so row Bikes and column Sales Amount give "Bikes|Sales
      // Amount"; two rows with the same caption would overwrite each other.
      for (int r = 0; r < lArray.RowsCount; r++)
        for (int c = 0; c < lArray.ColumnsCount; c++)
          lCells[aRows[r] + "|" + aColumns[c]] = Convert.ToDouble(lArray[r, c].Value);
      return lCells;
    }

    /// <summary>A table page with aRows on rows, aColumns (if any) on columns and Sales Amount, run once.</summary>
    static DesignerPage PageRun(DesignerHost aHost, string aRows, string aColumns)
    {
      // Rows are dropped first, then any columns, then the measure, and Update comes last, so the
      // page runs with all of them in place.
      aHost.Drop(aHost.RowsColumns.Rows, aRows);
      if (aColumns != null) aHost.Drop(aHost.RowsColumns.Columns, aColumns);
      aHost.Measure(SalesAmount);
      aHost.Update();
      // The host's current page is cast to DesignerPage, which holds for the table workbooks every
      // test creates.
      return (DesignerPage)aHost.Page;
    }

    /// <summary>What the tooltip machinery of a grid control shows at every 4th pixel.</summary>
    static List<ToolTipItem> Items(Control aControl)
    {
      // The grid control is cast to IToolTipControlClient so that its GetObjectInfo hit test can
      // be asked what lies under each point.
      IToolTipControlClient lClient = (IToolTipControlClient)aControl;
      List<ToolTipItem> lItems = new List<ToolTipItem>();
      // Sampling every 4th pixel from 1 finds each item at least 4 pixels wide and high; a 100×40
      // control is probed at 25 × 10 = 250 points.
      for (int lY = 1; lY < aControl.Height; lY += 4)
        for (int lX = 1; lX < aControl.Width; lX += 4)
        {
          ToolTipControlInfo lInfo = lClient.GetObjectInfo(new Point(lX, lY));
          // Most items span many sample points, so an item already listed is skipped; the list
          // keeps the order of first hits, top to bottom and left to right.
          if (lInfo != null && !lItems.Contains(lInfo.Object)) lItems.Add((ToolTipItem)lInfo.Object);
        }
      return lItems;
    }

    /// <summary>The user right-clicks a member of the row (or column) header and picks aAction (with its menu item's state) in its menu.</summary>
    static void HeaderMenu(DesignerPage aPage, bool aColumns, string aMember, string aAction, object aState)
    {
      // Column-header actions go to the top tree's listener and row-header actions to the left
      // tree's; that listener is also the control that is hit-tested and clicked.
      IActionListener lListener = (aColumns ? aPage.OlapVisualizer.Panel.ActionsHeaderTop : aPage.OlapVisualizer.Panel.ActionsHeaderLeft).Listener;
      // The member is found by caption among the scanned items; First throws if it is not shown on
      // the control.
      ToolTipItem lItem = Items((Control)lListener).First(i => i.ItemTree != null && i.ItemTree.Caption == aMember);
      // The point lies two pixels inside the item's top-left corner, so the click falls inside the
      // item.
      Point lPoint = Point.Round(lItem.Rectangle.Location + new Size(2, 2));
      // OnMouseUp is protected, so reflection calls it with a right-button event at that point;
      // the grid then handles the right-click as it would from the mouse, before the action is
      // performed.
      typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lListener, new object[] { new MouseEventArgs(MouseButtons.Right, 1, lPoint.X, lPoint.Y, 0) });
      // aState is what the picked menu item carries, for example a QuickFilterState, or a Pair of
      // (ascending, break hierarchy) for the sorts.
      lListener.ActionPerform(aAction, aState);
      // The menu closes once an item is picked.
      ((DevExpress.XtraBars.PopupMenu)typeof(OlapGridTree).GetField("FMenuActions", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lListener)).HidePopup();
      // DoEvents lets the hidden menu and any queued refresh be processed before the caller reads
      // the grid.
      Application.DoEvents();
    }
    #endregion

    [Fact]
    public void PageWithDimensionsOnRowsAndColumnsShowsTheSumsOfTheFacts()
    {
      // Each test opens its own host on a new workbook and disposes it, so no page state carries
      // over between tests.
      using (DesignerHost lHost = LorsaZoFixture.DesignerOpen(LorsaZoFixture.WorkbookNew(PageType.Table)))
      {
        DesignerPage lPage = PageRun(lHost, Categories, "[Time].[Calendar]");
        List<string> lRows, lColumns;
        Dictionary<string, double> lCells = Cells(lPage, out lRows, out lColumns);
        Dictionary<string, string> lCategories = LorsaZoFixture.MemberAt("Product", 0), lYears = LorsaZoFixture.MemberAt("Time", 0);
        Assert.Empty(lHost.Dialogs);
        // Rows and columns are compared in order, so the distinct captions from MemberAt must come
        // in the order the grid shows them.
        Assert.Equal(lCategories.Values.Distinct(), lRows);
        Assert.Equal(lYears.Values.Distinct(), lColumns);
        // The selector reads index 1 of a fact's key array as the product key and index 0 as the
        // time key, and joins them as "category|year" to match the keys Cells builds.
        foreach (KeyValuePair<string, double> lSum in LorsaZoFixture.Sums("Sales Amount", k => lCategories[k[1]] + "|" + lYears[k[0]]))
          Assert.Equal(lSum.Value, lCells[lSum.Key], 6);
      }
    }

    [Fact]
    public void DrillDownOnARowMemberShowsItsChildrenWithTheirSums()
    {
      using (DesignerHost lHost = LorsaZoFixture.DesignerOpen(LorsaZoFixture.WorkbookNew(PageType.Table)))
      {
        DesignerPage lPage = PageRun(lHost, Categories, null);
        // Drill down on the Clothing row from the row header's menu; this action needs no state.
        HeaderMenu(lPage, false, "Clothing", OlapGridTree.ACTION_DRILL_DOWN, null);
        List<string> lRows, lColumns;
        Dictionary<string, double> lCells = Cells(lPage, out lRows, out lColumns);
        Dictionary<string, string> lCategories = LorsaZoFixture.MemberAt("Product", 0), lProducts = LorsaZoFixture.MemberAt("Product", 1);
        // Returning null for every fact outside Clothing leaves it out, since a Dictionary cannot
        // hold a null key; the rest are summed per product, the children expected on rows.
        Dictionary<string, double> lSums = LorsaZoFixture.Sums("Sales Amount", k => lCategories[k[1]] == "Clothing" ? lProducts[k[1]] : null);
        Assert.Empty(lHost.Dialogs);
        // Compared as sets, so the drilled grid must show exactly Clothing's products, in any
        // order.
        Assert.Equal(lSums.Keys.OrderBy(k => k), lRows.OrderBy(k => k));
        foreach (KeyValuePair<string, double> lSum in lSums)
          Assert.Equal(lSum.Value, lCells[lSum.Key + "|" + lColumns.Single()], 6);
      }
    }

    [Fact]
    public void DrillthroughOnACellShowsItsFactRowsInTheDrillthroughForm()
    {
      using (DesignerHost lHost = LorsaZoFixture.DesignerOpen(LorsaZoFixture.WorkbookNew(PageType.Table)))
      {
        DesignerPage lPage = PageRun(lHost, Categories, null);
        DataTable lShown = null;
        // When the drillthrough form shows, the answer keeps the grid's table only if the grid is
        // visible (otherwise null, which fails the later count) and closes the form so the test
        // goes on.
        lHost.Answer<DrillthroughForm>(f => { DevExpress.XtraGrid.GridControl lGrid = DesignerHost.Find<DevExpress.XtraGrid.GridControl>(f); lShown = lGrid.Visible ? (DataTable)lGrid.DataSource : null; f.Close(); });
        // The data cell is found through the grid's tooltip scan by its row caption Bikes; Sales
        // Amount is the only column.
        ToolTipItem lCell = Items((Control)lPage.OlapVisualizer.Panel.ActionsGrid.Listener).First(i => i.ItemTreeLeft != null && i.ItemTreeLeft.Caption == "Bikes");
        ((IActionListener)lPage).ActionPerform("Drilthrough", lCell);
        Assert.Empty(lHost.Dialogs);
        Assert.Equal(114, lShown.Rows.Count);
        // Each fact row's amount is read from the column named with the full measure name, and the
        // amounts are summed.
        Assert.Equal(590900d, lShown.Rows.Cast<DataRow>().Sum(r => (double)r["[Internet Sales].[Sales Amount]"]));
      }
    }

    [Fact]
    public void QuickFilterAndQuickSortChangeTheRowsAsTheDataSays()
    {
      using (DesignerHost lHost = LorsaZoFixture.DesignerOpen(LorsaZoFixture.WorkbookNew(PageType.Table)))
      {
        DesignerPage lPage = PageRun(lHost, Products, null);
        Dictionary<string, string> lProducts = LorsaZoFixture.MemberAt("Product", 1);
        // Per-product sums, largest first: Take(10) of this list is the expected Top 10, and its
        // order is the expected descending sort.
        List<KeyValuePair<string, double>> lByValue = LorsaZoFixture.Sums("Sales Amount", k => lProducts[k[1]]).OrderByDescending(s => s.Value).ToList();
        List<string> lRows, lColumns;
        Cells(lPage, out lRows, out lColumns);
        // Before filtering, every product shows, in any order.
        Assert.Equal(lProducts.Values.Distinct().OrderBy(p => p), lRows.OrderBy(p => p));

        // Filter > Top 10 on the measure's column: the ten best-selling products stay.
        HeaderMenu(lPage, true, "Sales Amount", OlapGridTree.ACTION_QUICK_FILTER, new QuickFilterState(OlapFramework.Olap.MDX.Configuration.AxisFilterFunctionEnum.affTopCount, 10) { Caption = "Top 10" });
        Cells(lPage, out lRows, out lColumns);
        // Top 10 is checked here only as a set; the order is checked after the sort.
        Assert.Equal(lByValue.Take(10).Select(s => s.Key).OrderBy(p => p), lRows.OrderBy(p => p));

        // Sort > Descending (break hierarchy) on the measure's column: the rows follow the values down.
        HeaderMenu(lPage, true, "Sales Amount", OlapGridTree.ACTION_QUICK_SORT, new System.Web.UI.Pair(false, true));
        Dictionary<string, double> lCells = Cells(lPage, out lRows, out lColumns);
        // With the hierarchy broken the list is flat, so the rows must follow lByValue exactly,
        // and each row's value must equal its sum.
        Assert.Equal(lByValue.Take(10).Select(s => s.Key), lRows);
        Assert.Equal(lByValue.Take(10).Select(s => s.Value), lRows.Select(r => lCells[r + "|" + lColumns.Single()]));
        Assert.Empty(lHost.Dialogs);
      }
    }

    [Fact]
    public void EachQuickSortVariantSortsAsNamed()
    {
      // Products on rows: by Sales Amount across the categories (break hierarchy) or within them, the categories by their own sums (keep).
      Dictionary<string, string> lCategories = LorsaZoFixture.MemberAt("Product", 0), lProducts = LorsaZoFixture.MemberAt("Product", 1);
      // Two sets of sums: per product (level 1) and per category (level 0), both keyed by caption.
      Dictionary<string, double> lSales = LorsaZoFixture.Sums("Sales Amount", k => lProducts[k[1]]), lCategorySales = LorsaZoFixture.Sums("Sales Amount", k => lCategories[k[1]]);
      // Maps each product caption to its category caption: facts are grouped by product caption,
      // and the first key of each group is looked up in the category map.
      Dictionary<string, string> lCategoryOf = lProducts.GroupBy(p => p.Value).ToDictionary(g => g.Key, g => lCategories[g.First().Key]);
      // All four combinations of ascending and break are run, each in a fresh host so that no
      // earlier sort carries over.
      foreach (bool lAscending in new[] { true, false })
        foreach (bool lBreak in new[] { true, false })
          using (DesignerHost lHost = LorsaZoFixture.DesignerOpen(LorsaZoFixture.WorkbookNew(PageType.Table)))
          {
            DesignerPage lPage = PageRun(lHost, Products, null);
            HeaderMenu(lPage, true, "Sales Amount", OlapGridTree.ACTION_QUICK_SORT, new System.Web.UI.Pair(lAscending, lBreak));
            // lSign makes OrderBy descending by negating the keys: values 5 and 9 sort as 5, 9
            // when ascending, and as -9, -5 (9 first) when descending.
            int lSign = lAscending ? 1 : -1;
            List<string> lRows, lColumns;
            Cells(lPage, out lRows, out lColumns);
            // Breaking the hierarchy orders all products by their own sums; keeping it orders by
            // category sums first and then by product sums inside each category.
            Assert.Equal(lBreak ? lSales.Keys.OrderBy(p => lSign * lSales[p]) : lSales.Keys.OrderBy(p => lSign * lCategorySales[lCategoryOf[p]]).ThenBy(p => lSign * lSales[p]), lRows);
            Assert.Empty(lHost.Dialogs);
          }
    }

    [Fact]
    public void CalculatedMeasuresShowTheDifferencesOfTwoMeasures()
    {
      using (DesignerHost lHost = LorsaZoFixture.DesignerOpen(LorsaZoFixture.WorkbookNew(PageType.Table)))
      {
        DesignerPage lPage = PageRun(lHost, Categories, null);
        // Three times New calculated measure > Relationship > Difference of two measures, each named, added to the page.
        string[][] lMeasures = { new[] { "Margin", "Sales Amount", "Cost" }, new[] { "Sales less quantity", "Sales Amount", "Quantity" }, new[] { "Cost less quantity", "Cost", "Quantity" } };
        foreach (string[] lMeasure in lMeasures)
        {
          // The first form is answered by choosing the Relationship wizard and closing with OK,
          // which leads to the relationship form answered next.
          lHost.Answer<CalculatedMeasureForm>(f => { f.WizardType = CalculatedMemberWizard.cmwRelationship; f.DialogResult = DialogResult.OK; });
          // The answers are registered inside the loop, so each one closes over this pass's names.
          lHost.Answer<CalculatedMeasureRelationshipForm>(f =>
          {
            f.MemberName = lMeasure[0];
            f.RelationshipType = RelationshipType.rtDifference;
            // Measures are given as unique names built from their captions, so Cost becomes
            // [Measures].[Cost].
            f.MeasureX = "[Measures].[" + lMeasure[1] + "]";
            f.MeasureY = "[Measures].[" + lMeasure[2] + "]";
            f.AcceptButton.PerformClick();
          });
          ((IActionListener)lHost.Metadata).ActionPerform("MeasureNewOnReport", lHost.Metadata.Measures[SalesAmount]);
          // The new measure is found by caption among all metadata measures (Single throws on none
          // or several) and added to the page by its ID.
          lHost.Measure(lHost.Metadata.Measures.Values.Cast<OlapMeasureObjectBase>().Single(m => m.Caption == lMeasure[0]).ID);
        }
        // A single Update after all three, so the page runs once with four measures.
        lHost.Update();

        List<string> lRows, lColumns;
        Dictionary<string, double> lCells = Cells(lPage, out lRows, out lColumns);
        Dictionary<string, string> lCategories = LorsaZoFixture.MemberAt("Product", 0);
        // lSums(m) sums measure m per category; it is recomputed at each call, not cached.
        Func<string, Dictionary<string, double>> lSums = m => LorsaZoFixture.Sums(m, k => lCategories[k[1]]);
        Assert.Empty(lHost.Dialogs);
        // Columns must appear in this order: the base measure, then the calculated ones in the
        // order they were added.
        Assert.Equal(new[] { "Sales Amount" }.Concat(lMeasures.Select(m => m[0])), lColumns);
        foreach (string lCategory in lSums("Sales Amount").Keys)
        {
          Assert.Equal(lSums("Sales Amount")[lCategory], lCells[lCategory + "|Sales Amount"], 6);
          foreach (string[] lMeasure in lMeasures)
            Assert.Equal(lSums(lMeasure[1])[lCategory] - lSums(lMeasure[2])[lCategory], lCells[lCategory + "|" + lMeasure[0]], 6);
        }
      }
    }

    [Fact]
    public void RelationshipFormKeepsItsMeasureEditorsInsideTheFormulaPanelForEachType()
    {
      using (DesignerHost lHost = LorsaZoFixture.DesignerOpen(LorsaZoFixture.WorkbookNew(PageType.Table)))
      {
        // New calculated measure > Relationship: from the default type the user clicks each other type (and back), then cancels.
        List<string> lOutside = new List<string>();
        lHost.Answer<CalculatedMeasureForm>(f => { f.WizardType = CalculatedMemberWizard.cmwRelationship; f.DialogResult = DialogResult.OK; });
        lHost.Answer<CalculatedMeasureRelationshipForm>(f =>
        {
          // _pnlFormula is private; reflection gets the panel whose client width bounds the
          // editors.
          Control lPanel = (Control)typeof(CalculatedMeasureRelationshipForm).GetField("_pnlFormula", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
          foreach (RelationshipType lType in Enum.GetValues(typeof(RelationshipType)))
          {
            // Every type is set right after rtRatioOfOtherMeasure, so each layout is entered from
            // the same starting layout.
            f.RelationshipType = RelationshipType.rtRatioOfOtherMeasure;
            f.RelationshipType = lType;
            // A visible OlapEdit whose right edge passes the panel's client width is recorded as
            // "type name", so a failure names both.
            lOutside.AddRange(lPanel.Controls.OfType<OlapEdit>().Where(e => e.Visible && e.Right > lPanel.ClientSize.Width).Select(e => lType + " " + e.Name));
          }
          // Cancel closes the form without creating a measure.
          f.CancelButton.PerformClick();
        });
        ((IActionListener)lHost.Metadata).ActionPerform("MeasureNewOnReport", lHost.Metadata.Measures[SalesAmount]);

        Assert.Empty(lHost.Dialogs);
        Assert.Empty(lOutside);
      }
    }

    [Fact]
    public void QuickHighlightShadesTheCellsByTheirValues()
    {
      using (DesignerHost lHost = LorsaZoFixture.DesignerOpen(LorsaZoFixture.WorkbookNew(PageType.Table)))
      {
        DesignerPage lPage = PageRun(lHost, Categories, "[Time].[Calendar]");
        // A data cell's menu > Quick highlight > the first gradient (one colour).
        ((IActionListener)lPage).ActionPerform("QuickHighlight", new System.Web.UI.Pair(lPage.OlapVisualizer.LastData.Grid[0, 0], "0"));
        // Ten rounds of DoEvents with 20 ms sleeps give the repaint after the highlight time to
        // reach the screen before it is copied.
        for (int i = 0; i < 10; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }

        Assert.Empty(lHost.Dialogs);
        // Quick highlight adds exactly one rule.
        Assert.Single(lPage.OlapVisualizer.Panel.HighlightRules);
        Control lGrid = (Control)lPage.OlapVisualizer.Panel.ActionsGrid.Listener;
        // The bitmap has the grid's size, and CopyFromScreen reads the pixels at the grid's screen
        // position, so the form must be on screen and uncovered.
        using (Bitmap lBitmap = new Bitmap(lGrid.Width, lGrid.Height))
        {
          // As the screen shows it.
          using (Graphics lGraphics = Graphics.FromImage(lBitmap)) lGraphics.CopyFromScreen(lGrid.PointToScreen(Point.Empty), Point.Empty, lGrid.Size);
          List<ToolTipItem> lCells = Items(lGrid);
          List<string> lRows, lColumns;
          // The tooltip scan must find every data cell, so the two counts match.
          Assert.Equal(Cells(lPage, out lRows, out lColumns).Count, lCells.Count);
          // The gradient colours the figures: the greater the value, the stronger (darker) its ink; the smallest and the greatest differ.
          List<KeyValuePair<decimal, int>> lShades = lCells.Select(c => new KeyValuePair<decimal, int>((decimal)c.ItemData.Value, Ink(lBitmap, c.Rectangle))).OrderBy(p => p.Key).ToList();
          for (int i = 1; i < lShades.Count; i++)
            Assert.True(lShades[i].Value <= lShades[i - 1].Value + 6, string.Join(", ", lShades));
          // The greatest value's ink must be more than 100 darker than the smallest's; inks of 600
          // and 450 pass, 600 and 550 fail.
          Assert.True(lShades.Last().Value < lShades.First().Value - 100, string.Join(", ", lShades));
        }
      }
    }

    [Fact]
    public void HighlightRuleColoursTheCellsItMatches()
    {
      using (DesignerHost lHost = LorsaZoFixture.DesignerOpen(LorsaZoFixture.WorkbookNew(PageType.Table)))
      {
        DesignerPage lPage = PageRun(lHost, Categories, "[Time].[Calendar]");
        List<string> lRows, lColumns;
        List<decimal> lValues = Cells(lPage, out lRows, out lColumns).Values.Select(Convert.ToDecimal).OrderBy(v => v).ToList();
        // The value at the middle index, rounded with Math.Round's default to-even rule: with 9
        // values this is index 4, the fifth smallest.
        decimal lThreshold = Math.Round(lValues[lValues.Count / 2]);
        Color lOrange = Color.FromArgb(255, 160, 0);
        // A data cell's menu > Add highlight: in the rule's tab the user picks "greater than" the threshold and, through
        // the Highlight button's dialog, an orange background, then saves (after the host's timer has returned, so that it
        // answers that nested dialog too).
        lHost.Answer<HighlightKindForm>(f => { BusinessObjectDMC lDmc = DesignerHost.Find<BusinessObjectDMC>(f); lDmc.EditorGet("BackColor").EditValue = lOrange; f.AcceptButton.PerformClick(); });
        lHost.Answer<HighlightRulesForm>(f => f.BeginInvoke((MethodInvoker)delegate
        {
          HighlightRuleUC lRule = DesignerHost.Find<HighlightRuleUC>(f);
          // lField reads a private field of the rule editor by name; if a field is renamed, the
          // lookup fails and the answer throws.
          Func<string, Control> lField = n => (Control)typeof(HighlightRuleUC).GetField(n, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lRule);
          ((DevExpress.XtraEditors.BaseEdit)lField("_condition")).EditValue = HighlightCondition.hcGreater;
          ((DevExpress.XtraEditors.SpinEdit)lField("_seFrom")).Value = lThreshold;
          ((Button)lField("_btnHighlight")).PerformClick();
          // Saved only after the Highlight button's dialog has been answered and closed.
          f.AcceptButton.PerformClick();
        }));
        ((IActionListener)lPage).ActionPerform("HighlightAdd", lPage.OlapVisualizer.LastData.Grid[0, 0]);
        for (int i = 0; i < 10; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }

        Assert.Empty(lHost.Dialogs);
        // Assert.Single returns the one rule, which is cast so that its condition can be checked.
        HighlightRuleClass lAdded = (HighlightRuleClass)Assert.Single(lPage.OlapVisualizer.Panel.HighlightRules);
        Assert.Equal(HighlightCondition.hcGreater, lAdded.Condition);
        Control lGrid = (Control)lPage.OlapVisualizer.Panel.ActionsGrid.Listener;
        using (Bitmap lBitmap = new Bitmap(lGrid.Width, lGrid.Height))
        {
          using (Graphics lGraphics = Graphics.FromImage(lBitmap)) lGraphics.CopyFromScreen(lGrid.PointToScreen(Point.Empty), Point.Empty, lGrid.Size);
          List<ToolTipItem> lCells = Items(lGrid);
          // The scan must find as many cells as Cells read.
          Assert.Equal(lValues.Count, lCells.Count);
          // A cell is orange (most of its inside) exactly when its value is above the threshold.
          foreach (ToolTipItem lCell in lCells)
          {
            // Shrinking the cell by 2 pixels on each side leaves out its borders and grid lines.
            Rectangle lInside = Rectangle.Inflate(Rectangle.Round(lCell.Rectangle), -2, -2);
            int lOrangePixels = Enumerable.Range(lInside.Left, lInside.Width).SelectMany(x => Enumerable.Range(lInside.Top, lInside.Height).Select(y => lBitmap.GetPixel(x, y))).Count(c => c.ToArgb() == lOrange.ToArgb());
            // The two flags must agree: a value above the threshold needs more than half of its
            // inside pixels exactly orange, while one at or below it needs half or fewer; a 20×10
            // inside needs over 100.
            Assert.True(Convert.ToDecimal(lCell.ItemData.Value) > lThreshold == lOrangePixels > lInside.Width * lInside.Height / 2, lCell.ItemData.Value + ": " + lOrangePixels);
          }
          // At least one cell lies above the threshold, so the orange case is actually exercised.
          Assert.Contains(lCells, c => Convert.ToDecimal(c.ItemData.Value) > lThreshold);
        }
      }
    }

    [Fact]
    public void HighlightRuleMovedToAMeasureShownAsDatesTakesDateBoundsAndGradientSettings()
    {
      using (DesignerHost lHost = LorsaZoFixture.DesignerOpen(LorsaZoFixture.WorkbookNew(PageType.Table)))
      {
        DesignerPage lPage = PageRun(lHost, Categories, null);
        // Quantity is added as a second measure and the page is updated again.
        lHost.Measure("[Measures].[Quantity]");
        lHost.Update();
        // Format > Data has Quantity shown as dates.
        OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatRuleClass lDates = new OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatRuleClass(true) { ItemID = "[Measures].[Quantity]" };
        lDates.Format.FormatType = OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatType.ftDate;
        lPage.OlapVisualizer.Panel.DataFormatRules.Rules.Add(lDates);
        // A data cell's menu > Add highlight: the user picks Quantity as the rule's measure, switches to Gradient and, in
        // the gradient dialog's advanced settings of the one-colour gradient, ticks the begin value, then saves both.
        // A failure closes the dialog and is kept, so that the test ends. A subscriber of the settings' change event hears the tick.
        List<Exception> lErrors = new List<Exception>();
        Action<Form, System.Action> lUser = (f, a) => { try { a(); } catch (Exception e) { lErrors.Add(e); f.Close(); } };
        bool lHeard = false;
        lHost.Answer<GradientKindForm>(f => lUser(f, () =>
        {
          // _gkAdvSettingsUCOneColor is the one-colour gradient's settings control; subscribing
          // before the tick lets the test see the event that the tick raises.
          GradientAdvSettingsUC lSettings = (GradientAdvSettingsUC)typeof(GradientKindForm).GetField("_gkAdvSettingsUCOneColor", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
          // lHeard takes the begin flag passed by the event, so it ends true only if the event
          // reports the begin value as in use.
          lSettings.EventAdvSettingsUCChange += (aBegin, aCenter, aEnd, aBeginValue, aCenterValue, aEndValue) => lHeard = aBegin;
          lSettings.UseBeginValue = true;
          f.AcceptButton.PerformClick();
        }));
        // Posted with BeginInvoke like the earlier rules-form answer, and wrapped in lUser so that
        // its failures are caught too.
        lHost.Answer<HighlightRulesForm>(f => f.BeginInvoke((MethodInvoker)(() => lUser(f, () =>
        {
          HighlightRuleUC lRule = DesignerHost.Find<HighlightRuleUC>(f);
          Func<string, Control> lField = n => (Control)typeof(HighlightRuleUC).GetField(n, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lRule);
          ((OlapFormsFramework.Windows.Forms.Editors.MeasureEdit)lField("_meMeasure")).MeasureID = "[Measures].[Quantity]";
          ((DevExpress.XtraEditors.RadioGroup)lField("_rgHighlightGradient")).SelectedIndex = 1;
          ((Button)lField("_btnGradient")).PerformClick();
          // The measure, then Gradient (index 1 of the radio group), then the Gradient button,
          // which opens the form answered above; the rules form is saved only after that.
          f.AcceptButton.PerformClick();
        }))));
        ((IActionListener)lPage).ActionPerform("HighlightAdd", lPage.OlapVisualizer.LastData.Grid[0, 0]);
        for (int i = 0; i < 10; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }

        // Caught errors are checked first, so an exception from an answer is reported before the
        // other asserts fail.
        Assert.Empty(lErrors);
        Assert.Empty(lHost.Dialogs);
        HighlightRuleClass lAdded = (HighlightRuleClass)Assert.Single(lPage.OlapVisualizer.Panel.HighlightRules);
        Assert.Equal("[Measures].[Quantity]", lAdded.MeasureID);
        // The bounds start again from today, in the rule's OLE Automation dates.
        Assert.Equal((decimal)DateTime.Today.ToOADate(), lAdded.ValueFrom);
        // Both the rule's gradient settings and the event seen by the subscriber must show the
        // begin value in use.
        Assert.True(lAdded.GradientKind.UseBeginValue);
        Assert.True(lHeard);
      }
    }

    [Fact]
    public void NextOnASliceHierarchyShowsTheSumsOfTheNextMember()
    {
      using (DesignerHost lHost = LorsaZoFixture.DesignerOpen(LorsaZoFixture.WorkbookNew(PageType.Table)))
      {
        DesignerPage lPage = PageRun(lHost, Categories, "[Time].[Calendar]");
        // The user drags the years from the columns to the slice, points at the slice's Next button (its hint names the next year) and clicks it.
        OlapDragableContainer lSlice = (OlapDragableContainer)lPage.Controls.Find("_odcItems", true).Single();
        // Dropping the columns' dragable control onto the slice container moves the Calendar
        // hierarchy from columns to the slice, as a drag with the Move effect would.
        lSlice.DragDropPerform(new DragEventArgs(new DataObject(new OlapDragDropObject(DesignerHost.Find<RowsColumnsDragableControl>(lHost.RowsColumns.Columns))), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
        DimensionsDragableControl lControl = DesignerHost.Find<DimensionsDragableControl>(lSlice);
        // lNext looks the button up by its EditorButton tag "Next" at each call rather than
        // holding one instance.
        Func<Button> lNext = () => lControl.Controls.OfType<Button>().Single(b => Equals(((EditorButton)b.Tag).Tag, "Next"));
        // OnMouseMove is invoked through reflection at a point inside the button, as hovering
        // would, and the test expects the button's hint to be set from that.
        typeof(Control).GetMethod("OnMouseMove", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lNext(), new object[] { new MouseEventArgs(MouseButtons.None, 0, 2, 5, 0) });
        Dictionary<string, string> lCategories = LorsaZoFixture.MemberAt("Product", 0), lYears = LorsaZoFixture.MemberAt("Time", 0);
        // The expected next year is the second-smallest distinct year caption, so the slice is
        // expected to start on the first year.
        string lYear = lYears.Values.Distinct().OrderBy(y => y).ElementAt(1);
        Assert.Equal(lYear, ((EditorButton)lNext().Tag).ToolTip);
        lNext().PerformClick();
        Application.DoEvents();
        List<string> lRows, lColumns;
        Dictionary<string, double> lCells = Cells(lPage, out lRows, out lColumns);
        Assert.Empty(lHost.Dialogs);
        // Only facts of that year are summed per category; the others map to null and drop out.
        foreach (KeyValuePair<string, double> lSum in LorsaZoFixture.Sums("Sales Amount", k => lYears[k[0]] == lYear ? lCategories[k[1]] : null))
          Assert.Equal(lSum.Value, lCells[lSum.Key + "|" + lColumns.Single()], 6);
      }
    }

    [Fact]
    public void UndoAfterASliceChangeRestoresThePage()
    {
      using (DesignerHost lHost = LorsaZoFixture.DesignerOpen(LorsaZoFixture.WorkbookNew(PageType.Table)))
      {
        DesignerPage lPage = PageRun(lHost, Categories, "[Time].[Calendar]");
        // The user drags the years to the slice, clicks its Next button and then the page's Undo.
        OlapDragableContainer lSlice = (OlapDragableContainer)lPage.Controls.Find("_odcItems", true).Single();
        lSlice.DragDropPerform(new DragEventArgs(new DataObject(new OlapDragDropObject(DesignerHost.Find<RowsColumnsDragableControl>(lHost.RowsColumns.Columns))), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
        Application.DoEvents();
        List<string> lRows, lColumns;
        // The cells after the move to the slice are the state that Undo must bring back.
        Dictionary<string, double> lBefore = Cells(lPage, out lRows, out lColumns);
        Func<Button> lNext = () => DesignerHost.Find<DimensionsDragableControl>(lSlice).Controls.OfType<Button>().Single(b => Equals(((EditorButton)b.Tag).Tag, "Next"));
        typeof(Control).GetMethod("OnMouseMove", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lNext(), new object[] { new MouseEventArgs(MouseButtons.None, 0, 2, 5, 0) });
        lNext().PerformClick();
        Application.DoEvents();
        // Next must change the cells; otherwise the Undo check would prove nothing.
        Assert.NotEqual(lBefore, Cells(lPage, out lRows, out lColumns));
        lHost.Designer.Undo();
        Application.DoEvents();
        Assert.Empty(lHost.Dialogs);
        // After Undo the slice must still hold its dimension control, and the cells must equal
        // those from before Next.
        Assert.NotNull(DesignerHost.Find<DimensionsDragableControl>(lSlice));
        Assert.Equal(lBefore, Cells(lPage, out lRows, out lColumns));
      }
    }

    [Fact]
    public void APageStoredWithoutSettingsOpensWithDefaultsAndShowsTheSums()
    {
      // The first page's SettingsData is cleared before the designer opens, so the page loads with
      // no stored settings.
      Workbook lWorkbook = LorsaZoFixture.WorkbookNew(PageType.Table);
      ((ReportPage)lWorkbook.Report.ReportVersion.Pages[0]).SettingsData = null;
      using (DesignerHost lHost = LorsaZoFixture.DesignerOpen(lWorkbook))
      {
        DesignerPage lPage = PageRun(lHost, Categories, null);
        List<string> lRows, lColumns;
        Dictionary<string, double> lCells = Cells(lPage, out lRows, out lColumns);
        Dictionary<string, string> lCategories = LorsaZoFixture.MemberAt("Product", 0);
        Assert.Empty(lHost.Dialogs);
        foreach (KeyValuePair<string, double> lSum in LorsaZoFixture.Sums("Sales Amount", k => lCategories[k[1]]))
          Assert.Equal(lSum.Value, lCells[lSum.Key + "|" + lColumns.Single()], 6);
      }
    }

    [Fact]
    public void ANumberFormatSetAfterSetDefaultIsKept()
    {
      using (DesignerHost lHost = LorsaZoFixture.DesignerOpen(LorsaZoFixture.WorkbookNew(PageType.Table)))
      {
        DesignerPage lPage = PageRun(lHost, Categories, null);
        // Format > Data: the user picks Sales Amount, clicks "Set default", then sets a number format with 3 decimals and saves.
        lHost.Answer<LorsaZo.Windows.Forms.Formatting.FormattingForm>(f =>
        {
          LorsaZo.Windows.Forms.Formatting.FormattingDataUC lData = DesignerHost.Find<LorsaZo.Windows.Forms.Formatting.FormattingDataUC>(f);
          Func<string, object> lField = n => typeof(LorsaZo.Windows.Forms.Formatting.FormattingDataUC).GetField(n, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lData);
          // The Data tab is the tab page that holds the FormattingDataUC; it is selected and
          // messages are pumped so that it shows before its controls are used.
          DesignerHost.Find<DevExpress.XtraTab.XtraTabControl>(f).SelectedTabPage = (DevExpress.XtraTab.XtraTabPage)lData.Parent;
          Application.DoEvents();
          // SelectNode is private; reflection calls it to select Sales Amount by its unique name.
          typeof(LorsaZo.Windows.Forms.Formatting.FormattingDataUC).GetMethod("SelectNode", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lData, new object[] { SalesAmount });
          ((Button)lField("_btnUpdate")).PerformClick();
          // After Set default, the number format editor is set to Number with 3 decimals; the test
          // checks that these later values survive the save.
          BusinessObjectDMC lNumber = (BusinessObjectDMC)lField("_dmcNumberFormat");
          lNumber.EditorGet("NumberCategory").EditValue = OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatNumberCategory.fcNumber;
          lNumber.EditorGet("DecimalPlaces").EditValue = 3;
          f.AcceptButton.PerformClick();
        });
        ((IActionListener)lPage).ActionPerform("Formatting", null);
        Application.DoEvents();
        Assert.Empty(lHost.Dialogs);
        // The rule stored for Sales Amount must hold the format set after Set default.
        OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatSettings lFormat = lPage.OlapVisualizer.Panel.DataFormatRules.FindByMeasureID(SalesAmount).Format;
        Assert.Equal(OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatNumberCategory.fcNumber, lFormat.NumberCategory);
        Assert.Equal(3, lFormat.DecimalPlaces);
      }
    }

    /// <summary>The darkest colour (sum of R, G, B) inside a cell, i.e. the colour of its figures.</summary>
    static int Ink(Bitmap aBitmap, RectangleF aCell)
    {
      // The cell is shrunk by 2 pixels on each side, and the minimum R+G+B over its pixels is
      // returned: black gives 0, white 765.
      Rectangle lInside = Rectangle.Inflate(Rectangle.Round(aCell), -2, -2);
      return Enumerable.Range(lInside.Left, lInside.Width).SelectMany(x => Enumerable.Range(lInside.Top, lInside.Height).Select(y => aBitmap.GetPixel(x, y))).Min(c => c.R + c.G + c.B);
    }

    [Fact]
    public void QuickFiltersGreaterAndLessKeepARowEqualToTheValueOnlyWhenNamedEqual()
    {
      // Cities on rows; the measure's Filter > Greater, Greater equal, Less, Less equal, with Munich's own sum typed in the filter form.
      Dictionary<string, string> lCities = LorsaZoFixture.MemberAt("Geography", 1);
      // Sums per city, reading index 2 of a fact's keys as the geography key.
      Dictionary<string, double> lSums = LorsaZoFixture.Sums("Sales Amount", k => lCities[k[2]]);
      foreach (string lFilter in new[] { "Greater", "Greater equal", "Less", "Less equal" })
        using (DesignerHost lHost = LorsaZoFixture.DesignerOpen(LorsaZoFixture.WorkbookNew(PageType.Table)))
        {
          DesignerPage lPage = PageRun(lHost, "[Geography].[Locations].[City]", null);
          // The filter form's value box _seX gets Munich's own sum, so Munich sits exactly on the
          // bound.
          lHost.Answer<LorsaZo.Windows.Forms.SortFilter.FilterForm>(f => { ((DevExpress.XtraEditors.SpinEdit)f.Controls.Find("_seX", true)[0]).Value = (decimal)lSums["Munich"]; f.AcceptButton.PerformClick(); });
          object lGrid = lPage.OlapVisualizer.Panel.ActionsHeaderTop.Listener;
          // MenuActionsGet is called first so that FQuickFilterItems can be read; the item
          // captioned with the filter's name supplies the state passed to HeaderMenu.
          typeof(OlapGridTree).GetMethod("MenuActionsGet", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lGrid, null);
          AdvancedBarButtonItem lItem = ((IList<AdvancedBarButtonItem>)typeof(OlapGridTree).GetField("FQuickFilterItems", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lGrid)).Single(i => i.Caption == lFilter);
          HeaderMenu(lPage, true, "Sales Amount", OlapGridTree.ACTION_QUICK_FILTER, lItem.Tag);
          List<string> lRows, lColumns;
          Cells(lPage, out lRows, out lColumns);
          // lSign flips the comparison for Less: with Munich at 50 and a city at 70, CompareTo
          // gives 1, which Greater keeps (1 > 0) and Less drops (-1).
          int lSign = lFilter.StartsWith("Greater") ? 1 : -1;
          // Munich itself stays only for the two filters whose names end in "equal".
          Assert.Equal(lSums.Keys.Where(c => lSign * lSums[c].CompareTo(lSums["Munich"]) > 0 || c == "Munich" && lFilter.EndsWith("equal")).OrderBy(c => c), lRows.OrderBy(c => c));
          Assert.Empty(lHost.Dialogs);
        }
    }
  }
}
