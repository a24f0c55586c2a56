using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using LorsaZo.Business.Interface;
using LorsaZo.Olap;
using LorsaZo.Olap.Designer;
using LorsaZo.Olap.Selector;
using LorsaZo.Windows.Forms.Scatter;
using LorsaZo.Windows.Forms.ReportDesigner.Interface;
using FormsFramework.Common.Actions;
using FormsFramework.Common.Module;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using FrameworkBase.Utils;
using OlapFormsFramework.Windows.Forms;
using OlapFramework.Data;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.Metadata.OlapInterfaces;
using OlapFramework.Olap.MDX;
using OlapFormsFramework.Windows.Forms.MDXEditor;
using OlapFramework.Olap.MDX.TreeMap;

namespace LorsaZo.Windows.Forms.ReportDesigner
{
	/// <summary>Page for editing of scatter charts (designer)</summary>
	public partial class ScatterPage : ReportPageBase, IDesignerPage, IUpdatable, IActionListener
	{
		#region ConstantsPublic

		/// <summary>Designer activites: hide pages without data</summary>
		public const string ACTION_SCATTER_EMPTY_PAGES_HIDE = "EmptyPagesHide";

		#endregion

		#region Attributes

		/// <summary>Bar with action buttons</summary>
		private readonly Bar toolbarData;
		/// <summary>Designer activity: refresh</summary>
		private AdvancedBarButtonItem viewRefresh;
		/// <summary>Designer activity: refresh</summary>
		private AdvancedBarButtonItem viewRefreshRibbon;
		/// <summary>Designer activity: automatic update</summary>
		private AdvancedBarButtonItem viewAuto;
		/// <summary>Designer activity: automatic update</summary>
		private AdvancedBarButtonItem viewAutoRibbon;
		/// <summary>Designer activities: show MDX</summary>
		private AdvancedBarButtonItem viewShowMDX;
		/// <summary>Designer activities: axes swap</summary>
		private AdvancedBarButtonItem viewAxesSwap;

		/// <summary>Designer images (normal icons are drawn, disabled greyed)</summary>
		private static readonly DevExpress.Utils.Images images = AdvancedImageCollection.ImageCollectionGet(typeof(ScatterPage), new Size(16, 16)).Images;

		/// <summary>Is change allowed</summary>
		private bool changeAllowed;
		private bool highlightViewOnly;
		/// <summary>Menu containing information entries (menu entries for OLAP designers)</summary>
		private AdvancedBarSubItem viewData;
		/// <summary>Menu for designers</summary>
		private readonly AdvancedBarSubItem menuDesigners;
		/// <summary>Menu for designers</summary>
		private AdvancedBarSubItem menuDesignersRibbon;
		/// <summary>Current page selection based on context panels (pages & plan)</summary>
		private OlapScatterSelection selection;
		/// <summary>Main dynamic tab control for all designers, right</summary>
		private AdvancedTabControl dynamicTabControl;
		/// <summary>Property page</summary>
		private AdvancedTabPage pageProperties;
		/// <summary>Data XML page</summary>
		private AdvancedTabPage pageXmlData;
		/// <summary>Page XML page</summary>
		private AdvancedTabPage pageXmlPage;
		/// <summary>MDX page</summary>
		private AdvancedTabPage pageXmlMDX;
		/// <summary>Preview page</summary>
		private AdvancedTabPage pagePreview;
		/// <summary>Data XML editor</summary>
		private XmlEditor editorDataXml;
		/// <summary>Page XML editor</summary>
		private XmlEditor editorPageXml;
		/// <summary>Configuration XML editor</summary>
		private XmlEditor editorConfigurationXml;
		/// <summary>MDX editor</summary>
		private MDXEditor editorMDX;
		/// <summary>Designer axes container</summary>
		private AdvancedGroupControl containerPages;
		/// <summary>Designer axes container</summary>
		private AdvancedGroupControl containerColor;
		/// <summary>Designer axes container</summary>
		private OlapDragableContainer containerPages2;
		/// <summary>Designer axes container</summary>
		private OlapDragableContainer containerRowsColumns;
		/// <summary>Designer axes container panel</summary>
		private AdvancedPanel containerSplitPanel2;
		/// <summary>Designer axes container panel</summary>
		private AdvancedPanel containerSplitPanel;
		/// <summary>Count of disabled action executions, temp. workaround</summary>
		private int disableEventCount;

