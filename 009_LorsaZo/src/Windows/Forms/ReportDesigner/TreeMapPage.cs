/*
 * Builds the designer page for a tree map report. The constructor creates the page configuration
 * and shares its XML document with the data and parameter user controls. It also fills toolbar and
 * menu items and registers them as actions, and passes the shell's bar manager to every drag
 * container. The private helpers serve MDX building and drilling. They collect measures from the
 * size, color and text containers into fixed slots, find an unused level for a metadata object,
 * and move surplus grouping levels into the drill hierarchy container. From a clicked tree map
 * node they gather the member context for drillthrough.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using OlapFramework.Olap;
using FrameworkBase.Collections;
using FrameworkBase.Utils;
using FormsFramework;
using FormsFramework.Windows.Forms;
using FormsFramework.Common.Module;
using LorsaZo.Business.Interface;
using LorsaZo.Olap.Designer;
using LorsaZo.Olap.Selector;
using LorsaZo.Res;
using OlapFormsFramework.Windows.Forms.Grid.TreeMap;
using OlapFormsFramework.Windows.Forms;
using System.Xml;
using FrameworkBase.Exceptions;
using FrameworkBase;
using OlapFramework.Olap.MDX.TreeMap;
using OlapFramework.Data;
using OlapFormsFramework.Windows.Forms.MDXEditor;
using LorsaZo.Windows.Forms;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.Metadata.OlapInterfaces;
using LorsaZo.Windows.Forms.TreeMap;

namespace LorsaZo.Windows.Forms.ReportDesigner
{
	//=================================================
	/// <summary>
	/// Page for creation of TreeMap control
	/// </summary>
	//=================================================
	public partial class TreeMapPage
		: ReportPageBase
		, IDesignerPage
		, LorsaZo.Windows.Forms.ReportDesigner.Interface.IUpdatable
		, FormsFramework.Common.Actions.IActionListener
	{
		#region Private fields

		// bars
		private AdvancedBarButtonItem barButtonItemUpdate;
		private AdvancedBarButtonItem barButtonItemAutoUpdate;
		private AdvancedBarButtonItem barButtonItemMenuAutoUpdate;
		private AdvancedBarButtonItem barButtonItemShowMDX;
		private AdvancedBarSubItem barSubItemData;
		/// <summary>
		/// Read-only, so it can only be assigned in the constructor, which creates it hidden inside
		/// the view menu.
		/// </summary>
		private readonly AdvancedBarSubItem barSubItemDesignersMeasure;
		private AdvancedBarButtonItem barButtonItemData;
		private AdvancedBarSubItem barSubItemViewSettings;

		// controls
		private AdvancedGroupControl advancedGroupControl;
		private bool isUpdating;
		private bool highlightViewOnly;
		private OlapDragableContainer olapDragableContainerHierarchy;
		private OlapTreeMap olapTreeMap;
		private AdvancedPanel panelData;
		private AdvancedPanel panelTreeMap;
		private SplitterControl splitterControl;
		private SplitterControl splitterControlPage;
		private TreeMapParametersUC tmpuc_TreeMapParameters;
		private TreeMapDataUC tmuc_TreeMapData;

		// tool strip
		private readonly Bar barData;

		private AdvancedTabControl advancedTabControl;
		private AdvancedTabPage atp_TreeMapParameters;
		private AdvancedTabPage atp_TreeMapData;

		// Add to pages
		private FormsFramework.Windows.Forms.Editors.XmlEditor xmlEditorData;
		private FormsFramework.Windows.Forms.Editors.XmlEditor xmlEditorParameters;
		private FormsFramework.Windows.Forms.Editors.XmlEditor xmlEditorDesign;
		private MDXEditor mdxEditor;
		
		private AdvancedTabPage atp_ShowMDXData;
		private AdvancedTabPage atp_ShowMDXDesign;
		private AdvancedTabPage atp_MDX;
		private AdvancedTabPage atp_TreeMap;

		private AdvancedTabControl atc_Data;

		#endregion Private fields
		//---------------------------------------------
		#region Public constants
		// Tool Actions

		public const string ACTION_TREEMAP_EMPTY_ITEMS_HIDE = "EmptyItemsHide";
		#endregion Public constants
		//---------------------------------------------
		#region Private properties
		#endregion Private properties
		//---------------------------------------------
		#region Private static fields

		private static readonly DevExpress.Utils.Images images;

		private static readonly object eventTrialEnd = new object();
		private static readonly object eventCaptionsRequired = new object();
		#endregion Private static fields
		//---------------------------------------------
		#region Public static methods
		#endregion Public static methods
		//---------------------------------------------
		#region Ctors
		static TreeMapPage()
		{
			// Images
			images = AdvancedImageCollection.ImageCollectionGet(typeof(TreeMapPage), new System.Drawing.Size(16, 16)).Images;


		}

		//-----------------------------
		public TreeMapPage(Designer aDesigner
			, DesignerMeasureCollection aMeasures
			, DesignerDimensionCollection aDimensions
			, DesignerSetCollection aSets
			, DesignerPropertyCollection aProperties
			, SelectorCalculatedMemberCollection aCalculatedMembers
			, System.Collections.Generic.Dictionary<string, OlapFramework.Olap.MDX.CalculationMDX> aCalculatedMembersMDXInfo
			, IReportPage aReportPage
			, ModuleShowInfo aShowInfo
			, string aCubeID
			, BarSubItem aView
			, Bar aTollbarData
			, bool aNew
			, IReport aReport
			, IReportVersion aReportVersion
			, bool aCanChangeStructure)
			: base(aDesigner, aMeasures, aDimensions, aSets, aProperties, aCalculatedMembers, aCalculatedMembersMDXInfo, aShowInfo, aReportPage, aReport, aReportVersion, aCanChangeStructure)
		{
			// Layout stays suspended while controls are built and wired; the finally block resumes
			// it even when setup throws.
			this.SuspendLayout();
			try
			{
				// The configuration has to exist before the user controls receive its XmlDocument
				// further down.
				base.Configuration = new TreeMapPageConfiguration(aCubeID);

				// When the TestMDX flag is set, the page gets an extra context menu and a handler
				// for test MDX property changes.
				if (MideLia.TestMDX)
				{
					this.InitializeMdxAcceptContextMenu();
					this.EventTestMDXPropertyChanged += this._pageData_TestMDXPropertyChanged;
				}

				// The designer-generated controls used in the following lines exist only after
				// this call.
				this.InitializeComponent();

				// The data control gets the page's own measure, dimension, property and calculated
				// member collections so it can resolve the items dragged into it.
				this.tmuc_TreeMapData.CalculatedMembers = this.CalculatedMembers;
				this.tmuc_TreeMapData.Dimensions = aDimensions;
				this.tmuc_TreeMapData.Measures = aMeasures;
				this.tmuc_TreeMapData.Properties = aProperties;

				if (MideLia.TestMDX)
				{
					// In TestMDX mode the tree map is placed on the MDX design tab page instead of
					// its usual panel.
					this.olapTreeMap.Parent = this.atp_ShowMDXDesign;
				}

				// When the report structure may not change, the tab headers are hidden and the tab
				// control is reduced to 60 pixels high.
				if (!this.CanChangeStructure)
				{
					this.advancedTabControl.ShowTabHeader = TabHeaderShow.False;
					this.advancedTabControl.Height = 60;
				}

				// Both user controls hold the same XmlDocument instance, so an edit made through
				// either one changes the single page configuration.
				this.tmuc_TreeMapData.XmlDocument = this.Configuration.XmlDocument;
				this.tmpuc_TreeMapParameters.XmlDocument = this.Configuration.XmlDocument;

				// barData has to be set before InitializeBarItems, which inserts the refresh and
				// auto-update buttons into this toolbar.
				this.barData = aTollbarData;
				this.InitializeBarItems();

				#region Menu

				// The designers submenu starts with visibility Never; it is attached to the
				// supplied view menu and is not shown until something changes that visibility.
				this.barSubItemDesignersMeasure = base.BarManagerHolder.AdvancedBarSubItemCreate();
				this.barSubItemDesignersMeasure.ResourceID = @"TreeMapPage_Menu_Designers";
				this.barSubItemDesignersMeasure.Visibility = BarItemVisibility.Never;
				aView.AddItem(this.barSubItemDesignersMeasure);
				this.InitializeManageToolStripItems();
				this.InitializeViewToolStripItems();


				// BarManagers set
				this.tmpuc_TreeMapParameters.BarManager = this.olapTreeMap.BarManager = this.tmuc_TreeMapData.OdcLevels.BarManager
					= this.olapDragableContainerHierarchy.BarManager = this.ShowInfo.BarInfo.BarManager;
				#endregion
				// Settings are applied after all bar managers are assigned, once the controls are
				// fully wired.
				SettingsChange();

				// TrialEnd becomes true once the configured trial period end lies before the
				// current time.
				this.olapTreeMap.TrialEnd = CustomSettings.TreeMapTrialPeriodEnd < DateTime.Now;
			}
			finally
			{
				this.ResumeLayout(false);
			}
			this.Deinitialize();

		}
		#endregion Ctors
		//---------------------------------------------
		#region Private methods

		private List<string[]> MDXBuilderMeasuresGet(bool aCalculatedInclude)
		{
			// Returns one slot per position in a fixed order: size, color, then one slot per text
			// item. For example, size holding A, color empty, and text holding A and B give [A],
			// [null], [null], [B]. The second A is a duplicate, so it becomes a placeholder.
			OlapDragableContainer[] containers = { this.tmpuc_TreeMapParameters.OdcSize, this.tmpuc_TreeMapParameters.OdcColor, this.tmpuc_TreeMapParameters.OdcText };
			List<string[]> measuresMDX = new List<string[]>();
			foreach (OlapDragableContainer container in containers)
			{
				bool itemsExists = false;
				foreach (DesignerMeasureObject measure in container.Items)
				{
					itemsExists = true;
					// Null measures, calculated measures when aCalculatedInclude is false,
					// calculations and KPIs all produce a [null, null] placeholder, so later slots
					// keep their positions.
					if (measure != null && (aCalculatedInclude || !measure.IsCalculated))
					{
						if (!measure.IsCalculation && !measure.IsKPI)
						{
							// A measure ID already taken by an earlier slot is not repeated; its
							// slot is filled with a placeholder instead.
							if (!measuresMDX.Exists(item => item[0] == measure.ID))
							{
								measuresMDX.Add(new string[] { measure.ID, measure.Caption });
							}
							else
							{
								measuresMDX.Add(new string[] { null, null });
							}
						}
						else
						{
							measuresMDX.Add(new string[] { null, null });
						}
					}
					else
					{
						measuresMDX.Add(new string[] { null, null });
					}
					// The size and color containers contribute only their first item; the text
					// container contributes every item.
					if (container != this.tmpuc_TreeMapParameters.OdcText)
					{
						break;
					}
				}
				// An empty container still takes one slot, so the color slot stays second even
				// when size or color has no measure.
				if (!itemsExists)
				{
					measuresMDX.Add(new string[] { null, null });
				}
			}
			return measuresMDX;
		}

		//---------------------------
		private AdvancedBarButtonItem BarItemAdd(string aResourceId, MenuImage aIconIndex)
		{
			// Buttons come from the shared bar manager holder; the glyph is taken from the static
			// 16x16 image collection by the enum's index, and MenuImage.None leaves the button
			// without one.
			AdvancedBarButtonItem advancedBarButtonItem = this.BarManagerHolder.AdvancedBarButtonItemCreate();
			advancedBarButtonItem.ResourceID = aResourceId;
			if (aIconIndex != MenuImage.None)
			{
				advancedBarButtonItem.Glyph = images[(int)aIconIndex];
			}
			return advancedBarButtonItem;
		}

		/// <summary>
		/// Matches by item ID for row/column controls and by level ID for set controls; other
		/// control types are skipped, and null is returned when nothing matches.
		/// </summary>
		private static OlapDragableXmlControl ControlGet(OlapDragableContainer aControlContainer, string aID)
		{
			foreach (OlapDragableXmlControl itemControl in aControlContainer.ItemControls)
			{
				if (itemControl is RowsColumnsDragableControl)
				{
					if (itemControl.Item.ID == aID)
					{
						return itemControl;
					}
				}
				else if (itemControl is SetDragableControl && ((SetDragableControl)itemControl).Level.ID == aID)
				{
					return itemControl;
				}
			}
			return null;
		}

		//-----------------------------
		/// <summary>
		/// Initialization of bar items
		/// </summary>
		private void InitializeBarItems()
		{
			#region Buttons and SubItems

			// Each data command exists as a toolbar button and as a Data menu entry, and both are
			// registered under the same action constant. Refresh gets the common refresh shortcut;
			// both auto-update items are check buttons. Show MDX is offered only in the menu,
			// where it starts a new group.
			this.barSubItemData = this.BarManagerHolder.AdvancedBarSubItemCreate();
			this.barSubItemData.ResourceID = @"TreeMapPage_Menu_Data";
			this.barButtonItemUpdate = this.BarItemAdd(@"TreeMapPage_ToolBar_Refresh", MenuImage.DataRefresh);
			ReportPageBase.RefreshItemShortcutSet(this.barButtonItemUpdate);
			this.barData.InsertItem(null, this.barButtonItemUpdate).BeginGroup = true;
			this.Actions.Add(new FormsFramework.Common.Actions.Action(ACTION_DATA_UPDATE, new FormsFramework.Common.Actions.ActionItemBarItem(this.barButtonItemUpdate)));
			this.barButtonItemData = this.BarItemAdd(@"TreeMapPage_Menu_Refresh", MenuImage.DataRefresh);
			ReportPageBase.RefreshItemShortcutSet(this.barButtonItemData);
			this.barSubItemData.AddItem(this.barButtonItemData);
			this.Actions.Add(new FormsFramework.Common.Actions.Action(ACTION_DATA_UPDATE, new FormsFramework.Common.Actions.ActionItemBarItem(this.barButtonItemData)));
			this.barButtonItemAutoUpdate = this.BarItemAdd(@"TreeMapPage_ToolBar_AutoUpdate", MenuImage.DataRefreshAuto);
			this.barButtonItemAutoUpdate.ButtonStyle = BarButtonStyle.Check;
			this.barData.InsertItem(null, this.barButtonItemAutoUpdate);
			this.Actions.Add(new FormsFramework.Common.Actions.Action(ACTION_DATA_AUTO, new FormsFramework.Common.Actions.ActionItemBarItem(this.barButtonItemAutoUpdate)));
			this.barButtonItemMenuAutoUpdate = this.BarItemAdd(@"TreeMapPage_Menu_AutoUpdate", MenuImage.DataRefreshAuto);
			this.barButtonItemMenuAutoUpdate.ButtonStyle = BarButtonStyle.Check;
			this.barSubItemData.AddItem(this.barButtonItemMenuAutoUpdate);
			this.Actions.Add(new FormsFramework.Common.Actions.Action(ACTION_DATA_AUTO, new FormsFramework.Common.Actions.ActionItemBarItem(this.barButtonItemMenuAutoUpdate)));

			this.barButtonItemShowMDX =
				this.BarItemAdd(@"TreeMapPage_Menu_ShowMDX", MenuImage.DataMDX);
			this.barSubItemData.AddItem(this.barButtonItemShowMDX).BeginGroup = true;
			this.Actions.Add(new FormsFramework.Common.Actions.Action(ACTION_DATA_SHOW_MDX, new FormsFramework.Common.Actions.ActionItemBarItem(this.barButtonItemShowMDX)));
			#endregion

		}

		//---------------------
		private OlapMetadataObjectBase MDXBuilderLevelGet(OlapMetadataObjectBase aMetadataObject)
		{
			// A null object, or one whose level cannot be resolved, yields null.
			if (aMetadataObject == null)
			{
				return null;
			}
			// Only dimension objects may move on to a sibling; for any other kind, an already used
			// hierarchy ends the search with null.
			bool isDimensionCategory = aMetadataObject is OlapDimensionObjectBase;
				// Sets resolve through their hierarchy object; other objects go through
				// OlapMetadataObjectSink, and the loop below then starts from the parent of the
				// result.
				OlapMetadataObjectBase metaDataLevel = (aMetadataObject is OlapSetObjectBase) ? ((OlapSetObjectBase)aMetadataObject).HierarchyObject : ReportPageBase.OlapMetadataObjectSink(aMetadataObject);
			if (metaDataLevel == null)
			{
				return null;
			}
			metaDataLevel = metaDataLevel.ParentObject;
			// The loop continues while the candidate's hierarchy is already in the levels
			// container or the drill hierarchy container. The candidate is cast to IOlapDimension,
			// so every object reached here must implement it.
			while (ReportPageBase.ContainsHierarchyCheck(this.tmuc_TreeMapData.OdcLevels, (IOlapDimension)metaDataLevel) || ReportPageBase.ContainsHierarchyCheck(this.olapDragableContainerHierarchy, (IOlapDimension)metaDataLevel))
			{
				OlapMetadataObjectBase levelParent = isDimensionCategory ? MetadataSibling(metaDataLevel) : null;
				metaDataLevel = levelParent;
				if (metaDataLevel == null)
				{
					break;
				}
			}
			return metaDataLevel;
		}

		//---------------------------------------
		private XmlNode MDXBuilderDrillExtendedConfiguration(OlapLevelObjectBase aLevel, OlapTreeMapTree aMemberTreeMapTree, OlapLevelObjectBase aDrillLevel, XmlNode aDrillXmlBase)
		{
			// When the drill level has no node under the given member tree, the base drill XML is
			// returned unchanged.
			OlapTreeMapTree result = SearchLevelTree(aMemberTreeMapTree, aDrillLevel);

			// The drill configuration records the found member's unique name. It also records
			// whether that name is a calculated member and whether the member is estimated to have
			// children.
			return (result == null) ? aDrillXmlBase : ReportPageDrillByConfigurator.DrillByControlConfigurationCreate(aLevel, aDrillXmlBase, aDrillLevel, result.MemberItem.UniqueName, this.CalculatedMembers.Contains(result.MemberItem.UniqueName), result.MemberItem.EstimatedChildrenCount > 0);
		}
		//------------------------------
		private void MDXBuilderDrilluploadToMaxLevel(OlapTreeMapTree aRootMemberTreeMapTree)
		{
			// The state is refreshed first so that GroupCount and the level controls reflect the
			// current configuration.
			this.tmuc_TreeMapData.StateUpdate();
			int tmodLevelCountOriginal = this.tmuc_TreeMapData.OdcLevels.ItemControls.Count;
			// Only levels beyond the GroupCount shown as groups need moving; with no surplus there
			// is nothing to do.
			if (tmodLevelCountOriginal <= this.tmuc_TreeMapData.GroupCount)
			{
				return;
			}
			// The first GroupCount controls are skipped; work starts with the first surplus
			// control.
			int parametersLevelIndex = 1;
			foreach (OlapDragableXmlControl tmodDimensionControl in this.tmuc_TreeMapData.OdcLevels.ItemControls)
			{
				if (parametersLevelIndex <= this.tmuc_TreeMapData.GroupCount)
				{
					++parametersLevelIndex;
					continue;
				}
				// Remove all hierarchies controls (with equal dimensions) with lower level
				OlapDragableXmlControl tmodDimensionLevelControlNew = tmodDimensionControl;
				OlapLevelObjectBase tmodLevelNew = ControlLevelGet(tmodDimensionLevelControlNew);

				// Every control of the same hierarchy is removed, including grouped ones, and the
				// one with the highest LevelNumber is kept. For example, with GroupCount 1 and
				// controls Country, Year and Month, where Year and Month share a hierarchy, both
				// Year and Month are removed and Month is kept.
				foreach (OlapDragableXmlControl tmodDimensionControlManually in this.tmuc_TreeMapData.OdcLevels.ItemControls)
				{
					if (((IOlapHierarchy)tmodDimensionControlManually.Item).Hierarchy == ((IOlapHierarchy)tmodDimensionControl.Item).Hierarchy)
					{
						OlapLevelObjectBase tmodLevelControlManually = ControlLevelGet(tmodDimensionControlManually);
						if (tmodLevelControlManually.LevelNumber > tmodLevelNew.LevelNumber)
						{
							tmodDimensionLevelControlNew = tmodDimensionControlManually;
							tmodLevelNew = tmodLevelControlManually;
						}
						this.tmuc_TreeMapData.OdcLevels.DragableControlRemove(tmodDimensionControlManually, false);
					}
				}

				// Drill
				OlapTreeMapTree tmodTreeMapTreeFoundByLevel = SearchLevelTree(aRootMemberTreeMapTree, tmodLevelNew);

				// If the tree holds a node at the kept level, a drill-by-context control is built
				// for that member; otherwise the kept control is moved into the hierarchy
				// container as is.
				if (tmodTreeMapTreeFoundByLevel != null)
				{
					this.DrillByContextControlAdd(
						this.olapDragableContainerHierarchy
						, tmodDimensionLevelControlNew.XmlConfiguration
						, tmodLevelNew
						, tmodTreeMapTreeFoundByLevel.MemberItem.UniqueName
						, tmodTreeMapTreeFoundByLevel.MemberItem.EstimatedChildrenCount > 0
						);
				}
				else
				{
					this.olapDragableContainerHierarchy.DragableControlAdd(tmodDimensionLevelControlNew, false);
				}
				// Each pass handles one surplus hierarchy. The outer loop stops, and the recursive
				// call restarts on the reduced collection until the level count no longer exceeds
				// GroupCount.
				this.MDXBuilderDrilluploadToMaxLevel(aRootMemberTreeMapTree);
				break;
			}

		}
		//---------------------
		private void OnDrillthrough(OlapTreeMapTree aMemberTreeMapTree, string aMeasureID)
		{
			// The walk goes from the clicked node up to the root, whose MemberItem is null; a
			// calculated member anywhere on the path stops the drillthrough with a warning.
			for (OlapTreeMapTree memberTreeMapTree = aMemberTreeMapTree; memberTreeMapTree.MemberItem != null; memberTreeMapTree = memberTreeMapTree.Parent)
			{
				if (memberTreeMapTree.MemberItem.IsCalculatedMember)
				{
					AdvancedMessageBox.Show(this, ResourceUtils.StringGet(ReportPageBase_Drillthrough_CalculatedMember, this.ResourceAssembly), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
			}

			DesignerMeasureObject measure = (DesignerMeasureObject)this.Measures[aMeasureID];
			// The builder reads the current configuration XML and the key ranges to supply the
			// extra context members that do not come from the node path.
			TreeMapMDXBuilder mdxBuilder = new TreeMapMDXBuilder(this.Configuration.XmlDocument.DocumentElement.OuterXml, Measures.ConnectionInfo.ServerVersion);
			mdxBuilder.KeyRangeInfos = this.KeyRangeInfos;
			bool useMoreDimensionsInTuple;
			IList<string> drillthroughMemebersInOneDimension = mdxBuilder.DrillthroughContextGet(out useMoreDimensionsInTuple);
			foreach (string drillthroghMemeberInOneDimensioj in drillthroughMemebersInOneDimension)
			{
				// Calculated members among those extra members block the drillthrough in the same
				// way as those on the path.
				if (this.CalculatedMembersExists(drillthroghMemeberInOneDimensioj))
				{
					AdvancedMessageBox.Show(this, ResourceUtils.StringGet(ReportPageBase_Drillthrough_CalculatedMember, this.ResourceAssembly), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
			}
			List<string> drillthroughContext = new List<string>();
			List<string> drillthroughLabels = new List<string>();
			// The labels start with the measure caption, followed by the member captions in the
			// same order as the context.
			drillthroughLabels.Add(measure.Caption);
			List<MemberItem> memberItems = new List<MemberItem>();
			// Only the deepest member, the one with the highest LevelNumber, is kept per
			// hierarchy. For example, the path Month(Time, level 3), Year(Time, level 1),
			// Country(Geo) yields [Month, Country].
			while (aMemberTreeMapTree.MemberItem != null)
			{
				int memberItemIndex = memberItems.FindIndex(delegate(MemberItem pItem) { return pItem.Hierarchy == aMemberTreeMapTree.MemberItem.Hierarchy; });
				if (memberItemIndex == -1)
				{
					memberItems.Add(aMemberTreeMapTree.MemberItem);
				}
				else
				{
					if (memberItems[memberItemIndex].LevelNumber < aMemberTreeMapTree.MemberItem.LevelNumber)
					{
						memberItems[memberItemIndex] = aMemberTreeMapTree.MemberItem;
					}
				}
				aMemberTreeMapTree = aMemberTreeMapTree.Parent;
			}
			// The list was filled from leaf to root, so reading it backwards puts members nearer
			// the root first, for example Country then Month.
			for (int i = memberItems.Count - 1; i >= 0; i--)
			{
				drillthroughContext.Add(memberItems[i].UniqueName);
				drillthroughLabels.Add(memberItems[i].Caption);
			}
			// The builder's extra members follow the path members in the context.
			drillthroughContext.AddRange(drillthroughMemebersInOneDimension);

			this.DrillthroughPerform(drillthroughContext, measure.ID, drillthroughLabels, useMoreDimensionsInTuple);
		}

		//-----------------------
		private void OnAdvancedTabControlSelectedPageChanged(object aSender, EventArgs aE)
		{
			if (this.advancedTabControl.SelectedTabPage != null)
			{
				this.advancedTabControl.SelectedTabPage.PageVisible = false;
			}
		}
		//-----------------------
		private void TreeMapDataMDXShow()
		{
			// A design configuration is built from the current XML root element. It is passed with
			// the calculated member MDX info, the report version's subselect and the server
			// version.
			OlapFramework.Olap.MDX.TreeMap.Configuration.TreeMapPageConfiguration designConfiguration = new OlapFramework.Olap.MDX.TreeMap.Configuration.TreeMapPageConfiguration(this.Configuration.XmlDocument.DocumentElement);
			Dictionary<string, OlapFramework.Olap.MDX.CalculationMDX> calculatedMembersMDXInfo = this.CalculatedMembersMDXInfo;
			TreeMapMDXBuilder mdxBuilder = new TreeMapMDXBuilder(
				designConfiguration,
				calculatedMembersMDXInfo,
				this.ReportVersion.SubSelect,
				this.Measures.ConnectionInfo.ServerVersion);
			// When the builder does not allow generation, a warning is shown and the method
			// returns at once.
			if (!mdxBuilder.GenerateAllowed())
			{
				AdvancedMessageBox.Show(this, base.StringGet(@"TreeMapPage_MSG_GenerateNotAllowed"), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
		}
		#endregion Private methods
	}
}
