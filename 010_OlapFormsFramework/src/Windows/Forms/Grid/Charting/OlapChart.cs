#region Using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraCharts;
using DevExpress.Utils;

using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FormsFramework.Windows.Forms;
using FormsFramework.Utils;

using OlapFramework.Common;
using OlapFramework.Data;
using OlapFramework.Olap.Metadata;

using OlapFormsFramework.Windows.Forms.Grid.Printing;
using OlapFormsFramework.Business;
using OlapFormsFramework.Common;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;

using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
#endregion

namespace OlapFormsFramework.Windows.Forms.Grid.Charting
{
    /// <summary>
    /// Control for displaying data in chart using "DevExpress.XtraCharts".
    /// </summary>
    public partial class OlapChart : ChartControl, IActionListener, IMultiLanguage
    {
        #region Constants

        // Actions

        /// <summary>
        /// Action for expanding member. In arguments - key of the navigation node.
        /// </summary>
        public const string ACTION_EXPAND = "Expand";

        /// <summary>
        /// Action for collapsing member. In arguments - key of the navigation node.
        /// </summary>
        public const string ACTION_COLLAPSE = "Collapse";

        /// <summary>
        /// Action for navigating down. In arguments - key of the navigation node and new page name.
        /// </summary>
        public const string ACTION_DRILL_BY = "DrillBy";
        /// <summary>
        /// Raised by DrillthroughItemClick, with the clicked menu item's Tag as the argument.
        /// </summary>
        public const string ACTION_DRILL_BY_ON_NEW_PAGE = "DrillByOnNewPage";
        public const string ACTION_DRILL_UP = "DrillUp";
        public const string ACTION_DRILL_DOWN = "DrillDown";
        public const string ACTION_DRILLTHROUGH = "Drillthrough";

        /// <summary>
        /// Action for hiding member. In arguments - member coordinate.
        /// </summary>
        public const string ACTION_HIDE_ITEM = "HideItems";

        /// <summary>
        /// Action for hiding siblings of member. In arguments - member coordinate.
        /// </summary>
        public const string ACTION_HIDE_SIBLINGS = "HideSiblings";

        /// <summary>
        /// Action for showing hidden children of member. In arguments - member coordinate.
        /// </summary>
        public const string ACTION_SHOW_ALL_CHILDREN = "ShowAllChildren";

        /// <summary>
        /// Action for exporting to Open XML Excel. In arguments - new page name.
        /// </summary>
        public const string ACTION_EXPORT_OPEN_XML_EXCEL = "ExportToOpenXmlExcel";

        /// <summary>
        /// Action for showing dialog, in which it is possible to select file for save PNG image to.
        /// </summary>
        public const string ACTION_EXPORT_PNG = "ExportPNG";

        /// <summary>
        /// Action for hiding or showing chart series. In arguments - 0-based (index,bool) pair.
        /// </summary>
        public const string ACTION_HIDE_SHOW_SERIES = "HideShowSeries";

        /// <summary>
        /// Action for excecuting OLAP action. In arguments - name of the action to execute.
        /// </summary>
        public const string ACTION_OLAP_ACTION = "OlapAction";

        /// <summary>
        /// Action for printing grid. In arguments - none.
        /// </summary>
        public const string ACTION_PRINT = "Print";

        /// <summary>
        /// Action for updating configuration. In arguments - serialized configuration object.
        /// </summary>
        public const string ACTION_UPDATE_CONFIGURATION = "UpdateConfig";

        /// <summary>
        /// Action for updating behaviour properties. In arguments - serialized behaviour object.
        /// </summary>
        public const string ACTION_UPDATE_PROPERTIES = "UpdateProperties";

        // Defaults

        /// <summary>
        /// Default value for chart type.
        /// </summary>
        public const OlapChartType DEFAULT_CHART_TYPE = OlapChartType.octBar;

        /// <summary>
        /// Default value for chart argument.
        /// </summary>
        public const OlapChartArgument DEFAULT_CHART_ARGUMENT = OlapChartArgument.ocaRows;

        /// <summary>
        /// Default value for chart legend.
        /// </summary>
        public const bool DEFAULT_SHOW_LEGEND = true;

        /// <summary>
        /// Default value for visibility of points labels.
        /// </summary>
        public const bool DEFAULT_SHOW_LABELS = false;

        /// <summary>
        /// Default value for axes rotation.
        /// </summary>
        public const bool DEFAULT_ROTATE = false;

        /// <summary>
        /// Defailt value for pane, on which series will be shown.
        /// </summary>
        public const OlapChartPane DEFAULT_CHART_PANE = OlapChartPane.ocpPane0;

        #endregion

        #region Static variables

        /// <summary>
        /// Selected palette.
        /// </summary>
        private static readonly Palette fPalette = Palettes.PastelKit;

        #endregion

        #region Private variables

        /// <summary>
        /// Data sorce of the chart control.
        /// </summary>
        private OlapDataArray fDataArray;

        /// <summary>
        /// Information about data sorce of the chart control.
        /// </summary>
        private bool fHasData;

        /// <summary>
        /// Row member hierchies in chart.
        /// </summary>
        private string[] fChartRowHierchies;

        /// <summary>
        /// Column member hierchies in chart.
        /// </summary>
        private string[] fChartColumnHierchies;

        /// <summary>
        /// Measure hierchies in chart.
        /// </summary>
        private string[] fChartMeasures;

        /// <summary>
        /// Row hierchies in source data.
        /// </summary>
        private string[] fSourceRowHierchies;

        /// <summary>
        /// Column hierchies in source data.
        /// </summary>
        private string[] fSourceColumnHierchies;

        /// <summary>
        /// Measure hierchies in source data.
        /// </summary>
        private string[] fSourceMeasures;

        /// <summary>
        /// Row trees in source data.
        /// </summary>
        private IList<OlapDataTree> fRowTrees;