		/// <summary>Splitter between detail controls parent and property page</summary>
		private SplitterControl splitter1;
		/// <summary>Splitter between preview and data page</summary>
		private SplitterControl splitter2;
		/// <summary>Splitter pages and detail control parent</summary>
		private SplitterControl splitterMain;

		/// <summary>Container UC for scatter parameters</summary>
		private ScatterParametersUC scatterParameters;
		/// <summary>Container UC for scatter pages</summary>
		private ScatterPagesPlayUC scatterPages;
		/// <summary>Container UC for scatter</summary>
		private ScatterUC scatter;
		/// <summary>Container UC for scatter selection</summary>
		private ScatterSelectionUC scatterSelection;

		/// <summary>Content for all tab pages</summary>
		private AdvancedTabControl tabContent;
		/// <summary>Page containing detail designers container</summary>
		private AdvancedTabPage pageDesigners;
		/// <summary>Page containing scatter</summary>
		private AdvancedTabPage pageScatter;
		/// <summary>Page containing scatter parameters</summary>
		private AdvancedTabPage pageScatterParameters;

		private static readonly object eventKey = new object();

		#endregion

		#region ConstructorsPublic

		/// <summary>Scatter chart page constructor</summary>
		/// <param name="aDesigner">Designer</param>
		/// <param name="aMeasures">Measure collection with metadata</param>
		/// <param name="aDimensions">Dimension collection with metadata</param>
		/// <param name="aSets">Set collection with metadata</param>
		/// <param name="aProperties">Properties collection with metadata</param>
		/// <param name="aCalculatedMembers">Collection of calculated members</param>
		/// <param name="aCalculatedMembersMDXInfo">Selected calculated members mdx info items</param>
		/// <param name="aReportPage">Scatter plan</param>
		/// <param name="aShowInfo">Page view info</param>
		/// <param name="aCubeID">Cube identifier</param>
		/// <param name="aView">View menu</param>
		/// <param name="aTollbarData">Data toolbar</param>
		/// <param name="aNew">New page?</param>
		/// <param name="aReport">Report object</param>
		/// <param name="aReportVersion">Report object version</param>
		/// <param name="aCanChangeStructure">Indicates if the user can change the structure, i.e. whether the report is checked out</param>
		public ScatterPage(Designer aDesigner, DesignerMeasureCollection aMeasures, DesignerDimensionCollection aDimensions, DesignerSetCollection aSets, DesignerPropertyCollection aProperties, SelectorCalculatedMemberCollection aCalculatedMembers, Dictionary<string, CalculationMDX> aCalculatedMembersMDXInfo, IReportPage aReportPage, ModuleShowInfo aShowInfo, string aCubeID,
			BarSubItem aView, Bar aTollbarData, bool aNew, IReport aReport, IReportVersion aReportVersion, bool aCanChangeStructure)
			: base(aDesigner, aMeasures, aDimensions, aSets, aProperties, aCalculatedMembers, aCalculatedMembersMDXInfo, aShowInfo, aReportPage, aReport, aReportVersion, aCanChangeStructure)
		{
			// Layout stays suspended while the many child controls are set up, and the finally
			// block resumes it even if setup throws.
			SuspendLayout();
			try {
				// initialize configuration
				base.Configuration = new ScatterPageConfiguration(aCubeID);

				// Only in MDX test mode do the XML and MDX editors get filled from the
				// configuration, settings and generated MDX.
				if (MideLia.TestMDX) {
					// MDX test initialization
					TestMDXInitialize();
					// MDX test property changed listener
					EventTestMDXPropertyChanged += (e, @as) => {
						// Properties other than these three are ignored.
						switch (@as.Property) {
							case TestMDXProperty.tmpConfigurationExecuted:
								// temporary code for testing: put generated MDX
								FrameworkBase.Log.Tracer.Write(TraceLevel.Info, "DesignerPage.TestMDXPropertyChanged.1", "get time");
								using (MemoryStream memoryStream = new MemoryStream()) {
									Configuration.XmlDocument.Save(memoryStream);
									// The stream must be rewound after saving, or the reader
									// starts at the end and reads nothing.
									memoryStream.Position = 0;
									StreamReader sr = new StreamReader(memoryStream);
									editorConfigurationXml.Text = sr.ReadToEnd();
								}
								FrameworkBase.Log.Tracer.Write(TraceLevel.Info, "DesignerPage.TestMDXPropertyChanged.2", "get time");
								// The traces on both sides of this call measure how long MDX
								// generation takes.
								String mdxInformation = MDXInformationGet();
								FrameworkBase.Log.Tracer.Write(TraceLevel.Info, "DesignerPage.TestMDXPropertyChanged.3", "get time");
								editorMDX.Text = mdxInformation;
								FrameworkBase.Log.Tracer.Write(TraceLevel.Info, "DesignerPage.TestMDXPropertyChanged.4", "get time");
								break;

							case TestMDXProperty.tmpConfigurationModified:
								// temporary code for testing: put settings
								editorDataXml.Text = XmlUtils.Format(SettingsSave());
								break;

							case TestMDXProperty.tmpConfigurationSaved:
								// temporary code for testing: put designer settings
								editorPageXml.Text = XmlUtils.Format(ReportPage.SettingsData);
								break;
						}
					};
				}
				// load settings
				InitializeComponent();

				// set bar manager
				this.scatterPages.OdcPages.BarManager = this.containerPages2.BarManager = containerRowsColumns.BarManager = this.scatterParameters.BarManager = scatter.BarManager = ShowInfo.BarInfo.BarManager;
				// set data to scatter pages
				this.scatterPages.CalculatedMembers = this.scatterParameters.CalculatedMembers = this.CalculatedMembers;
				this.scatterPages.Dimensions = aDimensions;
				this.scatterPages.Measures = aMeasures;
				this.scatterPages.Properties = aProperties;
				// In MDX test mode the chart is shown on the preview page.
				if (MideLia.TestMDX) {
					// temporary for testing
					scatter.Parent = pagePreview;
				}
				this.scatter.CanChangeStructure = CanChangeStructure;
				this.scatter.ColorHint = this.scatterParameters.ColorHint;
				this.scatter.SizeHint = this.scatterParameters.SizeHint;
				// All three controls get the same XmlDocument instance, so they read and change
				// one shared configuration.
				this.scatterPages.XmlDocument = Configuration.XmlDocument;
				this.scatterParameters.XmlDocument = Configuration.XmlDocument;
				this.scatter.XmlDocument = Configuration.XmlDocument;
				// data toolbar
				this.toolbarData = aTollbarData;
				// activities
				ActivitiesInitialize();
				// view menu
				this.menuDesigners = BarManagerHolder.AdvancedBarSubItemCreate();
				this.menuDesigners.ResourceID = "ScatterPage_Menu_Designers";
				// The designers menu is added to the view menu but starts hidden.
				this.menuDesigners.Visibility = BarItemVisibility.Never;
				aView.AddItem(this.menuDesigners);
				// designers initialize
				DesignerInitialize();
				// events initialization
				EventsInitialize();
				// settings
				SettingsChange();
				// new page
				if (aNew)
					this.scatterPages.CanPlay = false;
			}
			finally
				{
					ResumeLayout(false);
			}

			// This runs only after the whole try block has finished without an exception.
			Deinitialize();
		}

