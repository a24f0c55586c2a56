/*
 * Draws an OLAP scatter chart as a user-painted WinForms control and animates it across pages.
 * Painting, printing and PNG export all call drawScatter. For each item it asks itemBoundsGet for
 * a circle interpolated between the two pages around the fractional _currentPage, and itemColorGet
 * for the fill. Play starts a 50 ms timer whose ticks move _currentPage through PositionPaint
 * until the last page or the StopAt mark; Stop then clears the mark and raises EventPlayStopped.
 * Mouse moves set the data's current item, and clicks toggle selection or open a popup menu built
 * on first use. ActionPerform raises EventAction for allowed action keys.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using FormsFramework.Common.Actions;
using FormsFramework.Windows.Forms;
using OlapFormsFramework.Common.EventArguments;
using OlapFormsFramework.Utils;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using OlapFormsFramework.Windows.Forms.Grid.Printing;
using OlapFramework.Data;

namespace OlapFormsFramework.Windows.Forms.Grid.Scatter
{
	/// <summary>
	/// Scatter chart: one circle per item of the current page, X and Y from the first two measures,
	/// the diameter from the size measure and the colour from the colour level or the gradient.
	/// A fractional page is drawn between its two neighbours, which is how Play animates.
	/// </summary>
	public class OlapScatter : OlapControlBase, IActionListener
	{
		#region Constants

		public const string ACTION_DRILLTHROUGH = "Drillthrough";
		public const string ACTION_EXPORT_PNG = "ExportToPNG";
		public const string ACTION_HIGHLIGHT = "Highlight";
		public const string ACTION_PRINT = "Print";

		/// <summary>
		/// Pixels taken off every side of the bounds to get the plot area. Hit testing, drawing and
		/// printing all apply the same inset, so circles and axes line up.
		/// </summary>
		private const int MARGIN = 30;
		/// <summary>
		/// Pages moved per tick at speed 1. With the 50 ms interval, one page takes 20 ticks, about
		/// one second.
		/// </summary>
		private const float PLAY_STEP = 0.05f;

		/// <summary>
		/// Keys for the control's Events list, which the custom event accessors below use.
		/// </summary>
		private static readonly object EVENT_ACTION = new object();
		private static readonly object EVENT_ACTIONS_REQUIRED = new object();
		private static readonly object EVENT_DRILL_BY_REQUIRED = new object();
		private static readonly object EVENT_LEVELS_REQUIRED = new object();
		private static readonly object EVENT_PLAY_STOPPED = new object();
		private static readonly object EVENT_POSITION_CHANGED = new object();

		#endregion Constants

		#region Fields

		private readonly ActionCollection _actions;
		private AdvancedHint _colorHint;
		/// <summary>
		/// The integer part picks the "from" page and the fraction sets how far toward the next
		/// page to draw. For example, 2.25 draws a quarter of the way from page 2 to page 3.
		/// </summary>
		private float _currentPage;
		private OlapScatterFormsData _data;
		private GradientKindClass _gradient;
		private bool _hasDrillby = true;
		private bool _hasDrillthrough = true;
		private bool _hasExport = true;
		private bool _hasFormatting = true;
		private bool _hasHighlight = true;
		private bool _hasNavigate = true;
		private bool _hasOlapActions = true;
		private bool _hasPrint = true;
		private bool _isActual = true;
		private bool _isHighlightViewMode;
		private bool _isViewMode;
		private int _itemMaxSize = 30;
		private int _itemMinSize = 5;
		private FormatRulesClass _measuresFormatRules;
		private PopupMenu _pm;
		private readonly PrintData _printData = new PrintData();
		private AdvancedHint _sizeHint;
		/// <summary>
		/// A negative value means Play runs to the last page.
		/// </summary>
		private float _stopAt = -1;
		private readonly Timer _timer = new Timer();

		#endregion Fields

		#region Constructor

		public OlapScatter()
		{
			// Double buffering with full user painting prevents flicker while the timer repaints.
			// ResizeRedraw is needed because every position scales with the control's size.
			SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			BackColor = Color.White;
			_actions = new ActionCollection(this);
			_timer.Interval = 50;
			_timer.Tick += timer_Tick;
			// The print job is cancelled when InitPrint, given the control's size, returns true.
			_printData.BeginPrint += delegate(object x, PrintEventArgs y) { y.Cancel = _printData.InitPrint(Width, Height); };
			_printData.PrintPage += delegate(object x, PrintPageEventArgs y)
			{
				// Each printed page is drawn by drawScatter at the control's own size, moved to
				// the margin origin and scaled by PrintData.Scale, so the printout matches the
				// screen layout.
				y.Graphics.TranslateTransform(y.MarginBounds.Left, y.MarginBounds.Top);
				y.Graphics.ScaleTransform(_printData.Scale, _printData.Scale);
				drawScatter(y.Graphics, new Rectangle(0, 0, Width, Height));
			};
		}

		#endregion Constructor

		#region Methods

		/// <summary>
		/// Linear interpolation between two measure values. For example, 10 to 20 with a share of
		/// 0.25 gives 12.5, and a share of 0 returns the "from" value.
		/// </summary>
		private static double valueGet(MeasureValue aFrom, MeasureValue aTo, float aShare)
		{
			return aFrom.NumericValue + (aTo.NumericValue - aFrom.NumericValue) * aShare;
		}

		/// <summary>
		/// Places aValue between aMin and aMax on a length of aLength, through log10 when asked and
		/// the range is positive.
		/// </summary>
		private static float axisPositionGet(double aValue, double aMin, double aMax, bool aLog, float aLength)
		{
			// The log scale is used only when both the minimum and the value are positive;
			// otherwise the linear formula applies. For example, value 100, min 10, max 1000 and
			// length 200 give logs 2, 1 and 3, so the position is (2-1)/(3-1)*200 = 100, against
			// about 18 on a linear scale.
			if (aLog && aMin > 0 && aValue > 0)
			{
				aValue = Math.Log10(aValue);
				aMin = Math.Log10(aMin);
				aMax = Math.Log10(aMax);
			}
			// When all values are equal the point goes to the middle of the length, which also
			// avoids dividing by zero.
			return aMax == aMin ? aLength / 2 : (float) ((aValue - aMin) / (aMax - aMin) * aLength);
		}

		/// <summary>
		/// The item at aPoint on the shown page, or -1; selected items lie on top, so they win.
		/// </summary>
		private int itemAtGet(Point aPoint)
		{
			// The first hit is kept, and a later hit replaces it only if that item is selected. So
			// among overlapping circles, the last selected one wins, or else the first one found.
			int res = -1;
			if (_data == null)
				return res;
			for (int i = 0; i < _data.ItemsCount; i++)
			{
				RectangleF r;
				if (itemBoundsGet(i, new Rectangle(0, 0, Width, Height), out r) && r.Contains(aPoint)
				    && (res < 0 || (_data.ItemSelectionGet(i) & ItemSelectionState.Selected) != 0))
					res = i;
			}
			return res;
		}

		/// <summary>
		/// Circle of item aItem at the current page inside aBounds; false when the item has no X/Y.
		/// </summary>
		private bool itemBoundsGet(int aItem, Rectangle aBounds, out RectangleF aCircle)
		{
			aCircle = RectangleF.Empty;
			// p0 is the truncated page clamped into the page range, and p1 is the next page capped
			// at the last one. For example, with 4 pages, 2.6 gives p0=2, p1=3 and share 0.6; at
			// 3.0 both pages are 3 and the share has no effect.
			int p0 = Math.Max(0, Math.Min((int) _currentPage, _data.PagesCount - 1));
			int p1 = Math.Min(p0 + 1, _data.PagesCount - 1);
			float share = _currentPage - p0;
			OlapScatterDataItem from = _data.Pages[p0] == null ? null : _data.Pages[p0][aItem];
			OlapScatterDataItem to = _data.Pages[p1] == null ? null : _data.Pages[p1][aItem];
			// An item missing or hidden on the "from" page is not drawn. If only the "to" page
			// lacks it, the circle stays at its "from" position instead of vanishing mid-step.
			if (from == null || !from.CanShow)
				return false;
			if (to == null || !to.CanShow)
				to = from;
			Rectangle plot = Rectangle.Inflate(aBounds, -MARGIN, -MARGIN);
			float x = plot.Left + axisPositionGet(valueGet(from.MX, to.MX, share), _data.Min.MX.NumericValue, _data.Max.MX.NumericValue, _data.XLogarithmicScale, plot.Width);
			// Y is measured up from the plot's bottom, because screen coordinates grow downward.
			float y = plot.Bottom - axisPositionGet(valueGet(from.MY, to.MY, share), _data.Min.MY.NumericValue, _data.Max.MY.NumericValue, _data.YLogarithmicScale, plot.Height);
			// The diameter starts at the minimum, and a numeric size value adds its share of (max
			// - min). For example, with sizes 5 and 30 and a value halfway between the size
			// measure's min and max, the diameter is 5 + 12.5 = 17.5 px. A non-numeric size keeps
			// 5.
			float size = _itemMinSize;
			if ((from.MSize.ValueType & MeasureValueType.mvtNumber) != 0)
				size += axisPositionGet(valueGet(from.MSize, to.MSize, share), _data.Min.MSize.NumericValue, _data.Max.MSize.NumericValue, false, _itemMaxSize - _itemMinSize);
			aCircle = new RectangleF(x - size / 2, y - size / 2, size, size);
			return true;
		}

		private Color itemColorGet(int aItem)
		{
			// The colour uses the truncated, clamped page only, so during Play it changes at page
			// boundaries rather than blending.
			OlapScatterDataItem item = _data.Pages[Math.Max(0, Math.Min((int) _currentPage, _data.PagesCount - 1))][aItem];
			// Level colours take priority. Otherwise the colour comes from the gradient across the
			// colour measure's min..max, falling back to SteelBlue when there is no gradient or
			// the value is not numeric.
			if (_data.ColorsFromLevel)
				return item.Color;
			if (_gradient == null || (item.MColor.ValueType & MeasureValueType.mvtNumber) == 0)
				return Color.SteelBlue;
			return GradientUtils.GradientColorGet(_gradient, (decimal) item.MColor.NumericValue, (decimal) _data.Min.MColor.NumericValue, (decimal) _data.Max.MColor.NumericValue, false);
		}

		/// <summary>
		/// Axes, then unselected items, then selected ones. While anything is selected the others
		/// take the Opacity alpha.
		/// </summary>
		private void drawScatter(Graphics aGraphics, Rectangle aBounds)
		{
			aGraphics.SmoothingMode = SmoothingMode.AntiAlias;
			Rectangle plot = Rectangle.Inflate(aBounds, -MARGIN, -MARGIN);
			aGraphics.DrawLine(Pens.Black, plot.Left, plot.Top, plot.Left, plot.Bottom);
			aGraphics.DrawLine(Pens.Black, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
			if (_data == null)
				return;
			// Nothing counts as selected only when SelectedItemsStart equals ItemsCount and no
			// group is selected.
			bool anySelected = _data.SelectedItemsStart != _data.ItemsCount || _data.SelectedGroupsCount > 0;
			// Pass 0 draws plain items and pass 1 draws highlighted ones (any selection flag, or
			// the hovered item), so highlighted circles end up on top.
			for (int pass = 0; pass < 2; pass++)
			{
				for (int i = 0; i < _data.ItemsCount; i++)
				{
					ItemSelectionState state = _data.ItemSelectionGet(i);
					bool highlighted = state != ItemSelectionState.None || i == _data.CurrentItem;
					RectangleF r;
					if ((pass == 1) != highlighted || !itemBoundsGet(i, aBounds, out r))
						continue;
					Color color = itemColorGet(i);
					// An outdated chart shows every circle in gray, overriding the level or
					// gradient colour.
					if (!_isActual)
						color = Color.Gray;
					// While anything is selected, the other circles take Opacity as alpha, and
					// only selected items get a black outline.
					using (Brush brush = new SolidBrush(anySelected && !highlighted ? Color.FromArgb(_data.Opacity, color) : color))
						aGraphics.FillEllipse(brush, r);
					aGraphics.DrawEllipse((state & ItemSelectionState.Selected) != 0 ? Pens.Black : Pens.DimGray, r.X, r.Y, r.Width, r.Height);
				}
			}
			if (_data.PagesPresent)
			{
				// The caption uses the rounded page, so at 2.6 it already names page 3 while the
				// circles are still between 2 and 3.
				int page = Math.Max(0, Math.Min((int) Math.Round(_currentPage), _data.PagesMemberItems.Count - 1));
				aGraphics.DrawString(_data.PagesMemberItems[page].Caption, Font, Brushes.Gray, plot.Left + 4, plot.Top + 4);
			}
		}

		private void onActionPerformed(object aKey, object aState)
		{
			// Handlers get a null member when no item is hovered.
			int item = _data == null ? -1 : _data.CurrentItem;
			if (Events[EVENT_ACTION] != null)
				((EventHandlerOlapScatterAction) Events[EVENT_ACTION])(item < 0 ? null : _data.ItemsMemberItems[item], aKey, aState);
		}

		private void onPlayStopped()
		{
			if (Events[EVENT_PLAY_STOPPED] != null)
				((EventHandler) Events[EVENT_PLAY_STOPPED])(this, EventArgs.Empty);
		}

		private void timer_Tick(object aSender, EventArgs aEventArgs)
		{
			if (_data == null)
			{
				Stop();
				return;
			}
			// Play ends at the StopAt mark if one is set, otherwise at the last page.
			float last = _stopAt >= 0 ? _stopAt : _data.PagesCount - 1;
			// The step is PLAY_STEP times Speed, with Speed below 1 treated as 1, and it is capped
			// at the end so the last frame lands exactly on it. For example, Speed 3 moves 0.15
			// pages per tick.
			PositionPaint(Math.Min(_currentPage + PLAY_STEP * Math.Max(1, Speed), last));
			if (_currentPage >= last)
				Stop();
		}

		private AdvancedBarButtonItem menuItemGet(object aAction, string aResourceID, bool aVisible)
		{
			AdvancedBarButtonItem bbi = BarManagerHolder.AdvancedBarButtonItemCreate();
			bbi.ResourceID = aResourceID;
			// Each menu item is registered as an action, so its visibility can later be switched
			// by key through _actions.
			_actions.Add(new FormsFramework.Common.Actions.Action(aAction, new ActionItemBarItem(bbi)));
			_actions.Visible(aAction, aVisible);
			return bbi;
		}

		protected override void OnMouseMove(MouseEventArgs aEventArgs)
		{
			base.OnMouseMove(aEventArgs);
			// Hover tracking pauses while the popup is open, so CurrentItem stays on the
			// right-clicked item that onActionPerformed reports.
			if (_data != null && _hasNavigate && (_pm == null || !_pm.Visible))
			{
				_data.CurrentItem = itemAtGet(aEventArgs.Location);
				Invalidate();
			}
		}

		/// <summary>
		/// A left click toggles the item's selection; a right click on an item opens the menu.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs aEventArgs)
		{
			base.OnMouseUp(aEventArgs);
			int item = itemAtGet(aEventArgs.Location);
			// Clicks on empty space are ignored, and so are clicks in view mode unless highlight
			// view mode is also on. A non-negative item implies _data is set.
			if (item < 0 || _isViewMode && !_isHighlightViewMode)
				return;
			if (aEventArgs.Button == MouseButtons.Left)
			{
				if ((_data.ItemSelectionGet(item) & ItemSelectionState.Selected) != 0)
					_data.ItemUnselect(item);
				else
					_data.ItemSelect(item);
			}
			else if (aEventArgs.Button == MouseButtons.Right && BarManager != null)
			{
				// The menu is built on the first right click, with visibility taken from the Can*
				// flags at that moment.
				if (_pm == null)
				{
					_pm = new PopupMenu(BarManager);
					_pm.AddItem(menuItemGet(ACTION_DRILLTHROUGH, "OlapScatter_PopUpMenu_Drillthrough", _hasDrillthrough));
					_pm.AddItem(menuItemGet(ACTION_HIGHLIGHT, "OlapScatter_PopUpMenu_Highlight", _hasHighlight)).BeginGroup = true;
					_pm.AddItem(menuItemGet(ACTION_EXPORT_PNG, "OlapScatter_PopUpMenu_ExportToPNG", _hasExport)).BeginGroup = true;
					_pm.AddItem(menuItemGet(ACTION_PRINT, "OlapScatter_PopUpMenu_Print", _hasPrint));
				}
				_pm.ShowPopup(PointToScreen(aEventArgs.Location));
			}
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs aEventArgs)
		{
			base.OnPaint(aEventArgs);
			drawScatter(aEventArgs.Graphics, ClientRectangle);
		}

		public ScatterExportData ExportDataGet()
		{
			// The log flags read as false when there is no data, and only the format rules go
			// through Clone.
			return new ScatterExportData(_currentPage, _gradient, _itemMaxSize, _itemMinSize, _isActual, _data,
			                             _data != null && _data.XLogarithmicScale, _data != null && _data.YLogarithmicScale,
			                             _measuresFormatRules == null ? null : _measuresFormatRules.Clone());
		}

		public void ExportDataSet(ScatterExportData aExportData)
		{
			_gradient = aExportData.Gradient;
			_itemMaxSize = aExportData.ItemMaxSize;
			_itemMinSize = aExportData.ItemMinSize;
			_isActual = aExportData.IsActual;
			_measuresFormatRules = aExportData.MeasuresFormatRules;
			_data = aExportData.ScatterData;
			if (_data != null)
			{
				_data.XLogarithmicScale = aExportData.XLogarithmicScale;
				_data.YLogarithmicScale = aExportData.YLogarithmicScale;
			}
			// Restores the saved position, which repaints the chart and raises
			// EventPositionChanged.
			PositionPaint(aExportData.CurrentPage);
		}

		public void ExportToImage(string aFileName, ImageFormat aImageFormat)
		{
			using (Bitmap bitmap = new Bitmap(Width, Height))
			{
				using (Graphics graph = Graphics.FromImage(bitmap))
				{
					// The new bitmap starts transparent, so it is filled with BackColor to match
					// the screen.
					graph.Clear(BackColor);
					drawScatter(graph, new Rectangle(0, 0, Width, Height));
				}
				bitmap.Save(aFileName, aImageFormat);
			}
		}

		public void Play()
		{
			if (_data == null)
				return;
			// Playing from the last page or beyond restarts at page 0; otherwise Play resumes from
			// the current position.
			if (_currentPage >= _data.PagesCount - 1)
				_currentPage = 0;
			_timer.Start();
		}

		public void PositionPaint(float aPosition)
		{
			_currentPage = aPosition;
			Invalidate();
			if (Events[EVENT_POSITION_CHANGED] != null)
				((EventHandler) Events[EVENT_POSITION_CHANGED])(this, EventArgs.Empty);
		}

		public void Redraw()
		{
			Invalidate();
		}

		public void Stop()
		{
			_timer.Stop();
			// Clearing the mark means the next Play runs to the end. EventPlayStopped is raised
			// even if the timer was not running.
			_stopAt = -1;
			onPlayStopped();
		}

		/// <summary>
		/// Play stops when it reaches aPosition.
		/// </summary>
		public void StopAt(float aPosition)
		{
			_stopAt = aPosition;
		}

		public void VisualSettingsInit(GradientKindClass aGradient, int aItemMinSize, int aItemMaxSize, bool aRedraw)
		{
			_gradient = aGradient;
			_itemMinSize = aItemMinSize;
			_itemMaxSize = aItemMaxSize;
			if (aRedraw)
				Redraw();
		}

		public object ActionPerform(object aKey, object aState)
		{
			if (_actions.IsAllowed(aKey))
				onActionPerformed(aKey, aState);
			return null;
		}

		protected override void Dispose(bool aDisposing)
		{
			if (aDisposing)
				_timer.Dispose();
			base.Dispose(aDisposing);
		}

		#endregion Methods

		#region Properties

		public ActionCollection Actions { get { return _actions; } }

		public bool ReadOnly { get { return !Enabled; } }

		public bool CanDrillBy { get { return _hasDrillby; } set { _hasDrillby = value; } }

		/// <summary>
		/// The setter stores the flag and passes the same value to the action's visibility in one
		/// expression.
		/// </summary>
		public bool CanDrillthrough { get { return _hasDrillthrough; } set { _actions.Visible(ACTION_DRILLTHROUGH, _hasDrillthrough = value); } }

		public bool CanExport { get { return _hasExport; } set { _actions.Visible(ACTION_EXPORT_PNG, _hasExport = value); } }

		public bool CanFormatting { get { return _hasFormatting; } set { _hasFormatting = value; } }

		public bool CanHighlight { get { return _hasHighlight; } set { _actions.Visible(ACTION_HIGHLIGHT, _hasHighlight = value); } }

		public bool CanNavigate { get { return _hasNavigate; } set { _hasNavigate = value; } }

		public bool CanOlapActions { get { return _hasOlapActions; } set { _hasOlapActions = value; } }

		public bool CanPrint { get { return _hasPrint; } set { _actions.Visible(ACTION_PRINT, _hasPrint = value); } }

		public AdvancedHint ColorHint { get { return _colorHint; } set { _colorHint = value; } }

		public float CurrentPage { get { return _currentPage; } }

		/// <summary>
		/// New data starts at the first page.
		/// </summary>
		public OlapScatterFormsData Data
		{
			get { return _data; }
			set
			{
				// The selection handler moves from the old data to the new, so only the shown data
				// repaints the control. New data then restarts at page 0.
				if (_data != null)
					_data.EventSelectionChanged -= data_SelectionChanged;
				_data = value;
				if (_data != null)
					_data.EventSelectionChanged += data_SelectionChanged;
				PositionPaint(0);
			}
		}

		private void data_SelectionChanged(OlapScatterFormsData aSender, EventArgsSelectionChanged aEventArgs)
		{
			Invalidate();
		}

		public bool IsActual { get { return _isActual; } set { _isActual = value; Invalidate(); } }

		public bool IsHighlightViewMode { get { return _isHighlightViewMode; } set { _isHighlightViewMode = value; } }

		/// <summary>
		/// True while Play runs.
		/// </summary>
		public bool IsInAction { get { return _timer.Enabled; } }

		public bool IsViewMode { get { return _isViewMode; } set { _isViewMode = value; } }

		public FormatRulesClass MeasuresFormatRules { get { return _measuresFormatRules; } set { _measuresFormatRules = value; } }

		public PrintData PrintData { get { return _printData; } }

		public AdvancedHint SizeHint { get { return _sizeHint; } set { _sizeHint = value; } }

		/// <summary>
		/// Each timer tick moves Speed * PLAY_STEP pages (at least PLAY_STEP).
		/// </summary>
		public int Speed { get; set; }

		public bool XLogarithmicScale
		{
			// The flag is stored on the data only, so setting it when there is no data changes
			// nothing but a repaint.
			set
			{
				if (_data != null)
					_data.XLogarithmicScale = value;
				Invalidate();
			}
		}

		public bool YLogarithmicScale
		{
			set
			{
				if (_data != null)
					_data.YLogarithmicScale = value;
				Invalidate();
			}
		}

		#endregion Properties

		#region Events

		public event EventHandlerOlapScatterAction EventAction
		{
			add { Events.AddHandler(EVENT_ACTION, value); }
			remove { Events.RemoveHandler(EVENT_ACTION, value); }
		}

		public event EventHandlerActionsRequired EventActionsRequired
		{
			add { Events.AddHandler(EVENT_ACTIONS_REQUIRED, value); }
			remove { Events.RemoveHandler(EVENT_ACTIONS_REQUIRED, value); }
		}

		public event EventHandlerDrillByRequired EventDrillByRequired
		{
			add { Events.AddHandler(EVENT_DRILL_BY_REQUIRED, value); }
			remove { Events.RemoveHandler(EVENT_DRILL_BY_REQUIRED, value); }
		}

		public event EventHandlerLevelsRequired EventLevelsRequired
		{
			add { Events.AddHandler(EVENT_LEVELS_REQUIRED, value); }
			remove { Events.RemoveHandler(EVENT_LEVELS_REQUIRED, value); }
		}

		public event EventHandler EventPlayStopped
		{
			add { Events.AddHandler(EVENT_PLAY_STOPPED, value); }
			remove { Events.RemoveHandler(EVENT_PLAY_STOPPED, value); }
		}

		public event EventHandler EventPositionChanged
		{
			add { Events.AddHandler(EVENT_POSITION_CHANGED, value); }
			remove { Events.RemoveHandler(EVENT_POSITION_CHANGED, value); }
		}

		#endregion Events
	}
}