        /// <summary>
        /// Column trees in source data.
        /// </summary>
        private IList<OlapDataTree> fColumnTrees;

        /// <summary>
        /// Dictionary, containing mapping between measure hierchies and axes, which are to show them.
        /// </summary>
        private Dictionary<List<string>, AxisYBase> fMeasureAxesMapping;

        /// <summary>
        /// Measures of the chart with information about their values.
        /// </summary>
        private Dictionary<string, MeasureInfo> fMeasures;

        /// <summary>
        /// Determines, whether separate y axes are enabled, when rows are used as argument.
        /// </summary>
        private bool fSeparateAxesRows;

        /// <summary>
        /// Determines, whether separate y axes are enabled, when columns are used as argument.
        /// </summary>
        private bool fSeparateAxesColumns;

        /// <summary>
        /// Number of series
        /// </summary>
        private int fSeriesCount;

        /// <summary>
        /// Current chart argument
        /// </summary>
        private OlapChartArgument fArgument;

        private readonly Font fFontBold = FontUtils.FontCreate("Tahoma", 10.0f, FontStyle.Bold);

        private readonly Color fColorBrown = Color.FromArgb(125,94,32);

        private readonly Color fColorRed = Color.Red;

        /// <summary>
        /// Images for toolbar.
        /// </summary>
        private static readonly DevExpress.Utils.Images fImages;

        /// <summary>
        /// Action collection of the control.
        /// </summary>
        private readonly ActionCollection fActions;

        /// <summary>
        /// Class, which contains real BarManager object.
        /// </summary>
        private BarManagerHolder fBarManagerHolder;

        /// <summary>
        /// Link to the printing button.
        /// </summary>
        private BarItemLink fPrintLink;

        /// <summary>
        /// Link to the saving button.
        /// </summary>
        private BarItemLink fSaveLink;

        #region Command buttons

        /// <summary>
        /// Button for printing grid data.
        /// </summary>
        private AdvancedBarButtonItem fPrintButton;

        private AdvancedBarButtonItem fSaveButton;

        /// <summary>
        /// Button for drilling to child level.
        /// </summary>
        private AdvancedBarSubItem fDrillDownSubItem;

        /// <summary>
        /// Button for drilling to parent level.
        /// </summary>
        private AdvancedBarSubItem fDrillUpSubItem;

        /// <summary>
        /// Button for drilling into/up the hierarchy levels.
        /// </summary>
        private AdvancedBarSubItem fDrillBySubItem;

        /// <summary>
        /// Button for returning to the default view state.
        /// </summary>
        private AdvancedBarSubItem fResetSubItem;

        /// <summary>
        /// Button for excporting to Excel.
        /// </summary>
        private AdvancedBarSubItem fExportSubItem;

        /// <summary>
        /// Button for further group actions.
        /// </summary>
        private AdvancedBarSubItem fActionsSubItem;

        #endregion

        /// <summary>
        /// Current configuration.
        /// </summary>
        private OlapChartSettings fSettings = new OlapChartSettings();

        /// <summary>
        /// Flag indicating whether chart should save axis range between drills.
        /// </summary>
        private bool fSaveAxisRange = true;

        /// <summary>
        /// Determines, whether AxisY is changing while scrolling.
        /// </summary>
        private bool fAxisYScrolling = true;

        /// <summary>
        /// Allows showing of data to XLS, XLSX, PNG and PDF format.
        /// Exports to PDF is used for printig as well.
        /// </summary>
        private ExportsAllowed fExportsAllowed;

        /// <summary>
        /// Restricts drillthrough.
        /// </summary>
        private bool fDrillthroughAllowed = true;

        /// <summary>
        /// Restricts ShowAllChildren action.
        /// </summary>
        private bool fShowAllChildrenAllowed = true;

        /// <summary>
        /// Restricts HideSiblings action.
        /// </summary>
        private bool fHideSiblingsAllowed = true;

        /// <summary>
        /// Restricts HideMember action.
        /// </summary>
        private bool fHideMemberAllowed = true;

        /// <summary>
        /// Currently selected chart arguments.
        /// </summary>
        private List<string> fArguments = new List<string>();

        /// <summary>
        /// Restricts chart updates on the resize event.
        /// </summary>
        private bool fUpdateOnResize = true;

        /// <summary>
        /// Previously selected chart arguments.
        /// </summary>
        private List<string> fPreviousArguments;

        /// <summary>
        /// Amount of series hidden by user.
        /// </summary>
        private int fHiddenSeriesCount;

        /// <summary>
        /// Restricts Expand, Collapse, DrillUp and DrillDown actions.
        /// </summary>
        private bool fNavigationAllowed = true;

        /// <summary>
        /// Arguments cannot be changed (OlapChartArgument.ocaRows, OlapChartArgument.ocaColumns).
        /// </summary>
        private bool fArgumentChangeAllowed = true;

        /// <summary>
        /// Determines, whether custom autoscroll is in use.
        /// </summary>
        private bool fCustomAutoScroll;

        /// <summary>
        /// Actions received from the server.
        /// </summary>
        private OlapActionCollectionBase fOlapActions;

        private List<string> fSelectedItems = new List<string>();

        /// <summary>
        /// Instance of the Conditional Formatting of Label of X Axis.
        /// </summary>
        private OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatRulesClass fXAxisFormatRules;

        /// <summary>
        /// Points with drillthrough.
        /// </summary>
        private OlapDataTree fDrillthroughNode;

        /// <summary>
        /// Print parameters.
        /// </summary>
        private readonly PrintData fPrintData = new PrintData();

        private Image fPrintImage;

        /// <summary>
        /// Data for tooltip.
        /// </summary>
        private OlapFormsFramework.Common.ToolTipItem fToolTipItem;

        /// <summary>
        /// Point for clicking.
        /// </summary>
        private SeriesPoint fClickedPoint;

