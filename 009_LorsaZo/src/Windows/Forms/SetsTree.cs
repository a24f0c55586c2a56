/*
 * A tree control that lists sets and offers a right-click menu of set actions. The menu is built
 * once, and on each right-click its items are shown or hidden based on the node under the cursor.
 * A chosen action goes through ActionPerform to EventActionRaise, carrying the calculated set and
 * the plain set remembered at the last right-click. CalculatedSetsRefresh rebuilds only the
 * "CalculatedSets" folder from a set collection, falling back to a full DataBind when that folder
 * is missing. Hovering over a set shows a tooltip with its hierarchy, its description and, for
 * calculated sets, whether it is disabled.
 */
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;

using FrameworkBase.Utils;
using FormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Editors;
using OlapFramework.Olap.Metadata;

using DevExpress.Utils;

namespace LorsaZo.Windows.Forms
{
  /// <summary>
  /// Класс дерева наборов.
  /// </summary>
  /// <remarks>
  /// Класс дерева наборов, служит для отображения иерархии наборов в виде дерева.
  /// Вершнами дерева могут выступать как папки с наборами и/или вычислимыми наборами, так и сами наборы и/или вычислимые наборы.
  /// Для работы на уровне куба и на уровне отчёта не требуется ничего делать дополнительно, кроме как флаг <see cref="IsOnCube"/> 
  /// в объедениях <see cref="OlapFramework.Olap.Metadata.OlapSetCollectionBase"/> и <see cref="OlapFramework.Olap.Metadata.OlapSetObjectBase"/>.
  /// А так же условие <see cref="OlapTreeType"/> = <see cref="OlapTreeType.OLAP_SETS"/>.
  /// </remarks>
  public class SetsTree : OlapTree, IToolTipControlClient
  {
    /// <summary>
    /// Kept so that OnMouseUp can change the caption and Tag of the edit item for each node.
    /// </summary>
    private FormsFramework.Windows.Forms.AdvancedBarButtonItem fMenuItemEdit;
    private bool fCanCalculatedSets;
    private PopupMenu fMenu;
    /// <summary>
    /// Updated only when a right-click hits a node, so a click on empty space keeps the previous
    /// value; it becomes null when the node's Tag is not a DesignerSetObject.
    /// </summary>
    private LorsaZo.Olap.Designer.DesignerSetObject fCurrentSet;
    private LorsaZo.Olap.Designer.DesignerCalculatedSetObject fCurrentCalcSet;
    private bool fShowPopupMenu;

    /// <summary>
    /// These keys name the menu items and are also passed to Actions.Visible and Actions.Enable.
    /// </summary>
    public const string ACTION_SET_COPY = "SetCopy";
    public const string ACTION_SET_DELETE = "SetDelete";
    public const string ACTION_SET_EDIT = "SetEdit";
    public const string ACTION_SET_MOVE_TO_CUBE = "SetMoveToCube";
    public const string ACTION_SET_MOVE_TO_REPORT = "SetMoveToReport";
    public const string ACTION_SET_NEW_ON_CUBE = "SetNewOnCube";
    public const string ACTION_SET_NEW_ON_REPORT = "SetNewOnReport";

    /// <summary>
    /// Конструктор класса.
    /// </summary>
    public SetsTree() : base()
    {
      // Matches the DefaultValue(true) on CanCalculatedSets; fShowPopupMenu is left at false, so
      // no menu appears until ShowPopupMenu is set.
      fCanCalculatedSets = true;
      TreeType = OlapTreeType.ottSets;
    }

    /// <summary>
    /// The menu is built lazily and only once, so aRoleEditAvailable is read at the first
    /// right-click; later changes to MideLia do not change which items exist.
    /// </summary>
    private PopupMenu ContextMenu()
    {
      // Если ещё не проинициализировано контекстное меню, то инициализируем его
      if (fMenu == null)
      {
        fMenu = new PopupMenu(BarManager);

        // True only when MideLia reports the report module and an admin user; only then are the
        // cube-related items added.
        bool aRoleEditAvailable = MideLia.ModuleType == ModuleType.mtReport && MideLia.IsAdminUser;

        // Новый набор данных
        fMenu.AddItem(base.MenuItemGet(ACTION_SET_NEW_ON_REPORT, aRoleEditAvailable ? "SetsTree_PopUpMenu_NewOnReport" : "SetsTree_PopUpMenu_New"));
        
        // Новый набор для куба
        if (aRoleEditAvailable)
        {
          fMenu.AddItem(base.MenuItemGet(ACTION_SET_NEW_ON_CUBE, "SetsTree_PopUpMenu_NewOnCube"));
        }

        // Копировать
        fMenu.AddItem(base.MenuItemGet(ACTION_SET_COPY, "SetsTree_PopUpMenu_Copy")).BeginGroup = true;

        //Редактировать
        fMenu.AddItem(fMenuItemEdit = MenuItemGet(ACTION_SET_EDIT, "SetsTree_PopUpMenu_Edit"));

        //Удалить выделенный сет
        fMenu.AddItem(base.MenuItemGet(ACTION_SET_DELETE, "SetsTree_PopUpMenu_Delete"));

        if (aRoleEditAvailable)
        {
          // Переместить в куб
          fMenu.AddItem(base.MenuItemGet(ACTION_SET_MOVE_TO_CUBE, "SetsTree_PopUpMenu_MoveToCube")).BeginGroup = true;

          // Переместить в отчет
          fMenu.AddItem(base.MenuItemGet(ACTION_SET_MOVE_TO_REPORT, "SetsTree_PopUpMenu_MoveToReport"));
        }
      }
      return fMenu;
    }

