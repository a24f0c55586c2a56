/*
 * Hosts an OLAP pivot view built from three cooperating controls: a top header tree, a left header
 * tree and a data grid, laid out in four quadrants with placeholder label panels shown over empty
 * areas. CalculateLayoutAndPaint sizes the quadrants from the header contents. GridPaintStart then
 * syncs the scroll bars and hands a snapshot of the scroll position to a thread-pool worker, which
 * redraws all three controls and loops while new paint requests arrive. Row and column sizes are
 * mirrored between the data grid and the headers through property-change events. Zoom, find,
 * in-cell editing with write-back, export snapshots and paged printing all read the same DataField
 * and rule fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors.ScrollHelpers;
using FormsFramework;
using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FormsFramework.Common.EventArguments;
using FormsFramework.Utils;
using FormsFramework.Windows.Forms;
using FrameworkBase;
using FrameworkBase.Utils;
using OlapFormsFramework.Common;
using OlapFormsFramework.Common.EventArguments;
using OlapFormsFramework.Exceptions;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using OlapFormsFramework.Windows.Forms.Grid.Printing;
using OlapFramework;
using OlapFramework.Common;
using OlapFramework.Data;
using OlapFramework.Olap.Metadata;


namespace OlapFormsFramework.Windows.Forms.Grid
{
  /// <summary>
  /// OLAP grid panel control.
  /// </summary>
  public partial class OlapPanel : AdvancedUserControl, IMultiLanguage
  {
    #region Constants.

    /// <summary>
    ///   SCALE_MIN
    /// </summary>
    public const int SCALE_MIN = 50;

    /// <summary>
    ///   SCALE_DEF
    /// </summary>
    public const int SCALE_DEF = 100;

    /// <summary>
    ///   SCALE_MAX
    /// </summary>
    public const int SCALE_MAX = 400;

    #endregion
    #region Fields.

    /// <summary>
    /// Non-null only while the find dialog is open. FindFormShow checks it so that a second dialog
    /// is never opened, and FindFormDispose resets it to null.
    /// </summary>
    private FindForm FindFormField;
    private Panel _pnlGrid;
    private Panel _pnlGridEdit;
    private TextBox _txtGridEdit;
    private AdvancedPanel _pnlHeaderTop;
    private AdvancedPanel _pnlHeaderLeft;
    private DevExpress.XtraEditors.HScrollBar _sbHorizontal;
    private DevExpress.XtraEditors.VScrollBar _sbVertical;
    /// <summary>
    /// The header trees and cell array that every layout, paint, search, edit and export pass
    /// reads. DataInit and ExportDataSet replace it as a whole rather than mutating it.
    /// </summary>
    private OlapDataGrid DataField;
    private OlapGridTree _gridHeaderTop;
    private OlapGridTree _gridHeaderLeft;
    private OlapGrid _grid;
    /// <summary>
    /// Highlight rules passed to the data grid on every redraw and print. Dispose sets this and the
    /// other rule fields to null.
    /// </summary>
    private List<HighlightRuleClass> HighlightRulesField;
    private FormatRulesClass FormatRulesDataField;
    private FormatRulesClass FormatRulesRowField;
    private FormatRulesClass FormatRulesColumnField;
    private Hashtable HighlightValuesField;
    /// <summary>
    /// Measure list searched by GridEditBegin for the edited cell's measure, to learn whether it is
    /// writable and which value type it holds. It is also handed to ValueSet when an edit is
    /// stored.
    /// </summary>
    private OlapMeasureCollectionBase MeasuresField;
    /// <summary>
    /// Zoom in percent, where 100 is actual size. The child controls receive it as a factor, so 150
    /// becomes 1.5f.
    /// </summary>
    private int ScaleField = SCALE_DEF;
    /// <summary>
    /// Assigned only after InitializeComponent, because they wrap the header panels it creates.
    /// They are still null while CreateHandle runs in the constructor, which is why WndProc checks
    /// them.
    /// </summary>
    private readonly ScrollBarEditorsAPIHelper _scrollHelperLeft;
    private readonly ScrollBarEditorsAPIHelper _scrollHelperTop;
    private readonly PrintData PrintDataField = new PrintData();
    /// <summary>
    /// Signaled while no paint worker is running. It starts signaled so that the first
    /// GridPaintStart queues a worker, and Dispose waits on it before tearing down.
    /// </summary>
    private readonly ManualResetEvent THREAD_FINISHED = new ManualResetEvent(true);
    /// <summary>
    /// Signaled when a paint request arrives while a worker is busy. The worker sees it after its
    /// current pass and paints once more with fresh scroll values instead of a second worker being
    /// queued.
    /// </summary>
    private readonly ManualResetEvent THREAD_RESTART = new ManualResetEvent(false);
    /// <summary>
    /// Placeholder laid over the top header area. CalculateLayoutAndPaint shows it when the top
    /// header has no levels.
    /// </summary>
    private readonly AdvancedPanel _pnlNorthwest = new AdvancedPanel();
    /// <summary>
    /// Placeholder laid over the left header area. It is shown when the left header has no levels.
    /// </summary>
    private readonly AdvancedPanel _pnlSouthwest = new AdvancedPanel();
    /// <summary>
    /// Placeholder laid over the data area. It is shown when the data grid has no rows or no
    /// columns.
    /// </summary>
    private readonly AdvancedPanel _pnlNortheast = new AdvancedPanel();

    // Possibilities.
    private bool CanDragAndDropField = true;
    /// <summary>
    /// Cached copy of the drill-by flag. The CanDrillBy getter returns this value rather than
    /// asking a child control.
    /// </summary>
    private bool CanDrillByField = true;
    private bool CanOlapActionsField = true;

    // Hints.
    private int HintDelayField;
    private bool ShowHintsField = true;

    // Freeze painting during layout changes.
    private bool ScrollsInitedField = true;

    // Grid edit values.
    private bool GridEditBeginningField;
    /// <summary>
    /// Set for the duration of GridEditEnd. Together with GridEditBeginningField it turns nested
    /// begin or end calls into no-ops, such as the LostFocus raised while the editor is being
    /// hidden.
    /// </summary>
    private bool GridEditEndingField;
    /// <summary>
    /// True while the in-cell editor is shown. GridEditEnd does nothing unless it is set.
    /// </summary>
    private bool GridEditField;

    /// <summary>
    /// Cell captured by GridEditBegin and read back by GridEditEnd to compare, convert and store
    /// the edited value.
    /// </summary>
    private ToolTipItem GridEditToolTipItemField;

    /// <summary>
    /// Decides how GridEditEnd validates and converts the editor text. Every hide resets it to
    /// geString.
    /// </summary>
    private GridEditStyle GridEditStyleField;

    /// <summary>
    /// Exists only while the find dialog is open. It is created in FindFormShow and disposed in
    /// FindFormDispose.
    /// </summary>
    private OlapSearch OlapSearchField;

    #endregion
    #region Constructor.

    /// <summary>
    ///   Create OlapPanel.
    /// </summary>
    public OlapPanel()
    {
      // The handle is created first, so window messages reach WndProc before the scroll helpers
      // below are assigned.
      CreateHandle();

      // Each placeholder is moved to child index 0, the front of the WinForms z-order, so that it
      // covers the header or grid panel occupying the same rectangle.
      InitAndAttachPanelLabel(_pnlNorthwest, this, "OlapPanel_label_Text_Tree");
      InitAndAttachPanelLabel(_pnlSouthwest, this, "OlapPanel_label_Text_Tree");

      // Starts with two empty trees so that layout, painting and property getters have data to
      // read before DataInit supplies real data.
      var aLeft = new OlapDataTree("Left");
      var aTop = new OlapDataTree("Top");
      aLeft.SuppressRowsColsInit = true;
      aTop.SuppressRowsColsInit = true;
      DataField = new OlapDataGrid(new OlapDataArray(aLeft, aTop), aTop, aLeft, false, false);

      InitializeComponent();

      // The helpers need _pnlHeaderLeft and _pnlHeaderTop, which InitializeComponent creates, so
      // this must come after that call.
      _scrollHelperLeft = new ScrollBarEditorsAPIHelper();
      _scrollHelperLeft.Init(_pnlHeaderLeft, LookAndFeel);
      _scrollHelperLeft.LookAndFeel = LookAndFeel;
      _scrollHelperTop = new ScrollBarEditorsAPIHelper();
      _scrollHelperTop.Init(_pnlHeaderTop, LookAndFeel);
      _scrollHelperTop.LookAndFeel = LookAndFeel;

      InitAndAttachPanelLabel(_pnlNortheast, this, "OlapPanel_label_Text");

      // First paint. Because THREAD_FINISHED starts signaled, this queues the first paint worker.
      GridPaintStart();

      // All three property sets report to one handler, so a row or column resize in any control is
      // copied to its partner controls.
      _grid.GridProperties.PropertyChanged += GridPropertiesChanged;
      _gridHeaderTop.GridProperties.PropertyChanged += GridPropertiesChanged;
      _gridHeaderLeft.GridProperties.PropertyChanged += GridPropertiesChanged;

      // While a header is being resized, the data grid also draws the sizing line so that the
      // guide spans the cells.
      _gridHeaderTop.EventSizingLineDraw += _grid.EventHandlerSizingLineDraw;
      _gridHeaderLeft.EventSizingLineDraw += _grid.EventHandlerSizingLineDraw;

      // PrintData drives printing through these two handlers: BeginPrint sizes the sheet and
      // PrintPage renders one page.
      PrintDataField.BeginPrint += PrintDataField_BeginPrint;
      PrintDataField.PrintPage += PrintDataField_PrintPage;

      // Interface.
      LookAndFeel.StyleChanged += delegate
      {
        // On a look-and-feel change, the three grids take the panel's back color and are
        // repainted.
        _grid.BackColor = _gridHeaderLeft.BackColor = _gridHeaderTop.BackColor = BackColor;
        GridPaintStart();
      };
    }

    #endregion

    #region Static Fields.

    /// <summary>
    /// Placeholder label colors: red when the axis behind the placeholder reports data, gray
    /// otherwise.
    /// </summary>
    private static readonly Color Gray = Color.Gray;
    private static readonly Color Red = Color.Red;

    #endregion
    #region Events.

    /// <summary>
    /// Keys into the control's Events list for the three events this panel raises itself. The other
    /// public events are forwarded to the child controls.
    /// </summary>
    private static readonly object EventFieldLabelAction = new object();
    private static readonly object EventFieldScaleChanged = new object();
    private static readonly object EventFieldWriteBack = new object();

    #endregion

    #region Static Methods.


    /// <summary>
    /// Clones element by element, so an export snapshot keeps its own size objects rather than
    /// sharing them with the live grid.
    /// </summary>
    private static List<ColRowSize> CloneColRowSizes(List<ColRowSize> aItems)
    {
      var aResult = new List<ColRowSize>(aItems.Count);
      foreach (ColRowSize aItem in aItems)
        aResult.Add(aItem.Clone());
      return aResult;
    }

    #endregion
    #region Private Methods.

    /// <summary>
    /// Does nothing when no EventLabelAction handler is attached.
    /// </summary>
    private void OnEventAction(LabelControl aSource, LabelAction aAction, DragEventArgs aDragEventArgs)
    {
      if (Events[EventFieldLabelAction] != null)
      {
        // The handler receives a copy whose coordinates are replaced by fixed values. The effect
        // it chooses is copied back to the original arguments below, so the drag source learns
        // whether the drop is allowed.
        DragEventArgs aDragEventArgs2 = aDragEventArgs == null
          ? null
          : new DragEventArgs(aDragEventArgs.Data, aDragEventArgs.KeyState, int.MaxValue, 5, aDragEventArgs.AllowedEffect, aDragEventArgs.Effect);
        ((EventHandlerLabelAction)Events[EventFieldLabelAction]).Invoke(aSource, aAction, aDragEventArgs2);
        if (aDragEventArgs != null)
          aDragEventArgs.Effect = aDragEventArgs2.Effect;
      }
    }

    /// <summary>
    /// Both outputs default to false. With no handler, GridEditEnd therefore treats the edit as not
    /// cancelled and not applied elsewhere, and stores it in the local data.
    /// </summary>
    private void OnEventWriteBack(ToolTipItem aItem, object aValue, out bool DoCancel, out bool DoUpdateData)
    {
      DoCancel = false;
      DoUpdateData = false;
      if (Events[EventFieldWriteBack] != null)
      {
        var aResult = new EventArgsWriteBack(aItem, aValue);
        ((EventHandler<EventArgsWriteBack>)Events[EventFieldWriteBack]).Invoke(this, aResult);
        DoCancel = aResult.Cancel;
        DoUpdateData = aResult.DataUpdated;
      }
    }

    /// <summary>
    /// Builds an ExportData whose format rules, data and sizes are clones, so later edits to the
    /// panel do not change the snapshot. ExportDataGet calls it directly on the owning thread and
    /// through ExportDataDoWork otherwise.
    /// </summary>
    private ExportData GetExportData()
    {
      return new ExportData(FormatRulesColumnField.Clone(), DataField.Clone(), FormatRulesDataField.Clone(), HighlightRulesClone,
        HighlightValuesField, IsActual, FormatRulesRowField.Clone(), CloneColRowSizes(Grid.ColSizes),
        CloneColRowSizes(Grid.RowSizes), CloneColRowSizes(HeaderTop.RowSizes));
    }

    /// <summary>
    /// Closing the find dialog by any means disposes it together with its search.
    /// </summary>
    private void FindFormField_Closed(object aSender, EventArgs aEventArgs)
    {
      FindFormDispose();
    }

    /// <summary>
    /// FindAll is rerun on every press so that a changed pattern or case flag takes effect.
    /// FindNext then moves from the last hit in the chosen direction. A hit is scrolled into view
    /// and selected; no hit shows a message.
    /// </summary>
    private void OlapPanel_FindFormEventFindNext(object aSender, EventArgsFindNext aArgs)
    {
      OlapSearch.Pattern = aArgs.FindText;
      OlapSearch.MatchCase = aArgs.MatchCase;
      OlapSearch.FindAll();
      bool aResult = OlapSearch.FindNext(aArgs.IsUp);
      if (aResult)
        GridSelectionSet(OlapSearch, true);
      Redraw(false);
      if (!aResult)
        AdvancedMessageBox.Show(this, ResourceUtils.StringFormat(ResourceAssembly, "OlapPanel_MSG_CannotFind", aArgs.FindText),
          null, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
    }

    /// <summary>
    /// Arrow keys step by SmallChange. Ctrl+arrow steps by LargeChange, which ScrollBarsSet makes
    /// equal to SmallChange. Every result is clamped to the bar's range. Each Value assignment
    /// raises ValueChanged, which starts a repaint.
    /// </summary>
    private void EventKeyDown(object sender, NavigationKey key)
    {
      switch (key)
      {
        case NavigationKey.nkLeft:
          _sbHorizontal.Value = Math.Max(_sbHorizontal.Value - _sbHorizontal.SmallChange, _sbHorizontal.Minimum);
          break;
        case NavigationKey.nkRight:
          _sbHorizontal.Value = Math.Min(_sbHorizontal.Value + _sbHorizontal.SmallChange, _sbHorizontal.Maximum);
          break;
        case NavigationKey.nkUp:
          _sbVertical.Value = Math.Max(_sbVertical.Value - _sbVertical.SmallChange, _sbVertical.Minimum);
          break;
        case NavigationKey.nkDown:
          _sbVertical.Value = Math.Min(_sbVertical.Value + _sbVertical.SmallChange, _sbVertical.Maximum);
          break;
        case NavigationKey.nkCtrlLeft:
          _sbHorizontal.Value = Math.Max(_sbHorizontal.Value - _sbHorizontal.LargeChange, _sbHorizontal.Minimum);
          break;
        case NavigationKey.nkCtrlRight:
          _sbHorizontal.Value = Math.Min(_sbHorizontal.Value + _sbHorizontal.LargeChange, _sbHorizontal.Maximum);
          break;
        case NavigationKey.nkCtrlUp:
          _sbVertical.Value = Math.Max(_sbVertical.Value - _sbVertical.LargeChange, _sbVertical.Minimum);
          break;
        case NavigationKey.nkCtrlDown:
          _sbVertical.Value = Math.Min(_sbVertical.Value + _sbVertical.LargeChange, _sbVertical.Maximum);
          break;
        // Home and End jump horizontally, while PageUp and PageDown jump vertically to the ends.
        // Ctrl+Home and Ctrl+End move both bars.
        case NavigationKey.nkHome:
          _sbHorizontal.Value = _sbHorizontal.Minimum;
          break;
        case NavigationKey.nkEnd:
          _sbHorizontal.Value = _sbHorizontal.Maximum;
          break;
        case NavigationKey.nkPageUp:
          _sbVertical.Value = _sbVertical.Minimum;
          break;
        case NavigationKey.nkPageDown:
          _sbVertical.Value = _sbVertical.Maximum;
          break;
        case NavigationKey.nkCtrlHome:
          _sbVertical.Value = _sbVertical.Minimum;
          _sbHorizontal.Value = _sbHorizontal.Minimum;
          break;
        case NavigationKey.nkCtrlEnd:
          _sbVertical.Value = _sbVertical.Maximum;
          _sbHorizontal.Value = _sbHorizontal.Maximum;
          break;
      }
      // Once the bars have moved, the keyboard-moved selection is scrolled into view. The rule
      // assumes every row and column has the size of the first one.
      Pair<int, int> aItem = _grid.MovedSelection;
      if (null != aItem)
      {
        // Get visible box size.
        var aItemHeight = (int)(Grid.RowSizes[0].Collapsed * Scale / 100f);
        var aItemWidth = (int)(Grid.ColSizes[0].Collapsed * Scale / 100f);
        // Get moved selection.
        var aItemRectangle = new Rectangle(aItem.Second * aItemWidth, aItem.First * aItemHeight, aItemWidth, aItemHeight);
        // Scroll.
        if (_sbVertical.Value + _grid.Height < aItemRectangle.Bottom)
          _sbVertical.Value = Math.Min(_sbVertical.Maximum, aItemRectangle.Bottom - _grid.Height);
        // Scrolls up when the cell's top lies above the current offset. The horizontal checks
        // below mirror this for columns.
        if (_sbVertical.Value > aItemRectangle.Top)
          _sbVertical.Value = Math.Max(_sbVertical.Minimum, aItemRectangle.Top);
        if (_sbHorizontal.Value + _grid.Width < aItemRectangle.Right)
          _sbHorizontal.Value = Math.Min(_sbHorizontal.Maximum, aItemRectangle.Right - _grid.Width);
        if (_sbHorizontal.Value > aItemRectangle.Left)
          _sbHorizontal.Value = Math.Max(_sbHorizontal.Minimum, aItemRectangle.Left);
      }
    }

    /// <summary>
    /// Keeps row sizes shared between the data grid and the left header, and column sizes shared
    /// between the data grid and the top header. The sender identifies which side changed.
    /// </summary>
    private void GridPropertiesChanged(object aSender, OlapGridProperties.EventArgsOlapGridProperties aEventArgs)
    {
      var aGridProperties = (OlapGridProperties)aSender;
      if (aGridProperties.Equals(_grid.GridProperties))
      {
        // A change in the data grid is pushed to both headers. A change in a header is pushed only
        // to the data grid.
        _gridHeaderLeft.GridProperties.RowSizes = _grid.GridProperties.RowSizes;
        _gridHeaderTop.GridProperties.ColSizes = _grid.GridProperties.ColSizes;
      }
      else
      if (aGridProperties.Equals(_gridHeaderLeft.GridProperties))
        _grid.GridProperties.RowSizes = _gridHeaderLeft.GridProperties.RowSizes;
      else
      if (aGridProperties.Equals(_gridHeaderTop.GridProperties))
        _grid.GridProperties.ColSizes = _gridHeaderTop.GridProperties.ColSizes;
      // Layout and repaint happen only when the change asks for a redraw.
      if (aEventArgs.DoRedraw)
        CalculateLayoutAndPaint();
    }

    /// <summary>
    /// Returns a clone of each highlight rule for export snapshots. The list is sized to the source
    /// count.
    /// </summary>
    private List<HighlightRuleClass> HighlightRulesClone
    {
      get
      {
        var aResult = new List<HighlightRuleClass>(HighlightRulesField.Count);
        foreach (HighlightRuleClass aItem in HighlightRulesField)
          aResult.Add((HighlightRuleClass)aItem.Clone());
        return aResult;
      }
    }

    /// <summary>
    /// Builds the control tree. The scroll bars dock to the right and bottom of _pnlGrid and _grid
    /// fills the rest, so _grid.Width and Height exclude any visible bar; ScrollBarsSet and
    /// ScrollBarsRestore measure from them. Return commits the cell editor and Escape cancels it.
    /// Drag events from the grid and both headers go to the shared drag handlers.
    /// </summary>
    private void InitializeComponent()
    {
      _pnlGrid = new Panel();
      _pnlGridEdit = new Panel();
      _txtGridEdit = new TextBox();
      _pnlHeaderTop = new AdvancedPanel();
      _pnlHeaderLeft = new AdvancedPanel();
      _grid = new OlapGrid(this);
      _sbVertical = new DevExpress.XtraEditors.VScrollBar();
      _sbHorizontal = new DevExpress.XtraEditors.HScrollBar();
      _gridHeaderTop = new OlapGridTree(this);
      _gridHeaderLeft = new OlapGridTree(this);

      _pnlGrid.SuspendLayout();
      _pnlGridEdit.SuspendLayout();
      SuspendLayout();

      //
      // _pnlGrid
      //
      _pnlGrid.Anchor = AnchorStyles.None;
      _pnlGrid.Controls.Add(_pnlGridEdit);
      _pnlGrid.Controls.Add(_sbHorizontal);
      _pnlGrid.Controls.Add(_sbVertical);
      _pnlGrid.Controls.Add(_grid);
      _pnlGrid.Location = new Point(40, 40);
      _pnlGrid.Name = "_pnlGrid";
      _pnlGrid.Size = new Size(360, 360);
      _pnlGrid.TabIndex = 3;
      _pnlGrid.MinimumSize = new System.Drawing.Size(60, 60);
      //
      // _pnlGridEdit
      //
      _pnlGridEdit.Anchor = AnchorStyles.None;
      _pnlGridEdit.Controls.Add(_txtGridEdit);
      _pnlGridEdit.Location = new Point(0, 0);
      _pnlGridEdit.MinimumSize = new Size(0, 0);
      _pnlGridEdit.Name = "_pnlGridEdit";
      _pnlGridEdit.Padding = new Padding(2, 0, 2, 0);
      _pnlGridEdit.Size = new Size(80, 20);
      _pnlGridEdit.TabIndex = 5;
      _pnlGridEdit.Visible = false;
      //
      // _txtGridEdit
      //
      _txtGridEdit.BorderStyle = BorderStyle.None;
      _txtGridEdit.Font = FontUtils.FontCreate("Verdana", 8);
      _txtGridEdit.Location = new Point(0, 0);
      _txtGridEdit.Dock = DockStyle.Fill;
      _txtGridEdit.TabIndex = 0;
      _txtGridEdit.KeyDown += delegate(object x, KeyEventArgs y)
      {
        switch (y.KeyData)
        {
          case Keys.Return:
            GridEditEnd();
            break;
          case Keys.Escape:
            GridEditCancel();
            break;
        }
      };
      _txtGridEdit.LostFocus += _txtGridEdit_LostFocus;
      //
      // _grid
      //
      _grid.AllowDrop = true;
      _grid.Anchor = AnchorStyles.None;
      _grid.Dock = DockStyle.Fill;
      _grid.GridProperties = new OlapGridProperties(
        SystemColors.ControlDark, // GridColor
        SystemColors.Window,      // BackColor
        SystemColors.WindowText,  // ForeColor
        true,                     // IsAutoBestColSizeMode
        new Font("Verdana", 8),   // Font
        Formatting.Orientation.oHorizontal,   // Orientation
        StringAlignment.Far,      // HorizontalAlignment
        StringAlignment.Center,   // VerticalAlignment
        StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap,                    // StringFormatFlags
        StringTrimming.None,                        // StringTrimming
        System.Drawing.Text.HotkeyPrefix.None,                        // HotkeyPrefix
        new ColRowSize[] { new RowSize() },                                    // RowSizes
        new ColRowSize[] { new ColSize() },                                    // ColSizes
        Color.Blue);              // HyperLinkColor
      _grid.Location = new Point(0, 0);
      _grid.Name = "_grid";
      _grid.Size = new Size(344, 344);
      _grid.IsCellsSelectionMode = true;
      _grid.IsHotTrackMode = true;
      _grid.IsResizingMode = false;
      _grid.TabIndex = 4;

      _grid.DragDrop += _pnlGridHeader_DragDrop;
      _grid.DragLeave += _pnlGridHeader_DragLeave;
      _grid.DragOver += _pnlGridHeader_DragOver;

      _grid.EventDragInGrid += delegate(int x, int y)
      {
        if (_sbHorizontal.Visible)
          _sbHorizontal.Value += x;
        if (_sbVertical.Visible)
          _sbVertical.Value += y;
      };
      _grid.EventNavigationKey += EventKeyDown;
      //
      // _sbVertical
      //
      _sbVertical.Dock = DockStyle.Right;
      _sbVertical.Location = new Point(344, 0);
      _sbVertical.Name = "_sbVertical";
      _sbVertical.Size = new Size(16, 344);
      _sbVertical.TabIndex = 3;
      _sbVertical.ValueChanged += _sbValueChanged;
      //
      // _sbHorizontal
      //
      _sbHorizontal.Dock = DockStyle.Bottom;
      _sbHorizontal.Location = new Point(0, 344);
      _sbHorizontal.Name = "_sbHorizontal";
      _sbHorizontal.Size = new Size(360, 16);
      _sbHorizontal.TabIndex = 2;
      _sbHorizontal.ValueChanged += _sbValueChanged;
      //
      // _gridHeaderTop
      //
      _gridHeaderTop.AllowDrop = true;
      _gridHeaderTop.Dock = DockStyle.Top;
      _gridHeaderTop.GridProperties = new OlapGridProperties(
        SystemColors.ControlDark,    // GridColor
        SystemColors.Control,        // BackColor
        SystemColors.WindowText,     // ForeColor
        true,                        // IsAutoBestColSizeMode
        new Font("Verdana", 8),      // Font
        Formatting.Orientation.oHorizontal,      // Orientation
        StringAlignment.Near,        // HorizontalAlignment
        StringAlignment.Near,        // VerticalAlignment
        StringFormatFlags.LineLimit | StringFormatFlags.MeasureTrailingSpaces,                       // StringFormatFlags
        StringTrimming.EllipsisCharacter,                           // StringTrimming
        System.Drawing.Text.HotkeyPrefix.None,                           // HotkeyPrefix
        new ColRowSize[] { new RowSize() },                                       // RowSizes
        new ColRowSize[] { new ColSize() },                                       // ColSizes
        Color.Blue);                 // HyperLinkColor
      _gridHeaderTop.Name = "_gridHeaderTop";
      _gridHeaderTop.Horizontal = true;
      _gridHeaderTop.TabIndex = 5;

      _gridHeaderTop.DragDrop += _pnlGridHeader_DragDrop;
      _gridHeaderTop.DragLeave += _pnlGridHeader_DragLeave;
      _gridHeaderTop.DragOver += _pnlGridHeader_DragOver;
      _gridHeaderTop.EventNavigationKey += EventKeyDown;
      //
      // _pnlHeaderTop
      //
      _pnlHeaderTop.AutoScroll = true;
      _pnlHeaderTop.Anchor = AnchorStyles.None;
      _pnlHeaderTop.Location = new Point(40, 0);
      _pnlHeaderTop.Size = new Size(360, 40);
      _pnlHeaderTop.Controls.Add(_gridHeaderTop);
      //
      // _gridHeaderLeft
      //
      _gridHeaderLeft.AllowDrop = true;
      _gridHeaderLeft.Dock = DockStyle.Left;
      _gridHeaderLeft.GridProperties = new OlapGridProperties(
        SystemColors.ControlDark,    // GridColor
        SystemColors.Control,        // BackColor
        SystemColors.WindowText,     // ForeColor
        true,                        // IsAutoBestColSizeMode
        new Font("Verdana", 8),      // Font
        Formatting.Orientation.oHorizontal,      // Orientation
        StringAlignment.Near,        // HorizontalAlignment
        StringAlignment.Near,        // VerticalAlignment
        StringFormatFlags.LineLimit | StringFormatFlags.MeasureTrailingSpaces,                       // StringFormatFlags
        StringTrimming.EllipsisCharacter,                           // StringTrimming
        System.Drawing.Text.HotkeyPrefix.None,                           // HotkeyPrefix
        new ColRowSize[] { new RowSize() },                                       // RowSizes
        new ColRowSize[] { new ColSize() },                                       // ColSizes
        Color.Blue);                 // HyperLinkColor
      _gridHeaderLeft.Name = "_gridHeaderLeft";
      _gridHeaderLeft.TabIndex = 6;

      _gridHeaderLeft.DragDrop += _pnlGridHeader_DragDrop;
      _gridHeaderLeft.DragLeave += _pnlGridHeader_DragLeave;
      _gridHeaderLeft.DragOver += _pnlGridHeader_DragOver;
      _gridHeaderLeft.EventNavigationKey += EventKeyDown;
      //
      // _pnlHeaderLeft
      //
      _pnlHeaderLeft.AutoScroll = true;
      _pnlHeaderLeft.Anchor = AnchorStyles.None;
      _pnlHeaderLeft.Location = new Point(0, 40);
      _pnlHeaderLeft.Size = new Size(40, 360);
      _pnlHeaderLeft.Controls.Add(_gridHeaderLeft);
      //
      // Self
      //
      Controls.Add(_pnlHeaderLeft);
      Controls.Add(_pnlHeaderTop);
      Controls.Add(_pnlGrid);
      Name = "OlapPanel";
      Size = new Size(SCALE_MAX, SCALE_MAX);
      _pnlGridEdit.ResumeLayout(false);
      _pnlGrid.ResumeLayout(false);
      ResumeLayout(false);
    }

    /// <summary>
    /// Maps a drag source to the area it belongs to. The northwest placeholder, the top header or a
    /// control inside the northwest panel map to lcTop. The southwest equivalents map to lcLeft,
    /// and anything else maps to lcGrid. aSource must be a Control.
    /// </summary>
    private LabelControl GetLabelControl(object aSource)
    {
      return aSource.Equals(_pnlNorthwest) || aSource.Equals(_gridHeaderTop) || ((Control)aSource).Parent.Equals(_pnlNorthwest)
        ? LabelControl.lcTop
        : aSource.Equals(_pnlSouthwest) || aSource.Equals(_gridHeaderLeft) || ((Control)aSource).Parent.Equals(_pnlSouthwest)
          ? LabelControl.lcLeft
          : LabelControl.lcGrid;
    }


    /// <summary>
    /// Configures a placeholder panel with a single filling label and adds it to aParent, initially
    /// hidden. CalculateLayoutAndPaint later reads the label back as Controls[0].
    /// </summary>
    private void InitAndAttachPanelLabel(AdvancedPanel aPanel, Control aParent, String aResourceID)
    {
      // Panel.
      aPanel.Visible = false;
      aPanel.Anchor = AnchorStyles.None;
      aPanel.BorderStyle = AdvancedBorderStyle.Style3D;
      var aLabel = new AdvancedLabel();
      //
      // Label.
      //
      aLabel.AllowDrop = true;
      aLabel.BackColor = Color.WhiteSmoke;
      aLabel.BackgroundImageLayout = ImageLayout.Tile;
      aLabel.BorderStyle = BorderStyle.None;
      aLabel.Dock = DockStyle.Fill;
      aLabel.ForeColor = Gray;
      // The label text comes from this resource ID, which CalculateLayoutAndPaint switches between
      // the plain and the has-data texts.
      aLabel.ResourceID = aResourceID;
      aLabel.TextAlign = ContentAlignment.MiddleLeft;
      // The label routes drag events to the same handlers as the grids, so dropping on a
      // placeholder raises the same label action as dropping on the header it covers.
      aLabel.DragDrop += _pnlGridHeader_DragDrop;
      aLabel.DragLeave += _pnlGridHeader_DragLeave;
      aLabel.DragOver += _pnlGridHeader_DragOver;
      aPanel.Controls.Add(aLabel);
      aParent.Controls.Add(aPanel);
      // SendToBack followed by SetChildIndex 0 leaves the panel at the front of the z-order, above
      // the panels added later by InitializeComponent.
      aPanel.SendToBack();
      aParent.Controls.SetChildIndex(aPanel, 0);
    }

    /// <summary>
    /// The dragged data must carry an OlapDragDropObject, otherwise the cast fails. Any exception
    /// thrown by the handler is stored on that object instead of escaping the drop. Its previous
    /// exception is cleared first, so a stale one is not reported.
    /// </summary>
    private void _pnlGridHeader_DragDrop(Object sender, DragEventArgs e)
    {
      var aOlapDragDropObject = (OlapDragDropObject)e.Data.GetData(typeof(OlapDragDropObject));
      aOlapDragDropObject.Exception = null;
      try
      {
        // Available only for Drag-n-Drop operation.
        OnEventAction(GetLabelControl(sender), LabelAction.laDrop, e);
      }
      catch (Exception aException)
      {
        aOlapDragDropObject.Exception = aException;
      }
    }

    private void _pnlGridHeader_DragLeave(Object aSender, EventArgs aEventArgs)
    {
      // Available only for Drag-n-Drop operation.
      OnEventAction(GetLabelControl(aSender), LabelAction.laLeave, null);
    }

    private void _pnlGridHeader_DragOver(Object aSender, DragEventArgs aEventArgs)
    {
      // Available only for Drag-n-Drop operation.
      OnEventAction(GetLabelControl(aSender), LabelAction.laOver, aEventArgs);
    }

    /// <summary>
    /// Puts the not-actual pattern behind each given control, or removes the background when the
    /// data is actual.
    /// </summary>
    private static void ProcessNotActualImage(bool aIsActual, params Control[] aControls)
    {
      foreach (Control aControl in aControls)
        aControl.BackgroundImage = aIsActual ? null : OlapFormsFrameworkDefs.NotActualPatternImageGet();
    }

    /// <summary>
    /// Splits the client area into the header column width and header row height, then places the
    /// headers, the grid and the three placeholders on that split. Scroll-triggered painting is
    /// suppressed while sizes change and is then started once at the end.
    /// </summary>
    private void CalculateLayoutAndPaint()
    {
      try
      {
        // Returns without laying out or painting once the control is being disposed. The finally
        // block still restores the flag.
        if (Disposing || IsDisposed)
          return;

        // A false ScrollsInitedField makes GridPaintStart return early, so resize side effects
        // here do not start paints. Header auto-scroll is also off while the panels are resized.
        ScrollsInitedField = false;
        _pnlHeaderLeft.AutoScroll = _pnlHeaderTop.AutoScroll = false;

        // Calculate widths and heights.
        _gridHeaderLeft.Width = _gridHeaderLeft.ClientWidthGet(DataField.HeaderLeft, _gridHeaderLeft.Scale);
        // Each header control is sized to its full content at the current zoom. Its panel may be
        // smaller and then scrolls.
        _gridHeaderTop.Height = _gridHeaderTop.ClientHeightGet(DataField.HeaderTop, _gridHeaderTop.Scale);

        // The header column never leaves less than 60 pixels for the grid. Content 250 in a
        // 200-pixel client gives min(250, 140) = 140. With no left levels, the width is SCALE_DEF,
        // that is 100 pixels.
        int aPanelSizeWidth = DataField.HeaderLeft.Level > 0
          ? Math.Min(_gridHeaderLeft.Width, ClientRectangle.Width - 60)
          : SCALE_DEF;
        // Same limit for the header row; with no top levels the height is 20 pixels.
        int aPanelSizeHeight = DataField.HeaderTop.Level > 0
          ? Math.Min(_gridHeaderTop.Height, ClientRectangle.Height - 60)
          : 20;

        // Calculate positions.
        _pnlSouthwest.Left = _pnlNorthwest.Top = _pnlHeaderLeft.Left = _pnlHeaderTop.Top = 0;
        // Every panel left of or right of the vertical split shares this one value, so the
        // headers, grid and placeholders stay aligned.
        _pnlSouthwest.Width = _pnlNortheast.Left = _pnlNorthwest.Left = _pnlHeaderLeft.Width = _pnlGrid.Left = _pnlHeaderTop.Left = aPanelSizeWidth;
        // Same for the horizontal split between the top header row and the rest.
        _pnlNorthwest.Height = _pnlNortheast.Top = _pnlSouthwest.Top = _pnlHeaderTop.Height = _pnlGrid.Top = _pnlHeaderLeft.Top = aPanelSizeHeight;
        // Calculate sizes.
        _pnlNortheast.Width = _pnlNorthwest.Width = _pnlGrid.Width = _pnlHeaderTop.Width = ClientRectangle.Width - aPanelSizeWidth;
        // The grid side takes whatever the client area leaves after the header column and row.
        _pnlNortheast.Height = _pnlSouthwest.Height = _pnlGrid.Height = _pnlHeaderLeft.Height = ClientRectangle.Height - aPanelSizeHeight;

        // Auto-scroll is turned back on only after all sizes are final.
        _pnlHeaderLeft.AutoScroll = _pnlHeaderTop.AutoScroll = true;

        // Labels.
        if (Events[EventFieldLabelAction] != null)
        {
          // Placeholder texts and visibility are updated only when an EventLabelAction handler is
          // attached. Without one the placeholders keep their initial hidden state.
          if (_pnlNorthwest.Controls.Count > 0)
          {
            // Panel northwest
            var aLabel = (AdvancedLabel)_pnlNorthwest.Controls[0];
            // The northwest label turns red with the has-columns text when the data reports
            // columns and the top header is visible.
            if (DataField.HasColumns && DataField.HeaderTop.Visible)
            {
              aLabel.ResourceID = "OlapPanel_label_Text_HasColumns";
              aLabel.ForeColor = Red;
            }
            else
            {
              aLabel.ResourceID = "OlapPanel_label_Text_Tree";
              aLabel.ForeColor = Gray;
            }
          }

          if (_pnlSouthwest.Controls.Count > 0)
          {
            // Panel southwest
            var aLabel = (AdvancedLabel)_pnlSouthwest.Controls[0];
            if (DataField.HasRows && DataField.HeaderLeft.Visible)
            {
              aLabel.ResourceID = "OlapPanel_label_Text_HasRows";
              aLabel.ForeColor = Red;
            }
            else
            {
              aLabel.ResourceID = "OlapPanel_label_Text_Tree";
              aLabel.ForeColor = Gray;
            }
          }

          // A placeholder is shown only over an empty area: an axis with no levels, or a grid
          // missing rows or columns.
          _pnlNorthwest.Visible = DataField.HeaderTop.Level == 0;
          _pnlSouthwest.Visible = DataField.HeaderLeft.Level == 0;
          _pnlNortheast.Visible = DataField.Grid.RowsCount == 0 || DataField.Grid.ColumnsCount == 0;
        }
      }
      finally
      {
        // Restored even when an exception is thrown, so painting is never left suppressed.
        ScrollsInitedField = true;
      }
      // Runs after the finally block and is skipped by the early return on disposal.
      GridPaintStart();
    }

    /// <summary>
    /// Entry point for every repaint. It exits while layout is in progress, otherwise it resets the
    /// cell editor, fits the scroll bars and either starts a paint worker or asks the running one
    /// to loop again.
    /// </summary>
    private void GridPaintStart()
    {
      if (!ScrollsInitedField)
        return;
      // Any repaint hides the cell editor and drops the current edit without raising write-back.
      // This includes a repaint caused by scrolling.
      GridEditVisibleSet();
      // ScrollBarsRestore suppresses painting internally, so the Value changes it makes do not
      // re-enter this method.
      ScrollBarsRestore();
      // The same lock guards the worker's exit check, so a restart request cannot be lost between
      // the worker deciding to stop and signaling THREAD_FINISHED.
      lock (this)
      {
        // A zero timeout only tests the event. Signaled means no worker is running, so one is
        // queued with a snapshot of the current scroll values, size and zoom.
        if (THREAD_FINISHED.WaitOne(0, false))
        {
          THREAD_RESTART.Reset();
          THREAD_FINISHED.Reset();
          // The limits passed are the left header's height and the top header's width, which
          // ScrollSize uses to clamp the offsets.
          ThreadPool.QueueUserWorkItem(GridPaint, new ScrollSize(_sbHorizontal.Value, _sbVertical.Value, Size, Scale,
            _gridHeaderLeft.Height, _gridHeaderTop.Width));
        }
        else
          THREAD_RESTART.Set();
      }
    }

    /// <summary>
    /// GridPaint.
    /// </summary>
    /// <param name="aArgument"></param>
    private void GridPaint(object aArgument)
    {
      // Runs on a thread-pool thread. It redraws the three controls and then either exits or
      // repeats when THREAD_RESTART was set meanwhile.
      if (Disposing || IsDisposed)
        return;
      // Save culture and invariant culture for this thread.
      Thread aCurrentThread = Thread.CurrentThread;
      // Thread-pool threads have their own culture, so the framework culture is applied before any
      // values are formatted.
      aCurrentThread.CurrentCulture = aCurrentThread.CurrentUICulture = FrameworkBaseDefs.CurrentCulture;

      var aArg = (ScrollSize)aArgument;

      while (true)
      {
        // The trailing argument is 16 when the header control is larger than its panel, and 0
        // otherwise.
        _gridHeaderTop.Redraw(DataField.HeaderTop, aArg.GetHorizontalScroll(), ColumnFormatRules,
          _gridHeaderTop.Height > _pnlHeaderTop.Height ? 16 : 0);
        _gridHeaderLeft.Redraw(DataField.HeaderLeft, aArg.GetVerticalScroll(), RowFormatRules,
          _gridHeaderLeft.Width > _pnlHeaderLeft.Width ? 16 : 0);
        _grid.Redraw(DataField.Grid, aArg.GetVerticalScroll(), aArg.GetHorizontalScroll(),
          HighlightRulesField, FormatRulesDataField, HighlightValuesField);

        // Stops without signaling THREAD_FINISHED once disposal has begun.
        if (Disposing || IsDisposed)
          return;
        lock (this)
        {
          // No new request means the worker ends. It signals THREAD_FINISHED so that the next
          // GridPaintStart queues a fresh worker.
          if (THREAD_RESTART.WaitOne(0, false) == false)
          {
            THREAD_FINISHED.Set();
            break;
          }
          THREAD_RESTART.Reset();
        }
        // Another pass is made with scroll values read now rather than those of the request that
        // started this worker.
        aArg = new ScrollSize(_sbHorizontal.Value, _sbVertical.Value, Size, Scale,
          _gridHeaderLeft.Height, _gridHeaderTop.Width);
      }
    }

    #endregion
    #region Protected Methods.

    /// <summary>
    ///   Dispose - protected part.
    /// </summary>
    /// <param name="aDisposing"></param>
    protected override void Dispose(bool aDisposing)
    {
      // Dispose waits up to one second for a running paint worker, after the print data and scroll
      // helpers are released.
      if (aDisposing)
      {
        PrintDataField.Dispose();
        _scrollHelperLeft.Dispose();
        _scrollHelperTop.Dispose();
        // Free memory.
        HighlightRulesField = null;
        FormatRulesDataField = null;
        FormatRulesRowField = null;
        FormatRulesColumnField = null;
        HighlightValuesField = null;
        THREAD_FINISHED.WaitOne(1000, false);
      }
      base.Dispose(aDisposing);
    }

    /// <summary>
    ///   Handels OnMouseWheel.
    /// </summary>
    /// <param name="aEventArgs"></param>
    protected override void OnMouseWheel(MouseEventArgs aEventArgs)
    {
      base.OnMouseWheel(aEventArgs);
      // Only Ctrl on its own zooms; other modifier combinations fall through to scrolling.
      if (ModifierKeys == Keys.Control)
      {
        // Set scale.
        int aValue = Scale +
                     aEventArgs.Delta * SystemInformation.MouseWheelScrollLines / 36;
        // Zoom changes by Delta × scroll lines ÷ 36 percent. One notch of 120 with 3 lines adds
        // 10, and the result is kept within SCALE_MIN to SCALE_MAX.
        if (aValue < SCALE_MIN)
          aValue = SCALE_MIN;
        else
        if (aValue > SCALE_MAX)
          aValue = SCALE_MAX;
        // The Scale setter relayouts and raises EventScaleChanged only when the value actually
        // changes.
        Scale = aValue;
      }
      else
      // Set scroll bar value.
      if (_sbVertical.Visible)
      {
        // Otherwise the visible vertical bar scrolls, or else the horizontal one. One notch of 120
        // with 3 lines and a SmallChange of 20 moves by 3 × 20 = 60, upward for positive Delta.
        int aValue = _sbVertical.Value - aEventArgs.Delta * SystemInformation.MouseWheelScrollLines /
                     120 * _sbVertical.SmallChange;
        // Maximum − LargeChange + 1 is the highest value a user can reach with the bar, so the
        // wheel stops there too.
        _sbVertical.Value = Math.Min(Math.Max(aValue, _sbVertical.Minimum),
          _sbVertical.Maximum - _sbVertical.LargeChange + 1);
      }
      else
      if (_sbHorizontal.Visible)
      {
        int aValue = _sbHorizontal.Value - aEventArgs.Delta * SystemInformation.MouseWheelScrollLines /
                     120 * _sbHorizontal.SmallChange;
        _sbHorizontal.Value = Math.Min(Math.Max(aValue, _sbHorizontal.Minimum),
          _sbHorizontal.Maximum - _sbHorizontal.LargeChange + 1);
      }
    }

    /// <summary>
    ///   Handles OnSizeChanged
    /// </summary>
    /// <param name="aEventArgs"></param>
    protected override void OnSizeChanged(EventArgs aEventArgs)
    {
      base.OnSizeChanged(aEventArgs);
      CalculateLayoutAndPaint();
    }

    /// <summary>
    ///   WndProc
    /// </summary>
    /// <param name="aMessage"></param>
    protected override void WndProc(ref Message aMessage)
    {
      // Messages are passed on to the scroll helpers after the base handler. The null checks cover
      // messages that arrive during the constructor's CreateHandle.
      base.WndProc(ref aMessage);
      if (_scrollHelperLeft != null)
        _scrollHelperLeft.WndProc(ref aMessage);
      if (_scrollHelperTop != null)
        _scrollHelperTop.WndProc(ref aMessage);
    }

    #endregion
    #region Public Methods.

    /// <summary>
    ///   Sets 'can collapse or expand' feature for separate header panels.
    /// </summary>
    /// <param name="aTop">Allow collapsing and expanding for Top Header panel.</param>
    /// <param name="aLeft">Allow collapsing and expanding for Left Header panel.</param>
    public void CanCollapseExpandSet(bool aTop, bool aLeft)
    {
      _gridHeaderTop.CanCollapseExpand = aTop;
      _gridHeaderLeft.CanCollapseExpand = aLeft;
    }

    /// <summary>
    ///   Sets hierarchies that cannot be collapsed or expanded for separate header panels.
    /// </summary>
    /// <param name="aTop">Prohibited hierarchies for Top Header panel.</param>
    /// <param name="aLeft">Prohibited hierarchies for Left Header panel.</param>
    public void CanCollapseExpandSet(List<string> aTop, List<string> aLeft)
    {
      // The listed hierarchies are handed to each header, replacing any earlier lists.
      _gridHeaderTop.CantCollapseExpandHierarchies = aTop;
      _gridHeaderLeft.CantCollapseExpandHierarchies = aLeft;
    }

    /// <summary>
    ///   Returns client heights of all panels.
    /// </summary>
    /// <returns></returns>
    public int ClientHeightGet(float aScale)
    {
      // Total unscaled-data height at an arbitrary zoom: top header plus grid plus one pixel.
      // Printing uses it with a scale of 1.
      return _gridHeaderTop.ClientHeightGet(DataField.HeaderTop, aScale) +
             _grid.ClientHeightGet(DataField.Grid, aScale) + 1;
    }

    /// <summary>
    ///   Returns client width of all panels.
    /// </summary>
    /// <returns></returns>
    public int ClientWidthGet(float aScale)
    {
      return _gridHeaderLeft.ClientWidthGet(DataField.HeaderLeft, aScale) +
             _grid.ClientWidthGet(DataField.Grid, aScale) + 1;
    }

    /// <summary>
    ///   Initializes cube, measures, high light values and redraw.
    /// </summary>
    /// <param name="aData"></param>
    /// <param name="aMeasures"></param>
    /// <param name="aHighlightValues"></param>
    /// <param name="aLayoutRedraw"></param>
    public void DataInit(OlapDataGrid aData, OlapMeasureCollectionBase aMeasures, Hashtable aHighlightValues,
      bool aLayoutRedraw)
    {
      // Replaces data, measures and highlight values. With aLayoutRedraw the quadrants are
      // recomputed; otherwise only the header controls are resized and the existing panel split is
      // kept.
      DataField = aData;
      MeasuresField = aMeasures;
      HighlightValuesField = aHighlightValues;

      if (aLayoutRedraw)
      {
        CalculateLayoutAndPaint();
      }
      else
      {
        // Painting is suppressed while the header sizes change and then restored before the
        // repaint.
        ScrollsInitedField = false;
        _gridHeaderLeft.Width = _gridHeaderLeft.ClientWidthGet(DataField.HeaderLeft, _gridHeaderLeft.Scale);
        _gridHeaderTop.Height = _gridHeaderTop.ClientHeightGet(DataField.HeaderTop, _gridHeaderTop.Scale);
        ScrollsInitedField = true;
        Redraw(false);
      }
    }

    /// <summary>
    ///   Returns ExportData object.
    /// </summary>
    public ExportData ExportDataGet()
    {
      // On the owning thread the snapshot is built directly. From another thread it runs
      // ExportDataDoWork through ThreadExecute and returns the result that worker stored.
      if (!InvokeRequired)
        return GetExportData();
      object aResult;
      ThreadExecute(new DoWorkEventHandlerEx(ExportDataDoWork), null, false, out aResult);
      return (ExportData)aResult;
    }

    /// <summary>
    ///   Sets ExportData object.
    /// </summary>
    /// <param name="aExportData"></param>
    /// <param name="aMeasures"></param>
    public void ExportDataSet(ExportData aExportData, OlapMeasureCollectionBase aMeasures)
    {
      // Measures are always replaced. A null aExportData leaves everything else untouched and
      // skips the relayout.
      MeasuresField = aMeasures;
      if (aExportData != null)
      {
        FormatRulesColumnField = aExportData.ColumnFormatRules;
        DataField = aExportData.Data;
        FormatRulesDataField = aExportData.DataFormatRules;
        HighlightRulesField = aExportData.HighlightRules;
        HighlightValuesField = aExportData.HighlightValues;
        // The actual flag is set on the children directly, so only the single relayout at the end
        // runs instead of the extra one in the IsActual setter.
        _gridHeaderTop.IsActual = _gridHeaderLeft.IsActual = _grid.IsActual = aExportData.IsActual;
        // The not-actual pattern is applied to the three placeholder labels only when all three
        // panels have their label.
        if (_pnlNortheast.Controls.Count > 0 && _pnlNorthwest.Controls.Count > 0 && _pnlSouthwest.Controls.Count > 0)
          ProcessNotActualImage(aExportData.IsActual, _pnlNortheast.Controls[0], _pnlNorthwest.Controls[0], _pnlSouthwest.Controls[0]);
        FormatRulesRowField = aExportData.RowFormatRules;
        CalculateLayoutAndPaint();
      }
    }

    /// <summary>
    ///   Calls FindForm.
    /// </summary>
    public void FindFormShow()
    {
      // Does nothing while a dialog is already open.
      if (FindFormField == null)
      {
        // With a cell selection the search starts from the selection's start cell; otherwise it
        // starts from its default position.
        OlapSearchField = _grid.IsCellsSelected
          ? new OlapSearch(DataField.HeaderTop, DataField.HeaderLeft, DataField.Grid,
            _grid.SelectionStartItem.First, _grid.SelectionStartItem.Second)
          : new OlapSearch(DataField.HeaderTop, DataField.HeaderLeft, DataField.Grid);
        // Every item is first marked as a match and a repaint is made before the dialog opens.
        OlapSearchField.SetStatusAll(SearchStatus.Match);
        Redraw(false);
        FindFormField = new FindForm();
        Point aLocation = PointToScreen(_pnlGrid.Location);
        // Places the dialog so that its bottom-right corner sits at the grid panel's top-left,
        // converted to screen coordinates.
        FindFormField.Location = new Point(
          aLocation.X - FindFormField.Width,
          aLocation.Y - FindFormField.Height);
        FindFormField.Closed += FindFormField_Closed;
        FindFormField.EventFindNext += OlapPanel_FindFormEventFindNext;
        // Modal, so this call returns only after the dialog closes. The Closed handler disposes
        // it.
        FindFormField.ShowDialog(this);
      }
    }

    /// <summary>
    ///   Disposes FindForm.
    /// </summary>
    public void FindFormDispose()
    {
      // The handlers are unhooked before the dialog is disposed so that no later dialog event
      // reaches this panel. The search is then disposed and the grid repainted without it.
      if (FindFormField != null)
      {
        FindForm aFindForm = FindFormField;
        aFindForm.Closed -= FindFormField_Closed;
        FindFormField.EventFindNext -= OlapPanel_FindFormEventFindNext;
        FindFormField.Dispose();
        FindFormField = null;
        ((IDisposable) OlapSearchField).Dispose();
        OlapSearchField = null;
        Redraw(false);
      }
    }

    /// <summary>
    ///   Redraws the panel.
    /// </summary>
    public void Redraw(bool aPerformLayout)
    {
      // True recomputes the quadrant layout first; false repaints with the current layout.
      if (aPerformLayout)
        CalculateLayoutAndPaint();
      else
        GridPaintStart();
    }

    #endregion
    #region Public Properties.

    /// <summary>
    /// Actions
    /// </summary>
    public ActionCollection ActionsGrid
    {
      get { return _grid.Actions; }
    }

    /// <summary>
    /// Actions
    /// </summary>
    public ActionCollection ActionsHeaderLeft
    {
      get { return _gridHeaderLeft.Actions; }
    }

    /// <summary>
    /// Actions
    /// </summary>
    public ActionCollection ActionsHeaderTop
    {
      get { return _gridHeaderTop.Actions; }
    }

    /// <summary>
    /// BarManager
    /// </summary>
    public override DevExpress.XtraBars.BarManager BarManager
    {
      // The bar manager is passed on to all three grids, so their menus use the same manager as
      // the panel.
      get { return base.BarManager; }
      set
      {
        base.BarManager = value;

        _grid.BarManager = value;
        _gridHeaderLeft.BarManager = value;
        _gridHeaderTop.BarManager = value;
      }
    }

    /// <summary>
    ///   Enables/disables calculations.
    /// </summary>
    public bool CanCalculations
    {
      // Reports true only when both headers allow calculations; the setter applies one value to
      // both.
      get { return _gridHeaderTop.CanCalculations && _gridHeaderLeft.CanCalculations; }
      set
      {
        bool aValue = value;
        _gridHeaderLeft.CanCalculations = value;
        _gridHeaderTop.CanCalculations = aValue;
      }
    }

    /// <summary>
    ///   Enables/disables drill by feature.
    /// </summary>
    public bool CanDrillBy
    {
      get { return CanDrillByField; }
      set
      {
        // Chained assignment gives all three grids and the cached field the same value.
        _gridHeaderTop.CanDrillBy = _gridHeaderLeft.CanDrillBy = _grid.CanDrillBy = CanDrillByField = value;
      }
    }

    /// <summary>
    /// Enables/disables drillthrough feature
    /// </summary>
    public bool CanDrillthrough
    {
      get { return _grid.CanDrillthrough; }
      set { _grid.CanDrillthrough = value; }
    }

    /// <summary>
    /// Enables/disables export to CSV and Excel feature
    /// </summary>
    public ExportsAllowed CanExport
    {
      get { return _grid.CanExport; }
      set { _grid.CanExport = value; }
    }

    /// <summary>
    ///   Enables/disables formattig.
    /// </summary>
    public bool CanFormatting
    {
      get { return _grid.CanFormatting; }
      set { _gridHeaderTop.CanFormatting = _gridHeaderLeft.CanFormatting = _grid.CanFormatting = value; }
    }

    /// <summary>
    ///   Enables/disables highlighting.
    /// </summary>
    public bool CanHighlight
    {
      get { return _grid.CanHighlight; }
      set { _grid.CanHighlight = value; }
    }

    /// <summary>
    /// Enables/disables print feature
    /// </summary>
    public bool CanPrint
    {
      get { return _grid.CanPrint; }
      set { _grid.CanPrint = value; }
    }

    /// <summary>
    ///   Enables/disables olap actions.
    /// </summary>
    public bool CanOlapActions
    {
      get { return CanOlapActionsField; }
      set
      {
        _gridHeaderTop.CanOlapActions = _gridHeaderLeft.CanOlapActions = _grid.CanOlapActions = CanOlapActionsField = value;
      }
    }

    /// <summary>
    ///   Enables/disables 'can collapse or expand' feature.
    /// </summary>
    public bool CanCollapseExpand
    {
      // True only when both headers allow it. The setter goes through CanCollapseExpandSet with
      // the same value for each header.
      get { return _gridHeaderTop.CanCollapseExpand && _gridHeaderLeft.CanCollapseExpand; }
      set
      {
        bool aLeft = value;
        bool aTop = value;
        CanCollapseExpandSet(aTop, aLeft);
      }
    }

    /// <summary>
    ///   Enables/disables 'can member selector' feature.
    /// </summary>
    public bool CanMemberSelector
    {
      get { return _gridHeaderTop.CanMemberSelector && _gridHeaderLeft.CanMemberSelector; }
      set
      {
        _gridHeaderTop.CanMemberSelector = value;
        _gridHeaderLeft.CanMemberSelector = value;
      }
    }

    /// <summary>
    ///   Enables/disables 'can navigate' feature.
    /// </summary>
    public bool CanNavigate
    {
      get { return _gridHeaderTop.CanNavigate && _gridHeaderLeft.CanNavigate; }
      set
      {
        _gridHeaderTop.CanNavigate = value;
        _gridHeaderLeft.CanNavigate = value;
      }
    }

    /// <summary>
    ///   Enables/disables 'can sort filter' feature.
    /// </summary>
    public bool CanSortFilter
    {
      get { return _gridHeaderTop.CanSortFilter && _gridHeaderLeft.CanSortFilter; }
      set
      {
        _gridHeaderTop.CanSortFilter = value;
        _gridHeaderLeft.CanSortFilter = value;
      }
    }

    /// <summary>
    ///   Enables/disables Drag-n-Drop.
    /// </summary>
    public bool CanDragAndDrop
    {
      get { return CanDragAndDropField; }
      set
      {
        // Shows or hides the three placeholder labels, but only when every placeholder panel has
        // its label. The flag is stored either way.
        if (_pnlNortheast.Controls.Count > 0 && _pnlNorthwest.Controls.Count > 0 && _pnlSouthwest.Controls.Count > 0)
        {
          _pnlNortheast.Controls[0].Visible =
            _pnlSouthwest.Controls[0].Visible =
              _pnlNorthwest.Controls[0].Visible = value;
        }
        CanDragAndDropField = value;
      }
    }

    /// <summary>
    ///   Enables/disables write-back of edited cells.
    /// </summary>
    public bool CanWriteBack
    {
      get { return _grid.CanWriteBack; }
      set { _grid.CanWriteBack = value; }
    }

    /// <summary>
    ///   ColumnFormatRules
    /// </summary>
    public FormatRulesClass ColumnFormatRules
    {
      get { return FormatRulesColumnField; }
      set { FormatRulesColumnField = value; }
    }

    /// <summary>
    ///   Shows columns count.
    /// </summary>
    public int ColumnsCount
    {
      // Counts the left header's levels as columns too. Two row levels and 5 data columns give 7.
      get { return DataField.HeaderLeft.Level + DataField.Grid.ColumnsCount; }
    }

    /// <summary>
    ///   DataFormatRules
    /// </summary>
    public FormatRulesClass DataFormatRules
    {
      get { return FormatRulesDataField; }
      set { FormatRulesDataField = value; }
    }

    /// <summary>
    ///   Returns grid properties.
    /// </summary>
    public OlapGridProperties Grid
    {
      get { return _grid.GridProperties; }
    }

    /// <summary>
    ///   Gets allowed selection mode - cells or rows.
    /// </summary>
    public GridSelectionMode GridSelectionMode
    {
      get { return _grid.GridSelectionMode; }
      set { _grid.GridSelectionMode = value; }
    }

    /// <summary>
    ///   Are there rows and columns.
    /// </summary>
    public bool HasData
    {
      // True when either header tree has at least one child.
      get { return DataField.HeaderLeft.ChildrenCount > 0 || DataField.HeaderTop.ChildrenCount > 0; }
    }

    /// <summary>
    ///   Returns grid left header properties.
    /// </summary>
    public OlapGridProperties HeaderLeft
    {
      get { return _gridHeaderLeft.GridProperties; }
    }

    /// <summary>
    ///   Returns grid top header properties.
    /// </summary>
    public OlapGridProperties HeaderTop
    {
      get { return _gridHeaderTop.GridProperties; }
    }

    /// <summary>
    ///   HighlightRules
    /// </summary>
    public List<HighlightRuleClass> HighlightRules
    {
      get { return HighlightRulesField; }
      set { HighlightRulesField = value; }
    }

    /// <summary>
    ///   Hint delay or period of its existing.
    /// </summary>
    public int HintDelay
    {
      get { return HintDelayField; }
      set
      {
        _gridHeaderTop.HintDelay = _gridHeaderLeft.HintDelay = _grid.HintDelay = HintDelayField = value;
      }
    }

    /// <summary>
    ///   Gets or sets whether the displayed data is actual.
    /// </summary>
    public bool IsActual
    {
      // Reports actual only when all three controls are. The setter also updates the placeholder
      // backgrounds and relayouts.
      get { return _gridHeaderTop.IsActual && _gridHeaderLeft.IsActual && _grid.IsActual; }
      set
      {
        _gridHeaderTop.IsActual = _gridHeaderLeft.IsActual = _grid.IsActual = value;
        // Check corners
        if (_pnlNortheast.Controls.Count > 0 && _pnlNorthwest.Controls.Count > 0 && _pnlSouthwest.Controls.Count > 0)
        {
          ProcessNotActualImage(value, _pnlNortheast.Controls[0], _pnlNorthwest.Controls[0], _pnlSouthwest.Controls[0]);
        }
        CalculateLayoutAndPaint();
      }
    }

    /// <summary>
    ///   Shows or hides highlighting in view mode.
    /// </summary>
    public bool IsHighlightViewMode
    {
      get { return _grid.IsHighlightViewMode; }
      set { _grid.IsHighlightViewMode = value; }
    }

    /// <summary>
    ///   Enables/disables view mode.
    /// </summary>
    public bool IsViewMode
    {
      // Reports view mode when any one of the three controls is in it.
      get { return _grid.IsViewMode || _gridHeaderLeft.IsViewMode || _gridHeaderTop.IsViewMode; }
      set
      {
        _gridHeaderTop.IsViewMode = _gridHeaderLeft.IsViewMode = _grid.IsViewMode = value;
      }
    }

    /// <summary>
    ///   Returns current search.
    /// </summary>
    public OlapSearch OlapSearch
    {
      get { return OlapSearchField; }
    }

    /// <summary>
    /// Print settings.
    /// </summary>
    public PrintData PrintData
    {
      get { return PrintDataField; }
    }


    /// <summary>
    ///   RowFormatRules
    /// </summary>
    public FormatRulesClass RowFormatRules
    {
      get { return FormatRulesRowField; }
      set { FormatRulesRowField = value; }
    }

    /// <summary>
    ///   Shows rows count.
    /// </summary>
    public int RowsCount
    {
      // Counts the top header's levels as rows too, mirroring ColumnsCount.
      get { return DataField.HeaderTop.Level + DataField.Grid.RowsCount; }
    }

    /// <summary>
    ///   Zoom.
    /// </summary>
    public int Scale
    {
      get { return ScaleField; }
      set
      {
        int aOldValue = ScaleField;
        // Nothing happens when the value is unchanged. The setter does not clamp; OnMouseWheel
        // keeps wheel zoom within SCALE_MIN to SCALE_MAX.
        if (aOldValue != value)
        {
          // The children receive a factor, so 125 becomes 1.25f, and the layout is recomputed
          // before listeners hear of the change.
          ScaleField = value;
          // Scale.
          _gridHeaderTop.Scale = value / 100f;
          _gridHeaderLeft.Scale = value / 100f;
          _grid.Scale = value / 100f;
          // Recalculate sizes.
          CalculateLayoutAndPaint();
          if (Events[EventFieldScaleChanged] != null)
            ((EventHandler)Events[EventFieldScaleChanged]).Invoke(this, EventArgs.Empty);
        }
      }
    }

    /// <summary>
    ///   Shows scrolled position vertical.
    /// </summary>
    public int ScrollV
    {
      // Raw bar value in content pixels. The paint worker clamps it further through ScrollSize.
      get { return _sbVertical.Value; }
    }

    /// <summary>
    ///   Shows scrolled position horizontal.
    /// </summary>
    public int ScrollH
    {
      get { return _sbHorizontal.Value; }
    }

    /// <summary>
    ///   Shows or hides panel hint.
    /// </summary>
    public bool ShowHints
    {
      get { return ShowHintsField; }
      set
      {
        _gridHeaderTop.ShowHints = _gridHeaderLeft.ShowHints = _grid.ShowHints = ShowHintsField = value;
      }
    }

    /// <summary>
    /// Event Action.
    /// </summary>
    public event EventHandlerOlapGridTreeAction EventAction
    {
      // Each public event forwards subscriptions to the child controls. A handler attached here is
      // therefore called by each child that raises it.
      add { _gridHeaderLeft.EventAction += value; _gridHeaderTop.EventAction += value; }
      remove { _gridHeaderLeft.EventAction -= value; _gridHeaderTop.EventAction -= value; }
    }

    /// <summary>
    /// Event EventHierarchySelectionNotify.
    /// </summary>
    public event EventHandlerHierarchySelectionNotify EventHierarchySelectionNotify
    {
      add { _gridHeaderLeft.EventHierarchySelectionNotify += value; _gridHeaderTop.EventHierarchySelectionNotify += value; }
      remove { _gridHeaderLeft.EventHierarchySelectionNotify -= value; _gridHeaderTop.EventHierarchySelectionNotify -= value; }
    }

    /// <summary>
    /// OlapAction.
    /// </summary>
    public event EventHandlerOlapGridAction EventActionGrid
    {
      add { _grid.EventAction += value; }
      remove { _grid.EventAction -= value; }
    }

    /// <summary>
    /// Event ActionsRequired.
    /// </summary>
    public event EventHandlerActionsRequired EventActionsRequired
    {
      add { _grid.EventActionsRequired += value; _gridHeaderLeft.EventActionsRequired += value; _gridHeaderTop.EventActionsRequired += value; }
      remove { _grid.EventActionsRequired -= value; _gridHeaderLeft.EventActionsRequired -= value; _gridHeaderTop.EventActionsRequired -= value; }
    }

    /// <summary>
    /// Event CaptionsRequired.
    /// </summary>
    public event EventHandlerCaptionsRequired EventCaptionsRequired
    {
      add { _grid.EventCaptionsRequired += value; _gridHeaderLeft.EventCaptionsRequired += value; _gridHeaderTop.EventCaptionsRequired += value; }
      remove { _grid.EventCaptionsRequired -= value; _gridHeaderLeft.EventCaptionsRequired -= value; _gridHeaderTop.EventCaptionsRequired -= value; }
    }

    /// <summary>
    /// Event ControlRequired.
    /// </summary>
    public event EventHandler<EventArgsControlRequired> EventControlRequired
    {
      add { _grid.EventControlRequired += value; _gridHeaderLeft.EventControlRequired += value; _gridHeaderTop.EventControlRequired += value; }
      remove { _grid.EventControlRequired -= value; _gridHeaderLeft.EventControlRequired -= value; _gridHeaderTop.EventControlRequired -= value; }
    }

    /// <summary>
    /// Event DrillByRequired.
    /// </summary>
    public event EventHandlerDrillByRequired EventDrillByRequired
    {
      add { _grid.EventDrillByRequired += value; _gridHeaderLeft.EventDrillByRequired += value; _gridHeaderTop.EventDrillByRequired += value; }
      remove { _grid.EventDrillByRequired -= value; _gridHeaderLeft.EventDrillByRequired -= value; _gridHeaderTop.EventDrillByRequired -= value; }
    }

    /// <summary>
    ///   Fires on grid selection changed.
    /// </summary>
    public event EventHandlerGridSelectionChanged EventGridSelectionChanged
    {
      add { _grid.EventSelectionChanged += value; }
      remove { _grid.EventSelectionChanged -= value; }
    }

    /// <summary>
    ///   Fires when user requered to drag-n-drop panel to another.
    /// </summary>
    public event EventHandlerLabelAction EventLabelAction
    {
      // The label, scale and write-back events are stored in the control's own Events list under
      // the static keys.
      add { Events.AddHandler(EventFieldLabelAction, value); }
      remove { Events.RemoveHandler(EventFieldLabelAction, value); }
    }

    /// <summary>
    /// Event LevelsRequired.
    /// </summary>
    public event EventHandlerLevelsRequired EventLevelsRequired
    {
      add { _gridHeaderLeft.EventLevelsRequired += value; _gridHeaderTop.EventLevelsRequired += value; }
      remove { _gridHeaderLeft.EventLevelsRequired -= value; _gridHeaderTop.EventLevelsRequired -= value; }
    }

    /// <summary>
    ///   Fires when the scale has changed.
    /// </summary>
    public event EventHandler EventScaleChanged
    {
      add { Events.AddHandler(EventFieldScaleChanged, value); }
      remove { Events.RemoveHandler(EventFieldScaleChanged, value); }
    }

    /// <summary>
    ///   Fires when an edited cell value is committed.
    /// </summary>
    public event EventHandler<EventArgsWriteBack> EventWriteBack
    {
      add { Events.AddHandler(EventFieldWriteBack, value); }
      remove { Events.RemoveHandler(EventFieldWriteBack, value); }
    }

    #endregion
    #region GridEdit.

    /// <summary>
    /// Hides and resets the editor: window colors, empty text, no target cell, string style, and
    /// edit mode off in all three grids.
    /// </summary>
    private void GridEditVisibleSet()
    {
      _pnlGridEdit.Visible = false;
      _pnlGridEdit.BackColor = SystemColors.Window;
      _txtGridEdit.BackColor = SystemColors.Window;
      _txtGridEdit.Text = "";
      GridEditToolTipItemField = null;
      GridEditStyleField = GridEditStyle.geString;
      GridEditVisibleChange(false);
    }

    /// <summary>
    /// Marks rejected input by tinting the editor and keeps focus in it, so editing continues until
    /// the input is valid or cancelled.
    /// </summary>
    private void GridEditMistakeMessage(GridEditStyle aGridEditStyle)
    {
      _txtGridEdit.BackColor = Color.MistyRose;
      _pnlGridEdit.BackColor = Color.MistyRose;
      _txtGridEdit.Focus();
    }

    /// <summary>
    /// Blank or whitespace-only text is always rejected, even for string cells. Numbers accept any
    /// NumberStyles form in the current culture, dates use the current date format, and unknown
    /// styles are rejected.
    /// </summary>
    private static bool GridEditValueIsValidDataType(string aValue, GridEditStyle aGridEditStyle)
    {
      if (aValue.Trim().Length == 0)
        return false;
      switch (aGridEditStyle)
      {
        case GridEditStyle.geDouble:
          decimal aDecimalResult;
          return decimal.TryParse(aValue, NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat, out aDecimalResult);
        case GridEditStyle.geDateTime:
          DateTime aDateTimeResult;
          return DateTime.TryParse(aValue, CultureInfo.CurrentCulture.DateTimeFormat, DateTimeStyles.None, out aDateTimeResult);
        case GridEditStyle.geString:
          return true;
      }
      return false;
    }

    /// <summary>
    /// Leaving the editor commits it the same way as pressing Return.
    /// </summary>
    private void _txtGridEdit_LostFocus(object aSender, EventArgs aEventArgs)
    {
      GridEditEnd();
    }

    /// <summary>
    /// Converts with the default parse overloads. If parsing fails, the original text object is
    /// returned unchanged instead of a number or date.
    /// </summary>
    private static object GridEditValueDataTypeConverted(object aValue, GridEditStyle aGridEditStyle)
    {
      decimal aDecimalResult;
      DateTime aDateTimeResult;
      switch (aGridEditStyle)
      {
        case GridEditStyle.geDouble:
          if (decimal.TryParse((string)aValue, out aDecimalResult))
            return aDecimalResult;
          break;
        case GridEditStyle.geDateTime:
          if (DateTime.TryParse((string)aValue, out aDateTimeResult))
            return aDateTimeResult;
          break;
        case GridEditStyle.geString:
          return aValue.ToString();
      }
      return aValue;
    }

    /// <summary>
    /// Turns edit mode on or off in all three grids. Header resizing is disabled while a cell is
    /// being edited.
    /// </summary>
    private void GridEditVisibleChange(bool aValue)
    {
      GridEditField = aValue;
      _grid.IsGridEdited = aValue;
      _gridHeaderLeft.IsGridEdited = aValue;
      _gridHeaderTop.IsGridEdited = aValue;
      _gridHeaderLeft.IsResizingMode = !aValue;
      _gridHeaderTop.IsResizingMode = !aValue;
    }

    /// <summary>
    ///   Cancels cell editing.
    /// </summary>
    public void GridEditCancel()
    {
      // Cancelling only hides and resets the editor; the data is left unchanged.
      GridEditVisibleSet();
    }

    /// <summary>
    ///   Begins cell editing.
    /// </summary>
    public void GridEditBegin(ToolTipItem aItem)
    {
      // Refuses to start while another begin or end is running or an edit is already open.
      if (GridEditBeginningField || GridEditEndingField || GridEditField)
        return;

      Boolean tmpResult = false;

      GridEditBeginningField = true;

      try
      {
        // Find the measure and check whether it is writable.
        string aMeasureID = aItem.ItemData != null
          ? aItem.ItemData.MeasureID
          : DataField.Grid.MeasureIDGet(aItem.ItemTreeLeft, aItem.ItemTreeTop);
        // The measure comes from the cell's data when present, else from the row and column tree
        // items. If no measure matches, the cell stays read-only.
        OlapMeasureValueType aMeasureValueType = default(OlapMeasureValueType);
        foreach (OlapMeasureObjectBase measure in MeasuresField.Values)
        {
          if (measure.ID == aMeasureID)
          {
            tmpResult = measure.IsWriteEnabled;
            aMeasureValueType = measure.MeasureValueType;
            break;
          }
        }

        if (tmpResult)
        {
          // A cell with data takes its edit style from the item's state. Any other state returns
          // without editing, and the finally block still clears the flag.
          if (aItem.ItemData != null)
          {
            switch (aItem.ItemData.State)
            {
              case OlapDataItemState.odisNumber:
                GridEditStyleField = GridEditStyle.geDouble;
                break;
              case OlapDataItemState.odisDateTime:
                GridEditStyleField = GridEditStyle.geDateTime;
                break;
              case OlapDataItemState.odisString:
                GridEditStyleField = GridEditStyle.geString;
                break;
              default:
                return;
            }
          }
          else
          {
            // An empty cell takes its style from the measure's value type, with numbers as the
            // fallback.
            switch (aMeasureValueType)
            {
              case OlapMeasureValueType.mvtNumber:
                GridEditStyleField = GridEditStyle.geDouble;
                break;
              case OlapMeasureValueType.mvtDateTime:
                GridEditStyleField = GridEditStyle.geDateTime;
                break;
              case OlapMeasureValueType.mvtText:
                GridEditStyleField = GridEditStyle.geString;
                break;
              default:
                GridEditStyleField = GridEditStyle.geDouble;
                break;
            }
          }
          GridEditToolTipItemField = aItem;
          GridEditVisibleChange(true);
          string aValue =
            aItem.ItemData != null && aItem.ItemData.Value != null ? aItem.ItemData.Value.ToString() : string.Empty;
          // The editor starts with the current value, or empty text when the cell has no value.
          _txtGridEdit.Text = aValue;
          RectangleF aRectangle = aItem.Rectangle;
          var aX = (int)aRectangle.X;
          var aY = (int)aRectangle.Y;
          var aWidth = (int)aRectangle.Width;
          var aHeight = (int)aRectangle.Height;
          // Cut off the invisible part.
          if (aX < 0)
            aWidth += aX;
          // A cell partly scrolled off the left or top is cut to its visible part. X = −10 with
          // width 80 gives width 70 at x 1, and the panel is then 69 wide.
          if (aY < 0)
            aHeight += aY;
          // The editor is inset by one pixel inside the cell and never placed before pixel 1.
          _pnlGridEdit.Location = new Point(Math.Max(aX + 1, 1), Math.Max(aY + 1, 1));
          _pnlGridEdit.Size = new Size(aWidth > 0 ? aWidth - 1 : 0, aHeight > 0 ? aHeight - 1 : 0);
          // Editor font follows zoom, so Scale 150 gives 12 point.
          _txtGridEdit.Font = FontUtils.FontCreate("Verdana", 8 * (Scale / 100f));
          // Scroll bars may disappear.
          bool aScrollBarHorizontalVisible = _sbHorizontal.Visible;
          // Only bars that were visible are hidden before the edit panel is shown and then shown
          // again.
          if (aScrollBarHorizontalVisible)
            _sbHorizontal.Visible = false;
          bool aScrollBarVerticalVisible = _sbVertical.Visible;
          if (aScrollBarVerticalVisible)
            _sbVertical.Visible = false;
          // Show edit panel.
          _pnlGridEdit.Visible = true;
          // Scroll bars may appear.
          if (aScrollBarHorizontalVisible)
            _sbHorizontal.Visible = true;
          if (aScrollBarVerticalVisible)
            _sbVertical.Visible = true;
          // Positions cursor at the end of the text.
          _txtGridEdit.SelectionStart = aValue.Length;
          // The caret goes after the text, then the editor takes focus; leaving it later commits
          // the edit.
          _txtGridEdit.Focus();
        }
      }
      finally
      {
        // Always cleared, including on the early return for an unsupported cell state.
        GridEditBeginningField = false;
      }
    }

    /// <summary>
    ///   Ends cell editing.
    /// </summary>
    public void GridEditEnd()
    {
      // Runs only while an edit is open and no other begin or end is running.
      if (GridEditEndingField || GridEditBeginningField || !GridEditField)
        return;

      GridEditEndingField = true;

      try
      {
        ToolTipItem aGridEditToolTipItem = GridEditToolTipItemField;
        // Text equal to the old value, or empty text for a cell without data, is treated as
        // cancel. Invalid text keeps the editor open and tinted.
        string aText = _txtGridEdit.Text;
        // Editor control text is empty and old value is null
        if ((aGridEditToolTipItem.ItemData == null && string.IsNullOrEmpty(aText)) ||
           // Editor control text is equals to old value
            (aGridEditToolTipItem.ItemData != null && Convert.ToString(aGridEditToolTipItem.ItemData.Value) == aText))
          GridEditCancel();
          // Syntax error(value cannot be converted to GridEditStyleField type)
        else
        if (!GridEditValueIsValidDataType(aText, GridEditStyleField))
          GridEditMistakeMessage(GridEditStyleField);
        else
        {
          // Event notify and allows to cancel.
          bool aDoCancel, aDoUpdateData;
          // The converted value goes to the write-back event. The handler can cancel, or report
          // that it applied the data itself.
          OnEventWriteBack(aGridEditToolTipItem, GridEditValueDataTypeConverted(aText, GridEditStyleField), out aDoCancel, out aDoUpdateData);
          // A cancel from the handler discards the edit like Escape.
          if (aDoCancel)
            GridEditCancel();
          else
          if (!(aDoUpdateData && IsActual))
          {
            // Cell contains data.
            if (aGridEditToolTipItem.ItemData != null)
              aGridEditToolTipItem.ItemData.ValueSet(aText, MeasuresField);
                // Cell has no data.
            else
            {
              // A cell without data gets a new item holding the text. Its state is a number for
              // geDouble and a string for any other style, dates included.
              var aItem = new OlapDataItem(aText, aText, null, -1, Color.Empty, Color.Empty, GridEditStyleField == GridEditStyle.geDouble ? OlapDataItemState.odisNumber : OlapDataItemState.odisString);
              aItem.ValueSet(aText, MeasuresField);
              // The new item is placed at the edited cell's row and column in the grid data.
              DataField.Grid.ValueSet(aGridEditToolTipItem.ItemRow, aGridEditToolTipItem.ItemColumn, aItem);
            }
            // Hide grid edit panel.
            _pnlGridEdit.Visible = false;
            // Set edit mode.
            GridEditVisibleChange(false);
            // Redraw grid's controls.
            Redraw(false);
          }
        }
      }
      finally
      {
        // Cleared even if the handler or the store throws.
        GridEditEndingField = false;
      }
    }

    #endregion

    #region PrintData.

    /// <summary>
    /// The sheet is measured at scale 1, and InitPrint's result decides whether the job is
    /// cancelled. A failure cancels printing and is rethrown wrapped in ExceptionPagePrint.
    /// </summary>
    private void PrintDataField_BeginPrint(object aSender, PrintEventArgs aPrintEventArgs)
    {
      try
      {
        aPrintEventArgs.Cancel = PrintDataField.InitPrint(ClientWidthGet(1), ClientHeightGet(1));
      }
      catch (Exception aException)
      {
        aPrintEventArgs.Cancel = true;
        throw new ExceptionPagePrint("Exception in OlapPanel.PrintData_BeginPrint", aException);
      }
    }

    /// <summary>
    /// Renders one page as five fragments of a virtual sheet: title header, top header, left
    /// header, data and signature. Each fragment is cut to this page's PageRectangle, translated
    /// onto the paper and drawn. The folio follows and the next page is set up.
    /// </summary>
    private void PrintDataField_PrintPage(object aSender, PrintPageEventArgs aPrintPageEventArgs)
    {
      try
      {
        Graphics aGraphics = aPrintPageEventArgs.Graphics;
        // Left position of the printable area.
        var aWidthTotal = aPrintPageEventArgs.MarginBounds.Left - (int)aPrintPageEventArgs.PageSettings.HardMarginX;
        // Top position of the printable area.
        var aHeightTotal = aPrintPageEventArgs.MarginBounds.Top - (int)aPrintPageEventArgs.PageSettings.HardMarginY;
        // Paper coordinates start at the hard margin, so the printable rectangle is the margin
        // bounds shifted back by the hard margins.
        var aRectangle = new Rectangle(aWidthTotal,
          aHeightTotal,
          aPrintPageEventArgs.MarginBounds.Width,
          aPrintPageEventArgs.MarginBounds.Height);
        // The folio line is placed directly below the printable rectangle and is one folio-font
        // line high.
        int aFolioTop = aRectangle.Left;
        int aFolioBottom = aRectangle.Bottom;
        int aFolioRight = aRectangle.Width;
        var aFolioRectangle = new Rectangle(aFolioTop, aFolioBottom, aFolioRight,
          PrintDataField.FolioFont.Height);
        // Calculate client values.
        int aHeaderTopHeight = _gridHeaderTop.ClientHeightGet(DataField.HeaderTop, PrintDataField.Scale);
        // Header sizes are measured at the print scale, so the region boundaries on the sheet
        // match what the header Print calls draw.
        int aHeaderLeftWidth = _gridHeaderLeft.ClientWidthGet(DataField.HeaderLeft, PrintDataField.Scale);
        // Paint specified area.
        Region aClipNew = aGraphics.Clip;
        // The original clip and transform are kept and restored after each fragment, so every
        // translation starts from the page origin.
        Matrix aTransformNew = aGraphics.Transform;
        aGraphics.Clip = new Region(aRectangle);
        // north-west (corner) area
        var aFragment = new Rectangle(0, 0, PrintDataField.HeaderWidth, PrintDataField.HeaderHeight);
        // The title header region lies at the sheet origin and is drawn through PrintHeader in
        // sheet coordinates.
        if (aFragment.IntersectsWith(PrintDataField.PageRectangle))
        {
          aFragment.Intersect(PrintDataField.PageRectangle);
          aGraphics.TranslateTransform(
            (aRectangle.Left - PrintDataField.PageRectangle.Left),
            (aRectangle.Top - PrintDataField.PageRectangle.Top));
          PrintDataField.PrintHeader(aGraphics, aFragment);
          aGraphics.Transform = aTransformNew;
        }
        // north-east area
        aFragment = new Rectangle(aHeaderLeftWidth, PrintDataField.HeaderHeight, PrintDataField.Size.Width - aHeaderLeftWidth, aHeaderTopHeight);
        // The top header region starts below the title header and right of the left header width.
        if (aFragment.IntersectsWith(PrintDataField.PageRectangle))
        {
          aFragment.Intersect(PrintDataField.PageRectangle);
          aGraphics.TranslateTransform(
            (aRectangle.Left + (aFragment.Left - PrintDataField.PageRectangle.Left)),
            (aRectangle.Top + (PrintDataField.HeaderHeight - PrintDataField.PageRectangle.Top)));
          // Offsetting turns sheet coordinates into the top header's own coordinates before it is
          // printed.
          aFragment.Offset(-aHeaderLeftWidth, -PrintDataField.HeaderHeight);
          _gridHeaderTop.Print(aGraphics, DataField.HeaderTop, aFragment,
            FormatRulesColumnField == null ? new List<FormatRuleClass>(0) : FormatRulesColumnField.Rules,
            PrintDataField.Scale, true);
          aGraphics.Transform = aTransformNew;
        }
        // south-west area
        aFragment = new Rectangle(0, PrintDataField.HeaderHeight + aHeaderTopHeight, aHeaderLeftWidth,
          PrintDataField.Size.Height - PrintDataField.HeaderHeight - aHeaderTopHeight - PrintDataField.SignatureHeight);
        // The left header region runs from below both headers down to the signature.
        if (aFragment.IntersectsWith(PrintDataField.PageRectangle))
        {
          aFragment.Intersect(PrintDataField.PageRectangle);
          aGraphics.TranslateTransform(
            (aRectangle.Left - PrintDataField.PageRectangle.Left),
            (aRectangle.Top + (aFragment.Top - PrintDataField.PageRectangle.Top)));
          aFragment.Offset(0, -(PrintDataField.HeaderHeight + aHeaderTopHeight));
          _gridHeaderLeft.Print(aGraphics, DataField.HeaderLeft, aFragment,
            FormatRulesRowField == null ? new List<FormatRuleClass>(0) : FormatRulesRowField.Rules,
            PrintDataField.Scale, true);
          aGraphics.Transform = aTransformNew;
        }
        // south-east (data) area
        aFragment = new Rectangle(aHeaderLeftWidth, PrintDataField.HeaderHeight + aHeaderTopHeight,
          PrintDataField.Size.Width - aHeaderLeftWidth,
          PrintDataField.Size.Height - PrintDataField.HeaderHeight - aHeaderTopHeight - PrintDataField.SignatureHeight);
        // Data region example: title 40, top header 30 and left width 100 start it at sheet (100,
        // 70). With PageRectangle (0, 500, 700, 900) and printable origin (50, 60), the
        // translation is (150, 60). The offset fragment starts at grid row pixel 430.
        if (aFragment.IntersectsWith(PrintDataField.PageRectangle))
        {
          aFragment.Intersect(PrintDataField.PageRectangle);
          aGraphics.TranslateTransform(
            (aRectangle.Left + (aFragment.Left - PrintDataField.PageRectangle.Left)),
            (aRectangle.Top + (aFragment.Top - PrintDataField.PageRectangle.Top)));
          // After this offset the grid draws from its own origin, and a null data-rule set is
          // replaced by an empty list.
          aFragment.Offset(-aHeaderLeftWidth, -(PrintDataField.HeaderHeight + aHeaderTopHeight));
          _grid.Print(aGraphics, DataField.Grid, aFragment, HighlightRules,
            FormatRulesDataField == null ? new List<FormatRuleClass>(0) : FormatRulesDataField.Rules,
            HighlightValuesField, PrintDataField.Scale, true);
          aGraphics.Transform = aTransformNew;
        }
        // signature area
        aFragment = new Rectangle(0, PrintDataField.Size.Height - (PrintDataField.SignatureHeight - 10), PrintDataField.SignatureWidth,
          PrintDataField.SignatureHeight);
        // The signature region starts SignatureHeight − 10 above the sheet bottom and is moved
        // into PrintSignature's own coordinates.
        if (aFragment.IntersectsWith(PrintDataField.PageRectangle))
        {
          aFragment.Intersect(PrintDataField.PageRectangle);
          aGraphics.TranslateTransform(
            (aRectangle.Left - PrintDataField.PageRectangle.Left),
            (aRectangle.Top + (aFragment.Top - PrintDataField.PageRectangle.Top)));
          aFragment.Offset(0, -(PrintDataField.Size.Height - (PrintDataField.SignatureHeight - 10)));
          PrintDataField.PrintSignature(aGraphics, aFragment);
          aGraphics.Transform = aTransformNew;
        }

        // The clip is restored first because the folio lies below the clipped printable rectangle.
        // The format receives Page.Y then Page.X.
        aGraphics.Clip = aClipNew;
        aGraphics.DrawString(string.Format(PrintDataField.FolioText, PrintDataField.Page.Y, PrintDataField.Page.X),
          PrintDataField.FolioFont,
          PrintDataField.FolioBrush, aFolioRectangle, PrintDataField.FolioFormat);
        // HasMorePages takes InitPage's result, which also prepares the following page.
        aPrintPageEventArgs.HasMorePages = PrintDataField.InitPage();
      }
      catch (Exception aException)
      {
        // Any failure cancels the job and is rethrown wrapped in ExceptionPagePrint.
        aPrintPageEventArgs.Cancel = true;
        throw new ExceptionPagePrint("Exception in OlapPanel.PrintData_PrintPage()", aException);
      }
    }

    #endregion

    /// <summary>
    /// Re-translates the data format rules and the totals texts, then repaints with the new
    /// language.
    /// </summary>
    void IMultiLanguage.LanguageUpdate()
    {
      // Formatting.
      if (FormatRulesDataField != null)
        foreach (FormatRuleClass rule in FormatRulesDataField.Rules)
          ((IMultiLanguage)rule.Format).LanguageUpdate();

      // Total texts.
      DataField.TotalsTranslate();

      Redraw(false);
    }

    #region External scroll bars.

    private partial struct ScrollSize
    {
      /// <summary>
      /// Immutable snapshot handed to the paint worker, so one pass uses one consistent set of
      /// scroll values even while the bars keep moving.
      /// </summary>
      private int ScrollH;
      private int ScrollV;
      private int ScrollHeight;
      private int ScrollWidth;
      private Size Size;
      private int Scale;

      /// <summary>
      /// Snapshot of the scroll bar values with the panel size, zoom and header content sizes.
      /// </summary>
      public ScrollSize(int aScrollH, int aScrollV, Size aSize, int aScale, int aScrollHeight, int aScrollWidth)
      {
        ScrollH = aScrollH;
        ScrollV = aScrollV;
        Size = aSize;
        Scale = aScale;
        ScrollHeight = aScrollHeight;
        ScrollWidth = aScrollWidth;
      }

      /// <summary>Horizontal offset in content pixels, kept within the top header's width.</summary>
      public int GetHorizontalScroll()
      {
        // ScrollH is clamped to 0 through the top header's width at snapshot time. 900 with a
        // width of 600 gives 600, and −5 gives 0.
        return Math.Max(0, Math.Min(ScrollH, ScrollWidth));
      }

      /// <summary>Vertical offset in content pixels, kept within the left header's height.</summary>
      public int GetVerticalScroll()
      {
        return Math.Max(0, Math.Min(ScrollV, ScrollHeight));
      }
    }

    /// <summary>
    /// Decides whether each bar is visible from the grid content size, then sets steps, range and
    /// value. Painting stays suppressed meanwhile, so the ValueChanged events raised here do not
    /// start repaints.
    /// </summary>
    private void ScrollBarsSet(int aSmallChangeV, int aSmallChangeH, int aScrollMaxV, int aScrollMaxH,
      int aScrollValueV, int aScrollValueH, bool aKeepIfVisible)
    {
      try
      {
        ScrollsInitedField = false;
        bool aVerticalVisible, aHorizontalVisible;
        // A bar appears when the content is at least as large as the grid's current extent in that
        // direction.
        _sbVertical.Visible = aVerticalVisible = aScrollMaxV >= _grid.Height;
        _sbHorizontal.Visible = aHorizontalVisible = aScrollMaxH >= _grid.Width;
        // Vertical scroll bar.
        if (aVerticalVisible)
        {
          _sbVertical.SmallChange = aSmallChangeV;
          // Large and small steps are set equal, one row or column.
          _sbVertical.LargeChange = aSmallChangeV;
          int aAddValue = aHorizontalVisible
            ? _sbHorizontal.Height + _sbVertical.LargeChange
            : _sbVertical.LargeChange;
          // Example: content 1000, grid height 300, step 20, horizontal bar 16 visible. The extra
          // is 36 and Maximum is 736, so the highest reachable value is 736 − 20 + 1 = 717.
          _sbVertical.Maximum = aScrollMaxV - _grid.Height + aAddValue;
          // With aKeepIfVisible the value is changed only when the target lies outside the visible
          // window, so search hits already on screen do not scroll.
          if (!aKeepIfVisible || _sbVertical.Value > aScrollValueV || _sbVertical.Value + _grid.Height - aAddValue - aSmallChangeV < aScrollValueV)
            _sbVertical.Value = Math.Min(Math.Max(aScrollValueV, _sbVertical.Minimum),
              _sbVertical.Maximum - _sbVertical.LargeChange + 1);
        }
        else
          _sbVertical.Value = 0;

        // Horizontal scroll bar.
        if (aHorizontalVisible)
        {
          _sbHorizontal.SmallChange = aSmallChangeH;
          _sbHorizontal.LargeChange = aSmallChangeH;
          int aAddValue = aVerticalVisible
            ? _sbVertical.Width + _sbHorizontal.LargeChange
            : _sbHorizontal.LargeChange;
          // Horizontal mirror of the vertical range, adding the vertical bar's width when that bar
          // is visible.
          _sbHorizontal.Maximum = aScrollMaxH - _grid.Width + aAddValue;
          if (!aKeepIfVisible || _sbHorizontal.Value > aScrollValueH || _sbHorizontal.Value + _grid.Width - aAddValue - aSmallChangeH < aScrollValueH)
            _sbHorizontal.Value = Math.Min(Math.Max(aScrollValueH, _sbHorizontal.Minimum),
              _sbHorizontal.Maximum - _sbHorizontal.LargeChange + 1);
        }
        else
          _sbHorizontal.Value = 0;
      }
      finally
      {
        ScrollsInitedField = true;
      }
    }

    /// <summary>
    /// Steps are one scaled first row and first column. The maxima are the grid's content extents
    /// at its current zoom.
    /// </summary>
    private void ScrollParamsGet(out int aSmallChangeV, out int aSmallChangeH, out int aScrollMaxV, out int aScrollMaxH)
    {
      // Scroll bars don't have to use twips for measurement units.
      int aRowSize = Grid.RowSizes[0].Collapsed;
      aSmallChangeV = (int)(aRowSize * Scale / 100f);
      aSmallChangeH = (int)(Grid.ColSizes[0].Collapsed * Scale / 100f);
      aScrollMaxV = _grid.ClientHeightGet(DataField.Grid, _grid.Scale);
      aScrollMaxH = _grid.ClientWidthGet(DataField.Grid, _grid.Scale);
    }

    /// <summary>
    /// Refits the bars to the current content, keeping values where the range allows, and resizes
    /// the placeholders to the grid area that remains.
    /// </summary>
    private void ScrollBarsRestore()
    {
      int aSmallChangeV, aSmallChangeH, aScrollMaxV, aScrollMaxH;
      ScrollParamsGet(out aSmallChangeV, out aSmallChangeH, out aScrollMaxV, out aScrollMaxH);

      ScrollBarsSet(aSmallChangeV, aSmallChangeH, aScrollMaxV, aScrollMaxH,
        _sbVertical.Value, _sbHorizontal.Value, false);

      // The grid's size already excludes visible bars, so the placeholders match the visible data
      // area.
      _pnlNorthwest.Width = _pnlNortheast.Width = _grid.Width;
      _pnlSouthwest.Height = _pnlNortheast.Height = _grid.Height;
    }

    /// <summary>
    /// Keeps the same content point in view after an item is resized. A zero aOldItemSize throws
    /// DivideByZeroException.
    /// </summary>
    private static int ScrollValueCalculateOnResize(int aOldScrollValue, int aOldItemSize, int aNewItemSize,
      int aOldDelta, int aNewDelta)
    {
      int aOldValueReal = aOldScrollValue + aOldDelta;
      // (200 + 10) × 30 ÷ 20 − 15 = 300 for old value 200, sizes 20 to 30 and deltas 10 and 15.
      // Negative results become 0.
      return Math.Max(aOldValueReal * aNewItemSize / aOldItemSize - aNewDelta, 0);
    }

    /// <summary>
    /// Scrolls to a search hit and optionally selects it. Subtracting the header rows and columns
    /// converts the search position to grid cell indices.
    /// </summary>
    private void GridSelectionSet(OlapSearch aSearch, bool aSelect)
    {
      int aSmallChangeV, aSmallChangeH, aScrollMaxV, aScrollMaxH;
      ScrollParamsGet(out aSmallChangeV, out aSmallChangeH, out aScrollMaxV, out aScrollMaxH);

      // LastX is taken as the row and LastY as the column here.
      int aRow = aSearch.LastX - aSearch.TopTreeRows;
      int aColumn = aSearch.LastY - aSearch.LeftTreeColumns;
      // A hit inside the top header only scrolls horizontally to its column and clears the
      // selection.
      if (aRow < 0)
      {
        ScrollBarsSet(aSmallChangeV, aSmallChangeH, aScrollMaxV, aScrollMaxH, _sbVertical.Value, aSmallChangeH * aColumn, true);
        if (aSelect)
          _grid.SelectionClear();
      }
      else
      if (aColumn < 0)
      {
        // A hit inside the left header only scrolls vertically to its row and clears the
        // selection.
        ScrollBarsSet(aSmallChangeV, aSmallChangeH, aScrollMaxV, aScrollMaxH, aSmallChangeV * aRow, _sbHorizontal.Value, true);
        if (aSelect)
          _grid.SelectionClear();
      }
      else
      {
        // A data cell hit scrolls both ways, at one step per row and column, then selects that
        // cell.
        ScrollBarsSet(aSmallChangeV, aSmallChangeH, aScrollMaxV, aScrollMaxH, aSmallChangeV * aRow, aSmallChangeH * aColumn, true);
        if (aSelect)
          _grid.SelectCell(aRow, aColumn);
      }
    }

    /// <summary>
    /// Sets horizontal scroll bar value during size changing.
    /// </summary>
    /// <param name="aOldValue"></param>
    /// <param name="aOldItemSize"></param>
    /// <param name="aNewItemSize"></param>
    /// <param name="aOldDelta"></param>
    /// <param name="aNewDelta"></param>
    public void ScrollUpOnResizeHorizontal(int aOldValue, int aOldItemSize, int aNewItemSize, int aOldDelta, int aNewDelta)
    {
      int aSmallChangeV, aSmallChangeH, aScrollMaxV, aScrollMaxH;
      ScrollParamsGet(out aSmallChangeV, out aSmallChangeH, out aScrollMaxV, out aScrollMaxH);

      // Only the horizontal value is recomputed for the resize, then the layout is redone.
      ScrollBarsSet(aSmallChangeV, aSmallChangeH, aScrollMaxV, aScrollMaxH, _sbVertical.Value,
        ScrollValueCalculateOnResize(aOldValue, aOldItemSize, aNewItemSize, aOldDelta, aNewDelta), false);

      // The relayout repaints with the adjusted scroll value.
      CalculateLayoutAndPaint();
    }

    /// <summary>
    /// Sets vertical scroll bar value during size changing.
    /// </summary>
    /// <param name="aOldValue"></param>
    /// <param name="aOldItemSize"></param>
    /// <param name="aNewItemSize"></param>
    /// <param name="aOldDelta"></param>
    /// <param name="aNewDelta"></param>
    public void ScrollUpOnResizeVertical(int aOldValue, int aOldItemSize, int aNewItemSize, int aOldDelta, int aNewDelta)
    {
      int aSmallChangeV, aSmallChangeH, aScrollMaxV, aScrollMaxH;
      ScrollParamsGet(out aSmallChangeV, out aSmallChangeH, out aScrollMaxV, out aScrollMaxH);

      ScrollBarsSet(aSmallChangeV, aSmallChangeH, aScrollMaxV, aScrollMaxH,
        ScrollValueCalculateOnResize(aOldValue, aOldItemSize, aNewItemSize, aOldDelta, aNewDelta), _sbHorizontal.Value, false);

      CalculateLayoutAndPaint();
    }

    /// <summary>
    /// Every scroll bar movement starts a repaint unless layout has suppressed it.
    /// </summary>
    private void _sbValueChanged(object aSender, EventArgs aEventArgs)
    {
      GridPaintStart();
    }

    #endregion
    #region BackgroundWorker

    /// <summary>
    /// Worker body for ExportDataGet; the snapshot is returned through the event's Result.
    /// </summary>
    private void ExportDataDoWork(BackgroundWorkerEx aBackgroundWorkerEx, DoWorkEventArgs aDoWorkEventArgs)
    {
      aDoWorkEventArgs.Result = GetExportData();
    }

    #endregion
  }
}