        /// <summary>
        /// Points for clicking.
        /// </summary>
        private List<SeriesPoint> fClickedPoints = new List<SeriesPoint>();

        private OlapDataTree fActionMember;

        /// <summary>
        /// Conditional Formatting of Labels of X axis.
        /// </summary>
        private List<Pair<int, List<string>>> fXAxisLabelFormatting;

        private List<string> fAttributes;

        /// <summary>
        /// Menu for drilling values by attribute.
        /// </summary>
        private PopupMenu fDrillByMenu;

        /// <summary>
        /// Menu for drilling values to new page by attribute.
        /// </summary>
        private PopupMenu fDrillByOnNewPageMenu;

        /// <summary>
        /// Amount of the pan shift.
        /// </summary>
        private int fPanShift;

        /// <summary>
        /// Tooltip controller
        /// </summary>
        private readonly ToolTipController fToolTipController;

        /// <summary>
        /// Position of the mouse.
        /// </summary>
        private Point fMousePosition;

        private bool fDisplayPending;

        private bool fPrintScreenMode;

        /// <summary>
        /// Selected series.
        /// </summary>
        private int fSelectedSeries;

        /// <summary>
        /// Parent OLAP Visualizer.
        /// </summary>
        private readonly OlapVisualizer fVisualizer;

        /// <summary>
        /// Defines if totals should be excluded on chart rotation.
        /// </summary>
        private bool fExcludeTotalsOnRotate;

        private double fScrollPosition;

        /// <summary>
        /// If true, enable the set focus
        /// </summary>
        private bool fFocusEnabled;

        private int fMemberIndex;

        private int fCellIndex;

        private string fLabelText;

        /// <summary>
        /// Conditional Formatting of Labels of X axis.
        /// </summary>
        private OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatRuleClass fXAxisFormatRule;

        private MeasureInfo fCurrentMeasure;

        private SeriesBase fSelectedSeriesBase;

        private bool fDataChanged = true;

        /// <summary>
        /// Select action to point.
        /// </summary>
        private bool fPointActionsEnabled = true;

        /// <summary>
        /// Focus sign.
        /// </summary>
        private int fFocusState;

        /// <summary>
        /// Link label for displaying additional links.
        /// </summary>
        private LinkLabel fLinkLabel;

        /// <summary>
        /// Link label for displaying additional links.
        /// </summary>
        private LinkLabel fAdditionalLinkLabel;

        private AdvancedLabel fInfoLabel;

        private Assembly fResourceAssembly;

        private BarManager fBarManager;

        private RibbonControl fRibbon;

        /// <summary>
        /// Number of data cells in the source, compared with Settings.MaxDataItems.
        /// </summary>
        private int fDataItemsCount;

        /// <summary>
        /// Captions of the column and row leafs, with their hierarchy captions (tooltips of the points).
        /// </summary>
        private string[] fColumnTitles, fRowTitles;

        /// <summary>
        /// Longest series title, longest point title with data, longest point title.
        /// </summary>
        private int fMaxSeriesTitleLength, fMaxPointTitleLength, fMaxArgumentLength;

        /// <summary>
        /// Estimated width of the X axis labels in a multi-pane layout.
        /// </summary>
        private double fPanesTextWidth;

        // Behaviour flags set through the public properties.
        private bool fDrillByAllowed = true;
        private bool fOlapActionsAllowed = true;
        private bool fPrintAllowed = true;
        private bool fCanCollapseExpandTop = true;
        private bool fCanCollapseExpandLeft = true;
        private List<string> fCanCollapseExpandMeasures;
        private List<string> fCanCollapseExpandDimensions;
        private int fHintDelay;
        private bool fIsActual = true;
        private bool fViewMode;
        private bool fShowHints = true;
        private bool fToolTipsShow = true;
        private bool fTooMuchData;
        private bool fTrialEnd;
        private FormatRulesClass fMeasuresFormatRules;

        /// <summary>
        /// Determines, whether the vertical line cursor is drawn (XY chart types).
        /// </summary>
        private bool fCursorRequired;

        /// <summary>
        /// Determines, whether the hot tracked series is highlighted together with its Y axis.
        /// </summary>
        private bool fHotTrackSeries = true;

        /// <summary>
        /// Delay of the point tooltips, in seconds.
        /// </summary>
        private int fToolTipDelay;

        /// <summary>
        /// Counter of DataUpdateSuspend calls.
        /// </summary>
        private int fUpdateDataSuspended;

        // Popup menus and their items.
        private PopupMenu fChartPopupMenu;
        private PopupMenu fSeriesPopupMenu;
        private AdvancedBarSubItem fDrillByOnNewPageSubItem;
        private AdvancedBarSubItem fPointsActionsSubItem;
        private AdvancedBarSubItem fPointsDrillBySubItem;
        private AdvancedBarSubItem fPointsDrillByOnNewPageSubItem;
        private AdvancedBarButtonItem fNoActionsItem;
        private AdvancedBarButtonItem fNoActionsItem2;
        private BarItemLink fHideSeriesLink;
        private BarItemLink fHideSeriesCellsLink;

        #endregion

        #region Static readonly variables

        private static readonly object EventKey1 = new object();

        private static readonly object EventKey2 = new object();

        private static readonly object EventKey3 = new object();

        private static readonly object EventKey4 = new object();

        private static readonly object EventKey5 = new object();

        private static readonly object EventKey6 = new object();

        private static readonly object EventKey7 = new object();

        private static readonly object EventKey8 = new object();

        private static readonly object EventKey9 = new object();

        /// <summary>
        /// Kind of the chart object under the mouse.
        /// </summary>
        private enum enSeriesType
        {
            stSeriesPoint,
            stSeries,
            stOutOfDiagram
        }

        #endregion

        #region Constructors, destructors

