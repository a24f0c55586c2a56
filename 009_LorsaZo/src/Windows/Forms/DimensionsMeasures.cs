/*
 * Hosts an OLAP metadata side panel built from three stacked trees (dimensions, calculated
 * measures and calculated sets) and runs the create, copy, edit, move and delete workflows for
 * calculated measures, members and sets. A tree raises a named action, a per-tree dispatcher
 * forwards it to the IActionListener.ActionPerform switch, and that switch opens the matching
 * wizard dialog. The private helpers then store the result through CalculatedMembersBC, update the
 * shared collections held by the DimensionsMeasuresBusiness object, refresh the tree and raise
 * change events for listeners outside the panel. DataInit must run before ControlsInit, and
 * ControlsInit must run before the Can* setters or LanguageUpdate, because those read the business
 * object, the action collection and the expand buttons. Several calculated items can share one ID.
 * After a delete or rename, the remaining item with the highest type becomes the enabled one that
 * is kept in the ID-keyed collections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using FormsFramework;
using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FormsFramework.Windows.Forms;
using FrameworkBase.Collections;
using FrameworkBase.Utils;
using OlapFormsFramework;
using OlapFramework;
using OlapFramework.Business.CalculatedMembers;
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.MDX;
using OlapFormsFramework.Windows.Forms.AdvancedMDXEditor.Metadata;
using LorsaZo.Business;
using LorsaZo.Business.Interface;
using LorsaZo.EventArguments;
using LorsaZo.Olap.Designer;
using LorsaZo.Olap.InitParams;
using LorsaZo.Olap.MemberEdit;
using LorsaZo.Olap.Selector;
using LorsaZo.Windows.Forms.CalculatedMembers;

namespace LorsaZo.Windows.Forms
{
  /// <summary>
  /// A panel that is also the action listener for its own trees: every context-menu action from the
  /// three trees comes back through ActionPerform, which checks Actions.IsAllowed first.
  /// IMultiLanguage lets the host refresh the expand-button tooltips when the UI language changes.
  /// </summary>
  public class DimensionsMeasures :
    AdvancedPanel,
    IActionListener,
    IMultiLanguage
  {

    #region Fields

    /// <summary>
    /// Shared by all instances: the 12x12 image list loaded once for this type. Only indexes 0 to 4
    /// are read, because the two set buttons reuse the images of the two measure buttons.
    /// </summary>
    private static readonly DevExpress.Utils.Images _cImages = AdvancedImageCollection.ImageCollectionGet(typeof(DimensionsMeasures), new Size(12, 12)).Images;

    /// <summary>
    /// Created in ControlsInit, so Actions is null until then; the Can* setters and ActionPerform
    /// dereference it and must not run earlier. It is disposed in Dispose.
    /// </summary>
    private ActionCollection _Actions;

    /// <summary>
    /// Access data passed to DataInit. It is given to the member editor forms and used to build
    /// connection info for EditorCubes and InitParamsDimensions.
    /// </summary>
    private ASAccessInfo _vAccessInfo;

    /// <summary>
    /// Bar manager from the host, handed to each tree in ControlsInit so their popup menus can be
    /// built.
    /// </summary>
    private BarManager _vBarManager;

    /// <summary>
    /// Owns every collection this panel exposes: dimensions, measures, sets, properties, calculated
    /// members and their MDX info. It is null until DataInit, so any property that reads a
    /// collection fails before that call.
    /// </summary>
    private DimensionsMeasuresBusiness _vBusiness;

    /// <summary>
    /// The seven header buttons created once in ControlsInit. The array index equals each button's
    /// Tag, which _btnExpand_Click switches on: 0 to 2 for dimensions, 3 and 4 for measures, 5 and
    /// 6 for sets.
    /// </summary>
    private AdvancedButton[] _vBTNExpands;

    /// <summary>
    /// Turned on when a calculated member ID disappears through a rename or a delete with no
    /// remaining instance. It is read by the host through CalculatedMembersValidate.
    /// </summary>
    private bool _vCalculatedMembersValidate;

    /// <summary>
    /// Cube whose ID marks cube-level calculations and whose DB, Cube and Alias values feed the
    /// editor and init-param collections.
    /// </summary>
    private ICubeInfo _vCube;

    /// <summary>
    /// Dimension restrictions kept from DataInit so the lazily built InitParamsDimensions can be
    /// filtered with them.
    /// </summary>
    private List<string> _vDimensionsRestrictions;

    /// <summary>
    /// Its ID is stored as ReportVersionID for every report-level calculation that is created or
    /// moved here.
    /// </summary>
    private IReportVersion _vReportVersion;

    #endregion

    #region Design Fields

    /// <summary>
    /// Designer-created child controls. Each group control hosts one tree and, after ControlsInit,
    /// its expand buttons.
    /// </summary>
    private AdvancedGroupControl _gcDimensions;
    private AdvancedGroupControl _gcMeasures;
    private AdvancedGroupControl _gcSets;
    private DimensionsTree _dtDimensions;
    private MeasuresTree _mtMeasures;
    private SetsTree _stSets;
    private AdvancedSplitContainerControl _scSplitter;
    private AdvancedSplitContainerControl _scSplitter2;

    #endregion

    #region Events Constructor

    #region EventCalculatedMeasureChanged

    /// <summary>
    /// Static key used to store and look up this event's handlers in the component's Events list.
    /// The delegates themselves are kept per instance.
    /// </summary>
    private static readonly object _CEventCalculatedMeasureChanged = new object();

    /// <summary>
    /// Raised after a single calculated measure is added, edited, moved or deleted. The argument
    /// carries the measure ID, a false set flag and the action.
    /// </summary>
    public event EventHandler<EventArgsCalculatedMemberChanged> EventCalculatedMeasureChanged
    {
      add
      {
        Events.AddHandler(_CEventCalculatedMeasureChanged, value);
      }

      remove
      {
        Events.RemoveHandler(_CEventCalculatedMeasureChanged, value);
      }
    }

    #endregion

    #region EventCalculatedMembersChanged

    /// <summary>
    /// Key for the batch event that reports the member changes collected while the MembersShow
    /// dialog was open.
    /// </summary>
    private static readonly object _CEventCalculatedMembersChanged = new object();

    /// <summary>
    /// Raised at most once per MembersShow run, and only when at least one member was added, edited
    /// or deleted during the dialog. It passes the hierarchy ID and the per-ID action dictionary.
    /// </summary>
    public event EventHandler<EventArgsCalculatedMembersChanged> EventCalculatedMembersChanged
    {
      add
      {
        Events.AddHandler(_CEventCalculatedMembersChanged, value);
      }

      remove
      {
        Events.RemoveHandler(_CEventCalculatedMembersChanged, value);
      }
    }

    #endregion

    #region EventCalculatedSetChanged

    /// <summary>
    /// Key for the calculated-set change event. It shares its argument type with the measure event
    /// and is told apart by the set flag.
    /// </summary>
    private static readonly object _CEventCalculatedSetChanged = new object();

    /// <summary>
    /// Raised after a calculated set is added, edited, moved or deleted. Moves are reported
    /// whenever the replacing set lands on a different hierarchy.
    /// </summary>
    public event EventHandler<EventArgsCalculatedMemberChanged> EventCalculatedSetChanged
    {
      add
      {
        Events.AddHandler(_CEventCalculatedSetChanged, value);
      }

      remove
      {
        Events.RemoveHandler(_CEventCalculatedSetChanged, value);
      }
    }

    #endregion

    #region EventMeasureDoubleClick

    private static readonly object _EventMeasureDoubleClick = new object();

    /// <summary>
    /// Raised when a measure node is double-clicked, carrying the measure object taken from the
    /// node's Tag.
    /// </summary>
    public event EventHandler<EventArgsMeasureDoubleClick> EventMeasureDoubleClick
    {
      add
      {
        Events.AddHandler(_EventMeasureDoubleClick, value);
      }

      remove
      {
        Events.RemoveHandler(_EventMeasureDoubleClick, value);
      }
    }

    #endregion

    #endregion

    #region Old Fields

    /// <summary>
    /// Collects one action per calculated member ID while the MembersShow dialog is open. It is
    /// cleared when the dialog opens and sent with EventCalculatedMembersChanged when it closes.
    /// Add, edit and delete merge their entries: a new member deleted again before the dialog
    /// closes leaves no entry at all.
    /// </summary>
    private readonly Dictionary<string, CalculatedMemberAction> _vCalculatedMembersDeleteEdit = new Dictionary<string, CalculatedMemberAction>();

    /// <summary>
    /// Lazy cache behind LevelDictionaryLevelCount. It is built on first read and never rebuilt.
    /// </summary>
    private Dictionary<string, int> _vCalculatedMembersDictionaryLevelCount;

    /// <summary>
    /// Lazy cache behind EditorCubes. Reads after the first one only reset its children.
    /// </summary>
    private EditorCubeCollection _vCalculatedMembersEditorSpace;

    /// <summary>
    /// Lazy cache behind EditorDimensions, built from Dimensions on first read.
    /// </summary>
    private MemberEditDimensionCollection _vCalculatedMembersMemberEditDimension;

    /// <summary>
    /// Lazy cache behind InitParamsDimensions, fetched and filtered on first read.
    /// </summary>
    private InitParamsDimensionCollection _vInitParamsDimensions;

    /// <summary>
    /// Permission flags for calculated members, sets and measures. They default to true and are
    /// changed only through the Can* setters, which also toggle the matching actions.
    /// </summary>
    private bool _vCalculatedMembers = true;

    private bool _vCalculatedSets = true;

    private bool _vCalculations = true;

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor.
    /// </summary>  
    public DimensionsMeasures()
    {
      // Builds the controls only. No data is bound until DataInit and then ControlsInit are
      // called.
      this.ControlsInitDesign();
    }

    #endregion

    #region Private Methods

    #region EventExpand

    /// <summary>
    /// Shared click handler for all seven header buttons. The button's Tag chooses what to expand
    /// or collapse.
    /// </summary>
    private void _btnExpand_Click(object pSender, EventArgs e)
    {
      // The Tag is the button's index in _vBTNExpands, set as an Int32 in ControlsInit, so the
      // unboxing cast matches.
      Int32 vIndex = (Int32)((Control) pSender).Tag;
      switch (vIndex)
      {
        case 0:
        case 1:
        case 2:
          // For the three dimension buttons the index itself is the depth passed to ExpandTo, so
          // button 0 shows the least and button 2 the most of the tree.
          this._dtDimensions.ExpandTo(vIndex);
          break;

        // Measure and set buttons come in collapse/expand pairs: 3 and 5 collapse, 4 and 6 expand.
        case 3:
          this._mtMeasures.CollapseAll();
          break;

        case 4:
          this._mtMeasures.ExpandAll();
          break;

        case 5:
          this._stSets.CollapseAll();
          break;

        case 6:
          this._stSets.ExpandAll();
          break;
      }
    }

    #endregion

    #region EventFireCalculatedMemberChanged

    /// <summary>
    /// Reads the delegate chain stored under the measure-change key and invokes it with a false set
    /// flag. If no handler is attached, nothing happens.
    /// </summary>
    private void EventFireCalculatedMemberChanged(string pCalculatedMemberUniqueID, CalculatedMemberAction pTask)
    {
      EventHandler<EventArgsCalculatedMemberChanged> vCalculatedMemberChanged = 
        (EventHandler<EventArgsCalculatedMemberChanged>) this.Events[_CEventCalculatedMeasureChanged];

      // The lookup returns null when no handler was ever attached, so the check keeps a panel with
      // no listeners from throwing.
      if (vCalculatedMemberChanged != null)
        vCalculatedMemberChanged(this, new EventArgsCalculatedMemberChanged(pCalculatedMemberUniqueID, false, pTask));
    }

    /// <summary>
    /// Raises the batch member event with the level ID and the dictionary as given. Listeners
    /// receive the panel's own collecting dictionary.
    /// </summary>
    private void EventFireCalculatedMembersChanged(string pLevelUniqueID, Dictionary<string, CalculatedMemberAction> pTasks)
    {
      EventHandler<EventArgsCalculatedMembersChanged> vCalculatedMembersChanged = (EventHandler<EventArgsCalculatedMembersChanged>) this.Events[_CEventCalculatedMembersChanged];
      if (vCalculatedMembersChanged != null)
        vCalculatedMembersChanged(this, new EventArgsCalculatedMembersChanged(pLevelUniqueID, pTasks));
    }

    /// <summary>
    /// Same pattern as the measure event, but the set flag is true, so handlers shared by both
    /// events can tell sets from measures.
    /// </summary>
    private void EventFireCalculatedSetChanged(string pCalculatedSetUniqueID, CalculatedMemberAction pTask)
    {
      EventHandler<EventArgsCalculatedMemberChanged> vCalculatedSetChanged = (EventHandler<EventArgsCalculatedMemberChanged>) Events[_CEventCalculatedSetChanged];
      if (vCalculatedSetChanged != null)
        vCalculatedSetChanged(this, new EventArgsCalculatedMemberChanged(pCalculatedSetUniqueID, true, pTask));
    }

    #endregion

    #region EventFireMeasureDoubleClick

    /// <summary>
    /// Forwards a double-clicked measure to EventMeasureDoubleClick subscribers, if any.
    /// </summary>
    private void EventFireMeasureDoubleClick(OlapMeasureObjectBase pMeasure)
    {
      EventHandler<EventArgsMeasureDoubleClick> vMeasureDoubleClick = (EventHandler<EventArgsMeasureDoubleClick>) this.Events[_EventMeasureDoubleClick];
      if (vMeasureDoubleClick != null)
        vMeasureDoubleClick(this, new EventArgsMeasureDoubleClick(pMeasure));
    }

    #endregion
        
    #region GetLevelByID

    /// <summary>
    /// Searches each dimension's direct children, which are hierarchies, for one whose ID matches.
    /// The first match wins, and null is returned when none matches. Levels below the hierarchies
    /// are not searched.
    /// </summary>
    private OlapHierarchyObjectBase GetLevelByID(string pHierarchyUniqueID)
    {
      foreach (OlapDimensionObjectBase vDimension in this.Dimensions.Values)
      {
        foreach (OlapHierarchyObjectBase vHierarchy in vDimension.Children.Values)
        {
          if (vHierarchy.ID == pHierarchyUniqueID)
            return vHierarchy;
        }
      }
      // No hierarchy with that ID. CalculatedSetEdit then stores null as the set's
      // HierarchyObject.
      return null;
    }

    #endregion

    #region InitializeComponent

    /// <summary>
    /// Designer-style setup: the outer splitter stacks the dimensions group above an inner
    /// splitter, which stacks measures above sets. Trees are created unbound, with DataSource null,
    /// and get their data in ControlsInit.
    /// </summary>
    private void ControlsInitDesign()
    {
      this._scSplitter = new AdvancedSplitContainerControl();
      this._scSplitter2 = new AdvancedSplitContainerControl();
      this._gcDimensions = new AdvancedGroupControl();
      this._dtDimensions = new DimensionsTree();
      this._gcMeasures = new AdvancedGroupControl();
      this._mtMeasures = new MeasuresTree();
      this._gcSets = new AdvancedGroupControl();
      this._stSets = new SetsTree();
      ((ISupportInitialize) this._scSplitter).BeginInit();
      ((ISupportInitialize) this._scSplitter.Panel1).BeginInit();
      ((ISupportInitialize) this._scSplitter.Panel2).BeginInit();
      ((ISupportInitialize) this._scSplitter2).BeginInit();
      ((ISupportInitialize) this._scSplitter2.Panel1).BeginInit();
      ((ISupportInitialize) this._scSplitter2.Panel2).BeginInit();
      ((ISupportInitialize) this._gcDimensions).BeginInit();
      ((ISupportInitialize) this._gcMeasures).BeginInit();
      ((ISupportInitialize) this._gcSets).BeginInit();
      ((ISupportInitialize) this._dtDimensions).BeginInit();
      ((ISupportInitialize) this._mtMeasures).BeginInit();
      ((ISupportInitialize) this._stSets).BeginInit();
      // Layout is suspended while many size and location values are set, and resumed once at the
      // end with no immediate layout pass.
      this.SuspendLayout();
      // 
      // _scSplitter
      //         
      this._scSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
      // The lower panel keeps its height when the control is resized, so extra height goes to the
      // dimensions tree.
      this._scSplitter.FixedPanel = FixedPanelSplit.Panel2;
      // Horizontal false stacks the two panels vertically.
      this._scSplitter.Horizontal = false;
      this._scSplitter.Location = new System.Drawing.Point(0, 0);
      this._scSplitter.Name = "_scSplitter";
      // 
      // Panel1
      //          
      this._scSplitter.Panel1.BorderStyle = BorderStyles.NoBorder;
      // Top half: the dimensions group. With a 640 pixel total height, 320 plus 316 plus the
      // splitter leaves a 4 pixel gap between the panels.
      this._scSplitter.Panel1.Controls.Add(this._gcDimensions);
      this._scSplitter.Panel1.Location = new System.Drawing.Point(0, 0);
      this._scSplitter.Panel1.Name = "";
      this._scSplitter.Panel1.Size = new System.Drawing.Size(180, 320);
      this._scSplitter.Panel1.TabIndex = 0;
      // 
      // Panel2
      //      
      this._scSplitter.Panel2.BorderStyle = BorderStyles.NoBorder;
      // Bottom panel hosts the second splitter, which splits measures from sets.
      this._scSplitter.Panel2.Controls.Add(this._scSplitter2);
      this._scSplitter.Panel2.Location = new System.Drawing.Point(0, 324);
      this._scSplitter.Panel2.Name = "";
      this._scSplitter.Panel2.Size = new System.Drawing.Size(180, 316);
      this._scSplitter.Panel2.TabIndex = 1;
      this._scSplitter.Size = new System.Drawing.Size(180, 640);
      // The value matches Panel2's 316 pixel height, the fixed panel.
      this._scSplitter.SplitterPosition = 316;
      this._scSplitter.TabIndex = 0;
      //
      // scSplitter2
      //         
      this._scSplitter2.Dock = System.Windows.Forms.DockStyle.Fill;
      // The inner splitter also keeps its lower panel, sets, at a fixed height, so measures take
      // the extra space.
      this._scSplitter2.FixedPanel = FixedPanelSplit.Panel2;
      this._scSplitter2.Horizontal = false;
      this._scSplitter2.Location = new System.Drawing.Point(0, 0);
      this._scSplitter2.Name = "_scSplitter2";
      // 
      // Panel1
      //          
      this._scSplitter2.Panel1.BorderStyle = BorderStyles.NoBorder;
      this._scSplitter2.Panel1.Controls.Add(this._gcMeasures);
      this._scSplitter2.Panel1.Location = new System.Drawing.Point(0, 0);
      this._scSplitter2.Panel1.Name = "";
      this._scSplitter2.Panel1.Size = new System.Drawing.Size(180, 232);
      this._scSplitter2.Panel1.TabIndex = 0;
      // 
      // Panel2
      //      
      this._scSplitter2.Panel2.BorderStyle = BorderStyles.NoBorder;
      this._scSplitter2.Panel2.Controls.Add(this._gcSets);
      this._scSplitter2.Panel2.Location = new System.Drawing.Point(0, 236);
      this._scSplitter2.Panel2.Name = "";
      this._scSplitter2.Panel2.Size = new System.Drawing.Size(180, 80);
      this._scSplitter2.Panel2.TabIndex = 1;
      this._scSplitter2.Size = new System.Drawing.Size(180, 316);
      // The fixed sets panel is 80 pixels high: 232 for measures plus 4 for the splitter plus 80
      // makes the 316 of the outer lower panel.
      this._scSplitter2.SplitterPosition = 80;
      this._scSplitter2.TabIndex = 0;
      // 
      // _gcDimensions
      //     
      this._gcDimensions.BorderStyle = BorderStyles.Default;
      this._gcDimensions.Controls.Add(this._dtDimensions);
      this._gcDimensions.Dock = System.Windows.Forms.DockStyle.Fill;
      this._gcDimensions.Location = new System.Drawing.Point(0, 0);
      this._gcDimensions.Name = "_gcDimensions";
      // Resource key used for the group's caption text.
      this._gcDimensions.ResourceID = "DimensionsMeasures_gcDimensions_Text";
      this._gcDimensions.Size = new System.Drawing.Size(180, 320);
      this._gcDimensions.TabIndex = 0;
      // 
      // _gcMeasures
      // 
      this._gcMeasures.BorderStyle = BorderStyles.Default;
      this._gcMeasures.Controls.Add(this._mtMeasures);
      this._gcMeasures.Dock = System.Windows.Forms.DockStyle.Fill;
      this._gcMeasures.Location = new System.Drawing.Point(0, 0);
      this._gcMeasures.Name = "_gcMeasures";
      this._gcMeasures.ResourceID = "DimensionsMeasures_gcMeasures_Text";
      this._gcMeasures.Size = new System.Drawing.Size(180, 232);
      this._gcMeasures.TabIndex = 0;
      // 
      // _gcSets
      // 
      this._gcSets.BorderStyle = BorderStyles.Default;
      this._gcSets.Controls.Add(this._stSets);
      this._gcSets.Dock = System.Windows.Forms.DockStyle.Fill;
      this._gcSets.Location = new System.Drawing.Point(0, 0);
      this._gcSets.Name = "_gcSets";
      this._gcSets.ResourceID = "DimensionsMeasures_gcSets_Text";
      this._gcSets.Size = new System.Drawing.Size(180, 80);
      this._gcSets.TabIndex = 0;
      // 
      // _dtDimensions
      // 
      this._dtDimensions.BorderStyle = BorderStyles.NoBorder;
      // Left unbound here. ControlsInit assigns the Dimensions collection and calls DataBind.
      this._dtDimensions.DataSource = null;
      this._dtDimensions.Dock = System.Windows.Forms.DockStyle.Fill;
      this._dtDimensions.Location = new System.Drawing.Point(0, 0);
      this._dtDimensions.Name = "_dtDimensions";
      this._dtDimensions.Size = new System.Drawing.Size(180, 380);
      this._dtDimensions.TabIndex = 0;
      // Tree actions go through _dtDimensions_EventAction, which turns them into ActionPerform
      // calls.
      this._dtDimensions.EventAction += this._dtDimensions_EventAction;
      // 
      // _mtMeasures
      // 
      this._mtMeasures.BorderStyle = BorderStyles.NoBorder;
      this._mtMeasures.DataSource = null;
      this._mtMeasures.Dock = System.Windows.Forms.DockStyle.Fill;
      this._mtMeasures.Location = new System.Drawing.Point(0, 0);
      this._mtMeasures.Name = "_mtMeasures";
      this._mtMeasures.Size = new System.Drawing.Size(180, 256);
      this._mtMeasures.TabIndex = 0;
      this._mtMeasures.EventAction += this._mtMeasures_EventAction;
      // Raises EventMeasureDoubleClick only when the double-click hits a node whose Tag is a
      // measure object. Clicks on empty space or on non-measure nodes are ignored.
      this._mtMeasures.MouseDoubleClick += delegate(Object pSender, MouseEventArgs pArgs)
      {
        // Converts the click point to a tree hit so the node under the mouse can be found.
        TreeListHitInfo vHitInfo = this._mtMeasures.CalcHitInfo(new Point(pArgs.X, pArgs.Y));
        if (vHitInfo.Node != null && (vHitInfo.Node.Tag is OlapMeasureObjectBase))
          this.EventFireMeasureDoubleClick((OlapMeasureObjectBase) vHitInfo.Node.Tag);
      };
      // 
      // _stSets
      // 
      this._stSets.BorderStyle = BorderStyles.NoBorder;
      this._stSets.DataSource = null;
      this._stSets.Dock = System.Windows.Forms.DockStyle.Fill;
      this._stSets.Location = new System.Drawing.Point(0, 0);
      this._stSets.Name = "_stSets";
      this._stSets.Size = new System.Drawing.Size(180, 256);
      this._stSets.TabIndex = 0;
      this._stSets.EventAction += this._stSets_EventAction;
      // 
      // DimensionsMeasures
      // 
      this.Controls.Add(this._scSplitter);
      // The panel accepts drag-and-drop.
      this.AllowDrop = true;
      this.Name = "DimensionsMeasures";
      this.Size = new System.Drawing.Size(180, 640);

      ((ISupportInitialize) this._scSplitter.Panel1).EndInit();
      ((ISupportInitialize) this._scSplitter.Panel2).EndInit();
      ((ISupportInitialize) this._scSplitter).EndInit();
      ((ISupportInitialize) this._scSplitter2.Panel1).EndInit();
      ((ISupportInitialize) this._scSplitter2.Panel2).EndInit();
      ((ISupportInitialize) this._scSplitter2).EndInit();
      ((ISupportInitialize) this._dtDimensions).EndInit();
      ((ISupportInitialize) this._mtMeasures).EndInit();
      ((ISupportInitialize) this._stSets).EndInit();
      ((ISupportInitialize) this._gcDimensions).EndInit();
      ((ISupportInitialize) this._gcMeasures).EndInit();
      ((ISupportInitialize) this._gcSets).EndInit();
      // Resumes layout without forcing one now. ControlsInit later calls PerformLayout before it
      // measures tree positions.
      this.ResumeLayout(false);
    }

    #endregion
    
    #region PerformAction Event

    /// <summary>
    /// Maps the dimension tree's action names to ActionPerform calls. The ref pState lets a result
    /// flow back into the tree: copy and edit wrap the member and state in a Pair, and
    /// ActionPerform may set Second.
    /// </summary>
    private void _dtDimensions_EventAction(OlapMetadataObjectBase pObject, Object pName, ref Object pState)
    {
      // Action names are compared with Equals on the object, so a null pName would throw.
      if (pName.Equals("MembersShow"))
        ((IActionListener) this).ActionPerform("MembersShow", pObject);
      else if (pName.Equals("MemberCopy"))
      {
        // The tree passes a calculated member, which is cast directly. ActionPerform sets Second
        // to true when the copy is created.
        Pair<SelectorCalculatedMemberObject, Object> vMemberCopy = new Pair<SelectorCalculatedMemberObject, Object>((SelectorCalculatedMemberObject) pObject, pState);
        ((IActionListener) this).ActionPerform("MemberCopy", vMemberCopy);
        // Writes the possibly updated flag back through the ref parameter so the caller sees
        // whether a copy was made.
        pState = vMemberCopy.Second;
      }
      else if (pName.Equals("MemberDelete"))
        ((IActionListener) this).ActionPerform("MemberDelete", pObject);
      else if (pName.Equals("MemberEdit"))
      {
        // Same round trip as the copy branch: Second becomes true only after an edit is saved.
        Pair<SelectorCalculatedMemberObject, Object> vMemberEdit = new Pair<SelectorCalculatedMemberObject, Object>((SelectorCalculatedMemberObject) pObject, pState);
        ((IActionListener) this).ActionPerform("MemberEdit", vMemberEdit);
        // Returns the edit result to the tree through the ref parameter.
        pState = vMemberEdit.Second;
      }
      else if (pName.Equals("MemberMoveToCube"))
        ((IActionListener) this).ActionPerform("MemberMoveToCube", pObject);
      else if (pName.Equals("MemberMoveToReport"))
        ((IActionListener) this).ActionPerform("MemberMoveToReport", pObject);
      else if (pName.Equals("MemberNewOnCube"))
        ((IActionListener) this).ActionPerform("MemberNewOnCube", pState);
      else if (pName.Equals("MemberNewOnReport"))
        ((IActionListener) this).ActionPerform("MemberNewOnReport", pState);
      else if (pName.Equals("SetNewOnCube"))
        ((IActionListener) this).ActionPerform("SetNewOnCube", pObject);
      else if (pName.Equals("SetNewOnReport"))
        ((IActionListener) this).ActionPerform("SetNewOnReport", pObject);
    }

    /// <summary>
    /// Measure tree dispatcher. Copy, delete, edit and move pass the measure object, while the two
    /// "new" actions pass pState, which ActionPerform reads as an optional base measure.
    /// </summary>
    private void _mtMeasures_EventAction(OlapMetadataObjectBase pObject, Object pName, ref Object pState)
    {
      // No result flows back to the tree from any measure action, so pState is never reassigned
      // here.
      if (pName.Equals("MeasureCopy"))
        ((IActionListener) this).ActionPerform("MeasureCopy", pObject);
      else if (pName.Equals("MeasureDelete"))
        ((IActionListener) this).ActionPerform("MeasureDelete", pObject);
      else if (pName.Equals("MeasureEdit"))
        ((IActionListener) this).ActionPerform("MeasureEdit", pObject);
      else if (pName.Equals("MeasureMoveToCube"))
        ((IActionListener) this).ActionPerform("MeasureMoveToCube", pObject);
      else if (pName.Equals("MeasureMoveToReport"))
        ((IActionListener) this).ActionPerform("MeasureMoveToReport", pObject);
      else if (pName.Equals("MeasureNewOnCube"))
        ((IActionListener) this).ActionPerform("MeasureNewOnCube", pState);
      else if (pName.Equals("MeasureNewOnReport"))
        ((IActionListener) this).ActionPerform("MeasureNewOnReport", pState);
    }

    /// <summary>
    /// Set tree dispatcher. The "new" actions pass pState, which CalculatedSetReference uses as a
    /// preselected hierarchy when it is one.
    /// </summary>
    private void _stSets_EventAction(OlapMetadataObjectBase pObject, Object pName, ref Object pState)
    {
      // Each branch forwards the same action name, so Actions.IsAllowed in ActionPerform is
      // checked against these names.
      if (pName.Equals("SetCopy"))
        ((IActionListener) this).ActionPerform("SetCopy", pObject);
      else if (pName.Equals("SetDelete"))
        ((IActionListener) this).ActionPerform("SetDelete", pObject);
      else if (pName.Equals("SetEdit"))
        ((IActionListener) this).ActionPerform("SetEdit", pObject);
      else if (pName.Equals("SetMoveToCube"))
        ((IActionListener) this).ActionPerform("SetMoveToCube", pObject);
      else if (pName.Equals("SetMoveToReport"))
        ((IActionListener) this).ActionPerform("SetMoveToReport", pObject);
      else if (pName.Equals("SetNewOnCube"))
        ((IActionListener) this).ActionPerform("SetNewOnCube", pState);
      else if (pName.Equals("SetNewOnReport"))
        ((IActionListener) this).ActionPerform("SetNewOnReport", pState);
    }

    #endregion

    #region CalculatedMeasureCopy

    /// <summary>
    /// Opens the wizard that built the source measure, prefilled with its values and a free name,
    /// and adds a new measure when the dialog returns OK. Cancel leaves everything unchanged.
    /// </summary>
    private void CalculatedMeasureCopy(DesignerCalculationObject pMeasure)
    {
      // Suffixes start at 2, so copying "Margin" first tries "Margin 2".
      Int32 vIndex = 2;
      String vMeaningfulName = pMeasure.Caption + " " + vIndex;
      String vMemberID = OlapFrameworkDefs.CALCULATION_ID_GET(vMeaningfulName);
      Boolean vExists = true;
      // Builds the ID from each candidate name and compares it with every calculated measure ID,
      // raising the suffix until no measure uses it. If "Margin 2" exists, the next try is "Margin
      // 3". The search covers CalculatedMeasures only.
      while (vExists)
      {
        vExists = false;
        foreach (OlapMeasureObjectBase vMeasure in this.CalculatedMeasures.Values)
        {
          if (vMemberID == vMeasure.ID)
          {
            vExists = true;
            break;
          }
        }

        if (vExists)
        {
          // The pre-increment moves the index before it is used, giving 3, 4 and so on.
          vMeaningfulName = pMeasure.Caption + " " + (++ vIndex);
          vMemberID       = OlapFrameworkDefs.CALCULATION_ID_GET(vMeaningfulName);
        }
      }

      // Only an admin copying a cube-level measure produces a cube-level copy. Every other copy
      // goes to the report.
      var vIsAdminUserAndMeasureIsOnCube = MideLia.IsAdminUser && pMeasure.IsOnCube;
      // Type passed to the editor form: user report for non-admins, otherwise admin cube or admin
      // report depending on where the source lives.
      var vMeasureType                   = !MideLia.IsAdminUser ? OlapMeasureType.CalculatedMeasureUserReport
                                                            : (pMeasure.IsOnCube ? OlapMeasureType.CalculatedMeasureAdminCube
                                                                                    : OlapMeasureType.CalculatedMeasureAdminReport);

      // The wizard state stored with the measure decides which form is reopened and which saved
      // parameters prefill it.
      CalculatedMemberWizardSettings vSettings = pMeasure.WizardState;
      CalculatedMemberWizard vWizard = vSettings.WizardType;
      // Wizard types outside these cases fall through without opening any dialog.
      switch (vWizard)
      {
        case CalculatedMemberWizard.cmwRelationship:
          // The null unique ID and ID tell the form that no existing measure is being edited. The
          // last argument is false here and true on the "new" path.
          using (CalculatedMeasureRelationshipForm vCalculatedMeasureRelationshipForm = new CalculatedMeasureRelationshipForm(this.EditorDimensions, this.Measures, this.CalculatedMeasures, null, null, vMeasureType, false))
          {
            vCalculatedMeasureRelationshipForm.MemberName = vMeaningfulName;
            vCalculatedMeasureRelationshipForm.RelationshipType = vSettings.RelationshipType;
            vCalculatedMeasureRelationshipForm.FormatString = pMeasure.FormatString;
            vCalculatedMeasureRelationshipForm.SolveOrder = pMeasure.SolveOrder;
            vCalculatedMeasureRelationshipForm.MeasureX = vSettings.MeasureX;
            // Only one of OverType, Hierarchy or MeasureY is restored, depending on the
            // relationship type. MeasureX is always restored.
            if (vSettings.RelationshipType == RelationshipType.rtRatioOfSumOver)
              vCalculatedMeasureRelationshipForm.OverType = vSettings.OverType;
            else if (vSettings.RelationshipType == RelationshipType.rtRatioOfParentMember)
              vCalculatedMeasureRelationshipForm.Hierarchy = vSettings.Hierarchy;
            else
              vCalculatedMeasureRelationshipForm.MeasureY = vSettings.MeasureY;

            // A copy is created only on OK. Any other result ends the method without changes.
            if (vCalculatedMeasureRelationshipForm.ShowDialog(this) == DialogResult.OK)
            {
              // Settings are rebuilt from the form's final choices: ratio-of-sum-over keeps
              // OverType, ratio-of-parent-member keeps Hierarchy, and any other type keeps
              // MeasureY.
              vSettings = vCalculatedMeasureRelationshipForm.RelationshipType == RelationshipType.rtRatioOfSumOver
                            ? new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwRelationship, vCalculatedMeasureRelationshipForm.RelationshipType, vCalculatedMeasureRelationshipForm.MeasureX, vCalculatedMeasureRelationshipForm.OverType)
                            : new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwRelationship, vCalculatedMeasureRelationshipForm.RelationshipType, vCalculatedMeasureRelationshipForm.MeasureX, vCalculatedMeasureRelationshipForm.RelationshipType == RelationshipType.rtRatioOfParentMember ? vCalculatedMeasureRelationshipForm.Hierarchy : vCalculatedMeasureRelationshipForm.MeasureY);

              // The copy goes through the same add path as a brand-new measure, with the
              // admin-and-on-cube flag choosing cube or report.
              CalculatedMeasureAdd(vCalculatedMeasureRelationshipForm.MemberName, vCalculatedMeasureRelationshipForm.FormatString, vCalculatedMeasureRelationshipForm.MDX, vCalculatedMeasureRelationshipForm.SolveOrder, vSettings, vIsAdminUserAndMeasureIsOnCube);
            }
          }
          break;

        case CalculatedMemberWizard.cmwParallelPeriod:
          // The parallel-period form is prefilled with all five saved parameters: type, base
          // measure, time hierarchy, level and periods.
          using (CalculatedMeasureParallelPeriodForm vCalculatedMeasureParallelPeriodForm = new CalculatedMeasureParallelPeriodForm(this.EditorDimensions, this.Measures, this.CalculatedMeasures, null, null, vMeasureType, false))
          {
            vCalculatedMeasureParallelPeriodForm.MemberName         = vMeaningfulName;
            vCalculatedMeasureParallelPeriodForm.FormatString       = pMeasure.FormatString;
            vCalculatedMeasureParallelPeriodForm.SolveOrder         = pMeasure.SolveOrder;
            vCalculatedMeasureParallelPeriodForm.ParallelPeriodType = vSettings.ParallelPeriodType;
            vCalculatedMeasureParallelPeriodForm.BaseMeasure        = vSettings.Measure;
            vCalculatedMeasureParallelPeriodForm.TimeHierarchy      = vSettings.Hierarchy;
            vCalculatedMeasureParallelPeriodForm.Level              = vSettings.Level;
            vCalculatedMeasureParallelPeriodForm.Periods            = vSettings.Periods;
            // On OK the settings are rebuilt in the same parameter order that was used to prefill
            // the form.
            if (vCalculatedMeasureParallelPeriodForm.ShowDialog(this) == DialogResult.OK)
            {
              vSettings = new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwParallelPeriod, vCalculatedMeasureParallelPeriodForm.ParallelPeriodType, vCalculatedMeasureParallelPeriodForm.BaseMeasure, vCalculatedMeasureParallelPeriodForm.TimeHierarchy, vCalculatedMeasureParallelPeriodForm.Level, vCalculatedMeasureParallelPeriodForm.Periods);
              CalculatedMeasureAdd(vCalculatedMeasureParallelPeriodForm.MemberName, vCalculatedMeasureParallelPeriodForm.FormatString, vCalculatedMeasureParallelPeriodForm.MDX, vCalculatedMeasureParallelPeriodForm.SolveOrder, vSettings, vIsAdminUserAndMeasureIsOnCube);
            }
          }
          break;

        case CalculatedMemberWizard.cmwGrowth:
        case CalculatedMemberWizard.cmwRolling:
        case CalculatedMemberWizard.cmwPeriodToDate:
          // Growth, rolling and period-to-date share one time-series form. The wizard type given
          // to the constructor selects its mode.
          using (CalculatedMeasureTimeSeriesForm vCalculatedMeasureTimeSeriesForm = new CalculatedMeasureTimeSeriesForm(vWizard, this.EditorDimensions, this.Measures, this.CalculatedMeasures, null, null, vMeasureType, false))
          {
            vCalculatedMeasureTimeSeriesForm.MemberName    = vMeaningfulName;
            vCalculatedMeasureTimeSeriesForm.FormatString  = pMeasure.FormatString;
            vCalculatedMeasureTimeSeriesForm.SolveOrder    = pMeasure.SolveOrder;
            // Growth restores GrowthType, while the other two modes restore OperationType.
            if (vWizard == CalculatedMemberWizard.cmwGrowth)
              vCalculatedMeasureTimeSeriesForm.GrowthType = vSettings.GrowthType;
            else
              vCalculatedMeasureTimeSeriesForm.OperationType = vSettings.OperationType;

            vCalculatedMeasureTimeSeriesForm.TimeHierarchy = vSettings.Hierarchy;
            vCalculatedMeasureTimeSeriesForm.BaseMeasure   = vSettings.Measure;

            // Rolling needs Periods and period-to-date needs Level. Growth needs neither.
            if (vWizard == CalculatedMemberWizard.cmwRolling)
              vCalculatedMeasureTimeSeriesForm.Periods     = vSettings.Periods;
            else if (vWizard == CalculatedMemberWizard.cmwPeriodToDate)
              vCalculatedMeasureTimeSeriesForm.Level       = vSettings.Level;

            if (vCalculatedMeasureTimeSeriesForm.ShowDialog(this) == DialogResult.OK)
            {
              // Each mode rebuilds settings with only the parameters it uses, matching the restore
              // steps above.
              switch (vWizard)
              {
                case CalculatedMemberWizard.cmwGrowth:
                  vSettings = new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwGrowth, vCalculatedMeasureTimeSeriesForm.GrowthType, vCalculatedMeasureTimeSeriesForm.TimeHierarchy, vCalculatedMeasureTimeSeriesForm.BaseMeasure);
                  break;

                case CalculatedMemberWizard.cmwRolling:
                  vSettings = new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwRolling, vCalculatedMeasureTimeSeriesForm.OperationType, vCalculatedMeasureTimeSeriesForm.TimeHierarchy, vCalculatedMeasureTimeSeriesForm.BaseMeasure, vCalculatedMeasureTimeSeriesForm.Periods);
                  break;

                case CalculatedMemberWizard.cmwPeriodToDate:
                  vSettings = new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwPeriodToDate, vCalculatedMeasureTimeSeriesForm.OperationType, vCalculatedMeasureTimeSeriesForm.TimeHierarchy, vCalculatedMeasureTimeSeriesForm.BaseMeasure, vCalculatedMeasureTimeSeriesForm.Level);
                  break;
              }
              CalculatedMeasureAdd(vCalculatedMeasureTimeSeriesForm.MemberName, vCalculatedMeasureTimeSeriesForm.FormatString, vCalculatedMeasureTimeSeriesForm.MDX, vCalculatedMeasureTimeSeriesForm.SolveOrder, vSettings, vIsAdminUserAndMeasureIsOnCube);
            }
          }
          break;

        case CalculatedMemberWizard.cmwCustomMDX:
          // A custom-MDX measure has no wizard parameters, so the form gets the MDX text itself
          // together with the shared name, format and solve order.
          using (MemberEditForm vMemberEditForm = new MemberEditForm(this._vAccessInfo, this._vCube, this.EditorCubes, this.Measures, this.EditorDimensions, this.Sets, null, null, this.CalculatedMeasures, vMeasureType, false))
          {
            vMemberEditForm.MemberName = vMeaningfulName;
            vMemberEditForm.MDX = pMeasure.MDX;
            vMemberEditForm.FormatString = pMeasure.FormatString;
            vMemberEditForm.SolveOrder = pMeasure.SolveOrder;
            // The new measure gets fresh custom-MDX settings rather than the source's settings
            // object.
            if (vMemberEditForm.ShowDialog(this) == DialogResult.OK)
              CalculatedMeasureAdd(vMemberEditForm.MemberName, vMemberEditForm.FormatString, vMemberEditForm.MDX, vMemberEditForm.SolveOrder, new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwCustomMDX), vIsAdminUserAndMeasureIsOnCube);
          }
          break;
      }
    }

    #endregion

    #region CalculatedMeasureEdit

    /// <summary>
    /// Saves an edited measure, then updates memory in one of two ways. If the new name yields the
    /// same ID, the object is changed in place. Otherwise the old ID is retired, a remaining
    /// instance with that ID is reactivated if one exists, and a new object is built under the new
    /// ID.
    /// </summary>
    private void CalculatedMeasureEdit(DesignerCalculationObject pMeasure, string pMeaningfulName, string pFormatString, string pMDX, int pSolveOrder, CalculatedMemberWizardSettings pWizardState)
    {
      CalculatedMemberSettings vSettings = new CalculatedMemberSettings(pMeaningfulName, pFormatString, pMDX, pSolveOrder, pWizardState);

      // The stored record keeps its DBID, report version, cube and custom flag. Only the
      // serialized settings and the editing user change.
      this.CalculatedMembersBC.Edit(pMeasure.DBID, CalculationType.ctMeasure, vSettings.Save(), pMeasure.ReportVersionID, pMeasure.CubeID, pMeasure.IsCustom, MideLia.ActiveUserID);
      // The old MDX info is dropped first. Both paths below re-add MDX info for the objects that
      // stay active.
      this.CalculatedMembersMDXInfo.Remove(pMeasure.ID);

      // The ID comes from the name alone, so renaming "Margin" to "Margin %" changes the ID and
      // takes the replace path.
      String vMemberID = OlapFrameworkDefs.CALCULATION_ID_GET(pMeaningfulName);
      // Same ID: only the fields change, so the object keeps its place in every collection and
      // listeners get a single edit event.
      if (pMeasure.ID == vMemberID)
      {
        pMeasure.Caption = pMeaningfulName;
        pMeasure.MDX = pMDX;
        pMeasure.FormatString = pFormatString;
        pMeasure.SolveOrder = pSolveOrder;
        pMeasure.WizardState = pWizardState;

        // Regenerates MDX info from the updated fields. It was removed above.
        this._vBusiness.CalculationMDXAdd(pMeasure);
        this.EventFireCalculatedMemberChanged(pMeasure.ID, CalculatedMemberAction.cmaEdit);
        return;
      }

      // CalculatedMeasures is keyed by UniqueID and Measures by ID, so each is cleared with its
      // own key.
      this.CalculatedMeasures.Remove(pMeasure.UniqueID);
      this.Measures.Remove(pMeasure.ID);

      // Picks which remaining measure with the old ID becomes active, choosing the one with the
      // highest MeasureType by enum order.
      DesignerCalculationObject vNextMeasure = null;
      Boolean vEnabled = false;

      // Each candidate that beats the current pick is enabled and the earlier pick is disabled. On
      // equal types the later one in iteration order wins.
      foreach (OlapMeasureObjectBase vMeasureInstance in this.CalculatedMeasures.Values)
      {
        // Scanning stops at the first entry that is not a DesignerCalculationObject, so only the
        // leading run of designer objects is considered.
        if (!(vMeasureInstance is DesignerCalculationObject))
          break;

        if (vMeasureInstance.ID == pMeasure.ID)
        {
          // The >= test means the last of several equal-type candidates becomes the pick.
          if (vNextMeasure == null || vMeasureInstance.MeasureType >= vNextMeasure.MeasureType)
          {
            if (vNextMeasure != null)
              vNextMeasure.Enabled = false;

            // Records whether the current pick was disabled before, so a notice is shown only when
            // a hidden measure is brought back.
            vEnabled = !vMeasureInstance.Enabled;
            vMeasureInstance.Enabled = true;
            vNextMeasure = (DesignerCalculationObject) vMeasureInstance;
          }
        }
      }

      // A reactivated measure takes over the old ID in Measures and gets its MDX info regenerated.
      if (vNextMeasure != null)
      {
        // Shows the resource message, formatted with the reactivated measure's caption.
        if (vEnabled)
          AdvancedMessageBox.Show(this, String.Format(FrameworkBase.Utils.ResourceUtils.StringGet("DimensionsMeasures_Message_CalculatedMeasureEnabled", ResourceAssembly), vNextMeasure.Caption), null, MessageBoxButtons.OK, MessageBoxIcon.Information);

        this._vBusiness.MeasureAdd(vNextMeasure);
        this._vBusiness.CalculationMDXAdd(vNextMeasure);
      }

      // Builds a new object under the new ID. It reuses the old DBID, location, custom flag and
      // owner, so it matches the record saved above.
      DesignerCalculationObject vSelectorCalculatedMeasure =
        this._vBusiness.MeasureNewGet(vMemberID, pMeaningfulName, pMeasure.DBID, pMeasure.ReportVersionID, pMeasure.CubeID, pMeasure.IsCustom, pMeasure.UserID,
                          pMDX, pFormatString, pSolveOrder, pWizardState, false, default(QuickCalculationType));
      this._vBusiness.CalculatedMeasureAdd(vSelectorCalculatedMeasure);

      // Becomes true when the new ID already names a measure. Listeners then receive an edit event
      // for that ID as well as the delete.
      Boolean vIsEdit = false;
      // Any measure already holding the new ID is removed, with its MDX info, so the new object
      // can take its place.
      if (this.Measures.Contains(vSelectorCalculatedMeasure.ID))
      {
        this.Measures.Remove(vSelectorCalculatedMeasure.ID);
        this.CalculatedMembersMDXInfo.Remove(vSelectorCalculatedMeasure.ID);
        vIsEdit = true;
      }

      this._vBusiness.MeasureAdd(vSelectorCalculatedMeasure);
      this._vBusiness.CalculationMDXAdd(vSelectorCalculatedMeasure);
            
      // Refreshes the measure tree with the new object so it appears in place of the old node.
      this._mtMeasures.CalculationsRefresh(this.CalculatedMeasures, vSelectorCalculatedMeasure);
      
      // The delete event names the old ID even when another instance has just been reactivated
      // under it.
      this.EventFireCalculatedMemberChanged(pMeasure.ID, CalculatedMemberAction.cmaDelete);
      if (vIsEdit)
        this.EventFireCalculatedMemberChanged(vSelectorCalculatedMeasure.ID, CalculatedMemberAction.cmaEdit);
    }

    #endregion

    #region CalculatedMeasureMove

    /// <summary>
    /// Moves a measure between cube and report scope, unless another admin-level measure already
    /// uses the same ID. In that case a warning is shown and nothing changes.
    /// </summary>
    private void CalculatedMeasureMove(DesignerCalculationObject pMeasure, bool pOnCube)
    {
      foreach (OlapMeasureObjectBase vMeasure in this.CalculatedMeasures.Values)
      {
        if (! (vMeasure is DesignerCalculationObject)) continue;

        // Only other instances, with a different UniqueID and an admin cube or admin report type,
        // block the move. A user-report twin does not.
        if (vMeasure.ID == pMeasure.ID && vMeasure.UniqueID != pMeasure.UniqueID && (vMeasure.MeasureType == OlapMeasureType.CalculatedMeasureAdminCube ||
            vMeasure.MeasureType == OlapMeasureType.CalculatedMeasureAdminReport))
        {
          AdvancedMessageBox.Show(this, FrameworkBase.Utils.ResourceUtils.StringGet("DimensionsMeasures_Message_CalculatedMeasureNotMove", ResourceAssembly), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }
      }

      //Apply move changes.
      pMeasure.ReportVersionID = pOnCube ? Int32.MinValue : this._vReportVersion.ID;
      // Together with the line above: a cube-level measure stores Int32.MinValue as its report
      // version and the cube's ID, and a report-level one the reverse. Every add, copy and move
      // path uses this pairing.
      pMeasure.CubeID          = pOnCube ? this._vCube.ID : Int32.MinValue;
      pMeasure.MeasureType     = pOnCube ? OlapMeasureType.CalculatedMeasureAdminCube : OlapMeasureType.CalculatedMeasureAdminReport;

      //Update changes in DB.
      CalculatedMemberSettings vSettings = new CalculatedMemberSettings(pMeasure.Caption, pMeasure.FormatString, pMeasure.MDX, pMeasure.SolveOrder, pMeasure.WizardState);
      // Saves the same location values that were just assigned to the object, keeping the stored
      // record and the memory copy in step.
      this.CalculatedMembersBC.Edit(pMeasure.DBID, CalculationType.ctMeasure, vSettings.Save(), pOnCube ? Int32.MinValue : this._vReportVersion.ID, pOnCube ? this._vCube.ID : Int32.MinValue, pMeasure.IsCustom, MideLia.ActiveUserID);

      //Update measure collection.
      this.CalculatedMeasures.Remove(pMeasure.UniqueID);
      // The measure is taken out of both collections and then added back through the business
      // object under its changed type.
      this.Measures.Remove(pMeasure.ID);
      
      // Re-adds the measure to the UniqueID-keyed collection and then to the ID-keyed one, in the
      // same order the add path uses.
      this._vBusiness.CalculatedMeasureAdd(pMeasure);
      this._vBusiness.MeasureAdd(pMeasure);
      
      // The tree is refreshed and listeners get a move event for the unchanged ID.
      this._mtMeasures.CalculationsRefresh(this.CalculatedMeasures, pMeasure);
      this.EventFireCalculatedMemberChanged(pMeasure.ID, CalculatedMemberAction.cmaMove);
    }

    #endregion

    #region CalculatedMeasureAdd

    /// <summary>
    /// Shortcut for the ordinary add, which is not a quick calculation and uses the default
    /// quick-calculation type.
    /// </summary>
    private void CalculatedMeasureAdd(string pMeaningfulName, string pFormatString, string pMDX, int pSolveOrder, CalculatedMemberWizardSettings pWizardState, bool pOnCube)
    {
      this.CalculatedMeasureAdd(pMeaningfulName, pFormatString, pMDX, pSolveOrder, pWizardState, pOnCube, false, default(QuickCalculationType));
    }

    /// <summary>
    /// Creates the stored record first, because its ID becomes the new measure's DBID. It then
    /// builds the in-memory measure, replaces any measure with the same ID, refreshes the tree and
    /// raises a new-measure event. The created measure is returned for QuickCalculationAdd.
    /// </summary>
    private DesignerCalculationObject CalculatedMeasureAdd(
      string pMeaningfulName, string pFormatString, string pMDX, int pSolveOrder, 
      CalculatedMemberWizardSettings pWizardState, bool pOnCube, 
      Boolean pIsQuickCalculation, QuickCalculationType pQuickCalculationType)
    {
      CalculatedMemberSettings vSettings = new CalculatedMemberSettings(pMeaningfulName, pFormatString, pMDX, pSolveOrder, pWizardState);

      // A cube-level measure gets Int32.MinValue as its report version and the cube's ID; a
      // report-level one the reverse. The custom flag is true exactly when MideLia.IsAdminUser is
      // false.
      ICalculatedMember vCalculatedMember = this.CalculatedMembersBC.New(CalculationType.ctMeasure, vSettings.Save(), pOnCube ? Int32.MinValue : this._vReportVersion.ID, pOnCube ? this._vCube.ID : Int32.MinValue, !MideLia.IsAdminUser, MideLia.ActiveUserID);
      // The ID is derived from the name only, so two measures with the same name resolve to the
      // same ID.
      String vMemberID = OlapFrameworkDefs.CALCULATION_ID_GET(pMeaningfulName);
      DesignerCalculationObject vCalculatedMeasure = this._vBusiness.MeasureNewGet(vMemberID, pMeaningfulName,
                                                                     vCalculatedMember.ID, pOnCube ? Int32.MinValue : this._vReportVersion.ID, pOnCube ? this._vCube.ID : Int32.MinValue, !MideLia.IsAdminUser, MideLia.ActiveUserID,
                                                                     pMDX, pFormatString, pSolveOrder, pWizardState, pIsQuickCalculation, pQuickCalculationType);

      // The UniqueID-keyed collection gets the new object before the ID-keyed one is checked.
      this._vBusiness.CalculatedMeasureAdd(vCalculatedMeasure);
      // An existing measure with this ID is removed from Measures and its MDX info dropped, so the
      // new one replaces it in the active list.
      if (this.Measures.Contains(vCalculatedMeasure.ID))
      {
        this.Measures.Remove(vCalculatedMeasure.ID);
        this.CalculatedMembersMDXInfo.Remove(vCalculatedMeasure.ID);
      }

      // Adds the new measure to the ID-keyed list and then generates its MDX info.
      this._vBusiness.MeasureAdd(vCalculatedMeasure);
      this._vBusiness.CalculationMDXAdd(vCalculatedMeasure);

      // Refreshes the measure tree with the new measure passed in.
      this._mtMeasures.CalculationsRefresh(this.CalculatedMeasures, vCalculatedMeasure);

      // Raised after the collections and tree are updated, so handlers see the finished state.
      this.EventFireCalculatedMemberChanged(vCalculatedMeasure.ID, CalculatedMemberAction.cmaNew);

      return vCalculatedMeasure;
    }

    #endregion

    #region CalculatedMemberCopy

    /// <summary>
    /// Reopens the wizard of the source member with a free name, locks the parent hierarchy and
    /// adds a new member on OK. Returns true only when a copy was added, which MemberCopy passes
    /// back to the tree through the Pair.
    /// </summary>
    private bool CalculatedMemberCopy(SelectorCalculatedMemberObject pMember)
    {
      Int32 vIndex = 2;
      String vMeaningfulName = pMember.Caption + " " + vIndex;
      // Member IDs combine a parent and the name. The parent is the parent member when one is set,
      // otherwise the hierarchy, so the uniqueness test is scoped to that parent.
      String vMemberID = OlapFrameworkDefs.CALCULATED_MEMBER_ID_GET(!String.IsNullOrEmpty(pMember.ParentMember) ? pMember.ParentMember : pMember.Hierarchy, vMeaningfulName);
      Boolean vExists = true;
      while (vExists)
      {
        vExists = false;
        foreach (SelectorCalculatedMemberObject vMember in this.AllCalculatedMembers.Values)
        {
          if (vMemberID == vMember.ID)
          {
            vExists = true;
            break;
          }
        }

        if (vExists)
        {
          vMeaningfulName = pMember.Caption + " " + (++ vIndex);
          vMemberID       = OlapFrameworkDefs.CALCULATED_MEMBER_ID_GET(!String.IsNullOrEmpty(pMember.ParentMember) ? pMember.ParentMember : pMember.Hierarchy, vMeaningfulName);
        }
      }

      // Same placement rule as for measures: only an admin copying a cube-level member produces a
      // cube-level copy.
      var vIsAdminUserAndMemberIsOnCube = MideLia.IsAdminUser && pMember.IsOnCube;
      var vMemberType                   = !MideLia.IsAdminUser ? OlapMemberTypeEnum.CalculatedMemberUserReport 
                                                          : (pMember.IsOnCube ? OlapMemberTypeEnum.CalculatedMemberAdminCube
                                                                                 : OlapMemberTypeEnum.CalculatedMemberAdminReport);

      CalculatedMemberWizardSettings vSettings = pMember.WizardState;
      // Only function-over-set and custom-MDX members can be copied. Any other wizard type ends
      // with a false result.
      switch (vSettings.WizardType)
      {
        case CalculatedMemberWizard.cmwFunctionOverSet:
          // The form receives the full calculated-member list, the active members, the source's
          // selection kind and set, and the per-hierarchy level counts. The null IDs mark the
          // dialog as creating a new member.
          using (CalculatedMemberFunctionOverSetForm vCalculatedMemberFunctionOverSet = 
                 new CalculatedMemberFunctionOverSetForm(this.EditorDimensions, this.Measures, this.AllCalculatedMembers, this.CalculatedMembers, vSettings.SelectionKind, vSettings.Set, this.LevelDictionaryLevelCount, null, null, vMemberType, false))
          {
            vCalculatedMemberFunctionOverSet.MemberName = vMeaningfulName;
            vCalculatedMemberFunctionOverSet.ParentHierarchy = pMember.Hierarchy;
            // The copy must stay under the same hierarchy, so the hierarchy field is disabled
            // while the parent member can still change.
            vCalculatedMemberFunctionOverSet.ParentHierarchyEnabled = false;
            vCalculatedMemberFunctionOverSet.ParentMember = pMember.ParentMember;
            vCalculatedMemberFunctionOverSet.FormatString = pMember.FormatString;
            vCalculatedMemberFunctionOverSet.SolveOrder = pMember.SolveOrder;
            vCalculatedMemberFunctionOverSet.Function = vSettings.Function;
            vCalculatedMemberFunctionOverSet.Measure = vSettings.Measure;
            if (vCalculatedMemberFunctionOverSet.ShowDialog(this) == DialogResult.OK)
            {
              vSettings = new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwFunctionOverSet, vCalculatedMemberFunctionOverSet.Function, vCalculatedMemberFunctionOverSet.Measure, vCalculatedMemberFunctionOverSet.SelectionKind, vCalculatedMemberFunctionOverSet.Set);
              // The copy is added with the hierarchy, level, parent member and parents taken from
              // the form.
              CalculatedMemberAdd(vCalculatedMemberFunctionOverSet.MemberName, vCalculatedMemberFunctionOverSet.FormatString, vCalculatedMemberFunctionOverSet.MDX, vCalculatedMemberFunctionOverSet.SolveOrder, vSettings, vCalculatedMemberFunctionOverSet.ParentHierarchy, vCalculatedMemberFunctionOverSet.Level, vCalculatedMemberFunctionOverSet.ParentMember, vCalculatedMemberFunctionOverSet.Parents, vIsAdminUserAndMemberIsOnCube);

              // The return happens inside the using block, so the form is still disposed.
              return true;
            }
          }
          break;

        case CalculatedMemberWizard.cmwCustomMDX:
          // This constructor takes two bool flags and the member collections for member editing.
          // The copy passes false and true, while the "new member" path passes true and true.
          using (MemberEditForm vMemberEditForm = new MemberEditForm(this._vAccessInfo, this._vCube, this.EditorCubes, this.Measures, this.EditorDimensions, this.Sets, null, null, false, true, this.AllCalculatedMembers, this.LevelDictionaryLevelCount, vMemberType))
          {
            vMemberEditForm.MemberName = vMeaningfulName;
            vMemberEditForm.MDX = pMember.MDX;
            vMemberEditForm.ParentHierarchy = pMember.Hierarchy;
            vMemberEditForm.ParentHierarchyEnabled = false;
            vMemberEditForm.ParentMember = pMember.ParentMember;
            vMemberEditForm.FormatString = pMember.FormatString;
            vMemberEditForm.SolveOrder = pMember.SolveOrder;
            if (vMemberEditForm.ShowDialog(this) == DialogResult.OK)
            {
              CalculatedMemberAdd(vMemberEditForm.MemberName, vMemberEditForm.FormatString, vMemberEditForm.MDX, vMemberEditForm.SolveOrder, new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwCustomMDX), vMemberEditForm.ParentHierarchy, vMemberEditForm.Level, vMemberEditForm.ParentMember, vMemberEditForm.Parents, vIsAdminUserAndMemberIsOnCube);

              return true;
            }
          }
          break;
      }
      // Reached on cancel or for an unsupported wizard type, so no copy was made.
      return false;
    }

    #endregion

    #region CalculatedMemberAdd

    /// <summary>
    /// Creates the stored member record, builds the member object under its parent-scoped ID and
    /// replaces any active member with that ID. It records the change in the MembersShow change
    /// dictionary but raises no event itself.
    /// </summary>
    private void CalculatedMemberAdd(string pMeaningfulName, 
      string pFormatString, string pMDX, int pSolveOrder, CalculatedMemberWizardSettings pWizardState, 
      string pParentHierarchy, string pLevel, string pParentMember, string pParents, bool pOnCube)
    {
      CalculatedMemberSettings vSettings = new CalculatedMemberSettings(pMeaningfulName, pFormatString, pMDX, pSolveOrder, pWizardState, pParentHierarchy, pLevel, pParentMember, pParents);

      // Stores the record with the same location pairing used for measures. The returned record's
      // ID becomes the member's DBID.
      ICalculatedMember vCalculatedMember = this.CalculatedMembersBC.New(CalculationType.ctMember, vSettings.Save(), pOnCube ? Int32.MinValue : this._vReportVersion.ID, pOnCube ? this._vCube.ID : Int32.MinValue, !MideLia.IsAdminUser, MideLia.ActiveUserID);

      // The ID is derived from the serialized settings' values, so it uses the same parent member
      // or hierarchy that was just stored.
      String vMemberID = OlapFrameworkDefs.CALCULATED_MEMBER_ID_GET(!String.IsNullOrEmpty(vSettings.ParentMember) ? vSettings.ParentMember : vSettings.Hierarchy, vSettings.Name);

      SelectorCalculatedMemberObject vSelectorCalculatedMember = this._vBusiness.MemberNewGet(vMemberID, vSettings.Name, 
                                                                                                          vCalculatedMember.ID, pOnCube ? Int32.MinValue : this._vReportVersion.ID, pOnCube ? this._vCube.ID : Int32.MinValue, !MideLia.IsAdminUser, MideLia.ActiveUserID,
                                                                                                          vSettings.MDX, vSettings.FormatString, vSettings.Hierarchy, vSettings.Level, vSettings.ParentMember, vSettings.Parents, vSettings.SolveOrder, vSettings.WizardState);

      // The member first goes into the full list, which holds every instance.
      this._vBusiness.CalculatedMemberAdd(vSelectorCalculatedMember);
      // Only one member per ID is active. An older holder of this ID is removed together with its
      // MDX info.
      if (this.CalculatedMembers.Contains(vSelectorCalculatedMember.ID))
      {
        this.CalculatedMembers.Remove(vSelectorCalculatedMember.ID);
        this.CalculatedMembersMDXInfo.Remove(vSelectorCalculatedMember.ID);
      }

      // Adds the member to the active ID-keyed list after any older holder was removed above.
      this.CalculatedMembers.Add(vSelectorCalculatedMember.ID, vSelectorCalculatedMember);

      // Generates MDX info for the newly active member.
      this._vBusiness.CalculationMDXAdd(vSelectorCalculatedMember);
      // An ID already seen during the current MembersShow session becomes an edit. An unseen one
      // is recorded as new, and a later delete then cancels it out.
      if (this._vCalculatedMembersDeleteEdit.ContainsKey(vSelectorCalculatedMember.ID))
        this._vCalculatedMembersDeleteEdit[vSelectorCalculatedMember.ID] = CalculatedMemberAction.cmaEdit;
      else
        this._vCalculatedMembersDeleteEdit.Add(vSelectorCalculatedMember.ID, CalculatedMemberAction.cmaNew);
    }

    #endregion

    #region CalculatedMemberEdit

    /// <summary>
    /// Saves an edited member, then mirrors the change in memory. If the ID is unchanged, the
    /// object is changed in place. If the ID changes, the old ID is recorded as deleted, a
    /// remaining instance of it is reactivated, and a new object is built under the new ID.
    /// </summary>
    private void CalculatedMemberEdit(SelectorCalculatedMemberObject pMember, string pMeaningfulName, string pFormatString, string pMDX, int pSolveOrder, CalculatedMemberWizardSettings pWizardState, string pParentHierarchy, string pLevel, string pParentMember, string pParents)
    {
      CalculatedMemberSettings vSettings = new CalculatedMemberSettings(pMeaningfulName, pFormatString, pMDX, pSolveOrder, pWizardState, pParentHierarchy, pLevel, pParentMember, pParents);

      // The stored record keeps its DBID, location and custom flag. Only the settings and editing
      // user change.
      this.CalculatedMembersBC.Edit(pMember.DBID, CalculationType.ctMember, vSettings.Save(), pMember.ReportVersionID, pMember.CubeID, pMember.IsCustom, MideLia.ActiveUserID);

      // Parent member wins over the hierarchy when building the ID, as in the add path. Moving a
      // member to another parent therefore changes its ID even if the name stays.
      String vMemberID = OlapFrameworkDefs.CALCULATED_MEMBER_ID_GET(!String.IsNullOrEmpty(pParentMember) ? pParentMember : pParentHierarchy, pMeaningfulName);

      // Same ID: every field is overwritten on the existing object so it stays in every
      // collection.
      if (pMember.ID == vMemberID)
      {
        pMember.Caption = pMeaningfulName;
        pMember.MDX = pMDX;
        pMember.Hierarchy = pParentHierarchy;
        pMember.Level = pLevel;
        pMember.ParentMember = pParentMember;
        pMember.Parents = pParents;
        pMember.FormatString = pFormatString;
        pMember.SolveOrder = pSolveOrder;
        pMember.WizardState = pWizardState;

        // Old MDX info is removed before it is regenerated from the updated fields.
        this.CalculatedMembersMDXInfo.Remove(pMember.ID);
        this._vBusiness.CalculationMDXAdd(pMember);
        // An entry that already exists, for example one marked as new during this session, is
        // kept, so a member created and edited in one dialog session still reports as new.
        if (!this._vCalculatedMembersDeleteEdit.ContainsKey(pMember.ID))
          this._vCalculatedMembersDeleteEdit.Add(pMember.ID, CalculatedMemberAction.cmaEdit);
      }
      else
      {
        // The full list is keyed by UniqueID and the active list by ID, so each is cleared with
        // its own key.
        this.AllCalculatedMembers.Remove(pMember.UniqueID);
        this.CalculatedMembers.Remove(pMember.ID);
        this.CalculatedMembersMDXInfo.Remove(pMember.ID);

        // The old ID is reported as deleted whatever it was recorded as before, even if it was new
        // in this session.
        if (this._vCalculatedMembersDeleteEdit.ContainsKey(pMember.ID))
          this._vCalculatedMembersDeleteEdit[pMember.ID] = CalculatedMemberAction.cmaDelete;
        else
          this._vCalculatedMembersDeleteEdit.Add(pMember.ID, CalculatedMemberAction.cmaDelete);

        // Losing an ID may leave references to it elsewhere, so the validate flag is raised for
        // the host.
        this._vCalculatedMembersValidate = true;

        SelectorCalculatedMemberObject vNextMember = null;
        Boolean vEnabled = false;

        // Of the remaining members with the old ID, the one with the highest MemberType by enum
        // order becomes active and earlier picks are disabled. On equal types the later one wins.
        foreach (SelectorCalculatedMemberObject vMemberInstance in this.AllCalculatedMembers.Values)
        {
          if (vMemberInstance.ID == pMember.ID)
          {
            if (vNextMember == null || vMemberInstance.MemberType >= vNextMember.MemberType)
            {
              if (vNextMember != null)
                vNextMember.Enabled = false;

              vEnabled = !vMemberInstance.Enabled;
              vMemberInstance.Enabled = true;
              vNextMember = vMemberInstance;
            }
          }
        }

        // The reactivated member takes the old ID in the active list and gets fresh MDX info. A
        // notice is shown only if it had been disabled.
        if (vNextMember != null)
        {
          if (vEnabled)
            AdvancedMessageBox.Show(this, String.Format(FrameworkBase.Utils.ResourceUtils.StringGet("DimensionsMeasures_Message_CalculatedMemberEnabled", ResourceAssembly), vNextMember.Caption), null, MessageBoxButtons.OK, MessageBoxIcon.Information);

          // Adds the reactivated member to the active list under the old ID.
          this.CalculatedMembers.Add(vNextMember.ID, vNextMember);
          this._vBusiness.CalculationMDXAdd(vNextMember);
        }

        // The new object keeps the original DBID, location, custom flag and owner, so it matches
        // the record edited above.
        SelectorCalculatedMemberObject vSelectorCalculatedMember = 
          this._vBusiness.MemberNewGet(vMemberID, pMeaningfulName, pMember.DBID, 
                               pMember.ReportVersionID, pMember.CubeID, pMember.IsCustom, pMember.UserID,
                               pMDX, pFormatString, pParentHierarchy, pLevel, pParentMember, pParents, pSolveOrder, pWizardState);

        this._vBusiness.CalculatedMemberAdd(vSelectorCalculatedMember);
        // Any member already active under the new ID is replaced along with its MDX info.
        if (this.CalculatedMembers.Contains(vSelectorCalculatedMember.ID))
        {
          this.CalculatedMembers.Remove(vSelectorCalculatedMember.ID);
          this.CalculatedMembersMDXInfo.Remove(vSelectorCalculatedMember.ID);
        }

        this.CalculatedMembers.Add(vSelectorCalculatedMember.ID, vSelectorCalculatedMember);

        this._vBusiness.CalculationMDXAdd(vSelectorCalculatedMember);
      }
    }

    #endregion

    #region CalculatedMemberMove

    /// <summary>
    /// Moves a member between cube and report scope, unless another admin-level member shares its
    /// ID. The object's location fields are set and the stored record is updated with the same
    /// values.
    /// </summary>
    private void CalculatedMemberMove(SelectorCalculatedMemberObject pMember, bool pOnCube)
    {
      foreach (SelectorCalculatedMemberObject vMember in this.AllCalculatedMembers.Values)
      {
        // Instances with a different UniqueID and an admin cube or admin report type block the
        // move. User-report twins do not.
        if (vMember.ID == pMember.ID && vMember.UniqueID != pMember.UniqueID && (vMember.MemberType == OlapMemberTypeEnum.CalculatedMemberAdminCube ||
          vMember.MemberType == OlapMemberTypeEnum.CalculatedMemberAdminReport))
        {
          AdvancedMessageBox.Show(this, FrameworkBase.Utils.ResourceUtils.StringGet("DimensionsMeasures_Message_CalculatedMemberNotMove", ResourceAssembly), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }
      }
      //Apply move changes.
      pMember.ReportVersionID = pOnCube ? Int32.MinValue : this._vReportVersion.ID;
      // Cube scope pairs the cube's ID with a report version of Int32.MinValue, and report scope
      // the reverse.
      pMember.CubeID = pOnCube ? this._vCube.ID : Int32.MinValue;
      pMember.MemberType = pOnCube ? OlapMemberTypeEnum.CalculatedMemberAdminCube : OlapMemberTypeEnum.CalculatedMemberAdminReport;

      //Update changes in DB.
      CalculatedMemberSettings vSettings = new CalculatedMemberSettings(pMember.Caption, pMember.FormatString, pMember.MDX, pMember.SolveOrder, pMember.WizardState, pMember.Hierarchy, pMember.Level, pMember.ParentMember, pMember.Parents);
      // The settings are rebuilt from the member's current fields, so only its location changes in
      // the stored record.
      this.CalculatedMembersBC.Edit(pMember.DBID, CalculationType.ctMember, vSettings.Save(), pOnCube ? Int32.MinValue : this._vReportVersion.ID, pOnCube ? this._vCube.ID : Int32.MinValue, pMember.IsCustom, MideLia.ActiveUserID);
    }
        
    #endregion
    
    #region CalculatedSetCopy

    /// <summary>
    /// Copies a calculated set by reopening its wizard under a free name. On OK a new set is added
    /// with the admin-and-on-cube rule deciding its scope. Cancel changes nothing.
    /// </summary>
    private void CalculatedSetCopy(DesignerCalculatedSetObject pCalculatedSet)
    {
      Int32 vIndex = 2;
      String vMeaningfulName = pCalculatedSet.Caption + " " + vIndex;
      // Set IDs come from the name alone. The loop raises the numeric suffix from 2 until no set
      // in CalculatedSets has the resulting ID.
      String vMemberID = OlapFrameworkDefs.CALCULATED_SET_ID_GET(vMeaningfulName);
      Boolean vExists = true;
      while (vExists)
      {
        vExists = false;
        foreach (OlapSetObjectBase vSet in this.CalculatedSets.Values)
        {
          if (vMemberID == vSet.ID)
          {
            vExists = true;
            break;
          }
        }

        if (vExists)
        {
          vMeaningfulName = pCalculatedSet.Caption + " " + (++ vIndex);
          vMemberID       = OlapFrameworkDefs.CALCULATED_SET_ID_GET(vMeaningfulName);
        }
      }

      // Only an admin copying a cube-level set keeps the copy on the cube. Every other copy goes
      // to the report.
      var vIsAdminUserAndSetIsOnCube = MideLia.IsAdminUser && pCalculatedSet.IsOnCube;
      var vSetType                   = !MideLia.IsAdminUser ? OlapSetType.ostCalculatedSetUserReport
                                                        : (pCalculatedSet.IsOnCube ? OlapSetType.ostCalculatedSetAdminCube
                                                                                      : OlapSetType.ostCalculatedSetAdminReport);

      CalculatedMemberWizardSettings vSettings = pCalculatedSet.WizardState;
      switch (vSettings.WizardType)
      {
        case CalculatedMemberWizard.cmwSetMemberSelector:
          // The member-selector form is rebuilt from the source set's hierarchy and saved
          // configuration. The null IDs mark the dialog as creating a new set.
          using (SetMemberSelectorForm vSetMemberSelectorForm = new SetMemberSelectorForm(this.EditorDimensions, this.Measures, this.CalculatedMembers, this.Properties, this.CalculatedSets, null, null, pCalculatedSet.Hierarchy, vSetType, vSettings.Configuration, false))
          {
            vSetMemberSelectorForm.SetName = vMeaningfulName;
            if (vSetMemberSelectorForm.ShowDialog(this) == DialogResult.OK)
            {
              this.CalculatedSetAdd(vSetMemberSelectorForm.SetName, vSetMemberSelectorForm.MDX, vSetMemberSelectorForm.Hierarchy, new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwSetMemberSelector, vSetMemberSelectorForm.Configuration), vIsAdminUserAndSetIsOnCube);
            }
          }
          break;

        case CalculatedMemberWizard.cmwCustomMDX:
          // The custom-MDX form gets the source hierarchy object and its expression text to start
          // from.
          using (SetMDXForm vSetMDXForm = new SetMDXForm(this.EditorCubes, this.EditorDimensions, this.Measures, this.Sets, this.CalculatedSets, null, null, pCalculatedSet.HierarchyObject, vSetType, false))
          {
            vSetMDXForm.SetName = vMeaningfulName;
            vSetMDXForm.MDX = pCalculatedSet.Expression;
            if (vSetMDXForm.ShowDialog(this) == DialogResult.OK)
            {
              this.CalculatedSetAdd(vSetMDXForm.SetName, vSetMDXForm.MDX, vSetMDXForm.Hierarchy, new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwCustomMDX), vIsAdminUserAndSetIsOnCube);
            }
          }
          break;
      }
    }

    #endregion

    #region CalculatedSetDelete

    /// <summary>
    /// Deletes the stored set, removes it from all three collections and then either reactivates a
    /// remaining set with the same ID or removes the node from the tree. Listeners get an edit or
    /// move event for a reactivation, otherwise a delete.
    /// </summary>
    private void CalculatedSetDelete(DesignerCalculatedSetObject pCalculatedSet)
    {
      // The database delete comes first and is keyed by DBID alone.
      this.CalculatedMembersBC.Delete(pCalculatedSet.DBID);

      // Clears the set from the UniqueID-keyed list, the ID-keyed list and the MDX info map.
      this.CalculatedSets.Remove(pCalculatedSet.UniqueID);
      this.Sets.Remove(pCalculatedSet.ID);
      this.CalculatedMembersMDXInfo.Remove(pCalculatedSet.ID);

      DesignerCalculatedSetObject vNextCalculatedSet = null;
      Boolean vEnabled = false;

      // Chooses the remaining set with this ID that has the highest SetType by enum order,
      // enabling it and disabling earlier picks.
      foreach (OlapSetObjectBase vSet in this.CalculatedSets.Values)
      {
        // Scanning stops at the first entry that is not a DesignerCalculatedSetObject, so only the
        // leading run of designer sets is considered.
        if (vSet is DesignerCalculatedSetObject == false)
          break;

        if (vSet.ID == pCalculatedSet.ID)
        {
          // The >= test lets a later set of equal type replace the earlier pick.
          if (vNextCalculatedSet == null || vSet.SetType >= vNextCalculatedSet.SetType)
          {
            if (vNextCalculatedSet != null)
              vNextCalculatedSet.Enabled = false;

            vEnabled = ! vSet.Enabled;
            vSet.Enabled = true;
            vNextCalculatedSet = (DesignerCalculatedSetObject) vSet;
          }
        }
      }

      // The reactivated set re-enters the active list, gets MDX info and is shown in the tree. A
      // notice appears only if it had been disabled.
      if (vNextCalculatedSet != null)
      {
        if (vEnabled)
          AdvancedMessageBox.Show(this, String.Format(FrameworkBase.Utils.ResourceUtils.StringGet("DimensionsMeasures_Message_CalculatedSetDeleteEnabled", ResourceAssembly), vNextCalculatedSet.Caption), null, MessageBoxButtons.OK, MessageBoxIcon.Information);

        this._vBusiness.SetAdd(vNextCalculatedSet);
        this._vBusiness.CalculationMDXAdd(vNextCalculatedSet);
        this._stSets.CalculatedSetsRefresh(this.CalculatedSets, vNextCalculatedSet);
        // The event is an edit when the reactivated set uses the deleted set's hierarchy and a
        // move otherwise, because the same ID now points to another hierarchy.
        this.EventFireCalculatedSetChanged(vNextCalculatedSet.ID, vNextCalculatedSet.Hierarchy == pCalculatedSet.Hierarchy ? CalculatedMemberAction.cmaEdit : CalculatedMemberAction.cmaMove);
      }
      else
      {
        // No other set holds the ID, so its node is removed from the tree and a plain delete is
        // reported.
        this._stSets.NodeRemove(pCalculatedSet.UniqueID);
        this.EventFireCalculatedSetChanged(pCalculatedSet.ID, CalculatedMemberAction.cmaDelete);
      }
    }

    #endregion
    
    #region CalculatedSetEdit

    /// <summary>
    /// Saves an edited set. An unchanged ID updates the object in place. A changed ID retires the
    /// old one, reactivates a remaining instance and builds a new set, reporting it as an edit or a
    /// move if it replaced an existing set with that ID.
    /// </summary>
    private void CalculatedSetEdit(DesignerCalculatedSetObject pCalculatedSet, string pMeaningfulName, string pExpression, string pDimensions, CalculatedMemberWizardSettings pWizardState)
    {
      // Set settings hold the name, expression, hierarchy ID and wizard state. The record's
      // location values are kept as stored.
      CalculatedMemberSettings vSettings = new CalculatedMemberSettings(pMeaningfulName, pExpression, pDimensions, pWizardState);

      this.CalculatedMembersBC.Edit(pCalculatedSet.DBID, CalculationType.ctSet, vSettings.Save(), pCalculatedSet.ReportVersionID, pCalculatedSet.CubeID, pCalculatedSet.IsCustom, MideLia.ActiveUserID);
      this.CalculatedMembersMDXInfo.Remove(pCalculatedSet.ID);

      String vMemberID = OlapFrameworkDefs.CALCULATED_SET_ID_GET(pMeaningfulName);
      // The ID depends only on the name, so a hierarchy change alone keeps this in-place path.
      if (pCalculatedSet.ID == vMemberID)
      {
        pCalculatedSet.Caption = pMeaningfulName;
        pCalculatedSet.Dimensions = pDimensions;
        pCalculatedSet.Expression = pExpression;
        // Resolves the hierarchy ID to its object. An ID with no matching hierarchy leaves null.
        pCalculatedSet.HierarchyObject = this.GetLevelByID(pDimensions);
        // Levels is reset to null along with the hierarchy change.
        pCalculatedSet.Levels = null;
        pCalculatedSet.WizardState = pWizardState;

        this._vBusiness.CalculationMDXAdd(pCalculatedSet);
        this.EventFireCalculatedSetChanged(pCalculatedSet.ID, CalculatedMemberAction.cmaEdit);
      }
      else
      {
        // Removes the set from the UniqueID-keyed and ID-keyed collections. MDX info was already
        // dropped above.
        this.CalculatedSets.Remove(pCalculatedSet.UniqueID);
        this.Sets.Remove(pCalculatedSet.ID);

        DesignerCalculatedSetObject vNextCalculatedSet = null;
        Boolean vEnabled = false;

        // Same reactivation rule as delete: the highest SetType by enum order wins, the later one
        // wins on ties, and only the leading run of designer sets is scanned.
        foreach (OlapSetObjectBase vSet in this.CalculatedSets.Values)
        {
          if (vSet is DesignerCalculatedSetObject == false)
            break;

          if (vSet.ID == pCalculatedSet.ID)
          {
            if (vNextCalculatedSet == null || vSet.SetType >= vNextCalculatedSet.SetType)
            {
              if (vNextCalculatedSet != null)
                vNextCalculatedSet.Enabled = false;

              vEnabled = !vSet.Enabled;
              vSet.Enabled = true;
              vNextCalculatedSet = (DesignerCalculatedSetObject) vSet;
            }
          }
        }

        if (vNextCalculatedSet != null)
        {
          if (vEnabled)
            AdvancedMessageBox.Show(this, String.Format(FrameworkBase.Utils.ResourceUtils.StringGet("DimensionsMeasures_Message_CalculatedSetEnabled", ResourceAssembly), vNextCalculatedSet.Caption), null, MessageBoxButtons.OK, MessageBoxIcon.Information);

          this._vBusiness.SetAdd(vNextCalculatedSet);
          this._vBusiness.CalculationMDXAdd(vNextCalculatedSet);
        }

        // The new set reuses the original DBID, location, custom flag and owner, matching the
        // record just saved.
        DesignerCalculatedSetObject vSelectorCalculatedSet = this._vBusiness.SetNewGet(vMemberID, pMeaningfulName, pCalculatedSet.DBID, pCalculatedSet.ReportVersionID, pCalculatedSet.CubeID, pCalculatedSet.IsCustom, pCalculatedSet.UserID,
                                                                       pExpression, pDimensions, pWizardState);
        this._vBusiness.CalculatedSetAdd(vSelectorCalculatedSet);
        
        // The flags track whether the new ID replaced an existing set, and whether that set sat on
        // a different hierarchy.
        Boolean vIsEdit = false,
                vIsMove = false;
        Object vSetFound;
        // Find reports whether the ID is present and returns the set as an object. Find is used
        // here because the hierarchy must be compared before removal.
        if (this.Sets.Find(vSelectorCalculatedSet.ID, out vSetFound))
        {
          vIsEdit = true;
          // Same ID on a different hierarchy is reported as a move rather than an edit.
          if (((OlapSetObjectBase) vSetFound).Hierarchy != vSelectorCalculatedSet.Hierarchy)
            vIsMove = true;

          this.Sets.Remove(vSelectorCalculatedSet.ID);
          this.CalculatedMembersMDXInfo.Remove(vSelectorCalculatedSet.ID);
        }

        this._vBusiness.SetAdd(vSelectorCalculatedSet);
        this._vBusiness.CalculationMDXAdd(vSelectorCalculatedSet);

        // Refreshes the set tree with the new object after the collections are updated.
        this._stSets.CalculatedSetsRefresh(this.CalculatedSets, vSelectorCalculatedSet);

        // The old ID is always reported as deleted. A second event follows only when the new ID
        // replaced an existing set.
        this.EventFireCalculatedSetChanged(pCalculatedSet.ID, CalculatedMemberAction.cmaDelete);
        if (vIsEdit)
          this.EventFireCalculatedSetChanged(vSelectorCalculatedSet.ID, vIsMove ? CalculatedMemberAction.cmaMove : CalculatedMemberAction.cmaEdit);
      }
    }

    #endregion

    #region CalculatedSetMove

    /// <summary>
    /// Moves a calculated set between cube and report scope, unless another admin-level set shares
    /// its ID. It updates the object, the stored record, the collections and the tree, then reports
    /// a move.
    /// </summary>
    private void CalculatedSetMove(DesignerCalculatedSetObject pCalculatedSet, bool pOnCube)
    {
      foreach (OlapSetObjectBase vSet in this.CalculatedSets.Values)
      {
        if (! (vSet is DesignerCalculatedSetObject)) continue;

        // Only a different instance with an admin cube or admin report type blocks the move.
        // User-report sets with the same ID do not.
        if (vSet.ID == pCalculatedSet.ID && vSet.UniqueID != pCalculatedSet.UniqueID &&
          (vSet.SetType == OlapSetType.ostCalculatedSetAdminCube || vSet.SetType == OlapSetType.ostCalculatedSetAdminReport))
        {
          AdvancedMessageBox.Show(this, FrameworkBase.Utils.ResourceUtils.StringGet("DimensionsMeasures_Message_CalculatedSetNotMove", ResourceAssembly), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }
      }
      //Apply move changes.
      pCalculatedSet.ReportVersionID = pOnCube ? Int32.MinValue : this._vReportVersion.ID;
      // Cube scope pairs the cube's ID with a report version of Int32.MinValue, and report scope
      // the reverse.
      pCalculatedSet.CubeID = pOnCube ? this._vCube.ID : Int32.MinValue;
      pCalculatedSet.SetType = pOnCube ? OlapSetType.ostCalculatedSetAdminCube : OlapSetType.ostCalculatedSetAdminReport;

      //Update changes in DB.
      CalculatedMemberSettings vSettings = new CalculatedMemberSettings(pCalculatedSet.Caption, pCalculatedSet.Expression, pCalculatedSet.Hierarchy, pCalculatedSet.WizardState);
      // Saves the same location values that were just set on the object.
      this.CalculatedMembersBC.Edit(pCalculatedSet.DBID, CalculationType.ctSet, vSettings.Save(), pOnCube ? Int32.MinValue : this._vReportVersion.ID, pOnCube ? this._vCube.ID : Int32.MinValue, pCalculatedSet.IsCustom, MideLia.ActiveUserID);

      //Update set collection.
      this.CalculatedSets.Remove(pCalculatedSet.UniqueID);
      // The set is removed from both collections and then added back through the business object
      // under its changed type.
      this.Sets.Remove(pCalculatedSet.ID);

      // Re-adds the set to the UniqueID-keyed list first, then to the ID-keyed one.
      this._vBusiness.CalculatedSetAdd(pCalculatedSet);
      this._vBusiness.SetAdd(pCalculatedSet);
      
      this._stSets.CalculatedSetsRefresh(this.CalculatedSets, pCalculatedSet);
      this.EventFireCalculatedSetChanged(pCalculatedSet.ID, CalculatedMemberAction.cmaMove);
    }

    #endregion
    
    #region CalculatedSetAdd

    /// <summary>
    /// Creates the stored set record, builds the set under its name-derived ID, replaces any active
    /// set with that ID and refreshes the tree. The event is a move when the replaced set had
    /// another hierarchy, otherwise new.
    /// </summary>
    private void CalculatedSetAdd(string pMeaningfulName, string pExpression, string pDimensions, CalculatedMemberWizardSettings pWizardState, bool pOnCube)
    {
      CalculatedMemberSettings vSettings = new CalculatedMemberSettings(pMeaningfulName, pExpression, pDimensions, pWizardState);

      // A cube-level set gets Int32.MinValue as its report version and the cube's ID; a
      // report-level set the reverse. The custom flag is true exactly when MideLia.IsAdminUser is
      // false.
      ICalculatedMember vCalculatedMember = this.CalculatedMembersBC.New(CalculationType.ctSet, vSettings.Save(), pOnCube ? Int32.MinValue : this._vReportVersion.ID, pOnCube ? this._vCube.ID : Int32.MinValue, !MideLia.IsAdminUser, MideLia.ActiveUserID);
      String vMemberID = OlapFrameworkDefs.CALCULATED_SET_ID_GET(pMeaningfulName);
      DesignerCalculatedSetObject vCalculatedSet = this._vBusiness.SetNewGet(vMemberID, pMeaningfulName,
                                                                     vCalculatedMember.ID, pOnCube ? Int32.MinValue : this._vReportVersion.ID, pOnCube ? this._vCube.ID : Int32.MinValue, !MideLia.IsAdminUser, MideLia.ActiveUserID,
                                                                     pExpression, pDimensions, pWizardState);

      this._vBusiness.CalculatedSetAdd(vCalculatedSet);

      // Becomes true only when an active set with the same ID sits on another hierarchy.
      Boolean vIsMove = false;
      Object vSetFound;
      // An existing holder of the ID is removed with its MDX info so the new set takes its place.
      if (this.Sets.Find(vCalculatedSet.ID, out vSetFound))
      {
        if (((OlapSetObjectBase) vSetFound).Hierarchy != vCalculatedSet.Hierarchy)
          vIsMove = true;

        this.Sets.Remove(vCalculatedSet.ID);
        this.CalculatedMembersMDXInfo.Remove(vCalculatedSet.ID);
      }

      this._vBusiness.SetAdd(vCalculatedSet);
      this._vBusiness.CalculationMDXAdd(vCalculatedSet);

      this._stSets.CalculatedSetsRefresh(this.CalculatedSets, vCalculatedSet);

      // A same-hierarchy replacement is reported as new, not as edit.
      this.EventFireCalculatedSetChanged(vCalculatedSet.ID, vIsMove ? CalculatedMemberAction.cmaMove : CalculatedMemberAction.cmaNew);
    }

    #endregion

    #region CalculatedSetReference

    /// <summary>
    /// Runs the "new set" flow. A chooser dialog picks the wizard, then the wizard form opens. OK
    /// adds the set and returns, Back reopens the chooser with the last choice preselected, and
    /// cancelling either dialog ends the flow.
    /// </summary>
    private void CalculatedSetReference(Boolean pOnCube, Object pState)
    {
      OlapSetType                vCalculatedSetType;
      // Admins create cube or report sets as requested. Non-admins always create user-report sets,
      // but pOnCube is still passed to CalculatedSetAdd unchanged.
      if (MideLia.IsAdminUser)
        vCalculatedSetType                 = pOnCube ? OlapSetType.ostCalculatedSetAdminCube : OlapSetType.ostCalculatedSetAdminReport;
      else
        vCalculatedSetType                 = OlapSetType.ostCalculatedSetUserReport;

      // The chooser starts on the member-selector wizard. After a Back it starts on whichever
      // wizard was chosen last.
      CalculatedMemberWizard   vDefaultWizard = CalculatedMemberWizard.cmwSetMemberSelector;
      // Exits through return on success or cancel of the chooser, or through the final break when
      // a wizard form is closed without OK or Back.
      while (true)
      {
        using (CalculatedSetForm vForm = new CalculatedSetForm())
        {
          vForm.WizardType = vDefaultWizard;
          // Cancelling the chooser leaves the method with nothing created.
          if (vForm.ShowDialog(this) == DialogResult.OK) 
            vDefaultWizard = vForm.WizardType;
          else
            return;
        }

        // The wait cursor is shown while the wizard form is built. The finally block restores the
        // previous cursor on every exit, including continue and return.
        Cursor vCursor = Cursor.Current;

        Cursor.Current = Cursors.WaitCursor;
        try
        {
          switch (vDefaultWizard)
          {
            case CalculatedMemberWizard.cmwSetMemberSelector:
              using (SetMemberSelectorForm vSetMemberSelectorForm = new SetMemberSelectorForm(this.EditorDimensions, this.Measures, this.CalculatedMembers, this.Properties, this.CalculatedSets, null, null, null, vCalculatedSetType, null, true))
              {
                // Preselects the hierarchy only when the caller's state is a hierarchy object. Any
                // other state, including null, leaves the field empty.
                OlapHierarchyObjectBase vHierarchy = pState as OlapHierarchyObjectBase;

                if (vHierarchy != null)
                  vSetMemberSelectorForm.Hierarchy = vHierarchy.ID;

                // OK adds the set with the form's name, MDX, hierarchy and configuration. A Back
                // result loops to the chooser.
                if (vSetMemberSelectorForm.ShowDialog(this) == DialogResult.OK)
                {
                  this.CalculatedSetAdd(vSetMemberSelectorForm.SetName, vSetMemberSelectorForm.MDX, vSetMemberSelectorForm.Hierarchy, new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwSetMemberSelector, vSetMemberSelectorForm.Configuration), pOnCube);
                  return;
                }
                else if (vSetMemberSelectorForm.Back)
                  continue;
              }
              // Closing the form without OK or Back leaves the switch here and then the loop
              // through the break below.
              break;

            case CalculatedMemberWizard.cmwCustomMDX:
              using (SetMDXForm vSetMDXForm = new SetMDXForm(this.EditorCubes, this.EditorDimensions, this.Measures, this.Sets, this.CalculatedSets, null, null, null, vCalculatedSetType, true))
              {
                if (vSetMDXForm.ShowDialog(this) == DialogResult.OK)
                {
                  this.CalculatedSetAdd(vSetMDXForm.SetName, vSetMDXForm.MDX, vSetMDXForm.Hierarchy, new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwCustomMDX), pOnCube);
                  return;
                }
                else if (vSetMDXForm.Back)
                  continue;
              }
              break;
          }
          // Reached when a wizard form closed without OK or Back. It ends the flow without
          // creating a set.
          break;
        }
        finally
        {
          // Restores the cursor captured before the wizard form, including when continue loops
          // back to the chooser.
          Cursor.Current = vCursor;
        }
      }
    }

    #endregion

    #endregion

    #region Protected Methods

    /// <summary>
    /// Disposes the action collection only on explicit disposal. base.Dispose runs in finally so
    /// the control is torn down even if that disposal throws.
    /// </summary>
    protected override void Dispose(Boolean pDisposing)
    {
      try
      {
        if (pDisposing && this._Actions != null)
        {
          ((IDisposable) this._Actions).Dispose();
        }
      }
      finally
      {
        base.Dispose(pDisposing);
      }
    }

    #endregion

    #region Public Methods

    #region ControlsInit

    /// <summary>
    /// Binds the trees to the business collections and builds the header buttons. DataInit must
    /// have run first, because Dimensions, CalculatedMeasures and CalculatedSets read _vBusiness.
    /// Each call makes a new ActionCollection, but buttons are created only on the first call.
    /// </summary>
    public void ControlsInit()
    {
      // The action collection is created here, so Actions, the Can* setters and ActionPerform can
      // only be used after this call.
      this._Actions = new ActionCollection(this);
      
      // Guards against adding a second set of buttons when ControlsInit is called again.
      if (this._vBTNExpands == null)
      {
        // Forces a layout pass so the docked trees report final Right and Top values before
        // buttons are placed relative to them.
        base.PerformLayout();
        
        // Seven buttons: three dimension depths, a collapse/expand pair for measures and a
        // collapse/expand pair for sets.
        AdvancedButton[] vBtnExpand = new AdvancedButton[7];
        for (Int32 vIndex = 0; vIndex < 7; ++vIndex)
        {
          // Indexes 5 and 6 map to sprites 3 and 4, so the set pair reuses the measure pair's
          // images, tooltips and offsets.
          Int32 vSpriteIndex = vIndex < 5 ? vIndex : vIndex - 2;
          AdvancedButton vBTNExpand = new AdvancedButton();
          vBTNExpand.AllowFocus = false;
          vBTNExpand.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
          vBTNExpand.Image = _cImages[vSpriteIndex];
          vBTNExpand.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
          // X is the tree's right edge plus 17 pixels per sprite, minus 50 for dimensions or 84
          // for the others. Y centres the 16 pixel button on half the tree's top offset. If a
          // tree's Right is 176 and Top is 22, dimension buttons land at x 126, 143 and 160 and y
          // 3. Measure or set buttons with sprites 3 and 4 land at 143 and 160.
          vBTNExpand.Location = vIndex < 3 ? new Point((this._dtDimensions.Right + (vSpriteIndex * 17)) - 50, ((this._dtDimensions.Top >> 1)) - 8) :
                                (vIndex < 5 ? new Point((this._mtMeasures.Right + (vSpriteIndex * 17)) - 84, ((this._mtMeasures.Top >> 1)) - 8) :
                                new Point((this._stSets.Right + (vSpriteIndex * 17)) - 84, ((this._stSets.Top >> 1)) - 8));
          vBTNExpand.Name = "btnExpand" + vIndex;
          vBTNExpand.ShowToolTips = true;
          vBTNExpand.Size = new Size(16, 16);
          vBTNExpand.TabStop = false;
          // The index stored in Tag is what _btnExpand_Click switches on.
          vBTNExpand.Tag = vIndex;
          // Tooltip keys use the sprite index, so buttons 5 and 6 show the same texts as 3 and 4.
          // LanguageUpdate repeats this mapping.
          vBTNExpand.ToolTip = FrameworkBase.Utils.ResourceUtils.StringGet(String.Format("DimensionsMeasures_btnExpand{0}_ToolTip", vSpriteIndex), this.ResourceAssembly);
          vBTNExpand.Click += this._btnExpand_Click;

          // Buttons are added to the group controls rather than the trees, so they sit in each
          // group's caption area.
          if (vIndex < 3)
            this._gcDimensions.Controls.Add(vBTNExpand);
          else if (vIndex < 5)
            this._gcMeasures.Controls.Add(vBTNExpand);
          else
            this._gcSets.Controls.Add(vBTNExpand);
          vBtnExpand[vIndex] = vBTNExpand;
        }
        _vBTNExpands = vBtnExpand;
      }
      
      this._dtDimensions.ShowPopupMenu = true;

      this._dtDimensions.BarManager = this._vBarManager;
      // Binds the dimension tree to the business dimensions, expands everything and then calls
      // ExpandTo(0), which is also what expand button 0 does.
      this._dtDimensions.DataSource = (OlapMetadataCollectionBase) this.Dimensions;
      this._dtDimensions.DataBind();
      this._dtDimensions.ExpandAll();
      this._dtDimensions.ExpandTo(0);
      
      this._mtMeasures.ShowPopupMenu = true;
      this._mtMeasures.BarManager = this._vBarManager;
      // The measure tree is bound to CalculatedMeasures, which is the business AllMeasures list
      // holding every instance, enabled or not.
      this._mtMeasures.DataSource = (OlapMetadataCollectionBase) this.CalculatedMeasures;
      this._mtMeasures.DataBind();

      this._stSets.ShowPopupMenu = true;
      this._stSets.BarManager = this._vBarManager;
      this._stSets.DataSource = (OlapMetadataCollectionBase) this.CalculatedSets;
      this._stSets.DataBind();

      // The collapse/expand pairs are enabled only when the tree shows a root node, read after
      // binding.
      this._vBTNExpands[4].Enabled = this._vBTNExpands[3].Enabled = this._mtMeasures.OptionsView.ShowRoot;
      this._vBTNExpands[6].Enabled = this._vBTNExpands[5].Enabled = this._stSets.OptionsView.ShowRoot;
    }

    #endregion

    #region DataInit

    /// <summary>
    /// Stores the access info, report version, cube, dimension restrictions and bar manager, and
    /// creates a fresh business object loaded for the active user. The non-admin flag and the four
    /// restriction lists go to the business object. Call it before ControlsInit.
    /// </summary>
    public void DataInit(ASAccessInfo pAccessInfo, IReportVersion pReportVersion, ICubeInfo pCube, List<String> pDimensionsRestrictions, List<String> pMeasuresRestrictions, List<String> pKPIsRestrictions, List<String> pCalculationsRestrictions, BarManager pBarManager)
    {
      this._vAccessInfo                        = pAccessInfo;
      this._vReportVersion                  = pReportVersion;
      this._vCube                       = pCube;
      this._vDimensionsRestrictions = pDimensionsRestrictions;
      this._vBarManager                 = pBarManager;
      
      this._vBusiness = new DimensionsMeasuresBusiness();
      // A second call replaces the business object, so every collection property returns new
      // instances afterwards. The lazy editor caches keep what they built from the earlier data.
      this._vBusiness.DataInit(pAccessInfo, pReportVersion, pCube, MideLia.ActiveUserID, !MideLia.IsAdminUser, pDimensionsRestrictions, pMeasuresRestrictions, pKPIsRestrictions, pCalculationsRestrictions);
    }

    #endregion

    #region CalculatedMemberBCGet

    /// <summary>
    /// Exposes the calculated-members business component from the business object, the same one
    /// every save and delete here uses.
    /// </summary>
    public ICalculatedMembers CalculatedMembersGet()
    {
      return this.CalculatedMembersBC;
    }
    #endregion

    #region QuickCalculationAdd

    /// <summary>
    /// Returns the existing quick calculation for the given measure and type if one is active.
    /// Otherwise it builds a prior-period, growth or percentage-change measure and adds it on
    /// report scope through the full add path.
    /// </summary>
    public DesignerCalculationObject QuickCalculationAdd(Object pState)
    {
      // pState must be a Pair of a measure key string and a QuickCalculationType. Any other type
      // makes the cast throw.
      Pair<String, QuickCalculationType> vHierarchyIDQuickCalculationType = (Pair<String, QuickCalculationType>) pState;
      String            vHierarchyID           = vHierarchyIDQuickCalculationType.First;
      QuickCalculationType vQuickCalculationType = vHierarchyIDQuickCalculationType.Second;

      // Scans the active measures first, so asking twice for the same quick calculation returns
      // the existing measure instead of creating a duplicate.
      foreach (OlapMeasureObjectBase vMeasure in this.Measures.Values)
      {
        DesignerCalculationObject vMeasureCalculation = vMeasure as DesignerCalculationObject;
        if (vMeasureCalculation != null && vMeasureCalculation.QuickCalculationEquals(vHierarchyID, vQuickCalculationType))
          return vMeasureCalculation;
      }

      String            vMeaningfulName       = null,
                        vFormatString         = null,
                        vMDX                  = null;
      String            vMemberID             = null,
                        vCaption              = null;
      // Quick calculations are created with solve order 10.
      Int32             vSolveOrder           = 10;
      CalculatedMemberWizardSettings vWizardState          = null;

      // Takes the first dimension of the Measure type, its first hierarchy ID and the first level
      // of that hierarchy whose ID does not end with "[(All)]". These fill the time-hierarchy and
      // level positions of the parallel-period settings, in the order the copy path uses. If none
      // is found, both stay null.
      foreach (OlapDimensionObjectBase vDimension in this.Dimensions.Values)
      {
        if (vDimension.DimensionType == OlapDimensionTypeEnum.Measure)
        {
          foreach (OlapHierarchyObjectBase vMeasureHierarchy in vDimension.Children.Values)
          {
            vCaption = vMeasureHierarchy.ID;

            foreach (OlapLevelObjectBase vMeasureLevel in (vMeasureHierarchy.Children.Values))
            {
              // Skips the "[(All)]" level so the first real level is used. The break stops at the
              // first match.
              if (! vMeasureLevel.ID.EndsWith("[(All)]"))
              {
                vMemberID = vMeasureLevel.ID;
                break;
              }
            }
            break;
          }
          break;
        }
      }

      // Each supported type sets a resource name, a format string and parallel-period MDX and
      // settings with one period. Growth uses "#,0.00" and percentage change "0.00%".
      switch (vQuickCalculationType)
      {
        case QuickCalculationType.PrevPeriod :
          vMeaningfulName = FrameworkBase.Utils.ResourceUtils.StringGet("CalculatedMeasureParallelPeriodForm_MeasureName", this.ResourceAssembly);
          vFormatString   = "#,0.00";
          vMDX            = CalculatedMemberUtils.MDXParallelPeriodGet(ParallelPeriodType.pptValue, vHierarchyID, vCaption, vMemberID, 1);
          vWizardState    = new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwParallelPeriod, ParallelPeriodType.pptValue, vHierarchyID, vCaption, vMemberID, 1);
          break;

        case QuickCalculationType.Growth :
          vMeaningfulName = FrameworkBase.Utils.ResourceUtils.StringGet("CalculatedMeasureParallelPeriodForm_MeasureNameGrowth", this.ResourceAssembly);
          vFormatString   = "#,0.00";
          vMDX            = CalculatedMemberUtils.MDXParallelPeriodGet(ParallelPeriodType.pptGrowth, vHierarchyID, vCaption, vMemberID, 1);
          vWizardState    = new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwParallelPeriod, ParallelPeriodType.pptGrowth, vHierarchyID, vCaption, vMemberID, 1);
          break;

        case QuickCalculationType.PercentageChange :
          vMeaningfulName = FrameworkBase.Utils.ResourceUtils.StringGet("CalculatedMeasureParallelPeriodForm_MeasureNameGrowthPercent", this.ResourceAssembly);
          vFormatString   = "0.00%";
          vMDX            = CalculatedMemberUtils.MDXParallelPeriodGet(ParallelPeriodType.pptGrowthPercent, vHierarchyID, vCaption, vMemberID, 1);
          vWizardState    = new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwParallelPeriod, ParallelPeriodType.pptGrowthPercent, vHierarchyID, vCaption, vMemberID, 1);
          break;
      }
      // The final name is the measure's caption, a space and the type's resource name. The key
      // must exist in Measures or the indexer is not satisfied.
      vMeaningfulName = String.Format("{0} {1}", ((OlapMetadataCollectionBase) this.Measures)[vHierarchyID].Caption, vMeaningfulName);
      // pOnCube is false, so quick calculations are always stored on the report. The
      // quick-calculation flag and type are stored on the measure, which lets the scan above find
      // it next time.
      return this.CalculatedMeasureAdd(vMeaningfulName, vFormatString, vMDX, vSolveOrder, vWizardState, false, true, vQuickCalculationType);
    }

    #endregion

    #region SetEditPerform

    /// <summary>
    /// Opens a calculated set in the wizard that created it. pSetNameEnabled controls whether the
    /// name can change. Changes are saved only when the dialog returns OK and the user may edit the
    /// set.
    /// </summary>
    public void SetEditPerform(DesignerCalculatedSetObject pCalculatedSet, Boolean pSetNameEnabled)
    {
      // Admins can edit any set. Other users can edit only user-report sets, and every other set
      // opens view-only.
      Boolean vViewOnly = MideLia.IsAdminUser ? false : !(pCalculatedSet.SetType == OlapSetType.ostCalculatedSetUserReport);
      switch (pCalculatedSet.WizardState.WizardType)
      {
        case CalculatedMemberWizard.cmwSetMemberSelector:
          // Passing the set's UniqueID and ID tells the form which existing set is being edited.
          using (SetMemberSelectorForm vSetMemberSelectorForm = new SetMemberSelectorForm(this.EditorDimensions, this.Measures, this.CalculatedMembers, this.Properties, this.CalculatedSets, pCalculatedSet.UniqueID, pCalculatedSet.ID, pCalculatedSet.Hierarchy, pCalculatedSet.SetType, pCalculatedSet.WizardState.Configuration, false))
          {
            vSetMemberSelectorForm.SetName = pCalculatedSet.Caption;
            vSetMemberSelectorForm.SetNameEnabled = pSetNameEnabled;
            vSetMemberSelectorForm.ViewOnly = vViewOnly;
            // The hierarchy is locked for member-selector sets.
            vSetMemberSelectorForm.HierarchyEnabled = false;
            // OK from a view-only dialog saves nothing.
            if (vSetMemberSelectorForm.ShowDialog(this) == DialogResult.OK && ! vViewOnly)
                  this.CalculatedSetEdit(pCalculatedSet, vSetMemberSelectorForm.SetName, vSetMemberSelectorForm.MDX, vSetMemberSelectorForm.Hierarchy, new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwSetMemberSelector, vSetMemberSelectorForm.Configuration));
          }
          break;

        case CalculatedMemberWizard.cmwCustomMDX:
          using (SetMDXForm vSetMDXForm = new SetMDXForm(this.EditorCubes, this.EditorDimensions, this.Measures, this.Sets, this.CalculatedSets, pCalculatedSet.UniqueID, pCalculatedSet.ID, pCalculatedSet.HierarchyObject, pCalculatedSet.SetType, false))
          {
            vSetMDXForm.SetName = pCalculatedSet.Caption;
            vSetMDXForm.SetNameEnabled = pSetNameEnabled;
            vSetMDXForm.MDX = pCalculatedSet.Expression;
            vSetMDXForm.ViewOnly = vViewOnly;

            // Custom-MDX edits keep the set's existing wizard state, since the form has no wizard
            // parameters.
            if (vSetMDXForm.ShowDialog(this) == DialogResult.OK && ! vViewOnly)
              this.CalculatedSetEdit(pCalculatedSet, vSetMDXForm.SetName, vSetMDXForm.MDX, vSetMDXForm.Hierarchy, pCalculatedSet.WizardState);
          }
          break;
      }
    }

    #endregion

    #endregion

    #region Public Properties

    #region CalculatedMembers

    /// <summary>
    /// Active calculated members, one per ID, read from the business object. Hidden from the
    /// designer's property grid.
    /// </summary>
    [Browsable(false)]
    public SelectorCalculatedMemberCollection CalculatedMembers
    {
      get
      {
        return this._vBusiness.CalculatedMembers;
      }
    }
    #endregion

    #region CalculatedMembersMDXInfo

    /// <summary>
    /// Generated MDX per calculation ID for members, measures and sets. Entries are removed and
    /// re-added by ID whenever a calculation changes.
    /// </summary>
    [Browsable(false)]
    public Dictionary<string, CalculationMDX> CalculatedMembersMDXInfo
    {
      get
      {
        return this._vBusiness.CalculatedMembersMDXInfo;
      }
    }
    #endregion

    #region CalculatedMembersValidate

    /// <summary>
    /// True once a calculated member ID has disappeared through a rename or a delete with no
    /// remaining instance.
    /// </summary>
    [Browsable(false)]
    public bool CalculatedMembersValidate
    {
      get
      {
        return this._vCalculatedMembersValidate;
      }
    }
    #endregion

    #region CanCalculatedMembers

    [Browsable(false)]
    public bool CanCalculatedMembers
    {
      get
      {
        return this._vCalculatedMembers;
      }

      // Setting the flag passes it to the dimension tree and shows or hides all eight member
      // actions. Actions must already exist, so set this only after ControlsInit.
      set
      {
        this._vCalculatedMembers = value;
        this._dtDimensions.CanCalculatedMembers = value;

        Actions.Visible("MemberCopy", this._vCalculatedMembers);
        Actions.Visible("MemberDelete", this._vCalculatedMembers);
        Actions.Visible("MemberEdit", this._vCalculatedMembers);
        Actions.Visible("MemberMoveToCube", this._vCalculatedMembers);
        Actions.Visible("MemberMoveToReport", this._vCalculatedMembers);
        Actions.Visible("MemberNewOnCube", this._vCalculatedMembers);
        Actions.Visible("MemberNewOnReport", this._vCalculatedMembers);
        Actions.Visible("MembersShow", this._vCalculatedMembers);
      }
    }
    #endregion

    #region CanCalculatedSets

    [Browsable(false)]
    public bool CanCalculatedSets
    {
      get
      {
        return this._vCalculatedSets;
      }

      // Passes the flag to both the set tree and the dimension tree, because new sets can also be
      // started from a dimension, and toggles the seven set actions.
      set
      {
        this._vCalculatedSets = value;
        this._stSets.CanCalculatedSets = value;
        this._dtDimensions.CanCalculatedSets = value;

        Actions.Visible("SetCopy", value);
        Actions.Visible("SetDelete", value);
        Actions.Visible("SetEdit", value);
        Actions.Visible("SetMoveToCube", value);
        Actions.Visible("SetMoveToReport", value);
        Actions.Visible("SetNewOnCube", value);
        Actions.Visible("SetNewOnReport", value);
      }
    }
    #endregion

    #region CanCalculations

    [Browsable(false)]
    public bool CanCalculations
    {
      get
      {
        return this._vCalculations;
      }

      // Passes the flag to the measure tree and toggles the seven measure actions.
      set
      {
        this._vCalculations = value;
        this._mtMeasures.CanCalculations = value;

        Actions.Visible("MeasureCopy", this._vCalculations);
        Actions.Visible("MeasureDelete", this._vCalculations);
        Actions.Visible("MeasureEdit", this._vCalculations);
        Actions.Visible("MeasureMoveToCube", this._vCalculations);
        Actions.Visible("MeasureMoveToReport", this._vCalculations);
        Actions.Visible("MeasureNewOnCube", this._vCalculations);
        Actions.Visible("MeasureNewOnReport", this._vCalculations);
      }
    }
    #endregion

    #region Dimensions

    /// <summary>
    /// Dimension metadata read from the business object. It is the dimension tree's data source and
    /// the base of several lazy caches.
    /// </summary>
    [Browsable(false)]
    public DesignerDimensionCollection Dimensions
    {
      get
      {
        return this._vBusiness.Dimensions;
      }
    }
    #endregion

    #region Measures

    /// <summary>
    /// Active measures keyed by ID, both base and calculated, read from the business object. ID
    /// replacement during add and edit happens in this collection.
    /// </summary>
    [Browsable(false)]
    public DesignerMeasureCollection Measures
    {
      get
      {
        return this._vBusiness.Measures;
      }
    }
    #endregion

    #region Properties

    /// <summary>
    /// Property metadata read from the business object, passed to the member-selector set forms.
    /// </summary>
    [Browsable(false)]
    public DesignerPropertyCollection Properties
    {
      get
      {
        return this._vBusiness.Properties;
      }
    }
    #endregion

    #region Sets

    /// <summary>
    /// Active sets keyed by ID, read from the business object.
    /// </summary>
    [Browsable(false)]
    public DesignerSetCollection Sets
    {
      get
      {
        return this._vBusiness.Sets;
      }
    }
    #endregion

    #region InitParamsDimensions

    /// <summary>
    /// Built on first read from the cube's connection info, database and cube name, then fetched
    /// and filtered by the dimension restrictions from DataInit. Later reads return the cached
    /// collection without refetching.
    /// </summary>
    public InitParamsDimensionCollection InitParamsDimensions
    {
      get
      {
        // DataInit must have set the cube and access info first, or building the collection fails.
        if (this._vInitParamsDimensions == null)
        {
          this._vInitParamsDimensions = new InitParamsDimensionCollection(this._vCube.ConnectionInfoGet(this._vAccessInfo), this._vCube.DB, this._vCube.Cube);
          this._vInitParamsDimensions.Fetch();
          this._vInitParamsDimensions.RestrictionsFilter(this._vDimensionsRestrictions);
        }
        return this._vInitParamsDimensions;
      }
    }
    #endregion

    #endregion

    #region Public IActionListener Properties

    #region Actions
    
    /// <summary>
    /// Null until ControlsInit creates the collection, and replaced on each later ControlsInit
    /// call.
    /// </summary>
    [Browsable(false)]
    public ActionCollection Actions
    {
      get
      {
        return _Actions;
      }
    }
    #endregion

    #region ReadOnly

    /// <summary>
    /// The listener counts as read-only whenever the panel is disabled.
    /// </summary>
    Boolean IActionListener.ReadOnly
    {
      get
      {
        return !Enabled;
      }
    }
    #endregion

    #endregion

    #region IActionListener members

    /// <summary>
    /// Central action handler for every tree action. It ignores disallowed actions and non-string
    /// action keys, runs the matching workflow and returns null on every path.
    /// </summary>
    object IActionListener.ActionPerform(object pAction, object pState)
    {
      // Disallowed actions stop here before any dialog opens or any cast of pState happens.
      if (Actions.IsAllowed(pAction) == false)
        return null;
            
      // Only string action names are handled. Any other key type falls through to the final null.
      if (pAction is string)
      {
        switch ((string) pAction)
        {
          #region Measure

          // pState must be a DesignerCalculationObject for every measure action except the two
          // "new" ones.
          case "MeasureCopy":
            this.CalculatedMeasureCopy((DesignerCalculationObject) pState);
            break;
                    
          case "MeasureDelete":
            {
              // Deletes the stored measure, removes it from all lists and, when another measure
              // holds the same ID, reactivates the one with the highest MeasureType.
              DesignerCalculationObject vMeasure = (DesignerCalculationObject)pState;
              // The database delete comes first and is keyed by DBID only.
              this.CalculatedMembersBC.Delete(vMeasure.DBID);
              
              // Removes the measure from CalculatedMeasures by UniqueID, from Measures by ID and
              // from the MDX info map.
              this.CalculatedMeasures.Remove(vMeasure.UniqueID);
              this.Measures.Remove(vMeasure.ID);
              this.CalculatedMembersMDXInfo.Remove(vMeasure.ID);

              DesignerCalculationObject vNextMeasure = null;
              Boolean vEnabled = false;

              // Of the remaining measures with this ID, the highest MeasureType by enum order wins
              // and the later one wins ties. The scan stops at the first entry that is not a
              // DesignerCalculationObject.
              foreach (OlapMeasureObjectBase vMeasureInstance in this.CalculatedMeasures.Values)
              {
                if (!(vMeasureInstance is DesignerCalculationObject))
                  break;

                if (vMeasureInstance.ID == vMeasure.ID)
                {
                  if (vNextMeasure == null || vMeasureInstance.MeasureType >= vNextMeasure.MeasureType)
                  {
                    if (vNextMeasure != null)
                      vNextMeasure.Enabled = false;

                    vEnabled = !vMeasureInstance.Enabled;
                    vMeasureInstance.Enabled = true;
                    vNextMeasure = (DesignerCalculationObject)vMeasureInstance;
                  }
                }
              }

              // A reactivated measure is put back under the ID, shown in the tree and reported as
              // an edit. A notice is shown only if it had been disabled.
              if (vNextMeasure != null)
              {
                if (vEnabled)
                  AdvancedMessageBox.Show(this, String.Format(FrameworkBase.Utils.ResourceUtils.StringGet("DimensionsMeasures_Message_CalculatedMeasureDeleteEnabled", ResourceAssembly), vNextMeasure.Caption), null, MessageBoxButtons.OK, MessageBoxIcon.Information);

                this._vBusiness.MeasureAdd(vNextMeasure);
                this._vBusiness.CalculationMDXAdd(vNextMeasure);
                this._mtMeasures.CalculationsRefresh(this.CalculatedMeasures, vNextMeasure);
                this.EventFireCalculatedMemberChanged(vNextMeasure.ID, CalculatedMemberAction.cmaEdit);
              }
              else
              {
                // No remaining instance: the node is removed from the tree and listeners get a
                // delete.
                this._mtMeasures.NodeRemove(vMeasure.UniqueID);
                this.EventFireCalculatedMemberChanged(vMeasure.ID, CalculatedMemberAction.cmaDelete);
              }    
            }
                    
            break;

          // Opens the measure's own wizard, prefilled from its saved settings, and saves through
          // CalculatedMeasureEdit only on OK and when the user may edit it.
          case "MeasureEdit":
            {
              DesignerCalculationObject vDesignerCalculationObject  = (DesignerCalculationObject)pState;
              CalculatedMemberWizardSettings vSettings  = vDesignerCalculationObject.WizardState;
              CalculatedMemberWizard   vWizard    = vSettings.WizardType;
              // Non-admins can edit only user-report measures. Others open view-only, and their OK
              // saves nothing.
              Boolean                  vIsReadOnly   = ! MideLia.IsAdminUser  && ! (vDesignerCalculationObject.MeasureType == OlapMeasureType.CalculatedMeasureUserReport);
              switch (vWizard)
              {
                case CalculatedMemberWizard.cmwRelationship:
                  // Passing the measure's UniqueID and ID tells the form which existing measure is
                  // being edited.
                  using (CalculatedMeasureRelationshipForm vCalculatedMeasureRelationshipForm = new CalculatedMeasureRelationshipForm(this.EditorDimensions, this.Measures, this.CalculatedMeasures, vDesignerCalculationObject.UniqueID, vDesignerCalculationObject.ID, vDesignerCalculationObject.MeasureType, false))
                  {
                    vCalculatedMeasureRelationshipForm.MemberName = vDesignerCalculationObject.Caption;
                    vCalculatedMeasureRelationshipForm.RelationshipType = vSettings.RelationshipType;
                    vCalculatedMeasureRelationshipForm.FormatString = vDesignerCalculationObject.FormatString;
                    vCalculatedMeasureRelationshipForm.SolveOrder = vDesignerCalculationObject.SolveOrder;
                    vCalculatedMeasureRelationshipForm.MeasureX = vSettings.MeasureX;
                    if (vSettings.RelationshipType == RelationshipType.rtRatioOfSumOver)
                      vCalculatedMeasureRelationshipForm.OverType = vSettings.OverType;
                    else if (vSettings.RelationshipType == RelationshipType.rtRatioOfParentMember)
                      vCalculatedMeasureRelationshipForm.Hierarchy = vSettings.Hierarchy;
                    else
                      vCalculatedMeasureRelationshipForm.MeasureY = vSettings.MeasureY;
                    vCalculatedMeasureRelationshipForm.ViewOnly = vIsReadOnly;

                    // Settings are rebuilt as in the copy path: sum-over keeps OverType,
                    // parent-member keeps Hierarchy and other relationship types keep MeasureY.
                    if (vCalculatedMeasureRelationshipForm.ShowDialog(this) == DialogResult.OK && ! vIsReadOnly)
                    {
                      vSettings = vCalculatedMeasureRelationshipForm.RelationshipType == RelationshipType.rtRatioOfSumOver
                                    ? new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwRelationship, vCalculatedMeasureRelationshipForm.RelationshipType, vCalculatedMeasureRelationshipForm.MeasureX, vCalculatedMeasureRelationshipForm.OverType)
                                    : new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwRelationship, vCalculatedMeasureRelationshipForm.RelationshipType, vCalculatedMeasureRelationshipForm.MeasureX, vCalculatedMeasureRelationshipForm.RelationshipType == RelationshipType.rtRatioOfParentMember ? vCalculatedMeasureRelationshipForm.Hierarchy : vCalculatedMeasureRelationshipForm.MeasureY);

                      this.CalculatedMeasureEdit(vDesignerCalculationObject, vCalculatedMeasureRelationshipForm.MemberName, vCalculatedMeasureRelationshipForm.FormatString, vCalculatedMeasureRelationshipForm.MDX, vCalculatedMeasureRelationshipForm.SolveOrder, vSettings);
                    }
                  }
                  break;

                case CalculatedMemberWizard.cmwParallelPeriod:
                  using (CalculatedMeasureParallelPeriodForm vCalculatedMeasureParallelPeriodForm = new CalculatedMeasureParallelPeriodForm(this.EditorDimensions, this.Measures, this.CalculatedMeasures, vDesignerCalculationObject.UniqueID, vDesignerCalculationObject.ID, vDesignerCalculationObject.MeasureType, false))
                  {
                    vCalculatedMeasureParallelPeriodForm.MemberName         = vDesignerCalculationObject.Caption;
                    vCalculatedMeasureParallelPeriodForm.FormatString       = vDesignerCalculationObject.FormatString;
                    vCalculatedMeasureParallelPeriodForm.SolveOrder         = vDesignerCalculationObject.SolveOrder;
                    vCalculatedMeasureParallelPeriodForm.ParallelPeriodType = vSettings.ParallelPeriodType;
                    vCalculatedMeasureParallelPeriodForm.BaseMeasure        = vSettings.Measure;
                    vCalculatedMeasureParallelPeriodForm.TimeHierarchy      = vSettings.Hierarchy;
                    vCalculatedMeasureParallelPeriodForm.Level              = vSettings.Level;
                    vCalculatedMeasureParallelPeriodForm.Periods            = vSettings.Periods;
                    vCalculatedMeasureParallelPeriodForm.ViewOnly           = vIsReadOnly;

                    if (vCalculatedMeasureParallelPeriodForm.ShowDialog(this) == DialogResult.OK && ! vIsReadOnly)
                    {
                      vSettings = new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwParallelPeriod, vCalculatedMeasureParallelPeriodForm.ParallelPeriodType, vCalculatedMeasureParallelPeriodForm.BaseMeasure, vCalculatedMeasureParallelPeriodForm.TimeHierarchy, vCalculatedMeasureParallelPeriodForm.Level, vCalculatedMeasureParallelPeriodForm.Periods);
                      this.CalculatedMeasureEdit(vDesignerCalculationObject, vCalculatedMeasureParallelPeriodForm.MemberName, vCalculatedMeasureParallelPeriodForm.FormatString, vCalculatedMeasureParallelPeriodForm.MDX, vCalculatedMeasureParallelPeriodForm.SolveOrder, vSettings);
                    }
                  }
                  break;

                case CalculatedMemberWizard.cmwGrowth:
                case CalculatedMemberWizard.cmwRolling:
                case CalculatedMemberWizard.cmwPeriodToDate:
                  using (CalculatedMeasureTimeSeriesForm vCalculatedMeasureTimeSeriesForm = new CalculatedMeasureTimeSeriesForm(vWizard, this.EditorDimensions, this.Measures, this.CalculatedMeasures, vDesignerCalculationObject.UniqueID, vDesignerCalculationObject.ID, vDesignerCalculationObject.MeasureType, false))
                  {
                    vCalculatedMeasureTimeSeriesForm.MemberName = vDesignerCalculationObject.Caption;
                    vCalculatedMeasureTimeSeriesForm.FormatString = vDesignerCalculationObject.FormatString;
                    vCalculatedMeasureTimeSeriesForm.SolveOrder = vDesignerCalculationObject.SolveOrder;
                    if (vWizard == CalculatedMemberWizard.cmwGrowth)
                      vCalculatedMeasureTimeSeriesForm.GrowthType = vSettings.GrowthType;
                    else
                      vCalculatedMeasureTimeSeriesForm.OperationType = vSettings.OperationType;

                    vCalculatedMeasureTimeSeriesForm.TimeHierarchy = vSettings.Hierarchy;
                    vCalculatedMeasureTimeSeriesForm.BaseMeasure = vSettings.Measure;

                    if (vWizard == CalculatedMemberWizard.cmwRolling)
                      vCalculatedMeasureTimeSeriesForm.Periods = vSettings.Periods;
                    else if (vWizard == CalculatedMemberWizard.cmwPeriodToDate)
                      vCalculatedMeasureTimeSeriesForm.Level = vSettings.Level;
                    vCalculatedMeasureTimeSeriesForm.ViewOnly = vIsReadOnly;

                    if (vCalculatedMeasureTimeSeriesForm.ShowDialog(this) == DialogResult.OK && ! vIsReadOnly)
                    {
                      switch (vWizard)
                      {
                        case CalculatedMemberWizard.cmwGrowth:
                          vSettings = new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwGrowth, vCalculatedMeasureTimeSeriesForm.GrowthType, vCalculatedMeasureTimeSeriesForm.TimeHierarchy, vCalculatedMeasureTimeSeriesForm.BaseMeasure);
                          break;

                        case CalculatedMemberWizard.cmwRolling:
                          vSettings = new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwRolling, vCalculatedMeasureTimeSeriesForm.OperationType, vCalculatedMeasureTimeSeriesForm.TimeHierarchy, vCalculatedMeasureTimeSeriesForm.BaseMeasure, vCalculatedMeasureTimeSeriesForm.Periods);
                          break;

                        case CalculatedMemberWizard.cmwPeriodToDate:
                          vSettings = new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwPeriodToDate, vCalculatedMeasureTimeSeriesForm.OperationType, vCalculatedMeasureTimeSeriesForm.TimeHierarchy, vCalculatedMeasureTimeSeriesForm.BaseMeasure, vCalculatedMeasureTimeSeriesForm.Level);
                          break;
                      }

                      this.CalculatedMeasureEdit(vDesignerCalculationObject, vCalculatedMeasureTimeSeriesForm.MemberName, vCalculatedMeasureTimeSeriesForm.FormatString, vCalculatedMeasureTimeSeriesForm.MDX, vCalculatedMeasureTimeSeriesForm.SolveOrder, vSettings);
                    }
                  }
                  break;

                case CalculatedMemberWizard.cmwCustomMDX:
                  using (MemberEditForm vMemberEditForm = new MemberEditForm(this._vAccessInfo, this._vCube, this.EditorCubes, this.Measures, this.EditorDimensions, this.Sets, vDesignerCalculationObject.UniqueID, vDesignerCalculationObject.ID, this.CalculatedMeasures, vDesignerCalculationObject.MeasureType, false))
                  {
                    vMemberEditForm.MemberName = vDesignerCalculationObject.Caption;
                    vMemberEditForm.MDX = vDesignerCalculationObject.MDX;
                    vMemberEditForm.FormatString = vDesignerCalculationObject.FormatString;
                    vMemberEditForm.SolveOrder = vDesignerCalculationObject.SolveOrder;
                    vMemberEditForm.ViewOnly = vIsReadOnly;

                    // Custom-MDX edits keep the measure's existing wizard state.
                    if (vMemberEditForm.ShowDialog(this) == DialogResult.OK && ! vIsReadOnly)
                      this.CalculatedMeasureEdit(vDesignerCalculationObject, vMemberEditForm.MemberName, vMemberEditForm.FormatString, vMemberEditForm.MDX, vMemberEditForm.SolveOrder, vDesignerCalculationObject.WizardState);
                  }
                  break;
              }
            }
            break;
                    
          case "MeasureMoveToCube":
            this.CalculatedMeasureMove((DesignerCalculationObject) pState, true);
            break;

          case "MeasureMoveToReport":
            this.CalculatedMeasureMove((DesignerCalculationObject) pState, false);
            break;

          // Runs the "new measure" flow. A chooser picks the wizard, the wizard form opens, OK
          // adds the measure, Back reopens the chooser with the last choice, and cancelling the
          // chooser returns null.
          case "MeasureNewOnCube":
          case "MeasureNewOnReport":
            {
              // The action name itself tells the two cases apart.
              Boolean                  vOnCube               = pAction.Equals("MeasureNewOnCube");
              // When the state is a measure, it prefills the base measure or measure X in the
              // wizard. Any other state is ignored.
              OlapMeasureObjectBase    vMeasure              = pState as OlapMeasureObjectBase;
              // Non-admins always get the user-report type, while admins get admin cube or admin
              // report. vOnCube is still passed unchanged to CalculatedMeasureAdd.
              OlapMeasureType          vCalculatedMeasureType = ! MideLia.IsAdminUser ? OlapMeasureType.CalculatedMeasureUserReport
                                                                             : vOnCube ? OlapMeasureType.CalculatedMeasureAdminCube
                                                                                       : OlapMeasureType.CalculatedMeasureAdminReport;
              CalculatedMemberWizard   vDefaultWizard        = CalculatedMemberWizard.cmwRelationship;

              // Exits through return null on chooser cancel, or through the break after the switch
              // when a wizard form closes without OK or Back.
              while (true)
              {
                using (CalculatedMeasureForm vForm = new CalculatedMeasureForm())
                {
                  vForm.WizardType = vDefaultWizard;
                  // The chooser opens on the last chosen wizard, starting with the relationship
                  // wizard.
                  if (vForm.ShowDialog(this) == DialogResult.OK) 
                    vDefaultWizard = vForm.WizardType;
                  else
                    return null;
                }

                // The wait cursor covers building the wizard form. The finally block restores the
                // previous cursor on every exit, including continue.
                Cursor vCursor = Cursor.Current;

                Cursor.Current = Cursors.WaitCursor;
                try
                {
                  switch (vDefaultWizard)
                  {
                    case CalculatedMemberWizard.cmwRelationship:
                      using (CalculatedMeasureRelationshipForm vCalculatedMeasureRelationshipForm = new CalculatedMeasureRelationshipForm(this.EditorDimensions, this.Measures, this.CalculatedMeasures, null, null, vCalculatedMeasureType, true))
                      {
                        if (vMeasure != null)
                          vCalculatedMeasureRelationshipForm.MeasureX = vMeasure.ID;

                        // On OK the settings are built inline with the same relationship-type rule
                        // as the edit path, then the measure is added on the chosen scope.
                        if (vCalculatedMeasureRelationshipForm.ShowDialog(this) == DialogResult.OK)
                          this.CalculatedMeasureAdd(vCalculatedMeasureRelationshipForm.MemberName, vCalculatedMeasureRelationshipForm.FormatString, vCalculatedMeasureRelationshipForm.MDX, vCalculatedMeasureRelationshipForm.SolveOrder, vCalculatedMeasureRelationshipForm.RelationshipType == RelationshipType.rtRatioOfSumOver
                                                                                    ? new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwRelationship, vCalculatedMeasureRelationshipForm.RelationshipType, vCalculatedMeasureRelationshipForm.MeasureX, vCalculatedMeasureRelationshipForm.OverType)
                                                                                    : new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwRelationship, vCalculatedMeasureRelationshipForm.RelationshipType, vCalculatedMeasureRelationshipForm.MeasureX, vCalculatedMeasureRelationshipForm.RelationshipType == RelationshipType.rtRatioOfParentMember ? vCalculatedMeasureRelationshipForm.Hierarchy : vCalculatedMeasureRelationshipForm.MeasureY), vOnCube);
                        else if (vCalculatedMeasureRelationshipForm.Back)
                          continue;
                      }
                      // A form closed without OK or Back ends the flow through this break and the
                      // one after the switch.
                      break;

                    case CalculatedMemberWizard.cmwParallelPeriod:
                      using (CalculatedMeasureParallelPeriodForm vCalculatedMeasureParallelPeriodForm = new CalculatedMeasureParallelPeriodForm(this.EditorDimensions, this.Measures, this.CalculatedMeasures, null, null, vCalculatedMeasureType, true))
                      {
                        if (vMeasure != null)
                          vCalculatedMeasureParallelPeriodForm.BaseMeasure = vMeasure.ID;

                        if (vCalculatedMeasureParallelPeriodForm.ShowDialog(this) == DialogResult.OK)
                        {
                          CalculatedMemberWizardSettings vWizardState = new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwParallelPeriod, vCalculatedMeasureParallelPeriodForm.ParallelPeriodType, vCalculatedMeasureParallelPeriodForm.BaseMeasure, vCalculatedMeasureParallelPeriodForm.TimeHierarchy, vCalculatedMeasureParallelPeriodForm.Level, vCalculatedMeasureParallelPeriodForm.Periods);
                          this.CalculatedMeasureAdd(vCalculatedMeasureParallelPeriodForm.MemberName, vCalculatedMeasureParallelPeriodForm.FormatString, vCalculatedMeasureParallelPeriodForm.MDX, vCalculatedMeasureParallelPeriodForm.SolveOrder, vWizardState, vOnCube);
                        }
                        else if (vCalculatedMeasureParallelPeriodForm.Back)
                          continue;
                      }
                      break;

                    case CalculatedMemberWizard.cmwGrowth:
                    case CalculatedMemberWizard.cmwRolling:
                    case CalculatedMemberWizard.cmwPeriodToDate:
                      using (CalculatedMeasureTimeSeriesForm vCalculatedMeasureTimeSeriesForm = new CalculatedMeasureTimeSeriesForm(vDefaultWizard, this.EditorDimensions, this.Measures, this.CalculatedMeasures, null, null, vCalculatedMeasureType, true))
                      {
                        if (vMeasure != null)
                          vCalculatedMeasureTimeSeriesForm.BaseMeasure = vMeasure.ID;

                        if (vCalculatedMeasureTimeSeriesForm.ShowDialog(this) == DialogResult.OK)
                        {
                          CalculatedMemberWizardSettings vWizardState = null;
                          switch (vDefaultWizard)
                          {
                            case CalculatedMemberWizard.cmwGrowth:
                              vWizardState = new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwGrowth, vCalculatedMeasureTimeSeriesForm.GrowthType, vCalculatedMeasureTimeSeriesForm.TimeHierarchy, vCalculatedMeasureTimeSeriesForm.BaseMeasure);
                              break;

                            case CalculatedMemberWizard.cmwRolling:
                              vWizardState = new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwRolling, vCalculatedMeasureTimeSeriesForm.OperationType, vCalculatedMeasureTimeSeriesForm.TimeHierarchy, vCalculatedMeasureTimeSeriesForm.BaseMeasure, vCalculatedMeasureTimeSeriesForm.Periods);
                              break;

                            case CalculatedMemberWizard.cmwPeriodToDate:
                              vWizardState = new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwPeriodToDate, vCalculatedMeasureTimeSeriesForm.OperationType, vCalculatedMeasureTimeSeriesForm.TimeHierarchy, vCalculatedMeasureTimeSeriesForm.BaseMeasure, vCalculatedMeasureTimeSeriesForm.Level);
                              break;
                          }
                          this.CalculatedMeasureAdd(vCalculatedMeasureTimeSeriesForm.MemberName, vCalculatedMeasureTimeSeriesForm.FormatString, vCalculatedMeasureTimeSeriesForm.MDX, vCalculatedMeasureTimeSeriesForm.SolveOrder, vWizardState, vOnCube);
                        }
                        else if (vCalculatedMeasureTimeSeriesForm.Back)
                          continue;
                      }
                      break;

                    case CalculatedMemberWizard.cmwCustomMDX:
                      using (MemberEditForm vMemberEditForm = new MemberEditForm(this._vAccessInfo, this._vCube, this.EditorCubes, this.Measures, this.EditorDimensions, this.Sets, null, null, this.CalculatedMeasures, vCalculatedMeasureType, true))
                      {
                        if (vMemberEditForm.ShowDialog(this) == DialogResult.OK)
                          this.CalculatedMeasureAdd(vMemberEditForm.MemberName, vMemberEditForm.FormatString, vMemberEditForm.MDX, vMemberEditForm.SolveOrder, new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwCustomMDX), vOnCube);
                        else if (vMemberEditForm.Back)
                          continue;
                      }
                      break;
                  }
                  // Leaves the while loop after a successful add or a plain close of the wizard
                  // form.
                  break;
                }
                finally
                {
                  // Restores the cursor taken before the wizard form, also when continue returns
                  // to the chooser.
                  Cursor.Current = vCursor;
                }
              }
            }
            break;

          case "MeasureQuickAdd":
            break;

          #endregion

          #region Member

          // pState must be the Pair built by the dimension tree dispatcher. Second becomes true
          // only when a copy was added, and the dispatcher copies that back to the tree.
          case "MemberCopy":
            {
              Pair<SelectorCalculatedMemberObject, Object> vState = (Pair<SelectorCalculatedMemberObject, Object>) pState;
              // CalculatedMemberCopy returns false on cancel or for unsupported wizard types,
              // which leaves Second unchanged.
              if (this.CalculatedMemberCopy(vState.First))
                vState.Second = true;
            }
            break;
                    
          // Deletes a calculated member, reactivates a remaining instance of its ID if one exists,
          // and records the outcome in the MembersShow change dictionary. No event is raised here.
          case "MemberDelete":
            {
              SelectorCalculatedMemberObject vDeletedMember = (SelectorCalculatedMemberObject) pState;
              this.CalculatedMembersBC.Delete(vDeletedMember.DBID);

              // Removes the member from the full list by UniqueID, from the active list by ID and
              // from the MDX info map.
              this.AllCalculatedMembers.Remove(vDeletedMember.UniqueID);
              this.CalculatedMembers.Remove(vDeletedMember.ID);

              this.CalculatedMembersMDXInfo.Remove(vDeletedMember.ID);

              SelectorCalculatedMemberObject vMember = null;
              Boolean vEnabled = false;

              // The highest MemberType by enum order wins and the later one wins ties. Earlier
              // picks are disabled.
              foreach (SelectorCalculatedMemberObject vMemberInstance in this.AllCalculatedMembers.Values)
              {
                if (vMemberInstance.ID == vDeletedMember.ID)
                {
                  if (vMember == null || vMemberInstance.MemberType >= vMember.MemberType)
                  {
                    if (vMember != null)
                      vMember.Enabled = false;

                    vEnabled = !vMemberInstance.Enabled;
                    vMemberInstance.Enabled = true;
                    vMember = vMemberInstance;
                  }
                }
              }

              // A reactivated member takes over the ID in the active list and the ID is recorded
              // as edited, because it still resolves to a member.
              if (vMember != null)
              {
                if (vEnabled)
                  AdvancedMessageBox.Show(this, String.Format(FrameworkBase.Utils.ResourceUtils.StringGet("DimensionsMeasures_Message_CalculatedMemberDeleteEnabled", ResourceAssembly), vMember.Caption), null, MessageBoxButtons.OK, MessageBoxIcon.Information);

                this.CalculatedMembers.Add(vMember.ID, vMember);
                this._vBusiness.CalculationMDXAdd(vMember);

                // Any earlier entry for this ID, even a "new" one, is turned into an edit.
                if (this._vCalculatedMembersDeleteEdit.ContainsKey(vDeletedMember.ID))
                  this._vCalculatedMembersDeleteEdit[vDeletedMember.ID] = CalculatedMemberAction.cmaEdit;
                else
                  this._vCalculatedMembersDeleteEdit.Add(vDeletedMember.ID, CalculatedMemberAction.cmaEdit);
              }
              else
              {
                // An ID with no entry yet is recorded as deleted and raises the validate flag.
                if (!this._vCalculatedMembersDeleteEdit.ContainsKey(vDeletedMember.ID))
                {
                  this._vCalculatedMembersDeleteEdit.Add(vDeletedMember.ID, CalculatedMemberAction.cmaDelete);
                  this._vCalculatedMembersValidate = true;
                }
                else if (this._vCalculatedMembersDeleteEdit[vDeletedMember.ID] == CalculatedMemberAction.cmaNew)
                  this._vCalculatedMembersDeleteEdit.Remove(vDeletedMember.ID);
                else
                {
                  // An ID previously recorded as edited becomes a delete and raises the validate
                  // flag. A "new" entry was instead removed just above, so a member created and
                  // deleted in one session leaves no trace.
                  this._vCalculatedMembersDeleteEdit[vDeletedMember.ID] = CalculatedMemberAction.cmaDelete;
                  this._vCalculatedMembersValidate = true;
                }
              }
            }
            break;

          // pState is the Pair from the dispatcher. The member's wizard opens prefilled, and on OK
          // from an editable dialog the member is saved and Second is set to true.
          case "MemberEdit":
            {
              Pair<SelectorCalculatedMemberObject, Object> vState = (Pair<SelectorCalculatedMemberObject, Object>) pState;
              SelectorCalculatedMemberObject vCalculatedMember = vState.First;
              CalculatedMemberWizardSettings vSettings = vCalculatedMember.WizardState;
              CalculatedMemberWizard vWizard = vSettings.WizardType;
              // Non-admins can edit only user-report members. Others open view-only.
              Boolean vIsReadOnly = !MideLia.IsAdminUser && !(vCalculatedMember.MemberType == OlapMemberTypeEnum.CalculatedMemberUserReport);

              switch (vWizard)
              {
                case CalculatedMemberWizard.cmwFunctionOverSet:
                  using (CalculatedMemberFunctionOverSetForm vCalculatedMemberFunctionOverSetForm = new CalculatedMemberFunctionOverSetForm(this.EditorDimensions, this.Measures, this.AllCalculatedMembers, this.CalculatedMembers, vSettings.SelectionKind, vSettings.Set, this.LevelDictionaryLevelCount, vCalculatedMember.UniqueID, vCalculatedMember.ID, vCalculatedMember.MemberType, false))
                  {
                    vCalculatedMemberFunctionOverSetForm.MemberName = vCalculatedMember.Caption;
                    vCalculatedMemberFunctionOverSetForm.ParentHierarchy = vCalculatedMember.Hierarchy;
                    vCalculatedMemberFunctionOverSetForm.ParentHierarchyEnabled = false;
                    vCalculatedMemberFunctionOverSetForm.ParentMember = vCalculatedMember.ParentMember;
                    vCalculatedMemberFunctionOverSetForm.FormatString = vCalculatedMember.FormatString;
                    vCalculatedMemberFunctionOverSetForm.SolveOrder = vCalculatedMember.SolveOrder;
                    vCalculatedMemberFunctionOverSetForm.Function = vSettings.Function;
                    vCalculatedMemberFunctionOverSetForm.Measure = vSettings.Measure;
                    vCalculatedMemberFunctionOverSetForm.ViewOnly = vIsReadOnly;

                    if (vCalculatedMemberFunctionOverSetForm.ShowDialog(this) == DialogResult.OK && !vIsReadOnly)
                    {
                      vSettings = new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwFunctionOverSet, vCalculatedMemberFunctionOverSetForm.Function, vCalculatedMemberFunctionOverSetForm.Measure, vCalculatedMemberFunctionOverSetForm.SelectionKind, vCalculatedMemberFunctionOverSetForm.Set);
                      this.CalculatedMemberEdit(vCalculatedMember, vCalculatedMemberFunctionOverSetForm.MemberName, vCalculatedMemberFunctionOverSetForm.FormatString, vCalculatedMemberFunctionOverSetForm.MDX, vCalculatedMemberFunctionOverSetForm.SolveOrder, vSettings, vCalculatedMemberFunctionOverSetForm.ParentHierarchy, vCalculatedMemberFunctionOverSetForm.Level, vCalculatedMemberFunctionOverSetForm.ParentMember, vCalculatedMemberFunctionOverSetForm.Parents);
                      // Signals the tree that the member changed. It stays unchanged on cancel or
                      // in view-only mode.
                      vState.Second = true;
                    }
                  }
                  break;

                case CalculatedMemberWizard.cmwCustomMDX:
                  using (MemberEditForm vMemberEditForm = new MemberEditForm(this._vAccessInfo, this._vCube, this.EditorCubes, this.Measures, this.EditorDimensions, this.Sets, vCalculatedMember.UniqueID, vCalculatedMember.ID, false, true, this.AllCalculatedMembers, this.LevelDictionaryLevelCount, vCalculatedMember.MemberType)) 
                  {
                    vMemberEditForm.MemberName = vCalculatedMember.Caption;
                    vMemberEditForm.MDX = vCalculatedMember.MDX;
                    vMemberEditForm.ParentHierarchy = vCalculatedMember.Hierarchy;
                    vMemberEditForm.ParentHierarchyEnabled = false;
                    vMemberEditForm.ParentMember = vCalculatedMember.ParentMember;
                    vMemberEditForm.FormatString = vCalculatedMember.FormatString;
                    vMemberEditForm.SolveOrder = vCalculatedMember.SolveOrder;
                    vMemberEditForm.ViewOnly = vIsReadOnly;

                    if (vMemberEditForm.ShowDialog(this) == DialogResult.OK && !vIsReadOnly)
                    {
                      // Custom-MDX edits keep the member's existing wizard state, while the
                      // hierarchy, level and parents come from the form.
                      this.CalculatedMemberEdit(vCalculatedMember, vMemberEditForm.MemberName, vMemberEditForm.FormatString, vMemberEditForm.MDX, vMemberEditForm.SolveOrder, vCalculatedMember.WizardState, vMemberEditForm.ParentHierarchy, vMemberEditForm.Level, vMemberEditForm.ParentMember, vMemberEditForm.Parents);
                      vState.Second = true;
                    }
                  }
                  break;
              }
            }
            break;
                    
          case "MemberMoveToCube":
            this.CalculatedMemberMove((SelectorCalculatedMemberObject) pState, true);
            break;

          case "MemberMoveToReport":
            this.CalculatedMemberMove((SelectorCalculatedMemberObject) pState, false);
            break;

          // Runs the "new member" flow with the same chooser-and-wizard loop as measures. pState
          // must be a Triplet: First is a parent ID to preselect, Second locks it, and Third is
          // set to true after a member is added.
          case "MemberNewOnCube":
          case "MemberNewOnReport":
            {
              Boolean               vOnCube              = pAction.Equals("MemberNewOnCube");
              // A null or empty parent ID leaves the wizard's parent hierarchy unset and editable.
              String                vUniqueParentID      = ((Triplet<String, Boolean, Object>) pState).First;
              // When true and a parent ID is given, the parent hierarchy field is disabled so the
              // user cannot pick another one.
              Boolean               vInvisibleOnClient   = ((Triplet<String, Boolean, Object>) pState).Second;
              OlapMemberTypeEnum    vCalculatedMemberType = ! MideLia.IsAdminUser ? OlapMemberTypeEnum.CalculatedMemberUserReport
                                                                          : vOnCube ? OlapMemberTypeEnum.CalculatedMemberAdminCube
                                                                                    : OlapMemberTypeEnum.CalculatedMemberAdminReport;
              // The chooser opens on function-over-set first, and on the last chosen wizard after
              // a Back.
              CalculatedMemberWizard vDefaultWizard = CalculatedMemberWizard.cmwFunctionOverSet;

              while (true)
              {
                using (CalculatedMemberForm vForm = new CalculatedMemberForm())
                {
                  vForm.WizardType = vDefaultWizard;
                  if (vForm.ShowDialog(this) == DialogResult.OK) 
                    vDefaultWizard = vForm.WizardType;
                  else
                    return null;
                }

                Cursor vCursor = Cursor.Current;

                Cursor.Current = Cursors.WaitCursor;
                try
                {
                  switch (vDefaultWizard)
                  {
                    case CalculatedMemberWizard.cmwFunctionOverSet:
                      using (var vCalculatedMemberFunctionOverSetForm = new CalculatedMemberFunctionOverSetForm(this.EditorDimensions, this.Measures, this.AllCalculatedMembers, this.CalculatedMembers, SelectionKindEnum.skTree, null, this.LevelDictionaryLevelCount, null, null, vCalculatedMemberType, true))
                      {
                        // The preselected parent is applied only when an ID was supplied, and the
                        // lock flag only together with it.
                        if (String.IsNullOrEmpty(vUniqueParentID) == false)
                        {
                          vCalculatedMemberFunctionOverSetForm.ParentHierarchy = vUniqueParentID;
                          if (vInvisibleOnClient)
                            vCalculatedMemberFunctionOverSetForm.ParentHierarchyEnabled = false;
                        }
                    
                        if (vCalculatedMemberFunctionOverSetForm.ShowDialog(this) == DialogResult.OK)
                        {
                          CalculatedMemberWizardSettings vSettings = new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwFunctionOverSet, vCalculatedMemberFunctionOverSetForm.Function, vCalculatedMemberFunctionOverSetForm.Measure, vCalculatedMemberFunctionOverSetForm.SelectionKind, vCalculatedMemberFunctionOverSetForm.Set);
                          this.CalculatedMemberAdd(vCalculatedMemberFunctionOverSetForm.MemberName, vCalculatedMemberFunctionOverSetForm.FormatString, vCalculatedMemberFunctionOverSetForm.MDX, vCalculatedMemberFunctionOverSetForm.SolveOrder, vSettings, vCalculatedMemberFunctionOverSetForm.ParentHierarchy, vCalculatedMemberFunctionOverSetForm.Level, vCalculatedMemberFunctionOverSetForm.ParentMember, vCalculatedMemberFunctionOverSetForm.Parents, vOnCube);

                          ((Triplet<String, Boolean, Object>)pState).Third = true;
                        }
                        else if (vCalculatedMemberFunctionOverSetForm.Back)
                          continue;
                      }
                      break;

                    case CalculatedMemberWizard.cmwCustomMDX:
                      // Both flags are true here, while the copy path passes false and true for
                      // the first of them.
                      using (MemberEditForm vMemberEditForm = new MemberEditForm(this._vAccessInfo, this._vCube, this.EditorCubes, this.Measures, this.EditorDimensions, this.Sets, null, null, true, true, this.AllCalculatedMembers, this.LevelDictionaryLevelCount, vCalculatedMemberType))
                      {
                        if (String.IsNullOrEmpty(vUniqueParentID) == false)
                        {
                          vMemberEditForm.ParentHierarchy = vUniqueParentID;
                          if (vInvisibleOnClient)
                            vMemberEditForm.ParentHierarchyEnabled = false;
                        }

                        if (vMemberEditForm.ShowDialog(this) == DialogResult.OK)
                        {
                          this.CalculatedMemberAdd(vMemberEditForm.MemberName, vMemberEditForm.FormatString, vMemberEditForm.MDX, vMemberEditForm.SolveOrder, new CalculatedMemberWizardSettings(CalculatedMemberWizard.cmwCustomMDX), vMemberEditForm.ParentHierarchy, vMemberEditForm.Level, vMemberEditForm.ParentMember, vMemberEditForm.Parents, vOnCube);

                          ((Triplet<String, Boolean, Object>)pState).Third = true;
                        }
                        else if (vMemberEditForm.Back)
                          continue;
                      }
                      break;
                  }
                  break;
                }
                finally
                {
                  Cursor.Current = vCursor;
                }
              }
            }
            break;

          // Opens the member list for one hierarchy. Actions taken inside the dialog go back
          // through the dimension dispatcher into this method, where they are recorded in the
          // change dictionary. When the dialog closes, any recorded changes are raised as a single
          // batch event.
          case "MembersShow":
            {
              OlapHierarchyObjectBase vHierarchy = (OlapHierarchyObjectBase) pState;
              // Starts a fresh record, so only changes made during this dialog are reported.
              this._vCalculatedMembersDeleteEdit.Clear();
            
              // The dialog gets the full member list and the dispatcher delegate, so its actions
              // use the same paths as tree actions.
              using (CalculatedMembersForm vCalculatedMemberForm = new CalculatedMembersForm(vHierarchy, this.AllCalculatedMembers, this._dtDimensions_EventAction))
              {
                vCalculatedMemberForm.ShowDialog(this);
                // Lets queued window messages from the closed dialog be processed before the batch
                // event is raised.
                Application.DoEvents();
              
                // No event is raised when nothing changed, or when every change cancelled out,
                // such as a new member deleted again.
                if (this._vCalculatedMembersDeleteEdit.Count > 0)
                  this.EventFireCalculatedMembersChanged(vHierarchy.ID, this._vCalculatedMembersDeleteEdit);
              }
            }
            break;

          #endregion

          #region Set

          // Every set action except the two "new" ones casts pState to a
          // DesignerCalculatedSetObject.
          case "SetCopy":
            this.CalculatedSetCopy((DesignerCalculatedSetObject) pState);
            break;

          case "SetDelete":
            this.CalculatedSetDelete((DesignerCalculatedSetObject) pState);
            break;

          case "SetEdit":
            this.SetEditPerform((DesignerCalculatedSetObject) pState, true);
            break;

          case "SetMoveToCube":
            this.CalculatedSetMove((DesignerCalculatedSetObject) pState, true);
            break;

          case "SetMoveToReport":
            this.CalculatedSetMove((DesignerCalculatedSetObject) pState, false);
            break;

          // Both "new set" actions pass the raw state, which CalculatedSetReference uses as a
          // hierarchy only when it is one.
          case "SetNewOnCube":
            this.CalculatedSetReference(true, pState);
            break;

          case "SetNewOnReport":
            this.CalculatedSetReference(false, pState);
            break;

          #endregion
        }
      }

      // Every handled action also ends here, so callers always receive null.
      return null;
    }

    #endregion

    #region Public IMultiLanguage Methods

    #region LanguageUpdate

    /// <summary>
    /// Reapplies the tooltip texts of all seven header buttons in the current language, using the
    /// same index-to-key mapping as ControlsInit. ControlsInit must already have created the
    /// buttons.
    /// </summary>
    void IMultiLanguage.LanguageUpdate()
    {
      for (Int32 vIndex = 0; vIndex < 7; ++vIndex)
      {
        AdvancedButton vBTNExpand = this._vBTNExpands[vIndex];
        String vResources = "DimensionsMeasures_btnExpand{0}_ToolTip";
        // Buttons 5 and 6 map to keys 3 and 4, so each set button shares its tooltip with the
        // matching measure button.
        vBTNExpand.ToolTip = FrameworkBase.Utils.ResourceUtils.StringGet(String.Format(vResources, vIndex < 5 ? vIndex : vIndex - 2), this.ResourceAssembly);
      }
    }
    #endregion

    #region ResourceAssembly

    /// <summary>
    /// Resources come from the assembly that contains this class, whatever assembly the host is in.
    /// </summary>
    [Browsable(false)]
    public Assembly ResourceAssembly
    {
      get
      {
        return typeof(DimensionsMeasures).Assembly;
      }
    }
    #endregion

    #endregion

    #region Private Properties

    #region AllCalculatedMembers

    /// <summary>
    /// Every calculated member instance, keyed by UniqueID, including inactive ones that share an
    /// ID with the active member.
    /// </summary>
    private SelectorCalculatedMemberCollection AllCalculatedMembers
    {
      get
      {
        return this._vBusiness.AllCalculatedMembers;
      }
    }
    #endregion

    #region CalculatedMeasures

    /// <summary>
    /// Every calculated measure instance, keyed by UniqueID. It is the measure tree's data source
    /// and the list scanned for ID clashes and reactivation.
    /// </summary>
    private DesignerMeasureCollection CalculatedMeasures
    {
      get
      {
        return this._vBusiness.AllMeasures;
      }
    }
    #endregion

    #region CalculatedSets

    /// <summary>
    /// Every calculated set instance, keyed by UniqueID. It is the set tree's data source.
    /// </summary>
    private DesignerSetCollection CalculatedSets
    {
      get
      {
        return this._vBusiness.AllSets;
      }
    }
    #endregion

    #region CalculatedMembersBC

    /// <summary>
    /// Business component that creates, edits and deletes stored calculations. Measures, members
    /// and sets are told apart by CalculationType.
    /// </summary>
    private ICalculatedMembers CalculatedMembersBC
    {
      get
      {
        return this._vBusiness.CalculatedMembersBC;
      }
    }
    #endregion

    #region CalculatedMembersDictionaryLevelCount

    /// <summary>
    /// Maps each hierarchy ID to its child count minus one. A hierarchy with 4 levels maps to 3. It
    /// is built once from Dimensions and passed to the member wizards.
    /// </summary>
    private Dictionary<string, int> LevelDictionaryLevelCount
    {
      get
      {
        if (this._vCalculatedMembersDictionaryLevelCount == null)
        {
          // Built on first use and kept, so hierarchies added to Dimensions later are not counted.
          this._vCalculatedMembersDictionaryLevelCount = new Dictionary<string, int>();
          foreach (OlapDimensionObjectBase vDimension in this.Dimensions.Values)
          {
            foreach (OlapHierarchyObjectBase vHierarchy in vDimension.Children.Values)
              this._vCalculatedMembersDictionaryLevelCount.Add(vHierarchy.ID, vHierarchy.Children.Count - 1);
          }
        }
        return this._vCalculatedMembersDictionaryLevelCount;
      }
    }
    #endregion

    #region CalculatedMembersEditorSpace

    /// <summary>
    /// On first read, creates the editor cube collection from the cube's connection, database,
    /// cube, alias, dimensions and active calculated members. Later reads call ChildrenReset on the
    /// same instance before returning it.
    /// </summary>
    private EditorCubeCollection EditorCubes
    {
      get
      {
        // Only the first read passes the current CalculatedMembers. Later reads return the same
        // instance after ChildrenReset.
        if (this._vCalculatedMembersEditorSpace == null)
          this._vCalculatedMembersEditorSpace = new EditorCubeCollection(this._vCube.ConnectionInfoGet(this._vAccessInfo), this._vCube.DB, this._vCube.Cube, this._vCube.Alias, (OlapDimensionCollectionBase) this.Dimensions, (OlapMemberCollectionBase) this.CalculatedMembers);
        else
          this._vCalculatedMembersEditorSpace.ChildrenReset();
        // Every member and measure MDX form receives this shared instance.
        return this._vCalculatedMembersEditorSpace;
      }
    }
    #endregion

    #region CalculatedMembersMemberEditDimension

    /// <summary>
    /// Wraps Dimensions for the editor forms. It is built on first read and then reused by every
    /// wizard dialog.
    /// </summary>
    private MemberEditDimensionCollection EditorDimensions
    {
      get
      {
        MemberEditDimensionCollection vCalculatedMembersMemberEditDimension = this._vCalculatedMembersMemberEditDimension;
        // Reads the field once into a local. When it is null, the new collection is stored in the
        // field and in the local in one statement.
        if (vCalculatedMembersMemberEditDimension == null)
          vCalculatedMembersMemberEditDimension = 
            this._vCalculatedMembersMemberEditDimension = new MemberEditDimensionCollection((OlapDimensionCollectionBase) this.Dimensions);
        return vCalculatedMembersMemberEditDimension;
      }
    }
    #endregion

    #endregion
  }
}
