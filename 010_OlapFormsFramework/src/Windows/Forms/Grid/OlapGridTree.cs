/*
 * Draws one header axis of an OLAP grid as a tree of member cells and turns clicks on it into
 * actions raised through EventAction. Redraw and Print lead to OlapGridTreeDraw, which collects
 * per-level sizes and then has TreeDrawChildren and TreeDraw recurse through the nodes, placing
 * each with RectangleGet. Horizontal decides which axis holds one size per level and which holds a
 * single per-leaf size. Drawing fills FItemDrawsList with icon areas that OnMouseDown hit-tests. A
 * right-click stores the node in FItemTree and prepares the lazily built popup menu, whose
 * handlers raise actions against that node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;

using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraBars;

using FormsFramework.Common.Actions;
using FormsFramework.Windows.Forms;

using FrameworkBase.Collections;
using FrameworkBase.Exceptions;

using OlapFormsFramework.Common.EventArguments;
using OlapFormsFramework.Designers;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;

using OlapFramework.Data;
using OlapFramework.Olap.MDX.Configuration;
using OlapFramework.Olap.Metadata;

using Orientation = OlapFormsFramework.Windows.Forms.Grid.Formatting.Orientation;

namespace OlapFormsFramework.Windows.Forms.Grid
	{
	#region OlapGridTree

	/// <summary>
	/// Sealed header-tree control. It is also an IActionListener, so actions routed from outside
	/// the popup menu arrive in ActionPerform and are raised against the last right-clicked node.
	/// </summary>
	[Designer(typeof(OlapGridTreeDesigner))]
	public sealed class OlapGridTree : OlapGrid, IActionListener
		{
		#region Member Constants

		/// <summary>
		/// Action keys. They are passed to Actions.Visible and Actions.Enable to drive menu state,
		/// and are sent unchanged as the action argument of EventAction.
		/// </summary>
		public const String ACTION_EXPAND = "Expand";
		public const String ACTION_COLLAPSE = "Collapse";
		public const String ACTION_DRILL_UP = "DrillUp";
		public const String ACTION_DRILL_DOWN = "DrillDown";
		public const String ACTION_HIDE_ITEM = "HideItems";
		public const String ACTION_HIDE_SIBLINGS = "HideSiblings";
		public const String ACTION_SHOW_ALL_CHILDREN = "ShowAllChildren";
		public const String ACTION_SHOW_LEVEL = "ShowLevel";
		public const String ACTION_MEMBER_SELECTOR = "MemberSelector";
		public const String ACTION_QUICK_CALCULATION_ADD = "QuickCalculationAdd";
		public const String ACTION_SORT_ADD = "SortAdd";
		public const String ACTION_SORT_REMOVE_ALL = "SortRemoveAll";
		public const String ACTION_SORT_DEACTIVATE_ALL = "SortDeactivateAll";
		public const String ACTION_SORT_ACTIVATE_ALL = "SortActivateAll";
		public const String ACTION_QUICK_SORT = "QuickSort";
		public const String ACTION_FILTER_ADD = "FilterAdd";
		public const String ACTION_FILTER_REMOVE_ALL = "FilterRemoveAll";
		public const String ACTION_FILTER_DEACTIVATE_ALL = "FilterDeactivateAll";
		public const String ACTION_FILTER_ACTIVATE_ALL = "FilterActivateAll";
		public const String ACTION_QUICK_FILTER = "QuickFilter";

		#endregion

		#region Member Types

		/// <summary>
		/// Pairs the on-screen rectangle of one expand/collapse icon with the node it belongs to.
		/// TreeDraw creates these entries and OnMouseDown tests the click point against them.
		/// </summary>
		private sealed class OlapGridTreeDrawItem
			{
			#region Member Fields
			/// <summary>
			/// Already clipped to the node's visible cell when TreeDraw stores it, so a half-hidden
			/// icon only reacts inside the visible part.
			/// </summary>
			private readonly Rectangle FItemPosition;
			private readonly OlapDataTree FItemTree;
			#endregion

			#region Member Methods
			public OlapGridTreeDrawItem(Rectangle aItemPosition, OlapDataTree aItemTree)
				{
				FItemPosition = aItemPosition;
				FItemTree = aItemTree;
				}

			public Rectangle ItemPositionGet()
				{
				return FItemPosition;
				}

			public OlapDataTree ItemTreeGet()
				{
				return FItemTree;
				}
			#endregion
			}

		#endregion

		#region Member Variables

		/// <summary>
		/// Static keys into the control's Events list, one per public event. Each add/remove
		/// accessor and raise helper uses the same key to find its delegate.
		/// </summary>
		private static readonly Object FEventHierarchySelectionNotify = new Object();
		private static readonly Object FEventAction = new Object();
		private static readonly Object FEventActionsRequired = new Object();
		private static readonly Object FEventDrillByRequired = new Object();
		private static readonly Object FEventLevelsRequired = new Object();
		/// <summary>
		/// Fallback 13×13 plus/minus images. OlapGridTreeDraw uses them when the skin yields no
		/// image list or fewer than two images; index 0 is the expand image and index 1 the
		/// collapse image.
		/// </summary>
		private static readonly Images FImagesDefault = AdvancedImageCollection.ImageCollectionGet(typeof(OlapGridTree), new Size(13, 13)).Images;

		/// <summary>
		/// Filled by CreateQuickSort when the menu is built. OnMouseUp enables or disables every
		/// entry together, depending on whether the clicked node is a leaf.
		/// </summary>
		private readonly ArrayList FQuickSortItems = new ArrayList();
		/// <summary>
		/// Filled by CreateQuickFilter. OnMouseUp shows or hides all of these entries together,
		/// using the same leaf-only rule as the quick sorts.
		/// </summary>
		private readonly IList<AdvancedBarButtonItem> FQuickFilterItems = new List<AdvancedBarButtonItem>();

		/// <summary>
		/// Popup menu items, each created on first use by its matching *Get method. Code therefore
		/// reaches them through those methods rather than through the fields.
		/// </summary>
		private AdvancedBarButtonItem FMenuItemNoActions;
		private AdvancedBarSubItem FMenuItemOlapActions;
		private AdvancedBarSubItem FMenuItemDrillBy;
		private AdvancedBarSubItem FMenuItemDrillByOnNewPage;
		private AdvancedBarSubItem FMenuItemCalculations;
		private AdvancedBarSubItem FMenuItemShowLevel;
		private AdvancedBarSubItem FMenuItemSort;
		private AdvancedBarSubItem FMenuItemFilter;

		/// <summary>
		/// Feature switches, all on by default. Most setters also update the matching action and
		/// menu visibility at once, and OnMouseUp rereads the fields on every right-click.
		/// </summary>
		private bool FCanCalculations = true;
		private bool FCanCollapseExpand = true;
		private bool FCanDrillBy = true;
		private bool FCanNavigate = true;
		private bool FCanSortFilter = true;
		private bool FCanMemberSelector = true;
		private bool FCanOlapActions = true;

		/// <summary>
		/// Lock taken by size collection, size lookup and update, measuring and drawing. It keeps
		/// the size lists and level lists consistent while one of them is being rebuilt.
		/// </summary>
		private readonly Object FGraphicsSync = new Object();
		/// <summary>
		/// Expand/collapse hit areas from the last screen draw. It is cleared at the start of each
		/// non-print draw and filled only by TreeDraw.
		/// </summary>
		private readonly ArrayList FItemDrawsList = new ArrayList();
		/// <summary>
		/// Hierarchy names whose nodes get no expand/collapse icon even when they can expand or
		/// collapse. Null lets every hierarchy show icons.
		/// </summary>
		private List<String> FCantCollapseExpandHierarchies;
		/// <summary>
		/// Both images are reloaded from the skin (or the defaults) on each screen draw, before
		/// TreeDraw picks one per node.
		/// </summary>
		private Image FImageCollapse;
		private Image FImageExpand;
		/// <summary>
		/// Level name for each level index, rebuilt by CollectColSizes or CollectRowSizes.
		/// CollectNewPageLevels reads it, and the size setters use it to key FNameSizesDic.
		/// </summary>
		private readonly List<String> FNameLevelsList = new List<String>();
		/// <summary>
		/// Level indexes that start a new group of level names, as found by CollectNewPageLevels.
		/// It is locked on itself because the level-test helpers are called from several paths.
		/// </summary>
		private readonly List<Int32> FNewPageLevelsList = new List<Int32>();
		/// <summary>
		/// Size objects keyed by level name. A size the user set follows its level when levels are
		/// rebuilt, reordered or come back after being gone.
		/// </summary>
		private readonly NameValueCollectionEx FNameSizesDic = new NameValueCollectionEx();

		/// <summary>
		/// A 1×1 bitmap that exists only to give FGraphics a surface, so CollapsedCorrect can
		/// measure text without any window or paint event.
		/// </summary>
		private readonly Bitmap FBitmap = new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
		private readonly Graphics FGraphics;
		/// <summary>
		/// When true, leaves run left to right, each ColSizes[0].Collapsed wide, and levels stack
		/// as rows sized by RowSizes. When false, levels are columns sized by ColSizes and leaves
		/// are rows.
		/// </summary>
		private Boolean FHorizontal;
		/// <summary>
		/// Maps a level position to the level whose size applies there. Each draw resets it to
		/// 0..Level-1, then RectangleGet overwrites entries for nodes shown before the tree or
		/// after properties. The size getters and setters read it.
		/// </summary>
		private readonly List<Int32> FLevelNumbersList = new List<Int32>();
		private OlapPanel FOlapPanel;
		/// <summary>
		/// Built once by MenuActionsGet. Later right-clicks only change the enabled and visible
		/// state of its items and the contents of some submenus.
		/// </summary>
		private DevExpress.XtraBars.PopupMenu FMenuActions;
		/// <summary>
		/// Node under the last right-click that hit a regular visible item, or null after a
		/// right-click that missed. Every menu handler and ActionPerform raise their action against
		/// it.
		/// </summary>
		private OlapDataTree FItemTree;
		/// <summary>
		/// Actions fetched the last time the Actions submenu opened. DrillByItemClick looks them up
		/// by the clicked item's name, which OlapActionsPopup set to the action ID.
		/// </summary>
		private OlapActionCollectionBase FOlapActions;

		#endregion

		#region Member Events
		#region EventAction

		/// <summary>
		/// Carries the node, the action key, an action-specific state and the Horizontal flag.
		/// EventActionRaise wraps any exception from a handler.
		/// </summary>
		public event EventHandlerOlapGridTreeAction EventAction
			{
			add		{	Events.AddHandler(FEventAction, value);	}
			remove	{	Events.RemoveHandler(FEventAction, value);	}
			}
		#endregion

		#region EventActionsRequired

		/// <summary>
		/// Queried by OlapActionsPopup each time the Actions submenu opens. The handler fills the
		/// Actions property of the arguments; with no subscriber the submenu shows only its
		/// placeholder.
		/// </summary>
		public event EventHandlerActionsRequired EventActionsRequired
			{
			add		{	Events.AddHandler(FEventActionsRequired, value);	}
			remove	{	Events.RemoveHandler(FEventActionsRequired, value);	}
			}
		#endregion

		#region EventDrillByRequired

		/// <summary>
		/// Queried only while MenuActionsGet builds the menu, to fill both Drill By submenus.
		/// Changes made later do not reach the menu.
		/// </summary>
		public event EventHandlerDrillByRequired EventDrillByRequired
			{
			add		{	Events.AddHandler(FEventDrillByRequired, value);	}
			remove	{	Events.RemoveHandler(FEventDrillByRequired, value);	}
			}
		#endregion

		#region EventHierarchySelectionNotify

		/// <summary>
		/// The handler returns a bool. OnMouseUp uses it to further restrict hide-item,
		/// hide-siblings and show-all-children for the clicked node's hierarchy.
		/// </summary>
		public event EventHandlerHierarchySelectionNotify EventHierarchySelectionNotify
			{
			add		{	Events.AddHandler(FEventHierarchySelectionNotify, value);	}
			remove	{	Events.RemoveHandler(FEventHierarchySelectionNotify, value);	}
			}
		#endregion

		#region EventLevelsRequired

		/// <summary>
		/// Queried on every right-click of a non-measure node to rebuild the Show Level submenu. A
		/// null result disables that submenu.
		/// </summary>
		public event EventHandlerLevelsRequired EventLevelsRequired
			{
			add		{	Events.AddHandler(FEventLevelsRequired, value);	}
			remove	{	Events.RemoveHandler(FEventLevelsRequired, value);	}
			}
		#endregion
		#endregion

		#region Member Properties
		public bool CanCalculations
			{
			get	{	return FCanCalculations;	}
			set	{	FCanCalculations = value;	}
			}

		/// <summary>
		/// Turning this off hides the collapse/expand actions. TreeDraw also stops drawing icons,
		/// so no new hit areas are recorded.
		/// </summary>
		public bool CanCollapseExpand
			{
			get	{	return FCanCollapseExpand;	}
			set
				{
				FCanCollapseExpand = value;
				Actions.Visible(ACTION_COLLAPSE, value);
				Actions.Visible(ACTION_EXPAND, value);
				}
			}

		/// <summary>
		/// Visibility also requires IsActual. The flag is read once more when MenuActionsGet first
		/// builds the menu: the Drill By submenus are filled only if it is true at that moment.
		/// </summary>
		public bool CanDrillBy
			{
			get	{	return FCanDrillBy;	}
			set
				{
				FCanDrillBy = value;
				Actions.Visible(ACTION_DRILL_BY, value && IsActual);
				Actions.Visible(ACTION_DRILL_BY_ON_NEW_PAGE, value && IsActual);
				MenuItemDrillByGet().Visibility = MenuItemDrillByOnNewPageGet().Visibility = value && IsActual ? BarItemVisibility.Always : BarItemVisibility.Never;
				}
			}

		/// <summary>
		/// Only the visibility changes here. OnMouseUp also hides the member selector when the
		/// hierarchy's control type is Set or None.
		/// </summary>
		public bool CanMemberSelector
			{
			get	{	return FCanMemberSelector;	}
			set
				{
				FCanMemberSelector = value;
				Actions.Visible(ACTION_MEMBER_SELECTOR, value && IsActual);
				}
			}

		/// <summary>
		/// Covers drill up and down, hiding and show-all-children, plus the Show Level submenu. All
		/// of them are shown only while the grid is actual.
		/// </summary>
		public bool CanNavigate
			{
			get	{	return FCanNavigate;	}
			set
				{
				FCanNavigate = value;
				Actions.Visible(ACTION_DRILL_UP, value && IsActual);
				Actions.Visible(ACTION_DRILL_DOWN, value && IsActual);
				Actions.Visible(ACTION_HIDE_ITEM, value && IsActual);
				Actions.Visible(ACTION_HIDE_SIBLINGS, value && IsActual);
				Actions.Visible(ACTION_SHOW_ALL_CHILDREN, value && IsActual);
				MenuItemShowLevelGet().Visibility = value && IsActual ? BarItemVisibility.Always : BarItemVisibility.Never;
				}
			}

		/// <summary>
		/// Unlike the navigation switches, this one ignores IsActual: the sort and filter actions
		/// and submenus follow the value alone.
		/// </summary>
		public bool CanSortFilter
			{
			get	{	return FCanSortFilter;	}
			set
				{
				FCanSortFilter = value;
				Actions.Visible(ACTION_SORT_ADD, value);
				Actions.Visible(ACTION_SORT_REMOVE_ALL, value);
				Actions.Visible(ACTION_SORT_DEACTIVATE_ALL, value);
				Actions.Visible(ACTION_SORT_ACTIVATE_ALL, value);
				Actions.Visible(ACTION_QUICK_SORT, value);
				MenuItemSortGet().Visibility = value ? BarItemVisibility.Always : BarItemVisibility.Never;
				Actions.Visible(ACTION_FILTER_ADD, value);
				Actions.Visible(ACTION_FILTER_REMOVE_ALL, value);
				Actions.Visible(ACTION_FILTER_DEACTIVATE_ALL, value);
				Actions.Visible(ACTION_FILTER_ACTIVATE_ALL, value);
				Actions.Visible(ACTION_QUICK_FILTER, value);
				MenuItemFilterGet().Visibility = value ? BarItemVisibility.Always : BarItemVisibility.Never;
				}
			}

		/// <summary>
		/// Tested by TreeDraw against each node's NameHierchy. The list is stored by reference, so
		/// later changes to it affect the next draw.
		/// </summary>
		public List<String> CantCollapseExpandHierarchies
			{
			get	{	return FCantCollapseExpandHierarchies;	}
			set	{	FCantCollapseExpandHierarchies = value;	}
			}

		/// <summary>
		/// Shows or hides the OLAP Actions submenu. The submenu's contents are fetched separately
		/// on each popup.
		/// </summary>
		public bool CanOlapActions
			{
			get	{	return FCanOlapActions;	}
			set
				{
				FCanOlapActions = value;
				Actions.Visible(ACTION_OLAP_ACTION, value && IsActual);
				MenuItemOlapActionsGet().Visibility = value && IsActual ? BarItemVisibility.Always : BarItemVisibility.Never;
				}
			}

		/// <summary>
		/// Also chooses the row or column captions of the sort and filter items. Those captions are
		/// fixed when the menu is first built, so changing this later does not relabel them.
		/// </summary>
		[DefaultValue(false)]
		public Boolean Horizontal
			{
			get	{	return FHorizontal;	}
			set	{	FHorizontal = value;	}
			}

		/// <summary>
		/// MeasureTrailingSpaces makes measured widths include trailing blanks. LineLimit draws
		/// only lines that fit completely inside the layout rectangle.
		/// </summary>
		protected override System.Drawing.StringFormatFlags DefaultStringFormatFlags
			{
			get	{	return System.Drawing.StringFormatFlags.MeasureTrailingSpaces | System.Drawing.StringFormatFlags.LineLimit;	}
			}

		#region ToolTipShow

		/// <summary>
		/// Tooltips are suppressed while the popup menu is open. Reading the menu through
		/// MenuActionsGet builds it on the first query.
		/// </summary>
		protected override Boolean ToolTipShow
			{
			get
				{	if(!GridProperties.ToolTipsShow)	return false;
					return !MenuActionsGet().Visible;
				}
			}
		#endregion

		#region TotalsColor

		protected override Color TotalsColor
			{
			get	{	return Color.FromArgb(255, 175, 169, 154);	}
			}
		#endregion
		#endregion

		#region Member Methods
		#region constructor

		/// <summary>
		/// FGraphics is created from the 1×1 bitmap and used only for text measurement. Dispose
		/// releases it before the bitmap it draws on.
		/// </summary>
		public OlapGridTree(OlapPanel aParent) : base(aParent)
			{
			Synchronizer.ConstraintAdd(FItemDrawsList, FGraphicsSync);
			FOlapPanel = aParent;
			FGraphics = Graphics.FromImage(FBitmap);
			}
		#endregion

		#region FormatRulesGet
		/// <summary>
		/// The axis that holds levels decides the rule set: column rules when horizontal, row rules
		/// otherwise. Missing rules give an empty list, so callers can always iterate.
		/// </summary>
		private List<FormatRuleClass> FormatRulesGet()
			{
			FormatRulesClass lRules = Horizontal ? FOlapPanel.ColumnFormatRules : FOlapPanel.RowFormatRules;
			if(lRules == null)
				return new List<FormatRuleClass>(0);

			return lRules.Rules;
			}
		#endregion

		#region ColSizeGet
		/// <summary>
		/// In a vertical tree, finds the level column whose right edge first reaches aRight,
		/// scanning from the outermost level inward. With level widths 60, 80 and 100 for levels 0,
		/// 1 and 2, the sums are 100 then 180, so aRight = 150 returns 80.
		/// </summary>
		protected override int ColSizeGet(int aRight)
			{
			lock(FGraphicsSync)
				{
				if(Horizontal)	return base.ColSizeGet(aRight);

				int lPos = 0;
				for(int lIndex = GridProperties.ColSizes.Count - 1; lIndex >= 0; lIndex--)
					{
					// Goes through FLevelNumbersList when it has an entry for this position, so
					// positions that RectangleGet remapped report the level actually drawn there.
					int lSpanIndex = (this.FLevelNumbersList != null && this.FLevelNumbersList.Count > lIndex) ? this.FLevelNumbersList[lIndex] : lIndex;
					lPos += GridProperties.ColSizes[lSpanIndex][IsNotNewPageLevel(lSpanIndex)];
					if(lPos >= aRight)
						return GridProperties.ColSizes[lSpanIndex][IsNotNewPageLevel(lSpanIndex)];
					}

				// A point beyond every level column falls back to the base grid's lookup.
				return base.ColSizeGet(aRight);
				}
			}
		#endregion

		#region ColSizeSet
		/// <summary>
		/// Uses the same scan as ColSizeGet to find the column under aRight, then writes aColSize
		/// into it. Horizontal trees use the base grid's single column size instead.
		/// </summary>
		protected override void ColSizeSet(int aColSize, int aRight, bool aDoRedraw)
			{
			lock(FGraphicsSync)
				{
				if(Horizontal)
					{
					base.ColSizeSet(aColSize, aRight, aDoRedraw);
					return;
					}

				int lPos = 0;
				for (int lIndex = GridProperties.ColSizes.Count - 1; lIndex >= 0; lIndex--)
					{
					int lSpanIndex = (this.FLevelNumbersList != null && this.FLevelNumbersList.Count > lIndex) ? this.FLevelNumbersList[lIndex] : lIndex;
					Boolean lAutoSize = IsNotNewPageLevel(lSpanIndex);
					lPos += GridProperties.ColSizes[lSpanIndex][lAutoSize];
					if (lPos >= aRight)
						{
						// A level that starts a new-page group loses AutoSize. CollectColSizes
						// then stops recomputing its Collapsed size with CollapsedCorrect and
						// CompleteSizes, so the user's width sticks.
						if(!lAutoSize)
							GridProperties.ColSizes[lSpanIndex].AutoSize = false;
						GridProperties.ColSizes[lSpanIndex][lAutoSize] = aColSize;
						// Stored under the level's name too, so the next size collection, which
						// rebuilds the list from FNameSizesDic, keeps this width.
						FNameSizesDic[FNameLevelsList[lSpanIndex]] = GridProperties.ColSizes[lSpanIndex];
						break;
						}
					}

				GridProperties.OnPropertyChanged(aDoRedraw);
				}
			}
		#endregion

		#region CollectLevels
		/// <summary>
		/// Walks from one full-depth leaf up to the root, adding one entry per node keyed by its
		/// Level. Leaves are level 0 and the root has the highest key. A repeated level on the path
		/// makes Add throw.
		/// </summary>
		private static SortedDictionary<int, OlapDataTree> CollectLevels(OlapDataTree aData)
			{
			SortedDictionary<int, OlapDataTree> lDic = new SortedDictionary<int, OlapDataTree>();

			OlapDataTree lNode = LeafAtLevelGet(aData);
			while(lNode != null)
				{
				lDic.Add(lNode.Level, lNode);
				lNode = lNode.Parent;
				}

			// Looks up the entry keyed Count-1. For a path with levels 0, 1, 2 and 3, Count is 4
			// and key 3 is found.
			if (lDic[lDic.Count - 1].Level != lDic.Count - 1)
				throw new ExceptionFramework("Some levels are missing in OlapDataTree");

			return lDic;
			}
		#endregion

		#region LeafAtLevelGet
		/// <summary>
		/// Returns the first leaf whose Depth equals the root's Level, so the parent walk in
		/// CollectLevels passes every level. If there is none, aData is returned and the walk
		/// covers only the root and its ancestors.
		/// </summary>
		private static OlapDataTree LeafAtLevelGet(OlapDataTree aData)
			{
			foreach(OlapDataTree lLeaf in aData.Leafs)
				if(lLeaf.Depth == aData.Level)
					return lLeaf;

			return aData;
			}
		#endregion

		#region CompleteSizes
		/// <summary>
		/// For each auto-sized level that starts a group, raises Collapsed to the largest Collapsed
		/// of the later levels in its group, minus the Expanded sizes in between. With Collapsed
		/// 50, 120, 90 and Expanded 30 and 20 at indexes 1 and 2, the candidates are 50, 120-30 =
		/// 90 and 90-20-30 = 40, so 90.
		/// </summary>
		private void CompleteSizes(List<ColRowSize> aSizes)
			{
			Int32 lCount = aSizes.Count;

			for(Int32 lIndex = 0; lIndex < lCount; lIndex++)
				{
				if (aSizes[lIndex].AutoSize && IsNewPageLevel(lIndex))
					{
					Int32 lMax = aSizes[lIndex].Collapsed;
					// Stops at the next group start, so a group's start level only takes on sizes
					// from its own group.
					for(Int32 lIndex2 = lIndex + 1; lIndex2 < lCount && IsNotNewPageLevel(lIndex2); lIndex2++)
						{
						Int32 lCosting = aSizes[lIndex2].Collapsed;
						for (Int32 lIndex3 = lIndex2; lIndex3 > lIndex; lIndex3--)
							lCosting -= aSizes[lIndex3].Expanded;

						if(lCosting > lMax) lMax = lCosting;
						}

					aSizes[lIndex].Collapsed = lMax;
					}
				}
			}
		#endregion

		#region CollapsedCorrect
		/// <summary>
		/// Computes the collapsed size of one level. It finds that level's format rule, keyed by
		/// member name for measures and by level name otherwise, then either measures the widest
		/// text or uses a default size.
		/// </summary>
		private void CollapsedCorrect(OlapDataTree aData, OlapDataTreeStatistics aStatistics, ref ColRowSize aSize, float aScale)
			{
			FormatRuleClass lRule = null;
			String lItemID = (aData.NameHierchy == "[Measures]") ? aData.Name : aData.NameLevel;
			foreach(FormatRuleClass lFormatRule in FormatRulesGet())
				if (lFormatRule.ItemID == lItemID)
					{
					lRule = lFormatRule;
					break;
					}

			// A rule's own orientation overrides the grid-wide one.
			Orientation lOrientation = (lRule != null) ? lRule.Layout.Orientation : GridProperties.Orientation;
			int lSize;
			// Text is measured when its length runs along the size being set: non-vertical text in
			// a vertical tree (width), or vertical text in a horizontal tree (height). Every other
			// case uses a default size.
			if(Horizontal ^ (lOrientation != Orientation.oVertical))
				{
				String lFontName;
				float lFontSize;
				FontStyle lFontStyle;
				if(lRule == null)
					{
					Font lGridFont = GridProperties.Font;
					lFontName = lGridFont.Name;
					lFontSize = lGridFont.Size;
					lFontStyle = lGridFont.Style;
					}
				else
					{
					lFontName = lRule.Font.FontName;
					// Rule fonts are scaled, and the measured width is divided by aScale again. A
					// 10 pt rule at scale 2 measured as 160 pixels stores 80, so stored sizes stay
					// unscaled.
					lFontSize = lRule.Font.FontSize * aScale;
					lFontStyle = FontStyle.Regular;
					if(lRule.Font.IsBold)		lFontStyle |= FontStyle.Bold;
					if(lRule.Font.IsItalic)		lFontStyle |= FontStyle.Italic;
					if(lRule.Font.IsStrikeout)	lFontStyle |= FontStyle.Strikeout;
					if(lRule.Font.IsUnderline)	lFontStyle |= FontStyle.Underline;
					}

				using(Font lFont = FormsFramework.Utils.FontUtils.FontCreate(lFontName, lFontSize, lFontStyle))
					lSize = (int)Math.Ceiling(FGraphics.MeasureString(aStatistics.OptString, lFont).Width / aScale);

				// Adds 15, the 13-pixel icon plus the 2-pixel gap TreeDraw reserves at scale 1,
				// except for a group's start level when the node cannot expand.
				if(IsNotNewPageLevel(aData.Level) || aData.CanExpand)
					lSize += 15;

				lSize = Math.Max(lSize, Horizontal ? OlapGridProperties.MinimumHeight : OlapGridProperties.MinimumWidth);
				}
			else
				{
				// Estimates a measure caption at 6 pixels per character. A 25-character caption at
				// scale 1 gives 150; if that exceeds DefaultCollapsedWidth, a horizontal tree gets
				// two default heights.
				int lLines = (aData.NameHierchy == "[Measures]" && aData.Caption.Length * 6 * aScale > OlapGridProperties.DefaultCollapsedWidth) ? 2 : 1;
				lSize = Horizontal ? OlapGridProperties.DefaultCollapsedHeight * lLines : OlapGridProperties.DefaultCollapsedWidth;
				}

			aSize.Collapsed = lSize;
			}
		#endregion

		#region DrillByMeasureClick
		/// <summary>
		/// Forwards the clicked item's Tag, set when the Drill By submenu was filled, as the state
		/// of a drill-by on the current node.
		/// </summary>
		private void DrillByMeasureClick(object sender, ItemClickEventArgs e)
			{
			EventActionRaise(FItemTree, ACTION_DRILL_BY, e.Item.Tag);
			}
		#endregion

		#region DrillByMeasureClickNewPage
		/// <summary>
		/// Same as DrillByMeasureClick, but raises the drill-by-on-new-page action.
		/// </summary>
		private void DrillByMeasureClickNewPage(object sender, ItemClickEventArgs e)
			{
			EventActionRaise(FItemTree, ACTION_DRILL_BY_ON_NEW_PAGE, e.Item.Tag);
			}
		#endregion

		#region DrillByPropertyClick
		/// <summary>
		/// Items of the Show Level submenu carry the level ID in Name (set in OnMouseUp), which
		/// becomes the state of the show-level action.
		/// </summary>
		private void DrillByPropertyClick(object sender, ItemClickEventArgs e)
			{
			EventActionRaise(FItemTree, ACTION_SHOW_LEVEL, e.Item.Name);
			}
		#endregion

		#region DrillByItemClick
		/// <summary>
		/// Resolves the clicked item back to its action object through FOlapActions, which the
		/// latest popup filled.
		/// </summary>
		private void DrillByItemClick(object sender, ItemClickEventArgs e)
			{
			EventActionRaise(FItemTree, ACTION_OLAP_ACTION, FOlapActions[e.Item.Name]);
			}
		#endregion

		#region OlapActionsCloseUp
		/// <summary>
		/// Shows the placeholder again when the submenu closes. The next popup hides it only if
		/// actions are found.
		/// </summary>
		private void OlapActionsCloseUp(object sender, EventArgs e)
			{
			MenuItemNoActionsGet().Visibility = BarItemVisibility.Always;
			}
		#endregion

		#region OlapActionsPopup
		/// <summary>
		/// Rebuilds the OLAP Actions submenu on each opening from the actions reported for the
		/// current member.
		/// </summary>
		private void OlapActionsPopup(object sender, EventArgs e)
			{
			// Walks backward, so removing a link does not shift the links still to be visited. The
			// placeholder link is kept.
			for(int lIndex = MenuItemOlapActionsGet().ItemLinks.Count - 1;
				lIndex >= 0;
				lIndex--)
				{
				BarItemLink lLink = MenuItemOlapActionsGet().ItemLinks[lIndex];
				if(!lLink.Item.Equals(MenuItemNoActionsGet()))
					MenuItemOlapActionsGet().RemoveLink(lLink);
				}

			bool lHasActions = false;
			// Nothing is requested when no node was right-clicked or the action is not allowed, so
			// only the placeholder remains.
			if(FItemTree != null && Actions.IsAllowed(ACTION_OLAP_ACTION))
				{
				FOlapActions = OlapActionsRequiredRaise(OlapActionType.oatAll, OlapCoordinateType.octMember, FItemTree.Name);
				if(FOlapActions != null && FOlapActions.Count > 0)
					{
					foreach(OlapActionObjectBase lObject in FOlapActions.Values)
						{
						AdvancedBarButtonItem lMenuItem = BarManagerHolder.AdvancedBarButtonItemCreate();
						lMenuItem.Caption = lObject.Caption;
						lMenuItem.Name = lObject.ID;
						lMenuItem.ItemClick += new ItemClickEventHandler(DrillByItemClick);
						MenuItemOlapActionsGet().AddItem(lMenuItem);
						lHasActions = true;
						}
					}
				}

			MenuItemNoActionsGet().Visibility = lHasActions ? BarItemVisibility.Never : BarItemVisibility.Always;
			}
		#endregion

		#region HasSeveralSiblings
		/// <summary>
		/// True when the node, or its nearest ancestor with siblings within the same hierarchy, has
		/// at least two non-total siblings counting itself. An only child whose same-hierarchy
		/// parent has a sibling gives true.
		/// </summary>
		private static bool HasSeveralSiblings(OlapDataTree aData)
			{
			if(aData.Parent == null)
				return false;

			int lCount = 0;
			foreach(OlapDataTree lSibling in aData.Parent.Children)
				{
				if(!lSibling.IsTotal)
					{
					lCount++;
					// Counting stops at two, since only "more than one" matters.
					if(lCount > 1)
						break;
					}
				}

			if(lCount > 1)
				return true;

			if(aData.Parent.NameHierchy == aData.NameHierchy)
				return HasSeveralSiblings(aData.Parent);

			return false;
			}
		#endregion

		#region IsThereAnyOtherSiblings
		/// <summary>
		/// True when the parent has a non-total child whose Name differs from this node's. The node
		/// must have a parent.
		/// </summary>
		private static bool IsThereAnyOtherSiblings(OlapDataTree aData)
			{
			foreach(OlapDataTree lSibling in aData.Parent.Children)
				if(!lSibling.IsTotal && lSibling.Name != aData.Name)
					return true;

			return false;
			}
		#endregion

		#region HasBranchInHierarchy
		/// <summary>
		/// True when the node itself can expand or collapse, or an ancestor has more than one
		/// child. The walk ends with false at the first ancestor from another hierarchy, after that
		/// ancestor's child count has been checked.
		/// </summary>
		private static bool HasBranchInHierarchy(OlapDataTree aData)
			{
			if(aData.CanExpand || aData.CanCollapse)
				return true;

			for(OlapDataTree lParent = aData.Parent; lParent != null; lParent = lParent.Parent)
				{
				if(lParent.ChildrenCount > 1)
					return true;
				if(lParent.NameHierchy != aData.NameHierchy)
					return false;
				}

			return false;
			}
		#endregion

		#region EventActionRaise
		/// <summary>
		/// Calls the EventAction handler if there is one. Any exception is rethrown as
		/// ExceptionFramework with a dump of the node, action, state and orientation, and the
		/// original kept as the inner exception.
		/// </summary>
		private void EventActionRaise(OlapDataTree aData, Object aAction, Object aState)
			{
			try
				{
				if(Events[FEventAction] != null)
					((EventHandlerOlapGridTreeAction)Events[FEventAction])(aData, aAction, aState, Horizontal);
				}
			catch(Exception lException)
				{
				StringBuilder lString = new StringBuilder();
				lString.AppendLine();
				lString.AppendLine("Exception in OlapGridTree.EventActionRaise(OlapDataTree aData, object aAction, object aState)");
				lString.Append("aData:");
				if(aData != null)
					{
					lString.AppendLine();
					lString.Append("\tGetType().FullName == \"");
					lString.Append(aData.GetType().FullName);
					lString.AppendLine("\"");
					lString.Append("\tToString() == \"");
					lString.Append(aData.ToString());
					lString.AppendLine("\"");
					lString.Append("\tNameHierchy == \"");
					lString.Append(aData.NameHierchy);
					lString.AppendLine("\"");
					lString.Append("\tNameLevel == \"");
					lString.Append(aData.NameLevel);
					lString.AppendLine("\"");
					lString.Append("\tName == \"");
					lString.Append(aData.Name);
					lString.AppendLine("\"");
					lString.Append("\tCaption == \"");
					lString.Append(aData.Caption);
					lString.AppendLine("\"");
					}
				else
					lString.AppendLine("\tnull");

				lString.Append("aAction:");
				if(aAction != null)
					{
					lString.AppendLine();
					lString.Append("\tGetType().FullName == \"");
					lString.Append(aAction.GetType().FullName);
					lString.AppendLine("\"");
					lString.Append("\tToString() == \"");
					lString.Append(aAction.ToString());
					lString.AppendLine("\"");
					}
				else
					lString.AppendLine("\tnull");

				lString.Append("aState:");
				if (aState != null)
					{
					lString.AppendLine();
					lString.Append("\tGetType().FullName == \"");
					lString.Append(aState.GetType().FullName);
					lString.AppendLine("\"");
					lString.Append("\tToString() == \"");
					lString.Append(aState.ToString());
					lString.AppendLine("\"");
					}
				else
					lString.AppendLine("\tnull");

				lString.AppendLine("Horizontal:");
				lString.Append("\tGetType().FullName == \"");
				lString.Append(((Object)Horizontal).GetType().FullName);
				lString.AppendLine("\"");
				lString.Append("\tToString() == \"");
				lString.Append(Horizontal.ToString());
				lString.AppendLine("\"");

				throw new ExceptionFramework(lString.ToString(), lException, ExceptionKind.Error);
				}
			}
		#endregion

		#region OlapActionsRequiredRaise
		/// <summary>
		/// Lets a subscriber supply OLAP actions for the given object. Returns null when nobody
		/// listens, which OlapActionsPopup treats as having no actions.
		/// </summary>
		private OlapActionCollectionBase OlapActionsRequiredRaise(OlapActionType aType, OlapCoordinateType aCoordinate, String aObject)
			{
			if(Events[FEventActionsRequired] != null)
				{
				EventArgsActionsRequired lArgs = new EventArgsActionsRequired(aType, aCoordinate, aObject);
				((EventHandlerActionsRequired)Events[FEventActionsRequired])(this, lArgs);
				return lArgs.Actions;
				}
			else
				return null;
			}
		#endregion

		#region DrillByPropertiesRequiredRaise
		/// <summary>
		/// Returns the subscriber's drill-by list, or null with no subscriber. It is called once
		/// per Drill By submenu when the menu is built.
		/// </summary>
		private List<FrameworkBase.Utils.Pair<String, List<FrameworkBase.Utils.Pair<String, Object>>>> DrillByPropertiesRequiredRaise()
			{
			if(Events[FEventDrillByRequired] != null)
				{
				EventArgsDrillByRequired lArgs = new EventArgsDrillByRequired();
				((EventHandlerDrillByRequired)Events[FEventDrillByRequired])(this, lArgs);
				return lArgs.DrillByList;
				}
			else
				return null;
			}
		#endregion

		#region LevelsRequiredRaise
		/// <summary>
		/// Returns the levels a subscriber reports for aHierarchy, or null when none is attached,
		/// which disables Show Level.
		/// </summary>
		private OlapLevelCollectionBase LevelsRequiredRaise(String aHierarchy)
			{
			if(Events[FEventLevelsRequired] != null)
				{
				EventArgsLevelsRequired lArgs = new EventArgsLevelsRequired(aHierarchy);
				((EventHandlerLevelsRequired)Events[FEventLevelsRequired])(this, lArgs);
				return lArgs.Levels;
				}
			else
				return null;
			}
		#endregion

		#region MenuGridSortClick
		/// <summary>
		/// Decodes the name CreateQuickSort gave the item. "Ascending_BreakHierarchy" sends
		/// Pair(true, true) and "Descending_SaveHierarchy" sends Pair(false, false).
		/// </summary>
		private void MenuGridSortClick(object sender, ItemClickEventArgs e)
			{
			BarItem lOwner = e.Item;
			if(lOwner != null)
				{
				String lCurrentItemName = lOwner.Name;
				EventActionRaise(FItemTree, ACTION_QUICK_SORT, new System.Web.UI.Pair(lCurrentItemName.StartsWith("Ascending"), lCurrentItemName.EndsWith("BreakHierarchy")));
				}
			}
		#endregion

		#region MenuGridQuickFilterClick
		/// <summary>
		/// The Tag holds the filter state built by CreateQuickFilter. The same object is reused on
		/// every click, with its Caption refreshed from the item.
		/// </summary>
		private void MenuGridQuickFilterClick(object sender, ItemClickEventArgs e)
			{
			OlapFormsFramework.Common.QuickFilterState lState = (OlapFormsFramework.Common.QuickFilterState)e.Item.Tag;
			lState.Caption = e.Item.Caption;
			EventActionRaise(FItemTree, ACTION_QUICK_FILTER, lState);
			}
		#endregion

		#region IsNewPageLevel
		/// <summary>
		/// Both level tests lock the list, so they cannot read it while CollectNewPageLevels is
		/// halfway through refilling it.
		/// </summary>
		private bool IsNewPageLevel(int aLevel)
			{
			lock(FNewPageLevelsList)
				return FNewPageLevelsList.Contains(aLevel);
			}
		#endregion

		#region IsNotNewPageLevel
		private bool IsNotNewPageLevel(int aLevel)
			{
			lock(FNewPageLevelsList)
				return !FNewPageLevelsList.Contains(aLevel);
			}
		#endregion

		#region CollectNewPageLevels
		/// <summary>
		/// Marks the lowest level of each run of level names that share the text before their last
		/// dot; level 0 is always marked. For prefixes A, A, B, B at levels 0 to 3, the result is
		/// {2, 0}. A name without a dot counts as an empty prefix.
		/// </summary>
		private void CollectNewPageLevels()
			{
			lock(FNewPageLevelsList)
				{
				FNewPageLevelsList.Clear();

				String currMeas = null;
				Int32 minIndex = 0;

				int lTempLevel;
				int lMaxLevel = FNameLevelsList.Count - 1;
				for(lTempLevel = lMaxLevel; lTempLevel >= minIndex; lTempLevel--)
					{
					String lCurrName = FNameLevelsList[lTempLevel];
					int dotIndex = lCurrName.LastIndexOf('.');
					String lpNewMeas = (dotIndex >= 0) ? lCurrName.Substring(0, dotIndex) : String.Empty;

					// At this point currMeas holds the prefix of level lTempLevel+1, so a change
					// means that level began its run.
					if((lTempLevel < lMaxLevel) && (currMeas != lpNewMeas))
						FNewPageLevelsList.Add(lTempLevel + 1);

					if(lTempLevel == minIndex)
						FNewPageLevelsList.Add(lTempLevel);
					else
						currMeas = lpNewMeas;
					}
				}
			}
		#endregion

		#region CreateQuickSort
		/// <summary>
		/// The item's Name encodes direction and hierarchy mode for MenuGridSortClick. The item is
		/// also recorded, so OnMouseUp can enable all quick sorts together.
		/// </summary>
		private AdvancedBarButtonItem CreateQuickSort(string aResourceID, bool aAscending, bool aBreakHierarchy)
			{
			AdvancedBarButtonItem lItem = BarManagerHolder.AdvancedBarButtonItemCreate();
			lItem.Name = string.Format("{0}_{1}", aAscending ? "Ascending" : "Descending", aBreakHierarchy ? "BreakHierarchy" : "SaveHierarchy");
			lItem.ResourceID = aResourceID;
			lItem.ItemClick += new ItemClickEventHandler(MenuGridSortClick);
			FQuickSortItems.Add(lItem);
			return lItem;
			}
		#endregion

		#region CreateQuickFilter
		/// <summary>
		/// Stores the function and parameter in a QuickFilterState on the item's Tag. A parameter
		/// of -100 also marks the state as a custom condition.
		/// </summary>
		private AdvancedBarButtonItem CreateQuickFilter(AxisFilterFunctionEnum aFunction, int aParam, string aResourceID)
			{
			AdvancedBarButtonItem lItem = BarManagerHolder.AdvancedBarButtonItemCreate();
			lItem.ResourceID = aResourceID;
			OlapFormsFramework.Common.QuickFilterState lState = new OlapFormsFramework.Common.QuickFilterState(aFunction, aParam);
			if(aParam == -100)
				lState.IsCustomCondition = true;
			lItem.Tag = lState;
			lItem.ItemClick += MenuGridQuickFilterClick;
			FQuickFilterItems.Add(lItem);
			return lItem;
			}
		#endregion

		#region RectangleGet
		/// <summary>
		/// Computes a node's cell in unscaled-to-scaled pixels. Along the level axis it starts
		/// after the sizes of the levels above the node and spans from its children's level+1 up to
		/// its own level; along the leaf axis it spans LeafsCount unit sizes from aStartPoint.
		/// </summary>
		private Rectangle RectangleGet(OlapDataTree aData, float aStartPoint, int aMaxLevel, float aScale)
			{
			// Records the current step, so an out-of-range index can be reported with where it
			// happened.
			String lPlace = "Unknown";
			try
				{
				Int32 lIndex;
				if(Horizontal)
					{
					float lPos = 0;

					lPlace = "GridProperties.RowSizes";
					for(lIndex = aData.Level + 1; lIndex <= aMaxLevel; lIndex++)
						lPos += GridProperties.RowSizes[lIndex][IsNotNewPageLevel(lIndex)] * aScale;

					float lHeight = 0;

					lPlace = "aData.Children";
					// A leaf gets start level 0, so its cell stretches across all lower levels.
					// With level widths 60, 80 and 100, a leaf at level 1 is 140 wide, while a
					// level-1 node with level-0 children is 80 wide.
					Int32 lStartLevel = (aData.ChildrenCount == 0) ? 0 : aData.Children[0].Level + 1;

					lPlace = "GridProperties.RowSizes";
					for(lIndex = lStartLevel; lIndex <= aData.Level; lIndex++)
						lHeight += GridProperties.RowSizes[lIndex][IsNotNewPageLevel(lIndex)] * aScale;

					// Moves the cell back over the levels it is shown ahead of, and records in
					// FLevelNumbersList that the vacated position now sizes as this node's level.
					if(aData.ShowBeforeTree)
						{
						lPlace = "aData.ShowBeforeTree";
						for(lIndex = aData.Level + aData.PropertyIndex + 1;
							lIndex <= aData.Level + aData.PropertyIndex + aData.LevelsInParentTree;
							lIndex++)
							{
							lPos -= GridProperties.RowSizes[lIndex][IsNotNewPageLevel(lIndex)] * aScale;
							}

						FLevelNumbersList[aData.Level + aData.LevelsInParentTree] = aData.Level;
						}

					// Finds the first property node down the first-child chain and moves the cell
					// past the property levels shown before the tree, recording the remapped
					// position.
					if(aData.PropertiesBeforeTree > 0)
						{
						lPlace = "aData.PropertiesBeforeTree";
						OlapDataTree lProperty = aData;
						while(!lProperty.IsPropertyNode && lProperty.ChildrenCount > 0)
							lProperty = lProperty.Children[0];

						for(lIndex = lProperty.Level;
							lIndex > lProperty.Level - aData.PropertiesBeforeTree;
							lIndex--)
							{
							lPos += GridProperties.RowSizes[lIndex][IsNotNewPageLevel(lIndex)] * aScale;
							}

						FLevelNumbersList[aData.Level - aData.PropertiesBeforeTree] = aData.Level;
						}

					lPlace = "GridProperties.ColSizes";
					// Width is end minus start after truncating both, so neighbouring cells share
					// edges exactly instead of leaving 1-pixel gaps from rounding.
					return new Rectangle((int)aStartPoint,
										(int)lPos,
										(int)(aStartPoint + GridProperties.ColSizes[0].Collapsed * aScale * aData.LeafsCount) - (int)aStartPoint,
										(int)(lPos + lHeight) - (int)lPos);
					}
				else
					{
					float lPos = 0;

					lPlace = "GridProperties.ColSizes";
					for(lIndex = aData.Level + 1; lIndex <= aMaxLevel; lIndex++)
						lPos += GridProperties.ColSizes[lIndex][IsNotNewPageLevel(lIndex)] * aScale;

					float lWidth = 0;

					lPlace = "aData.Children";
					Int32 lStartLevel = (aData.ChildrenCount == 0) ? 0 : aData.Children[0].Level + 1;

					lPlace = "GridProperties.ColSizes";
					for(lIndex = lStartLevel; lIndex <= aData.Level; lIndex++)
						lWidth += GridProperties.ColSizes[lIndex][IsNotNewPageLevel(lIndex)] * aScale;

					if(aData.ShowBeforeTree)
						{
						lPlace = "aData.ShowBeforeTree";
						for(lIndex = aData.Level + aData.PropertyIndex + 1;
							lIndex <= aData.Level + aData.PropertyIndex + aData.LevelsInParentTree;
							lIndex++)
							{
							lPos -= GridProperties.ColSizes[lIndex][IsNotNewPageLevel(lIndex)] * aScale;
							}

						FLevelNumbersList[aData.Level + aData.LevelsInParentTree] = aData.Level;
						}

					if(aData.PropertiesBeforeTree > 0)
						{
						lPlace = "aData.PropertiesBeforeTree";
						OlapDataTree lProperty = aData;
						while(!lProperty.IsPropertyNode && lProperty.ChildrenCount > 0)
							lProperty = lProperty.Children[0];

						for(lIndex = lProperty.Level;
							lIndex > lProperty.Level - aData.PropertiesBeforeTree;
							lIndex--)
							{
							lPos += GridProperties.ColSizes[lIndex][IsNotNewPageLevel(lIndex)] * aScale;
							}

						FLevelNumbersList[aData.Level - aData.PropertiesBeforeTree] = aData.Level;
						}

					lPlace = "GridProperties.RowSizes";
					return new Rectangle((int)lPos,
										(int)aStartPoint,
										(int)(lPos + lWidth) - (int)lPos,
										(int)(aStartPoint + GridProperties.RowSizes[0].Collapsed * aScale * aData.LeafsCount) - (int)aStartPoint);
					}
				}
			catch(ArgumentOutOfRangeException lException)
				{
				String ltext = "ArgumentOutOfRangeException in OlapGridTree.RectangleGet()\r\n" +
								"\tplace: {0}\r\n" +
								"\tHorizontal: {1}\r\n" +
								"\tGridProperties.RowSizes.Count: {2}\r\n" +
								"\tGridProperties.ColSizes.Count: {3}\r\n" +
								"\taData.ChildrenCount: {4}\r\n" +
								"\taData.Children.Count: {5}\r\n" +
								"\taStartPoint: {6}\r\n" +
								"\taMaxLevel: {7}\r\n" +
								"\taScale: {8:F2}";

				throw new ExceptionFramework(String.Format(ltext, lPlace,
															Horizontal,
															GridProperties.RowSizes.Count,
															GridProperties.ColSizes.Count,
															aData.ChildrenCount,
															(aData.Children == null) ? 0 : aData.Children.Count,
															aStartPoint, aMaxLevel, aScale), lException, ExceptionKind.Error);
				}
			}
		#endregion

		#region TreeDraw
		/// <summary>
		/// Draws one node and then recurses into its children. The node is painted only if its cell
		/// meets aArea, but children are visited anyway, because they lie at other level positions
		/// and may be visible when the parent is not.
		/// </summary>
		private void TreeDraw(Graphics aGraphics, OlapDataTree aData, Pen aPen, Rectangle aArea, float aStartPoint, Int32 aMaxLevel, List<FormatRuleClass> aFormatRules, float aScale, bool aPrint)
			{
			Rectangle lItemRegion = RectangleGet(aData, aStartPoint, aMaxLevel, aScale);
			Rectangle region = lItemRegion;
			if(aArea.IntersectsWith(region))
				{
				// On screen the cell is clipped to the visible area. Printing keeps the full cell,
				// so text is laid out as on a whole page.
				if(!aPrint) region.Intersect(aArea);

				OlapDrawStringPropetries lStringPropetries = new OlapDrawStringPropetries();
				try
					{
					// Measures share one format key, and other nodes use their property-aware
					// level name. Search highlighting applies only while a search is active.
					FormatingGet((aData.NameHierchy == "[Measures]") ? "[Measures]" : aData.PropertyNodeLevelNameGet(), null, lStringPropetries, aFormatRules, aData.IsTotal, aScale, aData.IsPropertyNode, (FOlapPanel.OlapSearch != null) ? aData.SearchStatus : default(SearchStatus));
					float lPosForText = 0;
					if(lStringPropetries.Orientation == Orientation.oAuto)
						{
						if(region.Width >= region.Height)
							{
							lStringPropetries.Orientation = Orientation.oHorizontal;
							}
						else
							{
							// For a tall auto-oriented cell, the caption's width is kept so it can
							// decide later between horizontal and vertical text, once the icon's
							// space is known.
							lPosForText = aGraphics.MeasureString(aData.Caption, lStringPropetries.Font, region.Location, lStringPropetries.StringFormat).Width;
							}
						}

					aGraphics.FillRectangle(lStringPropetries.BackBrush, region);
					Rectangle lTextRegion;
					Image lExpandImage = aData.CanCollapse ? FImageCollapse : (aData.CanExpand ? FImageExpand : null);
					// Icons appear only on screen, outside view mode, on an actual grid with
					// collapse/expand enabled, and for nodes that can expand or collapse.
					if(!aPrint && !IsViewMode && IsActual && CanCollapseExpand && lExpandImage != null)
						{
						if(CantCollapseExpandHierarchies == null || !CantCollapseExpandHierarchies.Contains(aData.NameHierchy))
							{
							// At scale 1.5 the icon is 19 pixels, placed 2 pixels in from the
							// corner. Text starts 2 pixels past it, beside or below depending on
							// orientation.
							Int32 iconSize = (int)(13 * aScale);
							Rectangle expandRegion = new Rectangle(region.Left + 2, region.Top + 2, iconSize, iconSize);
							if(lStringPropetries.Orientation == Orientation.oAuto)
								lStringPropetries.Orientation = (Math.Max(region.Width - iconSize - 2, 1) >= lPosForText) ? Orientation.oHorizontal : Orientation.oVertical;

							lTextRegion = (lStringPropetries.Orientation == Orientation.oVertical) ?
								new Rectangle(region.Left, region.Top + iconSize + 2, region.Width, Math.Max(region.Height - iconSize - 2, 1)) : // vertical
								new Rectangle(region.Left + iconSize + 2, region.Top, Math.Max(region.Width - iconSize - 2, 1), region.Height); // horizontal

							// Records the clipped icon area for OnMouseDown. FItemDrawsList is
							// locked by OlapGridTreeDraw while drawing.
							FItemDrawsList.Add(new OlapGridTreeDrawItem(Rectangle.Intersect(expandRegion, region), aData));
							aGraphics.DrawImage(lExpandImage, expandRegion);
							}
						else
							{
							if(lStringPropetries.Orientation == Orientation.oAuto)
								lStringPropetries.Orientation = (region.Width >= lPosForText) ? Orientation.oHorizontal : Orientation.oVertical;

							lTextRegion = region;
							}
						}
					else
						{
						if(lStringPropetries.Orientation == Orientation.oAuto)
							lStringPropetries.Orientation = (region.Width >= lPosForText) ? Orientation.oHorizontal : Orientation.oVertical;

						lTextRegion = region;
						}

					// The text is drawn in a local frame at the text region's origin. Vertical
					// text rotates by -90 and shifts down by the region height, so it reads bottom
					// to top inside the cell.
					Matrix lTransform = aGraphics.Transform;
					aGraphics.TranslateTransform(lTextRegion.Left, lTextRegion.Top);
					lTextRegion.Offset(-lTextRegion.Left, -lTextRegion.Top);
					if(lStringPropetries.Orientation == Orientation.oVertical)
						{
						aGraphics.RotateTransform(-90);
						aGraphics.TranslateTransform(-lTextRegion.Height, 0);

						// Width and height are swapped because the rotated frame lays the text
						// along the cell's height.
						int lSize = lTextRegion.Width;
						lTextRegion.Width = lTextRegion.Height;
						lTextRegion.Height = lSize;
						}

					RectangleF lStringRegion = lTextRegion;
					DrawString(aGraphics, aData.Caption, lStringPropetries, lStringRegion, (FOlapPanel.OlapSearch != null) ? aData.SearchStatus : default(SearchStatus));
					// Restores the saved transform, so later nodes and the border are drawn in the
					// unrotated frame.
					aGraphics.Transform = lTransform;
					}
				finally
					{
					lStringPropetries.Dispose();
					}

				if (!aPrint)
					{
					// Tooltips and item cells are registered only on screen. The tooltip uses the
					// clipped region, which OnMouseUp also hit-tests, while the cell uses the full
					// rectangle.
					ToolTipAdd(new OlapFormsFramework.Common.ToolTipItem(region, aData));
					ItemCellAdd(lItemRegion);
					}

				aGraphics.DrawRectangle(aPen, region);
				}

			TreeDrawChildren(aGraphics, aData, aPen, aArea, aStartPoint, aMaxLevel, aFormatRules, aScale, aPrint);
			}
		#endregion

		#region TreeDrawChildren
		/// <summary>
		/// Lays children end to end along the leaf axis, each taking LeafsCount unit steps. With a
		/// step of 20 and children of 3 and 2 leaves starting at 0, they occupy 0-60 and 60-100.
		/// </summary>
		private void TreeDrawChildren(Graphics aGraphics, OlapDataTree aData, Pen aPen, Rectangle aArea, float aStartPoint, Int32 aMaxLevel, List<FormatRuleClass> aFormatRules, float aScale, bool aPrint)
			{
			List<ColRowSize> lSizes;
			if(Horizontal)
				lSizes = GridProperties.ColSizes;
			else
				lSizes = GridProperties.RowSizes;

			float lStep = lSizes[0].Collapsed * aScale;
			float lPos = aStartPoint;
			foreach(OlapDataTree lChildData in aData.Children)
				{
				// Children wholly outside the area are skipped but still advance the position, so
				// later siblings keep their place.
				if(lPos <= ((Horizontal) ? aArea.Right : aArea.Bottom) &&
					(lPos + lChildData.LeafsCount * lStep) >= ((Horizontal) ? aArea.Left : aArea.Top))
					{
					TreeDraw(aGraphics, lChildData, aPen, aArea, lPos, aMaxLevel, aFormatRules, aScale, aPrint);
					}

				lPos += lChildData.LeafsCount * lStep;
				}
			}
		#endregion

		#region OlapGridTreeDraw
		/// <summary>
		/// Prepares formatting and sizes, then draws the children of the root, since the root
		/// itself is not drawn. aPrint skips the screen-only steps: icons, background clearing,
		/// tooltip and cell registration, border lines and the not-actual overlay.
		/// </summary>
		internal void OlapGridTreeDraw(Graphics aGraphics, OlapDataTree aData, Rectangle aArea, List<FormatRuleClass> aFormatRules, float aScale, bool aPrint)
			{
			if(aGraphics == null) return;
			if(aArea.Width == 0 || aArea.Height == 0) return;

			// Breadcrumb recording how far drawing got; it is reported in the exception text if
			// any step fails.
			Int32 lIndex = 0;
			Skin lSkin = null;
			try
				{
				DefaultFormatingSet(aFormatRules, aScale);
				CollectColSizes(aData, aScale);
				CollectRowSizes(aData, aScale);
				// FItemDrawsList is locked for the whole draw, so OnMouseDown never sees a
				// half-rebuilt hit list.
				lock(FItemDrawsList)
					{
					lock(FGraphicsSync)
						{
						if(!aPrint)
							{
							lIndex = 1;
							ISkinProvider lSkinProvider = LookAndFeel;
							lIndex = 100;
							lSkin = GridSkins.GetSkin(lSkinProvider);
							lIndex = 101;
							SkinElement lSkinElement = lSkin[GridSkins.SkinPlusMinus];
							lIndex = 102;
							SkinElementInfo lSkinElementInfo = new SkinElementInfo(lSkinElement);
							lIndex = 103;
							SkinElement lInfoElement = lSkinElementInfo.Element;
							lIndex = 104;
							SkinImage lSkinImage = lInfoElement.Image;
							lIndex = 105;
							ImageCollection lImagesCollection = lSkinImage.GetImages();
							lIndex = 106;
							Images lImages = lImagesCollection.Images;
							lIndex = 2;
							// Falls back to the built-in images when the skin gives fewer than
							// two, because indexes 0 and 1 are read below.
							if(lImages == null || lImages.Count < 2)
								{
								lIndex = 201;
								lImages = FImagesDefault;
								}

							lIndex = 3;
							FItemDrawsList.Clear();
							lIndex = 4;
							FImageExpand = lImages[0];
							lIndex = 5;
							FImageCollapse = lImages[1];
							lIndex = 6;
							aGraphics.Clear(BackColor);
							lIndex = 601;
							ToolTipsClear();
							lIndex = 602;
							ItemCellsClear();
							}

						lIndex = 7;
						float lLocation;

						Pen lGridColorPen = new Pen(DevExpress.LookAndFeel.LookAndFeelHelper.GetSystemColor((DevExpress.LookAndFeel.UserLookAndFeel)null, GridProperties.ColorGrid));
						try
							{
							if(Horizontal)
								{
								lIndex = 8;
								// Moves the scroll offset from the area into the start position.
								// With a vertical area whose top is 200, drawing starts at -200
								// against an area whose top is 0, so cell positions and area tests
								// share one frame.
								lLocation = -aArea.Left;
								lIndex = 9;
								aArea.Location = new Point(0, aArea.Top);
								}
							else
								{
								lIndex = 10;
								lLocation = -aArea.Top;
								lIndex = 11;
								aArea.Location = new Point(aArea.Left, 0);
								}

							// Resets level positions to the identity mapping before RectangleGet
							// rewrites entries for nodes placed out of order.
							FLevelNumbersList.Clear();
							for(Int32 lNumber = 0; lNumber < aData.Level; lNumber++)
								FLevelNumbersList.Add(lNumber);

							// The root's children sit at level aData.Level-1, which becomes the
							// outermost level in RectangleGet's offset sums.
							TreeDrawChildren(aGraphics, aData, lGridColorPen, aArea, lLocation, aData.Level - 1, aFormatRules, aScale, aPrint);

							if(!aPrint)
								{
								if(Horizontal)
									{
									lIndex = 12;
									aGraphics.DrawLine(lGridColorPen, 0, 0, 0, Height);
									lIndex = 13;
									aGraphics.DrawLine(lGridColorPen, 0, 0, Width, 0);
									}
								else
									{
									lIndex = 14;
									aGraphics.DrawLine(lGridColorPen, 0, 0, 0, Height);
									lIndex = 15;
									aGraphics.DrawLine(lGridColorPen, 0, 0, Width, 0);
									}

								lIndex = 151;
								// A dimming overlay is painted over the whole control when the
								// data is not actual.
								if(!IsActual)
									aGraphics.FillRectangle(OlapFormsFrameworkDefs.NotActualBrushGet(), Bounds);
								lIndex = 152;
								}
							}
						finally
							{
							lGridColorPen.Dispose();
							}
						}
					}
				}
			catch(Exception lException)
				{
				String lText = "Unhandled Exception in OlapGridTree.Redraw()\r\n" +
							"\tlineNumber: {0}\r\n" +
							"\tHorizontal: {1}\r\n" +
							"\taGraphics: {2}\r\n" +
							"\taData: {3}\r\n" +
							"\taArea: {4}\r\n" +
							"\taFormatRules: {5}\r\n" +
							"\taScale: {6:F2}\r\n" +
							"\taPrint: {7}\r\n" +
							"\tskin: {8}\r\n" +
							"\tBackColor: {9}";

				throw new ExceptionFramework(String.Format(lText,
														lIndex,
														Horizontal,
														(aGraphics != null) ? "{Graphics}" : "{null}",
														(aData != null) ? "{Name=\"" + aData.Name + "\"}" : "{null}",
														aArea,
														(aFormatRules != null) ? "{Count=" + aFormatRules.Count + "}" : "{null}",
														aScale,
														aPrint,
														(lSkin != null) ? "{Name=\"" + lSkin.Name + "\"}" : "{null}",
														BackColor),
														lException,
														ExceptionKind.Error);
				}
			}
		#endregion

		#region CollectColSizes
		/// <summary>
		/// Skipped when the tree asks to keep current sizes. For a horizontal tree, columns are
		/// leaves and need only one size entry. For a vertical tree, one size per level is rebuilt
		/// from FNameSizesDic, reusing each level name's object.
		/// </summary>
		private void CollectColSizes(OlapDataTree aData, float aScale)
			{
			if(aData.SuppressRowsColsInit) return;

			List<ColRowSize> lSizes = GridProperties.ColSizes;
			lock(FGraphicsSync)
				{
				if (Horizontal)
					{
					if(lSizes.Count != 1)
						{
						lSizes.Clear();
						lSizes.Add(new ColSize());
						}
					}
				else
					{
					FNameLevelsList.Clear();
					SortedDictionary<int, OlapDataTree> lDic = CollectLevels(aData);

					// A forced init rebinds level names to the current list positions, padding
					// with clones of entry 0. Positional sizes, for example freshly loaded ones,
					// then take over the name map once, after which the flag is cleared.
					if (GridProperties.ForceRowsColsInit)
						{
						FNameSizesDic.Clear();

						while (lSizes.Count < lDic.Count - 1)
							lSizes.Add(lSizes[0].Clone());

						// Only Count-1 levels get sizes, because the highest key is the root,
						// which has no cell.
						for (int lIndex = 0; lIndex < lDic.Count - 1; lIndex++)
							FNameSizesDic.Add(lDic[lIndex].NameLevel, lSizes[lIndex]);

						GridProperties.ForceRowsColsInit = false;
						}

					lSizes.Clear();

					IDictionary<String, OlapDataTreeStatistics> lStatistics = aData.Statistics;
					for (Int32 lIndex = 0; lIndex < lDic.Count - 1; lIndex++)
						{
						String lCurrName = lDic[lIndex].NameLevel;
						FNameLevelsList.Add(lCurrName);

						ColRowSize lSize;
						if (FNameSizesDic.Contains(lCurrName))
							lSize = (ColRowSize)FNameSizesDic[lCurrName];
						else
							FNameSizesDic.Add(lCurrName, lSize = new ColSize());

						// Only auto-sized levels that have statistics are recomputed. User-set
						// sizes and levels without data keep their stored Collapsed value.
						if (lSize.AutoSize && lStatistics.ContainsKey(lCurrName))
							CollapsedCorrect(lDic[lIndex], lStatistics[lCurrName], ref lSize, aScale);

						lSizes.Add(lSize);
						}

					// Must come after FNameLevelsList is filled, and before CompleteSizes, which
					// depends on the group starts.
					CollectNewPageLevels();
					CompleteSizes(lSizes);
					}
				}
			}
		#endregion

		#region CollectRowSizes
		/// <summary>
		/// Mirror of CollectColSizes with rows and columns swapped. It shares FNameLevelsList and
		/// FNameSizesDic, which serve whichever axis holds levels.
		/// </summary>
		private void CollectRowSizes(OlapDataTree aData, float aScale)
			{
			if(aData.SuppressRowsColsInit) return;

			List<ColRowSize> lSizes = GridProperties.RowSizes;
			lock(FGraphicsSync)
				{
				if (!Horizontal)
					{
					if(lSizes.Count != 1)
						{
						lSizes.Clear();
						lSizes.Add(new RowSize());
						}
					}
				else
					{
					FNameLevelsList.Clear();
					SortedDictionary<int, OlapDataTree> lDic = CollectLevels(aData);

					if (GridProperties.ForceRowsColsInit)
						{
						FNameSizesDic.Clear();

						while (lSizes.Count < lDic.Count - 1)
							lSizes.Add(lSizes[0].Clone());

						for (int lIndex = 0; lIndex < lDic.Count - 1; lIndex++)
							FNameSizesDic.Add(lDic[lIndex].NameLevel, lSizes[lIndex]);

						GridProperties.ForceRowsColsInit = false;
						}

					lSizes.Clear();

					IDictionary<String, OlapDataTreeStatistics> lStatistics = aData.Statistics;
					for (Int32 lIndex = 0; lIndex < lDic.Count - 1; lIndex++)
						{
						String lCurrName = lDic[lIndex].NameLevel;
						FNameLevelsList.Add(lCurrName);

						ColRowSize lSize;
						if (FNameSizesDic.Contains(lCurrName))
							lSize = (ColRowSize)FNameSizesDic[lCurrName];
						else
							FNameSizesDic.Add(lCurrName, lSize = new RowSize());

						if (lSize.AutoSize && lStatistics.ContainsKey(lCurrName))
							CollapsedCorrect(lDic[lIndex], lStatistics[lCurrName], ref lSize, aScale);

						lSizes.Add(lSize);
						}

					CollectNewPageLevels();
					CompleteSizes(lSizes);
					}
				}
			}
		#endregion

		#region MenuItemNoActionsGet
		private AdvancedBarButtonItem MenuItemNoActionsGet()
			{
			// The disabled placeholder shown in the OLAP Actions submenu when no actions exist. It
			// is never removed by OlapActionsPopup.
			if(FMenuItemNoActions == null)
				{
				FMenuItemNoActions = BarManagerHolder.AdvancedBarButtonItemCreate();
				FMenuItemNoActions.ResourceID = "Common_PopUpMenu_NoActions";
				FMenuItemNoActions.Name = "NoActions";
				FMenuItemNoActions.Enabled = false;
				}

			return FMenuItemNoActions;
			}
		#endregion

		#region MenuItemOlapActionsGet
		private AdvancedBarSubItem MenuItemOlapActionsGet()
			{
			if(FMenuItemOlapActions == null)
				{
				// The popup and close-up handlers are attached only here, once, when the submenu
				// is first created.
				FMenuItemOlapActions = BarManagerHolder.AdvancedBarSubItemCreate();
				FMenuItemOlapActions.ResourceID = "Common_PopUpMenu_Actions";
				FMenuItemOlapActions.CloseUp += new EventHandler(OlapActionsCloseUp);
				FMenuItemOlapActions.Popup += new EventHandler(OlapActionsPopup);
				}

			return FMenuItemOlapActions;
			}
		#endregion

		#region MenuItemDrillByGet
		private AdvancedBarSubItem MenuItemDrillByGet()
			{
			if(FMenuItemDrillBy == null)
				{
				FMenuItemDrillBy = BarManagerHolder.AdvancedBarSubItemCreate();
				FMenuItemDrillBy.ResourceID = "OlapGridTree_PopUpMenu_DrillBy";
				}

			return FMenuItemDrillBy;
			}
		#endregion

		#region MenuItemDrillByOnNewPageGet
		private AdvancedBarSubItem MenuItemDrillByOnNewPageGet()
			{
			if(FMenuItemDrillByOnNewPage == null)
				{
				FMenuItemDrillByOnNewPage = BarManagerHolder.AdvancedBarSubItemCreate();
				FMenuItemDrillByOnNewPage.ResourceID = "Common_PopUpMenu_DrillByOnNewPage";
				}

			return FMenuItemDrillByOnNewPage;
			}
		#endregion

		#region MenuItemCalculationsGet
		private AdvancedBarSubItem MenuItemCalculationsGet()
			{
			if(FMenuItemCalculations == null)
				{
				FMenuItemCalculations = BarManagerHolder.AdvancedBarSubItemCreate();
				FMenuItemCalculations.ResourceID = "Common_PopUpMenu_QuickCalculations";
				}

			return FMenuItemCalculations;
			}
		#endregion

		#region MenuItemShowLevelGet
		private AdvancedBarSubItem MenuItemShowLevelGet()
			{
			if(FMenuItemShowLevel == null)
				{
				FMenuItemShowLevel = BarManagerHolder.AdvancedBarSubItemCreate();
				FMenuItemShowLevel.ResourceID = "OlapGridTree_PopUpMenu_ShowLevel";
				}

			return FMenuItemShowLevel;
			}
		#endregion

		#region MenuItemSortGet
		private AdvancedBarSubItem MenuItemSortGet()
			{
			if(FMenuItemSort == null)
				{
				FMenuItemSort = BarManagerHolder.AdvancedBarSubItemCreate();
				FMenuItemSort.ResourceID = "OlapGridTree_PopUpMenu_Sort";
				FMenuItemSort.Glyph = ActionImages[10];
				}

			return FMenuItemSort;
			}
		#endregion

		#region MenuItemFilterGet
		private AdvancedBarSubItem MenuItemFilterGet()
			{
			if(FMenuItemFilter == null)
				{
				FMenuItemFilter = BarManagerHolder.AdvancedBarSubItemCreate();
				FMenuItemFilter.ResourceID = "OlapGridTree_PopUpMenu_Filter";
				FMenuItemFilter.Glyph = ActionImages[9];
				}

			return FMenuItemFilter;
			}
		#endregion

		#region MenuActionsGet
		/// <summary>
		/// Builds the whole popup menu on first use. Drill By contents, and whether the sort and
		/// filter captions say rows or columns, are fixed from the state at that moment.
		/// </summary>
		private DevExpress.XtraBars.PopupMenu MenuActionsGet()
			{
			if(FMenuActions == null)
				{
				FMenuActions = new DevExpress.XtraBars.PopupMenu(BarManager);

				FMenuActions.AddItem(MenuItemDrillByGet());
				// The Drill By submenus are filled only when drill-by is enabled and the grid is
				// not in view mode at build time.
				if(FCanDrillBy && !IsViewMode)
					{
					OlapFormsFramework.Utils.ControlUtils.BSIDrillByCreate(MenuItemDrillByGet(), DrillByPropertiesRequiredRaise(), new ItemClickEventHandler(DrillByMeasureClick), BarManagerHolder);
					}

				FMenuActions.AddItem(MenuItemDrillByOnNewPageGet());
				if(FCanDrillBy && !IsViewMode)
					{
					OlapFormsFramework.Utils.ControlUtils.BSIDrillByCreate(MenuItemDrillByOnNewPageGet(), DrillByPropertiesRequiredRaise(), new ItemClickEventHandler(DrillByMeasureClickNewPage), BarManagerHolder);
					}

				FMenuActions.AddItem(MenuItemGet(ACTION_DRILL_UP, "OlapGridTree_PopUpMenu_DrillUp")).BeginGroup = true;
				FMenuActions.AddItem(MenuItemGet(ACTION_DRILL_DOWN, "OlapGridTree_PopUpMenu_DrillDown"));

				FMenuActions.AddItem(MenuItemGet(ACTION_HIDE_ITEM, "OlapGridTree_PopUpMenu_HideItems")).BeginGroup = true;
				FMenuActions.AddItem(MenuItemGet(ACTION_HIDE_SIBLINGS, "OlapGridTree_PopUpMenu_HideSiblings"));
				FMenuActions.AddItem(MenuItemGet(ACTION_SHOW_ALL_CHILDREN, "OlapGridTree_PopUpMenu_ShowAllChildren"));

				FMenuActions.AddItem(MenuItemShowLevelGet()).BeginGroup = true;
				FMenuActions.AddItem(MenuItemGet(ACTION_MEMBER_SELECTOR, "OlapGridTree_PopUpMenu_MemberSelector", ActionImage.aiMemberSelector));

				FMenuActions.AddItem(MenuItemOlapActionsGet()).BeginGroup = true;
				MenuItemOlapActionsGet().AddItem(MenuItemNoActionsGet());

				FMenuActions.AddItem(MenuItemSortGet()).BeginGroup = true;
				// Ascending Break Hierarchy, Descending Break Hierarchy
				MenuItemSortGet().AddItem(CreateQuickSort("OlapGridTree_PopUpMenu_Sort_AscendingBreakHierarchy", true, true));
				MenuItemSortGet().AddItem(CreateQuickSort("OlapGridTree_PopUpMenu_Sort_DescendingBreakHierarchy", false, true));
				// Ascending Do Not Break Hierarchy, Descending Do Not Break Hierarchy
				MenuItemSortGet().AddItem(CreateQuickSort("OlapGridTree_PopUpMenu_Sort_AscendingDoNotBreakHierarchy", true, false)).BeginGroup = true;
				MenuItemSortGet().AddItem(CreateQuickSort("OlapGridTree_PopUpMenu_Sort_DescendingDoNotBreakHierarchy", false, false));
				// Add Rows/Add Columns
				string lAddResId = Horizontal ? "OlapGridTree_PopUpMenu_Sort_AddRows" : "OlapGridTree_PopUpMenu_Sort_AddColumns";
				MenuItemSortGet().AddItem(MenuItemGet(ACTION_SORT_ADD, lAddResId)).BeginGroup = true;
				// RemoveAll Rows/Removal All Columns
				string lRemoveResId = Horizontal ? "OlapGridTree_PopUpMenu_Sort_RemoveAllRows" : "OlapGridTree_PopUpMenu_Sort_RemoveAllColumns";
				MenuItemSortGet().AddItem(MenuItemGet(ACTION_SORT_REMOVE_ALL, lRemoveResId)).BeginGroup = true;
				// Deactivate All Rows/Deactivate All Columns
				string lDeactivateResId = Horizontal ? "OlapGridTree_PopUpMenu_Sort_DeactivateAllRows" : "OlapGridTree_PopUpMenu_Sort_DeactivateAllColumns";
				MenuItemSortGet().AddItem(MenuItemGet(ACTION_SORT_DEACTIVATE_ALL, lDeactivateResId));
				// Activate All Rows/Activate All Columns
				string lActivateResId = Horizontal ? "OlapGridTree_PopUpMenu_Sort_ActivateAllRows" : "OlapGridTree_PopUpMenu_Sort_ActivateAllColumns";
				MenuItemSortGet().AddItem(MenuItemGet(ACTION_SORT_ACTIVATE_ALL, lActivateResId));

				FMenuActions.AddItem(MenuItemFilterGet());
				MenuItemFilterGet().AddItem(CreateQuickFilter(AxisFilterFunctionEnum.affTopCount, 10, "OlapGridTree_PopUpMenu_Filter_QuickFilter_TopCount10"));
				MenuItemFilterGet().AddItem(CreateQuickFilter(AxisFilterFunctionEnum.affTopCount, 50, "OlapGridTree_PopUpMenu_Filter_QuickFilter_TopCount50"));
				MenuItemFilterGet().AddItem(CreateQuickFilter(AxisFilterFunctionEnum.affTopCount, 100, "OlapGridTree_PopUpMenu_Filter_QuickFilter_TopCount100"));
				// Entries with parameter -1 share their function with a preset entry, such as
				// TopCount 10/50/100 and the plain TopCount entry. Only -100 on the last one sets
				// the custom-condition flag.
				MenuItemFilterGet().AddItem(CreateQuickFilter(AxisFilterFunctionEnum.affTopCount, -1, "OlapGridTree_PopUpMenu_Filter_QuickFilter_TopCount"));
				MenuItemFilterGet().AddItem(CreateQuickFilter(AxisFilterFunctionEnum.affTopPercent, 80, "OlapGridTree_PopUpMenu_Filter_QuickFilter_TopPercent80"));
				MenuItemFilterGet().AddItem(CreateQuickFilter(AxisFilterFunctionEnum.affTopPercent, -1, "OlapGridTree_PopUpMenu_Filter_QuickFilter_TopPercent"));

				MenuItemFilterGet().AddItem(CreateQuickFilter(AxisFilterFunctionEnum.affBottomCount, -1, "OlapGridTree_PopUpMenu_Filter_QuickFilter_BottomCount")).BeginGroup = true;
				MenuItemFilterGet().AddItem(CreateQuickFilter(AxisFilterFunctionEnum.affBottomPercent, 20, "OlapGridTree_PopUpMenu_Filter_QuickFilter_BottomPercent20"));
				MenuItemFilterGet().AddItem(CreateQuickFilter(AxisFilterFunctionEnum.affBottomPercent, -1, "OlapGridTree_PopUpMenu_Filter_QuickFilter_BottomPercent"));

				MenuItemFilterGet().AddItem(CreateQuickFilter(AxisFilterFunctionEnum.affFilterEqual, -1, "OlapGridTree_PopUpMenu_Filter_QuickFilter_Equal")).BeginGroup = true;
				MenuItemFilterGet().AddItem(CreateQuickFilter(AxisFilterFunctionEnum.affFilterNotEqual, -1, "OlapGridTree_PopUpMenu_Filter_QuickFilter_NotEqual"));
				MenuItemFilterGet().AddItem(CreateQuickFilter(AxisFilterFunctionEnum.affFilterGreaterNotEqual, -1, "OlapGridTree_PopUpMenu_Filter_QuickFilter_Greater"));
				MenuItemFilterGet().AddItem(CreateQuickFilter(AxisFilterFunctionEnum.affFilterGreater, -1, "OlapGridTree_PopUpMenu_Filter_QuickFilter_GreaterEqual"));
				MenuItemFilterGet().AddItem(CreateQuickFilter(AxisFilterFunctionEnum.affFilterLessNotEqual, -1, "OlapGridTree_PopUpMenu_Filter_QuickFilter_Less"));
				MenuItemFilterGet().AddItem(CreateQuickFilter(AxisFilterFunctionEnum.affFilterLess, -1, "OlapGridTree_PopUpMenu_Filter_QuickFilter_LessEqual"));
				MenuItemFilterGet().AddItem(CreateQuickFilter(AxisFilterFunctionEnum.affFilterBetween, -1, "OlapGridTree_PopUpMenu_Filter_QuickFilter_Between"));

				MenuItemFilterGet().AddItem(CreateQuickFilter(AxisFilterFunctionEnum.affTopCount, -100, "OlapGridTree_PopUpMenu_Filter_QuickFilter_CustomCondition")).BeginGroup = true;

				// Add Rows/Add Columns
				string lFilterAddResId = Horizontal ? "OlapGridTree_PopUpMenu_Filter_AddRows" : "OlapGridTree_PopUpMenu_Filter_AddColumns";
				MenuItemFilterGet().AddItem(MenuItemGet(ACTION_FILTER_ADD, lFilterAddResId)).BeginGroup = true;
				// RemoveAll Rows/Removal All Columns
				string lFilterRemoveResId = Horizontal ? "OlapGridTree_PopUpMenu_Filter_RemoveAllRows" : "OlapGridTree_PopUpMenu_Filter_RemoveAllColumns";
				MenuItemFilterGet().AddItem(MenuItemGet(ACTION_FILTER_REMOVE_ALL, lFilterRemoveResId)).BeginGroup = true;
				// Deactivate All Rows/Deactivate All Columns
				string lFilterDeactivateResId = Horizontal ? "OlapGridTree_PopUpMenu_Filter_DeactivateAllRows" : "OlapGridTree_PopUpMenu_Filter_DeactivateAllColumns";
				MenuItemFilterGet().AddItem(MenuItemGet(ACTION_FILTER_DEACTIVATE_ALL, lFilterDeactivateResId));
				// Activate All Rows/Activate All Columns
				string lFilterActivateResId = Horizontal ? "OlapGridTree_PopUpMenu_Filter_ActivateAllRows" : "OlapGridTree_PopUpMenu_Filter_ActivateAllColumns";
				MenuItemFilterGet().AddItem(MenuItemGet(ACTION_FILTER_ACTIVATE_ALL, lFilterActivateResId));

				FMenuActions.AddItem(MenuItemGet(ACTION_FORMAT, OlapGrid_PopUpMenu_Format, ActionImage.aiFormat));
				}

			return FMenuActions;
			}
		#endregion

		#region MouseDown
		/// <summary>
		/// While the grid is being edited, all mouse-down handling is skipped. A left click on a
		/// recorded icon raises collapse if the node can collapse and expand otherwise, and is not
		/// passed to the base grid.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs aEventArgs)
			{
			if (IsGridEdited) return;

			bool lHandled = false;
			if (aEventArgs.Button == MouseButtons.Left)
				{
				// Holds the draw-list lock while scanning, so a concurrent redraw cannot clear the
				// list mid-loop.
				lock (GraphicsSync)
					{
					lock (FItemDrawsList)
						{
						foreach (OlapGridTreeDrawItem lIDT in FItemDrawsList)
							{
							if (lIDT.ItemPositionGet().Contains(aEventArgs.X, aEventArgs.Y))
								{
								EventActionRaise(lIDT.ItemTreeGet(), lIDT.ItemTreeGet().CanCollapse ? ACTION_COLLAPSE : ACTION_EXPAND, null);
								lHandled = true;
								break;
								}
							}
						}
					}
				}

			if (!lHandled)
				base.OnMouseDown(aEventArgs);
			}
		#endregion

		#region MouseUp
		/// <summary>
		/// Right-clicks outside view mode on a regular, visible node set FItemTree and recompute
		/// every menu entry before showing the popup. Any other release clears FItemTree and
		/// disables the node actions.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs aEventArgs)
			{
			base.OnMouseUp(aEventArgs);

			if (IsGridEdited) return;

			if (aEventArgs.Button == MouseButtons.Right && !IsViewMode)
				{
				foreach (OlapFormsFramework.Common.ToolTipItem lToolTip in ShowedItems)
					if (lToolTip.Rectangle.Contains(aEventArgs.X, aEventArgs.Y) && lToolTip.ItemTree != null && lToolTip.ItemTree.Visible && lToolTip.ItemTree.IsRegularNode)
						{
						FMenuActions = MenuActionsGet();
						FItemTree = lToolTip.ItemTree;
						ControlType lControlType = EventControlRequiredRaise(FItemTree.NameHierchy, Horizontal);
						// Show Level and the member selector are hidden when the hierarchy's
						// control type is Set or None.
						bool processState = (lControlType == ControlType.ctSet) || (lControlType == ControlType.ctNone);

						// Actions
						Actions.Enable(ACTION_DRILL_DOWN, IsActual && (FItemTree.CanCollapse || FItemTree.CanExpand));
						Actions.Visible(ACTION_DRILL_DOWN, FCanNavigate && IsActual);
						Actions.Enable(ACTION_DRILL_UP, IsActual && FItemTree.NumberLevel > 0);
						Actions.Visible(ACTION_DRILL_UP, FCanNavigate && IsActual);

						// Drill By
						Boolean bEnable = FCanDrillBy && IsActual;
						Actions.Enable(ACTION_DRILL_BY, bEnable);
						Actions.Visible(ACTION_DRILL_BY, bEnable);
						Actions.Enable(ACTION_DRILL_BY_ON_NEW_PAGE, bEnable);
						Actions.Visible(ACTION_DRILL_BY_ON_NEW_PAGE, bEnable);
						MenuItemDrillByGet().Enabled = MenuItemDrillByOnNewPageGet().Enabled = bEnable;
						MenuItemDrillByGet().Visibility = MenuItemDrillByOnNewPageGet().Visibility = bEnable ? BarItemVisibility.Always : BarItemVisibility.Never;

						Boolean lEnableQuickCalculation = IsActual && (FItemTree.NameHierchy == "[Measures]");
						Actions.Enable(ACTION_QUICK_CALCULATION_ADD, lEnableQuickCalculation);
						Actions.Visible(ACTION_QUICK_CALCULATION_ADD, lEnableQuickCalculation);
						MenuItemCalculationsGet().Enabled = lEnableQuickCalculation;
						MenuItemCalculationsGet().Visibility = lEnableQuickCalculation ? BarItemVisibility.Always : BarItemVisibility.Never;

						// Hide and show actions start from "not a measure" and are then narrowed
						// by the hierarchy-selection subscriber, if there is one.
						bEnable = IsActual && (FItemTree.NameHierchy != "[Measures]");
						if (bEnable && Events[FEventHierarchySelectionNotify] != null)
							bEnable = ((EventHandlerHierarchySelectionNotify)Events[FEventHierarchySelectionNotify])(FItemTree.NameHierchy);

						Actions.Enable(ACTION_HIDE_ITEM, bEnable && HasSeveralSiblings(FItemTree) && HasBranchInHierarchy(FItemTree));
						Actions.Visible(ACTION_HIDE_ITEM, FCanNavigate && IsActual);
						Actions.Enable(ACTION_HIDE_SIBLINGS, bEnable && IsThereAnyOtherSiblings(FItemTree));
						Actions.Visible(ACTION_HIDE_SIBLINGS, FCanNavigate && IsActual);
						// Show-all-children applies when the first child is in the same hierarchy,
						// or when the node is already expanded.
						Boolean lEnableShowAllChildren = ((FItemTree.ChildrenCount > 0) && (FItemTree.Children[0].NameHierchy == FItemTree.NameHierchy)) || FItemTree.CanCollapse;
						Actions.Enable(ACTION_SHOW_ALL_CHILDREN, bEnable ? lEnableShowAllChildren : false);
						Actions.Visible(ACTION_SHOW_ALL_CHILDREN, FCanNavigate && IsActual);
						bool visible = FCanNavigate && IsActual && !processState;
						MenuItemShowLevelGet().Visibility = visible ? BarItemVisibility.Always : BarItemVisibility.Never;
						bEnable = FCanNavigate && IsActual && (FItemTree.NameHierchy != "[Measures]");
						MenuItemShowLevelGet().Enabled = bEnable;
						// The Show Level submenu is emptied and refilled for each click, because
						// its levels depend on the clicked hierarchy.
						MenuItemShowLevelGet().ClearLinks();
						if (bEnable)
							{
							OlapLevelCollectionBase lLevels = LevelsRequiredRaise(FItemTree.NameHierchy);
							if(lLevels != null)
								{
								foreach(DictionaryEntry lPair in lLevels)
									{
									OlapLevelObjectBase lProperty = (OlapLevelObjectBase)lPair.Value;

									AdvancedBarButtonItem lMenuItem = BarManagerHolder.AdvancedBarButtonItemCreate();
									lMenuItem.Caption = lProperty.Caption;
									lMenuItem.Name = lProperty.ID;
									lMenuItem.ItemClick += new ItemClickEventHandler(DrillByPropertyClick);
									MenuItemShowLevelGet().AddItem(lMenuItem);
									}
								}
							else
								MenuItemShowLevelGet().Enabled = false;
							}

						Actions.Enable(ACTION_MEMBER_SELECTOR, IsActual && (FItemTree.NameHierchy != "[Measures]"));
						Actions.Visible(ACTION_MEMBER_SELECTOR, FCanMemberSelector && IsActual && !processState);

						Actions.Enable(ACTION_FILTER_ADD, IsActual);
						Actions.Enable(ACTION_SORT_ADD, IsActual);

						// Quick sort and filter are offered only for leaf nodes. The submenus
						// themselves stay enabled, so add, remove and activate remain reachable.
						bool lEnableSortFilter = FCanSortFilter && IsActual && (FItemTree.ChildrenCount == 0);
						Actions.Enable(ACTION_QUICK_SORT, lEnableSortFilter);
						foreach(BarItem lBarItem in FQuickSortItems)
							lBarItem.Enabled = lEnableSortFilter;

						Actions.Enable(ACTION_QUICK_FILTER, lEnableSortFilter);
						foreach(AdvancedBarButtonItem lBarButtonItem in FQuickFilterItems)
							lBarButtonItem.Visibility = lEnableSortFilter ? BarItemVisibility.Always : BarItemVisibility.Never;

						MenuItemFilterGet().Enabled = true;
						MenuItemSortGet().Enabled = true;

						Actions.Enable(ACTION_OLAP_ACTION, FItemTree.NameHierchy != "[Measures]");
						Actions.Visible(ACTION_OLAP_ACTION, FCanOlapActions && IsActual);
						MenuItemOlapActionsGet().Visibility = FCanOlapActions && IsActual ? BarItemVisibility.Always : BarItemVisibility.Never;

						// The popup is shown at the click point converted to screen coordinates.
						// Returning here skips the reset below.
						MenuActionsGet().ShowPopup(BarManager, PointToScreen(new Point(aEventArgs.X, aEventArgs.Y)));
						return;
						}
				}

			// Clearing FItemTree means a later ActionPerform or menu handler raises its action
			// with a null node.
			FItemTree = null;

			Actions.Enable(ACTION_DRILL_DOWN, false);
			Actions.Enable(ACTION_DRILL_UP, false);
			Actions.Enable(ACTION_DRILL_BY, false);
			Actions.Enable(ACTION_DRILL_BY_ON_NEW_PAGE, false);
			MenuItemDrillByGet().Enabled = MenuItemDrillByOnNewPageGet().Enabled = false;
			MenuItemCalculationsGet().Visibility = BarItemVisibility.Never;

			Actions.Enable(ACTION_HIDE_ITEM, false);
			Actions.Enable(ACTION_HIDE_SIBLINGS, false);
			Actions.Enable(ACTION_SHOW_ALL_CHILDREN, false);
			MenuItemShowLevelGet().Visibility = BarItemVisibility.Never;

			Actions.Enable(ACTION_MEMBER_SELECTOR, false);
			MenuItemFilterGet().Enabled = false;
			MenuItemSortGet().Enabled = false;

			Actions.Enable(ACTION_OLAP_ACTION, false);
			MenuItemOlapActionsGet().Visibility = BarItemVisibility.Never;
			}
		#endregion

		#region RowSizeGet
		/// <summary>
		/// Mirror of ColSizeGet for horizontal trees, where levels are rows. It scans RowSizes from
		/// the outermost level down to the position aBottom.
		/// </summary>
		protected override int RowSizeGet(int aBottom)
			{
			lock(FGraphicsSync)
				{
				if(!Horizontal)
					return base.RowSizeGet(aBottom);

				int lPos = 0;
				for(int lIndex = GridProperties.RowSizes.Count - 1; lIndex >= 0; lIndex--)
					{
					int lSpanIndex = (this.FLevelNumbersList != null && this.FLevelNumbersList.Count > lIndex) ? this.FLevelNumbersList[lIndex] : lIndex;
					lPos += GridProperties.RowSizes[lSpanIndex][IsNotNewPageLevel(lSpanIndex)];
					if(lPos >= aBottom)
						return GridProperties.RowSizes[lSpanIndex][IsNotNewPageLevel(lSpanIndex)];
					}

				return base.RowSizeGet(aBottom);
				}
			}
		#endregion

		#region RowSizeSet
		/// <summary>
		/// Mirror of ColSizeSet for horizontal trees: it updates the row level under aBottom, pins
		/// new-page levels by turning off AutoSize, and records the size by level name.
		/// </summary>
		protected override void RowSizeSet(int aRowSize, int aBottom, bool aDoRedraw)
			{
			lock(FGraphicsSync)
				{
				if(!Horizontal)
					{
					base.RowSizeSet(aRowSize, aBottom, aDoRedraw);
					return;
					}

				int lPos = 0;
				for(int lIndex = GridProperties.RowSizes.Count - 1; lIndex >= 0; lIndex--)
					{
					int lSpanIndex = (this.FLevelNumbersList != null && this.FLevelNumbersList.Count > lIndex) ? this.FLevelNumbersList[lIndex] : lIndex;
					bool lAutoSize = IsNotNewPageLevel(lSpanIndex);
					lPos += GridProperties.RowSizes[lSpanIndex][lAutoSize];
					if(lPos >= aBottom)
						{
						if(!lAutoSize)
							GridProperties.RowSizes[lSpanIndex].AutoSize = false;
						GridProperties.RowSizes[lSpanIndex][lAutoSize] = aRowSize;
						FNameSizesDic[FNameLevelsList[lSpanIndex]] = GridProperties.RowSizes[lSpanIndex];
						break;
						}
					}

				GridProperties.OnPropertyChanged(aDoRedraw);
				}
			}
		#endregion

		#region SelectionDraw
		/// <summary>
		/// Left empty, so no selection is ever drawn on the tree.
		/// </summary>
		protected override void SelectionDraw(Graphics aGraphics)
			{
			}
		#endregion

		#region DisposeInternal
		/// <summary>
		/// Runs under GraphicsSync, so disposal does not overlap a Redraw in progress. FGraphics is
		/// released before the bitmap it draws on, and the base is disposed even if that fails.
		/// </summary>
		protected override void Dispose(bool aDisposing)
			{
			lock(GraphicsSync)
				{
				try
					{
					if(aDisposing)
						{
						FGraphics.Dispose();
						FBitmap.Dispose();
						if(FMenuActions != null)
							FMenuActions.Dispose();
						FOlapPanel = null;
						}
					}
				finally
					{
					base.Dispose(aDisposing);
					}
				}
			}
		#endregion

		#region ClientHeightGet
		/// <summary>
		/// Recollects row sizes at aScale before measuring. In a vertical tree, each leaf row is
		/// truncated to whole pixels before multiplying: 18 × 1.25 = 22.5 becomes 22, so 10 leaves
		/// give 220. In a horizontal tree, each level is truncated and then summed.
		/// </summary>
		/// <summary>
		/// Prints the area aArea of the header tree onto a page's graphics at the print scale.
		/// </summary>
		public void Print(Graphics aGraphics, OlapDataTree aData, Rectangle aArea, List<FormatRuleClass> aFormatRules, float aScale, bool aPrint)
		{
			// Passes aPrint through. True skips clipping to the area, icons, tooltip and cell
			// registration, and the screen borders.
			OlapGridTreeDraw(aGraphics, aData, aArea, aFormatRules, aScale, aPrint);
		}

		public int ClientHeightGet(OlapDataTree aData, float aScale)
			{
			DefaultFormatingSet(FormatRulesGet(), aScale);
			CollectRowSizes(aData, aScale);
			lock(FGraphicsSync)
				{
				if(!Horizontal)	return (int)(GridProperties.RowSizes[0].Collapsed * aScale) * aData.LeafsCount;

				int lRes = 0;
				for(int lIndex = 0; lIndex < GridProperties.RowSizes.Count; lIndex++)
					lRes += (int)(GridProperties.RowSizes[lIndex][IsNotNewPageLevel(lIndex)] * aScale);

				return lRes;
				}
			}
		#endregion

		#region ClientWidthGet
		/// <summary>
		/// Counterpart of ClientHeightGet for the width. A horizontal tree with a 50-pixel leaf
		/// width at scale 1.5 gives 75 per leaf, so 4 leaves give 300; a vertical tree sums each
		/// level's width truncated on its own.
		/// </summary>
		public int ClientWidthGet(OlapDataTree aData, float aScale)
			{
			DefaultFormatingSet(FormatRulesGet(), aScale);
			CollectColSizes(aData, aScale);
			lock(FGraphicsSync)
				{
				if(Horizontal)	return (int)(GridProperties.ColSizes[0].Collapsed * aScale) * aData.LeafsCount;

				int lRes = 0;
				for(int lIndex = 0; lIndex < GridProperties.ColSizes.Count; lIndex++)
					lRes += (int)(GridProperties.ColSizes[lIndex][IsNotNewPageLevel(lIndex)] * aScale);

				return lRes;
				}
			}
		#endregion

		#region RowsHeightGet
		/// <summary>
		/// Height of the first aRowPos rows using the sizes from the last collection; it does not
		/// recollect. With a leaf height of 18 at scale 1, a vertical tree gives 90 for aRowPos 5.
		/// </summary>
		public int RowsHeightGet(OlapDataTree aData, float aScale, int aRowPos)
			{
			lock(FGraphicsSync)
				{
				if(!Horizontal)
					return (int)(GridProperties.RowSizes[0].Collapsed * aScale) * aRowPos;

				int lRes = 0;
				for(int lIndex = 0; lIndex < aRowPos; lIndex++)
					lRes += (int)(GridProperties.RowSizes[lIndex][IsNotNewPageLevel(lIndex)] * aScale);

				return lRes;
				}
			}
		#endregion

		#region ColumnsWidthGet
		/// <summary>
		/// Width of the first aColumnPos columns from the current sizes. A horizontal tree
		/// multiplies the truncated leaf width; a vertical tree sums the truncated widths of levels
		/// 0 to aColumnPos-1.
		/// </summary>
		public int ColumnsWidthGet(OlapDataTree aData, float aScale, int aColumnPos)
			{
			lock(FGraphicsSync)
				{
				if(Horizontal)
					return (int)(GridProperties.ColSizes[0].Collapsed * aScale) * aColumnPos;

				int lRes = 0;
				for(int lIndex = 0; lIndex < aColumnPos; lIndex++)
					lRes += (int)(GridProperties.ColSizes[lIndex][IsNotNewPageLevel(lIndex)] * aScale);

				return lRes;
				}
			}
		#endregion

		#region SelectionClear
		/// <summary>
		/// Empty, because the tree keeps no selection to clear.
		/// </summary>
		public override void SelectionClear()
			{
			}
		#endregion

		#region CellSelect
		/// <summary>
		/// Empty, because cells of the tree cannot be selected.
		/// </summary>
		public override void SelectCell(int x, int y)
			{
			}
		#endregion

		#region HandleGet
		/// <summary>
		/// Called through Invoke, so Handle is read on the control's own thread.
		/// </summary>
		private IntPtr HandleGet()
			{
			return Handle;
			}
		#endregion

		#region Redraw
		/// <summary>
		/// Draws into the buffer, then repaints straight to the window. aColRow is the scroll
		/// offset along the leaf axis, and aScrollBarSize is taken off the area on that axis.
		/// </summary>
		public void Redraw(OlapDataTree aData, int aColRow, FormatRulesClass aFormatRules, int aScrollBarSize)
			{
			IntPtr lGraphics = IntPtr.Zero;
			Graphics lDeviceGraphics = null;
			try
				{
				// If Invoke fails, the handle stays Zero. The buffer is still drawn but not shown
				// until the next normal paint.
				lGraphics = (IntPtr)Invoke(new Func<IntPtr>(HandleGet));
				}
			catch
				{
				}

			lock(GraphicsSync)
				{
				List<FormatRuleClass> lRules;
				if(aFormatRules != null)
					{
					// The rule set's tooltip switch is copied into the grid properties; without
					// rules the current setting is kept.
					GridProperties.ToolTipsShow = aFormatRules.ToolTipsShow;
					lRules = aFormatRules.Rules;
					}
				else
					lRules = new List<FormatRuleClass>(0);

				Rectangle lArea = ClientRectangle;
				if(Horizontal)
					{
					lArea.Offset(aColRow, 0);
					lArea.Width -= aScrollBarSize;
					}
				else
					{
					lArea.Offset(0, aColRow);
					lArea.Height -= aScrollBarSize;
					}

				// Checked before and after the draw, because the control may be disposed while the
				// lock is being awaited or during drawing.
				if(Disposing || IsDisposed) return;

				OlapGridTreeDraw(BufferedGraphics, aData, lArea, lRules, Scale, false);

				if(Disposing || IsDisposed) return;

				if(lGraphics != IntPtr.Zero)
					{
					lDeviceGraphics = Graphics.FromHwnd(lGraphics);
					try
						{
						// OnPaint runs with a graphics object for the window handle, so the fresh
						// buffer appears without waiting for a paint message.
						OnPaint(new PaintEventArgs(lDeviceGraphics, ClientRectangle));
						}
					finally
						{
						if(lDeviceGraphics != null)
							lDeviceGraphics.Dispose();
						}

					}
				}
			}
		#endregion

		#endregion

		/// <summary>
		/// Ignores actions that are not allowed. Otherwise it raises them against the last
		/// right-clicked node, which is null after a missed click, and always returns null.
		/// </summary>
		object IActionListener.ActionPerform(object o, object e)
			{
			if(!Actions.IsAllowed(o))
				return null;
			EventActionRaise(FItemTree, o, e);
			return null;
			}
		}
	#endregion
	}