        /// <summary>
        /// Static constructor of the OlapChart class.
        /// </summary>
        static OlapChart()
        {
            // The images are loaded once as 16×16 and shared by all instances.
            fImages = AdvancedImageCollection.ImageCollectionGet(typeof(OlapChart), new Size(16, 16)).Images;
        }

        /// <summary>
        /// Constructor of the OlapChart class.
        /// </summary>
        /// <param name="aVisualizer">Parent OLAP Visualizer.</param>
        public OlapChart(OlapVisualizer aVisualizer)
        {
            ResoureAssemblySet(typeof(OlapChart).Assembly);
            fVisualizer = aVisualizer;
            PaletteName = fPalette.Name;
            fActions = new ActionCollection(this);
            fPrintData.BeginPrint += this.PrintData_BeginPrint;
            fPrintData.PrintPage += this.PrintData_PrintPage;
            fToolTipController = new ToolTipController();
            fToolTipController.ToolTipType = ToolTipType.SuperTip;
            fToolTipController.SetSuperTip(this, null);
            LabelsCreate();
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Enables scrolling of the diagram and fits the visible range of the X axis to the available space.
        /// </summary>
        private void DiagramViewRecalc()
        {
            DevExpress.XtraCharts.XYDiagram dg = Diagram as XYDiagram;
            if (dg == null) return;

            dg.EnableScrolling = true;
            dg.AxisX.Range.Auto = true;
            double maxValue = dg.AxisX.Range.MaxValueInternal;
            // The lower bound stays at least half a unit below the highest argument, so the range
            // never has zero width, even with a single argument.
            double minValue = Math.Min(dg.AxisX.Range.MinValueInternal, maxValue - 0.5);
            double coefficient = 1.5;
            // The divisor is 2 when an outside legend takes space along the X axis direction: left
            // or right of an unrotated chart, or above or below a rotated one. Otherwise it is
            // 1.5.
            if (ShowLegend)
            {
                if (Legend.AlignmentHorizontal == LegendAlignmentHorizontal.RightOutside || Legend.AlignmentHorizontal == LegendAlignmentHorizontal.LeftOutside)
                {
                    coefficient = (Rotate ? 1.5 : 2);
                }
                else
                {
                    coefficient = (Rotate ? 2 : 1.5);
                }
            }
            // A rotated chart lays the X axis out vertically, so Height is used instead of Width.
            // 75 pixels are reserved and at least 75 remain. Example: Width 900 with divisor 1.5
            // gives 600 − 75 = 525.
            int availableSize = Math.Max((int)((Rotate ? Height : Width) / coefficient) - 75, 75);
            // This row height is used when no X axis font is configured.
            int perItemSize = 14;
            FontClass font = this.Settings.XAxis.Font;
            if (font != null)
            {
                Font fLabel = FontUtils.FontCreate(font.FontName, (float)font.FontSize, font.FontStyle);
                // A screen device context, from a zero window handle, is enough for measuring
                // text. It is disposed right after.
                Graphics g = Graphics.FromHwnd(IntPtr.Zero);
                try
                {
                    perItemSize = (int)g.MeasureString("Text", fLabel).Height;
                }
                finally
                {
                    g.Dispose();
                }
            }
            // Example: 525 / 14 gives 37 labels.
            int maxItems = availableSize / perItemSize;
            // Arguments sit at indexes 0 to maxValue, so -0.5 to maxValue + 0.5, a width of
            // maxValue + 1, spans all of them. The
            // visible width is capped at the number of labels that fit. With 100 arguments
            // (maxValue 99) and 37 labels fitting, 37 units are shown. With 5 arguments (maxValue
            // 4), the whole 5 units are shown.
            double minForVisible = Math.Min((maxValue + 1), maxItems);
            // This is the highest start that still reaches the last argument. It never goes below
            // -0.5, the left edge of the first argument. In the 100-argument example it is 99 − 37
            // = 62.
            double maxMinValue = Math.Max(-0.5, maxValue - minForVisible);
            try
            {
                // Min must be set before Max, because Max is computed from it. The window keeps
                // the auto-fitted start unless that start lies past maxMinValue. For the
                // 100-argument example the window is -0.5 to 36.5, so arguments 0 to 36 are
                // visible and the rest are reached by scrolling.
                dg.AxisX.Range.MinValueInternal = Math.Min(minValue, maxMinValue);
                // The width is at least 1 unit, so one argument is still shown when the label font
                // is taller than the available space and maxItems is 0.
                dg.AxisX.Range.MaxValueInternal = dg.AxisX.Range.MinValueInternal + Math.Max(minForVisible, 1);
            }
            catch (Exception e)
            {
                // The bound values are put into the message to show which inputs made the range
                // assignment fail.
                throw new ExceptionFramework(string.Format("OlapChart.AutomaticScrolling(): maxValue = {0} minValue = {1} xItems = {2} maxMinValue = {3}",
                    maxValue, minValue, minForVisible, maxMinValue), e);
            }
        }

        /// <summary>
        /// Creates a mapping between measure hierchies and axes, which are to show them.
        /// </summary>
        /// <returns>Dictionary, containing a mapping between measure hierchies and axes, which are to show them.</returns>
        private Dictionary<List<string>, AxisYBase> CreateMeasureAxesMapping()
        {
            // Null is returned when there are no measures or when the chart type allows no
            // secondary axes.
            if (fMeasures == null || !ChartTypeIsXYChart(Type)) return null;
            bool b;
            // When either separate-axes flag is set, the flag for the current argument decides.
            // When neither is set, separate axes are used.
            if (fSeparateAxesRows || fSeparateAxesColumns)
                b = Argument == OlapChartArgument.ocaRows ? fSeparateAxesRows : fSeparateAxesColumns;
            else
                b = true;
            // Even with separate axes off for this argument, they are still used when every
            // measure has its own format. With no measures the result stays false and null is
            // returned.
            if (!b && fMeasures.Count > 0)
            {
                b = true;
                foreach (KeyValuePair<string, MeasureInfo> p in fMeasures)
                {
                    if (!p.Value.HasOwnFormat())
                    {
                        b = false;
                        break;
                    }
                }
            }
            if (!b) return null;
            // The keys are List<string> and compare by reference. Groups are found by enumerating,
            // not by lookup, and a key list may grow after insertion.
            Dictionary<List<string>, AxisYBase> ret = new Dictionary<List<string>, AxisYBase>();
            foreach (KeyValuePair<string, MeasureInfo> p in fMeasures)
            {
                OlapChartPane pane = Settings.MeasureChartPaneGet(p.Key);
                // A measure set to ocpNotShow gets no axis and belongs to no group.
                if (pane != OlapChartPane.ocpNotShow)
                {
                    int axisIndex = Settings.MeasureChartYAxisGet(p.Key);
                    bool bAssigned = false;
                    // Measures with the same pane and the same Y axis index share one group. Only
                    // the first measure of each group is compared, because of the break. That is
                    // enough, since every member was added with the same pane and index.
                    foreach (KeyValuePair<List<string>, AxisYBase> p2 in ret)
                    {
                        foreach (string m in p2.Key)
                        {
                            OlapChartPane pane2 = Settings.MeasureChartPaneGet(m);
                            int axisIndex2 = Settings.MeasureChartYAxisGet(m);
                            if (pane2 == pane && axisIndex2 == axisIndex)
                            {
                                // Adding to the list that is being enumerated works only because
                                // the break below ends that enumeration before it advances.
                                p2.Key.Add(p.Key);
                                // If a measure without its own format joins a group, the shared
                                // axis falls back to plain numbers with no decimals, whatever the
                                // first measure's format was.
                                if (!p.Value.HasOwnFormat())
                                {
                                    p2.Value.NumericOptions.Format = NumericFormat.Number;
                                    p2.Value.NumericOptions.Precision = 0;
                                }
                                bAssigned = true;
                            }
                            break;
                        }
                    }
                    if (!bAssigned)
                    {
                        // A new group takes its number format and precision from its first
                        // measure.
                        SecondaryAxisY sa = new SecondaryAxisY();
                        sa.NumericOptions.Format = p.Value.NumericFormatGet();
                        sa.NumericOptions.Precision = p.Value.PrecisionGet();
                        ret.Add(new List<string>(new string[] { p.Key }), sa);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Recalcs the axis with given index.
        /// </summary>
        /// <param name="axis">Axis to recalc.</param>
        /// <param name="index">Index of the axis.</param>
        /// <param name="measures">Measures shown on the axis.</param>
        private void RecalcAxisRange(AxisYBase axis, int index, List<string> measures)
        {
            // The range is reset to automatic first, so MinValue and MaxValue below are the
            // auto-fitted bounds, not values left over from an earlier call.
            axis.Range.Auto = true;

            // This is the percentage of the auto range, counted down from the top, that stays
            // visible. 100 keeps the whole range, which is the case for every range type except
            // best fit.
            int max = 100;
            OlapChartAxisRangeType rt = Settings.AxisRangeTypeGet(index);
            switch (rt)
            {
                case OlapChartAxisRangeType.ocartFull:
                case OlapChartAxisRangeType.ocartManual:
                    max = 100; break;
                case OlapChartAxisRangeType.ocartBestFit:
                    // Best fit applies only to numeric ranges.
                    if (axis.Range.MaxValue is Double && axis.Range.MinValue is Double)
                    {
                        // This starts at the axis maximum and drops to the lowest minimum among
                        // the axis's measures. Measures missing from fMeasures are ignored.
                        Decimal mmax = (Decimal)(Double)axis.Range.MaxValue;
                        foreach (String m in measures)
                            if (fMeasures.ContainsKey(m))
                                mmax = Math.Min(mmax, fMeasures[m].MinValueGet());
                        // Example: auto range 0 to 1000 and lowest measure minimum 800 give pct
                        // 20. Adding 5 points gives 25, and the bottom is then raised to 1000 −
                        // 1000 × 25 / 100 = 750.
                        int pct = (int)(((Double)axis.Range.MaxValue - (Double)mmax) / ((Double)axis.Range.MaxValue - (Double)axis.Range.MinValue) * 100);
                        max = Math.Min(100, pct + 5); // some extra space
                    }
                    else max = 100; //Non-numeric range

                    break;
            }

            // Normalize if needed
            if (max != 100 && axis.Range.MaxValue is Double && axis.Range.MinValue is Double)
                axis.Range.MinValue =
                        (Double)axis.Range.MaxValue -
                        ((Double)axis.Range.MaxValue - (Double)axis.Range.MinValue) * max / 100.0;

            // Alignment
            OlapChartAxisDisplay ad = Settings.AxisDisplayGet(index);
            axis.Alignment = ad == OlapChartAxisDisplay.ocadRight ? AxisAlignment.Far : AxisAlignment.Near;
            axis.Visible = ad != OlapChartAxisDisplay.ocadNotShow;

            // Visible gridlines?
            axis.GridLines.Visible = Settings.AxisVisibleGridLinesGet(index);

            // Axis orientation
            int ao = fSettings.AxisOrientationGet(index);
            // Rotating the chart adds 90 degrees to the configured label angle.
            axis.Label.Angle = Rotate ? ao + 90 : ao;
            // Antialiasing is on only for angles that are not multiples of 90. For example, 45
            // turns it on, while 0 or 90 leaves it off.
            axis.Label.Antialiasing = (ao % 90 != 0);

            // Axis color and font
            OlapFormsFramework.Business.FontClass axisFont = fSettings.AxisFontGet(index);
            if (axisFont != null)
            {
                axis.Label.TextColor = axisFont.ColorText;
                axis.Label.Font = FontFromFontClass(axisFont);
            }
        }

        /// <summary>
        /// Event handler for clicking OLAP action item of the cell menu.
        /// </summary>
        /// <param name="sender">Object, which sent the event</param>
        /// <param name="e">Arguments</param>
        private void CellActionItemClick(object sender, ItemClickEventArgs e)
        {
            // Uses fToolTipItem and fOlapActions as they are at click time.
            EventGridActionRaise(fToolTipItem, ACTION_OLAP_ACTION, fOlapActions[e.Item.Name]);
        }

        /// <summary>
        /// Rebuilds the cell action submenu each time it opens, from the actions GetActions returns
        /// for the cell described by fToolTipItem.
        /// </summary>
        private void ActionMgrSubMenuShow(object sender, EventArgs e)
        {
            BarItemLink lnk;

            // The loop runs backward, so removing a link does not shift the links still to be
            // visited. The placeholder item is kept.
            for (int i = GetBASISeriesActions().ItemLinks.Count - 1; i >= 0; i--)
            {
                lnk = GetBASISeriesActions().ItemLinks[i];
                BarItem itm = lnk.Item;
                if (!itm.Equals(GetBarActionNoActions()))
                    GetBASISeriesActions().RemoveLink(lnk);
            }

            bool bItemsCreated = false;

            if (fToolTipItem != null && fToolTipItem.ItemData != null)
            {
                // Get row and column coords as for cell
                List<string> coordinates = new List<string>();
                List<string> hierchies = new List<string>();
                // Seeding the list with [Measures] keeps nodes of that hierarchy out of the member
                // coordinates. The measure ID is added separately below.
                hierchies.Insert(0, "[Measures]");
                OlapDataTree[] trees = { fToolTipItem.ItemTreeLeft, fToolTipItem.ItemTreeTop };
                foreach (OlapDataTree olapTree in trees)
                {
                    if (olapTree.Visible)
                    {
                        // Each tree is walked from the node up to, but not including, the root.
                        // Only the first regular node met in each hierarchy is taken, and a
                        // hierarchy already taken from the left tree is skipped in the top tree.
                        for (OlapDataTree currentOlapTree = olapTree; currentOlapTree != null && currentOlapTree.Parent != null; currentOlapTree = currentOlapTree.Parent)
                        {
                            if (currentOlapTree.IsRegularNode && !hierchies.Contains(currentOlapTree.NameHierchy))
                            {
                                // Inserting at the front puts ancestors before descendants.
                                // Top-tree members end up before left-tree members, because the
                                // top tree is walked second.
                                coordinates.Insert(0, currentOlapTree.Name);
                                hierchies.Insert(0, currentOlapTree.NameHierchy);
                            }
                        }
                    }
                }
                // The result is the measure ID followed by the member names, joined by commas.
                coordinates.Insert(0, fToolTipItem.ItemData.MeasureID);
                string strCoord = String.Join(",", coordinates.ToArray());
                // fOlapActions is replaced here. The click handlers look actions up in it by item
                // name, so it must still hold this collection when an item is clicked.
                if (Actions.IsAllowed(ACTION_OLAP_ACTION) && (fOlapActions = EventActionsRequiredRaise(OlapActionType.oatAll, OlapCoordinateType.octCell, strCoord)) != null)
                {
                    if (fOlapActions.Count > 0)
                    {
                        foreach (OlapActionObjectBase objectACT in fOlapActions.Values)
                        {
                            AdvancedBarButtonItem item = BarManagerHolder.AdvancedBarButtonItemCreate();
                            item.Caption = objectACT.Caption;
                            // Name carries the action ID, which is the lookup key on click.
                            item.Name = objectACT.ID;

                            item.ItemClick += new ItemClickEventHandler(
                                delegate(object o, ItemClickEventArgs args)
                                {
                                    EventGridActionRaise(fToolTipItem, ACTION_OLAP_ACTION, fOlapActions[args.Item.Name]);
                                });

                            GetBASISeriesActions().AddItem(item);
                            bItemsCreated = true;
                        }
                    }
                }
            }
            // The placeholder shows whenever no item was added: no tooltip data, actions not
            // allowed, or a null or empty result.
            GetBarActionNoActions().Visibility = bItemsCreated ? BarItemVisibility.Never : BarItemVisibility.Always;
        }

        /// <summary>
        /// Event handler for clicking item of the drill by on new page menu.
        /// </summary>
        /// <param name="sender">Object, which sent the event</param>
        /// <param name="e">Arguments</param>
        private void DrillthroughItemClick(object sender, ItemClickEventArgs e)
        {
            // Raises the drill-by-on-new-page action for fActionMember, with the clicked item's
            // Tag as its argument.
            EventGridTreeActionRaise(fActionMember, ACTION_DRILL_BY_ON_NEW_PAGE, e.Item.Tag);
        }

        /// <summary>
        /// Event handler for clicking OLAP action item of the member menu.
        /// </summary>
        /// <param name="sender">Object, which sent the event</param>
        /// <param name="e">Arguments</param>
        private void ActionMgrItemClick(object sender, ItemClickEventArgs e)
        {
            // Uses fActionMember and fOlapActions as they are at click time.
            EventGridTreeActionRaise(fActionMember, ACTION_OLAP_ACTION, fOlapActions[e.Item.Name]);
        }

        /// <summary>
        /// Resets the placeholder to visible when the member submenu closes. The next opening
        /// decides again.
        /// </summary>
        private void ActionMgrDrillSubMenuHide(object sender, EventArgs e)
        {
            GetBarActionNoActions2().Visibility = BarItemVisibility.Always;
        }

        /// <summary>
        /// Same rebuild as the cell submenu, with fActionMember's name used as a member coordinate.
        /// When no member is set, only the placeholder shows.
        /// </summary>
        private void ActionMgrDrillSubMenuShow(object sender, EventArgs e)
        {
            for (int i1 = GetBASIPointsActions().ItemLinks.Count - 1; i1 >= 0; i1--)
            {
                BarItemLink itemLink = GetBASIPointsActions().ItemLinks[i1];
                if (!itemLink.Item.Equals(GetBarActionNoActions2()))
                    GetBASIPointsActions().RemoveLink(itemLink);
            }
            bool bItemsCreated = false;
            if (fActionMember != null && Actions.IsAllowed(ACTION_OLAP_ACTION) && (fOlapActions = EventActionsRequiredRaise(OlapActionType.oatAll, OlapCoordinateType.octMember, fActionMember.Name)) != null &&
                fOlapActions.Count > 0)
            {
                foreach (OlapActionObjectBase actionObjectBase in fOlapActions.Values)
                {
                    AdvancedBarButtonItem n1 = BarManagerHolder.AdvancedBarButtonItemCreate();
                    n1.Caption = actionObjectBase.Caption;
                    n1.Name = actionObjectBase.ID;
                    n1.ItemClick += new ItemClickEventHandler(ActionMgrItemClick);
                    GetBASIPointsActions().AddItem(n1);
                    bItemsCreated = true;
                }
            }
            GetBarActionNoActions2().Visibility = bItemsCreated ? BarItemVisibility.Never : BarItemVisibility.Always;
        }

        /// <summary>
        /// Checks whether given member has another allowed child member in the tree.
        /// </summary>
        /// <param name="x">Member to be checked.</param>
        /// <returns>Returns true, whether given member has another allowed child member in the tree, otherwise returns false.</returns>
        private static bool HasOtherChild(OlapDataTree x)
        {
            // The loop always returns on its first pass. Moving higher happens only through the
            // recursive call, and a member without a parent gives false.
            for (; x.Parent != null; x = x.Parent)
            {
                int i = 0;
                OlapDataTree child;
                foreach (OlapDataTree child_iterator in x.Parent.Children)
                {
                    child = child_iterator;

                    // Totals are not counted, and counting stops once it passes one.
                    if (!child.IsTotal)
                        if (++i > 1)
                            break;
                }
                // Two or more non-total children under the same parent are enough to return true.
                if (i > 1)
                    return true;

                // With fewer, the check moves up only while the parent is in the same hierarchy.
                // The first parent in another hierarchy ends the check with false.
                if (x.Parent.NameHierchy == x.NameHierchy)
                    return HasOtherChild(x.Parent);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Checks whether given member has an allowed sibling member in the tree.
        /// </summary>
        /// <param name="x">Member to be checked.</param>
        /// <returns>Returns true, whether given member has an allowed sibling member in the tree, otherwise returns false.</returns>
        private static bool HasOtherChildHierchy(OlapDataTree x)
        {
            // x.Parent must be set. A sibling counts when it is not a total and its Name differs
            // from x's name. The first match returns.
            foreach (OlapDataTree temp in from OlapDataTree y in x.Parent.Children where !y.IsTotal && y.Name != x.Name select y)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Rebuilds the series from the data array: one series per row (columns argument) or per column,
        /// with one point per member of the other axis, in the order DataSettingsInit reads them.
        /// </summary>
        private void ResetSeries()
        {
            if (fDataArray == null || fChartRowHierchies == null || fChartColumnHierchies == null)
                return;
            bool isColumns = Argument == OlapChartArgument.ocaColumns;
            string[] seriesTitles = isColumns ? fChartRowHierchies : fChartColumnHierchies;
            string[] pointTitles = isColumns ? fChartColumnHierchies : fChartRowHierchies;
            int seriesCount = isColumns ? fDataArray.RowsCount : fDataArray.ColumnsCount;
            int pointsCount = isColumns ? fDataArray.ColumnsCount : fDataArray.RowsCount;
            bool measureSettings = Settings.MeasureSettingsAllowed;
            // Measure, chart type and pane of every series with data; series without data stay null.
            string[] measureIDs = new string[seriesCount];
            OlapChartType[] types = new OlapChartType[seriesCount];
            List<int> panes = new List<int>();
            for (int i = 0; i < seriesCount; i++)
            {
                if (String.IsNullOrEmpty(seriesTitles[i])) continue;
                for (int j = 0; j < pointsCount; j++)
                {
                    OlapDataItem item = isColumns ? fDataArray[i, j] : fDataArray[j, i];
                    if (!String.IsNullOrEmpty(pointTitles[j]) && item != null && item.State == OlapDataItemState.odisNumber)
                        measureIDs[i] = item.MeasureID;
                }
                if (measureIDs[i] == null) continue;
                types[i] = measureSettings && Settings.MeasureChartTypeGet(measureIDs[i]) != OlapChartType.octNone ? Settings.MeasureChartTypeGet(measureIDs[i]) : Type;
                int pane = (int)Settings.MeasureChartPaneGet(measureIDs[i]);
                if (!panes.Contains(pane)) panes.Add(pane);
            }
            panes.Remove((int)OlapChartPane.ocpNotShow);
            panes.Sort();

            BeginInit();
            Series.Clear();
            int colorIndex = 0;
            for (int order = 0; order < 5; order++)
            {
                for (int i = 0; i < seriesCount; i++)
                {
                    if (measureIDs[i] == null || SeriesOrderGet(types[i]) != order) continue;
                    if (measureSettings && Settings.MeasureChartPaneGet(measureIDs[i]) == OlapChartPane.ocpNotShow) continue;
                    Series series = new Series(seriesTitles[i], (ViewType)types[i]);
                    Color color = OlapFormsFramework.Utils.GradientUtils.DifferentColorGet(colorIndex++);
                    series.Tag = new SeriesTag(i, types[i], color);
                    series.View.Color = color;
                    for (int j = 0; j < pointsCount; j++)
                    {
                        if (String.IsNullOrEmpty(pointTitles[j])) continue;
                        int row = isColumns ? i : j, column = isColumns ? j : i;
                        OlapDataItem item = fDataArray[row, column];
                        SeriesPoint point;
                        string caption = null;
                        string toolTip = (fRowTitles != null && row < fRowTitles.Length ? fRowTitles[row] : null) + (fColumnTitles != null && column < fColumnTitles.Length ? fColumnTitles[column] : null);
                        if (item != null && item.State == OlapDataItemState.odisNumber)
                        {
                            double value = Decimal.ToDouble((decimal)item.Value);
                            point = new SeriesPoint(pointTitles[j], value);
                            caption = FormattedValueGet(value, item.MeasureID, item.Text);
                            toolTip += item.MeasureCaption + ": " + caption;
                        }
                        else
                            point = new SeriesPoint(pointTitles[j]);
                        point.Tag = new SeriesPointTag(row, column, OlapFormsFramework.Utils.GradientUtils.DifferentColorGet(j), caption, toolTip);
                        series.Points.Add(point);
                    }
                    Series.Add(series);
                    XYDiagram diagram = Diagram as XYDiagram;
                    if (diagram == null) continue;
                    if (Series.Count == 1)
                    {
                        diagram.Panes.Clear();
                        diagram.SecondaryAxesY.Clear();
                        diagram.Rotated = Rotate;
                    }
                    XYDiagramSeriesViewBase view = series.View as XYDiagramSeriesViewBase;
                    if (view == null) continue;
                    // Pane k of the used panes is the default pane for k = 0 and diagram.Panes[k - 1] after it.
                    int paneIndex = measureSettings ? Math.Max(0, panes.IndexOf((int)Settings.MeasureChartPaneGet(measureIDs[i]))) : 0;
                    while (diagram.Panes.Count < paneIndex)
                        diagram.Panes.Add(new XYDiagramPane());
                    view.Pane = paneIndex == 0 ? (XYDiagramPaneBase)diagram.DefaultPane : diagram.Panes[paneIndex - 1];
                    if (fMeasureAxesMapping != null)
                        foreach (KeyValuePair<List<string>, AxisYBase> p in fMeasureAxesMapping)
                            if (p.Key.Contains(measureIDs[i]))
                            {
                                SecondaryAxisY axis = (SecondaryAxisY)p.Value;
                                if (!diagram.SecondaryAxesY.Contains(axis))
                                    diagram.SecondaryAxesY.Add(axis);
                                view.AxisY = axis;
                                break;
                            }
                }
            }
            Legend.Visible = ShowLegend;
            SyncTitle();
            SyncBackColor();
            LegendPositionUpdate();
            LegendFontApply();
            EndInit();
            DataSettingsInit();
            XScrollingSetup();
        }

        /// <summary>
        /// Returns the drawing order of a chart type: areas first, then bars, lines, points and the other types.
        /// </summary>
        private static int SeriesOrderGet(OlapChartType aChartType)
        {
            if (ChartTypeIsAreaType(aChartType))
                return 0;
            if (aChartType == OlapChartType.octPoint)
                return 3;
            if (ChartTypeIsLineType(aChartType))
                return 2;
            if (aChartType == OlapChartType.octBar || aChartType == OlapChartType.octStackedBar || aChartType == OlapChartType.octFullStackedBar)
                return 1;
            return 4;
        }

        /// <summary>
        /// Returns the hierarchies of a header tree, from the root down its first children.
        /// </summary>
        private static string[] GetMeasureDimensionTree(OlapDataTree aTree)
        {
            List<string> hierarchies = new List<string>();
            for (OlapDataTree node = aTree; node.ChildrenCount > 0; )
            {
                node = node.Children[0];
                if (!hierarchies.Contains(node.NameHierchy))
                    hierarchies.Add(node.NameHierchy);
            }
            return hierarchies.ToArray();
        }
        #endregion

        #region IActionListener

        /// <summary>
        /// Performs a menu action: series hiding and PNG export here, member actions through EventGridTreeAction,
        /// cell actions through EventGridAction and the others through EventAction.
        /// </summary>
        object IActionListener.ActionPerform(object aKey, object aState)
        {
            if (!Actions.IsAllowed(aKey))
                return null;
            switch (aKey as string)
            {
                case ACTION_HIDE_SHOW_SERIES:
                    Series series = fSelectedSeriesBase as Series;
                    SeriesTag tag = series != null ? series.Tag as SeriesTag : null;
                    if (tag != null)
                    {
                        tag.VisibleSet(!tag.VisibleGet());
                        series.Visible = tag.VisibleGet();
                        fHiddenSeriesCount += tag.VisibleGet() ? -1 : 1;
                    }
                    break;
                case ACTION_EXPORT_PNG:
                    using (SaveFileDialog dialog = new SaveFileDialog())
                    {
                        dialog.Filter = "PNG (*.png)|*.png";
                        if (dialog.ShowDialog(this) == DialogResult.OK)
                            ExportToImage(dialog.FileName, ImageFormat.Png);
                    }
                    break;
                case ACTION_EXPAND:
                case ACTION_COLLAPSE:
                case ACTION_DRILL_UP:
                case ACTION_DRILL_DOWN:
                case ACTION_HIDE_ITEM:
                case ACTION_HIDE_SIBLINGS:
                case ACTION_SHOW_ALL_CHILDREN:
                    EventGridTreeActionRaise(fActionMember, aKey, aState);
                    break;
                case ACTION_DRILLTHROUGH:
                    EventGridActionRaise(fToolTipItem, aKey, aState);
                    break;
                default:
                    if (Events[EventKey1] != null)
                        ((EventHandlerOlapChartAction)Events[EventKey1])(aKey, aState);
                    break;
            }
            return null;
        }

        bool IActionListener.ReadOnly
        {
            get { return !Enabled; }
        }
        #endregion
    }
}