    protected override void ActionPerform(object aKey, object aState)
    {
      // The plain set goes in by ref as the action state, while the calculated set from the last
      // right-click is the event's object.
      object aActionState = fCurrentSet;

      // Для редактирования и удаления нужный набор выделяем, а для остальных операций он в нужный момент выделен и не должен пригодиться
      base.EventActionRaise(fCurrentCalcSet, aKey, ref aActionState);
    }

    protected override void Dispose(bool aDisposing)
    {
      // The finally block makes base.Dispose run even if disposing the menu throws.
      try
      {
        if (aDisposing && (fMenu != null))
        {
          fMenu.Dispose();
        }
      }
      finally
      {
        base.Dispose(aDisposing);
      }
    }

    protected override void OnMouseUp(MouseEventArgs aEventArgs)
    {
      base.OnMouseUp(aEventArgs);
      // The menu appears only for a right-click on an editable tree when ShowPopupMenu and
      // CanCalculatedSets are both true.
      if (!ReadOnly
           && (aEventArgs.Button == MouseButtons.Right)
           && fShowPopupMenu
           && fCanCalculatedSets)
      {
        PopupMenu aMenu = ContextMenu();
        // Reset on every right-click, so a click that misses a calculated set cannot act on one
        // chosen earlier.
        fCurrentCalcSet = null;

        TreeListNode aNode = Handler.GetHitTest(new Point(aEventArgs.X, aEventArgs.Y)).Node;
        if (aNode != null)
        {
          fCurrentSet = aNode.Tag as LorsaZo.Olap.Designer.DesignerSetObject;
        }

        if ((aNode != null) && aNode.Tag is LorsaZo.Olap.Designer.DesignerCalculatedSetObject)
        {
          // Копировать и редактировать набор доступно всем
          fCurrentCalcSet = (LorsaZo.Olap.Designer.DesignerCalculatedSetObject)aNode.Tag;
          Actions.Visible(ACTION_SET_COPY, true);
          Actions.Visible(ACTION_SET_EDIT, true);
          // The Tag keeps the resource key, for example "SetsTree_PopUpMenu_View" for a non-admin
          // on a cube-level set, so the chosen mode can be read back later.
          string aText = (MideLia.IsAdminUser || fCurrentCalcSet.SetType == OlapSetType.ostCalculatedSetUserReport) ? "SetsTree_PopUpMenu_Edit" : "SetsTree_PopUpMenu_View";
          fMenuItemEdit.Caption = ResourceUtils.StringGet(aText, ResourceAssembly);
          fMenuItemEdit.Tag = aText;

          // Удалять набор могут только администраторы или владельцы этого набора
          Actions.Visible(ACTION_SET_DELETE, true);
          // The item stays visible but is disabled for non-admins unless the set's type is
          // ostCalculatedSetUserReport.
          Actions.Enable(ACTION_SET_DELETE, MideLia.IsAdminUser || fCurrentCalcSet.SetType == OlapSetType.ostCalculatedSetUserReport);

          // Перемещать можно только свои наборы
          Actions.Visible(ACTION_SET_MOVE_TO_CUBE, !fCurrentCalcSet.IsOnCube);
          Actions.Visible(ACTION_SET_MOVE_TO_REPORT, fCurrentCalcSet.IsOnCube);
        }
        else
        {
          Actions.Visible(ACTION_SET_COPY, false);
          Actions.Visible(ACTION_SET_EDIT, false);
          Actions.Visible(ACTION_SET_DELETE, false);
          Actions.Visible(ACTION_SET_MOVE_TO_CUBE, false);
          Actions.Visible(ACTION_SET_MOVE_TO_REPORT, false);
        }
        // The client mouse coordinates are converted to screen coordinates, which ShowPopup
        // expects.
        aMenu.ShowPopup(BarManager, PointToScreen(new Point(aEventArgs.X, aEventArgs.Y)));
      }
    }