		#endregion

		#region MethodsPrivate
		/// <summary>
		/// MenuImage.None leaves the button without a glyph. Otherwise the enum value is used as the
		/// index into the image collection, so both must stay in the same order.
		/// </summary>
		private AdvancedBarButtonItem ToolbarButtonCreate(string aResourceID, MenuImage Glyph)
		{
			AdvancedBarButtonItem result = BarManagerHolder.AdvancedBarButtonItemCreate();
			result.ResourceID = aResourceID;
			if (Glyph != MenuImage.None) {
				result.Glyph = images[(int) Glyph];
			}
			return result;
		}

		/// <summary>Handle drag&drop start event</summary>
		private void DragStart()
		{
			// get dragged color control
			RowsColumnsDragableControl dragged = null;
			foreach (object dragable in this.scatterParameters.OdcColor.ItemControls) {
				dragged = dragable as RowsColumnsDragableControl;
				break;
			}
			// determine axis to remove
			if (dragged == null)
				return;
			// dragged item level
			var item2 = (OlapLevelObjectBase) dragged.Item;
			// search for existing control of the same hierarchy
			OlapLevelObjectBase level = null;
			foreach (OlapDragableControl control in this.containerPages2.ItemControls) {
				if (((IOlapHierarchy) control.Item).Hierarchy == item2.Hierarchy) {
					level = ControlLevelGet(control);
					break;
				}
			}
			// only replace, cannot exist with another hierarchy
			if (level != null) {
				if (item2.LevelNumber > level.LevelNumber) {
					this.scatterParameters.OdcColor.DragableControlRemove(dragged, false);
					dragged = new RowsColumnsDragableControl(level, Configuration.XmlDocument.DocumentElement, this.CalculatedMembers, true, false);
					// Closing, slicing and dragging are allowed only when the report structure can
					// be changed.
					dragged.CanClose = dragged.CanUseSlice = dragged.CanDrag = this.CanChangeStructure;
					dragged.IsSelectedStateSet(false);
					this.scatterParameters.OdcColor.DragableControlAdd(dragged, false);
					item2 = level;
				}

				// disallow levels which are lower then selected
				List<OlapMetadataObjectBase> denyList = new List<OlapMetadataObjectBase>();
				foreach (System.Collections.DictionaryEntry entry in Dimensions[level.Dimension].Children[level.Hierarchy].Children) {
					var lev = (OlapLevelObjectBase) entry.Value;
					if (lev.LevelNumber > level.LevelNumber)
						denyList.Add(lev);
				}
				dragged.DennyLevelsSet(denyList);
			} else	// remove item
			{
				this.scatterParameters.OdcColor.DragableControlRemove(dragged, false);
				DataUpdate();
			}
		}

