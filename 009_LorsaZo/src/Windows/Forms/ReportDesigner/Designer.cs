/*
 * Hosts a multi-page OLAP report designer: a dimensions-and-measures panel docked on the left, a
 * splitter, and a tab control in which each tab built by _NewPage holds one page control (table,
 * tree map or scatter) as Controls[0] and its IReportPage as Tag. Callers run DataInit (report,
 * version, cube and role restrictions) before ControlsInit, because ControlsInit builds the bars,
 * menus and one tab per page from the array DataInit fills; Initialize and DataLoad then attach
 * the UI and load the selected page. Toolbar, menu and popup commands are registered in one
 * ActionCollection under string keys and handled by IActionListener.ActionPerform, which adds,
 * copies, renames, deletes, saves, prints and exports pages. Page edits flow back through page
 * events into _ActionsCheckUpdate and the EventReportChanged event, and CanClose and the Save
 * action write changed page settings into the report pages before persisting them.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;

using DevExpress.XtraBars;
using DevExpress.XtraTab;

using FormsFramework;
using FormsFramework.Windows.Forms;
using FormsFramework.Common.Module;
using FormsFramework.Common.Actions;
using OlapFramework;
using OlapFramework.Exceptions;
using OlapFramework.Olap;
using OlapFramework.Olap.LocalCubes.InitStructs;
using OlapFramework.Olap.Security;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.MDX;
using OlapFramework.Data;
using OlapFormsFramework;
using OlapFormsFramework.Common.EventArguments;
using OlapFormsFramework.Modules.Wizards.LCGeneration;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFormsFramework.Windows.Forms.Grid.Printing;

using ICSharpCode.SharpZipLib.Zip;

using FrameworkBase.Exceptions;
using FrameworkBase.Log;
using FrameworkBase.Utils;
using LorsaZo.AppSettings;
using LorsaZo.Log;
using LorsaZo.Exceptions;
using LorsaZo.EventArguments;
using LorsaZo.Business.Interface;
using LorsaZo.Business.Settings;
using LorsaZo.Olap.Designer;
using LorsaZo.Windows.Forms.Printing;
using LorsaZo.Windows.Forms.ReportDesigner.Interface;
using LorsaZo.Windows.Forms.ReportDesigner.EventArguments;

using Action = FormsFramework.Common.Actions.Action;

namespace LorsaZo.Windows.Forms.ReportDesigner
{
    public partial class Designer : ModuleBase, IActionListener
    {
        #region Fields
        /// <summary>
        /// Stored view preferences for status bar and panel visibility. The StatusBar,
        /// DimensionsMeasures, Maximize and Minimize actions write into it and then call
        /// _SettingsStore; ActionsSelectItemsSet reads it back when the controls are built.
        /// </summary>
        private readonly BATPrivateRegSettings _Settings = BATPrivateRegSettings.Instance; 
        /// <summary>
        /// Shared 16-pixel glyphs, loaded once by the static constructor and indexed by casting an
        /// Images value to Int32. Every Designer instance reads the same list.
        /// </summary>
        private static readonly DevExpress.Utils.Images _Images;

        private DimensionsMeasures _DimensionsMeasures;
        private DevExpress.XtraEditors.SplitterControl _SplitterControl;
        private AdvancedTabControl _TabControl;

        private ASAccessInfo _AccessInfo;
        /// <summary>
        /// Created in ControlsInit, so the Actions property returns null before that call and every
        /// Actions.Enable, Visible or Selected call depends on ControlsInit having run.
        /// </summary>
        private ActionCollection _Actions;
        private Bar _Bar;
        private BarStaticItem _ColumnsCount;
        private AdvancedBarSubItem _PageMenu;
        /// <summary>
        /// Count of the fixed command links at the head of _PageMenu, recorded once in
        /// ControlsInit. Links at this index and beyond are the per-page check items added by
        /// _NewPage; PageUnload and the Rename action only scan that tail, and the link at this
        /// index gets BeginGroup so a separator sits between commands and pages.
        /// </summary>
        private int _PageMenuFixedItemsCount;
        private BarStaticItem _RowsCount;
        private AdvancedBarSubItem _ViewMenu;

        /// <summary>
        /// _CalculationsRestrictions and the three lists beside it are filled by _RestrictionsSetup
        /// from role settings. A list holds the union of restricted names across roles; null means
        /// some role was unrestricted in that category or no role data was given. They go to the
        /// panel in DataInit and into the cube wizard in CubeInit.
        /// </summary>
        private List<string> _CalculationsRestrictions;
        /// <summary>
        /// Fixed at construction. When false, the dimensions panel and splitter stay hidden even if
        /// the DimensionsMeasures, Minimize or Ctrl+D commands ask to show them, because each of
        /// those paths ANDs or assigns this flag.
        /// </summary>
        private readonly Boolean _CanChangeStructure;
        private ICubeInfo _CubeInfo;
        private List<string> _DimensionsRestrictions;

        /// <summary>
        /// Tab being dragged, set on mouse down and cleared by drop, leave or mouse up. Null means
        /// no drag is active, and every drag handler returns early in that case.
        /// </summary>
        private XtraTabPage _DraggedTabPage;
        /// <summary>
        /// Mouse-down point in tab-control coordinates; _TabControl_MouseMove compares it with the
        /// system drag size before starting a drag.
        /// </summary>
        private Point _DragStartPosition;
        /// <summary>
        /// Position of the dragged tab counted from the first custom page, that is its tab index
        /// minus NonCustomPagesCount. DragLeave uses it to put the tab back, DragDrop compares it
        /// with the final position to decide whether to renumber.
        /// </summary>
        private Int32 _DraggedPageOrder;
        /// <summary>
        /// Set once in the constructor; in one-page mode the tab headers and the page menu are
        /// hidden and PagesBarInitialize omits the save, page and print buttons.
        /// </summary>
        private readonly Boolean _IsOnePageMode;
        /// <summary>
        /// Drill-by tree of dimension caption to hierarchy captions to levels, built on first
        /// request by DimensionsNodesClick and handed to every later request; nothing in this class
        /// clears it.
        /// </summary>
        private List<Pair<String, List<Pair<String, Object>>>> _DrillByData;
        /// <summary>
        /// The three static objects below are keys into the component's Events list, so the public
        /// events store their handlers there through custom add/remove accessors.
        /// </summary>
        private static readonly Object _EventClosing = new Object();
        private static readonly Object _EventReload = new Object();
        private static readonly Object _EventReportChanged = new Object();
        /// <summary>
        /// True until the first Initialize; only that first call sets InitializeData on every page.
        /// </summary>
        private Boolean _IsFirstInitialize = true;
        /// <summary>
        /// Set at the end of Initialize and cleared at the start of Deinitialize. While false, tab
        /// changes do not load page data and the Alt+Enter and Ctrl+D shortcuts are swallowed
        /// without effect.
        /// </summary>
        private Boolean _IsInitialized;
        /// <summary>
        /// Drill-through action collections keyed by the raw coordinate string; OnActionsRequired
        /// fills it only for single coordinates on AS2005 servers.
        /// </summary>
        private readonly Dictionary<String, OlapActionCollectionBase> _ActionCache = new Dictionary<String, OlapActionCollectionBase>();
        private List<string> _KPIsRestrictions;
        private List<String> _MeasuresRestrictions;
        private PopupMenu _PopupMenu;
        private LorsaZo.Business.Interface.IReport _Report;
        private IReportPages _ReportPages;
        /// <summary>
        /// DataInit's sorted copy of the report pages; ControlsInit creates one tab per element in
        /// this order.
        /// </summary>
        private Array _ReportPagesInTabOrder;
        private LorsaZo.Business.Interface.IReportVersion _ReportVersion;
        /// <summary>
        /// _IsPageChanging and _IsPageLoading guard against re-entrant tab switches:
        /// SelectedPageChanging cancels any new switch while either is set, and the right-click
        /// popup is suppressed during them.
        /// </summary>
        private Boolean _IsPageChanging;
        private Boolean _IsPageLoading;

        /// <summary>Indexes into _Images (Designer.png, 16 px); None leaves an item without a glyph.</summary>
        private enum Images
        {
            /// <summary>
            /// The declaration order fixes each value's image index: Undo is 0, Redo 1, and so on
            /// up to CustomUnknownPage at 22, so inserting a member shifts every later glyph.
            /// </summary>
            None = -1, Undo, Redo, Save, Reload, InitParams, Add, Copy, TransformToTable, Rename, Delete, Print, MaximizeView, MinimizeView,
            SaveToNRP, SaveToCUB, AdminTablePage, CustomTablePage, AdminTreeMapPage, CustomTreeMapPage, AdminEntryAllPage, CustomEntryAllPage,
            AdminUnknownPage, CustomUnknownPage
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Runs once per type before first use and loads the 16x16 image collection attached to the
        /// Designer type into _Images.
        /// </summary>
        static Designer()
        {
            _Images = AdvancedImageCollection.ImageCollectionGet(typeof(Designer), new Size(16, 16)).Images;
        }

        /// <summary>
        /// Multi-page designer with structure changes allowed.
        /// </summary>
        public Designer(ModuleShowInfo aShowInfo)
            : this(aShowInfo, false, true)
        {
        }

        /// <summary>
        /// DesignerInitialize must run first because it creates the tab control, panel, splitter
        /// and status items that the following lines configure.
        /// </summary>
        public Designer(ModuleShowInfo aShowInfo, Boolean aIsOnePageMode, Boolean aCanChangeStructure)
            : base(aShowInfo)
        {
            this.DesignerInitialize();
            // The row and column counters start hidden; _StatusBarUpdate shows them when a table
            // page reports that its counts are visible.
            this._RowsCount.Visibility = BarItemVisibility.Never;
            this._ColumnsCount.Visibility = BarItemVisibility.Never;
            // The assignment inside the condition stores the readonly one-page flag and chooses
            // the header mode in one step: true hides the tab header, false shows it.
            this._TabControl.ShowTabHeader = (_IsOnePageMode = aIsOnePageMode) ? TabHeaderShow.False : TabHeaderShow.True;
            // Chained assignments run right to left: the structure flag is stored first, then
            // panel and splitter visibility copy it.
            this._SplitterControl.Visible = this._DimensionsMeasures.Visible = _CanChangeStructure = aCanChangeStructure;
        }
        #endregion

        #region Method
        /// <summary>
        /// Builds the child controls by hand in Windows Forms designer style inside
        /// BeginInit/EndInit and Suspend/ResumeLayout so layout runs once at the end. The
        /// fill-docked tab control is added first, taking index 0, so it docks into the space left
        /// after the left-docked panel and the splitter. Only the tab-changing and tab-changed
        /// handlers are attached here; drag and mouse handlers are attached in Initialize.
        /// </summary>
        private void DesignerInitialize()
        {
            this._RowsCount = new DevExpress.XtraBars.BarStaticItem();
            this._ColumnsCount = new DevExpress.XtraBars.BarStaticItem();
            this._DimensionsMeasures = new DimensionsMeasures();
            this._SplitterControl = new DevExpress.XtraEditors.SplitterControl();
            this._TabControl = new FormsFramework.Windows.Forms.AdvancedTabControl();

            ((System.ComponentModel.ISupportInitialize)(this._DimensionsMeasures)).BeginInit();
            this._DimensionsMeasures.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._TabControl)).BeginInit();
            this.SuspendLayout();
            // 
            // DimensionsMeasures
            // 
            this._DimensionsMeasures.Dock = System.Windows.Forms.DockStyle.Left;
            this._DimensionsMeasures.Location = new System.Drawing.Point(0, 0);
            this._DimensionsMeasures.Name = "_dmDimensionsMeasures";
            this._DimensionsMeasures.Size = new System.Drawing.Size(170, 600);
            this._DimensionsMeasures.TabIndex = 4;
            // 
            // SplitterControl
            // 
            this._SplitterControl.Location = new System.Drawing.Point(170, 0);
            // The splitter keeps at least 300 pixels for the tab area and 120 for the panel while
            // dragging.
            this._SplitterControl.MinExtra = 300;
            this._SplitterControl.MinSize = 120;
            this._SplitterControl.Name = "_scSplitter";
            this._SplitterControl.Size = new System.Drawing.Size(4, 600);
            this._SplitterControl.TabIndex = 6;
            this._SplitterControl.TabStop = false;
            // 
            // _TabControl
            // 
            this._TabControl.AllowDrop = true;
            this._TabControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._TabControl.BorderStylePage = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TabControl.HeaderButtons = DevExpress.XtraTab.TabButtons.Prev | DevExpress.XtraTab.TabButtons.Next | DevExpress.XtraTab.TabButtons.Default;
            this._TabControl.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Bottom;
            this._TabControl.Location = new System.Drawing.Point(174, 0);
            this._TabControl.Name = "_tabControl";
            this._TabControl.ShowTabHeader = FormsFramework.TabHeaderShow.Default;
            this._TabControl.Size = new System.Drawing.Size(626, 600);
            this._TabControl.TabIndex = 7;
            this._TabControl.Text = "advancedTabControl1";
            this._TabControl.SelectedPageChanging += new DevExpress.XtraTab.TabPageChangingEventHandler(_TabControl_SelectedPageChanging);
            this._TabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(_TabControl_SelectedPageChanged);
            // 
            // Designer
            // 
            this.Controls.Add(this._TabControl);
            this.Controls.Add(this._SplitterControl);
            this.Controls.Add(this._DimensionsMeasures);
            this.Name = "Designer";
            this.Size = new System.Drawing.Size(800, 600);

            ((System.ComponentModel.ISupportInitialize)(this._DimensionsMeasures)).EndInit();
            this._DimensionsMeasures.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._TabControl)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Reads CanRedo and CanUndo from the selected page, raises EventReportChanged with them
        /// and enables the Undo and Redo actions to match. The assignments inside the argument list
        /// store both flags in the locals, so the event and the buttons always agree; with no
        /// selected tab both stay false. aIsChanged is true when called from page property events
        /// and false from a tab switch.
        /// </summary>
        private void _ActionsCheckUpdate(Boolean aIsChanged)
        {
            Boolean lCanRedo = false,
                    lCanUndo = false;

            XtraTabPage lTabPage = this._TabControl.SelectedTabPage;
            if (lTabPage != null)
            {
                IDesignerPage lDesignerPage = (IDesignerPage)lTabPage.Controls[0];
                this._ReportChangedRaise(aIsChanged, lCanRedo = lDesignerPage.CanRedo, lCanUndo = lDesignerPage.CanUndo);
            }
            else
                this._ReportChangedRaise(aIsChanged, false, false);

            this.Actions.Enable("Undo", lCanUndo);
            this.Actions.Enable("Redo", lCanRedo);
        }

        /// <summary>
        /// Same as _ActionsCheckUpdate but always reports the report as changed and leaves the Undo
        /// and Redo actions untouched; every structural command (add, copy, rename, delete,
        /// reorder, calculation edits) ends with it.
        /// </summary>
        private void _ReportChangedCheck()
        {
            XtraTabPage lTabPage = this._TabControl.SelectedTabPage;
            if (lTabPage != null)
            {
                IDesignerPage lDesignerPage = (IDesignerPage)lTabPage.Controls[0];
                this._ReportChangedRaise(true, lDesignerPage.CanRedo, lDesignerPage.CanUndo);
            }
            else
                this._ReportChangedRaise(true, false, false);
        }

        /// <summary>
        /// Looks up the handler stored under _EventReportChanged; with no subscriber nothing
        /// happens.
        /// </summary>
        private void _ReportChangedRaise(Boolean aIsChanged, Boolean aCanRedo, Boolean aCanUndo)
        {
            EventHandler<EventArgsPageChanged> lHandler = (EventHandler<EventArgsPageChanged>)this.Events[_EventReportChanged];
            if (lHandler != null)
                lHandler(this, new EventArgsPageChanged(aIsChanged, aCanRedo, aCanUndo));
        }

        /// <summary>
        /// Raised after a deleted report or version is confirmed, asking the host to close the
        /// designer.
        /// </summary>
        private void _ClosingRaise()
        {
            EventHandler lHandler = (EventHandler)this.Events[_EventClosing];
            if (lHandler != null)
                lHandler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised only from the Reload action after the user confirms.
        /// </summary>
        private void _ReloadRaise()
        {
            EventHandler lHandler = (EventHandler)this.Events[_EventReload];
            if (lHandler != null)
                lHandler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Hides or disables commands the current MideLia permissions forbid; called once from
        /// ControlsInit after the actions exist. Without structure-change rights the panel action
        /// is first deselected and performed, so the panel and splitter close and the stored
        /// preference becomes false, and only then is the action hidden. Without calculation rights
        /// the panel's calculation, calculated member and calculated set editing is switched off.
        /// </summary>
        private void ApplyAllowedActions()
        {
            if ((MideLia.AllowedActions & DesignerAction.daStructureChange) != DesignerAction.daStructureChange)
            {
                this.Actions.Visible("InitParams", false);
                this.Actions.Visible("Maximize", false);
                this.Actions.Visible("Minimize", false);
                this.Actions.Selected("DimensionsMeasures", false);
                ((IActionListener)this).ActionPerform("DimensionsMeasures", null);
                this.Actions.Visible("DimensionsMeasures", false);
            }
            if (!MideLia.NRPAllowed)
            {
                this.Actions.Visible("SaveToNRP", false);
                this.Actions.Visible("SaveAllToNRP", false);
            }
            // SaveAllToCUB is registered only for module types other than mtLocalViewer, so the
            // type check here also covers the case where no such action exists.
            if (!MideLia.CubAllowed || MideLia.ModuleType == ModuleType.mtLocalViewer)
                this.Actions.Visible("SaveAllToCUB", false);
            if (!MideLia.PrintAllowed)
                this.Actions.Visible("Print", false);
            if (!MideLia.PagesAllowed)
            {
                this.Actions.Visible("Add", false);
                this.Actions.Visible("Copy", false);
                this.Actions.Visible("Delete", false);
                this.Actions.Visible("Rename", false);
                this.Actions.Visible("TransformToTable", false);
            }
            if (!MideLia.CalculationsAllowed)
            {
                this._DimensionsMeasures.CanCalculations = false;
                this._DimensionsMeasures.CanCalculatedMembers = false;
                this._DimensionsMeasures.CanCalculatedSets = false;
            }
        }

        /// <summary>
        /// Adds a toolbar button with no group separator.
        /// </summary>
        private AdvancedBarButtonItem _BarItemAdd(String aCaption, object aKey, Images aImage, Bar aBar)
        {
            return this._BarItemAdd(aCaption, aKey, aImage, aBar, false);
        }

        /// <summary>
        /// Creates a glyphed button, places it on aBar with or without a separator and registers it
        /// in Actions under aKey. ControlsInit registers the matching menu items under the same
        /// keys, such as Undo, Add or Print.
        /// </summary>
        private AdvancedBarButtonItem _BarItemAdd(String aCaption, object aKey, Images aImage, Bar aBar, Boolean aBeginGroup)
        {
            AdvancedBarButtonItem lResultBarItem = this._BarItemCreate(aCaption, aImage);
            aBar.AddItem(lResultBarItem).BeginGroup = aBeginGroup;
            this.Actions.Add(new Action(aKey, new ActionItemBarItem(lResultBarItem)));
            return lResultBarItem;
        }

        /// <summary>
        /// Shared by the toolbar helpers: creates the item through the BarManagerHolder and sets
        /// ResourceID, which holds the resource key for the caption. Images.None is -1, so the
        /// check prevents an out-of-range image index.
        /// </summary>
        private AdvancedBarButtonItem _BarItemCreate(String aCaption, Images aImage)
        {
            AdvancedBarButtonItem lResultBarItem = this.BarManagerHolder.AdvancedBarButtonItemCreate();
            lResultBarItem.ResourceID = aCaption;
            if (aImage != Images.None)
                lResultBarItem.Glyph = _Images[(Int32)aImage];
            return lResultBarItem;
        }

        /// <summary>
        /// Handles the two designer shortcuts. Alt+Enter performs Maximize when the panel is shown
        /// or the selected page still has something to hide (its HideAll action is enabled),
        /// otherwise Minimize. Ctrl+D flips the DimensionsMeasures selection and applies it. Both
        /// shortcuts are cancelled even when the designer is not initialized.
        /// </summary>
        private void BarManager_ShortcutItemClick(Object aSender, ShortcutItemClickEventArgs aEventArgs)
        {
            if (aEventArgs.Shortcut.Key == (Keys.Enter | Keys.Alt))
            {
                if (this._IsInitialized)
                {
                    // Example: panel hidden and the page's HideAll enabled gives true, so Maximize
                    // runs; panel hidden and HideAll disabled gives false, so Minimize restores
                    // everything.
                    Boolean lHide = this.Actions["DimensionsMeasures"].Selected;
                    XtraTabPage lTabPage = this._TabControl.SelectedTabPage;
                    if (lTabPage != null)
                        lHide |= ((IDesignerPage)lTabPage.Controls[0]).Actions["HideAll"].Enabled;
                    ((IActionListener)this).ActionPerform(lHide ? "Maximize" : "Minimize", null);
                }
                aEventArgs.Cancel = true;
            }
            if (aEventArgs.Shortcut.Key == (Keys.D | Keys.Control))
            {
                if (this._IsInitialized)
                {
                    this.Actions.Selected("DimensionsMeasures", !this.Actions["DimensionsMeasures"].Selected);
                    ((IActionListener)this).ActionPerform("DimensionsMeasures", null);
                }
                aEventArgs.Cancel = true;
            }
        }

        /// <summary>
        /// Tests whether a coordinate string mentions a calculated member or calculation by plain
        /// substring search on each ID. The first loop checks every calculated member; the measure
        /// loop stops at the first measure that is not a DesignerCalculationObject, so only a
        /// leading run of calculations is checked. Example: coordinate
        /// "[Measures].[Margin],[Date].[2020]" with a calculation ID "[Measures].[Margin]" returns
        /// true.
        /// </summary>
        private Boolean CalculationIsUsedInReport(String aCualculationName)
        {
            foreach (OlapMemberObjectBase lCalculatedMember in this._DimensionsMeasures.CalculatedMembers.Values)
                if (aCualculationName.Contains(lCalculatedMember.ID))
                    return true;
            foreach (OlapMeasureObjectBase lMeasureObject in this._DimensionsMeasures.Measures.Values)
                if (lMeasureObject is DesignerCalculationObject)
                {
                    if (aCualculationName.Contains(lMeasureObject.ID))
                        return true;
                }
                else
                    break;

            return false;
        }

        /// <summary>
        /// Detaches the selected tab; the SelectedPageChanged handler then finds the old page
        /// without a tab control and disposes it.
        /// </summary>
        private void SelectedPageUnload()
        {
            this.PageUnload(this._TabControl.SelectedTabPage);
        }

        /// <summary>
        /// Yes detaches the tab from the designer; No leaves it open. Called from the Save loop for
        /// pages that were deleted by someone else.
        /// </summary>
        private void _ReportPageDeletedMessageShow(XtraTabPage aTabPage, String aPageName)
        {
            if (AdvancedMessageBox.Show(this, ResourceUtils.StringFormat(this.ResourceAssembly, "Designer_MSG_PageDeleted", aPageName),
                null, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                this.PageUnload(aTabPage);
        }

        /// <summary>
        /// The message uses the designer's Text as the report name; Yes raises EventClosing.
        /// </summary>
        private void _ReportVersionDeletedMessageShow()
        {
            if (AdvancedMessageBox.Show(this, ResourceUtils.StringFormat(this.ResourceAssembly, "Designer_MSG_VersionDeleted", this.Text),
                null, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                this._ClosingRaise();
        }

        /// <summary>
        /// aDetails carries the exception message for the box's details area. aClose is true from
        /// the Save action, which then asks the host to close; CanClose passes false because it
        /// returns true itself.
        /// </summary>
        private void _ReportDeletedMessageShow(String aDetails, Boolean aClose)
        {
            AdvancedMessageBox.Show(this, ResourceUtils.StringFormat(this.ResourceAssembly, "Designer_MSG_ReportDeleted", this.Text),
                null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, aDetails);
            if (aClose)
                this._ClosingRaise();
        }

        /// <summary>
        /// Answers a page's request for the levels of a hierarchy by scanning every dimension and
        /// hierarchy in the panel for a matching ID. The first match returns its level collection;
        /// with no match Levels is set to null.
        /// </summary>
        private void DimensionsMembersRequired(Component aSender, EventArgsLevelsRequired aEventArgs)
        {
            foreach (DesignerDimensionObject lDimension in this._DimensionsMeasures.Dimensions.Values)
                foreach (DesignerHierarchyObject lHierarchy in lDimension.Children.Values)
                    if (lHierarchy.ID == aEventArgs.Hierarchy)
                    {
                        aEventArgs.Levels = (OlapLevelCollectionBase)lHierarchy.Children;
                        return;
                    }
            aEventArgs.Levels = null;
        }

        /// <summary>
        /// Supplies drill-through actions for a cell coordinate. Coordinates that mention a
        /// calculation return with Actions unset. Otherwise a cached collection is reused, or a new
        /// one is built for the parenthesised coordinate; it is fetched and cached only for AS2005
        /// servers. A fetch failure is logged and the collection is still cached, and coordinates
        /// containing a comma, that is tuples of several members, are never cached.
        /// </summary>
        private void OnActionsRequired(Component aSender, EventArgsActionsRequired aEventArgs)
        {
            if (this.CalculationIsUsedInReport(aEventArgs.Coordinate))
                return;
            if (this._ActionCache.ContainsKey(aEventArgs.Coordinate))
            {
                aEventArgs.Actions = this._ActionCache[aEventArgs.Coordinate];
                return;
            }
            // Example: coordinate "[Date].[2020]" is sent as "([Date].[2020])".
            aEventArgs.Actions = new DesignerActionCollection(this._CubeInfo.ConnectionInfoGet(this._AccessInfo), this._CubeInfo.DB, this._CubeInfo.Cube,
                aEventArgs.ActionType, aEventArgs.CoordinateType, "(" + aEventArgs.Coordinate + ")");
            if (this._CubeInfo.ServerVersion == ASServerVersion.as2005)
            {
                try
                {
                    aEventArgs.Actions.Fetch();
                }
                catch (ExceptionOlapMetadataBase lException)
                {
                    AlviRen.Instance.Write(new LogRecord("Designer.DesignerPage_ActionsRequired()", LogLevel.Error, "Cannot load actions.", lException));
                }
                if (!aEventArgs.Coordinate.Contains(","))
                    this._ActionCache.Add(aEventArgs.Coordinate, aEventArgs.Actions);
            }
        }

        /// <summary>
        /// Shared handler for grid property, options and settings events of the pages; each such
        /// change counts as a report change and refreshes Undo and Redo.
        /// </summary>
        private void _LogisticPageControlPropertyChanged(Object aSender, EventArgs aEventArgs)
        {
            this._ActionsCheckUpdate(true);
        }

        /// <summary>
        /// Forwards a table page's row and column counts and visibility to the designer's status
        /// bar items.
        /// </summary>
        private void _LogisticPageControlStatusBarChanged(Object aSender, EventArgsStatusBarChanged aEventArgs)
        {
            this._StatusBarUpdate(aEventArgs.Visible, aEventArgs.RowsCount, aEventArgs.ColumnsCount);
        }

        /// <summary>
        /// Builds a log source string: the method name first, then report, version and page
        /// identifiers. Example: "Designer.SettingsValidate() ; rptID = 5; rptName = 'Sales';
        /// rverID = 9; rverNumber = 2; rpageID = 31; rpageName = 'Table1';".
        /// </summary>
        private String _LogSource(String aMethod, IReportPage aReportPage)
        {
            return String.Format("{6} ; rptID = {0}; rptName = '{1}'; rverID = {2}; rverNumber = {3}; rpageID = {4}; rpageName = '{5}';",
                this._Report.ID, this._Report.Name, this._ReportVersion.ID, this._ReportVersion.Number, aReportPage.ID, aReportPage.Name, aMethod);
        }

        /// <summary>
        /// Gives a Maximize or Minimize item the Alt+Enter shortcut unless the module runs in a
        /// browser for a non-admin user; the shortcut itself is handled in
        /// BarManager_ShortcutItemClick.
        /// </summary>
        private static void ApplyPageActionsStyle(BarItem aBarItem)
        {
            if (!MideLia.IsHostedInBrowser || MideLia.IsAdminUser)
                aBarItem.ItemShortcut = new BarShortcut(Keys.Enter | Keys.Alt);
        }

        /// <summary>
        /// Starts the local cube wizard for the SaveAllToCUB command. Only AS connections to an
        /// AS2005 server are accepted; any other shows an error. The access check runs through
        /// ThreadExecute on a worker; if that call returns false nothing more happens, and a false
        /// result shows an access error. On success the wizard gets the server, database, cube, the
        /// structure gathered from all pages and the role restrictions, and is shown modally.
        /// </summary>
        private void CubeInit()
        {
            if (_CubeInfo.ConnectionType != OlapConnectionType.octAS || _CubeInfo.ServerVersion != ASServerVersion.as2005)
            {
                AdvancedMessageBox.Show(this, ResourceUtils.StringFormat(typeof(LorsaZoDefs).Assembly, "LC_Error_IncompatibleServerVersion"),
                    null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The out value is the Boolean that _CubeSecurityCheck stores as the worker result.
            if (!ThreadExecute(new DoWorkEventHandlerEx(_CubeSecurityCheck), null, true, out object lObject))
                return;

            if (!(Boolean)lObject)
            {
                AdvancedMessageBox.Show(this, ResourceUtils.StringFormat(this.ResourceAssembly, "Common_MSG_CubeAccessError", this._CubeInfo.Alias),
                    null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            InitParams lInitParams = new InitParams()
            {
                Server = this._CubeInfo.Server,
                ServerVersion = this._CubeInfo.ServerVersion,
                Database = this._CubeInfo.DB,
                Cube = this._CubeInfo.Cube,
                CubeStructure = this.CubeStructureGet(),
                AccessInfo = this._AccessInfo,
                Restrictions = new CubeRestrictions()
                {
                    DimensionHierarchyRestrictions = CubeRestrictions.DimensionRestrictionsPrepare(this._DimensionsRestrictions),
                    MeasureRestrictions = CubeRestrictions.MeasuresRestrictionsPrepare(this._MeasuresRestrictions),
                    CalculationRestrictions = this._CalculationsRestrictions,
                    KpiRestrictions = this._KPIsRestrictions
                }
            };
            using (LCWizardForm lForm = LCWizardForm.Create(this, lInitParams, true))
                lForm.ShowDialog(this);
        }

        /// <summary>
        /// Merges the cube structure needed by every tab into one CubeStructure. A loaded page
        /// saves its live state into a new settings object; an unloaded page parses its stored
        /// SettingsData into the report page's settings object, so unopened pages are included
        /// without loading them. Calculated measures are then registered: each enabled calculation
        /// maps to true when it is neither dynamic nor uses dynamic sets, and each such static
        /// calculation is found or added as an invisible custom measure and given its caption, MDX,
        /// solve order and format.
        /// </summary>
        private CubeStructure CubeStructureGet()
        {
            CubeStructure lCubeStructure = new CubeStructure();
            foreach (XtraTabPage lTabPage in this._TabControl.TabPages)
            {
                ReportPageSettingsBase lSettings;
                IReportPage lReportPage = (IReportPage)lTabPage.Tag;
                IDesignerPage lDesignerPage = (IDesignerPage)lTabPage.Controls[0];
                switch (lReportPage.PageType)
                {
                    case PageType.Table:
                        if (lDesignerPage.IsPageLoad)
                        {
                            lSettings = new ReportPageSettings();
                            lDesignerPage.SettingsSave(lSettings);
                        }
                        else
                        {
                            lSettings = lReportPage.Settings;
                            lSettings.Load(lReportPage.SettingsData);
                        }
                        break;
                    case PageType.TreeMap:
                        if (lDesignerPage.IsPageLoad)
                        {
                            lSettings = new TreeMapReportPageSettings();
                            lDesignerPage.SettingsSave(lSettings);
                        }
                        else
                        {
                            lSettings = lReportPage.TreeMapSettings;
                            lSettings.Load(lReportPage.SettingsData);
                        }
                        break;
                    case PageType.Scatter:
                        if (lDesignerPage.IsPageLoad)
                        {
                            lSettings = new ScatterReportPageSettings();
                            lDesignerPage.SettingsSave(lSettings);
                        }
                        else
                        {
                            lSettings = lReportPage.ScatterSettings;
                            lSettings.Load(lReportPage.SettingsData);
                        }
                        break;
                    default:
                        // Every page type other than Table, TreeMap and Scatter stops the whole
                        // structure build with this exception.
                        throw new ExceptionFramework("PageType not implemented", ExceptionKind.NotSupported);
                }
                lSettings.StructureAppend(lCubeStructure);
            }
            Dictionary<String, Boolean> lCalculatedMembers = new Dictionary<String, Boolean>();

            foreach (OlapMeasureObjectBase lMeasureObject in this._DimensionsMeasures.Measures.Values)
                if (lMeasureObject.Enabled && lMeasureObject is DesignerCalculationObject)
                    lCalculatedMembers.Add(lMeasureObject.ID,
                        !((DesignerCalculationObject)lMeasureObject).IsDynamic
                        && !((DesignerCalculationObject)lMeasureObject).IsDynamicSets);
            lCubeStructure.CalculatedMeasuresForm(lCalculatedMembers);

            foreach (DesignerMeasureObject l1DesignerMeasureObject in this._DimensionsMeasures.Measures.Values)
                if (l1DesignerMeasureObject.Enabled && l1DesignerMeasureObject is DesignerCalculationObject)
                {
                    DesignerCalculationObject lDesignerCalculationObject = (DesignerCalculationObject)l1DesignerMeasureObject;

                    if (!lDesignerCalculationObject.IsDynamic && !lDesignerCalculationObject.IsDynamicSets)
                    {
                        CalculatedMeasureStructure lCalculatedMeasureStructure = lCubeStructure.CalculationGetByName(lDesignerCalculationObject.ID);

                        // A static calculation the pages did not reference is still added, hidden,
                        // so the wizard can carry its definition.
                        if (lCalculatedMeasureStructure == null)
                            lCubeStructure.CalculatedMeasures.Add(lCalculatedMeasureStructure = new CalculatedMeasureStructure()
                            {
                                ID = lDesignerCalculationObject.ID,
                                Type = CalculatedMeasureType.cmtCustom,
                                Visible = false
                            });

                        lCalculatedMeasureStructure.InfoUpdate(lDesignerCalculationObject.Caption, lDesignerCalculationObject.MDX, lDesignerCalculationObject.SolveOrder,
                            lDesignerCalculationObject.FormatString);
                    }
                }

            return lCubeStructure;
        }

        /// <summary>
        /// Writes one Level element. A null level writes empty ID, Hierarchy and Caption attributes
        /// and LevelNumber "0", so the element is always present.
        /// </summary>
        private static void DimensionWriteXML(XmlWriter aXmlWriter, OlapLevelObjectBase aLevel)
        {
            aXmlWriter.WriteStartElement("Level");
            aXmlWriter.WriteAttributeString("ID", aLevel == null ? string.Empty : aLevel.ID);
            aXmlWriter.WriteAttributeString("Hierarchy", aLevel == null ? string.Empty : aLevel.Hierarchy);
            aXmlWriter.WriteAttributeString("Caption", aLevel == null ? string.Empty : aLevel.Caption);
            aXmlWriter.WriteAttributeString("LevelNumber", aLevel == null ? 0.ToString() : aLevel.LevelNumber.ToString());
            aXmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Builds the designer toolbar, hidden until Initialize shows it. Undo and Redo start
        /// disabled until a page reports history. Save and Reload exist only outside the desktop
        /// and local viewer module types; page commands and Print are left out in one-page mode.
        /// Exactly one of Add and Copy starts a separator group, depending on whether
        /// daStructureChange is allowed.
        /// </summary>
        private Bar PagesBarInitialize()
        {
            Bar lResult = new Bar();
            lResult.BeginUpdate();
            lResult.Text = "Data";
            lResult.DockCol = Int32.MaxValue;
            lResult.DockRow = 1;
            lResult.DockStyle = BarDockStyle.Top;
            lResult.OptionsBar.AllowQuickCustomization = false;
            lResult.OptionsBar.DisableCustomization = true;
            lResult.OptionsBar.DisableClose = true;
            lResult.CanDockStyle = BarCanDockStyle.Top | BarCanDockStyle.Bottom;
            lResult.OptionsBar.DrawDragBorder = !MideLia.IsHostedInBrowser;
            lResult.Visible = false;
            lResult.Manager = this.ShowInfo.BarInfo.BarManager;
            #region Add items
            _BarItemAdd("Designer_ToolBar_PageUndo", "Undo", Images.Undo, lResult);
            this.Actions.Enable("Undo", false);
            _BarItemAdd("Designer_ToolBar_PageRedo", "Redo", Images.Redo, lResult);
            this.Actions.Enable("Redo", false);
            if (!_IsOnePageMode)
            {
                if (MideLia.ModuleType != ModuleType.mtDesktop && MideLia.ModuleType != ModuleType.mtLocalViewer)
                {
                    _BarItemAdd("Designer_ToolBar_ReportSave", "Save", Images.Save, lResult);
                    _BarItemAdd("Designer_ToolBar_ReportReload", "Reload", Images.Reload, lResult);
                }
                _BarItemAdd("Designer_ToolBar_PageInitParams", "InitParams", Images.InitParams, lResult);
                this._BarItemAdd("Designer_ToolBar_PageAdd", "Add", Images.Add, lResult, (MideLia.AllowedActions & DesignerAction.daStructureChange) ==
                    DesignerAction.daStructureChange);
                this._BarItemAdd("Designer_ToolBar_PageCopy", "Copy", Images.Copy, lResult, (MideLia.AllowedActions & DesignerAction.daStructureChange) !=
                    DesignerAction.daStructureChange);
                _BarItemAdd("Designer_ToolBar_PageTransformToTable", "TransformToTable", Images.TransformToTable, lResult);
                _BarItemAdd("Designer_ToolBar_PageRename", "Rename", Images.Rename, lResult);
                _BarItemAdd("Designer_ToolBar_PageDelete", "Delete", Images.Delete, lResult);
                this._BarItemAdd("Designer_ToolBar_PagePrint", "Print", Images.Print, lResult, true);
            }
            ApplyPageActionsStyle(this._BarItemAdd("Designer_ToolBar_ViewMaximize", "Maximize", Images.MaximizeView, lResult, true));
            ApplyPageActionsStyle(this._BarItemAdd("Designer_ToolBar_ViewMinimize", "Minimize", Images.MinimizeView, lResult));
            this._BarItemAdd("Designer_ToolBar_PageDescription", "Description", Images.None, lResult, true);
            #endregion
            lResult.EndUpdate();
            return lResult;
        }

        /// <summary>
        /// Writes a Measures element with one Measure child per measure on the page, giving ID,
        /// caption, display folder, type, value type and format string.
        /// </summary>
        private static void MeasuresWriteXML(XmlWriter aXmlWriter, IDesignerPage aDesignerPage)
        {
            aXmlWriter.WriteStartElement("Measures");
            foreach (OlapMeasureObjectBase lMeasure in aDesignerPage.Measures.Values)
            {
                aXmlWriter.WriteStartElement("Measure");
                aXmlWriter.WriteAttributeString("ID", lMeasure.ID);
                aXmlWriter.WriteAttributeString("Caption", lMeasure.Caption);
                aXmlWriter.WriteAttributeString("DisplayFolder", lMeasure.DisplayFolder);
                aXmlWriter.WriteAttributeString("MeasureType", lMeasure.MeasureType.ToString());
                aXmlWriter.WriteAttributeString("MeasureValueType", lMeasure.MeasureValueType.ToString());
                aXmlWriter.WriteAttributeString("MeasureFormat", lMeasure.FormatString);
                aXmlWriter.WriteEndElement();
            }
            aXmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes a scatter page's body inside the Page element that ExportToNRP opened: the
        /// PageType attribute (which must precede any child element), measures, dragged levels, an
        /// optional ColorLevel, the full settings document under PageConfig, the description, then
        /// the XML held in the page's temporary stream. The final WriteEndElement closes the
        /// caller's Page element.
        /// </summary>
        private static void ScatterWriteXML(XmlDocument aXmlDocument, XmlWriter aXmlWriter, IDesignerPage aDesignerPage)
        {
            aXmlWriter.WriteAttributeString("PageType", PageType.Scatter.ToString());
            ScatterPage lScatterPage = (ScatterPage)aDesignerPage;

            MeasuresWriteXML(aXmlWriter, aDesignerPage);

            List<OlapLevelObjectBase> lLevels = lScatterPage.DragedLevelsGet();
            aXmlWriter.WriteStartElement("Levels");
            foreach (OlapLevelObjectBase lLevel in lLevels)
                DimensionWriteXML(aXmlWriter, lLevel);
            aXmlWriter.WriteEndElement();
            OlapLevelObjectBase lColorLevel = lScatterPage.ColorLevelGet();
            if (lColorLevel != null)
            {
                aXmlWriter.WriteStartElement("ColorLevel");
                DimensionWriteXML(aXmlWriter, lColorLevel);
                aXmlWriter.WriteEndElement();
            }

            aXmlWriter.WriteStartElement("PageConfig");
            aXmlDocument.DocumentElement.WriteTo(aXmlWriter);
            aXmlWriter.WriteEndElement();
            XmlNode lDescriptionNode = aDesignerPage.PageDescriptionGet().XmlSave();
            lDescriptionNode.WriteTo(aXmlWriter);
            // The temporary stream is rewound because earlier reads or writes leave its position
            // at the end.
            aDesignerPage.TmpFileNameStream.Position = 0;
            XmlTextReader lXmlTextReader = new XmlTextReader(aDesignerPage.TmpFileNameStream);
            // A null resolver stops the reader from fetching any external DTD or entity while
            // copying the stream.
            lXmlTextReader.XmlResolver = null;
            lXmlTextReader.WhitespaceHandling = WhitespaceHandling.None;
            lXmlTextReader.MoveToContent();
            // After MoveToContent the reader sits on the first content node; each pass hands the
            // current node to XmlUtils.ReaderToWriter and then advances, ending when Read returns
            // false at the end of the stream.
            do
            {
                XmlUtils.ReaderToWriter(lXmlTextReader, aXmlWriter);
            } while (lXmlTextReader.Read());
            aXmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Menu items default to check style, used for the View toggles StatusBar and
        /// DimensionsMeasures.
        /// </summary>
        private AdvancedBarButtonItem _MenuItemAdd(String aCaption, BarSubItem aBarSubItem, Images aImage)
        {
            return this._MenuItemAdd(aCaption, aBarSubItem, aImage, BarButtonStyle.Check, false);
        }

        private AdvancedBarButtonItem _MenuItemAdd(String aCaption, BarSubItem aBarSubItem, Images aImage, BarButtonStyle aBarButtonStyle)
        {
            return this._MenuItemAdd(aCaption, aBarSubItem, aImage, aBarButtonStyle, false);
        }

        /// <summary>
        /// Core menu helper: creates the item, sets caption resource, glyph and button style and
        /// links it into aBarSubItem with an optional separator. The caller registers the Action.
        /// </summary>
        private AdvancedBarButtonItem _MenuItemAdd(String aCaption, BarSubItem aBarSubItem, Images aImage, BarButtonStyle aBarButtonStyle, Boolean aBeginGroup)
        {
            AdvancedBarButtonItem lResultBarItem = this.BarManagerHolder.AdvancedBarButtonItemCreate();
            lResultBarItem.ResourceID = aCaption;
            if (aImage != Images.None)
                lResultBarItem.Glyph = _Images[(Int32)aImage];
            lResultBarItem.ButtonStyle = aBarButtonStyle;
            aBarSubItem.AddItem(lResultBarItem).BeginGroup = aBeginGroup;
            return lResultBarItem;
        }

        private AdvancedBarButtonItem _MenuItemAdd(String aCaption, BarSubItem aBarSubItem, PopupMenu aSubMenu, Images aImage)
        {
            return this._MenuItemAdd(aCaption, aBarSubItem, aSubMenu, aImage, false);
        }

        /// <summary>
        /// Links one item into both the Page menu and the tab popup menu, so the single Action
        /// registered for it drives both places.
        /// </summary>
        private AdvancedBarButtonItem _MenuItemAdd(String aCaption, BarSubItem aBarSubItem, PopupMenu aSubMenu, Images aImage, Boolean aBeginGroup)
        {
            AdvancedBarButtonItem lResultBarItem = this._MenuItemAdd(aCaption, aBarSubItem, aImage, BarButtonStyle.Default, aBeginGroup);
            aSubMenu.AddItem(lResultBarItem).BeginGroup = aBeginGroup;
            return lResultBarItem;
        }

        /// <summary>
        /// Decides where a copied, drilled or transformed page goes. The return value is the tab
        /// index to insert at: -1, meaning append, when a non-admin copies a non-custom page,
        /// otherwise one past the selected tab. The out value is the new SortOrder: the source's
        /// SortOrder + 1 for admins or custom sources, otherwise the number of custom tabs.
        /// Example: five tabs of which three are non-custom, a non-admin copying a non-custom page
        /// gives -1 and sort order 2.
        /// </summary>
        private Int32 _NonAdminPageOrderInReportGet(IReportPage aReportPage, out Int32 oColumnOrderInReport)
        {
            Int32 lResult;
            if (!MideLia.IsAdminUser && !aReportPage.IsCustom)
                lResult = -1;
            else
                lResult = this._TabControl.TabPages.IndexOf(this._TabControl.SelectedTabPage) + 1;

            oColumnOrderInReport = MideLia.IsAdminUser || aReportPage.IsCustom ? aReportPage.SortOrder + 1 :
                this._TabControl.TabPages.Count - this._ReportPages.NonCustomPagesCount;
            return lResult;
        }

        /// <summary>
        /// Forwards add, edit and delete of a calculated measure or set to every loaded page and
        /// flags the report as changed; other actions are ignored. Unloaded pages pick up the
        /// change when they load.
        /// </summary>
        private void CalculationItemsCheckUpdate(Object aSender, EventArgsCalculatedMemberChanged aEventArgs)
        {
            if (aEventArgs.Action == CalculatedMemberAction.cmaAdd || aEventArgs.Action == CalculatedMemberAction.cmaEdit ||
                aEventArgs.Action == CalculatedMemberAction.cmaDelete)
            {
                foreach (XtraTabPage lTabPage in this._TabControl.TabPages)
                {
                    IDesignerPage lDesignerPage = (IDesignerPage)lTabPage.Controls[0];
                    if (lDesignerPage.IsPageLoad)
                        lDesignerPage.CalculationsUpdate(aEventArgs);
                }
                this._ReportChangedCheck();
            }
        }

        /// <summary>
        /// Overload for changes to the calculated member collection; every change is forwarded to
        /// loaded pages and flags the report.
        /// </summary>
        private void CalculationItemsCheckUpdate(Object aSender, EventArgsCalculatedMembersChanged aEventArgs)
        {
            foreach (XtraTabPage lTabPage in this._TabControl.TabPages)
            {
                IDesignerPage lDesignerPage = (IDesignerPage)lTabPage.Controls[0];
                if (lDesignerPage.IsPageLoad)
                    lDesignerPage.CalculationsUpdate(aEventArgs);
            }
            this._ReportChangedCheck();
        }

        /// <summary>
        /// Resolves captions for printing and MDX descriptions. The dimension name is the text
        /// before the first dot, or the whole value when there is none. Example: PathByLevel
        /// "[Date].[Calendar]" looks up dimension "[Date]" and returns its caption, a slash and the
        /// hierarchy caption. "[Measures]" gets a fixed resource text. MemberByLevel runs a caption
        /// MDX query against the cube. Unknown request kinds echo the value.
        /// </summary>
        private Object CaptionsRequired(Object aSender, CaptionsRequest aCaptionsRequest, String aValue)
        {
            switch (aCaptionsRequest)
            {
                case CaptionsRequest.Dimension:
                    return this._DimensionsMeasures.Dimensions[aValue].Caption;
                case CaptionsRequest.PathByLevel:
                    {
                        if (aValue == "[Measures]")
                            return this.StringGet("Designer_Print_Measures");
                        Int32 lIndex = aValue.IndexOf('.');
                        String lDimensionName = lIndex >= 0 ? aValue.Substring(0, lIndex) : aValue;
                        OlapMetadataObjectBase lDimension = this._DimensionsMeasures.Dimensions[lDimensionName];
                        return lDimension.Caption + "/" + lDimension.Children[aValue].Caption;
                    }
                case CaptionsRequest.Path:
                    {
                        if (aValue == "[Measures]")
                            return this.StringGet("Designer_Print_Measures");
                        Int32 lIndex = aValue.IndexOf('.');
                        String lDimension = lIndex >= 0 ? aValue.Substring(0, lIndex) : aValue;
                        return this._DimensionsMeasures.Dimensions[lDimension].Children[aValue].Caption;
                    }
                case CaptionsRequest.PathByLevelMembers:
                    {
                        Int32 lIndex = aValue.IndexOf('.');
                        String lDimension = lIndex >= 0 ? aValue.Substring(0, lIndex) : aValue;
                        // Returns a member-ID-to-caption map for every child of the hierarchy,
                        // sized to the child count.
                        ICollection lOlapMetadataObjectCollection = this._DimensionsMeasures.Dimensions[lDimension].Children[aValue].Children.Values;
                        Dictionary<String, String> lResult = new Dictionary<String, String>(lOlapMetadataObjectCollection.Count);
                        foreach (OlapMetadataObjectBase lOlapMetadataObjectBase in lOlapMetadataObjectCollection)
                            lResult.Add(lOlapMetadataObjectBase.ID, lOlapMetadataObjectBase.Caption);
                        return lResult;
                    }
                case CaptionsRequest.FullPath:
                    {
                        // FullPath splits on every dot: "[Geo].[City]" has two parts, so the
                        // hierarchy is "[Geo]"; "[Geo].[Region].[City]" has three, so the
                        // hierarchy is "[Geo].[Region]".
                        String[] lValues = aValue.Split('.');
                        String lDimension = lValues[0],
                            lHierarchy = lValues.Length < 3 ? lValues[0] : lValues[0] + "." + lValues[1];
                        return this._DimensionsMeasures.Dimensions[lDimension].Children[lHierarchy].Children[aValue].Caption;
                    }
                case CaptionsRequest.MemberByLevel:
                    return XMLAResultParser.CaptionsGet(MDXExecuter.Instance.Execute(this._CubeInfo.ConnectionInfoGet(this._AccessInfo), this._CubeInfo.DB, this._CubeInfo.Cube,
                        MDXBuilderBase.MDXForCaptionsGet(this._CubeInfo.Cube, aValue, this._DimensionsMeasures.CalculatedMembers.Members)).MDDataSet,
                        this._DimensionsMeasures.Measures.Measures).ToArray();
                case CaptionsRequest.Measure:
                    return this._DimensionsMeasures.Measures[aValue].Caption;
                default:
                    return aValue;
            }
        }

        /// <summary>
        /// Hands pages the drill-by tree, building it on first use. "[(All)]" levels are skipped; a
        /// hierarchy with several levels contributes a list, one with a single level contributes
        /// that level object, one with none is omitted, and a dimension without usable hierarchies
        /// is omitted. Example: a hierarchy with "[(All)]", Year and Month yields a two-item list.
        /// </summary>
        private void DimensionsNodesClick(Control aControl, EventArgsDrillByRequired aEventArgs)
        {
            if (this._DrillByData == null)
            {
                this._DrillByData = new List<Pair<String, List<Pair<String, Object>>>>();
                foreach (DesignerDimensionObject lDimension in this._DimensionsMeasures.Dimensions.Values)
                {
                    List<Pair<String, Object>> lHierarchies = new List<Pair<String, Object>>();
                    foreach (DesignerHierarchyObject lHierarchy in lDimension.Children.Values)
                    {
                        List<OlapLevelObjectBase> lLevels = new List<OlapLevelObjectBase>();
                        foreach (OlapLevelObjectBase lLevel in lHierarchy.Children.Values)
                            if (!lLevel.ID.EndsWith("[(All)]"))
                                lLevels.Add(lLevel);
                        if (lLevels.Count > 1)
                            lHierarchies.Add(new Pair<String, Object>(lHierarchy.Caption, lLevels));
                        else if (lLevels.Count == 1)
                            lHierarchies.Add(new Pair<String, Object>(lHierarchy.Caption, lLevels[0]));
                    }
                    if (lHierarchies.Count > 0)
                        this._DrillByData.Add(new Pair<String, List<Pair<String, Object>>>(lDimension.Caption, lHierarchies));
                }
            }
            aEventArgs.DrillByList = this._DrillByData;
        }

        /// <summary>
        /// A measure double-clicked in the panel is added to the selected page; nothing happens
        /// without a tab or when its control is not a designer page.
        /// </summary>
        private void MeasureDoubleClick(Object aSender, EventArgsMeasureDoubleClick aEventArgs)
        {
            if (this._TabControl.SelectedTabPage != null && this._TabControl.SelectedTabPage.Controls.Count > 0)
                if (this._TabControl.SelectedTabPage.Controls[0] is IDesignerPage lPageBase)
                    lPageBase.MeasureAdd(aEventArgs.Measure);
        }

        /// <summary>
        /// Appends a new tab without copy data.
        /// </summary>
        private XtraTabPage _NewPage(IReportPage aReportPage, Boolean aCreateNew, Boolean aSelectPage)
        {
            return this._NewPage(aReportPage, null, aCreateNew, aSelectPage, -1);
        }

        /// <summary>
        /// Creates the tab and page control for a report page. The tab keeps the IReportPage as
        /// Tag, its name with each "&amp;" doubled so it is shown literally rather than as an
        /// accelerator marker, a type glyph (custom or admin variant) and an author tooltip. New
        /// pages or pages without stored settings get default settings saved first. The page
        /// control is loaded immediately only when aSelectPage is true. A check item for the Page
        /// menu and two actions keyed by the report page's hash code are added, and the tab is
        /// appended or inserted at aNonAdminPageOrderInReport.
        /// </summary>
        private XtraTabPage _NewPage(IReportPage aReportPage, PageCopyData aPageCopyData, Boolean aCreateNew, Boolean aSelectPage, Int32 aNonAdminPageOrderInReport)
        {
            XtraTabPage lTabPage = new XtraTabPage();
            lTabPage.Size = this.Size;
            lTabPage.Tag = aReportPage;
            lTabPage.Text = aReportPage.Name.Replace("&", "&&");
            switch (aReportPage.PageType)
            {
                case PageType.Table:
                    lTabPage.Image = _Images[aReportPage.IsCustom ? (Int32)Images.CustomTablePage : (Int32)Images.AdminTablePage];
                    break;
                case PageType.TreeMap:
                    lTabPage.Image = _Images[aReportPage.IsCustom ? (Int32)Images.CustomTreeMapPage : (Int32)Images.AdminTreeMapPage];
                    break;
                case PageType.Scatter:
                    lTabPage.Image = _Images[aReportPage.IsCustom ? (Int32)Images.CustomEntryAllPage : (Int32)Images.AdminEntryAllPage];
                    break;
                default:
                    lTabPage.Image = _Images[aReportPage.IsCustom ? (Int32)Images.CustomUnknownPage : (Int32)Images.AdminUnknownPage];
                    break;
            }
            lTabPage.Tooltip = aReportPage.IsCustom && !String.IsNullOrEmpty(aReportPage.UserCreatedNameFull) ? ResourceUtils.StringFormat(this.ResourceAssembly,
                "Designer_ToolTip_CustomPage", aReportPage.UserCreatedNameFull) : ResourceUtils.StringGet("Designer_ToolTip_AdminPage", this.ResourceAssembly);
            switch (aReportPage.PageType)
            {
                case PageType.Table:
                    {
                        // Default settings come from loading null into a fresh settings object and
                        // saving it, so SettingsData is never null when the page control reads it.
                        if (aCreateNew || aReportPage.SettingsData == null)
                        {
                            ReportPageSettings lSettings = new ReportPageSettings();
                            lSettings.Load(null);
                            aReportPage.SettingsData = lSettings.Save();
                        }
                        DesignerPage lTableReportPage = new DesignerPage(this,
                            this._DimensionsMeasures.Measures,
                            this._DimensionsMeasures.Dimensions,
                            this._DimensionsMeasures.Sets,
                            this._DimensionsMeasures.Properties,
                            this._DimensionsMeasures.CalculatedMembers,
                            this._DimensionsMeasures.CalculatedMembersMDXInfo,
                            aReportPage,
                            this.ShowInfo,
                            this._CubeInfo.Cube,
                            this._ViewMenu,
                            this._Bar,
                            aCreateNew,
                            this._Report,
                            this._ReportVersion,
                            this._CanChangeStructure);
                        if (aSelectPage)
                            lTableReportPage.PageLoad();
                        lTableReportPage.Dock = DockStyle.Fill;
                        // Copy data is applied with InitializeParameters off so the page keeps the
                        // copied state instead of asking for initial parameters.
                        if (aPageCopyData != null)
                        {
                            lTableReportPage.InitializeParameters = false;
                            lTableReportPage.CopyDataSet(aPageCopyData);
                        }
                        // The page control's Tag holds the report title; the Text setter keeps it
                        // current for table pages.
                        lTableReportPage.Tag = this.Text;
                        lTableReportPage.Text = lTabPage.Text;
                        lTableReportPage.EventActionsRequired += this.OnActionsRequired;
                        lTableReportPage.EventDrillByRequired += this.DimensionsNodesClick;
                        lTableReportPage.EventLevelsRequired += this.DimensionsMembersRequired;
                        // Only table pages raise grid property and status bar events; Initialize
                        // and Deinitialize re-attach and detach the grid handler as the designer
                        // is shown and hidden.
                        lTableReportPage.EventGridPropertyChanged += this._LogisticPageControlPropertyChanged;
                        lTableReportPage.EventOptionsChanged += this._LogisticPageControlPropertyChanged;
                        lTableReportPage.EventSettingsChanged += this._LogisticPageControlPropertyChanged;
                        lTableReportPage.EventCaptionsRequired += this.CaptionsRequired;
                        lTableReportPage.EventStatusBarChanged += this._LogisticPageControlStatusBarChanged;
                        lTabPage.Controls.Add(lTableReportPage);
                    }
                    break;
                case PageType.TreeMap:
                    {
                        if (aCreateNew || aReportPage.SettingsData == null)
                        {
                            TreeMapReportPageSettings lSettings = new TreeMapReportPageSettings();
                            lSettings.Load(null);
                            aReportPage.SettingsData = lSettings.Save();
                        }
                        TreeMapPage lTableReportPage = new TreeMapPage(this,
                            this._DimensionsMeasures.Measures,
                            this._DimensionsMeasures.Dimensions,
                            this._DimensionsMeasures.Sets,
                            this._DimensionsMeasures.Properties,
                            this._DimensionsMeasures.CalculatedMembers,
                            this._DimensionsMeasures.CalculatedMembersMDXInfo,
                            aReportPage,
                            this.ShowInfo,
                            this._CubeInfo.Cube,
                            this._ViewMenu,
                            this._Bar,
                            aCreateNew,
                            this._Report,
                            this._ReportVersion,
                            this._CanChangeStructure);
                        if (aSelectPage)
                            lTableReportPage.PageLoad();
                        lTableReportPage.Dock = DockStyle.Fill;
                        lTableReportPage.EventActionsRequired += this.OnActionsRequired;
                        lTableReportPage.EventDrillByRequired += this.DimensionsNodesClick;
                        lTableReportPage.EventLevelsRequired += this.DimensionsMembersRequired;
                        lTableReportPage.EventOptionsChanged += this._LogisticPageControlPropertyChanged;
                        lTableReportPage.EventSettingsChanged += this._LogisticPageControlPropertyChanged;
                        lTableReportPage.EventCaptionsRequired += this.CaptionsRequired;
                        if (aPageCopyData != null)
                        {
                            lTableReportPage.InitializeParameters = false;
                            lTableReportPage.CopyDataSet(aPageCopyData);
                        }
                        lTableReportPage.Tag = this.Text;
                        lTableReportPage.Text = lTabPage.Text;
                        lTabPage.Controls.Add(lTableReportPage);
                    }
                    break;

                case PageType.Scatter:
                    {
                        if (aCreateNew || aReportPage.SettingsData == null)
                        {
                            ScatterReportPageSettings lSettings = new ScatterReportPageSettings();
                            lSettings.Load(null);
                            aReportPage.SettingsData = lSettings.Save();
                        }
                        ScatterPage lScatterPage = new ScatterPage(this,
                            this._DimensionsMeasures.Measures,
                            this._DimensionsMeasures.Dimensions,
                            this._DimensionsMeasures.Sets,
                            this._DimensionsMeasures.Properties,
                            this._DimensionsMeasures.CalculatedMembers,
                            this._DimensionsMeasures.CalculatedMembersMDXInfo,
                            aReportPage,
                            this.ShowInfo,
                            this._CubeInfo.Cube,
                            this._ViewMenu,
                            this._Bar,
                            aCreateNew,
                            this._Report,
                            this._ReportVersion,
                            this._CanChangeStructure);

                        if (aSelectPage)
                            lScatterPage.PageLoad();

                        lScatterPage.Dock = DockStyle.Fill;
                        lScatterPage.EventActionsRequired += this.OnActionsRequired;
                        lScatterPage.EventDrillByRequired += this.DimensionsNodesClick;
                        lScatterPage.EventLevelsRequired += this.DimensionsMembersRequired;
                        lScatterPage.EventOptionsChanged += this._LogisticPageControlPropertyChanged;
                        lScatterPage.EventSettingsChanged += this._LogisticPageControlPropertyChanged;
                        lScatterPage.EventCaptionsRequired += this.CaptionsRequired;
                        if (aPageCopyData != null)
                        {
                            lScatterPage.InitializeParameters = false;
                            lScatterPage.CopyDataSet(aPageCopyData);
                        }
                        lScatterPage.Tag = this.Text;
                        lScatterPage.Text = lTabPage.Text;
                        lTabPage.Controls.Add(lScatterPage);
                    }
                    break;
            }

            AdvancedBarButtonItem lBarItem = this.BarManagerHolder.AdvancedBarButtonItemCreate();
            lBarItem.ButtonStyle = BarButtonStyle.Check;
            lBarItem.Caption = lTabPage.Text;
            lBarItem.Tag = lTabPage.Tag;
            this._PageMenu.AddItem(lBarItem);
            // Both the tab and its menu item are registered under the report page's hash code;
            // PageUnload removes the key, and ActionPerform marks such non-string keys selected.
            this.Actions.Add(new Action(aReportPage.GetHashCode(), new ActionItemXtraTabPage(lTabPage)));
            this.Actions.Add(new Action(aReportPage.GetHashCode(), new ActionItemBarItem(lBarItem)));

            if (aNonAdminPageOrderInReport == -1)
                this._TabControl.TabPages.Add(lTabPage);
            else
                this._TabControl.TabPages.Insert(aNonAdminPageOrderInReport, lTabPage);

            // The first page link after the fixed commands starts a group, drawing the separator
            // between commands and the page list.
            this._PageMenu.ItemLinks[this._PageMenuFixedItemsCount].BeginGroup = true;

            return lTabPage;
        }

        /// <summary>
        /// Fully removes a tab: deinitializes its page control, detaches the tab and menu entry,
        /// then disposes the tab and its controls. Used when a drill-by page fails.
        /// </summary>
        private void PageRemove(XtraTabPage aTabPage)
        {
            ((IDesignerPage)aTabPage.Controls[0]).Deinitialize();
            this.PageUnload(aTabPage);
            aTabPage.Dispose();
        }

        /// <summary>
        /// Detaches a tab without disposing it: its menu link is found by reference equality of
        /// Tag, scanning from the end down to the fixed commands; the separator is reapplied to the
        /// new first page link if any remain; the hash-code action is removed; and the tab leaves
        /// the control, which can change the selection.
        /// </summary>
        private void PageUnload(XtraTabPage aTabPage)
        {
            BarItemLink lResultBarLinkItem = null;
            for (Int32 i = this._PageMenu.ItemLinks.Count - 1; i >= this._PageMenuFixedItemsCount; i--)
            {
                BarItemLink lBarItemLink = this._PageMenu.ItemLinks[i];
                if (lBarItemLink.Item.Tag == aTabPage.Tag)
                {
                    lResultBarLinkItem = lBarItemLink;
                    break;
                }
            }
            if (lResultBarLinkItem != null)
                this._PageMenu.RemoveLink(lResultBarLinkItem);
            if (this._PageMenu.ItemLinks.Count > this._PageMenuFixedItemsCount)
                this._PageMenu.ItemLinks[this._PageMenuFixedItemsCount].BeginGroup = true;
            this.Actions.Remove(aTabPage.Tag.GetHashCode());
            this._TabControl.TabPages.Remove(aTabPage);
        }

        /// <summary>
        /// Returns the numeric suffix of aOld after the prefix aNew if it parses and exceeds
        /// aMaxValue, otherwise aMaxValue. Example: aOld "Table12", aNew "Table", max 3 returns 12;
        /// "Table" or "TableX" leave 3. Int32.TryParse also rejects suffixes beyond Int32 range.
        /// </summary>
        private static Int32 _CompareNameNoIndex(String aOld, String aNew, Int32 aMaxValue)
        {
            if (aOld.StartsWith(aNew))
            {
                String lRightPart = aOld.Substring(aNew.Length);
                if (Int32.TryParse(lRightPart, out Int32 lNumber) && lNumber > aMaxValue)
                    return lNumber;
            }
            return aMaxValue;
        }

        /// <summary>
        /// Finds the next free number for each page type's default name by taking the highest
        /// numeric suffix among tab captions that start with the localized name and adding one.
        /// Example: tabs T1 and T3 for table name T give 4; no match gives 1. A maximum of
        /// Int32.MaxValue is returned unchanged instead of overflowing.
        /// </summary>
        private IDictionary<PageType, Int32> NameMaxNumsForPageTypesGet()
        {
            IDictionary<PageType, Int32> lResult = new Dictionary<PageType, Int32>(3);
            Int32 lEntryAllPageMaxNum = 0,
                lTreeMapPageMaxNum = lEntryAllPageMaxNum,
                lTablePageMaxNum = lEntryAllPageMaxNum;
            String lLocalTableName = this.StringGet("Common_PageTableName"),
                lLocalTreeMapName = this.StringGet("Common_PageTreeMapName"),
                lLocalEntryAllName = this.StringGet("Common_PageScatterName");
            foreach (XtraTabPage lTabPage in this._TabControl.TabPages)
            {
                lTablePageMaxNum = _CompareNameNoIndex(lTabPage.Text, lLocalTableName, lTablePageMaxNum);
                lTreeMapPageMaxNum = _CompareNameNoIndex(lTabPage.Text, lLocalTreeMapName, lTreeMapPageMaxNum);
                lEntryAllPageMaxNum = _CompareNameNoIndex(lTabPage.Text, lLocalEntryAllName, lEntryAllPageMaxNum);
            }

            lResult.Add(PageType.Table, lTablePageMaxNum < Int32.MaxValue ? ++lTablePageMaxNum : lTablePageMaxNum);
            lResult.Add(PageType.TreeMap, lTreeMapPageMaxNum < Int32.MaxValue ? ++lTreeMapPageMaxNum : lTreeMapPageMaxNum);
            lResult.Add(PageType.Scatter, lEntryAllPageMaxNum < Int32.MaxValue ? ++lEntryAllPageMaxNum : lEntryAllPageMaxNum);

            return lResult;
        }

        /// <summary>
        /// Persists the view settings and ignores every exception, so a failed save never
        /// interrupts the view command that triggered it.
        /// </summary>
        private void _SettingsStore()
        {
            try
            {
                this._Settings.Save();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Combines restrictions of all roles per category. A null list leaves the fields as they
        /// are. For each category the names are unioned until some role is unrestricted, which sets
        /// that list to null and skips it for later roles. Example: roles naming hierarchies {X,Y}
        /// and {Y,Z} give [X,Y,Z]; if the second were unrestricted the list would be null. An empty
        /// role enumeration sets all four to null.
        /// </summary>
        private void _RestrictionsSetup(ICubeInfo aCubeInfo, IEnumerable<RoleRestrictionsSettings> aRoleRestrictionsSettingsList)
        {
            if (aRoleRestrictionsSettingsList == null)
                return;

            this._DimensionsRestrictions = new List<String>();
            this._MeasuresRestrictions = new List<String>();
            this._KPIsRestrictions = new List<String>();
            this._CalculationsRestrictions = new List<String>();

            // AS2000 servers skip KPI restrictions, so that list stays empty when roles are
            // present.
            Boolean lHasKPIsRestrictionSupport = !(aCubeInfo.ServerInfoGet().ServerVersion == ASServerVersion.as2000);

            Boolean lHierarchiesUnrestricted = false,
                lMeasuresUnrestricted = false,
                lKPIsUnrestricted = false,
                lCalculationsUnrestricted = false,
                lIsNull = true;

            foreach (RoleRestrictionsSettings lRoleRestrictionsSettings in aRoleRestrictionsSettingsList)
            {
                lIsNull = false;
                if (!lHierarchiesUnrestricted)
                    lHierarchiesUnrestricted = _RestrictionsSetupItem(lRoleRestrictionsSettings.HierarchiesUnrestricted, lRoleRestrictionsSettings.HierarchiesRestrictions,
                        ref this._DimensionsRestrictions);
                if (!lMeasuresUnrestricted)
                    lMeasuresUnrestricted = _RestrictionsSetupItem(lRoleRestrictionsSettings.MeasuresUnrestricted, lRoleRestrictionsSettings.MeasuresRestrictions,
                        ref this._MeasuresRestrictions);
                if (lHasKPIsRestrictionSupport && !lKPIsUnrestricted)
                    lKPIsUnrestricted = _RestrictionsSetupItem(lRoleRestrictionsSettings.KPIsUnrestricted, lRoleRestrictionsSettings.KPIsRestrictions, ref this._KPIsRestrictions);
                if (!lCalculationsUnrestricted)
                    lCalculationsUnrestricted = _RestrictionsSetupItem(lRoleRestrictionsSettings.CalculationsUnrestricted, lRoleRestrictionsSettings.CalculationsRestrictions,
                        ref this._CalculationsRestrictions);
            }

            if (lIsNull)
                this._DimensionsRestrictions = this._MeasuresRestrictions = this._KPIsRestrictions = this._CalculationsRestrictions = null;
        }

        /// <summary>
        /// Either marks the category unrestricted by nulling the result list and returning true, or
        /// appends each not-yet-present name and returns false. It is only called while the list is
        /// non-null, because the caller stops after the first true.
        /// </summary>
        private static Boolean _RestrictionsSetupItem(Boolean aUnrestricted, List<String> aItemsRestricted, ref List<String> aResultRestrictions)
        {
            if (aUnrestricted)
            {
                aResultRestrictions = null;
                return true;
            }

            foreach (String lString in aItemsRestricted)
                if (!aResultRestrictions.Contains(lString))
                    aResultRestrictions.Add(lString);

            return false;
        }

        /// <summary>
        /// Writes a tree map page's body inside the Page element opened by ExportToNRP: type, the
        /// EmptyItemsHide action state, GroupCount from the settings (0 if absent), measures,
        /// dragged levels, the settings' TreeMap node, the description and the temporary stream's
        /// XML, then closes the Page element.
        /// </summary>
        private static void TreeMapWriteXML(XmlDocument aXmlDocument, XmlWriter aXmlWriter, IDesignerPage aDesignerPage)
        {
            aXmlWriter.WriteAttributeString("PageType", PageType.TreeMap.ToString());
            TreeMapPage lTreeMapPage = aDesignerPage as TreeMapPage;
            aXmlWriter.WriteAttributeString("EmptyItemsHide", lTreeMapPage.Actions["EmptyItemsHide"].Selected.ToString());
            aXmlWriter.WriteAttributeString("GroupCount", XmlUtils.AttributeIntGet(aXmlDocument.DocumentElement, "GroupCount", 0).ToString());
            MeasuresWriteXML(aXmlWriter, aDesignerPage);
            List<OlapLevelObjectBase> lLevels = lTreeMapPage.DragedLevelsGet();
            aXmlWriter.WriteStartElement("Levels");
            foreach (OlapLevelObjectBase lLevel in lLevels)
                DimensionWriteXML(aXmlWriter, lLevel);
            aXmlWriter.WriteEndElement();
            XmlNode lTreeMapNode = XmlUtils.ChildNodeFind(aXmlDocument.DocumentElement, "TreeMap");
            lTreeMapNode.WriteTo(aXmlWriter);
            XmlNode lDescriptionNode = aDesignerPage.PageDescriptionGet().XmlSave();
            lDescriptionNode.WriteTo(aXmlWriter);
            aDesignerPage.TmpFileNameStream.Position = 0;
            XmlTextReader lXmlTextReader = new XmlTextReader(aDesignerPage.TmpFileNameStream);
            lXmlTextReader.XmlResolver = null;
            lXmlTextReader.WhitespaceHandling = WhitespaceHandling.None;
            lXmlTextReader.MoveToContent();
            do
            {
                XmlUtils.ReaderToWriter(lXmlTextReader, aXmlWriter);
            } while (lXmlTextReader.Read());
            aXmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes a table page's body inside the Page element opened by ExportToNRP. Attributes
        /// come first, read from the saved settings with defaults: Scale 100, the grid's default
        /// cell sizes, and Mode, Layout and PanelSize (default 256) only when the mode is not the
        /// panel and the chart trial has not ended. Totals are written only when true and the
        /// measure ID and caption only when a first measure exists. Then come measures, the
        /// optional highlight, format and chart nodes, the description, visible properties, an
        /// empty ReverseData marker when the data is reversed, and the temporary stream's XML.
        /// </summary>
        private static void TableWriteXML(XmlDocument aXmlDocument, XmlWriter aXmlWriter, IDesignerPage aDesignerPage)
        {
            DesignerPage lTablePage = (DesignerPage)aDesignerPage;
            Boolean lTrialEnd = lTablePage.OlapVisualizer.Chart.TrialEnd;
            // Invariant culture keeps numbers in the export independent of the user's regional
            // settings.
            aXmlWriter.WriteAttributeString("Scale", XmlUtils.AttributeIntGet(aXmlDocument.DocumentElement, "Scale", 100).ToString(CultureInfo.InvariantCulture));
            aXmlWriter.WriteAttributeString("CellHeight", XmlUtils.AttributeStringGet(aXmlDocument.DocumentElement, "CellHeight",
                OlapGridProperties.DefaultCollapsedHeight.ToString(CultureInfo.InvariantCulture)));
            aXmlWriter.WriteAttributeString("CellWidth", XmlUtils.AttributeStringGet(aXmlDocument.DocumentElement, "CellWidth",
                OlapGridProperties.DefaultCollapsedWidth.ToString(CultureInfo.InvariantCulture)));
            OlapVisualizationMode lMode = (OlapVisualizationMode)XmlUtils.AttributeEnumGet(aXmlDocument.DocumentElement, "Mode", typeof(OlapVisualizationMode),
                OlapVisualizationMode.ovmPanel);
            if (lMode != OlapVisualizationMode.ovmPanel && !lTrialEnd)
            {
                aXmlWriter.WriteAttributeString("Mode", lMode.ToString());
                aXmlWriter.WriteAttributeString("Layout", XmlUtils.AttributeEnumGet(aXmlDocument.DocumentElement, "Layout", typeof(OlapVisualizationLayout),
                    default(OlapVisualizationLayout)).ToString());
                aXmlWriter.WriteAttributeString("PanelSize", XmlUtils.AttributeIntGet(aXmlDocument.DocumentElement, "PanelSize", 256).ToString(CultureInfo.InvariantCulture));
            }
            Boolean lTotalColumn = XmlUtils.AttributeBoolGet(aXmlDocument.DocumentElement, "TotalColumn", false);
            Boolean lTotalRow = XmlUtils.AttributeBoolGet(aXmlDocument.DocumentElement, "TotalRow", false);
            if (lTotalColumn)
                aXmlWriter.WriteAttributeString("TotalColumn", lTotalColumn.ToString(CultureInfo.InvariantCulture));
            if (lTotalRow)
                aXmlWriter.WriteAttributeString("TotalRow", lTotalRow.ToString(CultureInfo.InvariantCulture));
            if (!String.IsNullOrEmpty(lTablePage.OLAPFirstMeasureID_GET()))
            {
                aXmlWriter.WriteAttributeString("MeasureID", lTablePage.OLAPFirstMeasureID_GET());
                aXmlWriter.WriteAttributeString("MeasureCaption", lTablePage.DescriptionSelectedMeasureGet());
            }
            MeasuresWriteXML(aXmlWriter, aDesignerPage);
            XmlNode lHighlightRulesNode = XmlUtils.ChildNodeFind(aXmlDocument.DocumentElement, "HighlightRules");
            if (lHighlightRulesNode != null)
                lHighlightRulesNode.WriteTo(aXmlWriter);
            XmlNode lFormatRulesNode = XmlUtils.ChildNodeFind(aXmlDocument.DocumentElement, "FormatRules");
            if (lFormatRulesNode != null)
                lFormatRulesNode.WriteTo(aXmlWriter);
            XmlNode lChartNode = XmlUtils.ChildNodeFind(aXmlDocument.DocumentElement, "Chart");
            if (lChartNode != null)
                lChartNode.WriteTo(aXmlWriter);
            XmlNode lDescriptionNode = aDesignerPage.PageDescriptionGet().XmlSave();
            lDescriptionNode.WriteTo(aXmlWriter);
            Hashtable lProperties, lCaptions;
            lTablePage.VisiblePropertiesInfoGet(out lProperties, out lCaptions);
            VisiblePropertiesWriteXML(aXmlWriter, lProperties, lCaptions);
            if (lTablePage.ReverseData)
            {
                aXmlWriter.WriteStartElement("ReverseData");
                aXmlWriter.WriteEndElement();
            }
            aDesignerPage.TmpFileNameStream.Position = 0;
            XmlTextReader lXmlTextReader = new XmlTextReader(aDesignerPage.TmpFileNameStream);
            lXmlTextReader.XmlResolver = null;
            lXmlTextReader.WhitespaceHandling = WhitespaceHandling.None;
            lXmlTextReader.MoveToContent();
            do
            {
                XmlUtils.ReaderToWriter(lXmlTextReader, aXmlWriter);
            } while (lXmlTextReader.Read());
            aXmlWriter.WriteEndElement();
        }

        /// <summary>
        /// One Hierarchy element per visible property; the caption is looked up in aCaptions under
        /// the same hierarchy key.
        /// </summary>
        private static void VisiblePropertiesWriteXML(XmlWriter aXmlWriter, Hashtable aProperties, Hashtable aCaptions)
        {
            aXmlWriter.WriteStartElement("VisibleProperties");
            foreach (DictionaryEntry lEntry in aProperties)
            {
                aXmlWriter.WriteStartElement("Hierarchy");
                aXmlWriter.WriteAttributeString("ID", (String)lEntry.Key);
                aXmlWriter.WriteAttributeString("Property", (String)lEntry.Value);
                aXmlWriter.WriteAttributeString("Caption", (String)aCaptions[lEntry.Key]);
                aXmlWriter.WriteEndElement();
            }
            aXmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Applies stored view preferences once the actions exist. With HideDesigners set, Maximize
        /// runs instead of restoring the panel; otherwise the panel follows the saved preference.
        /// The status bar always follows its saved setting.
        /// </summary>
        private void ActionsSelectItemsSet()
        {
            if (MideLia.HideDesigners)
            {
                this.Actions.Selected("Maximize", true);
                ((IActionListener)this).ActionPerform("Maximize", null);
            }
            else
            {
                this.Actions.Selected("DimensionsMeasures", _Settings.ViewDimensionsMeasures);
                ((IActionListener)this).ActionPerform("DimensionsMeasures", null);
            }
            this.Actions.Selected("StatusBar", _Settings.ViewStatusBar);
            ((IActionListener)this).ActionPerform("StatusBar", null);
        }

        /// <summary>
        /// Plain ordinal string comparison, so any difference in whitespace or attribute order
        /// counts as a change.
        /// </summary>
        private static Boolean _PageSettingsSettingsEqual(String aOldSettings, String aNewSettings)
        {
            return aOldSettings == aNewSettings;
        }

        /// <summary>
        /// Serializes a page control's current state through the settings object matching the
        /// report page's type and returns the XML text; unsupported types throw.
        /// </summary>
        private static String _PageSettingsSettingsSave(IReportPage aReportPage, IDesignerPage aDesignerPage)
        {
            switch (aReportPage.PageType)
            {
                case PageType.Table:
                    return aDesignerPage.SettingsSave(aReportPage.Settings);
                case PageType.TreeMap:
                    return aDesignerPage.SettingsSave(aReportPage.TreeMapSettings);
                case PageType.Scatter:
                    return aDesignerPage.SettingsSave(aReportPage.ScatterSettings);
                default:
                    throw new ExceptionFramework("PageType not implemented", ExceptionKind.NotSupported);
            }
        }

        /// <summary>
        /// Validates page settings XML against the ReportPage.xsd schema embedded in the assembly
        /// and logs every problem. Settings longer than ten characters lose five characters at each
        /// end and are wrapped in a namespaced ReportPage element with a type-specific root.
        /// Example: "&lt;Page&gt;abc&lt;/Page&gt;" becomes "&lt;TablePage&gt;abc&lt;/TablePage&gt;"
        /// inside the wrapper. Problems are only logged, never shown; malformed XML makes
        /// XmlReader.Read throw an XmlException, which this method does not catch.
        /// </summary>
        private void _ValidationReportShow(String aSettings, IReportPage aReportPage)
        {
            if (aSettings == null)
                return;
            String lRootName = null;
            switch (aReportPage.PageType)
            {
                case PageType.Scatter:
                    lRootName = "ScatterPage";
                    break;
                case PageType.Table:
                    lRootName = "TablePage";
                    break;
                case PageType.TreeMap:
                    lRootName = "TreemapPage";
                    break;
            }
            // "Page".Length + 1 is 5, the length of "<Page" and of "Page>".
            Int32 lTagLength = "Page".Length + 1;
            if (aSettings != null && aSettings.Length > 2 * lTagLength)
                aSettings = String.Format("<n1:ReportPage xmlns:n1=\"{2}\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><{0}{1}{0}></n1:ReportPage>",
                    lRootName, aSettings.Substring(lTagLength, aSettings.Length - 2 * lTagLength), "http://www.reportschema.example");
            XmlReaderSettings lXmlReaderSettings = new XmlReaderSettings();
            lXmlReaderSettings.ValidationType = ValidationType.Schema;
            lXmlReaderSettings.Schemas.Add("http://www.reportschema.example", XmlReader.Create(typeof(Designer).Assembly.GetManifestResourceStream(
                "LorsaZo.Schemas.ReportPage.xsd")));
            StringBuilder lString = new StringBuilder();
            Int32 lLinesCount = 0;
            lXmlReaderSettings.ValidationEventHandler += delegate (Object aSender, ValidationEventArgs aEventlArgs)
            {
                lString.AppendLine("Validation notification:");
                lString.AppendLine("Message: " + aEventlArgs.Message);
                lString.AppendLine("Severity: " + aEventlArgs.Severity);
                // lLinesCount counts reader nodes already read, not text lines, so Place is a node
                // position.
                lString.AppendLine("Place: " + lLinesCount);
                lString.AppendLine("Exception:");
                lString.AppendLine(ExceptionUtils.ToString(aEventlArgs.Exception));
                lString.AppendLine("------------------------------------------------------------------");
            };
            XmlReader lReader = XmlReader.Create(new StringReader(aSettings), lXmlReaderSettings);
            while (lReader.Read())
                lLinesCount++;
            if (lString.Length > 0)
            {
                lString.AppendLine("PageSettings:");
                lString.AppendLine(aSettings);
                AlviRen.Instance.Write(new LogRecord(_LogSource("Designer.SettingsValidate()", aReportPage), LogLevel.Error,
                    "Error(s) occurs while validate settings", lString.ToString()));
            }
        }

        /// <summary>
        /// Renumbers SortOrder in current tab order, with separate counters for custom and
        /// non-custom pages, and sets IsQuickDirty only on pages whose order changed. Example: tabs
        /// A(admin), B(custom), C(admin), D(custom) give A=0, C=1, B=0, D=1.
        /// </summary>
        private void _TabPagesNonAdminReportOrderUpdate()
        {
            Int32 lNonCustomOrder = 0,
                lCustomOrder = 0;
            foreach (XtraTabPage lTabPage in this._TabControl.TabPages)
            {
                IReportPage lReportPage = (IReportPage)lTabPage.Tag;
                Int32 lOrder = lReportPage.IsCustom ? lCustomOrder++ : lNonCustomOrder++;
                if (lReportPage.SortOrder != lOrder)
                {
                    lReportPage.SortOrder = lOrder;
                    lReportPage.IsQuickDirty = true;
                }
            }
        }

        /// <summary>
        /// Keeps the StatusBar toggle in step when the status bar is shown or hidden from outside
        /// the designer.
        /// </summary>
        private void StatusBar_VisibleChanged(Object aSender, EventArgs aEventArgs)
        {
            this.Actions.Selected("StatusBar", this.ShowInfo.BarInfo.BarManager.StatusBar.Visible);
        }

        private void _StatusBarClear()
        {
            this._StatusBarUpdate(false, 0, 0);
        }

        /// <summary>
        /// Shows both counters with fresh text, or hides them; Hint and Caption carry the same
        /// text.
        /// </summary>
        private void _StatusBarUpdate(Boolean aVisible, Int32 aRowsCount, Int32 aColumnsCount)
        {
            if (aVisible)
            {
                this._RowsCount.Hint = this._RowsCount.Caption = this._StatusBarTextGet("Designer_StatusBar_RowsCount", aRowsCount);
                this._ColumnsCount.Hint = this._ColumnsCount.Caption = this._StatusBarTextGet("Designer_StatusBar_ColumnsCount", aColumnsCount);
                this._RowsCount.Visibility = BarItemVisibility.Always;
                this._ColumnsCount.Visibility = BarItemVisibility.Always;
            }
            else
            {
                this._RowsCount.Visibility = BarItemVisibility.Never;
                this._ColumnsCount.Visibility = BarItemVisibility.Never;
            }
        }

        /// <summary>
        /// Formats "&lt;resource text&gt;: &lt;value&gt;", for example a rows label and 120.
        /// </summary>
        private String _StatusBarTextGet(String aResourceID, Object aValue)
        {
            return String.Format("{0}: {1}", this.StringGet(aResourceID), aValue);
        }

        /// <summary>
        /// Rewrites counter texts after a language change, using the selected table page's stored
        /// counts (Second rows, Third columns) or zeros for other pages.
        /// </summary>
        private void _StatusBarTextUpdate()
        {
            Int32 lRowsCount = 0,
                lColumnsCount = 0;
            if (this._TabControl.SelectedTabPage != null && this._TabControl.SelectedTabPage.Controls.Count > 0)
            {
                DesignerPage lTablePage = this._TabControl.SelectedTabPage.Controls[0] as DesignerPage;
                if (lTablePage != null)
                {
                    lRowsCount = lTablePage.StatusBarRowsColumnsInfo.Second;
                    lColumnsCount = lTablePage.StatusBarRowsColumnsInfo.Third;
                }
            }
            this._RowsCount.Hint = this._RowsCount.Caption = this._StatusBarTextGet("Designer_StatusBar_RowsCount", lRowsCount);
            this._ColumnsCount.Hint = this._ColumnsCount.Caption = this._StatusBarTextGet("Designer_StatusBar_ColumnsCount", lColumnsCount);
        }

        /// <summary>
        /// Ends a drag. If the tab's position counted from the first custom page differs from where
        /// it started, every page is renumbered and the report is flagged changed; the drag state
        /// is always cleared.
        /// </summary>
        private void _TabControl_DragDrop(Object aSender, DragEventArgs aEventArgs)
        {
            if (this._DraggedTabPage == null)
                return;
            XtraTabControl lTabControl = aSender as XtraTabControl;
            if (lTabControl != null)
            {
                Int32 lOrder = lTabControl.TabPages.IndexOf(this._DraggedTabPage) - this._ReportPages.NonCustomPagesCount;
                if (this._DraggedPageOrder != lOrder)
                {
                    this._TabPagesNonAdminReportOrderUpdate();
                    this._ReportChangedCheck();
                }
            }
            this._DraggedTabPage = null;
        }

        /// <summary>
        /// Restores a tab dragged out of the control to its starting index, NonCustomPagesCount +
        /// _DraggedPageOrder. Example: two non-custom pages, order 1, so start index 3; from index
        /// 5 Move(3) is used, from index 2 Move(4), following the same left/right convention as
        /// DragOver.
        /// </summary>
        private void _TabControl_DragLeave(Object aSender, EventArgs aEventArgs)
        {
            if (this._DraggedTabPage == null)
                return;
            XtraTabControl lTabControl = aSender as XtraTabControl;
            if (lTabControl != null)
            {
                Int32 lOriginalIndex = this._ReportPages.NonCustomPagesCount + this._DraggedPageOrder;
                Int32 lIndex = lTabControl.TabPages.IndexOf(this._DraggedTabPage);
                if (lOriginalIndex != lIndex)
                    lTabControl.TabPages.Move(lOriginalIndex < lIndex ? lOriginalIndex : lOriginalIndex + 1, this._DraggedTabPage);
            }
            this._DraggedTabPage = null;
        }

        /// <summary>
        /// Moves the dragged tab live under the cursor. The drop is refused unless the target is
        /// custom or the user is an admin. Moving left passes the target index, moving right passes
        /// target + 1. Example: dragged at 1 over target 3 calls Move(4); over target 0 calls
        /// Move(0).
        /// </summary>
        private void _TabControl_DragOver(Object aSender, DragEventArgs aEventArgs)
        {
            aEventArgs.Effect = DragDropEffects.None;
            if (this._DraggedTabPage == null)
                return;
            XtraTabControl lTabControl = aSender as XtraTabControl;
            if (lTabControl != null)
            {
                XtraTabPage lTargetPage = lTabControl.CalcHitInfo(lTabControl.PointToClient(new Point(aEventArgs.X, aEventArgs.Y))).Page;
                if (lTargetPage != null && (MideLia.IsAdminUser || ((IReportPage)lTargetPage.Tag).IsCustom))
                {
                    Int32 lDraggedIndex = lTabControl.TabPages.IndexOf(this._DraggedTabPage);
                    Int32 lTargetIndex = lTabControl.TabPages.IndexOf(lTargetPage);
                    if (lDraggedIndex != lTargetIndex)
                        lTabControl.TabPages.Move(lTargetIndex < lDraggedIndex ? lTargetIndex : lTargetIndex + 1, this._DraggedTabPage);
                    aEventArgs.Effect = DragDropEffects.Move;
                }
            }
        }

        /// <summary>
        /// Records the drag start point and the tab under it. Non-admins cannot drag non-custom
        /// tabs, so those leave _DraggedTabPage null.
        /// </summary>
        private void _TabControl_MouseDown(Object aSender, MouseEventArgs aEventArgs)
        {
            this._DragStartPosition = aEventArgs.Location;
            XtraTabControl lTabControl = aSender as XtraTabControl;
            if (lTabControl != null)
            {
                this._DraggedTabPage = lTabControl.CalcHitInfo(this._DragStartPosition).Page;
                if (this._DraggedTabPage != null && !MideLia.IsAdminUser && !((IReportPage)this._DraggedTabPage.Tag).IsCustom)
                    this._DraggedTabPage = null;
                if (this._DraggedTabPage != null)
                    this._DraggedPageOrder = lTabControl.TabPages.IndexOf(this._DraggedTabPage) - this._ReportPages.NonCustomPagesCount;
            }
        }

        /// <summary>
        /// Starts a drag only with the left button held, a tab recorded and movement beyond the
        /// system drag threshold on either axis.
        /// </summary>
        private void _TabControl_MouseMove(Object aSender, MouseEventArgs aEventArgs)
        {
            if (aEventArgs.Button == MouseButtons.Left && this._DraggedTabPage != null &&
                (Math.Abs(aEventArgs.X - this._DragStartPosition.X) > SystemInformation.DragSize.Width ||
                Math.Abs(aEventArgs.Y - this._DragStartPosition.Y) > SystemInformation.DragSize.Height))
                this._TabControl.DoDragDrop(aSender, DragDropEffects.Move);
        }

        /// <summary>
        /// A right click outside a tab switch opens the popup menu; SaveToNRP is enabled only when
        /// the selected page has a temporary data stream and IsActual is true. Any pending drag is
        /// cleared.
        /// </summary>
        private void _TabControl_MouseUp(Object aSender, MouseEventArgs aEventArgs)
        {
            if (aEventArgs.Button == MouseButtons.Right && !this._IsPageLoading && !this._IsPageChanging)
            {
                Boolean lCanSave = false;
                if (this._TabControl.SelectedTabPage != null)
                {
                    IDesignerPage lDesignerPage = (IDesignerPage)this._TabControl.SelectedTabPage.Controls[0];
                    lCanSave = lDesignerPage.TmpFileNameStream != null && lDesignerPage.IsActual;
                }
                this.Actions.Enable("SaveToNRP", lCanSave);
                this._PopupMenu.ShowPopup(this.ShowInfo.BarInfo.BarManager, this._TabControl.PointToScreen(new Point(aEventArgs.X, aEventArgs.Y)));
            }
            this._DraggedTabPage = null;
        }

        /// <summary>
        /// Runs after the selection changed, under _IsPageChanging. Delete, InitParams and Rename
        /// are enabled for custom pages or for admins allowed to edit the report; TransformToTable
        /// shows for non-table pages when pages are allowed. The previous page is deinitialized and
        /// disposed if it was removed from the control. When the designer is initialized the new
        /// page is loaded if needed, initialized and its data loaded; status counters come from
        /// table pages and are cleared otherwise.
        /// </summary>
        private void _TabControl_SelectedPageChanged(Object aSender, TabPageChangedEventArgs aEventArgs)
        {
            this._IsPageChanging = true;
            try
            {
                Boolean lCanEdit = aEventArgs.Page != null && (MideLia.IsAdminUser && this._Report.CanAdminUserEdit ||
                    ((IReportPage)aEventArgs.Page.Tag).IsCustom);
                this.Actions.Enable("Delete", lCanEdit);
                this.Actions.Enable("InitParams", lCanEdit);
                this.Actions.Enable("Rename", lCanEdit);
                this.Actions.Visible("TransformToTable", MideLia.PagesAllowed && aEventArgs.Page != null &&
                    ((IReportPage)aEventArgs.Page.Tag).PageType != PageType.Table);
                this._ActionsCheckUpdate(false);
                if (aEventArgs.PrevPage != null)
                {
                    ((IDesignerPage)aEventArgs.PrevPage.Controls[0]).Deinitialize();
                    if (aEventArgs.PrevPage.TabControl == null)
                        aEventArgs.PrevPage.Dispose();
                }
                if (aEventArgs.Page != null)
                {
                    IDesignerPage lDesignerPage = (IDesignerPage)aEventArgs.Page.Controls[0];
                    if (this._IsInitialized)
                    {
                        if (!lDesignerPage.IsPageLoad)
                            lDesignerPage.PageLoad();
                        lDesignerPage.Initialize();
                        lDesignerPage.DataLoad();
                    }
                    if (lDesignerPage is DesignerPage)
                    {
                        Triplet<Boolean, Int32, Int32> lInfo = ((DesignerPage)lDesignerPage).StatusBarRowsColumnsInfo;
                        this._StatusBarUpdate(lInfo.First, lInfo.Second, lInfo.Third);
                    }
                    else
                        this._StatusBarClear();
                }
            }
            finally
            {
                this._IsPageChanging = false;
            }
        }

        /// <summary>
        /// Cancels a switch requested while another switch or a page load is running. Otherwise,
        /// when initialized, loads the target page under a wait cursor before the switch completes;
        /// the finally block resets the cursor and flag even if loading throws.
        /// </summary>
        private void _TabControl_SelectedPageChanging(Object aSender, TabPageChangingEventArgs aEventArgs)
        {
            if (this._IsPageChanging || this._IsPageLoading)
            {
                aEventArgs.Cancel = true;
                return;
            }
            if (this._IsInitialized && aEventArgs.Page != null)
            {
                this._IsPageLoading = true;
                this.CursorSwitch(Cursors.WaitCursor);
                try
                {
                    ((IDesignerPage)aEventArgs.Page.Controls[0]).PageLoad();
                }
                finally
                {
                    this.CursorRestore();
                    this._IsPageLoading = false;
                }
            }
        }

        /// <summary>
        /// Enables page commands when at least one tab exists and disables them when none remain;
        /// Print, Delete, InitParams and Rename are only disabled here, their enabling happens
        /// elsewhere.
        /// </summary>
        private void TabPages_CollectionChanged(Object aSender, CollectionChangeEventArgs aEventArgs)
        {
            if (this._TabControl.TabPages.Count > 0)
            {
                this.Actions.Enable("Copy", true);
                this.Actions.Enable("Description", true);
                this.Actions.Enable("SaveAllToNRP", true);
                if (MideLia.ModuleType != ModuleType.mtLocalViewer)
                    this.Actions.Enable("SaveAllToCUB", true);
                this.Actions.Enable("TransformToTable", true);
            }
            else
            {
                this.Actions.Enable("Copy", false);
                this.Actions.Enable("Delete", false);
                this.Actions.Enable("Description", false);
                this.Actions.Enable("InitParams", false);
                this.Actions.Enable("Print", false);
                this.Actions.Enable("Rename", false);
                this.Actions.Enable("SaveAllToNRP", false);
                if (MideLia.ModuleType != ModuleType.mtLocalViewer)
                    this.Actions.Enable("SaveAllToCUB", false);
                this.Actions.Enable("TransformToTable", false);
            }
        }

        /// <summary>
        /// Exports pages to a .nrp file. Each tab is marked exportable only with a temporary data
        /// stream, IsActual true and, for tree maps, an unexpired trial; others carry a refresh
        /// message. After the export and file dialogs it writes two signature bytes, a 7 and a mode
        /// byte: 0 plain, 1 zip, 3 zip with password. Compressed output goes to a single "Data" zip
        /// entry. The XML is a root element with one Page element per chosen page. Any error is
        /// shown in a message box.
        /// </summary>
        internal void ExportToNRP(Boolean aAllPages)
        {
            using (ExportForm lExportForm = new ExportForm())
            {
                Triplet<XtraTabPage, Boolean, String>[] lPages = new Triplet<XtraTabPage, Boolean, String>[this._TabControl.TabPages.Count];
                for (Int32 i = 0; i < this._TabControl.TabPages.Count; i++)
                {
                    IDesignerPage lDesignerPage = (IDesignerPage)this._TabControl.TabPages[i].Controls[0];
                    lPages[i] = new Triplet<XtraTabPage, Boolean, String>(this._TabControl.TabPages[i], lDesignerPage.TmpFileNameStream != null, null);
                    lPages[i].Second &= lDesignerPage.IsActual;
                    if (lPages[i].Second)
                    {
                        TreeMapPage lTreeMapPage = lDesignerPage as TreeMapPage;
                        if (lTreeMapPage != null && lTreeMapPage.OlapTreeMap.TrialEnd)
                            lPages[i].Second = false;
                    }
                    if (!lPages[i].Second)
                        lPages[i].Third = ResourceUtils.StringGet("Designer_MSG_DoRefreshedData", this.ResourceAssembly);
                }
                // aAllPages is false for SaveToNRP from the popup and true for SaveAllToNRP.
                lExportForm.Initialize(lPages, this._TabControl.SelectedTabPage, aAllPages);
                if (lExportForm.ShowDialog(this) != DialogResult.OK)
                    return;
                using (SaveFileDialog lDialog = new SaveFileDialog())
                {
                    lDialog.DefaultExt = "nrp";
                    lDialog.FileName = StringUtils.FileNameEncode(this.Text + ".nrp");
                    lDialog.Filter = ResourceUtils.StringGet("Designer_Dialog_SaveToNRPFilter", this.ResourceAssembly);
                    lDialog.OverwritePrompt = true;
                    if (lDialog.ShowDialog(this) != DialogResult.OK)
                        return;
                    try
                    {
                        Stream lStream = new FileStream(lDialog.FileName, FileMode.Create, FileAccess.Write, FileShare.Write);
                        try
                        {
                            // Signature bytes come from LorsaZoDefs.NRP_SIGNATURE, each
                            // truncated to a byte.
                            lStream.WriteByte((Byte)LorsaZoDefs.NRP_SIGNATURE.First);
                            lStream.WriteByte((Byte)LorsaZoDefs.NRP_SIGNATURE.Second);
                            lStream.WriteByte(7);
                            if (lExportForm.CompressionLevel != CompressionLevel.clNone)
                            {
                                Boolean lHasPassword = lExportForm.Password.Length > 0;
                                lStream.WriteByte(lHasPassword ? (Byte)3 : (Byte)1);
                                ZipOutputStream lZipStream;
                                // From here lStream is the zip stream; with IsStreamOwner true,
                                // disposing it in the finally block also closes the file.
                                lStream = lZipStream = new ZipOutputStream(lStream);
                                if (lHasPassword)
                                    lZipStream.Password = lExportForm.Password;
                                lZipStream.IsStreamOwner = true;
                                // The compression level enum value is passed directly as the zip
                                // level.
                                lZipStream.SetLevel((Int32)lExportForm.CompressionLevel);
                                lZipStream.PutNextEntry(new ZipEntry("Data"));
                            }
                            else
                                lStream.WriteByte(0);
                            using (XmlWriter lXmlWriter = new XmlTextWriter(lStream, Encoding.UTF8))
                            {
                                lXmlWriter.WriteStartElement("root");
                                foreach (XtraTabPage lTabPage in lExportForm.SelectedPages)
                                {
                                    IDesignerPage lDesignerPage = (IDesignerPage)lTabPage.Controls[0];
                                    XmlDocument lXmlDocument = new XmlDocument();
                                    lXmlDocument.XmlResolver = null;
                                    // Each *WriteXML helper writes attributes first and ends with
                                    // WriteEndElement, which closes this Page element.
                                    lXmlWriter.WriteStartElement("Page");
                                    lXmlWriter.WriteAttributeString("Name", lTabPage.Text);
                                    if (lDesignerPage is DesignerPage)
                                    {
                                        lXmlDocument.LoadXml(lDesignerPage.SettingsSave(new ReportPageSettings()));
                                        TableWriteXML(lXmlDocument, lXmlWriter, lDesignerPage);
                                    }
                                    else if (lDesignerPage is TreeMapPage)
                                    {
                                        lXmlDocument.LoadXml(lDesignerPage.SettingsSave(new TreeMapReportPageSettings()));
                                        TreeMapWriteXML(lXmlDocument, lXmlWriter, lDesignerPage);
                                    }
                                    else if (lDesignerPage is ScatterPage)
                                    {
                                        lXmlDocument.LoadXml(lDesignerPage.SettingsSave(new ScatterReportPageSettings(true)));
                                        ScatterWriteXML(lXmlDocument, lXmlWriter, lDesignerPage);
                                    }
                                    else
                                        throw new ExceptionFramework("Page type not implemented", ExceptionKind.NotSupported);
                                }
                                lXmlWriter.WriteEndElement();
                            }
                        }
                        finally
                        {
                            lStream.Dispose();
                        }
                    }
                    catch (Exception lException)
                    {
                        AdvancedMessageBox.Show(this, ResourceUtils.StringFormat(this.ResourceAssembly, "Designer_MSG_ErrorExportingData", lException.Message),
                            null, MessageBoxButtons.OK, MessageBoxIcon.Error, ExceptionUtils.ToStringConditional(lException));
                    }
                }
            }
        }

        /// <summary>
        /// Worker body for CubeInit; the access test's result becomes the worker result.
        /// </summary>
        private void _CubeSecurityCheck(BackgroundWorkerEx aSender, DoWorkEventArgs aEventArgs)
        {
            aEventArgs.Result = SecurityManager.Instance.TestData(this._CubeInfo.ServerInfoGet(), this._AccessInfo, this._CubeInfo.DB, this._CubeInfo.Cube);
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Detaches the handlers attached in the constructor and ControlsInit and disposes the
        /// action collection inside a layout suspension. Drag handlers are removed by Deinitialize
        /// instead.
        /// </summary>
        protected override void Dispose(Boolean aDisposing)
        {
            if (aDisposing)
            {
                this.SuspendLayout();
                try
                {
                    this._TabControl.SelectedPageChanging -= new TabPageChangingEventHandler(_TabControl_SelectedPageChanging);
                    this._TabControl.SelectedPageChanged -= new TabPageChangedEventHandler(_TabControl_SelectedPageChanged);
                    this._DimensionsMeasures.EventCalculatedMeasureChanged -= this.CalculationItemsCheckUpdate;
                    this._DimensionsMeasures.EventCalculatedSetChanged -= this.CalculationItemsCheckUpdate;
                    this._DimensionsMeasures.EventCalculatedMembersChanged -= this.CalculationItemsCheckUpdate;
                    this._DimensionsMeasures.EventMeasureDoubleClick -= this.MeasureDoubleClick;
                    this._TabControl.TabPages.CollectionChanged -= this.TabPages_CollectionChanged;
                    this.ShowInfo.BarInfo.BarManager.ShortcutItemClick -= this.BarManager_ShortcutItemClick;
                    if (this._Actions != null)
                        ((IDisposable)this._Actions).Dispose();
                }
                finally
                {
                    this.ResumeLayout(false);
                }
            }
            base.Dispose(aDisposing);
        }

        /// <summary>
        /// After the base text refresh, tooltips and status bar texts are rebuilt because they are
        /// formatted from resources.
        /// </summary>
        protected override void LanguageUpdate()
        {
            base.LanguageUpdate();
            foreach (XtraTabPage lTabPage in this._TabControl.TabPages)
            {
                IReportPage lReportPage = (IReportPage)lTabPage.Tag;
                lTabPage.Tooltip = lReportPage.IsCustom && !String.IsNullOrEmpty(lReportPage.UserCreatedNameFull) ? ResourceUtils.StringFormat(this.ResourceAssembly,
                    "Designer_ToolTip_CustomPage", lReportPage.UserCreatedNameFull) : ResourceUtils.StringGet("Designer_ToolTip_AdminPage", this.ResourceAssembly);
            }
            this._StatusBarTextUpdate();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Decides whether the designer may close, saving on request. A deleted version or an admin
        /// without edit rights closes at once. Up to one Yes/No/Cancel prompt is shown: first for
        /// dirty calculated members, else at the first changed page, else for dirty page
        /// collections. No closes without saving, Cancel keeps the designer open, and Yes saves
        /// calculated members and report pages. A report deleted meanwhile shows a message and
        /// still allows closing.
        /// </summary>
        public Boolean CanClose()
        {
            Tracer.EnterMethod("Designer.CanClose");
            if (this._ReportVersion.DeletedCheck())
                return true;
            if (MideLia.IsAdminUser && !this._Report.CanAdminUserEdit)
                return true;

            Boolean lSave = false;
            ICalculatedMembers lCalculatedMembers = this._DimensionsMeasures.CalculatedMembersGet();
            if (lCalculatedMembers.IsDirty)
                switch (AdvancedMessageBox.Show(this, ResourceUtils.StringFormat(this.ResourceAssembly, "Designer_MSG_SaveChanges", this.Text), null,
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        lSave = true;
                        break;
                    case DialogResult.No:
                        return true;
                    default:
                        return false;
                }
            // Calculated members are saved before any page settings are examined.
            if (lSave)
                try
                {
                    lCalculatedMembers.Save();
                }
                catch (ExceptionBusinessObjectNotExists lException)
                {
                    this._ReportDeletedMessageShow(lException.Message, false);
                    return true;
                }

            foreach (XtraTabPage lTabPage in this._TabControl.TabPages)
            {
                IReportPage lReportPage = (IReportPage)lTabPage.Tag;
                if (!MideLia.IsAdminUser && !lReportPage.IsCustom)
                    continue;
                IDesignerPage lDesignerPage = (IDesignerPage)lTabPage.Controls[0];
                if (!lDesignerPage.IsPageLoad || lReportPage.DeletedCheck())
                    continue;
                String lSettings = lDesignerPage.SettingsSave();
                Boolean lSettingsChanged = !_PageSettingsSettingsEqual(lReportPage.SettingsData, lSettings);
                // IsQuickDirty alone (rename or reorder) on a page that is not otherwise dirty
                // triggers the prompt but needs no DirtyMark.
                if (lSettingsChanged || lReportPage.Options.IsDirty || !lReportPage.IsDirty && lReportPage.IsQuickDirty)
                {
                    // Once the user has answered Yes, later changed pages are saved without asking
                    // again.
                    if (!lSave)
                        switch (AdvancedMessageBox.Show(this, ResourceUtils.StringFormat(this.ResourceAssembly, "Designer_MSG_SaveChanges", this.Text), null,
                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                        {
                            case DialogResult.Yes:
                                lSave = true;
                                break;
                            case DialogResult.No:
                                return true;
                            default:
                                return false;
                        }
                    if (lSettingsChanged)
                    {
                        this._ValidationReportShow(lSettings, lReportPage);
                        lReportPage.SettingsData = lSettings;
                        lReportPage.DirtyMark();
                    }
                    else if (lReportPage.Options.IsDirty)
                        lReportPage.DirtyMark();
                }
            }

            if (this._ReportPages != null && this._ReportPages.IsDirty && !lSave)
                switch (AdvancedMessageBox.Show(this, ResourceUtils.StringFormat(this.ResourceAssembly, "Designer_MSG_SaveChanges", this.Text), null,
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        lSave = true;
                        break;
                    case DialogResult.No:
                        return true;
                    default:
                        return false;
                }
            if (lSave)
                try
                {
                    this._ReportPages.Save();
                }
                catch (ExceptionBusinessObjectNotExists lException)
                {
                    this._ReportDeletedMessageShow(lException.Message, false);
                    return true;
                }
            Tracer.ExitMethod("Designer.CanClose");
            return true;
        }

        /// <summary>
        /// Builds the UI after DataInit: panel controls and their events, the action collection,
        /// toolbar, View menu, Page menu and tab popup. Fixed commands start disabled, stored view
        /// settings and permissions are applied, and one tab per report page is created in tab
        /// order without loading data. The trailing Deinitialize does nothing on the first run
        /// because _IsInitialized starts false.
        /// </summary>
        public void ControlsInit()
        {
            Tracer.EnterMethod("Designer.ControlsInit");
            this.SuspendLayout();
            try
            {
                this._DimensionsMeasures.ControlsInit();
                this._DimensionsMeasures.EventCalculatedMeasureChanged += this.CalculationItemsCheckUpdate;
                this._DimensionsMeasures.EventCalculatedSetChanged += this.CalculationItemsCheckUpdate;
                this._DimensionsMeasures.EventCalculatedMembersChanged += this.CalculationItemsCheckUpdate;
                this._DimensionsMeasures.EventMeasureDoubleClick += this.MeasureDoubleClick;
                this._TabControl.TabPages.CollectionChanged += this.TabPages_CollectionChanged;
                // Must precede PagesBarInitialize and the menu setup, which register their items
                // in this collection.
                this._Actions = new ActionCollection(this);
                this._Bar = this.PagesBarInitialize();

                this._ViewMenu = this.BarManagerHolder.AdvancedBarSubItemCreate();
                this._ViewMenu.ResourceID = "Designer_Menu_View";
                this.Actions.Add(new Action("StatusBar", new ActionItemBarItem(this._MenuItemAdd("Designer_Menu_ViewStatusBar", this._ViewMenu, Images.None))));
                BarItem lDimensionsMeasuresItem = this._MenuItemAdd("Designer_Menu_ViewDimensionsMeasures", this._ViewMenu, Images.None);
                lDimensionsMeasuresItem.ItemShortcut = new BarShortcut(Keys.D | Keys.Control);
                this.Actions.Add(new Action("DimensionsMeasures", new ActionItemBarItem(lDimensionsMeasuresItem)));
                BarItem lMaximizeItem = this._MenuItemAdd("Designer_Menu_ViewMaximize", this._ViewMenu, Images.MaximizeView, BarButtonStyle.Default);
                ApplyPageActionsStyle(lMaximizeItem);
                this.Actions.Add(new Action("Maximize", new ActionItemBarItem(lMaximizeItem)));
                BarItem lMinimizeItem = this._MenuItemAdd("Designer_Menu_ViewMinimize", this._ViewMenu, Images.MinimizeView, BarButtonStyle.Default);
                ApplyPageActionsStyle(lMinimizeItem);
                this.Actions.Add(new Action("Minimize", new ActionItemBarItem(lMinimizeItem)));

                this._PopupMenu = new PopupMenu(this.ShowInfo.BarInfo.BarManager);
                this._PageMenu = this.BarManagerHolder.AdvancedBarSubItemCreate();
                this._PageMenu.ResourceID = "Designer_Menu_Page";
                this._PageMenu.Visibility = !this._IsOnePageMode ? BarItemVisibility.Always : BarItemVisibility.Never;
                if (MideLia.ModuleType != ModuleType.mtDesktop && MideLia.ModuleType != ModuleType.mtLocalViewer)
                {
                    this.Actions.Add(new Action("Save", new ActionItemBarItem(this._MenuItemAdd("Designer_Menu_ReportSave", this._PageMenu, Images.Save, BarButtonStyle.Default))));
                    this.Actions.Add(new Action("Reload", new ActionItemBarItem(this._MenuItemAdd("Designer_Menu_ReportReload", this._PageMenu, Images.Reload, BarButtonStyle.Default))));
                }
                this.Actions.Add(new Action("InitParams", new ActionItemBarItem(this._MenuItemAdd("Designer_Menu_PageInitParams", this._PageMenu, this._PopupMenu, Images.InitParams))));
                this.Actions.Add(new Action("Add", new ActionItemBarItem(this._MenuItemAdd("Designer_Menu_PageAdd", this._PageMenu, this._PopupMenu, Images.Add, true))));
                this.Actions.Add(new Action("Copy", new ActionItemBarItem(this._MenuItemAdd("Designer_Menu_PageCopy", this._PageMenu, this._PopupMenu, Images.Copy))));
                this.Actions.Add(new Action("TransformToTable", new ActionItemBarItem(this._MenuItemAdd("Designer_Menu_PageTransformToTable", this._PageMenu, this._PopupMenu,
                    Images.TransformToTable))));
                this.Actions.Add(new Action("Rename", new ActionItemBarItem(this._MenuItemAdd("Designer_Menu_PageRename", this._PageMenu, this._PopupMenu, Images.Rename))));
                this.Actions.Add(new Action("Delete", new ActionItemBarItem(this._MenuItemAdd("Designer_Menu_PageDelete", this._PageMenu, this._PopupMenu, Images.Delete))));
                this.Actions.Add(new Action("Description", new ActionItemBarItem(this._MenuItemAdd("Designer_Menu_PageDescription", this._PageMenu, this._PopupMenu,
                    Images.None, true))));
                this.Actions.Add(new Action("SaveAllToNRP", new ActionItemBarItem(this._MenuItemAdd("Designer_Menu_PageSaveNRP", this._PageMenu, Images.SaveToNRP,
                    BarButtonStyle.Default))));
                // SaveToNRP has its own item placed only in the popup, unlike SaveAllToNRP, which
                // sits in the Page menu.
                AdvancedBarButtonItem lSaveToNRPItem = this.BarManagerHolder.AdvancedBarButtonItemCreate();
                lSaveToNRPItem.ResourceID = "Designer_Menu_PageSaveNRP";
                lSaveToNRPItem.Glyph = _Images[(Int32)Images.SaveToNRP];
                lSaveToNRPItem.ButtonStyle = BarButtonStyle.Default;
                this._PopupMenu.AddItem(lSaveToNRPItem).BeginGroup = false;
                this.Actions.Add(new Action("SaveToNRP", new ActionItemBarItem(lSaveToNRPItem)));
                if (MideLia.ModuleType != ModuleType.mtLocalViewer)
                    this.Actions.Add(new Action("SaveAllToCUB", new ActionItemBarItem(this._MenuItemAdd("Designer_Menu_PageSaveCUB", this._PageMenu, Images.SaveToCUB,
                        BarButtonStyle.Default))));
                this.Actions.Add(new Action("Print", new ActionItemBarItem(this._MenuItemAdd("Designer_Menu_PagePrint", this._PageMenu, this._PopupMenu, Images.Print))));
                // Recorded after the last fixed command so that later links are one per page.
                this._PageMenuFixedItemsCount = this._PageMenu.ItemLinks.Count;

                this.Actions.Enable("Copy", false);
                this.Actions.Enable("TransformToTable", false);
                this.Actions.Enable("Delete", false);
                this.Actions.Enable("Description", false);
                this.Actions.Enable("Print", false);
                this.Actions.Enable("InitParams", false);
                this.Actions.Enable("Rename", false);
                this.Actions.Enable("SaveToNRP", false);
                this.Actions.Enable("SaveAllToNRP", false);
                if (MideLia.ModuleType != ModuleType.mtLocalViewer)
                    this.Actions.Enable("SaveAllToCUB", false);

                this.ActionsSelectItemsSet();
                this.ApplyAllowedActions();
                // Tabs are created with aSelectPage false, so no page loads data until Initialize
                // or a tab switch.
                if (this._ReportPagesInTabOrder.Length > 0)
                    foreach (IReportPage lReportPage in this._ReportPagesInTabOrder)
                        this._NewPage(lReportPage, false, false);
                this.ShowInfo.BarInfo.BarManager.ShortcutItemClick += this.BarManager_ShortcutItemClick;
            }
            finally
            {
                this.ResumeLayout();
            }
            this.Deinitialize();
            Tracer.ExitMethod("Designer.ControlsInit");
        }

        public void DataInit(ASAccessInfo aAccessInfo, LorsaZo.Business.Interface.IReportVersion aReportVersion, ICubeInfo aCubeInfo,
            LorsaZo.Business.Interface.IReport aReport)
        {
            this.DataInit(aAccessInfo, aReportVersion, aCubeInfo, aReport, null);
        }

        /// <summary>
        /// Stores report, version, access and cube, builds role restrictions and initializes the
        /// panel with them. Admins get every page of the version, other users their own set. The
        /// pages are copied into an array and sorted with the report pages' own comparison to give
        /// tab order, and each page's stored settings are schema-checked and logged.
        /// </summary>
        public void DataInit(ASAccessInfo aAccessInfo, LorsaZo.Business.Interface.IReportVersion aReportVersion, ICubeInfo aCubeInfo,
            LorsaZo.Business.Interface.IReport aReport, IEnumerable<RoleRestrictionsSettings> aRoleRestrictionsSettingsList)
        {
            Tracer.EnterMethod("Designer.DataInit");
            this._Report = aReport;
            this._ReportVersion = aReportVersion;
            this._AccessInfo = aAccessInfo;
            this._CubeInfo = aCubeInfo;
            this._RestrictionsSetup(aCubeInfo, aRoleRestrictionsSettingsList);
            this._DimensionsMeasures.DataInit(this._AccessInfo, this._ReportVersion, this._CubeInfo, this._DimensionsRestrictions, this._MeasuresRestrictions,
                this._KPIsRestrictions, this._CalculationsRestrictions, this.ShowInfo.BarInfo.BarManager);
            if (MideLia.IsAdminUser)
                this._ReportPages = this._ReportVersion.ReportPagesGet(this._ReportVersion.ID);
            else
                this._ReportPages = this._ReportVersion.ReportPagesGet(this._ReportVersion.ID, MideLia.ActiveUserID);
            this._ReportPagesInTabOrder = new Object[((IDictionary)this._ReportPages).Values.Count];
            ((IDictionary)this._ReportPages).Values.CopyTo(this._ReportPagesInTabOrder, 0);
            Array.Sort(this._ReportPagesInTabOrder);
            foreach (IReportPage lReportPage in this._ReportPagesInTabOrder)
                this._ValidationReportShow(lReportPage.SettingsData, lReportPage);
            Tracer.ExitMethod("Designer.DataInit");
        }

        /// <summary>
        /// Loads data for the selected page; with no tab it performs Add so an empty report opens
        /// with the new-page dialog.
        /// </summary>
        public void DataLoad()
        {
            Tracer.EnterMethod("Designer.DataLoad");
            if (this._TabControl.SelectedTabPage != null)
                ((IDesignerPage)this._TabControl.SelectedTabPage.Controls[0]).DataLoad();
            else
                ((IActionListener)this).ActionPerform("Add", null);
            Tracer.ExitMethod("Designer.DataLoad");
        }

        /// <summary>
        /// Declared with new, so calls through a ModuleBase reference run the base method, not this
        /// one. Does nothing unless initialized; otherwise it detaches the status bar items, hides
        /// the toolbar, removes the menus, drops drag and mouse handlers, detaches grid handlers
        /// and deinitializes the selected page.
        /// </summary>
        public new void Deinitialize()
        {
            Tracer.EnterMethod("Designer.Deinitialize");
            if (this._IsInitialized)
            {
                this._IsInitialized = false;
                base.Deinitialize();
                this.SuspendLayout();
                try
                {
                    if (this.ShowInfo.BarInfo.BarManager.StatusBar != null)
                    {
                        this.ShowInfo.BarInfo.BarManager.StatusBar.VisibleChanged -= this.StatusBar_VisibleChanged;
                        this.ShowInfo.BarInfo.StatusBarItemRemove(this._RowsCount);
                        this.ShowInfo.BarInfo.StatusBarItemRemove(this._ColumnsCount);
                    }
                    this._Bar.Visible = false;
                    this.ShowInfo.BarInfo.ItemRemove(this._PageMenu);
                    this.ShowInfo.BarInfo.ItemRemove(this._ViewMenu);
                    this._TabControl.DragDrop -= this._TabControl_DragDrop;
                    this._TabControl.DragLeave -= this._TabControl_DragLeave;
                    this._TabControl.DragOver -= this._TabControl_DragOver;
                    this._TabControl.MouseDown -= this._TabControl_MouseDown;
                    this._TabControl.MouseMove -= this._TabControl_MouseMove;
                    this._TabControl.MouseUp -= this._TabControl_MouseUp;
                    foreach (XtraTabPage lTabPage in this._TabControl.TabPages)
                    {
                        DesignerPage lTablePage = lTabPage.Controls[0] as DesignerPage;
                        if (lTablePage != null)
                            lTablePage.EventGridPropertyChanged -= this._LogisticPageControlPropertyChanged;
                    }
                    if (this._TabControl.SelectedTabPage != null)
                        ((IDesignerPage)this._TabControl.SelectedTabPage.Controls[0]).Deinitialize();
                }
                finally
                {
                    this.ResumeLayout();
                }
            }
            Tracer.ExitMethod("Designer.Deinitiaize");
        }

        /// <summary>
        /// Declared with new like Deinitialize. Does nothing when already initialized. Otherwise it
        /// shows the toolbar, inserts menus and status items, attaches drag and grid handlers, sets
        /// InitializeData on every page on the very first call, and loads and initializes the
        /// selected page before marking the designer initialized.
        /// </summary>
        public new void Initialize()
        {
            Tracer.EnterMethod("Designer.Initialize");
            if (!this._IsInitialized)
            {
                base.Initialize();
                this.SuspendLayout();
                try
                {
                    if (this.ShowInfo.BarInfo.BarManager.StatusBar != null)
                        this.ShowInfo.BarInfo.BarManager.StatusBar.VisibleChanged += this.StatusBar_VisibleChanged;
                    this._Bar.Visible = true;
                    this.ShowInfo.BarInfo.ItemInsert(this._PageMenu);
                    this.ShowInfo.BarInfo.ItemInsert(this._ViewMenu);
                    this.ShowInfo.BarInfo.StatusBarItemAdd(this._RowsCount);
                    this.ShowInfo.BarInfo.StatusBarItemAdd(this._ColumnsCount);
                    this._TabControl.DragDrop += this._TabControl_DragDrop;
                    this._TabControl.DragLeave += this._TabControl_DragLeave;
                    this._TabControl.DragOver += this._TabControl_DragOver;
                    this._TabControl.MouseDown += this._TabControl_MouseDown;
                    this._TabControl.MouseMove += this._TabControl_MouseMove;
                    this._TabControl.MouseUp += this._TabControl_MouseUp;
                    foreach (XtraTabPage lTabPage in this._TabControl.TabPages)
                    {
                        IDesignerPage lDesignerPage = (IDesignerPage)lTabPage.Controls[0];
                        if (this._IsFirstInitialize)
                            lDesignerPage.InitializeData = true;
                        DesignerPage lTablePage = lDesignerPage as DesignerPage;
                        if (lTablePage != null)
                            lTablePage.EventGridPropertyChanged += this._LogisticPageControlPropertyChanged;
                    }
                    this._IsFirstInitialize = false;
                    if (this._TabControl.SelectedTabPage != null)
                    {
                        IDesignerPage lDesignerPage = (IDesignerPage)this._TabControl.SelectedTabPage.Controls[0];
                        // The page load here passes false, unlike the parameterless PageLoad used
                        // in tab switches.
                        lDesignerPage.PageLoad(false);
                        lDesignerPage.Initialize();
                    }
                    this._IsInitialized = true;
                }
                finally
                {
                    this.ResumeLayout();
                }
            }
            Tracer.ExitMethod("Designer.Initialize");
        }

        public void MDXShow()
        {
            if (this._TabControl.SelectedTabPage != null)
                ((IDesignerPage)this._TabControl.SelectedTabPage.Controls[0]).MDXShow();
        }

        /// <summary>
        /// Delegates to the panel, which creates the calculation from aState.
        /// </summary>
        public DesignerCalculationObject QuickCalculationAdd(Object aState)
        {
            return this._DimensionsMeasures.QuickCalculationAdd(aState);
        }

        public void Redo()
        {
            ((IActionListener)this).ActionPerform("Redo", null);
        }

        /// <summary>
        /// Forces a data refresh of the selected page; without a selected tab nothing happens.
        /// </summary>
        public void RefreshDesigner()
        {
            if (this._TabControl.SelectedTabPage == null)
                return;
            IDesignerPage lDesignerPage = (IDesignerPage)this._TabControl.SelectedTabPage.Controls[0];
            if (lDesignerPage != null)
                lDesignerPage.DataUpdate(true);
        }

        public void SaveAll()
        {
            ((IActionListener)this).ActionPerform("Save", null);
        }

        public void SetEditPerform(DesignerCalculatedSetObject aCalculatedSet)
        {
            this._DimensionsMeasures.SetEditPerform(aCalculatedSet, false);
        }

        /// <summary>
        /// Propagates a settings change to every page, loaded or not.
        /// </summary>
        public void SettingsChange()
        {
            foreach (XtraTabPage lTabPage in this._TabControl.TabPages)
                ((IDesignerPage)lTabPage.Controls[0]).SettingsChange();
        }

        public void Undo()
        {
            ((IActionListener)this).ActionPerform("Undo", null);
        }
        #endregion

        #region Properties
        public ASAccessInfo AccessInfo
        {
            get { return this._AccessInfo; }
        }

        public ActionCollection Actions
        {
            get { return this._Actions; }
        }

        public Boolean CalculatedMembersValidate
        {
            get { return this._DimensionsMeasures.CalculatedMembersValidate; }
        }

        public List<String> CalculationsRestrictions
        {
            get { return this._CalculationsRestrictions; }
        }

        public ICubeInfo CubeInfo
        {
            get { return this._CubeInfo; }
        }

        public List<String> DimensionsRestrictions
        {
            get { return this._DimensionsRestrictions; }
        }

        public List<String> KPIsRestrictions
        {
            get { return this._KPIsRestrictions; }
        }

        public List<String> MeasuresRestrictions
        {
            get { return this._MeasuresRestrictions; }
        }

        public LorsaZo.Business.Interface.IReport Report
        {
            get { return this._Report; }
        }

        public LorsaZo.Business.Interface.IReportVersion ReportVersion
        {
            get { return this._ReportVersion; }
        }

        /// <summary>
        /// Setting Text also refreshes the Tag of each table page control, which carries the report
        /// title; tree map and scatter controls keep the title they got at creation.
        /// </summary>
        public override String Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                foreach (XtraTabPage lTabPage in this._TabControl.TabPages)
                {
                    DesignerPage lTablePage = lTabPage.Controls[0] as DesignerPage;
                    if (lTablePage != null)
                        lTablePage.Tag = value;
                }
            }
        }
        #endregion

        #region Events
        public event EventHandler EventClosing
        {
            add { this.Events.AddHandler(_EventClosing, value); }
            remove { this.Events.RemoveHandler(_EventClosing, value); }
        }

        public event EventHandler EventReload
        {
            add { this.Events.AddHandler(_EventReload, value); }
            remove { this.Events.RemoveHandler(_EventReload, value); }
        }

        public event EventHandler<EventArgsPageChanged> EventReportChanged
        {
            add { this.Events.AddHandler(_EventReportChanged, value); }
            remove { this.Events.RemoveHandler(_EventReportChanged, value); }
        }
        #endregion

        #region From IActionListener
        /// <summary>
        /// Central command dispatcher. Actions.IsAllowed filters first. String keys select a
        /// command; any other key, such as the hash-code keys registered per page, just marks that
        /// action selected. Page commands read the selected tab's Tag and Controls[0]. Commands
        /// that create pages mark the unused new report page deleted when its name dialog is
        /// cancelled.
        /// </summary>
        Object IActionListener.ActionPerform(Object aSender, Object aState)
        {
            if (!this.Actions.IsAllowed(aSender))
                return null;
            if (aSender is String)
                switch ((String)aSender)
                {
                    // The name dialog gets the next free number per page type. The new page's
                    // SortOrder is the number of custom tabs, placing it last among them, and it
                    // is selected immediately.
                    case "Add":
                        {
                            IReportPage lReportPage = (IReportPage)this._ReportPages.New();
                            lReportPage.ReportVersionID = this._ReportVersion.ID;
                            lReportPage.Name = this.StringGet("Common_PageName");
                            lReportPage.IsCustom = !MideLia.IsAdminUser;
                            using (ReportPageNameForm lForm = new ReportPageNameForm(lReportPage, true, this.NameMaxNumsForPageTypesGet()))
                            {
                                if (lForm.ShowDialog(this) == DialogResult.OK)
                                {
                                    lReportPage.SortOrder = this._TabControl.TabPages.Count - this._ReportPages.NonCustomPagesCount;
                                    this._TabControl.SelectedTabPage = this._NewPage(lReportPage, true, true);
                                    this._ReportChangedCheck();
                                }
                                else
                                    lReportPage.DeletedMark();
                            }
                        }
                        break;
                    // The copy takes the source's settings from its live control state, so unsaved
                    // edits are copied, plus its options and copy data. It gets a unique name from
                    // the current tab captions and is inserted after the source or at the end,
                    // then every page is renumbered.
                    case "Copy":
                        {
                            IReportPage lCopiedReportPage = (IReportPage)this._TabControl.SelectedTabPage.Tag;
                            IReportPage lReportPage = (IReportPage)this._ReportPages.New();
                            lReportPage.Initialize(lCopiedReportPage);
                            lReportPage.IsCustom = !MideLia.IsAdminUser;
                            lReportPage.UserCreatedNameFull = MideLia.ActiveUserName;

                            List<String> lUsedNames = new List<String>(this._TabControl.TabPages.Count);
                            foreach (XtraTabPage lTabPage in this._TabControl.TabPages)
                                lUsedNames.Add(lTabPage.Text);
                            lReportPage.Name = StringUtils.PageCopyNameGet(lReportPage.Name, lUsedNames);
                            IDesignerPage lPageBase = (IDesignerPage)this._TabControl.SelectedTabPage.Controls[0];
                            using (ReportPageNameForm lForm = new ReportPageNameForm(lReportPage))
                            {
                                if (lForm.ShowDialog(this) == DialogResult.OK)
                                {
                                    Int32 lColumnMaxOrder,
                                        lNonAdminPageOrderInReport = this._NonAdminPageOrderInReportGet(lCopiedReportPage, out lColumnMaxOrder);
                                    lReportPage.SortOrder = lColumnMaxOrder;
                                    lReportPage.Options.Assign(lCopiedReportPage.Options);
                                    lReportPage.SettingsData = _PageSettingsSettingsSave(lReportPage, lPageBase);
                                    this._TabControl.SelectedTabPage = this._NewPage(lReportPage, lPageBase.CopyDataGet(), false, true, lNonAdminPageOrderInReport);
                                    this._TabPagesNonAdminReportOrderUpdate();
                                    this._ReportChangedCheck();
                                }
                                else
                                    lReportPage.DeletedMark();
                            }
                        }
                        break;
                    // Only a confirmed, different name is applied to the tab (with "&" doubled),
                    // the page control and the Page menu item; IsQuickDirty records the change.
                    case "Rename":
                        {
                            IReportPage lReportPage = (IReportPage)this._TabControl.SelectedTabPage.Tag;
                            String lReportPageName = lReportPage.Name;
                            using (ReportPageNameForm lReportPageNameForm = new ReportPageNameForm(lReportPage))
                                if (lReportPageNameForm.ShowDialog(this) == DialogResult.OK && lReportPage.Name != lReportPageName)
                                {
                                    this._TabControl.SelectedTabPage.Text = lReportPage.Name.Replace("&", "&&");
                                    this._TabControl.SelectedTabPage.Controls[0].Text = lReportPage.Name;
                                    for (Int32 i = this._PageMenu.ItemLinks.Count - 1; i >= this._PageMenuFixedItemsCount; i--)
                                    {
                                        BarItemLink lBarItemLink = this._PageMenu.ItemLinks[i];
                                        if (lBarItemLink.Item.Tag == lReportPage)
                                        {
                                            lBarItemLink.Item.Caption = lReportPage.Name;
                                            break;
                                        }
                                    }
                                    lReportPage.IsQuickDirty = true;
                                    this._ReportChangedCheck();
                                }
                        }
                        break;
                    // After confirmation the page is marked deleted and its tab detached; the
                    // deletion reaches storage on the next save of the report pages.
                    case "Delete":
                        {
                            IReportPage lReportPage = (IReportPage)this._TabControl.SelectedTabPage.Tag;
                            if (AdvancedMessageBox.Show(this, ResourceUtils.StringGet("Designer_MSG_DeletePageConfirmation", this.ResourceAssembly), null,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                                break;
                            lReportPage.DeletedMark();
                            this.SelectedPageUnload();
                            this._ReportChangedCheck();
                        }
                        break;
                    case "Description":
                        {
                            IDesignerPage lPageBase = (IDesignerPage)this._TabControl.SelectedTabPage.Controls[0];
                            using (PageDescriptionForm lPageDescriptionForm = new PageDescriptionForm(lPageBase.PageDescriptionGet().ToRtf()))
                                lPageDescriptionForm.ShowDialog(this);
                        }
                        break;
                    // Lets the user edit the page's initial parameters against the panel's
                    // parameter dimensions; a cancelled dialog changes nothing.
                    case "InitParams":
                        {
                            this.CursorSwitch(Cursors.WaitCursor);
                            try
                            {
                                IDesignerPage lPageBase = (IDesignerPage)this._TabControl.SelectedTabPage.Controls[0];
                                using (InitParamsSetForm lForm = new InitParamsSetForm(this._DimensionsMeasures.InitParamsDimensions, lPageBase.InitParams))
                                    if (lForm.ShowDialog(this) == DialogResult.OK)
                                        lPageBase.InitParams = lForm.InitParams;
                            }
                            finally
                            {
                                this.CursorRestore();
                            }
                        }
                        break;
                    // Like Copy, but without a name dialog and only after the page accepts
                    // DrillByBegin. The new tab is loaded right away, then DrillByEnd applies the
                    // drill; a drill-by or MDX failure marks the new page deleted and removes its
                    // tab entirely. On success pages are renumbered and the new tab is selected
                    // and refreshed.
                    case "DrillBy":
                        {
                            IDesignerPage lPageBase = (IDesignerPage)this._TabControl.SelectedTabPage.Controls[0];
                            if (!lPageBase.DrillByBegin(aState))
                                break;
                            IReportPage lCopiedReportPage = (IReportPage)this._TabControl.SelectedTabPage.Tag;
                            IReportPage lReportPage = (IReportPage)this._ReportPages.New();
                            lReportPage.Initialize(lCopiedReportPage);
                            lReportPage.IsCustom = !MideLia.IsAdminUser;
                            lReportPage.UserCreatedNameFull = MideLia.ActiveUserName;

                            List<String> lUsedNames = new List<String>(this._TabControl.TabPages.Count);
                            foreach (XtraTabPage lUsedTabPage in this._TabControl.TabPages)
                                lUsedNames.Add(lUsedTabPage.Text);
                            lReportPage.Name = StringUtils.PageCopyNameGet(lReportPage.Name, lUsedNames);
                            Int32 lColumnMaxOrder,
                                lNonAdminPageOrderInReport = this._NonAdminPageOrderInReportGet(lCopiedReportPage, out lColumnMaxOrder);
                            lReportPage.SortOrder = lColumnMaxOrder;
                            lReportPage.Options.Assign(lCopiedReportPage.Options);
                            lReportPage.SettingsData = _PageSettingsSettingsSave(lReportPage, lPageBase);
                            XtraTabPage lTabPage = this._NewPage(lReportPage, null, false, true, lNonAdminPageOrderInReport);
                            lPageBase = (IDesignerPage)lTabPage.Controls[0];
                            lPageBase.InitializeParameters = false;
                            try
                            {
                                lPageBase.DrillByEnd(aState, true);
                            }
                            catch (ExceptionDrillBy)
                            {
                                lReportPage.DeletedMark();
                                this.PageRemove(lTabPage);
                                break;
                            }
                            catch (ExceptionOlapMDXBase)
                            {
                                lReportPage.DeletedMark();
                                this.PageRemove(lTabPage);
                                break;
                            }
                            this._TabPagesNonAdminReportOrderUpdate();
                            this._TabControl.SelectedTabPage = lTabPage;
                            lPageBase.DataUpdate(true);
                            this._ReportChangedCheck();
                        }
                        break;
                    // Creates a table page from the selected non-table page: the name comes from a
                    // resource formatted with the source name, settings are converted by
                    // ReportPageSettingsTransformUtils, and ChartWisdom runs on the new table
                    // before it is selected and its data updated.
                    case "TransformToTable":
                        {
                            IReportPage lCopiedReportPage = (IReportPage)this._TabControl.SelectedTabPage.Tag;
                            IDesignerPage lSourcePage = (IDesignerPage)this._TabControl.SelectedTabPage.Controls[0];

                            IReportPage lReportPage = (IReportPage)this._ReportPages.New();
                            lReportPage.ReportVersionID = this._ReportVersion.ID;
                            lReportPage.Name = this.StringGet("Common_PageTableTransformName", lCopiedReportPage.Name);
                            lReportPage.IsCustom = !MideLia.IsAdminUser;
                            using (ReportPageNameForm lForm = new ReportPageNameForm(lReportPage))
                            {
                                if (lForm.ShowDialog(this) == DialogResult.OK)
                                {
                                    Int32 lColumnMaxOrder,
                                        lNonAdminPageOrderInReport = this._NonAdminPageOrderInReportGet(lCopiedReportPage, out lColumnMaxOrder);
                                    lReportPage.SortOrder = lColumnMaxOrder;
                                    lReportPage.Options.Assign(lCopiedReportPage.Options);
                                    lReportPage.SettingsData = ReportPageSettingsTransformUtils.TransformToTable(lSourcePage.SettingsGet(), this._DimensionsMeasures.Dimensions);
                                    XtraTabPage lTabPage = this._NewPage(lReportPage, null, false, true, lNonAdminPageOrderInReport);
                                    lSourcePage = (IDesignerPage)lTabPage.Controls[0];
                                    lSourcePage.InitializeParameters = false;
                                    DesignerPage lTableDestinationPage = lSourcePage as DesignerPage;
                                    if (lTableDestinationPage != null)
                                        lTableDestinationPage.ChartWisdom();
                                    this._TabPagesNonAdminReportOrderUpdate();
                                    this._TabControl.SelectedTabPage = lTabPage;
                                    lSourcePage.DataUpdate(false);
                                    this._ReportChangedCheck();
                                }
                                else
                                    lReportPage.DeletedMark();
                            }
                        }
                        break;
                    // Builds an MDX builder from the page's configuration only to obtain a
                    // description, with captions resolved through CaptionsRequired. If the page
                    // yields print data, headers are filled with report title, page name, user and
                    // today's date before the print form opens.
                    case "Print":
                        {
                            IReportPage lReportPage = (IReportPage)this._TabControl.SelectedTabPage.Tag;
                            ReportPageBase lReportPageBase = (ReportPageBase)this._TabControl.SelectedTabPage.Controls[0];
                            MDXBuilderBase lMDXBuilder = MDXBuilderFactory.MDXBuilderCreate(lReportPageBase.Configuration.XmlDocument.InnerXml,
                                this._DimensionsMeasures.CalculatedMembersMDXInfo, false, lReportPageBase.Measures.ConnectionInfo.ServerVersion);
                            lMDXBuilder.EventCaptionsRequired += this.CaptionsRequired;
                            PrintData lPrintData;
                            if (lReportPageBase.PrintDataGet(out lPrintData, aState))
                            {
                                lPrintData.HeaderReport = this.Text;
                                lPrintData.HeaderPage = lReportPage.Name;
                                lPrintData.HeaderComment = ResourceUtils.StringFormat(this.ResourceAssembly, "Designer_Print_Comment", MideLia.ActiveUserName,
                                    DateTime.Today.ToShortDateString());
                                lPrintData.HeaderDescription = lMDXBuilder.Description;
                                lPrintData.HeaderShowDescription = !String.IsNullOrEmpty(lPrintData.HeaderDescription);
                                using (PrintForm lForm = new PrintForm(lPrintData))
                                    lForm.ShowDialog(this);
                            }
                        }
                        break;
                    case "SaveToNRP":
                        this.ExportToNRP(false);
                        break;
                    case "SaveAllToNRP":
                        this.ExportToNRP(true);
                        break;
                    case "SaveAllToCUB":
                        this.CubeInit();
                        break;
                    // A deleted version shows the deleted message instead; otherwise EventReload
                    // is raised only after confirmation.
                    case "Reload":
                        if (this._ReportVersion.DeletedCheck())
                        {
                            this._ReportVersionDeletedMessageShow();
                            break;
                        }
                        if (AdvancedMessageBox.Show(this, ResourceUtils.StringFormat(this.ResourceAssembly, "Designer_MSG_ConfigurationWillBeRealoaded", this.Text),
                            null, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                            break;
                        this._ReloadRaise();
                        break;
                    case "StatusBar":
                        this._Settings.ViewStatusBar = this.ShowInfo.BarInfo.BarManager.StatusBar.Visible = this.Actions["StatusBar"].Selected;
                        this._SettingsStore();
                        break;
                    // The panel is shown only when structure changes are allowed and the action is
                    // selected; the stored preference follows what is actually shown.
                    case "DimensionsMeasures":
                        this._Settings.ViewDimensionsMeasures = this._SplitterControl.Visible = this._DimensionsMeasures.Visible = this._CanChangeStructure &&
                            this.Actions["DimensionsMeasures"].Selected;
                        this._SettingsStore();
                        break;
                    // Saves calculated members, then each editable loaded page. Pages deleted by
                    // someone else offer to close their tab. Changed settings are validated,
                    // stored, marked dirty and signalled to the page; otherwise dirty options
                    // alone mark the page. The report pages are saved last, and a missing report
                    // closes the designer.
                    case "Save":
                        {
                            if (this._ReportVersion.DeletedCheck())
                            {
                                this._ReportVersionDeletedMessageShow();
                                break;
                            }
                            if (MideLia.IsAdminUser && !this._Report.CanAdminUserEdit)
                                break;
                            ICalculatedMembers lCalculatedMembers = this._DimensionsMeasures.CalculatedMembersGet();
                            try
                            {
                                lCalculatedMembers.Save();
                            }
                            catch (ExceptionBusinessObjectNotExists lException)
                            {
                                this._ReportDeletedMessageShow(lException.Message, true);
                                break;
                            }

                            // The loop runs from the last tab down because the deleted-page prompt
                            // can detach the current tab, which would shift later indices.
                            for (Int32 i = this._TabControl.TabPages.Count - 1; i >= 0; i--)
                            {
                                XtraTabPage lTabPage = this._TabControl.TabPages[i];
                                IReportPage lReportPage = (IReportPage)lTabPage.Tag;
                                if (!lReportPage.IsNew && lReportPage.DeletedCheck())
                                {
                                    this._ReportPageDeletedMessageShow(lTabPage, lReportPage.Name);
                                    continue;
                                }
                                if (!MideLia.IsAdminUser && !lReportPage.IsCustom)
                                    continue;
                                IDesignerPage lPageBase = (IDesignerPage)lTabPage.Controls[0];
                                if (!lPageBase.IsPageLoad)
                                    continue;
                                String lSettings = _PageSettingsSettingsSave(lReportPage, lPageBase);
                                if (!_PageSettingsSettingsEqual(lReportPage.SettingsData, lSettings))
                                {
                                    this._ValidationReportShow(lSettings, lReportPage);
                                    lReportPage.SettingsData = lSettings;
                                    lReportPage.DirtyMark();
                                    lPageBase.EventTestMDXPropertyChangedRaise(TestMDXProperty.tmpConfigurationSaved);
                                    continue;
                                }
                                if (lReportPage.Options.IsDirty)
                                    lReportPage.DirtyMark();
                            }
                            try
                            {
                                this._ReportPages.Save();
                            }
                            catch (ExceptionBusinessObjectNotExists lException)
                            {
                                this._ReportDeletedMessageShow(lException.Message, true);
                            }
                        }
                        break;
                    // Hides panel and splitter, stores the preference and tells the selected page
                    // to hide its own panels through HideAll.
                    case "Maximize":
                        this._Settings.ViewDimensionsMeasures = this._SplitterControl.Visible = this._DimensionsMeasures.Visible = false;
                        this.Actions.Selected("DimensionsMeasures", false);
                        this._SettingsStore();
                        if (this._TabControl.SelectedTabPage != null)
                            ((IActionListener)this._TabControl.SelectedTabPage.Controls[0]).ActionPerform("HideAll", null);
                        break;
                    // Restores the panel (only if structure changes are allowed) and the page's
                    // panels through ShowAll; the action is marked selected either way.
                    case "Minimize":
                        this._Settings.ViewDimensionsMeasures = this._SplitterControl.Visible = this._DimensionsMeasures.Visible = this._CanChangeStructure;
                        this.Actions.Selected("DimensionsMeasures", true);
                        this._SettingsStore();
                        if (this._TabControl.SelectedTabPage != null)
                            ((IActionListener)this._TabControl.SelectedTabPage.Controls[0]).ActionPerform("ShowAll", null);
                        break;
                    // Disables Undo and Redo and wraps the step in UpdateBegin/UpdateEnd. The
                    // page's Undo or Redo fills lSettings and reports whether data updates are
                    // already suspended; if not, they are suspended here. The settings are
                    // reloaded, validated and data refreshed. On any exception UpdateCancel runs
                    // and the exception is rethrown.
                    case "Undo":
                    case "Redo":
                        {
                            IDesignerPage lPageBase = (IDesignerPage)this._TabControl.SelectedTabPage.Controls[0];
                            this.Actions.Enable("Undo", false);
                            this.Actions.Enable("Redo", false);
                            lPageBase.UpdateBegin();
                            String lSettings = null;
                            try
                            {
                                Boolean lDataSuspended = (String)aSender == "Undo" ? lPageBase.Undo(ref lSettings) : lPageBase.Redo(ref lSettings);
                                if (!lDataSuspended)
                                    lPageBase.UpdateDataSuspend();
                                lPageBase.SettingsLoad(lSettings);
                                lPageBase.ValidationReportShow();
                                lPageBase.DataUpdate(!lDataSuspended);
                            }
                            catch
                            {
                                lPageBase.UpdateCancel();
                                throw;
                            }
                            lPageBase.UpdateEnd(lSettings);
                        }
                        break;
                }
            else
                this.Actions.Selected(aSender, true);
            return null;
        }

        /// <summary>
        /// The designer counts as read-only while the control is disabled.
        /// </summary>
        Boolean IActionListener.ReadOnly
        {
            get
            {
                return !this.Enabled;
            }
        }
        #endregion
    }
}