    /// <summary>
    /// Перезагрузить список расчетных наборов.
    /// </summary>
    public void CalculatedSetsRefresh(OlapSetCollectionBase aSets, OlapSetObjectBase aSelectedSet)
    {
      // EndUpdate sits in finally, so the tree is not left frozen if rebuilding throws.
      BeginUpdate();
      try
      {
        // When the folder exists, both its model Children and its visual nodes are cleared before
        // they are refilled. aSets must be non-null here, and only sets with IsCalculated are
        // added back.
        TreeListNode aCalculatedNode = FindNodeByKeyID("CalculatedSets");
        if (aCalculatedNode != null)
        {
          ((OlapTreeFolderObjectBase)aCalculatedNode.Tag).Children.Clear();
          aCalculatedNode.Nodes.Clear();

          foreach (OlapSetObjectBase aSet in aSets.Values)
          {
            if (aSet.IsCalculated)
              SetOrFolderAppend(aSet, aCalculatedNode.Id);
          }
          aCalculatedNode.Expanded = true;
        }
        else
        {
          // With no folder, the whole tree is rebound and the folder is looked up again, and it
          // may still be absent.
          DataBind();
          aCalculatedNode = FindNodeByKeyID("CalculatedSets");
          if (aCalculatedNode != null)
            aCalculatedNode.Expanded = true;
        }
        //HACK : проблема в DevExpress - при вызове DataBind, неверно сохраняет состояние;
        OptionsView.ShowRoot = true;
        SelectNode(aSelectedSet, true);
      }
      finally
      {        
        EndUpdate();
      }
    }

    #region Public Persistent Properties

    [ DefaultValue(true), Browsable(false) ]
    public bool CanCalculatedSets
    {
      get { return fCanCalculatedSets; }
      // All seven action keys are shown or hidden together. A false value also stops OnMouseUp
      // from opening the menu.
      set
      {
        fCanCalculatedSets = value;
        Actions.Visible(ACTION_SET_COPY, fCanCalculatedSets);
        Actions.Visible(ACTION_SET_DELETE, fCanCalculatedSets);
        Actions.Visible(ACTION_SET_EDIT, fCanCalculatedSets);
        Actions.Visible(ACTION_SET_MOVE_TO_CUBE, fCanCalculatedSets);
        Actions.Visible(ACTION_SET_MOVE_TO_REPORT, fCanCalculatedSets);
        Actions.Visible(ACTION_SET_NEW_ON_CUBE, fCanCalculatedSets);
        Actions.Visible(ACTION_SET_NEW_ON_REPORT, fCanCalculatedSets);
      }
    }

    [DefaultValue(false)]
    public bool ShowPopupMenu
    {
      get { return fShowPopupMenu; }
      set { fShowPopupMenu = value; }
    }

    #endregion Public persistent properties

    /// <summary>
    /// Returns null, so no tooltip appears, unless the point hits a node whose Tag is an
    /// OlapSetObjectBase.
    /// </summary>
    ToolTipControlInfo IToolTipControlClient.GetObjectInfo(Point aPoint)
    {
      lock (this)
      {
        TreeListNode aNode = Handler.GetHitTest(aPoint).Node;
        if (aNode != null)
        {
          OlapSetObjectBase aSet = aNode.Tag as OlapSetObjectBase;
          if (aSet != null)
          {
            StringBuilder aToolTip = new StringBuilder();
            aToolTip.Append(ResourceUtils.StringGet("SetsTree_Set_Hierarchy", ResourceAssembly));
            aToolTip.Append(" ");
            // The hierarchy is written as parent caption, a slash, then hierarchy caption, so
            // HierarchyObject and its ParentObject must be non-null.
            aToolTip.Append(aSet.HierarchyObject.ParentObject.Caption + "/" + aSet.HierarchyObject.Caption);
            if (!string.IsNullOrEmpty(aSet.Description))
            {
              aToolTip.Append("\n");
              aToolTip.Append(ResourceUtils.StringGet("SetsTree_Set_Description", ResourceAssembly));
              aToolTip.Append(" ");
              aToolTip.Append(aSet.Description);
            }
            // The disabled line is added only for calculated sets. The optional lines are joined
            // with "\n" under the hierarchy line.
            if (aSet.IsCalculated && !aSet.Enabled)
            {
              aToolTip.Append("\n");
              aToolTip.Append(ResourceUtils.StringGet("SetsTree_Set_Disabled", ResourceAssembly));
            }
            // The set's caption becomes the tooltip title, and the set itself is the object the
            // tooltip belongs to.
            return new ToolTipControlInfo(aSet, aToolTip.ToString(), aSet.Caption, ToolTipIconType.Hand);
          }
        }
        return null;
      }
    }

    /// <summary>
    /// Always true, so tooltip display depends only on GetObjectInfo returning non-null.
    /// </summary>
    bool IToolTipControlClient.ShowToolTips
    {
      get
      {
        return true;
      }
    }
  }
}