		/// <summary>Disable event execution</summary>
		private void EventsDisableHandler(object aSender, EventArgs aE)
		{
			disableEventCount++;
		}

		/// <summary>Enable event execution</summary>
		private void EventsEnableHandler(object aSender, EventArgs aE)
		{
			disableEventCount--;
		}

		/// <summary>
		/// Colour container captions go through the page's handlers; while no sequencing change
		/// runs, adding or removing a details level keeps the colour level in step (DragStart).
		/// </summary>
		private void EventsInitialize()
		{
			scatterParameters.OdcColor.EventCaptionsRequired += CaptionsRequiredRaise;
			containerPages2.EventObjectAdded += delegate { if (disableEventCount == 0) DragStart(); };
			containerPages2.EventObjectRemoved += delegate { if (disableEventCount == 0) DragStart(); };
		}

		/// <summary>The downloaded result can be parsed again when no colour level is set or its hierarchy was queried.</summary>
		private bool ScatterDataReusable()
		{
			string colorHierarchy = GetHierarchyColorLevel();
			return colorHierarchy == null || colorHierarchy == Configuration.XmlDocument.DocumentElement[PageConfigurationBase.XML_REPORTPARAMETERS]
				.AttributeStringGet(ScatterPageConfiguration.XML_ATTRIBUTE_COLOR_HIERARCHY);
		}

		/// <summary>Empties the chart before the result is applied again.</summary>
		private void ScatterClear()
		{
			scatter.DataInit(null, scatterParameters.Gradient, scatterParameters.MinValue, scatterParameters.MaxValue);
		}

