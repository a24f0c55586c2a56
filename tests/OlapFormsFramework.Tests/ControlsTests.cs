/*
 * Tests the OLAP grid panel, chart, tree map, scatter, MDX editor, highlight and print settings,
 * and the local cube wizard on real shown forms, using query results of the sample Sales cube.
 * PageGrid and MDDataSetReader run a query through MDXExecuter and keep the raw MDDataSet XML.
 * Each test then compares what a control shows (tooltip hints, chart series, drawn pixels, preview
 * pages, wizard state) with the axis captions and cells read straight from that XML. Shown puts a
 * control on a visible form and pumps messages, so layout exists before hints or bitmaps are read.
 * A few tests only round-trip settings XML or reach private wizard fields through reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using DevExpress.Utils;
using FormsFramework.Common.Actions;
using FormsFramework.Windows.Forms.Editors;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree;
using FormsFramework.Windows.Forms.Wizards;
using OlapFormsFramework.Modules.Wizards.LCGeneration;
using OlapFormsFramework.Modules.Wizards.LCGeneration.Steps;
using OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree;
using OlapFormsFramework.Windows.Forms.AdvancedMDXEditor.Metadata;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFormsFramework.Windows.Forms.Grid.Charting;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using OlapFormsFramework.Windows.Forms.Grid.Scatter;
using OlapFormsFramework.Windows.Forms.Grid.TreeMap;
using OlapFormsFramework.Windows.Forms.MDXEditor;
using OlapFramework.Data;
using OlapFramework.Olap;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source;
using OlapFramework.Olap.LocalCubes.InitStructs;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.Metadata;
using Xunit;

namespace OlapFormsFramework.Tests
{
  /// <summary>
  /// 010's controls under Mono and Xvfb on data that 011's XMLAResultParser made from the MDDataSet documents of the
  /// Analysis Services stand-in (sample database stubs/AnalysisServices/Data/localhost.xml), fed the way 009 feeds them.
  /// </summary>
  public class ControlsTests
  {
    /// <summary>
    /// Names of the sample database, cube and measures that the queries and expectations share.
    /// </summary>
    const string Database = "Sales Sample", Cube = "Sales", SalesAmount = "[Measures].[Sales Amount]", Cost = "[Measures].[Cost]";
    /// <summary>
    /// The MDDataSet namespace, needed to find Axis, Caption and Cell elements in every result
    /// document.
    /// </summary>
    static readonly XNamespace Md = "urn:schemas-microsoft-com:xml-analysis:mddataset";
    /// <summary>
    /// Builds a new connection info on each read.
    /// </summary>
    static OlapConnectionInfo Connection { get { return new OlapConnectionInfo(new ASServerInfo("localhost", ASServerVersion.as2005)); } }
    /// <summary>The test domain has no entry assembly to find OlapExecutor.exe beside; the pool runs in process anyway.</summary>
    static ControlsTests() { FrameworkBase.Config.ConfigMapBase.AllowPostDeserializeActions = false; }

    #region Data from the stand-in
    /// <summary>A table page: aColumns on columns, product categories on rows.</summary>
    static string PageXml(string aColumns)
    {
      // Rows always hold the product categories, so axis 1 of each page result is the category
      // list and only the columns vary.
      return "<Page PageType='Table'><ReportParameters Cube='Sales'/><Highlight/><Columns><Hierarchies>" + aColumns + "</Hierarchies><Filters/><SortOrders/></Columns>" +
        "<Rows><Hierarchies><Hierarchy ID='[Product].[Categories]'><Selection><Set LevelID='[Product].[Categories].[Category]' Selected='true'/></Selection></Hierarchy></Hierarchies><Filters/><SortOrders/></Rows><Slice><Hierarchies/></Slice></Page>";
    }

    static string Years { get { return "<Hierarchy ID='[Time].[Calendar]'><Selection><Set LevelID='[Time].[Calendar].[Year]' Selected='true'/></Selection></Hierarchy>"; } }
    static string MeasuresSet(params string[] aIDs)
    {
      // One Element per measure, in the order given, so Axis0 captions follow aIDs. For example,
      // Sales Amount then Cost.
      return "<Hierarchy ID='[Measures]' Kind='hkMeasures'><Selection>" + string.Concat(aIDs.Select(id => "<Element LevelID='[Measures].[MeasuresLevel]' MemberID='" + id + "'/>")) + "</Selection></Hierarchy>";
    }

    /// <summary>Runs a page as 009's designer page does (Queue, ResultGet, DataGridGet); aDocument is the result file.</summary>
    static OlapDataGrid PageGrid(string aPageXml, out XDocument aDocument, out Hashtable aHighlights, OlapConnectionInfo aConnection = null)
    {
      // Queue writes the result to the temp file lFile. ResultGet waits for the request, and only
      // then is the file loaded, once as XML and again for the parser.
      OlapRequestInfo lRequest = new OlapRequestInfo(RequestKind.rkComplex);
      string lFile = Path.GetTempFileName();
      string lID = MDXExecuter.Instance.Queue(aConnection ?? Connection, Database, Cube, aPageXml, null, false, false, lFile, 0, ref lRequest);
      MDXExecuter.Instance.ResultGet(lID, null, new MemoryStream(), null);
      aDocument = XDocument.Load(lFile);
      aHighlights = null;
      using (FileStream lStream = File.OpenRead(lFile))
        return XMLAResultParser.DataGridGet(new XmlTextReader(lStream), ref aHighlights, new[] { int.MaxValue }, new[] { int.MinValue }, new[] { int.MaxValue }, new[] { int.MinValue },
          new[] { int.MaxValue }, new[] { int.MaxValue }, true, true, null, null, null, null, null, false);
    }

    /// <summary>An MDDataSet of the stand-in in the page result frame (root, parents, main) that 009's tree-map and scatter pages parse.</summary>
    static XmlTextReader MDDataSetReader(string aMdx, out XDocument aDocument)
    {
      // Runs the MDX directly, without a page, and returns the MDDataSet text.
      string lDataSet = MDXExecuter.Instance.Execute(Connection, Database, Cube, aMdx).MDDataSet;
      aDocument = XDocument.Parse(lDataSet);
      // Wraps the data set in the root, parents and main frame that the tree-map and scatter
      // parsers read.
      return new XmlTextReader(new StringReader("<root><parents/><main>" + aDocument.Root + "</main></root>"));
    }

    /// <summary>Captions of the tuples of an axis and the cells (ordinal to value) of an MDDataSet.</summary>
    static List<string> AxisCaptions(XDocument aDocument, string aAxis)
    {
      // Single throws if the named axis is missing or appears twice.
      return aDocument.Descendants(Md + "Axis").Single(a => (string)a.Attribute("name") == aAxis).Descendants(Md + "Caption").Select(c => c.Value).ToList();
    }

    static Dictionary<int, XElement> Cells(XDocument aDocument)
    {
      // Keyed by CellOrdinal. Only cells present in the document are in the map, so looking up an
      // ordinal without a Cell element throws.
      return aDocument.Descendants(Md + "Cell").ToDictionary(c => (int)c.Attribute("CellOrdinal"));
    }

    static Measures MeasuresFetched()
    {
      // Fetch fills the collection with the cube's measures before DataInit uses it.
      Measures lMeasures = new Measures();
      lMeasures.Fetch();
      return lMeasures;
    }

    static OlapLevelObjectBase Level(string aHierarchy, string aLevel)
    {
      // Fetches every level of the hierarchy, then picks one by its ID.
      Levels lLevels = new Levels(aHierarchy);
      lLevels.Fetch();
      return (OlapLevelObjectBase)lLevels[aLevel];
    }
    #endregion

    #region UI helpers
    /// <summary>aControl on a shown form with the form's bar manager, as 009's pages hold their controls.</summary>
    static T Shown<T>(T aControl) where T : Control
    {
      // A fixed client size gives the controls room to lay out every header and cell the tests
      // scan.
      Form lForm = new Form { ClientSize = new Size(900, 600), StartPosition = FormStartPosition.Manual };
      aControl.Dock = DockStyle.Fill;
      lForm.Controls.Add(aControl);
      // AdvancedUserControl expects a bar manager bound to its form, which gives it a home for its
      // menus.
      if (aControl is FormsFramework.Windows.Forms.AdvancedUserControl) ((FormsFramework.Windows.Forms.AdvancedUserControl)(Control)aControl).BarManager = new DevExpress.XtraBars.BarManager { Form = lForm };
      lForm.Show();
      // Pumps messages so handles and layout exist before the caller reads sizes, hints or pixels.
      Application.DoEvents();
      return aControl;
    }

    /// <summary>A visualizer as 009's designer page holds it, given a page grid.</summary>
    static OlapVisualizer Visualizer(OlapDataGrid aGrid, Hashtable aHighlights, List<HighlightRuleClass> aRules)
    {
      OlapVisualizer lVisualizer = Shown(new OlapVisualizer());
      // Panel-and-chart mode creates both the grid panel and the chart, and the tests read one or
      // the other.
      lVisualizer.VisualizationMode = OlapVisualizationMode.ovmPanelAndChart;
      // Rules are set before DataInit so the first layout already applies them.
      if (aRules != null) lVisualizer.Panel.HighlightRules = aRules;
      lVisualizer.DataInit(aGrid, aHighlights, MeasuresFetched(), false, false, true);
      Application.DoEvents();
      return lVisualizer;
    }

    /// <summary>What the tooltip machinery of a control shows at every 4th pixel: the item (ToolTipItem) and its hint.</summary>
    static List<ToolTipControlInfo> Hints(Control aControl)
    {
      // Scans every 4th pixel, row by row and left to right, and keeps the first hit for each item
      // object. The list therefore follows screen order, and an item narrower than 4 pixels can be
      // skipped.
      IToolTipControlClient lClient = (IToolTipControlClient)aControl;
      List<ToolTipControlInfo> lHints = new List<ToolTipControlInfo>();
      for (int lY = 1; lY < aControl.Height; lY += 4)
        for (int lX = 1; lX < aControl.Width; lX += 4)
        {
          ToolTipControlInfo lInfo = lClient.GetObjectInfo(new Point(lX, lY));
          if (lInfo != null && !lHints.Any(h => h.Object == lInfo.Object)) lHints.Add(lInfo);
        }
      return lHints;
    }

    /// <summary>A mouse button released over a control, as Windows Forms reports it.</summary>
    static void MouseUp(Control aControl, MouseButtons aButton, Point aPoint)
    {
      // OnMouseUp is protected, so it is called through reflection, as if the button were released
      // over the control.
      typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(aControl, new object[] { new MouseEventArgs(aButton, 1, aPoint.X, aPoint.Y, 0) });
    }
    #endregion

    [Fact]
    public void PanelShowsTheCaptionsAndValuesAndADrillRaisesItsEventWithTheMember()
    {
      XDocument lDocument;
      Hashtable lHighlights;
      // Years on columns and categories on rows, with no highlight rules.
      OlapPanel lPanel = Visualizer(PageGrid(PageXml(Years), out lDocument, out lHighlights), lHighlights, null).Panel;
      List<string> lYears = AxisCaptions(lDocument, "Axis0"), lCategories = AxisCaptions(lDocument, "Axis1");
      Dictionary<int, XElement> lCells = Cells(lDocument);

      List<ToolTipControlInfo> lData = Hints((Control)lPanel.ActionsGrid.Listener);
      // Exactly one hint per data cell: years times categories.
      Assert.Equal(lYears.Count * lCategories.Count, lData.Count);
      foreach (ToolTipControlInfo lHint in lData)
      {
        OlapFormsFramework.Common.ToolTipItem lItem = (OlapFormsFramework.Common.ToolTipItem)lHint.Object;
        // The row and column are found from the captions of the hint's row and column members, so
        // captions must be unique on each axis.
        int lRow = lCategories.IndexOf(lItem.ItemTreeLeft.Caption), lColumn = lYears.IndexOf(lItem.ItemTreeTop.Caption);
        Assert.True(lRow >= 0 && lColumn >= 0, lHint.Text);
        Assert.Contains(lCategories[lRow], lHint.Text);
        Assert.Contains(lYears[lColumn], lHint.Text);
        // The text must end with the cell's formatted value. Example: with 3 years, row 1 and
        // column 2 read cell ordinal 1 * 3 + 2 = 5.
        Assert.EndsWith(": " + lCells[lRow * lYears.Count + lColumn].Element(Md + "FmtValue").Value, lHint.Text);
      }
      Control lLeft = (Control)lPanel.ActionsHeaderLeft.Listener, lTop = (Control)lPanel.ActionsHeaderTop.Listener;
      // Header hints come back in screen order, so the left header lists categories top to bottom
      // and the top header lists years left to right.
      Assert.Equal(lCategories, Hints(lLeft).Select(h => h.Text));
      Assert.Equal(lYears, Hints(lTop).Select(h => h.Text));

      // The user right-clicks a member of the rows and picks Drill Down in its menu.
      List<object[]> lRaised = new List<object[]>();
      lPanel.EventAction += (aData, aAction, aState, aIsColumns) => lRaised.Add(new object[] { aData, aAction, aIsColumns });
      // The second row member, found in scan order.
      ToolTipControlInfo lMember = Hints(lLeft)[1];
      // A right-click 2 pixels inside the member's rectangle makes it the member that the
      // following menu action applies to.
      MouseUp(lLeft, MouseButtons.Right, Point.Round(((OlapFormsFramework.Common.ToolTipItem)lMember.Object).Rectangle.Location + new Size(2, 2)));
      // Performs the drill down through the header's action listener, as the menu item does.
      lPanel.ActionsHeaderLeft.Listener.ActionPerform(OlapGridTree.ACTION_DRILL_DOWN, null);
      object[] lEvent = Assert.Single(lRaised);
      Assert.Equal(lCategories[1], ((OlapDataTree)lEvent[0]).Caption);
      Assert.Equal(OlapGridTree.ACTION_DRILL_DOWN, lEvent[1]);
      // The last argument says whether the member came from the columns; here it is false, since
      // the member is on the rows.
      Assert.Equal(false, lEvent[2]);
    }

    [Fact]
    public void ChartDataInitMakesOneSeriesPerMeasureWithOnePointPerMemberAndDropsThemWhenTheLimitFallsBelowTheCells()
    {
      XDocument lDocument;
      Hashtable lHighlights;
      // Two measures on columns, so the chart gets one series per measure.
      OlapChart lChart = Visualizer(PageGrid(PageXml(MeasuresSet(SalesAmount, Cost)), out lDocument, out lHighlights), lHighlights, null).Chart;
      List<string> lMeasures = AxisCaptions(lDocument, "Axis0"), lCategories = AxisCaptions(lDocument, "Axis1");
      Dictionary<int, XElement> lCells = Cells(lDocument);
      // Series names follow the measure captions of axis 0, in order.
      Assert.Equal(lMeasures, lChart.Series.Cast<DevExpress.XtraCharts.Series>().Select(s => s.Name));
      for (int lSeries = 0; lSeries < lMeasures.Count; lSeries++)
      {
        DevExpress.XtraCharts.Series lOne = lChart.Series[lSeries];
        Assert.Equal(lCategories, lOne.Points.Cast<DevExpress.XtraCharts.SeriesPoint>().Select(p => p.Argument));
        for (int lPoint = 0; lPoint < lCategories.Count; lPoint++)
          Assert.Equal(double.Parse(lCells[lPoint * lMeasures.Count + lSeries].Element(Md + "Value").Value, System.Globalization.CultureInfo.InvariantCulture), lOne.Points[lPoint].Values[0], 6);
      }

      // The user lowers the maximum data items below the cell count in the chart's settings form, which previews it so.
      lChart.Settings = new OlapChartSettings(lChart.Settings) { MaxDataItems = lCells.Count - 1 };
      // DataUpdate rebuilds only for the changed setting and sets TooMuchData instead of drawing
      // series.
      lChart.DataUpdate(OlapChartSettingsChanged.ocscMaxDataItems);
      Assert.True(lChart.TooMuchData);
      Assert.Empty(lChart.Series);
    }

    [Fact]
    public void HighlightRuleColoursTheCellsItMatches()
    {
      XDocument lDocument;
      Hashtable lHighlights;
      OlapDataGrid lGrid = PageGrid(PageXml(Years), out lDocument, out lHighlights);
      List<double> lValues = Cells(lDocument).Values.Select(c => double.Parse(c.Element(Md + "Value").Value, System.Globalization.CultureInfo.InvariantCulture)).ToList();
      // The value at index Count / 2 of the sorted cells. With 6 values that is index 3, and the
      // strict greater-than rule then matches those above it.
      decimal lThreshold = (decimal)lValues.OrderBy(v => v).ElementAt(lValues.Count / 2);
      HighlightRuleClass lRule = new HighlightRuleClass { Name = "Big", MeasureID = SalesAmount, Measures = new List<string> { SalesAmount }, IsHighlight = true, Condition = HighlightCondition.hcGreater, ValueFrom = lThreshold };
      // Pure red, so a matched cell's pixel can be compared exactly with Color.Red.
      lRule.HighlightKind.BackColor = Color.FromArgb(255, 0, 0);
      OlapPanel lPanel = Visualizer(lGrid, lHighlights, new List<HighlightRuleClass> { lRule }).Panel;

      Control lCells = (Control)lPanel.ActionsGrid.Listener;
      using (Bitmap lBitmap = new Bitmap(lCells.Width, lCells.Height))
      {
        // Renders the whole cell area into the bitmap, which is then sampled per cell.
        lCells.DrawToBitmap(lBitmap, new Rectangle(Point.Empty, lCells.Size));
        int lMatched = 0;
        foreach (ToolTipControlInfo lHint in Hints(lCells))
        {
          OlapFormsFramework.Common.ToolTipItem lItem = (OlapFormsFramework.Common.ToolTipItem)lHint.Object;
          bool lMatches = (decimal)lItem.ItemData.Value > lThreshold;
          // Samples 3 pixels inside each cell's top-left corner, away from the grid lines.
          Color lColour = lBitmap.GetPixel((int)lItem.Rectangle.Left + 3, (int)lItem.Rectangle.Top + 3);
          // A cell must be red exactly when its value exceeds the threshold.
          Assert.True(lMatches == (lColour.ToArgb() == Color.Red.ToArgb()), lHint.Text + " drawn in " + lColour);
          lMatched += lMatches ? 1 : 0;
        }
        // At least one cell matches and at least one does not, so the colouring is shown both
        // ways.
        Assert.InRange(lMatched, 1, lValues.Count - 1);
      }
    }

    [Fact]
    public void PrintDataPrintsTheGridToAPrintPreviewPageCount()
    {
      // Printing needs at least one installed printer.
      Assert.NotEmpty(PrinterSettings.InstalledPrinters.Cast<string>());
      XDocument lDocument;
      Hashtable lHighlights;
      OlapPanel lPanel = Visualizer(PageGrid(PageXml(Years), out lDocument, out lHighlights), lHighlights, null).Panel;
      foreach (int lAcross in new[] { 1, 3 })
      {
        // Fit scales the grid onto PagesWidth pages across by PagesHeight pages down, so the
        // expected page count is lAcross.
        lPanel.PrintData.Fit = true;
        lPanel.PrintData.PagesWidth = lAcross;
        lPanel.PrintData.PagesHeight = 1;
        // PreviewPrintController collects the pages instead of sending them to the printer.
        PreviewPrintController lPreview = new PreviewPrintController();
        lPanel.PrintData.PrintController = lPreview;
        lPanel.PrintData.Print();
        Assert.Equal(lAcross, lPreview.GetPreviewPageInfo().Length);
        // Printing must leave the page settings as they were set.
        Assert.Equal(lAcross, lPanel.PrintData.PagesWidth * lPanel.PrintData.PagesHeight);
      }
    }

    [Fact]
    public void TreeMapLaysOutRectanglesWhoseAreasFollowTheValues()
    {
      XDocument lDocument;
      // Two measures per product, so even ordinals hold Sales Amount and odd ordinals hold Cost.
      XmlTextReader lReader = MDDataSetReader("SELECT {" + SalesAmount + ", " + Cost + "} ON COLUMNS, {[Product].[Categories].[Product].AllMembers} ON ROWS FROM [Sales]", out lDocument);
      OlapLevelObjectBase lProducts = Level("[Product].[Categories]", "[Product].[Categories].[Product]");
      OlapTreeMapTree lTree = XMLAResultParser.TreeMapTreeGet(lReader, new List<OlapLevelObjectBase> { lProducts }, new List<string> { SalesAmount, Cost }, true);
      // The format rules as 009's tree-map page sets them from its settings (the map reads them when the pointer moves over it).
      OlapTreeMap lMap = Shown(new OlapTreeMap { MeasuresFormatRules = new FormatRulesClass(new List<FormatRuleClass>(), true) });
      lMap.DataInit(lTree, new GradientKindClass(), new Dictionary<string, string> { { lProducts.ID, lProducts.Caption } }, new List<string> { SalesAmount, Cost },
        new List<string> { "Sales Amount", "Cost" }, null, null, null, 1, null, null, false);
      Application.DoEvents();

      List<string> lProductsShown = AxisCaptions(lDocument, "Axis1");
      Dictionary<int, XElement> lCells = Cells(lDocument);
      List<OTMToolTipItem> lItems = Hints(lMap).Select(h => (OTMToolTipItem)h.Object).ToList();
      // Compared sorted, because the layout order of the rectangles differs from the axis order.
      Assert.Equal(lProductsShown.OrderBy(c => c), lItems.Select(i => i.Tree.MemberItem.Caption).OrderBy(c => c));
      // The total of Sales Amount alone, taken from the even ordinals. The test measures each area
      // against that measure.
      double lTotal = lCells.Where(c => c.Key % 2 == 0).Sum(c => double.Parse(c.Value.Element(Md + "Value").Value, System.Globalization.CultureInfo.InvariantCulture));
      double lTotalArea = lItems.Sum(i => i.Rectangle.Width * i.Rectangle.Height);
      foreach (OTMToolTipItem lItem in lItems)
      {
        double lValue = double.Parse(lCells[2 * lProductsShown.IndexOf(lItem.Tree.MemberItem.Caption)].Element(Md + "Value").Value, System.Globalization.CultureInfo.InvariantCulture);
        // Each rectangle's share of the total area must lie within 15% of its share of the value,
        // with 0.005 slack. Example: a value share of 0.2 allows 0.165 to 0.235.
        Assert.InRange(lItem.Rectangle.Width * lItem.Rectangle.Height / lTotalArea, lValue / lTotal * 0.85 - 0.005, lValue / lTotal * 1.15 + 0.005);
      }
    }

    [Fact]
    public void ScatterPlacesAPointPerMember()
    {
      XDocument lDocument;
      XmlTextReader lReader = MDDataSetReader("SELECT {" + SalesAmount + ", [Measures].[Quantity]} ON COLUMNS, {[Product].[Categories].[Product].AllMembers} ON ROWS FROM [Sales]", out lDocument);
      OlapScatterData lSource = XMLAResultParser.ScatterDataGet(lReader, new List<OlapLevelObjectBase> { null, Level("[Product].[Categories]", "[Product].[Categories].[Product]") },
        new List<string> { SalesAmount, "[Measures].[Quantity]", null, null }, null);
      // The forms data is sized by the source's page and item counts, then Assign copies the
      // parsed values in.
      OlapScatterFormsData lData = new OlapScatterFormsData(lSource.PagesCount, lSource.ItemsCount);
      lData.Assign(lSource);
      OlapScatter lScatter = Shown(new OlapScatter());
      lScatter.VisualSettingsInit(null, 6, 6, false);
      lScatter.Data = lData;

      List<string> lProducts = AxisCaptions(lDocument, "Axis1");
      Dictionary<int, XElement> lCells = Cells(lDocument);
      Func<int, double> lValue = o => double.Parse(lCells[o].Element(Md + "Value").Value, System.Globalization.CultureInfo.InvariantCulture);
      // X takes Sales Amount from the even ordinals and Y takes Quantity from the odd ordinals,
      // per product in axis order.
      double[] lX = lProducts.Select((p, i) => lValue(2 * i)).ToArray(), lY = lProducts.Select((p, i) => lValue(2 * i + 1)).ToArray();
      // Items keep the product order of axis 1.
      Assert.Equal(lProducts, lData.ItemsMemberItems.Select(m => m[0].Caption));
      string lFile = Path.GetTempFileName();
      // Exports to a PNG file so the drawn points can be read as pixels.
      lScatter.ExportToImage(lFile, System.Drawing.Imaging.ImageFormat.Png);
      using (Bitmap lImage = new Bitmap(lFile))
      {
        // The plot lies 30 pixels inside the control; an axis spans the range of its measure.
        Rectangle lPlot = Rectangle.Inflate(new Rectangle(Point.Empty, lScatter.Size), -30, -30);
        for (int i = 0; i < lProducts.Count; i++)
        {
          // Maps X linearly across the plot. Example: a range of 10 to 110 puts the value 60
          // halfway, at plot.Left + plot.Width / 2.
          float lLeft = lPlot.Left + (float)((lX[i] - lX.Min()) / (lX.Max() - lX.Min()) * lPlot.Width);
          // Y is measured up from the bottom, because pixel rows grow downward.
          float lTop = lPlot.Bottom - (float)((lY[i] - lY.Min()) / (lY.Max() - lY.Min()) * lPlot.Height);
          // The pixel at each computed point must be the point colour.
          Assert.Equal(Color.SteelBlue.ToArgb(), lImage.GetPixel((int)Math.Round(lLeft), (int)Math.Round(lTop)).ToArgb());
        }
      }
    }

    [Fact]
    public void MdxEditorColoursKeywordsAndUndoesAnEdit()
    {
      MDXEditor lEditor = Shown(new MDXEditor());
      // The text is set first and the edit is appended through SelectedText, so only the appended
      // part is an undoable edit.
      lEditor.Text = "SELECT [Measures].[Cost] ON COLUMNS FROM [Sales]";
      lEditor.SelectionStart = lEditor.TextLength;
      lEditor.SelectedText = " WHERE [Time].[Calendar]";
      Application.DoEvents();
      Assert.True(lEditor.UndoEnabled);
      // MakeUndo must restore the text as it was before the appended clause.
      lEditor.MakeUndo();
      Application.DoEvents();
      // Mono's RichTextBox ends a text read back from RTF with a line break.
      Assert.Equal("SELECT [Measures].[Cost] ON COLUMNS FROM [Sales]", lEditor.Text.TrimEnd('\n'));
      // Reads a word's colour by selecting it. This moves the selection, which is harmless after
      // the undo.
      Func<string, Color> lColour = aWord => { lEditor.Select(lEditor.Text.IndexOf(aWord), aWord.Length); return lEditor.SelectionColor; };
      // Keywords share one colour, bracketed names share another, and the two differ.
      Assert.Equal(lColour("SELECT"), lColour("FROM"));
      Assert.Equal(lColour("[Sales]"), lColour("[Measures]"));
      Assert.NotEqual(lColour("SELECT"), lColour("[Sales]"));
    }

    [Fact]
    public void SliceTreeOfTheLocalCubeWizardListsTheChildrenOfAMemberAndCheckingAPartlyCheckedMemberSelectsIt()
    {
      // Builds a source tree of one server, database and cube, and a destination tree that mirrors
      // it, which the wizard's items require.
      SourceServerItem lSource = new SourceServerItem { ServerName = "localhost", ServerVersion = ASServerVersion.as2005 };
      SourceDatabaseItem lDatabase = new SourceDatabaseItem { DatabaseName = Database };
      lSource.Items.Add(lDatabase);
      SourceCubeItem lSourceCube = new SourceCubeItem { CubeName = Cube };
      lDatabase.Items.Add(lSourceCube);
      DestinationServerItem lServer = new DestinationServerItem(lSource);
      lServer.Items.Add(new DestinationDatabaseItem(lDatabase));
      DestinationCubeItem lCube = new DestinationCubeItem(lSourceCube);
      lServer.Items[0].Items.Add(lCube);
      // DimensionsCreate fills the destination cube from the cube's metadata, so Time can then be
      // found by name.
      lCube.DimensionsCreate();
      DestinationDimensionItem lTime = lCube.Dimensions.Cast<DestinationDimensionItem>().Single(d => d.Name == "Time");
      lTime.ItemsCreate();
      SliceTreeModel lModel = new SliceTreeModel(lTime.HierarchyItems[0], null);
      // The first level of the slice tree holds one node, whose children are the sample years.
      SliceTreeNode lAll = lModel.ChildrenGet(TreePath.Empty).Cast<SliceTreeNode>().Single();
      Assert.Equal(new[] { "2023", "2024" }, lAll.Children.Select(n => n.Member.Caption));

      // The user checks 2023, then its now partly checked parent: the parent is checked in 2023's place.
      SliceTreeNode l2023 = lAll.Children.First();
      // Checking one of two children leaves the parent Indeterminate.
      l2023.Checked = CheckState.Checked;
      Assert.Equal(CheckState.Indeterminate, lAll.Checked);
      // Checking the parent then checks it in place of its child and unchecks 2023.
      lAll.Checked = CheckState.Checked;
      Assert.Equal(CheckState.Checked, lAll.Checked);
      Assert.Equal(CheckState.Unchecked, l2023.Checked);
      // Save writes the check states to the members' Selected flags.
      lModel.Save();
      Assert.True(lAll.Member.Selected);
      Assert.False(l2023.Member.Selected);
    }

    [Fact]
    public void LocalCubeWizardWalkedWithItsDefaultsPreselectsThePageMeasuresAndItsCubeShowsThePageFigures()
    {
      // The page Product categories x (Sales Amount, Quantity), as 009's designer hands it to the wizard.
      CubeStructure lPage = new CubeStructure();
      // The page structure: product categories plus two measures, with no calculated measures
      // switched on.
      lPage.DimensionHierarchyAppend("[Product].[Categories]");
      lPage.MeasureAdd(SalesAmount);
      lPage.MeasureAdd("[Measures].[Quantity]");
      lPage.CalculatedMeasuresForm(new Dictionary<string, bool>());
      // A unique temp .cub path. The same page XML is later run against the server and against the
      // generated local cube.
      string lPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".cub"), lPageXml = PageXml(MeasuresSet(SalesAmount, "[Measures].[Quantity]"));
      using (WizardForm lForm = new WizardForm(null, "Local cube", null, typeof(WizardState)))
      {
        // The steps read InitParams from the shared wizard state.
        WizardState lState = (WizardState)lForm.State;
        lState.InitParams = new InitParams { Server = "localhost", ServerVersion = ASServerVersion.as2005, Database = Database, Cube = Cube, CubeStructure = lPage, Restrictions = new CubeRestrictions() };
        StepGenerate lGenerate = new StepGenerate(true);
        lForm.PageAdd(new StepStart(), PageType.ptStart);
        foreach (WizardPage lStep in new WizardPage[] { new StepDimensions(), new StepMeasures(), new StepSlice(), new StepScripts(), lGenerate, new StepReport() })
          lForm.PageAdd(lStep, PageType.ptNormal);
        lForm.PageAdd(new StepSaveSchema(), PageType.ptFinish);
        lForm.Show();
        // Two Next clicks move from the start step past Dimensions to Measures, by which point the
        // page's measures must be preselected.
        for (int lStep = 0; lStep < 2; lStep++) { lForm.AcceptButton.PerformClick(); Application.DoEvents(); }
        Assert.Equal(new[] { "Quantity", "Sales Amount" }, lState.Cube.MeasureGroups[0].Items.Cast<DestinationMeasureItem>().Where(m => m.Selected).Select(m => m.Name).OrderBy(n => n));
        // The generate step's private file saver is read through reflection so the test can set
        // the output path.
        FileSaver lSaver = (FileSaver)typeof(StepGenerate).GetField("_fsLC", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lGenerate);
        // Four more clicks. The path is set whenever the generate step is on the form, so it is in
        // place before generation runs.
        for (int lStep = 0; lStep < 4; lStep++) { if (lGenerate.Parent != null) lSaver.FileName = lSaver.Text = lPath; lForm.AcceptButton.PerformClick(); Application.DoEvents(); }
      }
      XDocument lDocument;
      Hashtable lHighlights;
      // Flattens a grid, row by row, into "row caption|column caption|value" strings.
      Func<OlapDataGrid, List<string>> lFigures = g => Enumerable.Range(0, g.Grid.RowsCount).SelectMany(r => Enumerable.Range(0, g.Grid.ColumnsCount).Select(c => g.Grid.TreeLeftGet(r).Caption + "|" + g.Grid.TreeTopGet(c).Caption + "|" + g.Grid[r, c].Value)).ToList();
      List<string> lServer = lFigures(PageGrid(lPageXml, out lDocument, out lHighlights));
      // Two measure columns, so 6 strings means three category rows.
      Assert.Equal(6, lServer.Count);
      // The local cube opened with key-path unique names must give the same strings, in the same
      // order, as the server.
      Assert.Equal(lServer, lFigures(PageGrid(lPageXml, out lDocument, out lHighlights, new OlapConnectionInfo(new LocalCubeInfo(lPath, null, ASServerVersion.as2005), MDXUniqueNameStyle.unsKeyPath))));
    }

    [Fact]
    public void LocalCubeWizardStartedFromASavedModelHoldsEachCalculationOfThePageOnce()
    {
      // A page with the custom calculation Margin; the first wizard saves its model as StepSaveSchema does, the second starts from that file.
      CubeStructure lPage = new CubeStructure();
      lPage.DimensionHierarchyAppend("[Product].[Categories]");
      lPage.MeasureAdd(SalesAmount);
      lPage.MeasureAdd("[Measures].[Margin]");
      // Margin is flagged in the dictionary, so it becomes a custom calculation of the page.
      lPage.CalculatedMeasuresForm(new Dictionary<string, bool> { { "Margin", true } });
      string lPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
      // The first pass writes the model file and the second starts from it. The file is written
      // before the second pass begins.
      foreach (bool lFromFile in new[] { false, true })
        using (WizardForm lForm = new WizardForm(null, "Local cube", null, typeof(WizardState)))
        {
          WizardState lState = (WizardState)lForm.State;
          lState.InitParams = new InitParams { Server = "localhost", ServerVersion = ASServerVersion.as2005, Database = Database, Cube = Cube, CubeStructure = lPage, Restrictions = new CubeRestrictions() };
          StepStart lStart = new StepStart();
          lForm.PageAdd(lStart, PageType.ptStart);
          lForm.PageAdd(new StepDimensions(), PageType.ptNormal);
          lForm.PageAdd(new StepSaveSchema(), PageType.ptFinish);
          lForm.Show();
          if (lFromFile)
          {
            ((FormsFramework.Windows.Forms.AdvancedRadioGroup)typeof(StepStart).GetField("_rgSettings", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lStart)).SelectedIndex = 1;
            FilePicker lPicker = (FilePicker)typeof(StepStart).GetField("_fpModel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lStart);
            lPicker.FileName = lPicker.Text = lPath;
          }
          lForm.AcceptButton.PerformClick();
          Application.DoEvents();
          // Each pass must hold Margin exactly once, whether the calculation comes from the page
          // alone or from the page and the model.
          Assert.Equal(new[] { "[Measures].[Margin]" }, lState.Cube.CustomCalculations.Select(c => c.SourceCalculation.ID));
          if (!lFromFile)
            using (XmlWriter lWriter = new XmlTextWriter(lPath, System.Text.Encoding.UTF8))
              ((System.Xml.Serialization.IXmlSerializable)lState.Cube).WriteXml(lWriter);
        }
    }

    [Fact]
    public void ChartAppearanceWithoutABackColourReloadsAndSavesWithTheDefaultBackground()
    {
      XmlDocument lDocument = new XmlDocument();
      lDocument.LoadXml("<Appearance ChartTitle='Sales'><ChartPane ID='ocpPane1' TitleName='Cost'/></Appearance>");
      OlapFormsFramework.Windows.Forms.Grid.Charting.Settings.OlapChartAppearanceSettings lAppearance = new OlapFormsFramework.Windows.Forms.Grid.Charting.Settings.OlapChartAppearanceSettings();
      // An appearance without ColorBack attributes loads Color.Empty for the chart and for its
      // pane.
      lAppearance.Load(lDocument.DocumentElement);
      Assert.Equal(Color.Empty, lAppearance.ColorBack);
      Assert.Equal(Color.Empty, lAppearance.ChartPaneGet(OlapChartPane.ocpPane1).ColorBack);
      XmlDocument lSaved = new XmlDocument();
      lAppearance.Save(lSaved.AppendChild(lSaved.CreateElement("Chart")));
      // Saving must not write ColorBack back out, so the default background remains in use.
      Assert.DoesNotContain("ColorBack", lSaved.OuterXml);
    }

    [Fact]
    public void OldFormatTwoColourGradientKeepsItsTypeAndColoursThroughSaveAndReload()
    {
      XmlDocument lDocument = new XmlDocument();
      lDocument.LoadXml("<Gradient UseSlider='true' ColorBegin='0x10' ColorEnd='0x60'/>");
      // Saves the old-format element with the current writer, then reloads it, so both the reader
      // and the writer are checked.
      XmlNode lSaved = new GradientKindClass(lDocument.DocumentElement).Save(lDocument.CreateElement("Gradient"));
      GradientKindClass lReloaded = new GradientKindClass(lSaved);
      // A begin and an end colour without a type must come back as a two-colour gradient with both
      // bytes intact.
      Assert.Equal(GradientType.gtTwoColors, lReloaded.GradientType);
      Assert.Equal((byte)0x10, lReloaded.ColorBegin);
      Assert.Equal((byte)0x60, lReloaded.ColorEnd);
    }

    [Fact]
    public void PrintingTheSameGridTwiceReservesTheSameSignatureHeight()
    {
      Assert.NotEmpty(PrinterSettings.InstalledPrinters.Cast<string>());
      OlapFormsFramework.Windows.Forms.Grid.Printing.PrintData lPrint = new OlapFormsFramework.Windows.Forms.Grid.Printing.PrintData();
      // The same page size twice. SignatureHeight must come out the same, not grow with each
      // InitPrint.
      lPrint.InitPrint(2000, 3000);
      int lFirst = lPrint.SignatureHeight;
      lPrint.InitPrint(2000, 3000);
      Assert.Equal(lFirst, lPrint.SignatureHeight);
    }

    [Fact]
    public void TreeMapLineWithoutItemsIsItselfTheItemUnderThePointer()
    {
      foreach (OTMToolTipItemType lType in new[] { OTMToolTipItemType.itLineHorizontal, OTMToolTipItemType.itLineVertical })
      {
        // A horizontal or vertical line item created with a null item list.
        OTMToolTipItem lLine = new OTMToolTipItem(null, new RectangleF(0, 0, 100, 20), lType);
        // A point inside the line's rectangle resolves to the line itself.
        Assert.Same(lLine, lLine.ToolTipItemGet(10, 10));
      }
    }

    [Fact]
    public void EditorCubeHandsItsCalculatedMembersToTheFetchedDimensionsHierarchiesAndLevels()
    {
      // The calculated member collection that the cube, dimensions, hierarchies and levels must
      // all share.
      OlapMemberCollectionBase lCalculated = new EditorMemberCollection(Connection, Database, Cube, null, null, null, null, null);
      // The cube is looked up by name in the editor's cube collection.
      OlapCubeObjectBase lCube = (OlapCubeObjectBase)new EditorCubeCollection(Connection, Database, Cube, "Sales", lCalculated)[Cube];
      EditorDimensionObject lTime = lCube.Children.Values.Cast<EditorDimensionObject>().Single(d => d.Caption == "Time");
      Assert.All(lCube.Children.Values.Cast<EditorDimensionObject>(), d => Assert.Same(lCalculated, d.CalculatedMembers));
      // Hierarchies and levels are loaded on demand by Fetch, and each fetched child must be given
      // the same collection.
      lTime.Children.Fetch();
      EditorHierarchyObject lCalendar = lTime.Children.Values.Cast<EditorHierarchyObject>().First();
      Assert.Same(lCalculated, lCalendar.CalculatedMembers);
      lCalendar.Children.Fetch();
      Assert.NotEmpty(lCalendar.Children.Values);
      Assert.All(lCalendar.Children.Values.Cast<EditorLevelObject>(), l => Assert.Same(lCalculated, l.CalculatedMembers));
    }

    #region The measure and level collections a program derives from 011's bases
    /// <summary>
    /// A measure without children, since ChildCollectionCreate returns null.
    /// </summary>
    class Measure : OlapMeasureObjectBase { public Measure(string aID, string aCaption) : base(aID, aCaption) { } protected override OlapMetadataCollectionBase ChildCollectionCreate() { return null; } }
    /// <summary>
    /// Fetches measures of the sample cube and creates each one as a Measure.
    /// </summary>
    class Measures : OlapMeasureCollectionBase { public Measures() : base(Connection, typeof(Measure), ControlsTests.Database, ControlsTests.Cube) { } }
    /// <summary>
    /// The dimension ID is the hierarchy ID up to its first ']'. Example: "[Product].[Categories]"
    /// gives "[Product]".
    /// </summary>
    class Levels : OlapLevelCollectionBase { public Levels(string aHierarchy) : base(Connection, typeof(OlapLevelObjectBase), ControlsTests.Database, ControlsTests.Cube, aHierarchy.Substring(0, aHierarchy.IndexOf(']') + 1), aHierarchy) { } }
    #endregion
  }
}
