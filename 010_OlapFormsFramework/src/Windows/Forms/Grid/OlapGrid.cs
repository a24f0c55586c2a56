/*
 * Draws a scrollable grid of equally sized OLAP data cells into an off-screen buffer, and handles
 * selection, resizing, hot-tracking, tooltips, key navigation, clipboard copy and a context menu.
 * Redraw passes the data and the scroll offsets to DataDraw. DataDraw paints the buffer and
 * records each visible cell's rectangle, coordinate and tooltip item in index-aligned lists, which
 * the mouse and key handlers search. OnPaint copies the buffer into a second one, adds the
 * selection and hot-track frames, and copies that to the window. Most work is left to the owning
 * panel through raised events, and DataDraw takes the selection lock before the cells lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using FormsFramework.Common.Actions;
using FormsFramework.Utils;
using FormsFramework.Windows.Forms;
using FrameworkBase.Utils;
using OlapFormsFramework.Common.EventArguments;
using OlapFormsFramework.Designers;
using OlapFormsFramework.Utils;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using OlapFramework.Data;
using OlapFramework.Olap.Metadata;
using Action=FormsFramework.Common.Actions.Action;
using Color=System.Drawing.Color;
using ToolTipItem=OlapFormsFramework.Common.ToolTipItem;

namespace OlapFormsFramework.Windows.Forms.Grid
{
	[Designer(typeof (OlapGridDesigner))]
	public partial class OlapGrid: OlapControlBase, IToolTipControlClient, IActionListener
	{
		#region ActionImage enum

		/// <summary>
		/// Enumerates index of icons in menu for performing actions with grid cell
		/// </summary>
		protected enum ActionImage
		{
			/// <summary>
			/// aiUnknown means no glyph: MenuItemGet sets an image only for the other values, which
			/// are indexes into the 16x16 FActionImages strip.
			/// </summary>
			aiUnknown = -1,
			aiDrillthrough = 0,
			aiHighlight = 1,
			aiFormat = 2,
			aiSaveNRP = 3,
			aiExportHTML = 4,
			aiExportRTF = 5,
			aiExportPDF = 6,
			aiPrint = 7,
			aiMemberSelector = 8,
			aiFilter = 9,
			aiSort = 10,
			aiExportODS = 11
		}

		#endregion

		#region MoveDirection enum

		/// <summary>
		/// Arrow-key directions for SelectionMove. NavigationKeyGet maps each one to the matching
		/// NavigationKey when the move has to be handed to the owner.
		/// </summary>
		private enum MoveDirection
		{
			mdUp = 0,
			mdDown = 1,
			mdLeft = 2,
			mdRight = 3
		}

		#endregion

		#region Constants and fields

		/// <summary>
		/// Resource ID of menu item with cell format action
		/// </summary>
		protected const string OlapGrid_PopUpMenu_Format = "OlapGrid_PopUpMenu_Format";

		/// <summary>
		/// Action ID of drill up/down action
		/// </summary>
		public const string ACTION_DRILL_BY = "DrillBy";

		/// <summary>
		/// Action ID of open drill up/down grid on new page action
		/// </summary>
		public const string ACTION_DRILL_BY_ON_NEW_PAGE = "DrillByOnNewPage";

		/// <summary>
		/// Action ID of drillthrough action
		/// </summary>
		public const string ACTION_DRILLTHROUGH = "Drillthrough";

		/// <summary>
		/// Action ID of format as highlight item action
		/// </summary>
		public const string ACTION_HIGHLIGHT = "Highlight";

		/// <summary>
		/// Action ID of create new highlight action
		/// </summary>
		public const string ACTION_HIGHLIGHT_ADD = "HighlightAdd";

		/// <summary>
		/// Action ID of format as quick highlight item action
		/// </summary>
		public const string ACTION_QUICK_HIGHLIGHT = "QuickHighlight";

		/// <summary>
		/// Action ID of remove highlight item action
		/// </summary>
		public const string ACTION_HIGHLIGHT_REMOVE = "HighlightRemove";

		/// <summary>
		/// Action ID of remove all highlight items action
		/// </summary>
		public const string ACTION_HIGHLIGHT_REMOVE_ALL = "HighlightRemoveAll";

		/// <summary>
		/// Action ID of format item action
		/// </summary>
		public const string ACTION_FORMAT = "Format";

		/// <summary>
		/// Action ID of export item as html action
		/// </summary>
		public const string ACTION_EXPORT_HTML = "ExportToHTML";

		/// <summary>
		/// Action ID of export item as ODS action
		/// </summary>
		public const string ACTION_EXPORT_ODS = "ExportToODS";

		/// <summary>
		/// Action ID of export item as Excel2007 action
		/// </summary>
		public const string ACTION_EXPORT_OPEN_XML_EXCEL = "ExportToOpenXmlExcel";

		/// <summary>
		/// Action ID of export item as pdf action
		/// </summary>
		public const string ACTION_EXPORT_PDF = "ExportToPDF";

		/// <summary>
		/// Action ID of export item as rtf action
		/// </summary>
		public const string ACTION_EXPORT_RTF = "ExportToRTF";

		/// <summary>
		/// Action ID of show item general information action
		/// </summary>
		public const string ACTION_OLAP_ACTION = "OlapAction";

		/// <summary>
		/// Action ID of print action
		/// </summary>
		public const string ACTION_PRINT = "Print";

		/// <summary>
		/// Left text offset inside a cell
		/// </summary>
		protected const int STRING_OFFSET_LEFT = 0;

		/// <summary>
		/// Right text offset inside a cell
		/// </summary>
		protected const int STRING_OFFSET_RIGHT = 0;

		/// <summary>
		/// Boundary used by KpiImageDraw. A value above it picks image 0, a value below its
		/// negative picks image 2, and anything between, both ends included, picks image 1; for
		/// example 0.5, 0 and -0.5 give 0, 1 and 2.
		/// </summary>
		private const decimal KPI_THRESHOLD = 0.3333333333333333333333333333m;

		#region Fileds

		/// <summary>
		/// The buf fields form the buffer DataDraw paints into, and the tmp fields form the buffer
		/// OnPaint composes the final frame in. On Windows each one is a GDI bitmap selected into a
		/// memory DC with a Graphics on that DC; elsewhere the handles stay zero and the Graphics
		/// draws on the Bitmap itself.
		/// </summary>
		private Graphics bufGraphics;
		private IntPtr bufHDC;
		private Bitmap bufImage;
		private IntPtr bufHBITMAP;
		private Graphics tmpGraphics;
		private IntPtr tmpHDC;
		private Bitmap tmpImage;
		private IntPtr tmpHBITMAP;
		/// <summary>
		/// ChangeCursor sets isReSize when the pointer is within 4 pixels of a drawn cell's right
		/// or bottom edge. A left press there sets resize, and only with both set does a drag move
		/// the sizing line. isReSizeVertical true means a row height is being changed, false a
		/// column width.
		/// </summary>
		private bool isReSize;
		private bool resize;
		private bool isReSizeVertical;
		private GridSelectionMode FGridSelectionMode;
		private bool isDrag;
		/// <summary>
		/// Last pointer position in drag mode. OnMouseMove reports the difference from it through
		/// EventDragInGrid and then stores the new position.
		/// </summary>
		private int mouse_X;
		private int mouse_Y;
		private bool FIsHotTrackMode;
		private ToolTipItem CurrentCaption;
		private Point CurrentPoint;
		private bool FIsCellsSelected;
		/// <summary>
		/// Data array of the last DataDraw. When a different array arrives, the selection is
		/// dropped and FMeasureHasEmptyCells is rebuilt.
		/// </summary>
		private OlapDataArray FData;
		private List<FormatRuleClass> FormatRules;
		private bool FIsCellsSelectionMode;
		/// <summary>
		/// Cell that a keyboard move targeted while it was not drawn. The next DataDraw that draws
		/// this cell selects it and sets this field back to null.
		/// </summary>
		private Pair<int, int> FMovedSelection;
		/// <summary>
		/// Pixel scroll offsets from the last Redraw. FSelectionRect is stored with them added, so
		/// it stays tied to the content while the view scrolls.
		/// </summary>
		private int ScrollH;
		private int ScrollV;
		private Rectangle FSelectionRect;
		/// <summary>
		/// The end and start are (row, column) pairs. The selected block is every cell between
		/// them, whichever way round they lie.
		/// </summary>
		private Pair<int, int> FSelectionEnd;
		/// <summary>
		/// True only between a left press on a cell and the release, while dragging extends the
		/// selection.
		/// </summary>
		private bool FIsSelecting;
		private Pair<int, int> FSelectionStart;

		/// <summary>
		/// Image strips shared by every grid and loaded once: the 16x16 action glyphs indexed by
		/// ActionImage, the 32x16 quick highlight swatches, and the arrow and sign sets that
		/// KpiImageDraw picks from.
		/// </summary>
		private static readonly DevExpress.Utils.Images FActionImages =
			AdvancedImageCollection.ImageCollectionGet(typeof (OlapGrid), new Size(16, 16)).Images;

		private static readonly DevExpress.Utils.Images QuickHighlightImages =
			AdvancedImageCollection.ImageCollectionGet(typeof (OlapGrid), "QuickHighlight.png", new Size(32, 16)).Images;

		private static readonly DevExpress.Utils.Images OlapGridArrowImages =
			AdvancedImageCollection.ImageCollectionGet(typeof (OlapGrid), "OlapGridArrows.png", new Size(16, 16)).Images;

		private static readonly DevExpress.Utils.Images OlapGridSignImages =
			AdvancedImageCollection.ImageCollectionGet(typeof (OlapGrid), "OlapGridSigns.png", new Size(16, 16)).Images;

		private readonly FormsFramework.Common.Actions.ActionCollection FActions;
		private OlapFramework.Common.ExportsAllowed FCanExport;

		private bool FIsHighlightViewMode;
		private bool FIsViewMode;
		private OlapPanel FOlapPanel;
		private PopupMenu FPopUpMenu;
		/// <summary>
		/// Item under the pointer at the last right-click, or null when no data cell was hit. Every
		/// action event raised from the menu passes it along.
		/// </summary>
		private ToolTipItem FViewingItem;
		private AdvancedBarButtonItem FNoActionsMenuItem;
		private AdvancedBarSubItem FActionsSubMenuItem;
		private AdvancedBarSubItem FDrillBySubMenuItem;
		private AdvancedBarSubItem FDrillByOnNewPageSubMenuItem;
		private AdvancedBarSubItem FHighlightSubMenuItem;
		private bool FIsGridEdited;
		/// <summary>
		/// Actions fetched when the actions submenu last opened, keyed by the item name that
		/// OlapActionClick reads back.
		/// </summary>
		private OlapActionCollectionBase FOlapActionsForPopup;
		private readonly LockHelper FSynchronizer;
		private int FHintDelay;
		/// <summary>
		/// The quick highlight buttons. They are created only when the menu is built with
		/// highlighting editable, so this can stay null.
		/// </summary>
		private IList<AdvancedBarButtonItem> FQuickHighlightItems;

		/// <summary>
		/// Keys into the control's Events list. Each raise method looks its handler up by key and
		/// does nothing when none is attached.
		/// </summary>
		private static readonly object EventOlapGridAction = new object();

		private static readonly object EventActionsRequiredKey = new object();

		private static readonly object EventCaptionsRequiredKey = new object();

		private static readonly object EventDragInGridKey = new object();

		private static readonly object EventDrillByRequiredKey = new object();

		private static readonly object EventNavigationKeyKey = new object();

		private static readonly object EventGridSelectionChanged = new object();

		private static readonly object EventSizingLineDrawKey = new object();

		/// <summary>
		/// Set when IsViewMode changes before a BarManager exists. The BarManager setter then
		/// applies the menu visibility rules once a manager arrives.
		/// </summary>
		private bool FIsPopUpModeEstablished;

		private readonly object FGraphicsSync = new object();
		/// <summary>
		/// DataDraw fills FShowedItemCells and FShowedItemCoordinates together, so index i of both
		/// lists describes the same visible cell. FShowedItems holds the matching tooltip items and
		/// is locked on itself, not on FCellsSync.
		/// </summary>
		private readonly ArrayList FShowedItemCells = new ArrayList();
		private readonly ArrayList FShowedItemCoordinates = new ArrayList();
		private readonly object FCellsSync = new object();
		private bool FIsResizingMode = true;
		private Rectangle RectReSize = Rectangle.Empty;
		private Rectangle FResizingArea = Rectangle.Empty;
		private readonly ArrayList FShowedItems = new ArrayList();
		private readonly Cursor FHandCursor = new Cursor(typeof (OlapGrid), "Hand.cur");
		private readonly Cursor FHandDragCursor = new Cursor(typeof (OlapGrid), "HandDrag.cur");
		private readonly object FSelectionSync = new object();
		/// <summary>
		/// Arguments of the last raised selection event. OnSelectionChanged does not raise again
		/// when the new arguments are equal to these.
		/// </summary>
		private EventArgsGridSelectionChanged FSelectionChanged = new EventArgsGridSelectionChanged();

		private bool FCanDrillBy = true;

		private bool FCanDrillthrough = true;

		private bool FCanFormatting = true;

		private bool FCanHighlight = true;

		private bool FCanOlapActions = true;

		private bool FCanPrint = true;

		private bool FCanWriteBack = true;

		private FormatSettings FDefaultFormat = new FormatSettings();

		private OlapGridProperties FGridProperties = new OlapGridProperties();

		private bool FIsActual = true;

		private float FScale = 1;

		private bool FShowHints = true;

		/// <summary>
		/// For each measure ID in FData, true when at least one cell of that measure is null.
		/// DataDraw passes this flag to the highlighting calculation.
		/// </summary>
		private readonly Dictionary<string, bool> FMeasureHasEmptyCells = new Dictionary<string, bool>();

		#endregion

		#endregion

		#region Constructors and destructor

		/// <summary>
		/// Turns on double-buffered user painting and registers with the default tooltip
		/// controller, so GetObjectInfo supplies the hints. It then builds the drawing buffers at
		/// the control's current size; OnSizeChanged rebuilds them later.
		/// </summary>
		public OlapGrid(OlapPanel aParent)
		{
			FOlapPanel = aParent;
			// Both DataDraw and SelectionMoveTo take FSelectionSync before FCellsSync, and this
			// constraint ties the two locks together in that order.
			FSynchronizer = new LockHelper(true);
			FSynchronizer.ConstraintAdd(FSelectionSync, FCellsSync);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);

			ToolTipController.DefaultController.AddClientControl(this);

			// The CreateGraphics call inside InitGraphics creates the window handle if none exists
			// yet.
			InitGraphics();

			FActions = new FormsFramework.Common.Actions.ActionCollection(this);
		}

		/// <summary>
		/// Runs under the graphics lock, so Redraw or OnPaint cannot use the buffers while they are
		/// freed. Managed parts are released only on explicit disposal, the GDI handles in either
		/// case, and base.Dispose runs even if a step throws.
		/// </summary>
		protected override void Dispose(bool aDisposing)
		{
			lock ( FGraphicsSync )
			{
				try
				{
					if ( aDisposing )
					{
						ToolTipController.DefaultController.RemoveClientControl(this);
						GridProperties.Dispose();
						FHandCursor.Dispose();
						FHandDragCursor.Dispose();
						if ( FPopUpMenu != null )
						{
							FPopUpMenu.Dispose();
						}
						if ( FActions != null )
						{
							( (IDisposable) FActions ).Dispose();
						}
						FOlapPanel = null;
					}
					// Passing aDisposing frees the bitmaps and Graphics objects only on explicit
					// disposal.
					DestroyGraphics(aDisposing);
				}
				finally
				{
					base.Dispose(aDisposing);
				}
			}
		}

		#endregion

		#region Other methods

		/// <summary>
		/// The clicked item's Tag was set when the drill-by submenu was built from DrillByRequired.
		/// It becomes the parameter of the drill-by action for the right-clicked item.
		/// </summary>
		private void DrillByActionClick(object aSender, ItemClickEventArgs aEventArgs)
		{
			EventOlapGridActionExecute(FViewingItem, ACTION_DRILL_BY,
			                           aEventArgs.Item.Tag);
		}

		/// <summary>
		/// The item Name is the action ID assigned in PopupMenu_PopupShow, so it keys into the
		/// actions fetched for this popup.
		/// </summary>
		private void OlapActionClick(object aSender, ItemClickEventArgs aEventArgs)
		{
			EventOlapGridActionExecute(FViewingItem,
			                           ACTION_OLAP_ACTION, this.FOlapActionsForPopup[aEventArgs.Item.Name]);
		}

		/// <summary>
		/// Restores the placeholder for the next opening. PopupMenu_PopupShow hides it again if
		/// real actions are found.
		/// </summary>
		private void PopupMenu_PopupCloseUp(object aSender, EventArgs aEventArgs)
		{
			NoActionsMenuItem.Visibility = BarItemVisibility.Always;
		}

		/// <summary>
		/// Rebuilds the OLAP actions submenu each time it opens. All links except the placeholder
		/// are removed, and a coordinate is built for a right-clicked data cell that is not a
		/// total. The owner is then asked for the cell actions at that coordinate, and one button
		/// is added per action. The placeholder shows only when nothing was added.
		/// </summary>
		private void PopupMenu_PopupShow(object aSender, EventArgs aEventArgs)
		{
			for ( int i = ActionsSubMenuItem.ItemLinks.Count - 1; i >= 0; i-- )
			{
				BarItemLink item = ActionsSubMenuItem.ItemLinks[i];
				if ( !item.Item.Equals(NoActionsMenuItem) )
				{
					ActionsSubMenuItem.RemoveLink(item);
				}
			}

			bool isAnyReference = false;
			if ( ( FViewingItem != null ) && ( FViewingItem.ItemData != null ) && ( !FViewingItem.ItemData.IsTotal ) )
			{
				List<string> names = new List<string>();
				List<string> fullNames = new List<string>();

				// Seeding the hierarchy list with [Measures] keeps nodes of that hierarchy out of
				// the walk below; the measure ID is added separately at the end.
				fullNames.Insert(0, "[Measures]");

				// Each visible tree is walked from the cell's node up to, but not including, the
				// root. Only regular nodes are taken, and only the deepest node of each hierarchy.
				// Inserting at the front puts ancestors first, and the top tree, walked second,
				// ends up ahead of the left one. With left node A under B, in different
				// hierarchies, top node C and measure M, the coordinate is M,C,B,A.
				foreach ( OlapDataTree tree in new OlapDataTree[] {FViewingItem.ItemTreeLeft, FViewingItem.ItemTreeTop} )
				{
					if ( tree.Visible )
					{
						OlapDataTree t = tree;
						while ( ( t != null ) && ( t.Parent != null ) )
						{
							if ( t.IsRegularNode && ( !fullNames.Contains(t.NameHierchy) ) )
							{
								names.Insert(0, t.Name);
								fullNames.Insert(0, t.NameHierchy);
							}
							t = t.Parent;
						}
					}
				}

				names.Insert(0, FViewingItem.ItemData.MeasureID);
				string coordinate = String.Join(",", names.ToArray());

				// The owner is queried only when the action is allowed; otherwise the submenu
				// keeps just the placeholder.
				if ( Actions.IsAllowed(ACTION_OLAP_ACTION) )
				{
					this.FOlapActionsForPopup =
						this.OlapActionsRequired(OlapActionType.oatAll, OlapCoordinateType.octCell, coordinate);
					if ( ( this.FOlapActionsForPopup != null ) && ( this.FOlapActionsForPopup.Count > 0 ) )
					{
						isAnyReference = true;

						foreach ( OlapActionObjectBase item in this.FOlapActionsForPopup.Values )
						{
							AdvancedBarButtonItem popupItem = BarManagerHolder.AdvancedBarButtonItemCreate();
							popupItem.Caption = item.Caption;
							popupItem.Name = item.ID;
							popupItem.ItemClick += OlapActionClick;

							ActionsSubMenuItem.AddItem(popupItem);
						}
					}
				}
			}

			NoActionsMenuItem.Visibility = ( isAnyReference ? BarItemVisibility.Never : BarItemVisibility.Always );
		}

		/// <summary>
		/// Picks the cursor for a pointer position. As a side effect it sets isReSize,
		/// isReSizeVertical and FResizingArea, which the press and release handlers read. Drag mode
		/// always shows a hand. Otherwise the first drawn cell whose right edge lies within 4
		/// pixels and whose rows span the point starts a column resize; failing that, a bottom edge
		/// within 4 pixels starts a row resize. A pointer at x=103 beside a cell ending at x=100
		/// counts.
		/// </summary>
		private void ChangeCursor(int aX, int aY)
		{
			isReSize = false;
			if ( GridSelectionMode == GridSelectionMode.gsmDrag )
			{
				Cursor = ( isDrag ? FHandDragCursor : FHandCursor );
				return;
			}
			if ( FIsResizingMode )
			{
				lock ( FCellsSync )
				{
					foreach ( Rectangle PreviosArea in FShowedItemCells )
					{
						if ( ( aY >= PreviosArea.Top ) && ( aY <= PreviosArea.Bottom ) && ( Math.Abs(PreviosArea.Right - aX) <= 4 ) )
						{
							isReSize = true;
							isReSizeVertical = false;
							FResizingArea = PreviosArea;
							Cursor = Cursors.VSplit;
							break;
						}
						if ( ( aX >= PreviosArea.Left ) && ( aX <= PreviosArea.Right ) && ( Math.Abs(PreviosArea.Bottom - aY) <= 4 ) )
						{
							isReSize = true;
							isReSizeVertical = true;
							FResizingArea = PreviosArea;
							Cursor = Cursors.HSplit;
							break;
						}
					}
				}
			}
			if ( !isReSize )
			{
				Cursor = Cursors.Arrow;
			}
		}

		/// <summary>
		/// Raises EventAction with the item, the action ID and the parameter; nothing happens
		/// without a handler.
		/// </summary>
		private void EventOlapGridActionExecute(ToolTipItem aItem, object aAction, object aParameter)
		{
			if ( Events[EventOlapGridAction] != null )
			{
				( (EventHandlerOlapGridAction) ( Events[EventOlapGridAction] ) ).Invoke(aItem, aAction, aParameter);
			}
		}

		/// <summary>
		/// Asks the owner for the OLAP actions valid at a coordinate. Returns null when nobody
		/// handles EventActionsRequired; otherwise it returns whatever the handler put into the
		/// arguments, which may itself be null.
		/// </summary>
		private OlapActionCollectionBase OlapActionsRequired(OlapActionType actionType, OlapCoordinateType coordinateType,
		                                                     string coordinate)
		{
			if ( Events[EventActionsRequiredKey] != null )
			{
				EventArgsActionsRequired result = new EventArgsActionsRequired(actionType, coordinateType, coordinate);
				( (EventHandlerActionsRequired) ( Events[EventActionsRequiredKey] ) ).Invoke(this, result);
				return result.Actions;
			}
			return null;
		}

		/// <summary>
		/// Asks the owner for the drill-by list used to fill both drill-by submenus, or returns
		/// null when no handler is attached.
		/// </summary>
		private List<Pair<string, List<Pair<string, object>>>> DrillByRequired()
		{
			if ( Events[EventDrillByRequiredKey] != null )
			{
				var result = new EventArgsDrillByRequired();
				( (EventHandlerDrillByRequired) ( Events[EventDrillByRequiredKey] ) ).Invoke(this, result);
				return result.DrillByList;
			}
			return null;
		}

		private void EventNavigationKeyExecute(NavigationKey aKey)
		{
			if ( Events[EventNavigationKeyKey] != null )
			{
				( (EventHandlerNavigationKey) ( Events[EventNavigationKeyKey] ) ).Invoke(this, aKey);
			}
		}

		private void EventSizingLineDrawExecute(bool aVertical, int aCoord)
		{
			if ( Events[EventSizingLineDrawKey] != null )
			{
				( (EventHandlerSizingLineDraw) ( Events[EventSizingLineDrawKey] ) ).Invoke(this, aVertical, aCoord);
			}
		}

		/// <summary>
		/// Hit-tests client coordinates against the last drawing. The index of the first rectangle
		/// that contains the point picks the (row, column) pair at the same index in the coordinate
		/// list. If that list is shorter, the result is null. RelativeArea is null whenever no cell
		/// is found.
		/// </summary>
		private Rectangle? CellByMapCoordinates(int aX, int aY, out Pair<int, int> RelativeArea)
		{
			Rectangle? result = null;

			lock ( FCellsSync )
			{
				int i = 0;
				RelativeArea = null;
				foreach ( Rectangle area in FShowedItemCells )
				{
					if ( area.Contains(aX, aY) )
					{
						if ( FShowedItemCoordinates.Count <= i )
						{
							break;
						}
						result = area;
						RelativeArea = ( (Pair<int, int>) ( FShowedItemCoordinates[i] ) );
						break;
					}
					i++;
				}
			}
			return result;
		}

		/// <summary>
		/// Reverse lookup: returns the drawn rectangle of a (row, column) pair, or null when that
		/// cell was not visible in the last drawing. Callers take null to mean the view must scroll
		/// first.
		/// </summary>
		private Rectangle? CellByCoordinates(Pair<int, int> aCoordinate)
		{
			Rectangle? result = null;

			lock ( FCellsSync )
			{
				for ( int i = 0; i < FShowedItemCoordinates.Count; i++ )
				{
					if ( ( FShowedItemCoordinates[i].Equals(aCoordinate) ) && ( FShowedItemCells.Count > i ) )
					{
						result = ( (Rectangle) ( FShowedItemCells[i] ) );
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Frees the drawing buffers under the graphics lock. The GDI handles exist only on the
		/// Windows path, so a zero bufHDC ends the method after the managed objects.
		/// </summary>
		private void DestroyGraphics(bool canDestroyBitmaps)
		{
			lock ( FGraphicsSync )
			{
				if ( canDestroyBitmaps )
				{
					this.bufImage.Dispose();
					this.bufGraphics.Dispose();
					this.tmpImage.Dispose();
					this.tmpGraphics.Dispose();
				}
				if ( this.bufHDC == IntPtr.Zero )
					return;
				Win32Utils.DeleteObject(this.bufHBITMAP);
				Win32Utils.DeleteDC(this.bufHDC);
				Win32Utils.DeleteObject(this.tmpHBITMAP);
				Win32Utils.DeleteDC(this.tmpHDC);
			}
		}

		/// <summary>
		/// On mouse moves, recomputes the hot-tracked data cell only once the pointer has left the
		/// current one's rectangle, and stores the point for the overload below.
		/// </summary>
		private void DestroyOldTooltip(int X, int Y)
		{
			if ( CurrentCaption == null || !( CurrentCaption.Rectangle.Contains(X, Y) ) )
			{
				CurrentPoint.X = X;
				CurrentPoint.Y = Y;
				DestroyOldTooltip(true);
			}
		}

		/// <summary>
		/// Finds the data item under CurrentPoint again and invalidates only if it changed and
		/// CallInvalidate is set. DrawTooltip passes false so that painting does not request
		/// another paint. With false and no current item, no search is made.
		/// </summary>
		private void DestroyOldTooltip(bool CallInvalidate)
		{
			if ( !CallInvalidate && ( CurrentCaption == null ) )
			{
				return;
			}
			ToolTipItem CurCaption = CurrentCaption;
			CurrentCaption = this.FindCaption(CurrentPoint.X, CurrentPoint.Y, true);
			if ( CurCaption != CurrentCaption )
			{
				if ( CallInvalidate )
				{
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Drops the hot-track rectangle and requests a repaint only if one was shown.
		/// </summary>
		private void DestroyTooltip()
		{
			if ( CurrentCaption != null )
			{
				CurrentCaption = null;
				Invalidate();
			}
		}

		/// <summary>
		/// Outlines the hot-tracked cell in the hot-track color, only in hot-track mode. It runs
		/// inside SelectionDraw while OnPaint composes the frame, after the current item has been
		/// refreshed without invalidating.
		/// </summary>
		private void DrawTooltip(Graphics g)
		{
			if ( !( FIsHotTrackMode ) )
			{
				return;
			}
			DestroyOldTooltip(false);

			if ( CurrentCaption != null )
			{
				using ( Pen pen = new Pen(DevExpress.LookAndFeel.LookAndFeelHelper.GetSystemColor(null, GridProperties.ColorHotTrack)) )
				{
					g.DrawRectangle(pen, (int) CurrentCaption.Rectangle.Left, (int) CurrentCaption.Rectangle.Top, (int) CurrentCaption.Rectangle.Width,
					                (int) CurrentCaption.Rectangle.Height);
				}
			}
		}

		/// <summary>
		/// Creates both buffers at the current size and sets the shared DPI scale to the larger
		/// screen DPI divided by 96, so 144 DPI gives 1.5. On Windows each buffer is an 8-bit
		/// bitmap turned into a GDI bitmap and selected into a memory DC compatible with the
		/// screen. Drawing then goes through a Graphics on that DC, and the screen DC is released
		/// before returning.
		/// </summary>
		private void InitGraphics()
		{
			int nWidth = Width;

			bufImage = new Bitmap(nWidth, Height, PixelFormat.Format8bppIndexed);
			using ( Graphics graphics = CreateGraphics() )
			{
				OlapGridProperties.DPIScale = ( Math.Max(graphics.DpiX, graphics.DpiY) / 96 );
				if ( Environment.OSVersion.Platform == PlatformID.Unix )
				{
					// Mono has no gdi32 memory DCs: both buffers are bitmaps drawn through managed
					// Graphics, and the DC handles stay zero.
					bufImage.Dispose();
					bufImage = new Bitmap(nWidth, Height);
					bufGraphics = Graphics.FromImage(bufImage);
					bufGraphics.Clear(BackColor);
					tmpImage = new Bitmap(Width, Height);
					tmpGraphics = Graphics.FromImage(tmpImage);
					return;
				}
				// Both memory DCs are made compatible with the screen DC borrowed here, which is
				// released only after both are set up.
				IntPtr hdc = graphics.GetHdc();
				bufHDC = Win32Utils.CreateCompatibleDC(hdc);
				bufHBITMAP = bufImage.GetHbitmap();
				Win32Utils.SelectObject(bufHDC, bufHBITMAP);
				bufGraphics = Graphics.FromHdc(bufHDC);
				bufGraphics.Clear(BackColor);

				tmpImage = new Bitmap(this.Width, this.Height, PixelFormat.Format8bppIndexed);
				tmpHDC = Win32Utils.CreateCompatibleDC(hdc);
				tmpHBITMAP = tmpImage.GetHbitmap();
				Win32Utils.SelectObject(this.tmpHDC, tmpHBITMAP);
				this.tmpGraphics = Graphics.FromHdc(tmpHDC);
				graphics.ReleaseHdc(hdc);
			}
		}

		/// <summary>
		/// Moves the sizing line to follow the pointer: the old line is erased first, then a new
		/// one is placed at y for a row or at x for a column and drawn. Later code reads only the
		/// Top or Left of RectReSize.
		/// </summary>
		private void ItemResizeLineSet(int x, int y)
		{
			ItemResizeHide();
			if ( !( isReSize ) )
			{
				return;
			}
			if ( isReSizeVertical )
			{
				RectReSize = new Rectangle(0, y, Width, y);
			}
			else
			{
				RectReSize = new Rectangle(x, 0, x, Height);
			}
			ItemResizeShow();
		}

		/// <summary>
		/// Erases the current sizing line by drawing it a second time, since the drawing inverts
		/// pixels and a second inversion restores them. It then records that no line is shown.
		/// </summary>
		private void ItemResizeHide()
		{
			if ( !( RectReSize != Rectangle.Empty ) )
			{
				return;
			}
			ItemResizeShow();
			RectReSize = Rectangle.Empty;
		}

		/// <summary>
		/// Draws the sizing line at RectReSize after keeping it at least a minimum distance from
		/// the start of the cell being resized. The line goes to this grid, to the owner through
		/// EventSizingLineDraw, or to both, depending on whether this grid is a horizontal or
		/// vertical OlapGridTree.
		/// </summary>
		private void ItemResizeShow()
		{
			OlapGridTree tree = this as OlapGridTree;
			bool isHorizontalTree = ( tree != null ) && tree.Horizontal;
			bool isVerticalTree = ( tree != null ) && !tree.Horizontal;
			int Delta;
			if ( isReSizeVertical )
			{
				int bottom = (int) ( FResizingArea.Bottom / Scale );
				if ( isVerticalTree )
				{
					// A vertical tree cell can span several row units, so the minimum grows with
					// that count. A 60-pixel cell of 20-pixel rows with minimum 10 at scale 1
					// gives 10 * 3 = 30.
					Delta = (int) ( OlapGridProperties.MinimumHeight * ( FResizingArea.Height / (int) ( RowSizeGet(bottom) * Scale ) ) * Scale );
				}
				else
				{
					// Otherwise Delta is the cell height in unscaled units, minus the row size,
					// plus the minimum, scaled back. For a cell exactly one row tall this is the
					// minimum, for example 10 at scale 1.
					Delta = (int) ( ( (int) ( FResizingArea.Height / Scale ) - RowSizeGet(bottom) + OlapGridProperties.MinimumHeight ) * Scale );
				}
				// A line closer than Delta to the cell's top is pushed to top plus Delta, so with
				// top 40 and Delta 10 a line at 45 moves to 50.
				if ( ( FResizingArea.Top ) > ( RectReSize.Top - Delta ) )
				{
					RectReSize = new Rectangle(0, ( FResizingArea.Top + Delta ), RectReSize.Width, ( FResizingArea.Top + Delta ));
				}
				if ( isVerticalTree )
				{
					SizingLineDraw(this, isReSizeVertical, RectReSize.Top);
					EventSizingLineDrawExecute(isReSizeVertical, RectReSize.Top);
					return;
				}
				// A horizontal tree draws the line here while it lies inside this control.
				// Otherwise it hands the owner the coordinate minus this control's height.
				if ( isHorizontalTree )
				{
					if ( RectReSize.Top < Height )
					{
						SizingLineDraw(this, isReSizeVertical, RectReSize.Top);
						return;
					}
					EventSizingLineDrawExecute(isReSizeVertical, RectReSize.Top - Height);
					return;
				}
				SizingLineDraw(this, isReSizeVertical, RectReSize.Top);
				return;
			}

			int right = (int) ( FResizingArea.Right / Scale );
			if ( isHorizontalTree )
			{
				Delta = (int) ( OlapGridProperties.MinimumWidth * ( FResizingArea.Width / (int) ( ColSizeGet(right) * Scale ) ) * Scale );
			}
			else
			{
				Delta = (int) ( ( (int) ( FResizingArea.Width / Scale ) - ColSizeGet(right) + OlapGridProperties.MinimumWidth ) * Scale );
			}
			if ( ( FResizingArea.Left ) > ( RectReSize.Left - Delta ) )
			{
				RectReSize = new Rectangle(( FResizingArea.Left + Delta ), 0, ( FResizingArea.Left + Delta ), RectReSize.Height);
			}
			// For columns the roles swap: a vertical tree draws here while the line is inside its
			// width, and otherwise passes the owner the coordinate minus its width.
			if ( isVerticalTree )
			{
				if ( RectReSize.Left < Width )
				{
					SizingLineDraw(this, isReSizeVertical, RectReSize.Left);
					return;
				}
				EventSizingLineDrawExecute(isReSizeVertical, RectReSize.Left - Width);
				return;
			}
			if ( isHorizontalTree )
			{
				SizingLineDraw(this, isReSizeVertical, RectReSize.Left);
				EventSizingLineDrawExecute(isReSizeVertical, RectReSize.Left);
				return;
			}
			SizingLineDraw(this, isReSizeVertical, RectReSize.Left);
		}

		/// <summary>
		/// Draws a one-pixel line across the buffer at aCoord, horizontal when aVertical is true,
		/// in the NOT raster mode. Drawing the same line twice therefore leaves the buffer as it
		/// was, which ItemResizeHide relies on. The previous raster mode and pen are restored and
		/// the pen freed before the repaint is requested.
		/// </summary>
		private void SizingLineDraw(object aSender, bool aVertical, int aCoord)
		{
			const int R2_NOT = 6;
			const int PS_SOLID = 0;
			if ( bufHDC == IntPtr.Zero )
			{
				// Mono has no gdi32 raster operations: the pixels under the line are inverted one by
				// one, so a second call restores them as R2_NOT does.
				for ( int i = 0; i < ( aVertical ? bufImage.Width : bufImage.Height ); i++ )
				{
					int x = aVertical ? i : aCoord, y = aVertical ? aCoord : i;
					if ( x < 0 || y < 0 || x >= bufImage.Width || y >= bufImage.Height )
						continue;
					Color color = bufImage.GetPixel(x, y);
					bufImage.SetPixel(x, y, Color.FromArgb(255 - color.R, 255 - color.G, 255 - color.B));
				}
				Invalidate();
				return;
			}
			int oldRop = Win32Utils.SetROP2(bufHDC, R2_NOT);
			IntPtr pen = Win32Utils.IntCreatePen(PS_SOLID, 1, ColorTranslator.ToWin32(Color.Black));
			IntPtr oldPen = Win32Utils.SelectObject(bufHDC, pen);
			if ( aVertical )
			{
				Win32Utils.MoveToEx(bufHDC, ClientRectangle.Left, aCoord, null);
				Win32Utils.LineTo(bufHDC, ClientRectangle.Right, aCoord);
			}
			else
			{
				Win32Utils.MoveToEx(bufHDC, aCoord, ClientRectangle.Top, null);
				Win32Utils.LineTo(bufHDC, aCoord, ClientRectangle.Bottom);
			}
			Win32Utils.SelectObject(bufHDC, oldPen);
			Win32Utils.DeleteObject(pen);
			Win32Utils.SetROP2(bufHDC, oldRop);
			Invalidate();
		}

		/// <summary>
		/// mdRight is covered by the default branch.
		/// </summary>
		private static NavigationKey NavigationKeyGet(MoveDirection aDirection)
		{
			switch ( aDirection )
			{
				case MoveDirection.mdLeft:
					return NavigationKey.nkLeft;
				case MoveDirection.mdDown:
					return NavigationKey.nkDown;
				case MoveDirection.mdUp:
					return NavigationKey.nkUp;
				default:
					return NavigationKey.nkRight;
			}
		}

		/// <summary>
		/// Moves a one-cell selection a step from its moving end. A target outside the data just
		/// passes the key to the owner. A drawn target is selected at once; the owner also gets the
		/// key, to scroll, when the cell sticks out on the side of the move and the view is at
		/// least twice the cell's size. An undrawn target waits in FMovedSelection for the DataDraw
		/// that follows the owner's scroll.
		/// </summary>
		private void SelectionMove(MoveDirection aDirection)
		{
			if ( !FIsCellsSelected )
			{
				return;
			}
			// Only one delta is non-zero: from (2,5), mdUp targets (1,5) and mdRight targets
			// (2,6).
			int rowDelta = ( aDirection == MoveDirection.mdUp ) ? -1 : ( ( aDirection == MoveDirection.mdDown ) ? 1 : 0 );
			int colDelta = ( aDirection == MoveDirection.mdLeft ) ? -1 : ( ( aDirection == MoveDirection.mdRight ) ? 1 : 0 );
			Pair<int, int> aCell = new Pair<int, int>(FSelectionEnd.First + rowDelta, FSelectionEnd.Second + colDelta);
			if ( aCell.First < 0 || aCell.First >= FData.RowsCount || aCell.Second < 0 || aCell.Second >= FData.ColumnsCount )
			{
				EventNavigationKeyExecute(NavigationKeyGet(aDirection));
				return;
			}
			Rectangle? R = CellByCoordinates(aCell);
			if ( R.HasValue )
			{
				SelectionSet(aCell, R.Value);
				Rectangle cr = R.Value;
				bool isHorizontalScroll = ( ( aDirection == MoveDirection.mdLeft && cr.Left < 0 ) ||
				                            ( aDirection == MoveDirection.mdRight && cr.Right >= Width ) ) &&
				                          ( Width >= 2 * cr.Width );
				bool isVerticalScroll = ( ( aDirection == MoveDirection.mdUp && cr.Top < 0 ) ||
				                          ( aDirection == MoveDirection.mdDown && cr.Bottom >= Height ) ) &&
				                        ( Height >= 2 * cr.Height );
				if ( isHorizontalScroll || isVerticalScroll )
				{
					EventNavigationKeyExecute(NavigationKeyGet(aDirection));
				}
				Invalidate();
				return;
			}
			lock ( FSelectionSync )
			{
				FMovedSelection = aCell;
			}
			EventNavigationKeyExecute(NavigationKeyGet(aDirection));
		}

		/// <summary>
		/// Summarizes the selected block and raises EventSelectionChanged. The count includes every
		/// cell, empty or not, while the minimum, the maximum and the fourth value, a running
		/// total, use only numeric cells. With no numeric cell the minimum and maximum are reported
		/// as 0, and with no selection all four values are 0. Nothing is raised without a handler
		/// or when the arguments equal the last raised ones.
		/// </summary>
		private void OnSelectionChanged()
		{
			int cnt = 0;

			decimal minValue = decimal.MaxValue;
			decimal maxValue = decimal.MinValue;
			decimal avgValue = 0;

			if ( this.FIsCellsSelected )
			{
				// Start and end can lie in any order, so the block is normalized: start (3,4) and
				// end (1,2) cover rows 1 to 3 and columns 2 to 4, nine cells.
				int RowFrom = Math.Min(this.FSelectionStart.First, this.FSelectionEnd.First);
				int RowTo = Math.Max(this.FSelectionStart.First, this.FSelectionEnd.First);
				int ColFrom = Math.Min(this.FSelectionStart.Second, this.FSelectionEnd.Second);
				int ColTo = Math.Max(this.FSelectionStart.Second, this.FSelectionEnd.Second);

				for ( int i = RowFrom; i <= RowTo; i++ )
				{
					for ( int j = ColFrom; j <= ColTo; j++ )
					{
						OlapDataItem item = FData[i, j];
						cnt++;
						if ( item != null )
						{
							if ( ( item.State == OlapDataItemState.odisNumber ) )
							{
								decimal value = (decimal) item.Value;
								if ( value < minValue )
								{
									minValue = value;
								}
								if ( value > maxValue )
								{
									maxValue = value;
								}
								avgValue += value;
							}
						}
					}
				}
			}
			if ( minValue == decimal.MaxValue )
			{
				minValue = 0;
			}
			if ( maxValue == decimal.MinValue )
			{
				maxValue = 0;
			}

			EventArgsGridSelectionChanged lastEvent = new EventArgsGridSelectionChanged(cnt, (double) minValue, (double) maxValue, (double) avgValue);
			if ( ( Events[EventGridSelectionChanged] != null ) && ( !( lastEvent.Equals(FSelectionChanged) ) ) )
			{
				( (EventHandlerGridSelectionChanged) ( Events[EventGridSelectionChanged] ) ).Invoke(FSelectionChanged = lastEvent);
			}
		}

		/// <summary>
		/// Makes aCell the whole selection. aArea arrives in client coordinates and is shifted by
		/// the scroll offsets, matching how the mouse handlers store FSelectionRect. The flag that
		/// marks a selection as present is left to the caller.
		/// </summary>
		private void SelectionSet(Pair<int, int> aCell, Rectangle aArea)
		{
			FSelectionEnd = new Pair<int, int>(aCell.First, aCell.Second);
			FSelectionStart = new Pair<int, int>(aCell.First, aCell.Second);
			FSelectionRect = aArea;
			FSelectionRect.Offset(ScrollH, ScrollV);
			OnSelectionChanged();
		}

		/// <summary>
		/// Serves the Home, End, Page and Ctrl keys, and acts only in select mode with an existing
		/// selection. FMovedSelection is set first. If the target is drawn it is selected and
		/// cleared at once; otherwise it waits for DataDraw, which runs after the owner handles the
		/// navigation key raised next.
		/// </summary>
		private void SelectionMoveTo(int aRow, int aCol)
		{
			if ( GridSelectionMode != GridSelectionMode.gsmSelect )
			{
				return;
			}
			if ( !FIsCellsSelected )
			{
				return;
			}
			bool isInvalidateRequired = false;
			lock ( FSelectionSync )
			{
				FMovedSelection = new Pair<int, int>(aRow, aCol);
				Rectangle? R = CellByCoordinates(FMovedSelection);
				if ( R.HasValue )
				{
					SelectionSet(FMovedSelection, R.Value);
					FMovedSelection = null;
					isInvalidateRequired = true;
				}
			}
			if ( isInvalidateRequired )
			{
				Invalidate();
			}
		}

		/// <summary>
		/// Draws one of three images centered in the cell, picked by comparing the value with
		/// KPI_THRESHOLD. Offset and size scale with aScale: at 1.0 a 16-pixel image starts 7
		/// pixels left of and above the center, so in a 50 by 20 cell at (0,0) it is placed at
		/// (18,3).
		/// </summary>
		private static void KpiImageDraw(Graphics aGraphics, DevExpress.Utils.Images aImages, OlapDataItem aItem, Rectangle aCell, float aScale)
		{
			decimal value = (decimal) aItem.Value;
			int imageIndex = ( value >= -KPI_THRESHOLD ) ? ( ( value > KPI_THRESHOLD ) ? 0 : 1 ) : 2;
			int offset = (int) Math.Round(aScale * 7f);
			int size = (int) Math.Round(aScale * 16f);
			aGraphics.DrawImage(aImages[imageIndex],
			                    new Rectangle(aCell.Left + ( aCell.Width >> 1 ) - offset, aCell.Top + ( aCell.Height >> 1 ) - offset, size, size));
		}

		/// <summary>
		/// Paints the visible part of aData. aArea's Left and Top are the scroll offsets in pixels
		/// and its size is the view size. Because every cell has the same scaled size, the first
		/// row and column come from a division. Each cell gets a background from highlight and
		/// format rules, then a KPI image or text, then a grid frame. A null aGraphics updates only
		/// the data bookkeeping and the format rules.
		/// </summary>
		internal void DataDraw(Graphics aGraphics, OlapDataArray aData, Rectangle aArea, List<HighlightRuleClass> aHighlightRules,
		                       List<FormatRuleClass> aFormatRules, Hashtable aHighlightValues, float aScale, bool aIsExport)
		{
			// Runs only for a different array: the selection is dropped and the per-measure
			// empty-cell flags are rebuilt. Null cells take their measure from MeasureIDGet.
			if ( !ReferenceEquals(FData, aData) )
			{
				SelectionClear();
				FData = aData;
				FMeasureHasEmptyCells.Clear();
				for ( int row = 0; row < aData.RowsCount; row++ )
				{
					for ( int col = 0; col < aData.ColumnsCount; col++ )
					{
						OlapDataItem item = aData[row, col];
						string measureID = ( item != null ) ? item.MeasureID : aData.MeasureIDGet(row, col);
						if ( !string.IsNullOrEmpty(measureID) )
						{
							if ( !FMeasureHasEmptyCells.ContainsKey(measureID) )
							{
								FMeasureHasEmptyCells.Add(measureID, item == null);
							}
							else if ( item == null )
							{
								FMeasureHasEmptyCells[measureID] = true;
							}
						}
					}
				}
			}

			CurrentCaption = null;
			FormatRules = aFormatRules;
			if ( aGraphics == null )
			{
				return;
			}
			DefaultFormatingSet(aFormatRules, aScale);
			if ( !aIsExport )
			{
				aGraphics.Clear(BackColor);
			}
			Color gridColor = DevExpress.LookAndFeel.LookAndFeelHelper.GetSystemColor(null, GridProperties.ColorGrid);
			float rowHeight = GridProperties.RowSizes[0].Collapsed * aScale;
			float colWidth = GridProperties.ColSizes[0].Collapsed * aScale;
			// With 20-pixel rows and a scroll of 45, the first row is 2 and drawing starts at y =
			// 40 - 45 = -5, so that row shows partly.
			int firstRow = Math.Max(0, (int) ( aArea.Top / rowHeight ));
			int firstCol = Math.Max(0, (int) ( aArea.Left / colWidth ));

			lock ( FSelectionSync )
			{
				lock ( FCellsSync )
				{
					// On screen the three drawn-cell lists are emptied before the loop, so hit
					// tests match only this drawing; an export leaves them untouched.
					if ( !aIsExport )
					{
						ToolTipsClear();
						ItemCellsClear();
						FShowedItemCoordinates.Clear();
					}
					bool isHighlighting = ( aHighlightRules != null ) && ( aHighlightRules.Count > 0 );
					using ( Pen gridPen = new Pen(gridColor) )
					{
						float top = firstRow * rowHeight - aArea.Top;
						for ( int row = firstRow; ( top < aArea.Height ) && ( row < aData.RowsCount ); row++ )
						{
							float left = firstCol * colWidth - aArea.Left;
							for ( int col = firstCol; ( left < aArea.Width ) && ( col < aData.ColumnsCount ); col++ )
							{
								// Edges are rounded from the running float position and the width
								// is taken as a difference, so neighbouring cells share an edge
								// with no gap. At a width of 20.5 the second cell starts at 20 and
								// is 21 wide.
								Rectangle cell = new Rectangle((int) left, (int) top, (int) ( left + colWidth ) - (int) left,
								                               (int) ( top + rowHeight ) - (int) top);
								OlapDataItem item = aData[row, col];
								OlapDataTree treeLeft = aData.TreeLeftGet(row);
								OlapDataTree treeTop = aData.TreeTopGet(col);
								// A cell counts as a total when its item or either of its header
								// nodes is one.
								bool isTotal = ( item != null && item.IsTotal ) || treeLeft.IsTotal || treeTop.IsTotal;
								using ( OlapDrawStringPropetries drawProperties = new OlapDrawStringPropetries() )
								{
									if ( item != null )
									{
										RectangleF textRect = cell;
										if ( isHighlighting )
										{
											// Highlighting runs before formatting so its font and
											// colors win: FormatingGet fills only the font and
											// colors that are still unset.
											GradientUtils.HighlightingGet(aData, item, item.MeasureID, treeLeft, treeTop, aHighlightRules, aHighlightValues,
											                              !string.IsNullOrEmpty(item.MeasureID) ? FMeasureHasEmptyCells[item.MeasureID] : true,
											                              aScale, drawProperties);
										}
										string text = FormatingGet(item.MeasureID, item, drawProperties, aFormatRules, isTotal, aScale, false,
										                           ( FOlapPanel.OlapSearch != null ) ? item.SearchStatus : SearchStatus.None);
										aGraphics.FillRectangle(drawProperties.BackBrush, cell);
										string measureID = item.MeasureID ?? string.Empty;
										// Numeric cells whose measure ID starts with KPITrend or
										// KPIStatus are drawn as an arrow or a sign image instead
										// of text.
										if ( measureID.StartsWith("KPITrend") && ( item.State == OlapDataItemState.odisNumber ) )
										{
											KpiImageDraw(aGraphics, OlapGridArrowImages, item, cell, aScale);
										}
										else if ( measureID.StartsWith("KPIStatus") && ( item.State == OlapDataItemState.odisNumber ) )
										{
											KpiImageDraw(aGraphics, OlapGridSignImages, item, cell, aScale);
										}
										else
										{
											// Text is drawn in a coordinate system moved to the
											// cell corner, so vertical text can be rotated about
											// that corner. The saved transform is restored
											// afterwards.
											Matrix transform = aGraphics.Transform;
											aGraphics.TranslateTransform(textRect.Left, textRect.Top);
											textRect.Offset(-textRect.Left, -textRect.Top);
											if ( drawProperties.Orientation == Formatting.Orientation.oVertical )
											{
												// Rotating by -90 degrees and shifting by the cell
												// height puts the cell onto the rotated axes, with
												// width and height swapped for measuring and
												// drawing.
												aGraphics.RotateTransform(-90f);
												aGraphics.TranslateTransform(-textRect.Height, 0f);
												float width = textRect.Width;
												textRect.Width = textRect.Height;
												textRect.Height = width;
											}
											SizeF textSize = aGraphics.MeasureString(text, drawProperties.Font, textRect.Location, drawProperties.StringFormat);
											// Text that does not fit the cell is replaced by as
											// many '#' characters as it has.
											if ( ( textSize.Height > textRect.Size.Height ) ||
											     ( STRING_OFFSET_LEFT + textSize.Width + STRING_OFFSET_RIGHT > textRect.Width ) )
											{
												text = new string('#', text.Length);
											}
											DrawString(aGraphics, text, drawProperties, textRect,
											           ( FOlapPanel.OlapSearch != null ) ? item.SearchStatus : SearchStatus.None);
											aGraphics.Transform = transform;
										}
									}
									else
									{
										// Empty cells still get a background from highlighting and
										// format rules. Here highlighting skips totals, and in
										// search mode empty cells count as shadowed.
										string measureID = aData.MeasureIDGet(row, col);
										if ( isHighlighting && !isTotal )
										{
											GradientUtils.HighlightingGet(aData, item, measureID, treeLeft, treeTop, aHighlightRules, aHighlightValues, true,
											                              aScale, drawProperties);
										}
										FormatingGet(measureID, null, drawProperties, aFormatRules, isTotal, aScale, false,
										             ( FOlapPanel.OlapSearch != null ) ? SearchStatus.Shadow : SearchStatus.None);
										aGraphics.FillRectangle(drawProperties.BackBrush, cell);
									}
								}
								// The three lists receive entries in the same order, which keeps
								// them index-aligned. A pending keyboard target is selected as
								// soon as its cell is drawn.
								if ( !aIsExport )
								{
									ToolTipAdd(new ToolTipItem(cell, item, treeLeft, treeTop, row, col,
									                           (OlapFramework.EventHandlerCaptionsRequired) Events[EventCaptionsRequiredKey]));
									ItemCellAdd(cell);
									FShowedItemCoordinates.Add(new Pair<int, int>(row, col));
									if ( ( FMovedSelection != null ) && ( FMovedSelection.First == row ) && ( FMovedSelection.Second == col ) )
									{
										SelectionSet(FMovedSelection, cell);
										FMovedSelection = null;
									}
								}
								aGraphics.DrawRectangle(gridPen, cell);
								left += colWidth;
							}
							top += rowHeight;
						}
						// The outer top and left grid lines and the not-actual overlay are drawn
						// only on screen, never in an export.
						if ( !aIsExport )
						{
							aGraphics.DrawLine(gridPen, 0, 0, 0, Height);
							aGraphics.DrawLine(gridPen, 0, 0, Width, 0);
							if ( !IsActual )
							{
								aGraphics.FillRectangle(OlapFormsFrameworkDefs.NotActualBrushGet(), Bounds);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Column width in unscaled units for the column ending at aRight. Here every column shares
		/// one size and the argument is not used; overrides may use it.
		/// </summary>
		protected virtual int ColSizeGet(int aRight)
		{
			return GridProperties.ColSizes[0].Collapsed;
		}

		/// <summary>
		/// Stores one fixed width for all columns, turns auto size off, and passes aDoRedraw to the
		/// property change notification.
		/// </summary>
		protected virtual void ColSizeSet(int aColSize, int aRight, bool aDoRedraw)
		{
			GridProperties.ColSizes[0].AutoSize = false;
			GridProperties.ColSizes[0].Collapsed = aColSize;
			GridProperties.OnPropertyChanged(aDoRedraw);
		}

		protected virtual int RowSizeGet(int aBottom)
		{
			return GridProperties.RowSizes[0].Collapsed;
		}

		protected virtual void RowSizeSet(int aRowSize, int aBottom, bool aDoRedraw)
		{
			GridProperties.RowSizes[0].AutoSize = false;
			GridProperties.RowSizes[0].Collapsed = aRowSize;
			GridProperties.OnPropertyChanged(aDoRedraw);
		}

		/// <summary>
		/// Applies the first format rule with an empty ItemID to the grid-wide defaults (alignment,
		/// orientation, font scaled by aScale, colors and value format) and returns. Without such a
		/// rule only the font size is reset, to 8 points times aScale, for example 12 at 1.5. The
		/// new font is kept only if its size differs.
		/// </summary>
		protected void DefaultFormatingSet(List<FormatRuleClass> aFormatRules, float aScale)
		{
			foreach ( FormatRuleClass rule in aFormatRules )
			{
				if ( rule.ItemID.Length != 0 )
				{
					continue;
				}
				GridProperties.StringFormat.Alignment = (StringAlignment) rule.Layout.AlignHorizontal;
				GridProperties.StringFormat.LineAlignment = (StringAlignment) rule.Layout.AlignVertical;
				GridProperties.Orientation = rule.Layout.Orientation;
				FontStyle style = FontStyle.Regular;
				if ( rule.Font.IsBold )
				{
					style |= FontStyle.Bold;
				}
				if ( rule.Font.IsItalic )
				{
					style |= FontStyle.Italic;
				}
				if ( rule.Font.IsStrikeout )
				{
					style |= FontStyle.Strikeout;
				}
				if ( rule.Font.IsUnderline )
				{
					style |= FontStyle.Underline;
				}
				// The using block disposes the previous font after the new one has been assigned.
				using ( GridProperties.Font )
				{
					GridProperties.Font = FontUtils.FontCreate(rule.Font.FontName, rule.Font.FontSize * aScale, style);
				}
				GridProperties.ColorCell = rule.Font.ColorBack;
				GridProperties.ColorItem = rule.Font.ColorText;
				FDefaultFormat = rule.Format;
				return;
			}

			// The old font is disposed in finally only if it was replaced, so a failure while
			// creating the new font keeps the current one.
			Font oldFont = null;
			try
			{
				Font font = GridProperties.Font;
				oldFont = font;
				lock ( font )
				{
					Font newFont = FontUtils.FontCreate(oldFont.FontFamily, 8f * aScale, oldFont.Style);
					if ( oldFont.Size != newFont.Size )
					{
						GridProperties.Font = newFont;
					}
					else
					{
						newFont.Dispose();
					}
				}
			}
			finally
			{
				if ( ( oldFont != null ) && ( oldFont != GridProperties.Font ) )
				{
					oldFont.Dispose();
				}
			}
		}

		/// <summary>
		/// Draws text inside aRect and skips rectangles 4 pixels wide or less. For search hits,
		/// each match position reported by the panel's search is measured as a character range of
		/// the pattern's length, and its bounds are filled with the selection color before the text
		/// goes on top. The font is locked while it is in use.
		/// </summary>
		protected void DrawString(Graphics aGraphics, string aValue, OlapDrawStringPropetries aDrawPropetries, RectangleF aRect, SearchStatus aStatus)
		{
			if ( aRect.Width <= 4f )
			{
				return;
			}
			aRect.Offset(STRING_OFFSET_LEFT, 0);
			aRect.Width -= STRING_OFFSET_LEFT + STRING_OFFSET_RIGHT;
			lock ( aDrawPropetries.Font )
			{
				if ( ( aStatus == SearchStatus.Current ) || ( aStatus == SearchStatus.Match ) )
				{
					OlapSearch search = FOlapPanel.OlapSearch;
					List<int> positions;
					search.CheckString(aValue, out positions);
					CharacterRange[] ranges = new CharacterRange[positions.Count];
					for ( int i = 0; i < positions.Count; i++ )
					{
						ranges[i] = new CharacterRange(positions[i], search.Pattern.Length);
					}
					aDrawPropetries.StringFormat.SetMeasurableCharacterRanges(ranges);
					// Each measured Region is disposed after its bounds are filled.
					foreach ( Region region in aGraphics.MeasureCharacterRanges(aValue, aDrawPropetries.Font, aRect, aDrawPropetries.StringFormat) )
					{
						using ( region )
						{
							RectangleF bounds = region.GetBounds(aGraphics);
							aGraphics.FillRectangle(aDrawPropetries.SelectedBackBrush, bounds.X, bounds.Y, bounds.Width - 1f, bounds.Height);
						}
					}
				}
				aGraphics.DrawString(aValue, aDrawPropetries.Font, aDrawPropetries.TextBrush, aRect, aDrawPropetries.StringFormat);
			}
		}

		/// <summary>
		/// Turns an item into display text according to its state. Numbers and dates use the format
		/// settings, unless none are given or their category is 0, in which case the item's own
		/// text is used. Errors show #ERR, and null items or other states give null.
		/// </summary>
		private static string ItemTextGet(OlapDataItem aItem, FormatSettings aFormat)
		{
			if ( aItem == null )
			{
				return null;
			}
			switch ( aItem.State )
			{
				case OlapDataItemState.odisNumber:
					return ( ( aFormat == null ) || ( aFormat.NumberCategory == 0 ) ) ? aItem.Text : aFormat.Format((decimal) aItem.Value);
				case OlapDataItemState.odisDateTime:
					return ( ( aFormat == null ) || ( aFormat.DateCategory == 0 ) ) ? aItem.Text : aFormat.Format((DateTime) aItem.Value);
				case OlapDataItemState.odisNaN:
					return aItem.Value.ToString();
				case OlapDataItemState.odisString:
					return aItem.Text;
				case OlapDataItemState.odisError:
					return "#ERR";
				default:
					return null;
			}
		}

		/// <summary>
		/// Fills the draw properties for a cell and returns its text. The first rule whose ItemID
		/// equals the measure ID sets alignment and orientation, plus font and colors where still
		/// unset; with no rule the grid defaults apply. Totals and property nodes get their own
		/// background instead. While searching, the background is darkened to 90 percent, so
		/// (200,100,50) becomes (180,90,45), and matches get a highlight color.
		/// </summary>
		protected string FormatingGet(string aMeasureID, OlapDataItem aItem, OlapDrawStringPropetries aDrawPropetries, List<FormatRuleClass> aFormatRules,
		                              bool aIsTotal, float aScale, bool aIsPropertyNode, SearchStatus aSearchStatus)
		{
			FormatRuleClass rule = null;
			foreach ( FormatRuleClass item in aFormatRules )
			{
				if ( item.ItemID == aMeasureID )
				{
					rule = item;
					break;
				}
			}

			if ( rule != null )
			{
				// A new StringFormat copied from the grid default is made per call, so a rule's
				// alignment never changes the shared default.
				StringFormat format = new StringFormat(GridProperties.StringFormat);
				format.Alignment = (StringAlignment) rule.Layout.AlignHorizontal;
				format.LineAlignment = (StringAlignment) rule.Layout.AlignVertical;
				format.FormatFlags = DefaultStringFormatFlags;
				aDrawPropetries.StringFormat = format;
				aDrawPropetries.Orientation = rule.Layout.Orientation;
				if ( aDrawPropetries.Font == null )
				{
					FontStyle style = FontStyle.Regular;
					if ( rule.Font.IsBold )
					{
						style |= FontStyle.Bold;
					}
					if ( rule.Font.IsItalic )
					{
						style |= FontStyle.Italic;
					}
					if ( rule.Font.IsStrikeout )
					{
						style |= FontStyle.Strikeout;
					}
					if ( rule.Font.IsUnderline )
					{
						style |= FontStyle.Underline;
					}
					aDrawPropetries.Font = FontUtils.FontCreate(rule.Font.FontName, rule.Font.FontSize * aScale, style);
				}
				if ( aDrawPropetries.BackColor == Color.Empty )
				{
					aDrawPropetries.BackColor = aIsTotal ? TotalsColor : ( aIsPropertyNode ? PropertiesColor : rule.Font.ColorBack );
				}
				if ( aDrawPropetries.TextColor == Color.Empty )
				{
					aDrawPropetries.TextColor = rule.Font.ColorText;
				}
			}
			else
			{
				aDrawPropetries.Orientation = GridProperties.Orientation;
				aDrawPropetries.GridProperties = GridProperties;
				if ( aDrawPropetries.BackColor == Color.Empty )
				{
					aDrawPropetries.BackColor = aIsTotal ? TotalsColor : ( aIsPropertyNode ? PropertiesColor : GridProperties.ColorCell );
				}
				if ( aDrawPropetries.TextColor == Color.Empty )
				{
					aDrawPropetries.TextColor = GridProperties.ColorItem;
				}
			}

			// The text uses the matching rule's format, or the default set by DefaultFormatingSet
			// when no rule matched.
			string result = ItemTextGet(aItem, ( rule != null ) ? rule.Format : FDefaultFormat);

			if ( aSearchStatus != SearchStatus.None )
			{
				aDrawPropetries.BackColor = Color.FromArgb((int) ( aDrawPropetries.BackColor.R * 0.9 ), (int) ( aDrawPropetries.BackColor.G * 0.9 ),
				                                           (int) ( aDrawPropetries.BackColor.B * 0.9 ));
				if ( aSearchStatus == SearchStatus.Current )
				{
					aDrawPropetries.SelectedBackColor = Color.FromArgb(160, 255, 160);
				}
				else if ( aSearchStatus == SearchStatus.Match )
				{
					aDrawPropetries.SelectedBackColor = Color.FromArgb(255, 255, 85);
				}
			}
			return result;
		}

		/// <summary>
		/// Returns only the text, with no drawing properties, as the clipboard copy needs; aIsTotal
		/// does not affect the result.
		/// </summary>
		protected string FormattedTextGet(OlapDataItem aItem, bool aIsTotal, List<FormatRuleClass> aFormatRules)
		{
			FormatRuleClass rule = null;
			if ( aItem != null )
			{
				foreach ( FormatRuleClass item in aFormatRules )
				{
					if ( item.ItemID == aItem.MeasureID )
					{
						rule = item;
						break;
					}
				}
			}
			return ItemTextGet(aItem, ( rule != null ) ? rule.Format : FDefaultFormat);
		}

		protected AdvancedBarButtonItem MenuItemGet(object aAction, string aResourceID)
		{
			return MenuItemGet(aAction, aResourceID, ActionImage.aiUnknown);
		}

		/// <summary>
		/// Creates a menu button and registers it in Actions under the action ID, so
		/// Actions.Visible and Actions.Enable can show, hide or grey it by that ID.
		/// </summary>
		protected AdvancedBarButtonItem MenuItemGet(object aAction, string aResourceID, ActionImage aImage)
		{
			AdvancedBarButtonItem item = BarManagerHolder.AdvancedBarButtonItemCreate();
			item.ResourceID = aResourceID;
			if ( aImage != ActionImage.aiUnknown )
			{
				item.Glyph = FActionImages[(int) aImage];
			}
			Actions.Add(new Action(aAction, new ActionItemBarItem(item)));
			return item;
		}

		/// <summary>
		/// Ignored while a cell is being edited, and any press clears the selection flag first. In
		/// select mode a left press either starts a resize near a cell edge or starts a one-cell
		/// selection at the cell under the pointer. In write mode it may start editing that cell,
		/// and in drag mode it records the start point. The selection event is raised if a
		/// selection existed before or exists now.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs aEventArgs)
		{
			base.OnMouseDown(aEventArgs);
			if ( FIsGridEdited )
			{
				return;
			}
			bool isSelectionChanged = FIsCellsSelected;
			FIsCellsSelected = false;
			if ( aEventArgs.Button == MouseButtons.Left )
			{
				if ( GridSelectionMode == GridSelectionMode.gsmSelect )
				{
					ChangeCursor(aEventArgs.X, aEventArgs.Y);
					ItemResizeLineSet(aEventArgs.X, aEventArgs.Y);
					if ( isReSize )
					{
						resize = true;
					}
					if ( !isReSize && FIsCellsSelectionMode )
					{
						Pair<int, int> RelativeArea;
						Rectangle? R = CellByMapCoordinates(aEventArgs.X, aEventArgs.Y, out RelativeArea);
						if ( R.HasValue )
						{
							// The rectangle is stored with the scroll offsets added, because
							// OnMouseMove compares pointer positions plus the same offsets.
							FSelectionRect = new Rectangle(ScrollH + R.Value.X, ScrollV + R.Value.Y, R.Value.Width, R.Value.Height);
							FIsSelecting = FIsCellsSelected = true;
							FSelectionEnd = FSelectionStart = RelativeArea;
							isSelectionChanged = true;
						}
						Invalidate();
					}
				}
				else if ( GridSelectionMode == GridSelectionMode.gsmWrite )
				{
					// Editing starts on the data cell under the pointer only when write-back is
					// allowed, the grid is not in view mode and the data is actual.
					if ( FCanWriteBack && !FIsViewMode && IsActual )
					{
						ToolTipItem item = FindCaption(aEventArgs.X, aEventArgs.Y, true);
						if ( item != null )
						{
							FOlapPanel.GridEditBegin(item);
						}
					}
				}
				else
				{
					// Drag starts here: OnMouseMove reports distances from this point, and
					// OnMouseUp restores the open hand.
					mouse_X = aEventArgs.X;
					mouse_Y = aEventArgs.Y;
					isDrag = true;
					Cursor = FHandDragCursor;
				}
			}
			if ( isSelectionChanged )
			{
				OnSelectionChanged();
			}
		}

		/// <summary>
		/// Keeps the hot-track frame while the context menu is open.
		/// </summary>
		protected override void OnMouseLeave(EventArgs aEventArgs)
		{
			base.OnMouseLeave(aEventArgs);
			if ( !PopUpMenu.Visible )
			{
				DestroyTooltip();
			}
		}

		/// <summary>
		/// Updates hot-tracking and then, depending on buttons and mode, extends a selection being
		/// dragged, moves the sizing line or reports drag distances.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs aEventArgs)
		{
			base.OnMouseMove(aEventArgs);
			if ( FIsHotTrackMode )
			{
				if ( aEventArgs.Button != MouseButtons.None )
				{
					DestroyTooltip();
				}
				else if ( !PopUpMenu.Visible )
				{
					DestroyOldTooltip(aEventArgs.X, aEventArgs.Y);
				}
			}
			if ( ( aEventArgs.Button == MouseButtons.Left ) && FIsCellsSelectionMode && FIsSelecting )
			{
				// The selection grows only when the pointer enters another cell. Leaving the
				// control on a side raises the matching navigation key so the owner scrolls.
				if ( !FSelectionRect.Contains(aEventArgs.X + ScrollH, aEventArgs.Y + ScrollV) )
				{
					Pair<int, int> RelativeArea;
					Rectangle? R = CellByMapCoordinates(aEventArgs.X, aEventArgs.Y, out RelativeArea);
					if ( R.HasValue )
					{
						FSelectionRect = new Rectangle(ScrollH + R.Value.X, ScrollV + R.Value.Y, R.Value.Width, R.Value.Height);
						FSelectionEnd = RelativeArea;
						OnSelectionChanged();
					}
					Invalidate();
				}
				if ( aEventArgs.X > Width )
				{
					EventNavigationKeyExecute(NavigationKey.nkRight);
				}
				if ( aEventArgs.X < 0 )
				{
					EventNavigationKeyExecute(NavigationKey.nkLeft);
				}
				if ( aEventArgs.Y > Height )
				{
					EventNavigationKeyExecute(NavigationKey.nkDown);
				}
				if ( aEventArgs.Y < 0 )
				{
					EventNavigationKeyExecute(NavigationKey.nkUp);
				}
			}
			// Without the left button only the cursor is updated, which also refreshes the resize
			// state that the next press reads.
			if ( aEventArgs.Button != MouseButtons.Left )
			{
				ChangeCursor(aEventArgs.X, aEventArgs.Y);
				return;
			}
			if ( isReSize && resize )
			{
				ItemResizeLineSet(aEventArgs.X, aEventArgs.Y);
				return;
			}
			// The delta is the previous position minus the current one, so moving the pointer 10
			// pixels right reports -10.
			if ( ( GridSelectionMode == GridSelectionMode.gsmDrag ) && ( Events[EventDragInGridKey] != null ) )
			{
				( (EventHandlerDragInGrid) ( Events[EventDragInGridKey] ) ).Invoke(mouse_X - aEventArgs.X, mouse_Y - aEventArgs.Y);
				mouse_X = aEventArgs.X;
				mouse_Y = aEventArgs.Y;
			}
		}

		/// <summary>
		/// Ends a selection drag, opens the context menu on a right click, or on a left release
		/// applies a resize or ends dragging.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs aEventArgs)
		{
			base.OnMouseUp(aEventArgs);
			if ( FIsGridEdited )
			{
				return;
			}
			if ( ( aEventArgs.Button == MouseButtons.Left ) && FIsCellsSelectionMode && FIsSelecting )
			{
				FIsSelecting = false;
				return;
			}
			if ( aEventArgs.Button == MouseButtons.Right )
			{
				DestroyOldTooltip(aEventArgs.X, aEventArgs.Y);
				FViewingItem = null;
				// The context menu is shown only for this exact class; derived grids get only the
				// hot-track update, with FViewingItem left null.
				if ( GetType() != typeof (OlapGrid) )
				{
					return;
				}
				FViewingItem = FindCaption(aEventArgs.X, aEventArgs.Y, true);
				// isDataCell needs a data item that is not a total. isNotTotal also accepts items
				// without data whose header nodes are not totals. The drill and actions menus
				// appear for any non-total, but drillthrough, actions, highlight and format are
				// enabled only for data cells.
				bool isDataCell = ( FViewingItem != null ) && ( FViewingItem.ItemData != null ) && !FViewingItem.ItemData.IsTotal;
				bool isNotTotal = ( FViewingItem != null ) &&
				                  ( ( FViewingItem.ItemData != null )
				                    	? !FViewingItem.ItemData.IsTotal
				                    	: ( ( FViewingItem.ItemTreeLeft == null ) || !FViewingItem.ItemTreeLeft.IsTotal ) &&
				                    	  ( ( FViewingItem.ItemTreeTop == null ) || !FViewingItem.ItemTreeTop.IsTotal ) );

				bool drillAvailability = !FIsViewMode && FCanDrillBy && IsActual && isNotTotal;
				Actions.Visible(ACTION_DRILL_BY, drillAvailability);
				Actions.Visible(ACTION_DRILL_BY_ON_NEW_PAGE, drillAvailability);
				DrillBySubMenuItem.Visibility = DrillByOnNewPageMenuItem.Visibility =
				                                ( drillAvailability ? BarItemVisibility.Always : BarItemVisibility.Never );

				bool drillthroughAvailability = !FIsViewMode && FCanDrillthrough && IsActual && isNotTotal;
				bool olapActionsAvailability = !FIsViewMode && FCanOlapActions && IsActual && isNotTotal;
				Actions.Enable(ACTION_DRILLTHROUGH, drillthroughAvailability && isDataCell);
				Actions.Visible(ACTION_DRILLTHROUGH, drillthroughAvailability);
				Actions.Enable(ACTION_OLAP_ACTION, olapActionsAvailability && isDataCell);
				Actions.Visible(ACTION_OLAP_ACTION, olapActionsAvailability);
				ActionsSubMenuItem.Visibility = ( olapActionsAvailability ? BarItemVisibility.Always : BarItemVisibility.Never );

				// The quick highlight buttons exist only if the menu was built with highlighting
				// editable.
				if ( FQuickHighlightItems != null )
				{
					foreach ( AdvancedBarButtonItem item in FQuickHighlightItems )
					{
						item.Visibility = ( isDataCell ? BarItemVisibility.Always : BarItemVisibility.Never );
					}
				}
				Actions.Visible(ACTION_QUICK_HIGHLIGHT, isDataCell);
				Actions.Enable(ACTION_HIGHLIGHT_ADD, isDataCell);
				Actions.Enable(ACTION_HIGHLIGHT_REMOVE, isDataCell);
				Actions.Enable(ACTION_FORMAT, isDataCell);
				Actions.Visible(ACTION_FORMAT, isNotTotal);
				// Each export item is visible only when that format is allowed and the data is
				// actual.
				Actions.Visible(ACTION_EXPORT_HTML, FCanExport.Excel2000Allowed && IsActual);
				Actions.Visible(ACTION_EXPORT_OPEN_XML_EXCEL, FCanExport.Excel2007Allowed && IsActual);
				Actions.Visible(ACTION_EXPORT_ODS, FCanExport.OpenOfficeAllowed && IsActual);
				Actions.Visible(ACTION_EXPORT_RTF, FCanExport.WordAllowed && IsActual);
				Actions.Visible(ACTION_EXPORT_PDF, FCanExport.PDFAllowed && IsActual);
				PopUpMenu.ShowPopup(BarManager, PointToScreen(new Point(aEventArgs.X, aEventArgs.Y)));
				return;
			}
			if ( aEventArgs.Button == MouseButtons.Left )
			{
				if ( isReSize && resize )
				{
					lock ( GraphicsSync )
					{
						resize = isReSize = false;
						OlapGridTree tree = this as OlapGridTree;
						bool isHorizontalTree = ( tree != null ) && tree.Horizontal;
						bool isVerticalTree = ( tree != null ) && !tree.Horizontal;
						Point position = RectReSize.Location;
						ItemResizeHide();
						if ( isReSizeVertical )
						{
							// A release on the cell's own bottom edge or its top changes nothing.
							if ( ( FResizingArea.Bottom != position.Y ) && ( FResizingArea.Top != position.Y ) )
							{
								int bottom = (int) ( FResizingArea.Bottom / Scale );
								if ( isVerticalTree )
								{
									int oldScrollV = FOlapPanel.ScrollV;
									int lastConstRowSize = (int) ( GridProperties.RowSizes[0].Collapsed * Scale );
									// A vertical tree cell covers several row units, so the new
									// unit size is the dragged height divided by that count. With
									// top 40, a release at 130 and a 60-pixel cell of 20-pixel
									// rows at scale 1, it is 90 / 3 = 30. The panel then adjusts
									// scrolling for the change.
									int rowsize = (int) ( (int) ( ( position.Y - FResizingArea.Top ) / Scale ) /
									                      ( ( (float) FResizingArea.Height ) / (int) ( RowSizeGet(bottom) * Scale ) ) );
									RowSizeSet(rowsize, bottom, false);
									FOlapPanel.ScrollUpOnResizeVertical(oldScrollV, lastConstRowSize,
									                                    (int) ( rowsize * Scale ), FResizingArea.Bottom, position.Y);
								}
								else
								{
									// Otherwise the shared row size grows by the drag distance in
									// unscaled units: a size of 20 with the edge at 100 and a
									// release at 130, at scale 1, gives 50.
									RowSizeSet(RowSizeGet(bottom) + (int) ( ( position.Y - FResizingArea.Bottom ) / Scale ), bottom, true);
								}
							}
						}
						else if ( FResizingArea.Right != position.X )
						{
							int right = (int) ( FResizingArea.Right / Scale );
							if ( isHorizontalTree )
							{
								int oldScrollH = FOlapPanel.ScrollH;
								int lastConstColSize = (int) ( GridProperties.ColSizes[0].Collapsed * Scale );
								int colsize = (int) ( (int) ( ( position.X - FResizingArea.Left ) / Scale ) /
								                      ( ( (float) FResizingArea.Width ) / (int) ( ColSizeGet(right) * Scale ) ) );
								ColSizeSet(colsize, right, false);
								FOlapPanel.ScrollUpOnResizeHorizontal(oldScrollH, lastConstColSize,
								                                      (int) ( colsize * Scale ), FResizingArea.Right, position.X);
							}
							else
							{
								// Columns work the same way: a width of 60 with the edge at 120
								// and a release at 150 gives 90.
								ColSizeSet(ColSizeGet(right) + (int) ( ( position.X - FResizingArea.Right ) / Scale ), right, true);
							}
						}
					}
				}
				else if ( ( GridSelectionMode == GridSelectionMode.gsmDrag ) && isDrag )
				{
					Cursor = FHandCursor;
					isDrag = false;
				}
			}
		}

		/// <summary>
		/// Left empty because OnPaint copies the full buffer over the whole client area.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs aEventArgs)
		{
		}

		/// <summary>
		/// The drawn buffer is copied to the second buffer, the selection and hot-track frames go
		/// on top of it there, and the result is copied to the window.
		/// </summary>
		protected override void OnPaint(PaintEventArgs aEventArgs)
		{
			lock ( FGraphicsSync )
			{
				// Nothing is painted before the buffers exist.
				if ( bufGraphics == null )
					return;
				if ( bufHDC == IntPtr.Zero )
					tmpGraphics.DrawImageUnscaled(bufImage, 0, 0);
				else
					Win32Utils.BitBlt(tmpHDC, 0, 0, Width, Height, bufHDC, 0, 0, Win32Utils.RasterOperation.SRCCOPY);
				// The overlays go on the copy, so the buffer DataDraw produced stays free of
				// selection and hot-track frames and need not be redrawn when they change.
				SelectionDraw(tmpGraphics);
				tmpGraphics.Flush();
				if ( tmpHDC == IntPtr.Zero )
					aEventArgs.Graphics.DrawImageUnscaled(tmpImage, 0, 0);
				else
				{
					IntPtr hdc = aEventArgs.Graphics.GetHdc();
					Win32Utils.BitBlt(hdc, 0, 0, Width, Height, tmpHDC, 0, 0, Win32Utils.RasterOperation.SRCCOPY);
					aEventArgs.Graphics.ReleaseHdc(hdc);
				}
			}
			base.OnPaint(aEventArgs);
		}

		/// <summary>
		/// Rebuilds both buffers at the new size under the graphics lock, skipping zero or negative
		/// sizes, for which no bitmap can be made. It then asks the panel to redraw, since the new
		/// buffers are blank.
		/// </summary>
		protected override void OnSizeChanged(EventArgs aEventArgs)
		{
			base.OnSizeChanged(aEventArgs);
			if ( IsDisposed )
			{
				return;
			}
			lock ( FGraphicsSync )
			{
				if ( ( Width <= 0 ) || ( Height <= 0 ) )
				{
					return;
				}
				DestroyGraphics(true);
				InitGraphics();
			}
			if ( FOlapPanel != null )
			{
				FOlapPanel.Redraw(false);
			}
		}

		/// <summary>
		/// Handles navigation keys before normal key processing and reports each one as handled.
		/// Arrows move the selection in select mode and otherwise go straight to the owner. Home
		/// and End go to the ends of the selection's row, Page Up and Page Down to the ends of its
		/// column, and Ctrl+Home and Ctrl+End to the corners. These need a selection end and data,
		/// or the key is swallowed. Other Ctrl+arrows are only raised, and Ctrl+C copies.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message aMessage, Keys aKeys)
		{
			bool isSelectMode = GridSelectionMode == GridSelectionMode.gsmSelect;
			switch ( aKeys )
			{
				case Keys.Left:
					if ( isSelectMode )
					{
						SelectionMove(MoveDirection.mdLeft);
					}
					else
					{
						EventNavigationKeyExecute(NavigationKey.nkLeft);
					}
					return true;
				case Keys.Right:
					if ( isSelectMode )
					{
						SelectionMove(MoveDirection.mdRight);
					}
					else
					{
						EventNavigationKeyExecute(NavigationKey.nkRight);
					}
					return true;
				case Keys.Up:
					if ( isSelectMode )
					{
						SelectionMove(MoveDirection.mdUp);
					}
					else
					{
						EventNavigationKeyExecute(NavigationKey.nkUp);
					}
					return true;
				case Keys.Down:
					if ( isSelectMode )
					{
						SelectionMove(MoveDirection.mdDown);
					}
					else
					{
						EventNavigationKeyExecute(NavigationKey.nkDown);
					}
					return true;
				case Keys.Home:
					if ( ( FSelectionEnd != null ) && ( FData != null ) )
					{
						SelectionMoveTo(FSelectionEnd.First, 0);
						EventNavigationKeyExecute(NavigationKey.nkHome);
					}
					return true;
				case Keys.End:
					if ( ( FSelectionEnd != null ) && ( FData != null ) )
					{
						SelectionMoveTo(FSelectionEnd.First, FData.ColumnsCount - 1);
						EventNavigationKeyExecute(NavigationKey.nkEnd);
					}
					return true;
				case Keys.PageUp:
					if ( ( FSelectionEnd != null ) && ( FData != null ) )
					{
						SelectionMoveTo(0, FSelectionEnd.Second);
						EventNavigationKeyExecute(NavigationKey.nkPageUp);
					}
					return true;
				case Keys.PageDown:
					if ( ( FSelectionEnd != null ) && ( FData != null ) )
					{
						SelectionMoveTo(FData.RowsCount - 1, FSelectionEnd.Second);
						EventNavigationKeyExecute(NavigationKey.nkPageDown);
					}
					return true;
				case Keys.Control | Keys.Left:
					EventNavigationKeyExecute(NavigationKey.nkCtrlLeft);
					return true;
				case Keys.Control | Keys.Right:
					EventNavigationKeyExecute(NavigationKey.nkCtrlRight);
					return true;
				case Keys.Control | Keys.Up:
					EventNavigationKeyExecute(NavigationKey.nkCtrlUp);
					return true;
				case Keys.Control | Keys.Down:
					EventNavigationKeyExecute(NavigationKey.nkCtrlDown);
					return true;
				case Keys.Control | Keys.Home:
					if ( ( FSelectionEnd != null ) && ( FData != null ) )
					{
						SelectionMoveTo(0, 0);
						EventNavigationKeyExecute(NavigationKey.nkCtrlHome);
					}
					return true;
				case Keys.Control | Keys.End:
					if ( ( FSelectionEnd != null ) && ( FData != null ) )
					{
						SelectionMoveTo(FData.RowsCount - 1, FData.ColumnsCount - 1);
						EventNavigationKeyExecute(NavigationKey.nkCtrlEnd);
					}
					return true;
				case Keys.Control | Keys.C:
					SelectionCopy();
					return true;
			}
			return base.ProcessCmdKey(ref aMessage, aKeys);
		}

		/// <summary>
		/// Copies the selected block to the clipboard in two forms, both built from the formatted
		/// cell texts: tab-separated text with one line per row, and CF_HTML holding a plain table.
		/// If another process holds the clipboard, the user is told which one when it can be found.
		/// </summary>
		protected virtual void SelectionCopy()
		{
			if ( !FIsCellsSelected )
			{
				return;
			}
			StringBuilder text = new StringBuilder("");
			StringBuilder html = new StringBuilder("<table>");

			int RowFrom = Math.Min(FSelectionStart.First, FSelectionEnd.First);
			int RowTo = Math.Max(FSelectionStart.First, FSelectionEnd.First);
			int ColFrom = Math.Min(FSelectionStart.Second, FSelectionEnd.Second);
			int ColTo = Math.Max(FSelectionStart.Second, FSelectionEnd.Second);

			bool[] rowTotals = new bool[RowTo - RowFrom + 1];
			for ( int i = 0; i <= RowTo - RowFrom; i++ )
			{
				rowTotals[i] = FData.TreeLeftGet(i).IsTotal;
			}
			bool[] colTotals = new bool[ColTo - ColFrom + 1];
			for ( int i = 0; i <= ColTo - ColFrom; i++ )
			{
				colTotals[i] = FData.TreeTopGet(i).IsTotal;
			}
			for ( int i = RowFrom; i <= RowTo; i++ )
			{
				if ( i != RowFrom )
				{
					text.Append(Environment.NewLine);
				}
				html.Append("<tr>");
				for ( int j = ColFrom; j <= ColTo; j++ )
				{
					OlapDataItem item = FData[i, j];
					string cellText = FormattedTextGet(item, ( item != null && item.IsTotal ) || rowTotals[i - RowFrom] || colTotals[j - ColFrom],
					                                   FormatRules);
					if ( j != ColFrom )
					{
						text.Append('\t');
					}
					text.Append(cellText);
					html.Append("<td>");
					html.Append(cellText);
					html.Append("</td>");
				}
				html.Append("</tr>");
			}
			html.Append("</table>");
			string table = html.ToString();

			// CF_HTML header used only to measure its own length. Each offset field is padded to
			// ten digits, so this template and the real header below are the same length. With
			// CRLF line ends the header is 105 characters and HTML_START is 36, so StartHTML is
			// 105 and StartFragment is 141. For a table of t UTF-8 bytes, EndFragment is 141 + t
			// and EndHTML is 177 + t. Changing any of these strings or the digit count shifts
			// every offset.
			const string CLIPBOARD_HEADER =
				"Version:1.0\r\nStartHTML:0000000000\r\nEndHTML:0000000000\r\nStartFragment:0000000000\r\nEndFragment:0000000000\r\n";
			const string HTML_START = "<HTML>\r\n<BODY>\r\n<!--StartFragment-->";
			const string HTML_END = "<!--EndFragment-->\r\n</BODY>\r\n</HTML>";

			StringBuilder clipboardHtml = new StringBuilder();
			clipboardHtml.AppendLine("Version:1.0");
			clipboardHtml.Append("StartHTML:");
			clipboardHtml.AppendLine(CLIPBOARD_HEADER.Length.ToString("0000000000"));
			clipboardHtml.Append("EndHTML:");
			// Offsets are counted in UTF-8 bytes from the start of the header, so the
			// wrapper and table must be appended in exactly this order.
			clipboardHtml.AppendLine(( CLIPBOARD_HEADER.Length + HTML_START.Length + Encoding.UTF8.GetByteCount(table) + HTML_END.Length ).ToString("0000000000"));
			clipboardHtml.Append("StartFragment:");
			clipboardHtml.AppendLine(( CLIPBOARD_HEADER.Length + HTML_START.Length ).ToString("0000000000"));
			clipboardHtml.Append("EndFragment:");
			clipboardHtml.AppendLine(( CLIPBOARD_HEADER.Length + HTML_START.Length + Encoding.UTF8.GetByteCount(table) ).ToString("0000000000"));
			clipboardHtml.Append(HTML_START);
			clipboardHtml.Append(table);
			clipboardHtml.Append(HTML_END);

			// Both formats go into one data object. The true argument keeps the data on the
			// clipboard after the application exits.
			IDataObject data = new DataObject();
			data.SetData(DataFormats.Html, clipboardHtml.ToString());
			data.SetData(DataFormats.Text, text.ToString());
			try
			{
				Clipboard.Clear();
				Clipboard.SetDataObject(data, true);
			}
			catch ( ExternalException )
			{
				string processName = ClipboardUtils.GetUsingClipboardProcessName();
				AdvancedMessageBox.Show(this, ResourceUtils.StringGet("OlapGrid_MSG_CouldNotCopyToClipboard", ResourceAssembly), null,
				                        MessageBoxButtons.OK, MessageBoxIcon.Hand,
				                        ( processName == null )
				                        	? ResourceUtils.StringGet("OlapGrid_MSG_ClipboardUsedByUnknownProcess", ResourceAssembly)
				                        	: string.Format(ResourceUtils.StringGet("OlapGrid_MSG_ClipboardUsedByKnownProcess", ResourceAssembly), processName));
			}
		}

		/// <summary>
		/// Frames the selected block with a 3-pixel black pen, then adds the hot-track frame. The
		/// block is recomputed from the (row, column) pairs and the shared cell size, not taken
		/// from stored rectangles. Start (1,2) and end (3,0) with 50 by 20 cells at scale 1 give
		/// content x from 0 to 150 and y from 20 to 80, drawn shifted by minus the scroll offsets.
		/// </summary>
		protected virtual void SelectionDraw(Graphics aGraphics)
		{
			if ( FIsCellsSelected && FSelectionStart != null && FSelectionEnd != null )
			{
				Rectangle R1 = new Rectangle();
				Rectangle R2 = new Rectangle();
				R1.X = (int) ( FSelectionStart.Second * GridProperties.ColSizes[0].Collapsed * Scale );
				R1.Y = (int) ( FSelectionStart.First * GridProperties.RowSizes[0].Collapsed * Scale );
				R1.Width = (int) ( GridProperties.ColSizes[0].Collapsed * Scale );
				R1.Height = (int) ( GridProperties.RowSizes[0].Collapsed * Scale );

				R2.X = (int) ( FSelectionEnd.Second * GridProperties.ColSizes[0].Collapsed * Scale );
				R2.Y = (int) ( FSelectionEnd.First * GridProperties.RowSizes[0].Collapsed * Scale );
				R2.Width = (int) ( GridProperties.ColSizes[0].Collapsed * Scale );
				R2.Height = (int) ( GridProperties.RowSizes[0].Collapsed * Scale );

				int SelX = Math.Min(R1.Left, R2.Left);
				int SelR = Math.Max(R1.Right, R2.Right);
				int SelY = Math.Min(R1.Top, R2.Top);
				int SelB = Math.Max(R1.Bottom, R2.Bottom);

				Rectangle SR = new Rectangle(SelX - ScrollH, SelY - ScrollV, SelR - SelX, SelB - SelY);
				using ( Pen pen = new Pen(Color.Black, 3) )
				{
					aGraphics.DrawRectangle(pen, SR);
				}
			}
			DrawTooltip(aGraphics);
		}

		/// <summary>
		/// The drawn item under the point (client coordinates), or null; with aDataOnly only data
		/// cells count.
		/// </summary>
		protected ToolTipItem FindCaption(int aX, int aY, bool aDataOnly)
		{
			lock ( FShowedItems )
			{
				foreach ( ToolTipItem item in FShowedItems )
				{
					if ( item.Rectangle.Contains(aX, aY) && ( !aDataOnly || item.IsData ) )
						return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Called by the tooltip controller for a point. It returns no tooltip while tooltips are
		/// off or the menu is open. Otherwise it takes any drawn item under the point, not only
		/// data, and for data items the hint is formatted with the current rules.
		/// </summary>
		public ToolTipControlInfo GetObjectInfo(Point aPoint)
		{
			ToolTipItem item = ToolTipShow ? FindCaption(aPoint.X, aPoint.Y, false) : null;
			return item == null ? null : new ToolTipControlInfo(item, item.IsData ? item.HintGet(FormatRules, FDefaultFormat) : item.HintGet());
		}

		/// <summary>
		/// Each list below is changed under the same lock its readers take.
		/// </summary>
		protected void ToolTipAdd(ToolTipItem aToolTipItem)
		{
			lock ( FShowedItems )
			{
				FShowedItems.Add(aToolTipItem);
			}
		}

		protected void ToolTipsClear()
		{
			lock ( FShowedItems )
			{
				FShowedItems.Clear();
			}
		}

		protected void ItemCellAdd(Rectangle aRectangle)
		{
			lock ( FCellsSync )
			{
				FShowedItemCells.Add(aRectangle);
			}
		}

		protected void ItemCellsClear()
		{
			lock ( FCellsSync )
			{
				FShowedItemCells.Clear();
			}
		}

		/// <summary>
		/// Prints the area aArea of the data cells onto a page's graphics at the print scale.
		/// </summary>
		public void Print(Graphics aGraphics, OlapDataArray aData, Rectangle aArea, List<HighlightRuleClass> aHighlightRules,
		                  List<FormatRuleClass> aFormatRules, Hashtable aHighlightValues, float aScale, bool aIsExport)
		{
			// Given a different array, DataDraw also replaces FData and clears the selection. With
			// aIsExport true it skips clearing the page, refilling the drawn-cell lists and
			// drawing the outer lines.
			DataDraw(aGraphics, aData, aArea, aHighlightRules, aFormatRules, aHighlightValues, aScale, aIsExport);
		}

		/// <summary>
		/// Full content height in pixels: 100 rows of 20 at scale 1.5 give 3000. ClientWidthGet
		/// does the same with columns.
		/// </summary>
		public int ClientHeightGet(OlapDataArray aData, float aScale)
		{
			return (int) ( aData.RowsCount * GridProperties.RowSizes[0].Collapsed * aScale );
		}

		public int ClientWidthGet(OlapDataArray aData, float aScale)
		{
			return (int) ( aData.ColumnsCount * GridProperties.ColSizes[0].Collapsed * aScale );
		}

		/// <summary>
		/// Selects one cell by its coordinates alone; SelectionDraw derives the frame from
		/// coordinates, so no rectangle is needed.
		/// </summary>
		public virtual void SelectCell(int aRow, int aCol)
		{
			FIsCellsSelected = true;
			FSelectionEnd = new Pair<int, int>(aRow, aCol);
			FSelectionStart = new Pair<int, int>(aRow, aCol);
			OnSelectionChanged();
		}

		/// <summary>
		/// Also drops the hot-tracked item; the selection event then reports an all-zero summary.
		/// </summary>
		public virtual void SelectionClear()
		{
			CurrentCaption = null;
			FIsCellsSelected = false;
			OnSelectionChanged();
		}

		/// <summary>
		/// Renders the data at the given pixel scroll offsets into the buffer and paints it to the
		/// window at once, without waiting for a paint message. Without format rules an empty list
		/// is used; with them the tooltip setting is taken from them. Disposal is checked before
		/// and after drawing, under the graphics lock.
		/// </summary>
		public void Redraw(OlapDataArray aData, int aRow, int aCol, List<HighlightRuleClass> aHighlightRules, FormatRulesClass aFormatRules,
		                   Hashtable aHighlightValues)
		{
			ScrollH = aCol;
			ScrollV = aRow;
			IntPtr handle = IntPtr.Zero;
			try
			{
				// The handle is read on the control's own thread through Invoke. Any exception,
				// such as no handle existing yet, leaves it zero, so only the buffer gets updated.
				handle = (IntPtr) Invoke(new Func<IntPtr>(HandleGet));
			}
			catch
			{
			}
			lock ( FGraphicsSync )
			{
				List<FormatRuleClass> formatRules;
				if ( aFormatRules != null )
				{
					GridProperties.ToolTipsShow = aFormatRules.ToolTipsShow;
					formatRules = aFormatRules.Rules;
				}
				else
				{
					formatRules = new List<FormatRuleClass>(0);
				}
				if ( Disposing || IsDisposed )
				{
					return;
				}
				DataDraw(BufferedGraphics, aData, new Rectangle(aCol, aRow, Width, Height), aHighlightRules, formatRules, aHighlightValues, Scale, false);
				if ( Disposing || IsDisposed )
				{
					return;
				}
				if ( handle != IntPtr.Zero )
				{
					// Painting through a Graphics for the window handle reuses OnPaint's
					// composition directly.
					using ( Graphics graphics = Graphics.FromHwnd(handle) )
					{
						OnPaint(new PaintEventArgs(graphics, ClientRectangle));
					}
				}
			}
		}

		private IntPtr HandleGet()
		{
			return Handle;
		}

		#region IToolTipControlClient Members

		/// <summary>
		/// Tooltips need both ShowHints and ToolTipShow, and ToolTipShow is false while the context
		/// menu is visible.
		/// </summary>
		bool IToolTipControlClient.ShowToolTips
		{
			get { return FShowHints && ToolTipShow; }
		}

		#endregion

		#region IActionListener Members

		/// <summary>
		/// For allowed actions, raises EventAction with the item of the last right-click; the
		/// result is always null.
		/// </summary>
		object IActionListener.ActionPerform(object aAction, object aParameter)
		{
			if ( !this.Actions.IsAllowed(aAction) )
			{
				return null;
			}
			if ( Events[EventOlapGridAction] != null )
			{
				( (EventHandlerOlapGridAction) ( Events[EventOlapGridAction] ) ).Invoke(FViewingItem, aAction, aParameter);
			}
			return null;
		}

		/// <summary>
		/// Actions count as read-only whenever the control is disabled.
		/// </summary>
		bool IActionListener.ReadOnly
		{
			get { return ( !( Enabled ) ); }
		}

		#endregion

		#endregion

		#region Properties

		/// <summary>
		/// Exposes the shared action glyph strip, indexed by ActionImage, to derived classes.
		/// </summary>
		protected static DevExpress.Utils.Images ActionImages
		{
			get { return FActionImages; }
		}

		/// <summary>
		/// The Graphics DataDraw paints into. Reading it takes the graphics lock, and Redraw also
		/// holds GraphicsSync for the whole drawing.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected Graphics BufferedGraphics
		{
			get
			{
				lock ( FGraphicsSync )
				{
					return bufGraphics;
				}
			}
		}

		/// <summary>
		/// Flags for rule-specific string formats: no wrapping, and trailing spaces measured, so
		/// the overflow check in DataDraw measures text on one line.
		/// </summary>
		protected virtual StringFormatFlags DefaultStringFormatFlags
		{
			get { return StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap; }
		}

		protected object GraphicsSync
		{
			get { return FGraphicsSync; }
		}

		protected virtual Color PropertiesColor
		{
			get { return Color.FromArgb(220, 220, 220); }
		}

		protected ArrayList ShowedItems
		{
			get { return FShowedItems; }
		}

		protected LockHelper Synchronizer
		{
			get { return FSynchronizer; }
		}

		/// <summary>
		/// False while the context menu is visible, so hints do not cover it.
		/// </summary>
		protected virtual bool ToolTipShow
		{
			get { return GridProperties.ToolTipsShow && !PopUpMenu.Visible; }
		}

		protected virtual Color TotalsColor
		{
			get { return Color.FromArgb(230, 227, 223); }
		}

		/// <summary>
		/// Ref to collection of actions, which performing within grid
		/// </summary>
		public FormsFramework.Common.Actions.ActionCollection Actions
		{
			get { return FActions; }
		}

		/// <summary>
		/// false - DrillByIsUnAvailable, true DrillByIsAvailable
		/// </summary>
		public bool CanDrillBy
		{
			get { return FCanDrillBy; }
			// Setting it updates the drill menus at once. They show only when drilling is allowed,
			// the grid is not in view mode and the data is actual.
			set
			{
				FCanDrillBy = value;
				bool drillAvailability = FCanDrillBy && !( FIsViewMode ) && ( IsActual );
				Actions.Visible(ACTION_DRILL_BY, drillAvailability);
				Actions.Visible(ACTION_DRILL_BY_ON_NEW_PAGE, drillAvailability);
				DrillBySubMenuItem.Visibility = DrillByOnNewPageMenuItem.Visibility =
				                                ( drillAvailability ? BarItemVisibility.Always : BarItemVisibility.Never );
			}
		}

		public bool CanDrillthrough
		{
			get { return FCanDrillthrough; }
			set
			{
				FCanDrillthrough = value;
				Actions.Visible(ACTION_DRILLTHROUGH, ( FCanDrillthrough ) && ( !( FIsViewMode ) ) && ( IsActual ));
			}
		}

		public OlapFramework.Common.ExportsAllowed CanExport
		{
			get { return FCanExport; }
			set { FCanExport = value; }
		}

		public bool CanFormatting
		{
			get { return FCanFormatting; }
			// The format action is visible only when formatting is allowed outside view mode.
			set
			{
				FCanFormatting = value;
				Actions.Visible(ACTION_FORMAT, ( !( FIsViewMode ) ) && ( FCanFormatting ));
			}
		}

		public bool CanHighlight
		{
			get { return FCanHighlight; }
			// The view-highlight action follows only this flag. The editing actions and the
			// submenu also need the grid to be in neither view mode.
			set
			{
				FCanHighlight = value;
				Actions.Visible(ACTION_HIGHLIGHT, FCanHighlight);
				bool availability = FCanHighlight && ( !( FIsHighlightViewMode ) ) && ( !( FIsViewMode ) );
				Actions.Visible(ACTION_QUICK_HIGHLIGHT, availability);
				Actions.Visible(ACTION_HIGHLIGHT_ADD, availability);
				Actions.Visible(ACTION_HIGHLIGHT_REMOVE, availability);
				Actions.Visible(ACTION_HIGHLIGHT_REMOVE_ALL, availability);
				( HighlightSubMenuItem ).Visibility = ( availability ? BarItemVisibility.Always : BarItemVisibility.Never );
			}
		}

		public bool CanOlapActions
		{
			get { return FCanOlapActions; }
			set
			{
				FCanOlapActions = value;
				Actions.Visible(ACTION_OLAP_ACTION, ( FCanOlapActions ) && ( !( FIsViewMode ) ) && ( IsActual ));
			}
		}

		public bool CanPrint
		{
			get { return FCanPrint; }
			set
			{
				FCanPrint = value;
				Actions.Visible(ACTION_PRINT, FCanPrint);
			}
		}

		public bool CanWriteBack
		{
			get { return FCanWriteBack; }
			set { FCanWriteBack = value; }
		}

		public EventHandlerSizingLineDraw EventHandlerSizingLineDraw
		{
			get { return new EventHandlerSizingLineDraw(SizingLineDraw); }
		}

		[DesignOnly(true)]
		public OlapGridProperties GridProperties
		{
			get { return FGridProperties; }
			set { FGridProperties = value; }
		}

		public int HintDelay
		{
			get { return FHintDelay; }
			set { FHintDelay = value; }
		}

		[DefaultValue(true)]
		public virtual bool IsActual
		{
			get { return FIsActual; }
			set { FIsActual = value; }
		}

		/// <summary>
		/// Reads true only in select mode. Turning it off drops an existing selection and repaints.
		/// </summary>
		[DefaultValue(false)]
		public bool IsCellsSelectionMode
		{
			get { return ( ( FIsCellsSelectionMode ) && ( FGridSelectionMode == GridSelectionMode.gsmSelect ) ); }
			set
			{
				FIsCellsSelectionMode = value;
				if ( ( !( FIsCellsSelectionMode ) ) && FIsCellsSelected )
				{
					FIsCellsSelected = false;
					OnSelectionChanged();
					Invalidate();
				}
			}
		}

		[DefaultValue(false)]
		public bool IsCellsSelected
		{
			get { return FIsCellsSelected; }
		}

		[DefaultValue(false)]
		public bool IsGridEdited
		{
			get { return FIsGridEdited; }
			set { FIsGridEdited = value; }
		}

		[DefaultValue(false)]
		public bool IsHighlightViewMode
		{
			get { return FIsHighlightViewMode; }
			set
			{
				FIsHighlightViewMode = value;
				bool availability = FCanHighlight && ( !( FIsHighlightViewMode ) ) && ( !( FIsViewMode ) );
				Actions.Visible(ACTION_QUICK_HIGHLIGHT, availability);
				Actions.Visible(ACTION_HIGHLIGHT_ADD, availability);
				Actions.Visible(ACTION_HIGHLIGHT_REMOVE, availability);
				Actions.Visible(ACTION_HIGHLIGHT_REMOVE_ALL, availability);
				( HighlightSubMenuItem ).Visibility = ( availability ? BarItemVisibility.Always : BarItemVisibility.Never );
			}
		}

		[DefaultValue(false)]
		public bool IsHotTrackMode
		{
			get { return FIsHotTrackMode; }
			set
			{
				FIsHotTrackMode = value;
				if ( !( FIsHotTrackMode ) )
				{
					DestroyTooltip();
				}
			}
		}

		[DefaultValue(true)]
		public bool IsResizingMode
		{
			get { return FIsResizingMode; }
			set { FIsResizingMode = value; }
		}

		public Pair<int, int> SelectionStartItem
		{
			get { return FSelectionStart; }
		}

		public Pair<int, int> SelectionEndItem
		{
			get { return FSelectionEnd; }
		}

		/// <summary>
		/// Changing the mode sets the default cursor for it and drops a selection outside select
		/// mode. Unless the new mode is write, it also cancels any grid edit on the panel, so the
		/// panel must already be set.
		/// </summary>
		public GridSelectionMode GridSelectionMode
		{
			get { return FGridSelectionMode; }
			set
			{
				this.FGridSelectionMode = value;
				Cursor = ( ( value == GridSelectionMode.gsmDrag ) ? Cursors.Hand : Cursors.Default );
				if ( ( value != GridSelectionMode.gsmSelect ) && FIsCellsSelected )
				{
					FIsCellsSelected = false;
					OnSelectionChanged();
					Invalidate();
				}
				if ( value != GridSelectionMode.gsmWrite )
				{
					FOlapPanel.GridEditCancel();
				}
			}
		}

		/// <summary>
		/// Menu visibility can be applied only once a BarManager exists. Before that the change is
		/// recorded, and the BarManager setter applies it.
		/// </summary>
		public bool IsViewMode
		{
			get { return FIsViewMode; }
			set
			{
				FIsViewMode = value;

				if ( isViewModeEstablished() )
				{
					establishViewMode();
					return;
				}
				establishPopUpMode(true);
			}
		}

		private bool isViewModeEstablished()
		{
			return ( BarManager != null );
		}

		/// <summary>
		/// Assigning a manager applies a view mode change that was recorded while no manager
		/// existed.
		/// </summary>
		public override DevExpress.XtraBars.BarManager BarManager
		{
			get { return base.BarManager; }
			set
			{
				base.BarManager = value;

				if ( ( value != null ) && isPopUpModeEstablished() )
				{
					establishViewMode();
				}
			}
		}

		private bool isPopUpModeEstablished()
		{
			return FIsPopUpModeEstablished;
		}

		private void establishPopUpMode(bool establish)
		{
			FIsPopUpModeEstablished = establish;
		}

		/// <summary>
		/// Reapplies every view-mode visibility rule to the menu actions and submenus and clears
		/// the pending flag. Unlike the right-click handler, it ignores IsActual and the clicked
		/// cell.
		/// </summary>
		private void establishViewMode()
		{
			establishPopUpMode(false);

			bool allow = !( FIsViewMode ) && ( FCanDrillBy );
			Actions.Visible(ACTION_DRILL_BY, allow);
			Actions.Visible(ACTION_DRILL_BY_ON_NEW_PAGE, allow);
			( DrillBySubMenuItem ).Visibility = ( DrillByOnNewPageMenuItem ).Visibility =
			                                    ( allow ? BarItemVisibility.Always : BarItemVisibility.Never );

			bool allowDrillthrough = !( FIsViewMode ) && ( FCanDrillthrough );
			bool allowOlapActions = !( FIsViewMode ) && ( FCanOlapActions );
			Actions.Visible(ACTION_DRILLTHROUGH, allowDrillthrough);
			Actions.Visible(ACTION_OLAP_ACTION, allowOlapActions);
			( ActionsSubMenuItem ).Visibility = ( allowOlapActions ? BarItemVisibility.Always : BarItemVisibility.Never );

			Actions.Visible(ACTION_FORMAT, ( !( FIsViewMode ) ) && ( FCanFormatting ));

			allow = ( FCanHighlight ) && ( !( FIsHighlightViewMode ) ) && ( !( FIsViewMode ) );
			Actions.Visible(ACTION_QUICK_HIGHLIGHT, allow);
			Actions.Visible(ACTION_HIGHLIGHT_ADD, allow);
			Actions.Visible(ACTION_HIGHLIGHT_REMOVE, allow);
			Actions.Visible(ACTION_HIGHLIGHT_REMOVE_ALL, allow);
			( HighlightSubMenuItem ).Visibility = ( allow ? BarItemVisibility.Always : BarItemVisibility.Never );
		}

		/// <summary>
		/// The pending keyboard target that is not yet drawn, or null; it is read under the
		/// selection lock.
		/// </summary>
		public Pair<int, int> MovedSelection
		{
			get
			{
				lock ( FSelectionSync )
				{
					return FMovedSelection;
				}
			}
		}

		public float Scale
		{
			get { return FScale; }
			set { FScale = value; }
		}

		public bool ShowHints
		{
			get { return FShowHints; }
			set { FShowHints = value; }
		}

		#endregion

		#region Events

		/// <summary>
		/// Handlers are stored in the control's Events list under the static keys, and each raise
		/// method reads them from there.
		/// </summary>
		public event EventHandlerActionsRequired EventActionsRequired
		{
			add { Events.AddHandler(EventActionsRequiredKey, value); }
			remove { Events.RemoveHandler(EventActionsRequiredKey, value); }
		}

		public event EventHandlerOlapGridAction EventAction
		{
			add { Events.AddHandler(EventOlapGridAction, value); }
			remove { Events.RemoveHandler(EventOlapGridAction, value); }
		}

		public event OlapFramework.EventHandlerCaptionsRequired EventCaptionsRequired
		{
			add { Events.AddHandler(EventCaptionsRequiredKey, value); }
			remove { Events.RemoveHandler(EventCaptionsRequiredKey, value); }
		}

		public event EventHandlerDragInGrid EventDragInGrid
		{
			add { Events.AddHandler(EventDragInGridKey, value); }
			remove { Events.RemoveHandler(EventDragInGridKey, value); }
		}

		public event EventHandlerDrillByRequired EventDrillByRequired
		{
			add { Events.AddHandler(EventDrillByRequiredKey, value); }
			remove { Events.RemoveHandler(EventDrillByRequiredKey, value); }
		}

		public event EventHandlerNavigationKey EventNavigationKey
		{
			add { Events.AddHandler(EventNavigationKeyKey, value); }
			remove { Events.RemoveHandler(EventNavigationKeyKey, value); }
		}

		public event EventHandlerGridSelectionChanged EventSelectionChanged
		{
			add { Events.AddHandler(EventGridSelectionChanged, value); }
			remove { Events.RemoveHandler(EventGridSelectionChanged, value); }
		}

		public event EventHandlerSizingLineDraw EventSizingLineDraw
		{
			add { Events.AddHandler(EventSizingLineDrawKey, value); }
			remove { Events.RemoveHandler(EventSizingLineDrawKey, value); }
		}

		#endregion

		#region Popup Menu members

		/// <summary>
		/// Disabled placeholder in the actions submenu, created on first use. PopupMenu_PopupShow
		/// keeps it and hides it only while real actions are listed.
		/// </summary>
		private AdvancedBarButtonItem NoActionsMenuItem
		{
			get
			{
				if ( FNoActionsMenuItem == null )
				{
					FNoActionsMenuItem = BarManagerHolder.AdvancedBarButtonItemCreate();
					FNoActionsMenuItem.ResourceID = "Common_PopUpMenu_NoActions";
					FNoActionsMenuItem.Name = "NoActions";
					FNoActionsMenuItem.Enabled = false;
				}
				return FNoActionsMenuItem;
			}
		}

		/// <summary>
		/// Created on first use. Its Popup and CloseUp events rebuild and reset its content each
		/// time it opens.
		/// </summary>
		private AdvancedBarSubItem ActionsSubMenuItem
		{
			get
			{
				if ( FActionsSubMenuItem == null )
				{
					FActionsSubMenuItem = BarManagerHolder.AdvancedBarSubItemCreate();
					FActionsSubMenuItem.ResourceID = "Common_PopUpMenu_Actions";
					FActionsSubMenuItem.CloseUp += PopupMenu_PopupCloseUp;
					FActionsSubMenuItem.Popup += PopupMenu_PopupShow;
				}
				return FActionsSubMenuItem;
			}
		}

		private AdvancedBarSubItem DrillBySubMenuItem
		{
			get
			{
				if ( FDrillBySubMenuItem == null )
				{
					FDrillBySubMenuItem = BarManagerHolder.AdvancedBarSubItemCreate();
					FDrillBySubMenuItem.ResourceID = "OlapGrid_PopUpMenu_DrillBy";
				}
				return FDrillBySubMenuItem;
			}
		}

		private AdvancedBarSubItem DrillByOnNewPageMenuItem
		{
			get
			{
				if ( FDrillByOnNewPageSubMenuItem == null )
				{
					FDrillByOnNewPageSubMenuItem = BarManagerHolder.AdvancedBarSubItemCreate();
					FDrillByOnNewPageSubMenuItem.ResourceID = "Common_PopUpMenu_DrillByOnNewPage";
				}
				return FDrillByOnNewPageSubMenuItem;
			}
		}

		private AdvancedBarSubItem HighlightSubMenuItem
		{
			get
			{
				if ( FHighlightSubMenuItem == null )
				{
					FHighlightSubMenuItem = BarManagerHolder.AdvancedBarSubItemCreate();
					FHighlightSubMenuItem.ResourceID = "OlapGrid_PopUpMenu_Highlight";
					FHighlightSubMenuItem.Glyph = ActionImages[(int) ActionImage.aiHighlight];
				}
				return FHighlightSubMenuItem;
			}
		}

		/// <summary>
		/// Built once on first access, so it uses the BarManager, drill-by lists, view mode and
		/// highlight mode in effect at that moment. Later changes only show, hide or enable the
		/// items already present. The drill-by submenus are filled from DrillByRequired only if
		/// drilling is allowed when the menu is built.
		/// </summary>
		private PopupMenu PopUpMenu
		{
			get
			{
				if ( FPopUpMenu == null )
				{
					FPopUpMenu = new PopupMenu(BarManager);

					FPopUpMenu.AddItem(DrillBySubMenuItem);

					if ( ( CanDrillBy ) && !( IsViewMode ) )
					{
						ControlUtils.BSIDrillByCreate(DrillBySubMenuItem, DrillByRequired(), DrillByActionClick, BarManagerHolder);
					}

					FPopUpMenu.AddItem(DrillByOnNewPageMenuItem);

					if ( ( CanDrillBy ) && !( IsViewMode ) )
					{
						ControlUtils.BSIDrillByCreate(DrillByOnNewPageMenuItem, DrillByRequired(),
						                              delegate(object x, ItemClickEventArgs y) { EventOlapGridActionExecute(FViewingItem, ACTION_DRILL_BY_ON_NEW_PAGE, y.Item.Tag); }, BarManagerHolder);
					}

					// Drillthrough starts a new group after the two drill-by submenus.
					BarItemLink menuItemLink = FPopUpMenu.AddItem(MenuItemGet(ACTION_DRILLTHROUGH, "OlapGrid_PopUpMenu_Drillthrough", ActionImage.aiDrillthrough));
					menuItemLink.BeginGroup = true;

					FPopUpMenu.AddItem(ActionsSubMenuItem);
					ActionsSubMenuItem.AddItem(this.NoActionsMenuItem);

					// With highlighting editable, the submenu gets fifteen quick highlight
					// swatches named 0 to E in hex, in groups of five. Clicking one raises the
					// quick highlight action with that name. Otherwise only a view highlight item
					// is added.
					if ( !( this.FIsHighlightViewMode ) && !( this.FIsViewMode ) )
					{
						FPopUpMenu.AddItem(HighlightSubMenuItem).BeginGroup = true;

						this.FQuickHighlightItems = new List<AdvancedBarButtonItem>();
						for ( int highlightImageNumber = 0; highlightImageNumber <= 14; highlightImageNumber++ )
						{
							string popupMenuItemResourceId =
								string.Format("OlapGrid_PopUpMenu_Highlight_QuickHighlight_{0:X1}", highlightImageNumber);
							AdvancedBarButtonItem popupItem = BarManagerHolder.AdvancedBarButtonItemCreate();
							popupItem.ResourceID = popupMenuItemResourceId;
							popupItem.Name = highlightImageNumber.ToString("X1", CultureInfo.InvariantCulture);
							popupItem.ItemClick +=
								( (eventSender, eventArgs) => EventOlapGridActionExecute(FViewingItem, ACTION_QUICK_HIGHLIGHT, eventArgs.Item.Name) );
							popupItem.Glyph = QuickHighlightImages[highlightImageNumber];
							BarItemLink link = HighlightSubMenuItem.AddItem(popupItem);
							link.BeginGroup = ( highlightImageNumber % 5 == 0 );

							this.FQuickHighlightItems.Add(popupItem);
						}

						BarItemLink linkAddItem = HighlightSubMenuItem.AddItem(MenuItemGet(ACTION_HIGHLIGHT_ADD, "OlapGrid_PopUpMenu_Highlight_AddHighlight"));
						linkAddItem.BeginGroup = true;

						HighlightSubMenuItem.AddItem(MenuItemGet(ACTION_HIGHLIGHT, "OlapGrid_PopUpMenu_Highlight_EditHighlight"));

						BarItemLink link2 =
							HighlightSubMenuItem.AddItem(MenuItemGet(ACTION_HIGHLIGHT_REMOVE, "OlapGrid_PopUpMenu_Highlight_HighlightRemove"));
						link2.BeginGroup = true;

						HighlightSubMenuItem.AddItem(MenuItemGet(ACTION_HIGHLIGHT_REMOVE_ALL,
						                                         "OlapGrid_PopUpMenu_Highlight_HighlightRemoveAll"));
					}
					else
					{
						BarItemLink link = FPopUpMenu.AddItem(MenuItemGet(ACTION_HIGHLIGHT,
						                                                  "OlapGrid_PopUpMenu_Highlight_ViewHighlight", ActionImage.aiHighlight));
						link.BeginGroup = true;
					}

					FPopUpMenu.AddItem(MenuItemGet(ACTION_FORMAT, OlapGrid_PopUpMenu_Format, ActionImage.aiFormat));

					// The export items form their own group, and the Open XML Excel item reuses
					// the HTML export glyph.
					BarItemLink hrLink = FPopUpMenu.AddItem(MenuItemGet(ACTION_EXPORT_HTML, "OlapGrid_PopUpMenu_ExportToHTML",
					                                                    ActionImage.aiExportHTML));
					hrLink.BeginGroup = true;

					FPopUpMenu.AddItem(MenuItemGet(ACTION_EXPORT_OPEN_XML_EXCEL,
					                               "OlapGrid_PopUpMenu_ExportToOpenXmlExcel", ActionImage.aiExportHTML));

					FPopUpMenu.AddItem(MenuItemGet(ACTION_EXPORT_ODS, "OlapGrid_PopUpMenu_ExportToODS",
					                               ActionImage.aiExportODS));

					FPopUpMenu.AddItem(MenuItemGet(ACTION_EXPORT_RTF, "OlapGrid_PopUpMenu_ExportToRTF",
					                               ActionImage.aiExportRTF));

					FPopUpMenu.AddItem(MenuItemGet(ACTION_EXPORT_PDF, "OlapGrid_PopUpMenu_ExportToPDF",
					                               ActionImage.aiExportPDF));

					BarItemLink link8 = FPopUpMenu.AddItem(MenuItemGet(ACTION_PRINT, "OlapGrid_PopUpMenu_Print", ActionImage.aiPrint));
					link8.BeginGroup = true;
				}
				return FPopUpMenu;
			}
		}

		#endregion
	}
}