		private static bool ContainsHierarchy(OlapDragableContainer aContainer, IOlapHierarchy aHierarchy)
		{
			foreach (OlapDragableControl item in aContainer.ItemControls) {
				if (((IOlapHierarchy) item.Item).Hierarchy == aHierarchy.Hierarchy)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Rows/columns controls match on the item ID and set controls match on their level ID. The
		/// result is null when nothing matches. Every item must be an OlapDragableXmlControl, or
		/// the foreach cast throws.
		/// </summary>
		private static OlapDragableXmlControl DragableXmlControlGet(OlapDragableContainer aContainer, string aIdentifier)
		{
			foreach (OlapDragableXmlControl item in aContainer.ItemControls) {
				if (item is RowsColumnsDragableControl) {
					if (item.Item.ID == aIdentifier)
						return item;
				}
				else if ((item is SetDragableControl) && (((SetDragableControl) item).Level.ID) == aIdentifier)
					return item;
			}
			return null;
		}

		/// <summary>
		/// A click on the chart area takes the total selection as the current selection.
		/// </summary>
		private void scatter_AreaBClick(object aSender, EventArgs aE)
		{
			// select area
			selection = scatterSelection.Data.TotalSelection;
		}

		/// <summary>
		/// The constructor calls this after toolbarData is assigned, since the toolbar buttons are
		/// inserted into that bar. Each command gets a toolbar button and a menu button registered
		/// under the same action name, so both run the same action.
		/// </summary>
		private void ActivitiesInitialize()
		{
			// view data menu
			viewData = BarManagerHolder.AdvancedBarSubItemCreate();
			viewData.ResourceID = "ScatterPage_Menu_Data";
		// refresh
			viewRefresh = ToolbarButtonCreate("ScatterPage_ToolBar_Refresh", MenuImage.DataRefresh);
			RefreshItemShortcutSet(viewRefresh);
			// Refresh starts a new button group on the data toolbar.
			toolbarData.InsertItem(null, viewRefresh).BeginGroup = true;
			Actions.Add(new FormsFramework.Common.Actions.Action(ACTION_DATA_UPDATE, new ActionItemBarItem(viewRefresh)));
			viewRefreshRibbon = ToolbarButtonCreate("ScatterPage_Menu_Refresh", MenuImage.DataRefresh);
			RefreshItemShortcutSet(viewRefreshRibbon);
			viewData.AddItem(viewRefreshRibbon);
			Actions.Add(new FormsFramework.Common.Actions.Action(ACTION_DATA_UPDATE, new ActionItemBarItem(viewRefreshRibbon)));
			// automatic update
			viewAuto = ToolbarButtonCreate("ScatterPage_ToolBar_AutoUpdate", MenuImage.DataRefreshAuto);
			// With the check style, the button toggles automatic update on and off.
			viewAuto.ButtonStyle = BarButtonStyle.Check;
			toolbarData.InsertItem(null, viewAuto);
			Actions.Add(new FormsFramework.Common.Actions.Action(ACTION_DATA_AUTO, new ActionItemBarItem(viewAuto)));
			viewAutoRibbon = ToolbarButtonCreate("ScatterPage_Menu_AutoUpdate", MenuImage.DataRefreshAuto);
			viewAutoRibbon.ButtonStyle = BarButtonStyle.Check;
			viewData.AddItem(viewAutoRibbon);
			Actions.Add(new FormsFramework.Common.Actions.Action(ACTION_DATA_AUTO, new ActionItemBarItem(viewAutoRibbon)));
			// show MDX
			viewShowMDX = ToolbarButtonCreate("ScatterPage_Menu_ShowMDX", MenuImage.DataMDX);
			viewData.AddItem(viewShowMDX).BeginGroup = true;
			Actions.Add(new FormsFramework.Common.Actions.Action(ACTION_DATA_SHOW_MDX, new ActionItemBarItem(viewShowMDX)));
			// axes swap
			viewAxesSwap = ToolbarButtonCreate("ScatterPage_Toolbar_AxesSwap", MenuImage.TableSwap);
			toolbarData.AddItem(viewAxesSwap).BeginGroup = true;
			Actions.Add(new FormsFramework.Common.Actions.Action("AxesSwap", new ActionItemBarItem(viewAxesSwap)));
		}

		/// <summary>
		/// Returns the ID and caption of each page level, in container order.
		/// </summary>
		private System.Collections.Generic.List<Pair<string, string>> RowsLevelsGet()
		{
			System.Collections.Generic.List<Pair<string, string>> result = new System.Collections.Generic.List<Pair<string, string>>();
			foreach (OlapDragableControl item in containerPages2.ItemControls) {
				OlapLevelObjectBase level = ControlLevelGet(item);
				result.Add(new Pair<string, string>(level.ID, level.Caption));
			}
			return result;
		}

		/// <summary>
		/// A null item gives null. A set starts from its hierarchy object. Any other item is first
		/// resolved and then replaced by its parent.
		/// </summary>
		private OlapMetadataObjectBase ControlLevelSink(OlapMetadataObjectBase item)
		{
			if (item == null)
				return null;
			OlapMetadataObjectBase level = null;
			bool inDimension = item is OlapDimensionObjectBase;
			if (item is OlapSetObjectBase) // object is set
			{
				level = ((OlapSetObjectBase) item).HierarchyObject;
			}
			else
			{
				level = OlapMetadataObjectSink(item);
				if (level == null)
					return null;
				level = level.ParentObject;
			}

			// The loop stops at null or at the first hierarchy used by none of the three
			// containers. Only dimension items move on to another candidate; any other item gives
			// null as soon as its hierarchy is taken.
			while ((level != null) && ((ContainsHierarchyCheck(scatterPages.OdcPages, (IOlapDimension) level)) || (ContainsHierarchyCheck(containerRowsColumns, (IOlapDimension) level) || (ContainsHierarchyCheck(containerPages2, (IOlapDimension) level))))) {
				level = (inDimension ? FirstLevelGet(level) : null);

			}

			return level;
		}

		/// <summary>
		/// For a set, this returns its first level only when that level belongs to the hierarchy
		/// found by ControlLevelSink, and otherwise null. A level already in the found hierarchy is
		/// returned as it is.
		/// </summary>
		private OlapMetadataObjectBase ControlLevelSink2(OlapMetadataObjectBase aItem)
		{
			// items level
			OlapMetadataObjectBase level = ControlLevelSink(aItem);

			if (aItem is OlapSetObjectBase) // object is Set
			{
				if (level != null) // ok
				{
					// cast to ISet metadata
					var aSet = aItem as OlapSetObjectBase;
					var levels = aSet.Levels;

					if (levels.Count > 0 && levels[0].Hierarchy == level.ID) {
						return (levels[0]);
					}
				}
				return null;
			}
			else
			{
				var i = aItem as IOlapLevel;

				if (i != null)
				{
					if ((level != null) && (level.ID == i.Hierarchy))
						return aItem;
				}

				return OlapMetadataObjectSink(level);
			}
		}

		/// <summary>
		/// The first path member in the level's hierarchy decides the drill-by configuration: its
		/// level, whether it is calculated, and whether it has children. Without such a member, the
		/// context is taken from the first rows/columns control of the same hierarchy. If there is
		/// none, the new control keeps its default configuration.
		/// </summary>
		private RowsColumnsDragableControl LevelControlCreate(OlapLevelObjectBase aLevel, MemberItem[] aPath)
		{
			MemberItem memberItem = null;
			foreach (var path in aPath) {
				if (path.Hierarchy == aLevel.Hierarchy)
				{
					memberItem = path;
					break;
				}
			}
			var levelControl = RowsColumnsDragableControlCreate(aLevel);

			if (memberItem != null) {
				var hir = (OlapHierarchyObjectBase) aLevel.ParentObject;
				// The member's level name must be a key in the hierarchy's children, and the cast
				// requires a level object.
				var childLevel = (OlapLevelObjectBase) hir.Children[memberItem.LevelName];
				levelControl.XmlConfiguration = ReportPageDrillByConfigurator.DrillByControlConfigurationCreate(aLevel, levelControl.XmlConfiguration, childLevel, memberItem.UniqueName, this.CalculatedMembers.Contains(memberItem.UniqueName), memberItem.EstimatedChildrenCount > 0);
			}
			else {
				foreach (OlapDragableXmlControl item in this.containerRowsColumns.ItemControls) {
					if (((IOlapHierarchy) item.Item).Hierarchy == aLevel.Hierarchy) {
						levelControl.XmlConfiguration = ReportPageDrillByConfigurator.ContextPrepare(aLevel, item.XmlConfiguration, ConfigInformationGet(), FirstMeasure, this.CalculatedMembersMDXInfo, false);
						break;
					}
				}
			}

			return levelControl;
		}

		/// <summary>
		/// Drill-through is refused with a message when any path member, or any member of the query
		/// context, is a calculated member. Labels start with the measure caption and then the path
		/// captions. The MDX list holds the path unique names followed by the context. A path of 2
		/// members with 3 context items gives 5 MDX entries and 3 labels.
		/// </summary>
		private void DrillThrough(MemberItem[] aPath, string aMeasure)
		{
			foreach (var path in aPath)
			{
				if (path.IsCalculatedMember)
				{
					AdvancedMessageBox.Show(this, ResourceUtils.StringGet(ReportPageBase_Drillthrough_CalculatedMember, this.ResourceAssembly), null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
			}
			var measure = (DesignerMeasureObject) Measures[aMeasure];

			TreeMapMDXBuilder builder = new TreeMapMDXBuilder(Configuration.XmlDocument.DocumentElement.OuterXml, Measures.ConnectionInfo.ServerVersion);
			builder.KeyRangeInfos = this.KeyRangeInfos;
			bool hasOtherOption;
			var ret = builder.DrillthroughContextGet(out hasOtherOption);
			foreach (string item in ret)
			{
				if (CalculatedMembersExists(item))
				{
					AdvancedMessageBox.Show(this, ResourceUtils.StringGet(ReportPageBase_Drillthrough_CalculatedMember, this.ResourceAssembly), null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
			}

			List<string> mdx = new List<string>();
			List<string> labels = new List<string>();
			labels.Add(measure.Caption);
			foreach (MemberItem item in aPath)
			{
				mdx.Add(item.UniqueName);
				labels.Add(item.Caption);
			}
			mdx.AddRange(ret);
			this.DrillthroughPerform(mdx, measure.ID, labels, hasOtherOption);
		}
		#endregion
	}
}
