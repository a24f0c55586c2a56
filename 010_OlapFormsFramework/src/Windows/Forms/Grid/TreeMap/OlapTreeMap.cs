/*
 * Renders OLAP query results as a squarified tree map inside a WinForms control, and builds the
 * right-click menu that drives drilling, hiding, drillthrough and OLAP actions on the clicked
 * node. DataInit or ExportDataSet stores the member tree and its parallel measure lists, then
 * ForceRedraw draws the whole map once into an off-screen buffer while rebuilding an
 * OTMToolTipItem hit-test tree. OnPaint only copies that buffer to the screen and overlays the
 * hover outline. The first _groupCount tree levels are drawn as nested groups with headers, and
 * deeper levels as flat leaf rectangles filled from the colour measure. Menu commands, data
 * requests and drag-and-drop are passed to a host as events through the Events list. Drawing and
 * buffer replacement are serialized with lock(this).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars;
using FormsFramework.Common.Actions;
using FormsFramework.Utils;
using FormsFramework.Windows.Forms;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using OlapFormsFramework.Common;
using OlapFormsFramework.Common.EventArguments;
using OlapFormsFramework.Exceptions;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using OlapFormsFramework.Windows.Forms.Grid.Printing;
using OlapFramework.Data;
using OlapFramework.Olap.Metadata;

namespace OlapFormsFramework.Windows.Forms.Grid.TreeMap
{
	/// <summary>
	/// Each repaint copies a cached off-screen image, so any change to data, skin, size or IsActual
	/// must go through bitmapDraw or ForceRedraw before it becomes visible.
	/// </summary>
	public class OlapTreeMap : OlapControlBase, IToolTipControlClient, IActionListener
	{
		#region ActionImage enum
		/// <summary>
		/// Values are used as indexes into _images, the 16x16 glyph collection for this type;
		/// aiUnknown means "no glyph" in MenuItemGet.
		/// </summary>
		protected enum ActionImage
		{
			aiUnknown = -1,
			aiDrillthrough,
			aiSaveNRP,
			aiExportPNG,
			aiPrint,
			aiFormat,
			aiHighlight
		} // enum ActionImage
		#endregion ActionImage enum

		#region Constants

		/// <summary>
		/// Action keys shared by the ActionCollection, the menu items and the EventAction handler;
		/// ActionPerform tests ACTION_HIDESHOW_ITEM by reference, so callers must pass this exact
		/// constant.
		/// </summary>
		public const string ACTION_DRILL_BY = "DrillBy";
		public const string ACTION_DRILL_BY_ON_NEW_PAGE = "DrillByOnNewPage";
		public const string ACTION_DRILL_DOWN = "DrillDown";
		public const string ACTION_DRILLTHROUGH = "Drillthrough";
		public const string ACTION_DRILL_UP = "DrillUp";
		public const string ACTION_EXPORT_PNG = "ExportToPNG";
		public const string ACTION_FORMAT = "Format";
		public const string ACTION_HIDE_ITEM = "HideItem";
		public const string ACTION_HIDE_SIBLINGS = "HideSiblings";
		public const string ACTION_HIDESHOW_ITEM = "HideShowItemClick";
		public const string ACTION_HIGHLIGHT = "Highlight";
		public const string ACTION_OLAP_ACTION = "DrillthroughAction";
		public const string ACTION_PRINT = "Print";
		public const string ACTION_SHOW_SIBLINGS = "ShowSiblings";

		/// <summary>
		/// Text colours for the two placeholder messages: gray when nothing has been loaded, red
		/// when the size measure cannot be drawn.
		/// </summary>
		static readonly Color clrNotActual = Color.Gray;
		static readonly Color clrNothing = Color.Red;

		/// <summary>
		/// Private keys for the component Events list; each public event below stores its handlers
		/// under one of them.
		/// </summary>
		private static readonly object EVENT_ACTION = new object();
		private static readonly object EVENT_ACTIONS_REQUIRED = new object();
		private static readonly object EVENT_DRAG_DROP_ACTION = new object();
		private static readonly object EVENT_DRILL_BY_REQUIRED = new object();
		private static readonly object EVENT_HIERARCHY_SELECTION_NOTIFY = new object();
		private static readonly object EVENT_LEVELS_REQUIRED = new object();

		/// <summary>
		/// Loaded once per type and indexed by ActionImage values.
		/// </summary>
		private static readonly Images _images =
			AdvancedImageCollection.ImageCollectionGet(typeof(OlapTreeMap), new Size(16, 16)).Images;

		#endregion Constants

		#region Fields

		private readonly Brush brushNotActual;
		private readonly Brush brushNothing;
		private readonly Font _fontLabel = FontUtils.FontCreate("Tahoma", 8.25f);
		private readonly Font _fontToolTipMeasures = FontUtils.FontCreate("Verdana", 8f);
		private readonly ActionCollection _actions;
		private readonly StringFormat _drawFormatCenter = new StringFormat{LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center};
		private readonly StringFormat _drawFormatKeepEnd = new StringFormat{Trimming = StringTrimming.EllipsisCharacter};
		private readonly StringFormat _drawFormatNoWrap = new StringFormat{Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap};
		/// <summary>
		/// Off-screen image of the rendered map. On Windows, _g draws into a memory DC holding an
		/// HBITMAP created from this bitmap, so _bm itself supplies the size checked in
		/// OnSizeChanged; on Unix, _g draws straight into it.
		/// </summary>
		private Bitmap _bm;
		private BarItemLink _bliFormat;
		private AdvancedBarButtonItem _bbiNoActions;
		private AdvancedBarSubItem _bsiActions;
		private AdvancedBarSubItem _bsiDrillby;
		private AdvancedBarSubItem _bsiDrillbyNewPage;
		private AdvancedBarSubItem _bsiDrilldown;
		private AdvancedBarSubItem _bsiDrillthrough;
		private AdvancedBarSubItem _bsiDrillup;
		/// <summary>
		/// Three submenus in fixed order: hide item, hide siblings, show siblings; OnMouseUp fills
		/// index k with the matching action.
		/// </summary>
		private AdvancedBarSubItem[] _bsisHideShowItem;
		private Graphics _g;
		private bool _hasDrillby = true;
		private bool _hasDrillthrough = true;
		private bool _hasExport = true;
		private bool _hasFormatting = true;
		private bool _hasHighlight = true;
		private bool _hasNavigate = true;
		private bool _hasOlapActions = true;
		private bool _hasPrint = true;
		private string _skinName;
		/// <summary>
		/// Fallback format rule used when no rule matches a measure ID and no rule has an empty
		/// ItemID; its background is made transparent in the constructor.
		/// </summary>
		private readonly FormatRuleClass _fermatRuleDefault = new FormatRuleClass(true);
		/// <summary>
		/// Each entry holds a measure unique name in [0] (null when the measure has no actions) and
		/// a caption in [1]. Entries line up by position with the node's measure arrays.
		/// </summary>
		private List<string[]> _actionsMeasures = new List<string[]>(0);
		/// <summary>
		/// Same shape as _actionsMeasures; OnMouseUp turns each non-null entry into one
		/// drillthrough menu button.
		/// </summary>
		private List<string[]> _drillthroughMeasures = new List<string[]>(0);
		private GradientKindClass _gradient;
		/// <summary>
		/// Number of leading tree levels drawn as nested groups with headers; nodes whose
		/// VerticeHeight is greater than this are leaves, and their captions are stacked inside the
		/// leaf rectangle.
		/// </summary>
		private int _groupCount;
		/// <summary>
		/// Both handles stay IntPtr.Zero on Unix, which is how fastSmoothRendering and
		/// bitmapRelease tell the two buffer modes apart.
		/// </summary>
		private IntPtr _hBitmap;
		private int _hintDelay;
		private bool _isActual = true;
		private bool _isHighlightViewMode;
		private bool _hasData;
		private bool _isViewMode;
		private IDictionary<string, string> _levelsCaptions;
		/// <summary>
		/// Colour-measure range used as the gradient ends; DataInit seeds both with opposite
		/// extremes before the tree narrows them.
		/// </summary>
		private double _maximumMeasuresValue;
		private double _minimumMeasuresValue;
		/// <summary>
		/// Parallel to _measuresIDs. DataInit nulls repeated captions, and a null caption hides
		/// that measure from tooltips.
		/// </summary>
		private List<string> _measuresCaptions;
		private FormatRulesClass _measuresFormatRules;
		private List<OlapMeasureFormat> _measuresFormats;
		private List<string> _measuresIDs;
		private List<OlapMeasureValueType> _measuresValueTypes;
		private IntPtr _hMemoryDC;
		private PopupMenu _pm;
		private readonly PrintData _printData = new PrintData();
		/// <summary>
		/// Tree node under the last right click, or null; every menu handler reports this node to
		/// EventAction.
		/// </summary>
		private OlapTreeMapTree _selectedItem;
		/// <summary>
		/// Hover target whose outline is currently painted on screen; cleared whenever the buffer
		/// is redrawn because _tti is rebuilt then.
		/// </summary>
		private OTMToolTipItem _selectedToolTipItem;
		private bool _showHints = true;
		private GroupFormatSkin _skin;
		/// <summary>
		/// Group styles indexed by group depth (0 = outermost), rebuilt by groupFormatsUpdate for
		/// the current skin and _groupCount.
		/// </summary>
		private GroupFormat[] _groupFormatByLevel;
		private Pen _groupFormatLineDarkColor;
		private Color _groupFormatLineHotColor;
		private Pen _groupFormatLineHotColorPen;
		private string _sliceText = string.Empty;
		/// <summary>
		/// Root of the hit-test tree built during each draw: group and leaf rectangles, with strip
		/// rectangles between them; mouse, tooltip and menu code look items up here by point.
		/// </summary>
		private OTMToolTipItem _tti;
		private OlapTreeMapTree _tree;
		private bool _trialEnd;
		private IContainer components;
		private Label label1;
		/// <summary>
		/// Orders leaves from largest to smallest size measure before they are laid out.
		/// </summary>
		private static readonly Comparison<OlapTreeMapTree> _treeComparer = chTreeComparer;
		#endregion Fields

		#region Constructor

		/// <summary>
		/// Creates the off-screen buffer and draws the empty-state message before any data exists,
		/// so the first paint has something to copy.
		/// </summary>
		public OlapTreeMap()
		{
			brushNotActual = new SolidBrush(clrNotActual);
			brushNothing = new SolidBrush(clrNothing);
			_fermatRuleDefault.Font.ColorBack = Color.Transparent;

			// UserPaint with AllPaintingInWmPaint keeps all painting in OnPaint, which copies the
			// buffer over the clip rectangle.
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);

			// Registers with the shared tooltip controller, which then calls GetObjectInfo for
			// hover hints; Dispose removes the registration.
			ToolTipController.DefaultController.AddClientControl(this);
			// bitmapCreate must run before bitmapDraw because bitmapDraw draws into _g.
			bitmapCreate();
			bitmapDraw();
			_actions = new ActionCollection(this);
			_printData.BeginPrint += PrintData_BeginPrint;
			_printData.PrintPage += PrintData_PrintPage;

			this.LookAndFeel.StyleChanged += delegate { this.doSkinAction(this.LookAndFeel.ActiveStyle, true); };
			this.AllowDrop = true;
			// Exceptions raised by the drop handler are stored on the dragged OlapDragDropObject
			// instead of escaping the DragDrop event; the field is cleared first so a stale error
			// from an earlier drop is not reported.
			this.DragDrop += delegate(object x, DragEventArgs y)
			{
				OlapDragDropObject ddo = (OlapDragDropObject)y.Data.GetData(typeof(OlapDragDropObject));
				ddo.Exception = null;
				try
				{
					onDragAction(LabelAction.laDrop, y);
				}
				catch (Exception e)
				{
					ddo.Exception = e;
				}
			};
			// A leave event carries no DragEventArgs, so null is passed and onDragAction forwards
			// null to the host.
			this.DragLeave += delegate(object x, EventArgs y) { onDragAction(LabelAction.laLeave, null); };
			this.DragOver += new DragEventHandler(OlapTreeMap_DragOver);
		}

		#endregion Constructor

		#region Event handlers

		/// <summary>
		/// Restores the placeholder so the actions submenu is never empty before its next Popup
		/// rebuilds it.
		/// </summary>
		private void _pm_CloseUp(Object x, EventArgs y)
		{
			noActionsItemGet().Visibility = BarItemVisibility.Always;
		} // _pm_CloseUp

		/// <summary>
		/// Rebuilds the actions submenu each time it opens. Every link except the placeholder is
		/// removed in reverse order so that removal does not shift indexes still to be visited.
		/// Actions are then fetched from the host for the node that was right-clicked.
		/// </summary>
		private void _pm_Popup(Object x, EventArgs y)
		{
			//remove everything except NoActions
			for (Int32 i = actionsItemGet().ItemLinks.Count - 1; i >= 0; i--)
			{
				BarItemLink link = actionsItemGet().ItemLinks[i];
				if (!link.Item.Equals(noActionsItemGet()))
					actionsItemGet().RemoveLink(link);
			}

			// Set when at least one real action item was added; it decides whether the disabled
			// "no actions" item is shown.
			bool added = false;
			//add actions
			if ((_selectedItem != null) && Actions.IsAllowed(ACTION_OLAP_ACTION))
			{
				// The clicked node lies within the grouping levels: only member actions for that
				// node are listed, added directly under the submenu.
				if (_selectedItem.VerticeHeight <= _groupCount)
				{
					foreach (KeyValuePair<string, string> levelCaption in _levelsCaptions)
					{
						if (levelCaption.Key == _selectedItem.MemberItem.LevelName)
						{
							// The first level caption whose key equals the node's level name
							// triggers one request for that member's actions; the loop stops there
							// even when the host returns none.
							OlapActionCollectionBase actions = onActionsRequired(OlapActionType.oatAll,
							                                                     OlapCoordinateType.octMember,
							                                                     _selectedItem.MemberItem.UniqueName);
							if ((actions != null) && (actions.Count > 0))
							{
								foreach (OlapActionObjectBase itemAction in actions.Values)
								{
									AdvancedBarButtonItem bbi = BarManagerHolder.AdvancedBarButtonItemCreate();
									bbi.Caption = itemAction.Caption;
									bbi.Name = itemAction.ID;
									bbi.Tag = new Pair<OlapActionObjectBase, string>(itemAction, null);
									bbi.ItemClick += bbiAction_ItemClick;
									actionsItemGet().AddItem(bbi);
								}
								added = true;
							}
							break;
						}
					}
				}
				else
				{
					// Leaf node: getLevelNames returns member unique names from the top level
					// down, and these are paired by position with the level captions. Only
					// positions at or beyond _groupCount get a submenu, titled with the level
					// caption.
					List<string> _uniqueNames = getLevelNames(_selectedItem);
					Int32 i = 0;
					foreach (KeyValuePair<string, string> kvp in _levelsCaptions)
					{
						// Example: with _groupCount 1 and three level captions, the members at
						// positions 1 and 2 are queried and the grouping member at position 0 is
						// skipped.
						if (i >= _groupCount)
						{
							OlapActionCollectionBase actions = onActionsRequired(OlapActionType.oatAll, OlapCoordinateType.octMember,
									_uniqueNames[i]);
							if ((actions != null) && (actions.Count > 0))
							{
								AdvancedBarSubItem bsi = BarManagerHolder.AdvancedBarSubItemCreate();
								bsi.Caption = kvp.Value;

								foreach (OlapActionObjectBase itemAction in actions.Values)
								{
									AdvancedBarButtonItem bbi = BarManagerHolder.AdvancedBarButtonItemCreate();
									bbi.Caption = itemAction.Caption;
									bbi.Name = itemAction.ID;
									bbi.Tag = new Pair<OlapActionObjectBase, string>(itemAction, null);
									bbi.ItemClick += bbiAction_ItemClick;
									bsi.AddItem(bbi);
								}

								actionsItemGet().AddItem(bsi);
								added = true;
							}
						}
						i++;
					}
					// Cell coordinates are the deepest selected member of each hierarchy, joined
					// with commas and followed by the measure name, e.g. "[A].[x],[B].[y]," plus
					// "[Measures].[m]".
					_uniqueNames = getMeasuresIds(_selectedItem);
					string coords = String.Join(",", _uniqueNames.ToArray());
					// The trailing comma is added only when at least one member exists, so a bare
					// measure name is sent for an empty path.
					if (_uniqueNames.Count > 0)
						coords += ",";
					i = 0;
					foreach (string[] actionItem in _actionsMeasures)
					{
						// Measures without actions, or with no formatted value on this node, are
						// skipped, but i still advances so it stays aligned with
						// FormattedMeasures.
						if (actionItem[0] == null || _selectedItem.FormattedMeasures[i] == null)
						{
							i++;
							continue;
						}
						AdvancedBarSubItem bsi = BarManagerHolder.AdvancedBarSubItemCreate();
						bsi.Caption = actionItem[1];
						int countMeasures = 0;
						// One host request per measure; a submenu is added only when at least one
						// action came back.
						OlapActionCollectionBase actions = onActionsRequired(OlapActionType.oatAll, OlapCoordinateType.octCell, coords + actionItem[0]);
						if ((actions != null) && (actions.Count > 0))
						{
							foreach (OlapActionObjectBase itemAction in actions.Values)
							{
								AdvancedBarButtonItem bbi = BarManagerHolder.AdvancedBarButtonItemCreate();
								bbi.Caption = itemAction.Caption;
								bbi.Name = itemAction.ID;
								bbi.Tag = new Pair<OlapActionObjectBase, string>(itemAction, actionItem[0]);
								bbi.ItemClick += bbiAction_ItemClick;
								bsi.AddItem(bbi);
								countMeasures++;
							}
						}

						// Empty submenus are discarded, so a measure without actions leaves no
						// trace in the menu.
						if (countMeasures > 0)
						{
							actionsItemGet().AddItem(bsi);
							added = true;
						}
						i++;
					}
				}
			}
			// The placeholder is hidden as soon as any real item exists.
			noActionsItemGet().Visibility = added ? BarItemVisibility.Never : BarItemVisibility.Always;
		} // _pm_Popup

		#endregion Event handlers
		
		#region Methods

		/// <summary>
		/// Raises EventAction with the node, the action key and extra state; does nothing when no
		/// handler is attached.
		/// </summary>
		private void onActionPerfomed(OlapTreeMapTree selectedItem, object aKey, object aState)
		{
			if (Events[EVENT_ACTION] != null)
			{
				((EventHandlerOlapTreeMapAction) Events[EVENT_ACTION])(selectedItem, aKey, aState);
			} // if
		} // onActionPerfomed

		/// <summary>
		/// Asks the host for OLAP actions of the given kind at the given coordinate string; returns
		/// null when no handler is attached, and the host may also leave args.Actions null.
		/// </summary>
		private OlapActionCollectionBase onActionsRequired(OlapActionType actionType, OlapCoordinateType coordinateType, string hierarchy)
		{
			if (Events[EVENT_ACTIONS_REQUIRED] != null)
			{
				EventArgsActionsRequired args = new EventArgsActionsRequired(actionType, coordinateType, hierarchy);
				((EventHandlerActionsRequired) Events[EVENT_ACTIONS_REQUIRED])(this, args);
				return args.Actions;
			} // if
			return null;
		} // onActionsRequired

		/// <summary>
		/// Forwards drag events to the host as label actions. The host receives a new DragEventArgs
		/// with its own coordinates, and the Effect it sets is copied back to the original so the
		/// drag cursor reflects the host's answer.
		/// </summary>
		private void onDragAction(LabelAction aLabelAction, DragEventArgs aDragEventArgs)
		{
			if (Events[EVENT_DRAG_DROP_ACTION] != null)
			{
				DragEventArgs dea = (aDragEventArgs == null)
				                    	? null
				                    	: new DragEventArgs(aDragEventArgs.Data, aDragEventArgs.KeyState, int.MaxValue, 5,
				                    	                    aDragEventArgs.AllowedEffect, aDragEventArgs.Effect);
				DragEventArgs ea = dea;
				((EventHandlerLabelAction) Events[EVENT_DRAG_DROP_ACTION])(LabelControl.lcTreeMap, aLabelAction, ea);
				// Copies the effect chosen by the host back to the original arguments.
				if (aDragEventArgs != null) aDragEventArgs.Effect = ea.Effect;
			} // if
		} // onDragAction

		/// <summary>
		/// Asks the host for drill-by choices as caption and key/value pairs; null when no handler
		/// is attached.
		/// </summary>
		private List<Pair<string, List<Pair<string, object>>>> onDrillByRequired()
		{
			if (Events[EVENT_DRILL_BY_REQUIRED] != null)
			{
				EventArgsDrillByRequired ea = new EventArgsDrillByRequired();
				((EventHandlerDrillByRequired) Events[EVENT_DRILL_BY_REQUIRED])(this, ea);
				return ea.DrillByList;
			} // if
			return null;
		} // onDrillByRequired

		/// <summary>
		/// Lets the host veto hiding members of a hierarchy; with no handler attached the answer is
		/// true, so hiding stays possible.
		/// </summary>
		private bool onHierarchySelectionNotify(string aHierarchy)
		{
			if (Events[EVENT_HIERARCHY_SELECTION_NOTIFY] != null)
			{
				return ((EventHandlerHierarchySelectionNotify) Events[EVENT_HIERARCHY_SELECTION_NOTIFY])(aHierarchy);
			} // if
			return true;
		} // onHierarchySelectionNotify

		/// <summary>
		/// Asks the host for the ordered levels of a hierarchy; null when no handler is attached.
		/// </summary>
		private OlapLevelCollectionBase onLevelsRequired(string dimension)
		{
			if (Events[EVENT_LEVELS_REQUIRED] != null)
			{
				EventArgsLevelsRequired ea = new EventArgsLevelsRequired(dimension);
				((EventHandlerLevelsRequired) Events[EVENT_LEVELS_REQUIRED])(this, ea);
				return ea.Levels;
			} // if
			return null;
		} // onLevelsRequired

		/// <summary>
		/// Returns the display text of measure j for a node. For numbers it picks the rule whose
		/// ItemID equals tryItemId, otherwise the last rule with an empty ItemID seen in the list,
		/// otherwise _fermatRuleDefault. A plain number category (or no format at all) keeps the
		/// server's formatted text; any other category reformats the raw value as decimal.
		/// </summary>
		private String measureFormat(OlapTreeMapTree otmTree, List<FormatRuleClass> allRules, string tryItemId, int j)
		{
		    string tvar;
			switch (otmTree.MeasuresFlags[j])
			{
				case MeasureValueType.mvtNumber:
					FormatRuleClass foundRule = null;
					FormatRuleClass zeroAllRule = null;
					// The loop stops at the first exact match, so an empty-ID rule placed after
					// the match is never considered.
					foreach (FormatRuleClass rule in allRules)
						if (rule.ItemID == tryItemId)
						{
							foundRule = rule;
							break;
						}
						else if (rule.ItemID.Length == 0) zeroAllRule = rule;
					// Example: rules with ItemIDs "", "M1", "" and a tryItemId of "M2" find no
					// match and use the last "" rule.
					if (foundRule == null) foundRule = zeroAllRule ?? _fermatRuleDefault;
					FormatSettings frs = foundRule.Format;
					// The cast to decimal applies only when a custom number category is set.
					tvar = (frs == null || frs.NumberCategory == FormatNumberCategory.fcNumber)
					       	? otmTree.FormattedMeasures[j]
					       	: frs.Format((decimal) otmTree.Measures[j]);
					break;
				case MeasureValueType.mvtNull:
					tvar = ResourceUtils.StringGet("OlapTreeMap_MeasureNullString", ResourceAssembly);
					break;
				default:
					tvar = otmTree.FormattedMeasures[j];
					break;
			}
		    return tvar;
		}

	    /// <summary>
	    /// Resolves the format rule for fieldName the same way as measureFormat, and creates a font
	    /// and brushes from it only for those ref arguments passed in as null. The caller owns and
	    /// must dispose what is created here. Returns the measure text, "#ERR" for errors, the
	    /// localized null text, or null when node is null.
	    /// </summary>
	    private string nodeCaprionsFormat(string fieldName, OlapTreeMapTree node, int measureNumber, ref Font font,
		                                  ref Brush foreR, ref Brush backR, out StringFormat stringFormat,
		                                  List<FormatRuleClass> allRules)
		{
			FormatRuleClass foundRule = null;
			FormatRuleClass zeroAllRule = null;
			foreach (FormatRuleClass rule in allRules)
				if (rule.ItemID == fieldName)
				{
					foundRule = rule;
					break;
				}
				else if (rule.ItemID.Length == 0) zeroAllRule = rule;
			if (foundRule == null) foundRule = zeroAllRule ?? _fermatRuleDefault;
			// The returned format is always the shared no-wrap format, which callers must not
			// dispose; drawOlapTreeMapTreeUnit checks this before disposing.
			stringFormat = _drawFormatNoWrap;

			// Font style flags are OR-ed together, so a rule that is both bold and italic gives
			// Bold | Italic.
			if (font == null)
			{
				FontStyle fs = FontStyle.Regular;
				if (foundRule.Font.IsBold) fs |= FontStyle.Bold;
				if (foundRule.Font.IsItalic) fs |= FontStyle.Italic;
				if (foundRule.Font.IsStrikeout) fs |= FontStyle.Strikeout;
				if (foundRule.Font.IsUnderline) fs |= FontStyle.Underline;
				font = FontUtils.FontCreate(foundRule.Font.FontName, foundRule.Font.FontSize, fs);
			}
			if (backR == null) backR = new SolidBrush(foundRule.Font.ColorBack);
			if (foreR == null) foreR = new SolidBrush(foundRule.Font.ColorText);
			String result = null;
			FormatSettings formatSettings = foundRule.Format;
			// measureNumber indexes MeasuresFlags, Measures and FormattedMeasures in parallel.
			if (node != null)
				switch (node.MeasuresFlags[measureNumber])
				{
					case MeasureValueType.mvtNumber:
						result = formatSettings == null || formatSettings.NumberCategory == FormatNumberCategory.fcNumber
						         	? node.FormattedMeasures[measureNumber]
						         	: formatSettings.Format((decimal) node.Measures[measureNumber]);
						break;
					case MeasureValueType.mvtError:
						result = "#ERR";
						break;
					case MeasureValueType.mvtNull:
						result = ResourceUtils.StringGet("OlapTreeMap_MeasureNullString", ResourceAssembly);
						break;
					default:
						result = node.FormattedMeasures[measureNumber];
						break;
				}
			return result;
		} // nodeCaprionsFormat

		/// <summary>
		/// Frees the drawing buffer under the same lock used by drawing. Managed objects are
		/// disposed only when aDisposeGraphics is true; the GDI memory DC and bitmap are deleted
		/// whenever they exist, and on Unix there are none.
		/// </summary>
		private void bitmapRelease(bool aDisposeGraphics)
		{
			lock (this)
			{
				if (aDisposeGraphics)
				{
					_bm.Dispose();
					_g.Dispose();
				}

				// The Unix buffer never creates GDI handles, so it returns here.
				if (_hMemoryDC == IntPtr.Zero)
					return;
				Win32Utils.DeleteDC(_hMemoryDC);
				Win32Utils.DeleteObject(_hBitmap);
			}
		} // bitmapRelease

		/// <summary>
		/// Builds the hover text: one "level caption: member caption" line per ancestor, from the
		/// top level down, built by inserting at the front while walking up to the root. For items
		/// other than groups it then appends one line per measure with a non-null caption.
		/// </summary>
		private string FormatToolTip(OTMToolTipItem ch)
		{
			StringBuilder sb = new StringBuilder();
			if (ch.Tree != null)
			{
				OlapTreeMapTree node = ch.Tree;
				// The root has no MemberItem, which ends the walk; every level name met on the way
				// must be a key of _levelsCaptions.
				while (node.MemberItem != null)
				{
					sb.Insert(0, "\n");
					sb.Insert(0, node.MemberItem.Caption);
					sb.Insert(0, ": ");
					sb.Insert(0, _levelsCaptions[node.MemberItem.LevelName]);
					node = node.Parent;
				} // while
			}

			// Group items show only their member path; leaves also list their measure values.
			if (ch.Type != OTMToolTipItemType.itGroup)
			{
				for (Int32 i = 0; i < _measuresCaptions.Count; i++)
				    if (_measuresCaptions[i] != null)
					{
						sb.Append("\n");
						sb.Append(_measuresCaptions[i]);
						sb.Append(": ");
						sb.Append(measureFormat(ch.Tree, _measuresFormatRules.Rules, _measuresIDs[i], i) ??
							  ResourceUtils.StringGet("OlapTreeMap_MeasureNullString", ResourceAssembly));
					} // if
			} // if

			return sb.ToString();
		} // FormatToolTip

		/// <summary>
		/// Creates the off-screen buffer at the control's current size and clears it to BackColor.
		/// </summary>
		private void bitmapCreate()
		{
			if (Environment.OSVersion.Platform == PlatformID.Unix)
			{
				// Mono has no gdi32 memory DCs: _g draws into _bm itself and _hMemoryDC stays zero.
				_bm = new Bitmap(Width, Height);
				_g = Graphics.FromImage(_bm);
				_g.Clear(BackColor);
				return;
			}
			// Windows path: the bitmap is turned into an HBITMAP and selected into a memory DC
			// compatible with the control's DC, so that OnPaint can BitBlt from it. The temporary
			// control Graphics and its HDC are released before returning.
			_bm = new Bitmap(Width, Height, PixelFormat.Format8bppIndexed);
			Graphics graph = CreateGraphics();
			IntPtr dc = graph.GetHdc();
			_hMemoryDC = Win32Utils.CreateCompatibleDC(dc);
			_hBitmap = _bm.GetHbitmap();
			Win32Utils.SelectObject(_hMemoryDC, _hBitmap);
			// From here on _g draws into the memory DC, not into _bm.
			_g = Graphics.FromHdc(_hMemoryDC);
			_g.Clear(BackColor);
			graph.ReleaseHdc(dc);
			graph.Dispose();
		} // bitmapCreate

		/// <summary>
		/// Scales a node's size measure to pixels: area * size / totalSize. Example: area 5000,
		/// total 10, size 4 gives 2000.
		/// </summary>
		private static double getRectangleArea(double area, double totalSize, double size)
		{
			return (area * size) / totalSize;
		} // getRectangleArea

		private void OlapTreeMap_DragOver(object x, DragEventArgs y)
		{
			onDragAction(LabelAction.laOver, y);
		} // OlapTreeMap_DragOver

        /// <summary>
        /// Resets rendering settings on the target Graphics before a tree map is drawn, so screen,
        /// print and export all use the same antialiasing-off, display-unit setup.
        /// </summary>
        private static void chGraph(Graphics graph)
		{
			graph.CompositingMode = CompositingMode.SourceOver;
			graph.CompositingQuality = CompositingQuality.Default;
			graph.InterpolationMode = InterpolationMode.Bilinear;
			graph.PageScale = 1.0f;
			graph.PageUnit = GraphicsUnit.Display;
			graph.PixelOffsetMode = PixelOffsetMode.Default;
			graph.SmoothingMode = SmoothingMode.None;
			graph.TextContrast = 4;
			graph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
		}

	    /// <summary>
	    /// Menu items for hide, show and drill on a path member carry an { action, node } pair in
	    /// Tag; ActionPerform unpacks it.
	    /// </summary>
	    private void btD_ItemClick(object x, ItemClickEventArgs y)
		{
			ActionPerform(ACTION_HIDESHOW_ITEM, y.Item.Tag);
		} // btD_ItemClick

		/// <summary>
		/// Finds the levels just before and after levelName in the level order returned by the
		/// host. Example: with levels Year, Quarter, Month and levelName Quarter, levelUp is Year
		/// and levelDown is Month. First level gives a null levelUp, last level a null levelDown,
		/// an unknown level leaves both null, and so does a missing host answer.
		/// </summary>
		private void bHierarchySelectionNotify(string hierarchy, string levelName, ref string levelUp, ref string levelDown)
		{
			bool mark = false;
			levelUp = null;
			levelDown = null;
			string curLevelName = null;
			OlapLevelCollectionBase _levels = onLevelsRequired(hierarchy);
			if (_levels != null)
			foreach (DictionaryEntry de in _levels)
			{
				// The entry after the match is the level below; the loop stops there.
				if (mark)
				{
					levelDown = (string)de.Key;
					break;
				}
				if ((string)de.Key == levelName)
				{
					mark = true;
					levelUp = curLevelName;
				} // if
				curLevelName = (string)de.Key;
			} // foreach
		} // bHierarchySelectionNotify

		/// <summary>
		/// Stores y in x; OnMouseUp uses it to record how far it got, and that marker is reported
		/// in the exception it rethrows.
		/// </summary>
		private static void CheckItem(ref int x, int y)
		{
			x = y;
		}

		/// <summary>
		/// Returns the unique names of the members on the path from the top level down to
		/// selectedItem, with the root excluded because it has no MemberItem.
		/// </summary>
		private static List<string> getLevelNames(OlapTreeMapTree selectedItem)
		{
			List<string> list = new List<string>(selectedItem.VerticeHeight);
			while (selectedItem.MemberItem != null)
			{
				list.Add(selectedItem.MemberItem.UniqueName);
				selectedItem = selectedItem.Parent;
			}
			list.Reverse();
			return list;
		} // getLevelNames

		/// <summary>
		/// Walks from selectedItem up to the root and keeps one member per hierarchy, the one with
		/// the higher LevelNumber; a replacement is moved to the end of the list. The result is the
		/// unique names in that list order, used as cell coordinates for actions.
		/// </summary>
		private static List<string> getMeasuresIds(OlapTreeMapTree selectedItem)
		{
			List<MemberItem> list = new List<MemberItem>(selectedItem.VerticeHeight);
			MemberItem mi = selectedItem.MemberItem;
			while (mi != null)
			{
				bool eqfound = false;
				foreach (MemberItem memberItem in list)
				{
					// When a second member of the same hierarchy is found, the one with the higher
					// LevelNumber stays in the list.
					if (memberItem.Hierarchy == mi.Hierarchy)
					{
						eqfound = true;
						if (memberItem.LevelNumber < mi.LevelNumber)
						{
							list.Remove(memberItem);
							list.Add(mi);
						}
						break;
					}
				}
				if (!eqfound) list.Add(mi);
				selectedItem = selectedItem.Parent;
				mi = selectedItem.MemberItem;
			}
			List<string> res = new List<string>(list.Count);
			foreach (MemberItem memberItem in list)
            {
                res.Add(memberItem.UniqueName);
            }
			return res;
		} // getMeasuresIds

		/// <summary>
		/// Copies the requested area from the off-screen buffer to the screen: DrawImage of _bm on
		/// Unix, BitBlt from the memory DC on Windows.
		/// </summary>
		private void fastSmoothRendering(Graphics graph, Rectangle area)
		{
			// No memory DC means the Unix buffer, which is a plain Bitmap.
			if (_hMemoryDC == IntPtr.Zero)
			{
				graph.DrawImage(_bm, area, area, GraphicsUnit.Pixel);
				return;
			}
			IntPtr dc = graph.GetHdc();
			try
			{
				Win32Utils.BitBlt(dc, area.X, area.Y, area.Width, area.Height, _hMemoryDC, area.X, area.Y,
				                  Win32Utils.RasterOperation.SRCCOPY);
			} finally
			{
				graph.ReleaseHdc(dc);
			}
		} // fastSmoothRendering

		private void bbiDrillBy_ItemClick(object x, ItemClickEventArgs y)
		{
			onActionPerfomed(_selectedItem, ACTION_DRILL_BY, y.Item.Tag);
		} // bbiDrillBy_ItemClick

		private void bbiDrillthrough_ItemClick(object x, ItemClickEventArgs y)
		{
			onActionPerfomed(_selectedItem, ACTION_DRILLTHROUGH, y.Item.Name);
		} // bbiDrillthrough_ItemClick

		private void bbiAction_ItemClick(object x, ItemClickEventArgs y)
		{
			onActionPerfomed(_selectedItem, ACTION_OLAP_ACTION, y.Item.Tag);
		} // bbiAction_ItemClick

		/// <summary>
		/// Sends the ID of the first measure after the colour measure as the format target, or an
		/// empty string when that measure is missing or null.
		/// </summary>
		private void bciFormat_ItemClick(object x, ItemClickEventArgs y)
		{
			string measureId = OlapTreeMapTree.M_COLOR_ID + 1 <= _measuresIDs.Count - 1
			                   	? _measuresIDs[OlapTreeMapTree.M_COLOR_ID + 1] ?? string.Empty
			                   	: string.Empty;
			onActionPerfomed(_selectedItem, ACTION_FORMAT, measureId);
		} // bciFormat_ItemClick

		/// <summary>
		/// Lets PrintData set up paging for the control's size; its result becomes Cancel. Any
		/// error cancels the job and is rethrown wrapped.
		/// </summary>
		private void PrintData_BeginPrint(object x, PrintEventArgs y)
		{
			try
			{
				y.Cancel = _printData.InitPrint(Width, Height);
			} // try
			catch (Exception ex)
			{
				y.Cancel = true;
				throw new ExceptionPagePrint("Exception in OlapTreeMap.PrintData_BeginPrint", ex);
			} // catch ex
		}

		/// <summary>
		/// Prints one page of a possibly multi-page job. Header, tree map body and signature are
		/// drawn separately, each only when its band overlaps _printData.PageRectangle, the part of
		/// the whole printout that belongs to this page. The Graphics transform and clip are saved
		/// first and restored after each band.
		/// </summary>
		private void PrintData_PrintPage(object x, PrintPageEventArgs y)
		{
			if (TrialEnd) return;
			try
			{
				Graphics graph = y.Graphics;
				// Margin bounds are shifted by the hard margins because printer Graphics
				// coordinates start at the printable area, not at the paper edge.
				Rectangle page = new Rectangle(y.MarginBounds.Left - (int) y.PageSettings.HardMarginX,
				                               y.MarginBounds.Top - (int) y.PageSettings.HardMarginY, y.MarginBounds.Width,
				                               y.MarginBounds.Height);
				// The page number line sits directly below the printable rectangle, one folio font
				// line high.
				Rectangle folio = new Rectangle(page.Left, page.Bottom, page.Width, _printData.FolioFont.Height);
				// 0) Store graph transform and clip
				Region clip = graph.Clip;
				Matrix transform = graph.Transform;
				// 1) Calculate and translate to header origin
				graph.Clip = new Region(page);
				Rectangle source = new Rectangle(0, 0, _printData.HeaderWidth, _printData.HeaderHeight);
				// The header band occupies y 0..HeaderHeight of the whole printout; it is
				// translated so the part inside PageRectangle lands at the page's top-left corner.
				if (source.IntersectsWith(_printData.PageRectangle))
				{
					source.Intersect(_printData.PageRectangle);
					graph.TranslateTransform(page.Left - _printData.PageRectangle.Left, page.Top - _printData.PageRectangle.Top);
					_printData.PrintHeader(graph, source);
					// 3) Restore transform
					graph.Transform = transform;
				}

				// 4) Calculate and translate to body origin
				source = new Rectangle(0, _printData.HeaderHeight, _printData.Size.Width,
				                       _printData.Size.Height - _printData.HeaderHeight - _printData.SignatureHeight);
				if (source.IntersectsWith(_printData.PageRectangle))
				{
					// The body is always drawn whole at control size, scaled by _printData.Scale;
					// the page clip keeps only the part that falls on this page.
					source = new Rectangle(0, 0, Width, Height);

					graph.TranslateTransform(page.Left - _printData.PageRectangle.Left,
					                         page.Top + (_printData.HeaderHeight - _printData.PageRectangle.Top));

					graph.ScaleTransform(_printData.Scale, _printData.Scale);
					// Clears the private backingImage field of the printer Graphics by reflection
					// before the tree map is drawn into it.
					graph.GetType().GetField("backingImage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(graph, null);
					drawOlapTreeMap(graph, source);
					// 5) Restore transform
					graph.Transform = transform;
				} // if

				// 6) Calculate and translate to signature origin
				source = new Rectangle(0, _printData.Size.Height - (_printData.SignatureHeight - 10), _printData.SignatureWidth,
				                       _printData.SignatureHeight);
				// The signature band sits at the bottom of the printout; after translation the
				// source rectangle is offset back to the signature's own coordinates for
				// PrintSignature.
				if (source.IntersectsWith(_printData.PageRectangle))
				{
					source.Intersect(_printData.PageRectangle);
					graph.TranslateTransform(page.Left - _printData.PageRectangle.Left,
					                         page.Top + (source.Top - _printData.PageRectangle.Top));
					// Use absolute coordenates for signature
					source.Offset(0, -(_printData.Size.Height - (_printData.SignatureHeight - 10)));
					_printData.PrintSignature(graph, source);
					// 7) Restore transform
					graph.Transform = transform;
				} // if

				// 8) Restore graph clip
				graph.Clip = clip;
				// 9) Print page folio
				graph.DrawString(string.Format(_printData.FolioText, _printData.Page.Y, _printData.Page.X),
				                 _printData.FolioFont, _printData.FolioBrush, folio, _printData.FolioFormat);
				// InitPage moves to the next page and reports whether another one remains.
				y.HasMorePages = _printData.InitPage();
			} // try
			catch (Exception ex)
			{
				y.Cancel = true;
				throw new ExceptionPagePrint("Exception in OlapTreeMap.PrintData_PrintPage()", ex);
			} // catch ex
		} // PrintData_PrintPage

		/// <summary>
		/// Maps the active look-and-feel style to a skin name (the active skin for Skin, fixed
		/// names for the other styles, null for any style not listed) and rebuilds the group styles
		/// only when the name changes.
		/// </summary>
		private void doSkinAction(ActiveLookAndFeelStyle aStyle, bool aRedraw)
		{
			string skinName = null;
			switch (aStyle)
			{
				case ActiveLookAndFeelStyle.Skin:
					skinName = LookAndFeel.ActiveSkinName;
					break;
				case ActiveLookAndFeelStyle.Flat:
					skinName = "Office 2000";
					break;
				case ActiveLookAndFeelStyle.Office2003:
					skinName = "Office 2003";
					break;
				case ActiveLookAndFeelStyle.Style3D:
					skinName = "Windows";
					break;
				case ActiveLookAndFeelStyle.UltraFlat:
					skinName = "OfficeXP";
					break;
				case ActiveLookAndFeelStyle.WindowsXP:
					skinName = "WindowsXP";
					break;
			} // switch
			// Equal names are skipped, so repeated StyleChanged events do not rebuild styles or
			// redraw.
			if (_skinName != skinName)
			{
				_skinName = skinName;
				_skin = new GroupFormatSkin(skinName);
				groupFormatsUpdate(_groupCount);
				if (aRedraw) bitmapDraw();
			} // if
		} // doSkinAction

		/// <summary>
		/// Replaces the per-level group styles and the line pens and colours for the current skin;
		/// _skin must already be set.
		/// </summary>
		private void groupFormatsUpdate(int groupCount)
		{
			_groupFormatByLevel = _skin.GroupFormatsGet(groupCount, out _groupFormatLineDarkColor,
			                                            out _groupFormatLineHotColor, out _groupFormatLineHotColorPen);
		} // groupFormatsUpdate

		/// <summary>
		/// Moves the hover outline to item. With graph null (mouse move) it draws straight to the
		/// screen and returns early if nothing changed; with graph given (OnPaint) it always
		/// repaints the outline. Outlines are drawn on the screen only, never into the buffer.
		/// </summary>
		private void selectionDraw(OTMToolTipItem item, Graphics graph)
		{
			// Redundant mouse moves over the same item cost nothing.
			if (graph == null && ReferenceEquals(item, _selectedToolTipItem)) return;
			Graphics g = graph ?? CreateGraphics();

			// Strip items carry no Tree; the nearest ancestor with a Tree is the real target.
			OTMToolTipItem target = item;
			while (target != null && target.Tree == null)
				target = target.Parent;

			// erase the previous selection up to the common ancestor
			while (_selectedToolTipItem != null && !ReferenceEquals(_selectedToolTipItem, target))
			{
				// Erases one old outline by redrawing it with its normal pen: the dark line pen
				// for leaves deeper than the group styles, otherwise the header pen of that group
				// depth. The root, with height 0, is not redrawn.
				if (_selectedToolTipItem.Tree != null && _selectedToolTipItem.Tree.VerticeHeight != 0)
				{
					g.DrawRectangle(_selectedToolTipItem.Tree.VerticeHeight > _groupFormatByLevel.Length
					                	? _groupFormatLineDarkColor
					                	: _groupFormatByLevel[_selectedToolTipItem.Tree.VerticeHeight - 1].PenHeaderHot,
					                (int) _selectedToolTipItem.Rectangle.X, (int) _selectedToolTipItem.Rectangle.Y,
					                (int) _selectedToolTipItem.Rectangle.Width, (int) _selectedToolTipItem.Rectangle.Height);
				} // if
				// The deeper of the two chains moves up one step at a time until both meet at a
				// shared ancestor or the old chain ends, so outlines shared with the new target
				// are left in place.
				if (_selectedToolTipItem.Tree == null || target == null ||
				    _selectedToolTipItem.Tree.VerticeHeight > target.Tree.VerticeHeight)
				{
					_selectedToolTipItem = _selectedToolTipItem.Parent;
				}
				else
				{
					do
					{
						target = target.Parent;
					} while (target != null && target.Tree == null);
				} // else
			} // while

			// Every group or leaf ancestor of the new item gets the hot outline; strips and the
			// root (no Parent) are skipped.
			_selectedToolTipItem = item;
			for (; item != null && item.Parent != null; item = item.Parent)
			{
				if ((item.Type & OTMToolTipItemType.itGroup) == OTMToolTipItemType.itGroup ||
				    (item.Type & OTMToolTipItemType.itItem) == OTMToolTipItemType.itItem)
				{
					RectangleF rect = item.Rectangle;
					g.DrawRectangle(_groupFormatLineHotColorPen, rect.X, rect.Y, rect.Width, rect.Height);
				} // if
			} // for

			// Only the Graphics created here is disposed; one passed in belongs to the paint
			// event.
			if (graph == null) g.Dispose();
		} // selectionDraw

		/// <summary>
		/// The disabled placeholder created on first use and shown when the actions submenu has
		/// nothing to offer.
		/// </summary>
		private AdvancedBarButtonItem noActionsItemGet()
		{
			if (_bbiNoActions == null)
			{
				_bbiNoActions = BarManagerHolder.AdvancedBarButtonItemCreate();
				_bbiNoActions.ResourceID = "Common_PopUpMenu_NoActions";
				_bbiNoActions.Name = "NoActions";
				_bbiNoActions.Enabled = false;
			} // if
			return _bbiNoActions;
		} // noActionsItemGet

		/// <summary>
		/// Created on first use; its Popup and CloseUp handlers rebuild and reset the submenu
		/// contents each time it opens.
		/// </summary>
		private AdvancedBarSubItem actionsItemGet()
		{
			if (_bsiActions == null)
			{
				_bsiActions = BarManagerHolder.AdvancedBarSubItemCreate();
				_bsiActions.ResourceID = "Common_PopUpMenu_Actions";
				_bsiActions.CloseUp += _pm_CloseUp;
				_bsiActions.Popup += _pm_Popup;
			} // if
			return _bsiActions;
		} // actionsItemGet

		private AdvancedBarSubItem drillByItemGet()
		{
			if (_bsiDrillby == null)
			{
				_bsiDrillby = BarManagerHolder.AdvancedBarSubItemCreate();
				_bsiDrillby.ResourceID = "OlapTreeMap_PopUpMenu_DrillBy";
			} // if
			return _bsiDrillby;
		} // drillByItemGet

		private AdvancedBarSubItem drillByNewPageItemGet()
		{
			if (_bsiDrillbyNewPage == null)
			{
				_bsiDrillbyNewPage = BarManagerHolder.AdvancedBarSubItemCreate();
				_bsiDrillbyNewPage.ResourceID = "Common_PopUpMenu_DrillByOnNewPage";
			} // if
			return _bsiDrillbyNewPage;
		} // drillByNewPageItemGet

		private AdvancedBarSubItem drillDownItemGet()
		{
			if (_bsiDrilldown == null)
			{
				_bsiDrilldown = BarManagerHolder.AdvancedBarSubItemCreate();
				_bsiDrilldown.ResourceID = "OlapTreeMap_PopUpMenu_DrillDown";
			} // if
			return _bsiDrilldown;
		} // drillDownItemGet

		private AdvancedBarSubItem drillthroughItemGet()
		{
			if (_bsiDrillthrough == null)
			{
				_bsiDrillthrough = BarManagerHolder.AdvancedBarSubItemCreate();
				_bsiDrillthrough.ResourceID = "OlapTreeMap_PopUpMenu_Drillthrough";
				_bsiDrillthrough.Glyph = _images[(int) ActionImage.aiDrillthrough];
			} // if
			return _bsiDrillthrough;
		} // drillthroughItemGet

		private AdvancedBarSubItem drillUpItemGet()
		{
			if (_bsiDrillup == null)
			{
				_bsiDrillup = BarManagerHolder.AdvancedBarSubItemCreate();
				_bsiDrillup.ResourceID = "OlapTreeMap_PopUpMenu_DrillUp";
			} // if
			return _bsiDrillup;
		} // drillUpItemGet

		/// <summary>
		/// Created once with three submenus whose order (hide item, hide siblings, show siblings)
		/// matches index k in OnMouseUp.
		/// </summary>
		private AdvancedBarSubItem[] hideShowItemsGet()
		{
			if (_bsisHideShowItem == null)
			{
				_bsisHideShowItem = new AdvancedBarSubItem[3];
				for (int i = 0; i < 3; i++)
				{
					string resourceID = i == 0
					                    	? "OlapTreeMap_PopUpMenu_HideItem"
					                    	: i == 1 ? "OlapTreeMap_PopUpMenu_HideSiblings" : "OlapTreeMap_PopUpMenu_ShowSiblings";
					_bsisHideShowItem[i] = BarManagerHolder.AdvancedBarSubItemCreate();
					_bsisHideShowItem[i].ResourceID = resourceID;
				} // for
			} // if
			return _bsisHideShowItem;
		} // hideShowItemsGet

		/// <summary>
		/// Squarified layout of one tree level into the given pixel rectangle. Children take area
		/// in proportion to their size measure and are packed into strips along the shorter side. A
		/// child joins the current strip while its aspect ratio comes closer to 1 than the last
		/// accepted one; otherwise the strip is drawn and a new one starts with that child. Each
		/// strip becomes an OTMToolTipItem under parent, and each child is drawn as a group (while
		/// groupCount &gt; 0) or a leaf.
		/// </summary>
		internal void drawOlapTreeMapTree(Graphics aGraph, OlapTreeMapTree otmTree, OTMToolTipItem parent,
		                                  int aX, int aY, int aWidth, int aHeight, int groupCount, int groupLevel)
		{
			double top = aY, left = aX, height = aHeight, width = aWidth;
			int itemY = aY, itemX = aX, itemWidth = aWidth, itemHeight = aHeight;
			int currentY = itemY, currentX = itemX;

			// A rectangle with no width or height is filled with the line colour and given no
			// hit-test item.
			if (aWidth == 0 || aHeight == 0)
			{
				aGraph.FillRectangle(_groupFormatLineDarkColor.Brush, aX, aY, aWidth + 1, aHeight + 1);
				return;
			}

			double totalArea = width * height;
			int numberOfRect = 0;

			List<OlapTreeMapTree> children;
			// Group levels use their direct children; below the grouping all leaves under this
			// node are laid out flat, largest first.
			if (groupCount > 0)
				children = otmTree.Childrens;
			else
			{
				children = otmTree.LeafsGet();
				children.Sort(_treeComparer);
			} // else

			// Each pass through this loop lays out one strip, then shrinks the free rectangle by
			// its thickness.
			while (children != null && children.Count > 0)
			{
				bool heightLessWidth = height < width;
				double worstRatio = double.MaxValue;
				double side = heightLessWidth ? height : width;

				// The free rectangle is used up; remaining children get no space.
				if (side <= 0)
					return;

				double stripArea = 0;

				int i;
				for (i = numberOfRect; i < children.Count; i++)
				{
					bool flush = false;
					// Children with zero size never join a strip and are never drawn.
					if (children[i].Measures[OlapTreeMapTree.M_SIZE_ID] != 0)
					{
						double area = getRectangleArea(totalArea, otmTree.Measures[OlapTreeMapTree.M_SIZE_ID],
						                               children[i].Measures[OlapTreeMapTree.M_SIZE_ID]);
						// Worked example, 100x50 rectangle, parent size 10, children 6 and 4: side
						// = 50, child 0 has area 3000, strip length 60 and ratio 3000/60/60 =
						// 0.83, so it is kept. Child 1 gives area 2000, length 100, ratio 0.2,
						// which is farther from 1, so the strip is flushed.
						double length = (area + stripArea) / side;
						double aspectRatio = area / length / length;
						flush = false;

						// worstRatio holds the ratio of the last accepted child, starting at
						// double.MaxValue so the first child is always accepted.
						if (Math.Abs(1 - worstRatio) > Math.Abs(1 - aspectRatio))
						{
							worstRatio = aspectRatio;
							stripArea += area;
						}
						else
						{
							flush = true;
						}
					} // if
					// The last child is added to the strip and forces a flush, so no children are
					// left unplaced.
					if (!flush && i == children.Count - 1)
					{
						i++;
						flush = true;
					}
					if (flush)
					{
						// Continuing the example: thickness = 3000/50 = 60, so child 0 becomes
						// 60x50 at (0,0); the next pass gets 40x50 with side 40, and child 1 fills
						// it as 40x50 at (60,0).
						double thickness = stripArea / side;
						double coordinateShift = 0;
						// edge tracks where the previous item ended so that each item starts
						// exactly there; this keeps rounding from leaving gaps or overlaps between
						// neighbours.
						int edge = heightLessWidth ? currentY : currentX;
						OTMToolTipItem strip = new OTMToolTipItem(null,
						                                          heightLessWidth
						                                          	? new RectangleF((float) left, (float) top, (float) thickness, (float) height)
						                                          	: new RectangleF((float) left, (float) top, (float) width, (float) thickness),
						                                          heightLessWidth ? OTMToolTipItemType.itLineVertical : OTMToolTipItemType.itLineHorizontal);
						parent.Add(strip);

						// Children from numberOfRect up to i - 1 form this strip; the child at i,
						// if any, starts the next one.
						for (int l = numberOfRect; l < i; l++)
						{
							if (children[l].Measures[OlapTreeMapTree.M_SIZE_ID] != 0)
							{
								double part = getRectangleArea(totalArea, otmTree.Measures[OlapTreeMapTree.M_SIZE_ID],
								                               children[l].Measures[OlapTreeMapTree.M_SIZE_ID]) / thickness;

								if (heightLessWidth)
								{
									itemX = currentX;
									itemY = (int) Math.Round(currentY + coordinateShift);
									itemWidth = (int) Math.Round(thickness + left) - itemX;
									itemHeight = (int) Math.Round(part + top + coordinateShift) - itemY;
									if (itemY != edge)
									{
										itemHeight += itemY - edge;
										itemY = edge;
									}
									edge = itemY + itemHeight;
								}
								else
								{
									itemX = (int) Math.Round(currentX + coordinateShift);
									itemY = currentY;
									itemWidth = (int) Math.Round(part + left + coordinateShift) - itemX;
									itemHeight = (int) Math.Round(thickness + top) - itemY;
									if (itemX != edge)
									{
										itemWidth += itemX - edge;
										itemX = edge;
									}
									edge = itemX + itemWidth;
								} // else

								// Group children go one grouping level deeper with groupCount - 1,
								// while groupLevel stays as the caller passed it.
								if (groupCount > 0)
									drawOlapTreeMapTreeGroup(aGraph, children[l], strip, itemX, itemY, itemWidth, itemHeight,
									                         groupCount - 1, groupLevel);
								else
									drawOlapTreeMapTreeUnit(aGraph, children[l], strip, itemX, itemY, itemWidth, itemHeight);

								coordinateShift += part;
							} // if
						} // for

						// The next strip starts after the last child placed; the layout moves
						// right for vertical strips or down for horizontal ones.
						numberOfRect = i;
						if (heightLessWidth)
						{
							currentX = itemX + itemWidth;
							left += thickness;
							width -= thickness;
							break;
						}
						currentY = itemY + itemHeight;
						top += thickness;
						height -= thickness;
						break;
					} // if
				} // for
				// All children placed; without this return the while loop would repeat on a
				// finished list.
				if (i == children.Count)
					return;
			} // while
		} // drawOlapTreeMapTree

		/// <summary>
		/// Draws one group: a header band of the style's height showing the member caption, and the
		/// child layout inset by one pixel below it. A group too short for a body gets only the
		/// header fill. Adds an itGroup hit-test item under parent.
		/// </summary>
		internal void drawOlapTreeMapTreeGroup(Graphics aGraph, OlapTreeMapTree otmTree,
		                                       OTMToolTipItem parent,
		                                       int aX, int aY, int aWidth, int aHeight,
		                                       int groupCount, int groupLevel)
		{
			OTMToolTipItem otmGroupItem = new OTMToolTipItem(otmTree,
			                                                 new Rectangle(aX, aY, aWidth, aHeight),
			                                                 OTMToolTipItemType.itGroup);
			parent.Add(otmGroupItem);
			// groupLevel indexes the per-depth styles, so it must stay below the number of styles
			// built for _groupCount.
			GroupFormat format = _groupFormatByLevel[groupLevel];
			int r = format.Height;
			// The hot header brush is translated to this group's top-left so its gradient starts
			// at the header instead of at the control origin.
			Matrix mtx = new Matrix();
			mtx.Translate(aX, aY + 1);
			format.FillBackHot.Transform = mtx;

			// The body starts 2 pixels below the header and loses 1 pixel on each side, plus 3
			// pixels of height for the header line and border.
			if (aHeight > r + 1)
            {
				aGraph.FillRectangle(format.FillBack, aX, aY, aWidth, r + 1);
                aGraph.FillRectangle(format.FillBackHot, aX, aY + 1, aWidth, r);
				if (otmTree.Childrens != null)
					drawOlapTreeMapTree(aGraph, otmTree, otmGroupItem, aX + 1, aY + r + 2,
					                    aWidth - 2, aHeight - r - 3, groupCount, groupLevel + 1);
				else
					aGraph.FillRectangle(format.FillBody, aX, aY + r + 1, aWidth, aHeight - r - 1);
				aGraph.DrawLine(format.PenHeaderHot, aX, aY + r + 1, aX + aWidth, aY + r + 1);
            }
			else
			{
				// Too short for a body: the whole rectangle becomes header and no children are
				// drawn.
				aGraph.FillRectangle(format.FillBack, aX, aY, aWidth, aHeight);
				aGraph.FillRectangle(format.FillBackHot, aX, aY + 1, aWidth, aHeight - 1);
			}

			// Long captions are trimmed with an ellipsis to fit the header width.
			aGraph.DrawString(otmTree.MemberItem.Caption, format.FontHeader,
			                  format.FontHeaderBrush,
			                  new RectangleF(aX + 1, aY + 1, aWidth - 2, r),
			                  _drawFormatKeepEnd);
			aGraph.DrawRectangle(format.PenHeaderHot,
			                     aX, aY, aWidth, aHeight);
		} // drawOlapTreeMapTreeGroup

		/// <summary>
		/// Draws one leaf: a fill, then the member captions of the non-group levels on its path,
		/// then the measure values below them, stopping when less than 3 pixels of height remain.
		/// Adds an itItem hit-test item under parent.
		/// </summary>
		internal void drawOlapTreeMapTreeUnit(Graphics aGraph, OlapTreeMapTree otmTree,
		                                      OTMToolTipItem parent,
		                                      int aX, int aY, int aWidth, int aHeight)
		{
			OTMToolTipItem otmUnitItem = new OTMToolTipItem(otmTree,
			                                                new Rectangle(aX, aY, aWidth, aHeight),
			                                                OTMToolTipItemType.itItem);
			parent.Add(otmUnitItem);

			if (aHeight > 1)
			{
				Brush fill;
				// Numeric or date colour values map to a gradient colour between
				// _minimumMeasuresValue and _maximumMeasuresValue.
				if ((otmTree.MeasuresFlags[OlapTreeMapTree.M_COLOR_ID] == MeasureValueType.mvtNumber ||
				     otmTree.MeasuresFlags[OlapTreeMapTree.M_COLOR_ID] == MeasureValueType.mvtDateTime)
				    && _gradient != null)
				{
					Color color = OlapFormsFramework.Utils.GradientUtils.GradientColorGet(_gradient,
					                                                                      (decimal) otmTree.Measures[OlapTreeMapTree.M_COLOR_ID],
					                                                                      (decimal) _minimumMeasuresValue,
					                                                                      (decimal) _maximumMeasuresValue, false);
					fill = new SolidBrush(color);
				} // if
				else if ((otmTree.MeasuresFlags[OlapTreeMapTree.M_SIZE_ID] & MeasureValueType.mvtNegative) != MeasureValueType.mvtNegative
				         || _gradient == null)
				{
					// Without a usable colour value the leaf gets the skin's hot colour, hatched
					// when the size measure is flagged negative and a gradient exists.
					fill = new SolidBrush(_groupFormatLineHotColor);
				}
				else
				{
				    fill = new HatchBrush(HatchStyle.DiagonalCross, ControlPaint.Dark(_groupFormatLineHotColor, 0.1f), _groupFormatLineHotColor);
				} // else
				using (fill)
				{
					aGraph.FillRectangle(fill, aX, aY, aWidth, aHeight);
				}

				// Collects captions of the leaf and its ancestors below the grouping levels, top
				// level first. Example: _groupCount 1 and a leaf at height 3 gives the captions at
				// heights 2 and 3.
				List<string> cache = new List<string>(otmTree.VerticeHeight - _groupCount);
				OlapTreeMapTree tm;
				for (tm = otmTree; _groupCount < tm.VerticeHeight; tm = tm.Parent)
					cache.Insert(0, tm.MemberItem.Caption);

				int y = 0;
				foreach (string tagString in cache)
				{
					// Stops when fewer than 3 pixels of height are left for another line.
					if (y + 3 > aHeight) break;
					SizeF stringMeasures = aGraph.MeasureString(tagString, _fontToolTipMeasures,
					                                            new SizeF(aWidth, aHeight - y),
					                                            _drawFormatNoWrap);
					aGraph.DrawString(tagString, _fontToolTipMeasures, Brushes.Black,
					                  new RectangleF(aX, aY + y, aWidth, aHeight - y), _drawFormatNoWrap);
					y += (int) stringMeasures.Height;
				} // foreach
				// Leaves a 5-pixel gap between the member captions and the measure values.
				y = y + 5;

				// Measures before and including the colour measure are not printed as text.
				for (int i = OlapTreeMapTree.M_COLOR_ID + 1; i < otmTree.Measures.Count; i++)
				{
					if (y + 3 > aHeight) break;
					Font font = null;
					Brush foreR = null, backR = null;
					StringFormat stringFormat;
					// Each measure gets a fresh font and brushes from its format rule; the
					// rectangle is sized to the measured text and limited to what is left of the
					// leaf.
					string text = nodeCaprionsFormat(_measuresIDs[i], otmTree, i, ref font, ref foreR,
					                                 ref backR, out stringFormat, _measuresFormatRules.Rules);
					try
					{
						SizeF stringMeasures = aGraph.MeasureString(text, font, new SizeF(aWidth, aHeight - y), stringFormat);
						RectangleF rect = new RectangleF(aX, aY + y, Math.Min(aWidth, stringMeasures.Width),
						                                 Math.Min(aHeight - y, stringMeasures.Height));
						aGraph.FillRectangle(backR, rect);
						aGraph.DrawString(text, font, foreR, rect, stringFormat);
						y += (int) stringMeasures.Height;
					} // try
					finally
					{
						// The finally block releases the GDI objects even if drawing throws; the
						// shared no-wrap format is not disposed.
						font.Dispose();
						foreR.Dispose();
						backR.Dispose();
						if (stringFormat != _drawFormatNoWrap)
						{
							stringFormat.Dispose();
						} // if
					} // finally
				} // for
			}

			aGraph.DrawRectangle(_groupFormatLineDarkColor, aX, aY, aWidth, aHeight);
		} // drawOlapTreeMapTreeUnit

		/// <summary>
		/// Redraws the whole map into the off-screen buffer, then covers it with the not-actual
		/// overlay when IsActual is false. It does not invalidate the control; ForceRedraw does
		/// that.
		/// </summary>
		internal void bitmapDraw()
		{
			lock (this)
			{
				drawOlapTreeMap(_g, new Rectangle(0, 0, Width, Height));
				if (!IsActual)
				{
					_g.FillRectangle(OlapFormsFrameworkDefs.NotActualBrushGet(), 0, 0, Width, Height);
				} // if
			}
		} // bitmapDraw

		/// <summary>
		/// Common drawing entry for the screen buffer, printing and export: clears the rectangle to
		/// BackColor, then draws the tree or the empty-state message.
		/// </summary>
		internal void drawOlapTreeMap(Graphics aGraph, RectangleF aRectangle)
		{
			aGraph.FillRegion(new SolidBrush(this.BackColor), new Region(aRectangle));

            if (_tree != null)
			{
				drawOlapTreeMapRoot(aGraph, aRectangle, _tree, _groupCount);
				return;
			} // if
			// No tree means no hit-testing, so mouse handling and tooltips stay inactive.
			_hasData = false;
			aGraph.DrawString(ResourceUtils.StringGet("OlapTreeMap_NothingDraggedIntoLevels", ResourceAssembly),
			                  _fontLabel, brushNotActual, aRectangle, _drawFormatCenter);
		} // drawOlapTreeMap

		/// <summary>
		/// Draws the root when the total size measure is non-zero and is numeric or unnamed;
		/// otherwise prints a red message listing the kinds of value found. The hit-test tree _tti
		/// is replaced on each successful draw.
		/// </summary>
		internal void drawOlapTreeMapRoot(Graphics aGraph, RectangleF aRectangle, OlapTreeMapTree aTree, int aGroupCount)
		{
			lock (this)
			{
				// These checks read _tree, so callers pass _tree as aTree.
				if (_tree.Measures[OlapTreeMapTree.M_SIZE_ID] != 0 &&
				    ((_tree.MeasuresFlags[OlapTreeMapTree.M_SIZE_ID] & MeasureValueType.mvtNumber) != 0 ||
				     _measuresCaptions[OlapTreeMapTree.M_SIZE_ID] == null))
				{
					// The root rectangle is one pixel smaller than the target so the right and
					// bottom borders stay inside it.
					_tti = new OTMToolTipItem(aTree, new RectangleF(0f, 0f, aRectangle.Width - 1f, aRectangle.Height - 1f),
					                          OTMToolTipItemType.itGroup);
					_hasData = aTree.Childrens != null;
					// The skin is resolved on the first draw without redrawing, since a draw is
					// already in progress.
					if (_skin == null)
						doSkinAction(this.LookAndFeel.ActiveStyle, false);
					groupFormatsUpdate(_groupCount);
					chGraph(aGraph);
					drawOlapTreeMapTree(aGraph, aTree, _tti, 0, 0, (int) aRectangle.Width - 1, (int) aRectangle.Height - 1,
					                    aGroupCount, 0);
					return;
				} // if

				string text;
				MeasureValueType flags = _tree.MeasuresFlags[OlapTreeMapTree.M_SIZE_ID];
				// mvtNotSet means the result had no value at all, which gets its own message.
				if (flags == MeasureValueType.mvtNotSet)
				{
					text = ResourceUtils.StringGet("OlapTreeMap_EmptyXMLAResult", ResourceAssembly);
				}
				else
				{
					StringBuilder sb = new StringBuilder(string.Format(
						ResourceUtils.StringGet("OlapTreeMap_label_BadResultContains", ResourceAssembly),
						_measuresCaptions[OlapTreeMapTree.M_SIZE_ID]));
					if ((flags & MeasureValueType.mvtNumber) == MeasureValueType.mvtNumber)
					{
						sb.Append(ResourceUtils.StringGet("OlapTreeMap_label_0", ResourceAssembly));
						sb.Append(", ");
					}
					if ((flags & MeasureValueType.mvtNull) == MeasureValueType.mvtNull)
					{
						sb.Append(ResourceUtils.StringGet("OlapTreeMap_label_Null", ResourceAssembly));
						sb.Append(", ");
					}
					if ((flags & MeasureValueType.mvtError) == MeasureValueType.mvtError)
					{
						sb.Append("#ERR");
						sb.Append(", ");
					}
					if ((flags & MeasureValueType.mvtNegativeInfinity) == MeasureValueType.mvtNegativeInfinity)
					{
						sb.Append("-1.#INF");
						sb.Append(", ");
					}
					if ((flags & MeasureValueType.mvtPositiveInfinity) == MeasureValueType.mvtPositiveInfinity)
					{
						sb.Append("1.#INF");
						sb.Append(", ");
					}
					if ((flags & MeasureValueType.mvtNotSupported) == MeasureValueType.mvtNotSupported)
					{
						sb.Append(ResourceUtils.StringGet("OlapTreeMap_label_NotSupported", ResourceAssembly));
						sb.Append(", ");
					}
					if ((flags & MeasureValueType.mvtNaN) == MeasureValueType.mvtNaN)
					{
						sb.Append("-1.#IND");
						sb.Append(", ");
					}
					// Each flag appends its label followed by ", ", and the trailing separator is
					// removed at the end.
					text = sb.ToString().Remove(sb.Length - ", ".Length);
				} // else
				aGraph.DrawString(text, _fontLabel, brushNothing, aRectangle, _drawFormatCenter);
				_hasData = false;
			}
		} // drawOlapTreeMapRoot

		/// <summary>
		/// Managed resources are released only on explicit disposal; bitmapRelease always runs, and
		/// base.Dispose runs even if cleanup throws.
		/// </summary>
		protected override void Dispose(bool aDisposing)
		{
			try
			{
				if (aDisposing)
				{
					ToolTipController.DefaultController.RemoveClientControl(this);
					_printData.Dispose();
					if (components != null) components.Dispose();
					if (_pm != null) _pm.Dispose();
					if (_actions != null) ((IDisposable) _actions).Dispose();
					_selectedItem = null;
					_selectedToolTipItem = null;
				} // if
				// GDI handles are freed in both disposal paths; managed bitmap and Graphics only
				// when aDisposing is true.
				bitmapRelease(aDisposing);
			} // try
			finally
			{
				base.Dispose(aDisposing);
			} // finally
		} // Dispose

		/// <exception cref="OlapFormsFramework.Exceptions.FormatException"><see cref="OlapFormsFramework.Exceptions.FormatException" /></exception>
		/// <exception cref="FrameworkBase.Utils.SchemaException"><see cref="FrameworkBase.Utils.SchemaException" /></exception>
		protected override void LanguageUpdate()
		{
			base.LanguageUpdate();
			// Texts drawn into the buffer come from resources, so the map is redrawn after a
			// language change.
			ForceRedraw();
		} // LanguageUpdate

		/// <summary>
		/// Creates a menu button with a resource caption and optional glyph; with aAddAction it is
		/// also registered as an action so Enable and Visible calls for aAction reach it.
		/// </summary>
		protected AdvancedBarButtonItem MenuItemGet(object aAction, string aResourceID, ActionImage aImage, bool aAddAction)
		{
			AdvancedBarButtonItem bbi = BarManagerHolder.AdvancedBarButtonItemCreate();
			bbi.ResourceID = aResourceID;
			if (aImage != ActionImage.aiUnknown)
				bbi.Glyph = _images[(int) aImage];
			if (aAddAction)
				Actions.Add(new FormsFramework.Common.Actions.Action(aAction, new ActionItemBarItem(bbi)));
			return bbi;
		} // MenuItemGet

		/// <summary>
		/// While the context menu is open the hover outline stays in place; otherwise it is cleared
		/// and repainted away.
		/// </summary>
		protected override void OnMouseLeave(EventArgs aEventArgs)
		{
			base.OnMouseLeave(aEventArgs);
			if (PopupMenu.Visible) return;
			_selectedToolTipItem = null;
			Invalidate();
		} // OnMouseLeave

		/// <summary>
		/// Hover tracking runs only when a drawn tree exists and the menu is closed.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs aEventArgs)
		{
			base.OnMouseMove(aEventArgs);
			if (!_hasData || _tti == null || _trialEnd || PopupMenu.Visible) return;
			selectionDraw(_tti.ToolTipItemGet(aEventArgs.X, aEventArgs.Y), null);
		} // OnMouseMove

		/// <summary>
		/// On a right click, picks the node under the cursor, sets the enabled and visible state of
		/// every menu action, rebuilds the drillthrough, hide/show and drill up/down submenus, and
		/// shows the menu only when a node was picked. Any exception is rethrown with the last
		/// progress marker so the failing step can be found.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs aEventArgs)
		{
			base.OnMouseUp(aEventArgs);
			if (_trialEnd) return;
			if (aEventArgs.Button != MouseButtons.Right) return;

			// Progress marker updated by CheckItem before each step and included in the exception
			// message.
			int line = 1000;
			try
			{
				OTMToolTipItem item = null;
				CheckItem(ref line, 1001);
				if (_hasData)
					item = _tti != null ? _tti.ToolTipItemGet(aEventArgs.X, aEventArgs.Y) : null;
				CheckItem(ref line, 1002);
				// Clicking the root selects nothing, and neither does a group when there are no
				// grouping levels.
				if (item != null && item.Parent != null &&
				    ((item.Type & OTMToolTipItemType.itGroup) != OTMToolTipItemType.itGroup || _groupCount != 0))
					_selectedItem = item.Tree;
				else
					_selectedItem = null;
				CheckItem(ref line, 1003);
				CheckItem(ref line, 10031);

				// Drillthrough submenus are rebuilt only when drillthrough is enabled, the view is
				// editable and data is current.
				if (_hasDrillthrough && !IsViewMode && IsActual)
				{
					CheckItem(ref line, 1004);
					Actions.Enable(ACTION_DRILLTHROUGH, _selectedItem != null);
					CheckItem(ref line, 1005);
					// Starts from the number of drillthrough measures and subtracts those without
					// an ID or without a value on this node; the submenu is disabled when none
					// remain.
					int enabledCount = _drillthroughMeasures.Count;
					CheckItem(ref line, 1006);
					if (Actions.IsAllowed(ACTION_DRILLTHROUGH))
					{
						CheckItem(ref line, 1007);
						drillthroughItemGet().ClearLinks();
						CheckItem(ref line, 1008);
						int i = 0;
						foreach (string[] measure in _drillthroughMeasures)
						{
							CheckItem(ref line, 1009);
							// Measures without an ID produce no button but still advance i,
							// keeping it aligned with FormattedMeasures.
							if (measure[0] == null)
							{
								i++;
								enabledCount--;
								continue;
							} // if
							CheckItem(ref line, 1010);
							bool hasValue = _selectedItem.FormattedMeasures[i] != null;
							CheckItem(ref line, 1011);
							AdvancedBarButtonItem bbi = BarManagerHolder.AdvancedBarButtonItemCreate();
							bbi.Caption = measure[1];
							CheckItem(ref line, 1012);
							bbi.Name = measure[0];
							CheckItem(ref line, 1013);
							bbi.ItemClick += bbiDrillthrough_ItemClick;
							CheckItem(ref line, 1014);
							// A measure with no value on this node is listed disabled rather than
							// hidden.
							if (!hasValue)
							{
								enabledCount--;
								bbi.Enabled = false;
							} // if
							CheckItem(ref line, 1015);
							drillthroughItemGet().AddItem(bbi);
							i++;
						} // foreach
						CheckItem(ref line, 1016);
						// Drillthrough is shown only for leaves below the grouping levels.
						drillthroughItemGet().Enabled = enabledCount != 0;
						drillthroughItemGet().Visibility = _selectedItem.VerticeHeight > _groupCount
						                                   	? BarItemVisibility.Always
						                                   	: BarItemVisibility.Never;
					} // if
				} // if
				else
				{
					CheckItem(ref line, 1018);
					drillthroughItemGet().Visibility = BarItemVisibility.Never;
				} // else

				CheckItem(ref line, 1019);
				// Actions count as available only with a selected node; the submenu itself is
				// shown whenever OLAP actions are allowed.
				Actions.Enable(ACTION_OLAP_ACTION, _hasOlapActions && !IsViewMode && IsActual && _selectedItem != null);
				actionsItemGet().Visibility = _hasOlapActions && !IsViewMode && IsActual
				                              	? BarItemVisibility.Always
				                              	: BarItemVisibility.Never;
				CheckItem(ref line, 1020);

				// Drill-by is available only in editable, current views; the submenus are enabled
				// whenever the data is current.
				bool drillBy = _hasDrillby && !IsViewMode && IsActual;
				Actions.Enable(ACTION_DRILL_BY, drillBy);
				Actions.Visible(ACTION_DRILL_BY, drillBy);
				Actions.Enable(ACTION_DRILL_BY_ON_NEW_PAGE, drillBy);
				Actions.Visible(ACTION_DRILL_BY_ON_NEW_PAGE, drillBy);
				drillByItemGet().Enabled = drillByNewPageItemGet().Enabled = IsActual;
				drillByItemGet().Visibility = drillByNewPageItemGet().Visibility =
					drillBy ? BarItemVisibility.Always : BarItemVisibility.Never;
				CheckItem(ref line, 1037);
				Actions.Enable(ACTION_EXPORT_PNG, _selectedItem != null);
				CheckItem(ref line, 1038);
				Actions.Visible(ACTION_EXPORT_PNG, _hasExport);
				CheckItem(ref line, 1039);
				Actions.Enable(ACTION_PRINT, _selectedItem != null);
				CheckItem(ref line, 1040);
				Actions.Visible(ACTION_PRINT, _hasPrint);
				CheckItem(ref line, 1041);
				Actions.Enable(ACTION_FORMAT, _selectedItem != null);
				Actions.Enable(ACTION_HIGHLIGHT, _selectedItem != null && _measuresIDs[1] != null && IsActual);
				CheckItem(ref line, 1042);

				// Hiding needs navigation rights, a node, current data and the host's consent for
				// the node's hierarchy; hiding also needs at least one sibling, while showing
				// siblings does not.
				bool canHide = _hasNavigate && !IsViewMode && _selectedItem != null && IsActual;
				if (canHide)
					canHide = onHierarchySelectionNotify(_selectedItem.MemberItem.Hierarchy);
				// These hide entries read _selectedItem.Parent, so canHide must already guarantee
				// a selected node.
				Actions.Enable(ACTION_HIDE_ITEM, canHide && _selectedItem.Parent.Childrens.Count > 1);
				CheckItem(ref line, 1043);
				Actions.Enable(ACTION_HIDE_SIBLINGS, canHide && _selectedItem.Parent.Childrens.Count > 1);
				CheckItem(ref line, 1044);
				Actions.Enable(ACTION_SHOW_SIBLINGS, canHide);
				CheckItem(ref line, 1045);

				// Drill up or down is enabled only when the neighbouring level exists and is not
				// already one of the displayed levels.
				string levelUp = null;
				string levelDown = null;
				CheckItem(ref line, 1046);
				if (_selectedItem != null)
					bHierarchySelectionNotify(_selectedItem.MemberItem.Hierarchy, _selectedItem.MemberItem.LevelName,
					                          ref levelUp, ref levelDown);
				CheckItem(ref line, 1047);
				// Example: levels Year, Quarter, Month with Year already displayed: drill up from
				// Quarter is disabled, drill down to Month is enabled.
				Actions.Enable(ACTION_DRILL_UP, IsActual && levelUp != null && !_levelsCaptions.Keys.Contains(levelUp));
				CheckItem(ref line, 1048);
				Actions.Enable(ACTION_DRILL_DOWN, IsActual && levelDown != null && !_levelsCaptions.Keys.Contains(levelDown) &&
				                                  !_selectedItem.MemberItem.IsCalculatedMember);
				CheckItem(ref line, 1049);

				// Single-item navigation entries are shown only when the node is at most one level
				// below the grouping levels; deeper nodes use the submenus built below instead.
				bool navigate = _hasNavigate && !IsViewMode && _selectedItem != null &&
				                _selectedItem.VerticeHeight - _groupCount <= 1 && IsActual;
				Actions.Visible(ACTION_HIDE_ITEM, navigate);
				CheckItem(ref line, 1050);
				Actions.Visible(ACTION_HIDE_SIBLINGS, navigate);
				CheckItem(ref line, 1051);
				Actions.Visible(ACTION_SHOW_SIBLINGS, navigate);
				CheckItem(ref line, 1052);
				Actions.Visible(ACTION_DRILL_UP, navigate);
				CheckItem(ref line, 1053);
				Actions.Visible(ACTION_DRILL_DOWN, navigate);
				CheckItem(ref line, 1054);
				// Without a node or current data both drill actions are forced off.
				if (!IsActual || _selectedItem == null)
				{
					CheckItem(ref line, 1055);
					Actions.Enable(ACTION_DRILL_UP, false);
					CheckItem(ref line, 1056);
					Actions.Enable(ACTION_DRILL_DOWN, false);
					CheckItem(ref line, 1057);
				} // if
				CheckItem(ref line, 1058);

				// Builds the per-member submenus: path holds the node and its ancestors below the
				// grouping levels, top first.
				if (_hasNavigate && !IsViewMode && _selectedItem != null && _selectedItem.VerticeHeight > _groupCount)
				{
					CheckItem(ref line, 1059);
					// Example: _groupCount 1 and a node at height 3 gives a path of 2, the
					// ancestor at height 2 followed by the node.
					OlapTreeMapTree[] path = new OlapTreeMapTree[_selectedItem.VerticeHeight - _groupCount];
					CheckItem(ref line, 1060);
					int index = _selectedItem.VerticeHeight - _groupCount;
					CheckItem(ref line, 1061);
					OlapTreeMapTree node = _selectedItem;
					CheckItem(ref line, 1062);
					while (_groupCount < node.VerticeHeight)
					{
						CheckItem(ref line, 1063);
						index--;
						CheckItem(ref line, 1064);
						path[index] = node;
						CheckItem(ref line, 1065);
						node = node.Parent;
						CheckItem(ref line, 1066);
					} // while
					CheckItem(ref line, 1067);
					// One submenu per hide/show action, each listing every member on the path;
					// hiding a member is enabled only when it has siblings.
					for (int k = 0; k < 3; k++)
					{
						CheckItem(ref line, 1068);
						AdvancedBarButtonItem[] items = new AdvancedBarButtonItem[path.Length];
						CheckItem(ref line, 1069);
						for (int j = 0; j < path.Length; j++)
						{
							CheckItem(ref line, 1070);
							items[j] = BarManagerHolder.AdvancedBarButtonItemCreate();
							items[j].Caption = path[j].MemberItem.Caption;
							CheckItem(ref line, 1071);
							string action = k == 0 ? ACTION_HIDE_ITEM : k == 1 ? ACTION_HIDE_SIBLINGS : ACTION_SHOW_SIBLINGS;
							items[j].Tag = new object[] {action, path[j]};
							CheckItem(ref line, 1072);
							items[j].ItemClick += btD_ItemClick;
							CheckItem(ref line, 1073);
							// Show siblings (k == 2) is always enabled when data is current.
							items[j].Enabled = IsActual && (k == 2 || path[j].Parent.Childrens.Count > 1);
							CheckItem(ref line, 1074);
						} // for
						CheckItem(ref line, 1075);
						hideShowItemsGet()[k].ClearLinks();
						CheckItem(ref line, 1076);
						hideShowItemsGet()[k].AddItems(items);
						CheckItem(ref line, 1077);
					} // for
					CheckItem(ref line, 1078);
					drillUpItemGet().ClearLinks();
					CheckItem(ref line, 1079);
					drillDownItemGet().ClearLinks();
					CheckItem(ref line, 1080);
					// Drill up and drill down are computed per path member, from that member's own
					// level neighbours.
					for (int j = 0; j < path.Length; j++)
					{
						CheckItem(ref line, 1081);
						bHierarchySelectionNotify(path[j].MemberItem.Hierarchy, path[j].MemberItem.LevelName,
						                          ref levelUp, ref levelDown);
						CheckItem(ref line, 1082);
						AdvancedBarButtonItem bbi = BarManagerHolder.AdvancedBarButtonItemCreate();
						bbi.Caption = path[j].MemberItem.Caption;
						CheckItem(ref line, 1083);
						bbi.Tag = new object[] {ACTION_DRILL_UP, path[j]};
						CheckItem(ref line, 1084);
						bbi.ItemClick += btD_ItemClick;
						CheckItem(ref line, 1085);
						// Reuses levelUp and levelDown, which were just overwritten for this path
						// member.
						bbi.Enabled = IsActual && levelUp != null && !_levelsCaptions.Keys.Contains(levelUp);
						CheckItem(ref line, 1086);
						drillUpItemGet().AddItem(bbi);
						bbi = BarManagerHolder.AdvancedBarButtonItemCreate();
						bbi.Caption = path[j].MemberItem.Caption;
						CheckItem(ref line, 1087);
						bbi.Tag = new object[] {ACTION_DRILL_DOWN, path[j]};
						CheckItem(ref line, 1088);
						bbi.ItemClick += btD_ItemClick;
						CheckItem(ref line, 1089);
						bbi.Enabled = IsActual && levelDown != null && !_levelsCaptions.Keys.Contains(levelDown) &&
						              !path[j].MemberItem.IsCalculatedMember;
						CheckItem(ref line, 1090);
						drillDownItemGet().AddItem(bbi);
					} // for
				} // if
				CheckItem(ref line, 1091);

				// The submenus replace the single items only when the node is more than one level
				// below the grouping levels, so each case shows one form of the commands.
				BarItemVisibility visibility = _hasNavigate && !IsViewMode && _selectedItem != null &&
				                               _selectedItem.VerticeHeight - _groupCount > 1 && IsActual
				                               	? BarItemVisibility.Always
				                               	: BarItemVisibility.Never;
				CheckItem(ref line, 1092);
				drillDownItemGet().Visibility = drillUpItemGet().Visibility = visibility;
				CheckItem(ref line, 1093);
				foreach (AdvancedBarSubItem bsi in hideShowItemsGet())
					bsi.Visibility = visibility;
				CheckItem(ref line, 1094);
				// Right-clicking the background or the root opens no menu.
				if (_selectedItem != null)
					PopupMenu.ShowPopup(BarManager, PointToScreen(new Point(aEventArgs.X, aEventArgs.Y)));
			} // try
			catch (Exception ex)
			{
				throw new ExceptionFramework(string.Format("OnMouseUp exception, line = {0}", line), ex, ExceptionKind.Error);
			} // catch ex
		} // OnMouseUp

		/// <summary>
		/// Copies the damaged area from the buffer, then repaints the hover outline on top because
		/// outlines are never stored in the buffer. When TrialEnd is set, the whole control is
		/// covered with a message instead.
		/// </summary>
		protected override void OnPaint(PaintEventArgs aEventArgs)
		{
			lock (this)
			{
				fastSmoothRendering(aEventArgs.Graphics, aEventArgs.ClipRectangle);
				// Passing the paint Graphics forces the outline to be redrawn even if the hover
				// target is unchanged.
				selectionDraw(_selectedToolTipItem, aEventArgs.Graphics);
				if (_trialEnd)
				{
					Rectangle rect = new Rectangle(0, 0, Width, Height);
					aEventArgs.Graphics.FillRectangle(new SolidBrush(BackColor), rect);
					aEventArgs.Graphics.DrawString("Trial expired", FontUtils.FontCreate("Verdana", 16f), Brushes.Red, rect,
					                               _drawFormatCenter);
				} // if
			}
		} // OnPaint

		/// <summary>
		/// Left empty so the background is not erased; OnPaint fills the clip rectangle from the
		/// buffer.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs aEventArgs)
		{
		} // OnPaintBackground

		/// <summary>
		/// Replaces the buffer when the control gets a new positive size and redraws into it.
		/// </summary>
		protected override void OnSizeChanged(EventArgs aEventArgs)
		{
			base.OnSizeChanged(aEventArgs);
			lock (this)
			{
				// Zero sizes (for example while minimized) and unchanged sizes keep the current
				// buffer.
				if (Width <= 0 || Height <= 0 || (Width == _bm.Width && Height == _bm.Height))
					return;
				bitmapRelease(true);
				bitmapCreate();
				ForceRedraw();
			}
		} // OnSizeChanged

		/// <summary>
		/// Loads a new result and redraws. With aData null the old tree stays unless aErase is set,
		/// but group count and gradient are always replaced. The measure lists are kept by
		/// reference and must stay parallel to the tree's measure arrays.
		/// </summary>
		public void DataInit(OlapTreeMapTree aData, GradientKindClass aGradient, IDictionary<string, string> aLevelsCaptions,
		                     List<string> aMeasuresIDs, List<string> aMeasuresCaptions, List<OlapMeasureFormat> aMeasuresFormats,
		                     List<OlapMeasureValueType> aMeasuresValueTypes, string aSliceText, int aGroupCount,
		                     List<string[]> aActionsMeasures, List<string[]> aDrillthroughMeasures, bool aErase)
		{
			if (aData != null)
			{
				_tree = aData;
				// Seeded with opposite extremes so the tree's pass can narrow them to the real
				// colour range.
				_minimumMeasuresValue = double.MaxValue;
				_maximumMeasuresValue = double.MinValue;
				_tree.ChildrenSortParentsUpdate(ref _minimumMeasuresValue, ref _maximumMeasuresValue);
				_levelsCaptions = aLevelsCaptions;
				_measuresIDs = aMeasuresIDs;
				_measuresCaptions = aMeasuresCaptions;
				_measuresFormats = aMeasuresFormats;
				_measuresValueTypes = aMeasuresValueTypes;
				// Keeps only the first occurrence of each caption. Example: "Sales", "Cost",
				// "Sales" becomes "Sales", "Cost", null, and the third measure then drops out of
				// tooltips.
				for (int i = 0; i < _measuresCaptions.Count; i++)
				{
					if (_measuresCaptions.IndexOf(_measuresCaptions[i]) != i)
						_measuresCaptions[i] = null;
				} // for
				// A null list keeps the previous one instead of clearing it.
				if (aActionsMeasures != null)
					_actionsMeasures = aActionsMeasures;
				if (aDrillthroughMeasures != null)
					_drillthroughMeasures = aDrillthroughMeasures;
				_sliceText = aSliceText;
			} // if
			else if (aErase)
			{
				// Clearing the tree makes the next draw show the empty-state message.
				_tree = null;
			} // else if
			// These two are applied on every call, including calls that keep the old tree.
			_groupCount = aGroupCount;
			_gradient = aGradient;
			ForceRedraw();
		} // DataInit

		/// <summary>
		/// Captures the state needed to redraw the map elsewhere; only the format rules are cloned
		/// here.
		/// </summary>
		public TreeMapExportData ExportDataGet()
		{
			return new TreeMapExportData(_actionsMeasures, _gradient, _groupCount, _isActual, _levelsCaptions,
			                             _measuresCaptions, _measuresFormatRules.Clone(), _measuresIDs,
			                             _maximumMeasuresValue, _minimumMeasuresValue, _sliceText, _tree);
		} // ExportDataGet

		/// <summary>
		/// Restores state captured by ExportDataGet and redraws; IsActual is set through the field,
		/// so only the single ForceRedraw at the end runs.
		/// </summary>
		public void ExportDataSet(TreeMapExportData aExportData)
		{
			_actionsMeasures = aExportData.ActionsMeasures;
			_gradient = aExportData.Gradient;
			_groupCount = aExportData.GroupCount;
			_isActual = aExportData.IsActual;
			_levelsCaptions = aExportData.LevelsCaptions;
			_maximumMeasuresValue = aExportData.MaxColor;
			_measuresCaptions = aExportData.MeasuresCaptions;
			_measuresFormatRules = aExportData.MeasuresFormatRules;
			_measuresIDs = aExportData.MeasuresIDs;
			_minimumMeasuresValue = aExportData.MinColor;
			_sliceText = aExportData.SliceText;
			_tree = aExportData.Tree;
			ForceRedraw();
		} // ExportDataSet

		/// <summary>
		/// Renders a fresh copy of the map at control size into a new bitmap and saves it; hover
		/// outlines are not included.
		/// </summary>
		public void ExportToImage(string aFileName, ImageFormat aImageFormat)
		{
			using (Bitmap bitmap = new Bitmap(Width, Height))
			{
				using (Graphics graph = Graphics.FromImage(bitmap))
				{
					drawOlapTreeMap(graph, new Rectangle(0, 0, Width, Height));
					bitmap.Save(aFileName, aImageFormat);
				}
			}
		} // ExportToImage

		/// <summary>
		/// Clears the hover outline because the hit-test tree is rebuilt, redraws the buffer and
		/// schedules a repaint.
		/// </summary>
		public void ForceRedraw()
		{
			_selectedToolTipItem = null;
			bitmapDraw();
			Invalidate();
		} // ForceRedraw

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(43, 63);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(55, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "SomeText";
			// 
			// OlapTreeMap
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label1);
			this.Name = "OlapTreeMap";
			this.Size = new System.Drawing.Size(141, 145);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Compares b with a, giving descending order. Example: sizes 3, 7, 5 sort to 7, 5, 3.
		/// </summary>
		private static int chTreeComparer(OlapTreeMapTree a, OlapTreeMapTree b)
		{
			return b.Measures[OlapTreeMapTree.M_SIZE_ID].CompareTo(a.Measures[OlapTreeMapTree.M_SIZE_ID]);
		} // chTreeComparer

		#endregion Methods

		#region Properties

		/// <summary>
		/// Besides storing the flag, it immediately updates the visibility of both drill-by entries
		/// from the view mode and IsActual.
		/// </summary>
		public bool CanDrillBy
		{
			get { return _hasDrillby; }
			set
			{
				_hasDrillby = value;
				var drillby = _hasDrillby && !_isViewMode && IsActual;
				Actions.Visible(ACTION_DRILL_BY, drillby);
				Actions.Visible(ACTION_DRILL_BY_ON_NEW_PAGE, drillby);
				drillByItemGet().Visibility = drillByNewPageItemGet().Visibility = drillby ? BarItemVisibility.Always : BarItemVisibility.Never;
			}
		}

		public bool CanDrillthrough
		{
			get { return _hasDrillthrough; }
			set { _hasDrillthrough = value; }
		}

		public bool CanExport
		{
			get { return _hasExport; }
			set { _hasExport = value; }
		}

		/// <summary>
		/// Updates the Format action and, once the menu exists, its menu link; view mode hides
		/// formatting regardless of this flag.
		/// </summary>
		public bool CanFormatting
		{
			get { return _hasFormatting; }
			set
			{
				_hasFormatting = value;
				Actions.Visible(ACTION_FORMAT, !_isViewMode && _hasFormatting);
				if (_bliFormat != null) _bliFormat.Visible = (!IsViewMode && _hasFormatting);
			}
		}

		/// <summary>
		/// The assignment inside the call stores the flag and passes it to Actions.Visible in one
		/// step.
		/// </summary>
		public bool CanHighlight
		{
			get { return _hasHighlight; }
			set { Actions.Visible(ACTION_HIGHLIGHT, _hasHighlight = value); }
		}

		public bool CanNavigate
		{
			get { return _hasNavigate; }
			set { _hasNavigate = value; }
		}

		public bool CanOlapActions
		{
			get { return _hasOlapActions; }
			set { _hasOlapActions = value; }
		}

		public bool CanPrint
		{
			get { return _hasPrint; }
			set { _hasPrint = value; }
		}

		/// <summary>
		/// Reads index 1 of the measure IDs, so it requires DataInit or ExportDataSet to have run
		/// first.
		/// </summary>
		public bool ColorMeasureExists
		{
			get { return _measuresIDs[1] != null; }
		}

		public GradientKindClass Gradient
		{
			get { return _gradient; }
		}

		public bool HasData
		{
			get { return _hasData; }
		}

		/// <summary>
		/// In seconds; GetObjectInfo converts it to milliseconds.
		/// </summary>
		public int HintDelay
		{
			get { return _hintDelay; }
			set { _hintDelay = value; }
		}

		/// <summary>
		/// Every change redraws, adding or removing the not-actual overlay.
		/// </summary>
		public bool IsActual
		{
			get { return _isActual; }
			set
			{
				_isActual = value;
				ForceRedraw();
			}
		}

		public bool IsHighlightViewMode
		{
			get { return _isHighlightViewMode; }
			set { _isHighlightViewMode = value; }
		}

		/// <summary>
		/// Also updates the Format action and, once the menu exists, its link.
		/// </summary>
		public bool IsViewMode
		{
			get { return _isViewMode; }
			set
			{
				_isViewMode = value;
				Actions.Visible(ACTION_FORMAT, !value && _hasFormatting);
				if (_bliFormat != null) _bliFormat.Visible = !IsViewMode && _hasFormatting;
			}
		}

		/// <summary>
		/// Built once on first use. The drill-by submenus are filled from the host only if drill-by
		/// is allowed and the view is editable at that moment, and the Highlight caption is also
		/// chosen then.
		/// </summary>
		public PopupMenu PopupMenu
		{
			get
			{
				if (_pm == null)
				{
					_pm = new PopupMenu(BarManager);
					_pm.AddItem(drillByItemGet());
					// The host is asked for drill-by choices separately for each of the two
					// submenus.
					if (_hasDrillby && !IsViewMode)
					{
						OlapFormsFramework.Utils.ControlUtils.BSIDrillByCreate(drillByItemGet(), onDrillByRequired(), bbiDrillBy_ItemClick, BarManagerHolder);
					} // if

					_pm.AddItem(drillByNewPageItemGet());
					if (_hasDrillby && !IsViewMode)
					{
						OlapFormsFramework.Utils.ControlUtils.BSIDrillByCreate(drillByNewPageItemGet(), onDrillByRequired(), (x, y) => onActionPerfomed(_selectedItem, ACTION_DRILL_BY_ON_NEW_PAGE, y.Item.Tag), BarManagerHolder);
					} // if

					_pm.AddItem(drillUpItemGet()).BeginGroup = true;
					_pm.AddItem(drillDownItemGet());
					// Single drill and hide items sit next to the per-member submenus; OnMouseUp
					// shows one set or the other.
					_pm.AddItem(MenuItemGet(ACTION_DRILL_UP, "OlapTreeMap_PopUpMenu_DrillUp", ActionImage.aiUnknown, true)).BeginGroup = true;
					_pm.AddItem(MenuItemGet(ACTION_DRILL_DOWN, "OlapTreeMap_PopUpMenu_DrillDown", ActionImage.aiUnknown, true));

					// The three hide/show submenus go in the order they were created.
					foreach (AdvancedBarSubItem bsi in hideShowItemsGet())
						_pm.AddItem(bsi);

					_pm.AddItem(MenuItemGet(ACTION_HIDE_ITEM, "OlapTreeMap_PopUpMenu_HideItem", ActionImage.aiUnknown, true)).BeginGroup = true;
					_pm.AddItem(MenuItemGet(ACTION_HIDE_SIBLINGS, "OlapTreeMap_PopUpMenu_HideSiblings", ActionImage.aiUnknown, true));
					_pm.AddItem(MenuItemGet(ACTION_SHOW_SIBLINGS, "OlapTreeMap_PopUpMenu_ShowSiblings", ActionImage.aiUnknown, true));
					_pm.AddItem(drillthroughItemGet()).BeginGroup = true;
					_pm.AddItem(actionsItemGet());
					// The placeholder is added once here; _pm_Popup keeps it and removes every
					// other item.
					actionsItemGet().AddItem(noActionsItemGet());
					// The caption reflects the highlight and view modes at menu creation time.
					_pm.AddItem(MenuItemGet(ACTION_HIGHLIGHT, !(_isHighlightViewMode || _isViewMode)
						? "OlapTreeMap_PopUpMenu_Highlight" : "OlapTreeMap_PopUpMenu_HighlightView", ActionImage.aiHighlight, true)).BeginGroup = true;
					// Format is not registered as an action; its own click handler sends the
					// target measure.
					_bliFormat = _pm.AddItem(MenuItemGet(ACTION_FORMAT, "OlapTreeMap_PopUpMenu_Format", ActionImage.aiFormat, false));
					_bliFormat.Item.ItemClick += new ItemClickEventHandler(bciFormat_ItemClick);
					_bliFormat.Visible = !_isViewMode && _hasFormatting;
					_pm.AddItem(MenuItemGet(ACTION_EXPORT_PNG, "OlapTreeMap_PopUpMenu_ExportToPNG", ActionImage.aiExportPNG, true)).BeginGroup = true;
					_pm.AddItem(MenuItemGet(ACTION_PRINT, "OlapTreeMap_PopUpMenu_Print", ActionImage.aiPrint, true)).BeginGroup = true;
				} // if
				return _pm;
			}
		} // PopupMenu

		public PrintData PrintData
		{
			get { return _printData; }
		}

		public double MaxColor
		{
			get { return _maximumMeasuresValue; }
		}

		public double MinColor
		{
			get { return _minimumMeasuresValue; }
		}

		public List<string> MeasuresCaptions
		{
			get { return _measuresCaptions; }
		}

		public FormatRulesClass MeasuresFormatRules
		{
			get { return _measuresFormatRules; }
			set { _measuresFormatRules = value; }
		}

		public List<OlapMeasureFormat> MeasuresFormats
		{
			get { return _measuresFormats; }
		}

		public List<string> MeasuresIDs
		{
			get { return _measuresIDs; }
		}

		public List<OlapMeasureValueType> MeasuresValueTypes
		{
			get { return _measuresValueTypes; }
		}

		public bool ShowHints
		{
			get { return _showHints; }
			set { _showHints = value; }
		}

		public string SliceText
		{
			set { _sliceText = value; }
		}

		public OlapTreeMapTree Tree
		{
			get { return _tree; }
		}

		/// <summary>
		/// When set, right clicks and mouse tracking are ignored, tooltips are off, printing skips
		/// page content and OnPaint covers the control with a message.
		/// </summary>
		public bool TrialEnd
		{
			get { return _trialEnd; }
			set { _trialEnd = value; }
		}

		/// <summary>
		/// Read by the tooltip machinery; false while the menu is open so hints do not cover it.
		/// </summary>
		public bool ShowToolTips
		{
			get
			{
				if (_showHints && _hasData && _measuresFormatRules.ToolTipsShow && !_trialEnd)
					return !PopupMenu.Visible;
				return false;
			}
		} // ShowToolTips

		public ActionCollection Actions
		{
			get { return _actions; }
		} // Actions

		/// <summary>
		/// Mirrors Enabled: a disabled control reports itself read-only.
		/// </summary>
		public bool ReadOnly
		{
			get { return !Enabled; }
		} // ReadOnly

		#endregion Properties

		#region Events

		/// <summary>
		/// Handlers are kept in the component Events list under private keys, and the on… helpers
		/// raise them.
		/// </summary>
		public event EventHandlerOlapTreeMapAction EventAction
		{
			add { Events.AddHandler(EVENT_ACTION, value); }
			remove { Events.RemoveHandler(EVENT_ACTION, value); }
		} //EventAction

		public event EventHandlerActionsRequired EventActionsRequired
		{
			add { Events.AddHandler(EVENT_ACTIONS_REQUIRED, value); }
			remove { Events.RemoveHandler(EVENT_ACTIONS_REQUIRED, value); }
		} //EventActionsRequired

		public event EventHandlerLabelAction EventDragDropAction
		{
			add { Events.AddHandler(EVENT_DRAG_DROP_ACTION, value); }
			remove { Events.RemoveHandler(EVENT_DRAG_DROP_ACTION, value); }
		} // EventDragDropAction

		public event EventHandlerDrillByRequired EventDrillByRequired
		{
			add { Events.AddHandler(EVENT_DRILL_BY_REQUIRED, value); }
			remove { Events.RemoveHandler(EVENT_DRILL_BY_REQUIRED, value); }
		} // EventDrillByRequired

		public event EventHandlerHierarchySelectionNotify EventHierarchySelectionNotify
		{
			add { Events.AddHandler(EVENT_HIERARCHY_SELECTION_NOTIFY, value); }
			remove { Events.RemoveHandler(EVENT_HIERARCHY_SELECTION_NOTIFY, value); }
		} // EventHierarchySelectionNotify

		public event EventHandlerLevelsRequired EventLevelsRequired
		{
			add { Events.AddHandler(EVENT_LEVELS_REQUIRED, value); }
			remove { Events.RemoveHandler(EVENT_LEVELS_REQUIRED, value); }
		} // EventLevelsRequired

		#endregion Events

		#region Interfaces

		/// <summary>
		/// Tooltip callback: hit-tests the point and returns null for strips and the root, which
		/// have no member, so no hint is shown there.
		/// </summary>
		public ToolTipControlInfo GetObjectInfo(Point point)
		{
			lock (this)
			{
				OTMToolTipItem item = _tti.ToolTipItemGet(point.X, point.Y);
				// Only items with a member show a hint.
				if (item.Tree == null || item.Tree.MemberItem == null)
					return null;
				ToolTipControlInfo info = new ToolTipControlInfo(item, FormatToolTip(item));
				// HintDelay is in seconds; for example, 2 becomes an interval of 2000 ms.
				info.Interval = _hintDelay * 1000;
				return info;
			}
		} // GetObjectInfo

		/// <summary>
		/// Entry point for menu actions. A hide/show item passes Tag { action, node }, which is
		/// unpacked so the handler gets that node and the inner action. Any other key is forwarded
		/// with _selectedItem only if the action is currently allowed. Always returns null.
		/// </summary>
		public object ActionPerform(object aKey, object aState)
		{
			// The reference test holds because btD_ItemClick passes the ACTION_HIDESHOW_ITEM
			// constant itself.
			if (ReferenceEquals(ACTION_HIDESHOW_ITEM, aKey))
			{
				EventHandlerOlapTreeMapAction handler = (EventHandlerOlapTreeMapAction) Events[EVENT_ACTION];
				if (handler != null)
				{
					object[] state = aState as object[];
					handler((OlapTreeMapTree) state[1], state[0], null);
				} // if
			} // if
			else if (Actions.IsAllowed(aKey) && Events[EVENT_ACTION] != null)
			{
				((EventHandlerOlapTreeMapAction) Events[EVENT_ACTION])(_selectedItem, aKey, aState);
			} // else if
			return null;
		} // ActionPerform

		#endregion Interfaces
	} // OlapTreeMap
}
