/*
 * Extends an OLAP tree control with a right-click popup menu and tooltips for two modes: a
 * calculated-members tree, whose nodes carry SelectorCalculatedMemberObject tags, and a dimensions
 * tree, whose nodes carry dimension, hierarchy or level tags. Three flags, fCalculatedMembers,
 * fCalculatedSets and fCalculatedMembersTree, decide which action keys are visible, and each
 * property setter reapplies them through ActionsUpdateTree. OnMouseUp builds the menu lazily
 * through PopupMenuGet, adjusts visibility and captions for the clicked node, then shows the menu.
 * A chosen action comes back through ActionPerform, which resolves the target object from the
 * selection, the data source or the focused node and hands it to listeners through
 * EventActionRaise.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;

using DevExpress.Utils;

using LorsaZo.Olap.Selector;

using FrameworkBase.Utils;

using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;

using FormsFramework.Windows.Forms;

namespace LorsaZo.Windows.Forms
{
  /// <summary>
  /// As an IToolTipControlClient, a tooltip controller queries this control point by point, and
  /// tooltips are offered only in calculated-members mode.
  /// </summary>
  public class DimensionsTree : OlapFormsFramework.Windows.Forms.Editors.OlapTree, IToolTipControlClient
  {
    #region Constants
    //---------------------
    public const string DimensionsTree_PopUpMenu_CalculatedMembers = "DimensionsTree_PopUpMenu_CalculatedMembers";
    /// <summary>
    /// Caption resource IDs: BarButtonItemCreate passes them to MenuItemGet, and OnMouseUp resolves
    /// the Edit/View pair through ResourceUtils.StringGet against ResourceAssembly.
    /// </summary>
    public const string DimensionsTree_PopUpMenu_Copy              = "DimensionsTree_PopUpMenu_Copy";
    public const string DimensionsTree_PopUpMenu_Delete            = "DimensionsTree_PopUpMenu_Delete";
    public const string DimensionsTree_PopUpMenu_Edit              = "DimensionsTree_PopUpMenu_Edit";
    public const string DimensionsTree_PopUpMenu_MoveToCube        = "DimensionsTree_PopUpMenu_MoveToCube";
    public const string DimensionsTree_PopUpMenu_MoveToReport      = "DimensionsTree_PopUpMenu_MoveToReport";
    public const string DimensionsTree_PopUpMenu_New               = "DimensionsTree_PopUpMenu_New";
    public const string DimensionsTree_PopUpMenu_NewOnCube         = "DimensionsTree_PopUpMenu_NewOnCube";
    public const string DimensionsTree_PopUpMenu_NewOnReport       = "DimensionsTree_PopUpMenu_NewOnReport";
    public const string DimensionsTree_PopUpMenu_View              = "DimensionsTree_PopUpMenu_View";

    /// <summary>
    /// Action keys double as menu item IDs, and Actions.Visible, Actions.Enable and ActionPerform
    /// all match on these same strings, so all of these sites must agree.
    /// </summary>
    public const string ACTION_MEMBER_COPY           = "MemberCopy";
    public const string ACTION_MEMBER_DELETE         = "MemberDelete";
    public const string ACTION_MEMBER_EDIT           = "MemberEdit";
    public const string ACTION_MEMBER_MOVE_TO_CUBE   = "MemberMoveToCube";
    public const string ACTION_MEMBER_MOVE_TO_REPORT = "MemberMoveToReport";
    public const string ACTION_MEMBER_NEW_ON_CUBE    = "MemberNewOnCube";
    public const string ACTION_MEMBER_NEW_ON_REPORT  = "MemberNewOnReport";
    public const string ACTION_MEMBERS_SHOW          = "MembersShow";

    /// <summary>
    /// Set actions can be visible only in dimensions mode, when fCalculatedMembersTree is false,
    /// and only while fCalculatedSets is on.
    /// </summary>
    public const string ACTION_SET_NEW_ON_CUBE       = "SetNewOnCube";
    public const string ACTION_SET_NEW_ON_REPORT     = "SetNewOnReport";
    //---------------------
    #endregion

    #region Internal
    //--------------------
    private enum ImageRankEnum
    {
      /// <summary>
      /// Values are indexes into the shared ImagesButtTree strip; NONE (-1) makes
      /// BarButtonItemCreate pass a null image instead of indexing.
      /// </summary>
      NONE           = -1,
      NEW_ON_CUBE    = 0,
      NEW            = 1,
      NEW_LOCAL      = 2,
      EDIT           = 3,
      DELETE         = 4,
      MOVE_TO_REPORT = 5,
      MOVE_TO_CUBE   = 6,
      COPY           = 7
    }
    //--------------------
    private static readonly DevExpress.Utils.Images ImagesButtTree;
    //--------------------
    #endregion
    
    #region Fields
    //-------------------------
    private bool fCalculatedMembers  = true;
    /// <summary>
    /// Both capability flags start true, so a new tree offers member and set actions until a host
    /// turns them off; the tree-mode flag starts false, which is the dimensions mode.
    /// </summary>
    private bool fCalculatedSets     = true;
    private bool fCalculatedMembersTree;
    //-------------------------
    private DevExpress.XtraBars.PopupMenu PopupMenu;
    /// <summary>
    /// Starts false, so OnMouseUp shows no menu until ShowPopupMenu is set.
    /// </summary>
    private bool FShowPopupMenu;
    /// <summary>
    /// Kept so OnMouseUp can switch its caption between Edit and View for each clicked member; it
    /// is assigned only when the menu is built in calculated-members mode.
    /// </summary>
    private FormsFramework.Windows.Forms.AdvancedBarButtonItem ButtEdit;
    #endregion

    #region Constructors
    //-------------
    static DimensionsTree()
    {
      // Runs once for the type, so every instance shares the same 16x16 image strip, and it is
      // loaded before any menu is built.
      var l_StandardImages = AdvancedImageCollection.ImageCollectionGet(
        typeof(DimensionsTree), "CalculatedMemberButtons.png", new Size(16, 16));
      ImagesButtTree = l_StandardImages.Images;
    }
    //-------------
    public DimensionsTree()
    {
    }
    //-------------
    #endregion

    #region Methods
    //-----------------------------------------------------
    private void ActionsUpdateTree()
    {
      // Member actions need both calculated-members mode and fCalculatedMembers. For example, with
      // the tree mode on and CanCalculatedMembers false, every member action is hidden, and
      // MembersShow and the set actions are hidden too because they require dimensions mode.
      bool l_AllowMembers = fCalculatedMembersTree && this.fCalculatedMembers;
      Actions.Visible(ACTION_MEMBER_COPY,            l_AllowMembers);
      Actions.Visible(ACTION_MEMBER_DELETE,          l_AllowMembers);
      Actions.Visible(ACTION_MEMBER_EDIT,            l_AllowMembers);
      Actions.Visible(ACTION_MEMBER_MOVE_TO_CUBE,    l_AllowMembers);
      Actions.Visible(ACTION_MEMBER_MOVE_TO_REPORT,  l_AllowMembers);
      Actions.Visible(ACTION_MEMBER_NEW_ON_CUBE,     l_AllowMembers);
      Actions.Visible(ACTION_MEMBER_NEW_ON_REPORT,   l_AllowMembers);
      Actions.Visible(ACTION_MEMBERS_SHOW,           !fCalculatedMembersTree && fCalculatedMembers);
      Actions.Visible(ACTION_SET_NEW_ON_CUBE,        !fCalculatedMembersTree && fCalculatedSets);
      Actions.Visible(ACTION_SET_NEW_ON_REPORT,      !fCalculatedMembersTree && fCalculatedSets);
    }
    //-----------------------------------------------------
    private FormsFramework.Windows.Forms.AdvancedBarButtonItem BarButtonItemCreate(
      object aID, String aCaptionResource, ImageRankEnum aImageIndex)
    {
      // Casting the enum to int picks the image from the shared strip; EDIT (3), for example,
      // takes the fourth image.
      return base.MenuItemGet(aID, aCaptionResource, aImageIndex != ImageRankEnum.NONE ? ImagesButtTree[(int)aImageIndex] : null);
    }
    //-----------------------------------------------------
    private DevExpress.XtraBars.PopupMenu PopupMenuGet()
    {
      bool NewOnCube;

      // The menu is built on the first right-click. Its layout is fixed by tree mode and
      // NewOnCube at that moment; changing IsCalculatedMembersTree discards it for a rebuild.
      if (this.PopupMenu == null)
      {
        this.PopupMenu = new DevExpress.XtraBars.PopupMenu(BarManager);
        // Cube-level creation and moves are offered only in the admin module type to an admin
        // user. Otherwise only the report-level New appears, captioned plain New instead of New on
        // report.
        NewOnCube = MideLia.ModuleType == ModuleType.mtAdmin && MideLia.IsAdminUser;
        if (fCalculatedMembersTree)
        {
          // The icon is NEW for admin users and NEW_LOCAL otherwise, whatever the module type.
          this.PopupMenu.AddItem(BarButtonItemCreate(ACTION_MEMBER_NEW_ON_REPORT,
              NewOnCube ? DimensionsTree_PopUpMenu_NewOnReport : DimensionsTree_PopUpMenu_New,
              MideLia.IsAdminUser ? ImageRankEnum.NEW : ImageRankEnum.NEW_LOCAL));
          if (NewOnCube)
          {
            this.PopupMenu.AddItem(BarButtonItemCreate(ACTION_MEMBER_NEW_ON_CUBE,
              DimensionsTree_PopUpMenu_NewOnCube, ImageRankEnum.NEW_ON_CUBE));
          }
          // BeginGroup puts a separator before the copy/edit/delete group.
          this.PopupMenu.AddItem(BarButtonItemCreate(ACTION_MEMBER_COPY,
            DimensionsTree_PopUpMenu_Copy, ImageRankEnum.COPY)).BeginGroup = true;
          this.PopupMenu.AddItem(this.ButtEdit = BarButtonItemCreate(ACTION_MEMBER_EDIT,
            DimensionsTree_PopUpMenu_Edit, ImageRankEnum.EDIT));
          this.PopupMenu.AddItem(BarButtonItemCreate(ACTION_MEMBER_DELETE,
            DimensionsTree_PopUpMenu_Delete, ImageRankEnum.DELETE));
          if (NewOnCube)
          {
            this.PopupMenu.AddItem(BarButtonItemCreate(ACTION_MEMBER_MOVE_TO_CUBE,
              DimensionsTree_PopUpMenu_MoveToCube, ImageRankEnum.MOVE_TO_CUBE)).BeginGroup = true;
            this.PopupMenu.AddItem(BarButtonItemCreate(ACTION_MEMBER_MOVE_TO_REPORT,
              DimensionsTree_PopUpMenu_MoveToReport, ImageRankEnum.MOVE_TO_REPORT));
          }
        }
        else
        {
          // Dimensions-mode items carry no images, and their set captions are literal resource IDs
          // rather than class constants.
          this.PopupMenu.AddItem(BarButtonItemCreate(ACTION_MEMBERS_SHOW,
            DimensionsTree_PopUpMenu_CalculatedMembers, ImageRankEnum.NONE));
          this.PopupMenu.AddItem(BarButtonItemCreate(ACTION_SET_NEW_ON_REPORT,
            NewOnCube ? "SetsTree_PopUpMenu_NewOnReport" : "SetsTree_PopUpMenu_New", ImageRankEnum.NONE)).BeginGroup = true;
          if (NewOnCube)
          {
            this.PopupMenu.AddItem(BarButtonItemCreate(ACTION_SET_NEW_ON_CUBE,
              "SetsTree_PopUpMenu_NewOnCube", ImageRankEnum.NONE));
          }
        }
      }
      return this.PopupMenu;
    }
    //-----------------------------------------------------
    protected override void ActionPerform(object aKey, object aState)
    //-----------------------------------------------------
    {
      // Starts as false and is passed by reference, so listeners can write a result into it; this
      // method does not read it afterwards.
      object l_State = false;

      // For MembersShow and the set actions, a single selected node is mapped to a hierarchy: a
      // dimension yields its first child and a level yields its parent. With another data source,
      // no selection or a multi-selection, the event is raised with a null object.
      if (aKey.Equals(ACTION_MEMBERS_SHOW) || aKey.Equals(ACTION_SET_NEW_ON_CUBE) || aKey.Equals(ACTION_SET_NEW_ON_REPORT))
      {
        OlapHierarchyObjectBase l_OlapObject = null;
        if (this.DataSource is OlapDimensionCollectionBase && this.Selection != null && this.Selection.Count == 1)
        {
          TreeListNode l_TNode = this.Selection[0];
          if (l_TNode.Tag is OlapDimensionObjectBase)
          {
            l_OlapObject = (OlapHierarchyObjectBase)((OlapDimensionObjectBase)l_TNode.Tag).Children[0];
          }
          else if (l_TNode.Tag is OlapHierarchyObjectBase)
          {
            l_OlapObject = (OlapHierarchyObjectBase)l_TNode.Tag;
          }
          else if (l_TNode.Tag is OlapLevelObjectBase)
          {
            l_OlapObject = (OlapHierarchyObjectBase)((OlapLevelObjectBase)l_TNode.Tag).ParentObject;
          }
        }
        base.EventActionRaise(l_OlapObject, aKey, ref l_State);
      }
      else if (aKey.Equals(ACTION_MEMBER_NEW_ON_CUBE) || aKey.Equals(ACTION_MEMBER_NEW_ON_REPORT))
      {
        string l_Hierarchy = null;
        bool l_IsMember = false;
        // On a calculated-member collection, the new member is tied to that collection's
        // hierarchy. The Triplet carries the hierarchy, the member flag and the initial false
        // state, so a dimensions-mode source sends null and false.
        if (this.DataSource is SelectorCalculatedMemberCollection)
        {
          l_Hierarchy = ((SelectorCalculatedMemberCollection)this.DataSource).Hierarchy;
          l_IsMember = true;
        }
        object l_TripletState = new Triplet<string,bool,object>(l_Hierarchy, l_IsMember, l_State);
        base.EventActionRaise((OlapMetadataObjectBase)null, aKey, ref l_TripletState);
      }
      else
      {
        // Every other key, such as copy, edit, delete and the two move actions, is raised for the
        // member tagged on the focused node.
        base.EventActionRaise((OlapMetadataObjectBase)((SelectorCalculatedMemberObject)this.FocusedNode.Tag), aKey, ref l_State);
      }
    }
    //-----------------------------------------------------
    protected override void Dispose(bool aDisposing)
    //-----------------------------------------------------
    {
      try
      {
        // The popup menu is disposed only on explicit disposal, and the finally block ensures base
        // disposal runs even if that throws.
        if (aDisposing && this.PopupMenu != null)
        {
          this.PopupMenu.Dispose();
        }
      }
      finally
      {
        base.Dispose(aDisposing);
      }
    }
    //-----------------------------------------------------
    protected override void OnMouseUp(MouseEventArgs aEventArgs)
    //-----------------------------------------------------
    {
      // The base handler runs first. The menu then appears only for the right button, with
      // ShowPopupMenu set, when not ReadOnly, and with at least one capability flag on.
      base.OnMouseUp(aEventArgs);
      if (aEventArgs.Button == MouseButtons.Right)
      {
        if (this.FShowPopupMenu)
        {
          if (!ReadOnly && (fCalculatedMembers || fCalculatedSets))
          {
            DevExpress.XtraBars.PopupMenu l_PopupMenu = PopupMenuGet();
            // Hit-testing uses client coordinates, while the menu itself is shown at the converted
            // screen point.
            DevExpress.XtraTreeList.Nodes.TreeListNode l_TNode = base.Handler.GetHitTest(new Point(aEventArgs.X, aEventArgs.Y)).Node;

            if (fCalculatedMembersTree && fCalculatedMembers)
            {
              // Settings made on each click override ActionsUpdateTree. On a member node, Edit and
              // Delete are visible, but non-admins get the View caption and a disabled Delete for
              // members whose type is not CalculatedMemberUserReport. Exactly one move action
              // shows: a member with IsOnCube true offers Move to report.
              if (l_TNode != null && l_TNode.Tag is SelectorCalculatedMemberObject)
              {
                SelectorCalculatedMemberObject l_Member = (SelectorCalculatedMemberObject)l_TNode.Tag;
                Actions.Visible(ACTION_MEMBER_COPY, true);
                Actions.Visible(ACTION_MEMBER_EDIT, true);
                String l_StringID = MideLia.IsAdminUser || l_Member.MemberType == OlapMemberTypeEnum.CalculatedMemberUserReport
                  ? DimensionsTree_PopUpMenu_Edit : DimensionsTree_PopUpMenu_View;
                ButtEdit.Caption = ResourceUtils.StringGet(l_StringID, ResourceAssembly);
                // Tag holds the resource ID of the chosen caption rather than its localized text.
                ButtEdit.Tag     = l_StringID;
                Actions.Visible(ACTION_MEMBER_DELETE, true);
                Actions.Enable(ACTION_MEMBER_DELETE, MideLia.IsAdminUser || l_Member.MemberType == OlapMemberTypeEnum.CalculatedMemberUserReport);
                Actions.Visible(ACTION_MEMBER_MOVE_TO_CUBE, !l_Member.IsOnCube);
                Actions.Visible(ACTION_MEMBER_MOVE_TO_REPORT, l_Member.IsOnCube);
              }
              else
              {
                // On empty space or a non-member node, only the New actions stay visible, so the
                // menu still opens for creating a member.
                Actions.Visible(ACTION_MEMBER_COPY, false);
                Actions.Visible(ACTION_MEMBER_EDIT, false);
                Actions.Visible(ACTION_MEMBER_DELETE, false);
                Actions.Visible(ACTION_MEMBER_MOVE_TO_CUBE, false);
                Actions.Visible(ACTION_MEMBER_MOVE_TO_REPORT, false);
              }
              l_PopupMenu.ShowPopup(this.BarManager, this.PointToScreen(new Point(aEventArgs.X, aEventArgs.Y)));
            }
            else
            {
              // In dimensions mode, the menu opens only over a dimension, hierarchy or level node;
              // a click on empty space shows nothing.
              if (l_TNode != null && (l_TNode.Tag is OlapDimensionObjectBase || l_TNode.Tag is OlapHierarchyObjectBase || l_TNode.Tag is OlapLevelObjectBase))
              {
                l_PopupMenu.ShowPopup(this.BarManager, this.PointToScreen(new Point(aEventArgs.X, aEventArgs.Y)));
              }
            }
          }
        }
      }
    }
    //-----------------------------------------------------
    public void ActionPerform(object aKey)
    //-----------------------------------------------------
    {
      // Entry point for callers outside the control; it passes a null state.
      ActionPerform(aKey, null);
    }
    //-----------------------------------------------------
    public bool IsMemberEditAllowed(Point aPoint)
    {
      // True only in calculated-members mode, when the Edit action is allowed and the point lands
      // on a member node.
      if (fCalculatedMembersTree && base.Actions.IsAllowed(ACTION_MEMBER_EDIT))
      {
        TreeListNode l_TNode = base.Handler.GetHitTest(aPoint).Node;
        if (l_TNode != null && l_TNode.Tag is SelectorCalculatedMemberObject)
        {
          return true;
        }
      }
      return false;
    }
    //-------------------------
    #endregion

    #region Properties
    //---------------------
    public override BarManager BarManager
    {
      get
      {
        // Falls back to a new BarManager bound to the hosting form and stores it in the base, so
        // later calls reuse the same manager; FindForm returns null while the control is not on a
        // form.
        BarManager l_BarManager = base.BarManager;
        if (l_BarManager == null)
        {
          l_BarManager = new BarManager();
          l_BarManager.Form = FindForm();
          base.BarManager = l_BarManager;
        }
        return l_BarManager;
      }
      set { base.BarManager = value; }
    }
    //---------------------
    [DefaultValue(true), Browsable(false)]
    public bool CanCalculatedMembers
    {
      get { return this.fCalculatedMembers; }
      set
      {
        // Visibility is reapplied at once, but an already built menu keeps its items and only
        // their visibility changes.
        this.fCalculatedMembers = value;
        ActionsUpdateTree();
      }
    }
    //---------------------
    [DefaultValue(true), Browsable(false)]
    public bool CanCalculatedSets
    {
      get { return this.fCalculatedSets; }
      set
      {
        this.fCalculatedSets = value;
        ActionsUpdateTree();
      }
    }
    //---------------------
    [DefaultValue(false), Browsable(false)]
    public bool IsCalculatedMembersTree
    {
      get { return this.fCalculatedMembersTree; }
      set
      {
        // A popup menu built for the other mode is discarded and rebuilt on next use.
        if (this.fCalculatedMembersTree != value && this.PopupMenu != null)
        {
          this.PopupMenu.Dispose();
          this.PopupMenu = null;
        }
        this.fCalculatedMembersTree = value;
        ActionsUpdateTree();
      }
    }
    //-----------------------------------------------------
    [DefaultValue(false)]
    public bool ShowPopupMenu
    {
      get { return this.FShowPopupMenu; }
      set { this.FShowPopupMenu = value; }
    }
    //---------------------
    #endregion

    #region IToolTipControlClient Members
    ToolTipControlInfo IToolTipControlClient.GetObjectInfo(Point aPoint)
    //-----------------------------------------------------
    {
      DevExpress.XtraTreeList.Nodes.TreeListNode l_TNode;
      SelectorCalculatedMemberObject l_Member;
      // Disabled members get an information tooltip with a localized text and the member caption;
      // every other point returns null.
      lock (this)
      {
        if (this.fCalculatedMembersTree)
        {
          l_TNode = base.Handler.GetHitTest(aPoint).Node;
          if (l_TNode != null)
          {
            l_Member = l_TNode.Tag as SelectorCalculatedMemberObject;
            if (l_Member != null && !l_Member.Enabled)
            {
              return new ToolTipControlInfo(l_Member, ResourceUtils.StringGet("DimensionsTree_Member_Disabled", base.ResourceAssembly),
                l_Member.Caption, ToolTipIconType.Information);
            }
          }
        }
      }
      return null;
    }
    //-----------------------------------------------------
    bool IToolTipControlClient.ShowToolTips
    {
      get { return this.fCalculatedMembersTree; }
    }
    //---------------------
    #endregion
  }
}
