/*
 * A WinForms user control that holds two drag-and-drop containers, one for column items and one
 * for row items, each filled with sorting or filter entries. New entries come from whoever handles
 * EventControlAdd; they are then named, shown for selection and placed in the chosen container.
 * Popup menu clicks reach IActionListener.ActionPerform, which maps them onto the public
 * ActionPerform overloads and raises EventChangedConfiguration when those report a change. In
 * filter mode a join-type combo box sits beside each container, and user edits in it also raise
 * that event. The popup menus are built only when BarManager is assigned a non-null value.
 */
namespace LorsaZo.Windows.Forms
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Windows.Forms;
  using DevExpress.XtraBars;
  using FormsFramework.Common.Actions;
  using FormsFramework.Windows.Forms;
  using FormsFramework.Windows.Forms.Editors;
  using OlapFormsFramework;
  using OlapFormsFramework.Windows.Forms;
  using OlapFramework.Data;
  using OlapFramework.Business.Filter;
  using OlapFramework.Olap.MDX.Configuration;

  public class SortingFilterBase : AdvancedUserControl, IActionListener
  {
    /// <summary>
    /// Keys accepted by the public ActionPerform overloads; the menu keys such as "ColumnsAdd" are
    /// separate strings that IActionListener.ActionPerform translates into these.
    /// </summary>
    public const string ACTION_ADD = "Add";
    public const string ACTION_REMOVE_ALL = "RemoveAll";
    public const string ACTION_DEACTIVATE_ALL = "DeactivateAll";
    public const string ACTION_ACTIVATE_ALL = "ActivateAll";
    public const string ACTION_QUICK_ADD = "QuickAdd";

    private OlapDragableContainer _odcColumns;
    private OlapDragableContainer _odcRows;
    private AdvancedLabel          _lblColumns;
    private AdvancedLabel          _lblRows;
    private AdvancedComboBox       _cbColumnsJoinType;
    private AdvancedComboBox       _cbRowsJoinType;
    private PopupMenu              _pmColumns;
    private PopupMenu              _pmRows;

    private readonly ActionCollection _ActionCollection;
    /// <summary>
    /// Fixed at construction; decides whether the join-type combos are shown, bound and refreshed
    /// on language change.
    /// </summary>
    private readonly bool _IsFilter;

    public SortingFilterBase(bool aIsFilter)
    {
      // The child controls must exist before the filter branch below resizes them.
      this._InitializeComponent();

      this._IsFilter = aIsFilter;
      if(aIsFilter)
      {
        this.SuspendLayout();
        try
        {
          // Each container is narrowed by the combo width plus a 6 px gap, so the combo fits at
          // its right: 511 - 55 - 6 = 450.
          this._odcColumns.Size = new System.Drawing.Size(this._odcColumns.Size.Width - this._cbColumnsJoinType.Width - 6, 24);
          this._odcRows.Size = new System.Drawing.Size(this._odcRows.Size.Width - this._cbRowsJoinType.Width - 6, 24);

          this._cbColumnsJoinType.Visible = true;
          this._cbRowsJoinType.Visible = true;

          // Binding and the default selection happen before the change handler is attached, so
          // setting up the combos raises no configuration event.
          this._CreateJoinTypeCB(this._cbColumnsJoinType);
          this._CreateJoinTypeCB(this._cbRowsJoinType);
        }
        finally
        {
          this.ResumeLayout(false);
        }
      }

      // Created last; it is only filled later, when the popup menus are built.
      this._ActionCollection = new ActionCollection(this);
    }

    private void _CreateJoinTypeCB(AdvancedComboBox aComboBox)
    {
      aComboBox.Properties.DataSource = this._GetJoinTypesData();
      aComboBox.Properties.DataBind();
      aComboBox.SelectedValue = FilterJoinType.fjtAfter;

      aComboBox.EditValueChanged += this._SortingFilterDataSourceChanged;
    }

    /// <summary>
    /// Rebinds the captions in the current language while keeping the selection. The handler is
    /// detached so the rebind raises no event. The cast requires a non-null EditValue, which the
    /// combos keep because null input is disabled and _CreateJoinTypeCB preselects a value.
    /// </summary>
    private void _RefreshJoinTypeCB(AdvancedComboBox aComboBox)
    {
      aComboBox.EditValueChanged -= this._SortingFilterDataSourceChanged;

      var oldValue = (FilterJoinType)aComboBox.EditValue;
      aComboBox.Properties.DataSource = this._GetJoinTypesData();
      aComboBox.Properties.DataBind();
      aComboBox.SelectedValue = oldValue;

      aComboBox.EditValueChanged += this._SortingFilterDataSourceChanged;
    }

    /// <summary>
    /// Invokes only handlers stored in the Events list; the containers keep their own copies of the
    /// same delegates and raise them separately.
    /// </summary>
    private void _OnEventChangedConfiguration()
    {
      var eventHandler = (EventHandler)base.Events[_FEventChangedConfigurationKey];
      if(eventHandler != null)
        eventHandler(this, EventArgs.Empty);
    }

    /// <summary>
    /// Fixed layout: labels at x=4, containers at x=83 with width 511 ending at 594, and combos at
    /// x=539 with width 55, also ending at 594, hidden until filter mode shows them.
    /// </summary>
    private void _InitializeComponent()
    {
      this._odcColumns = new OlapDragableContainer();
      this._odcRows = new OlapDragableContainer();
      this._lblColumns = new AdvancedLabel();
      this._lblRows = new AdvancedLabel();
      this._cbColumnsJoinType = new AdvancedComboBox();
      this._cbRowsJoinType = new AdvancedComboBox();
      ((ISupportInitialize)(this._odcColumns)).BeginInit();
      ((ISupportInitialize)(this._odcRows)).BeginInit();
      ((ISupportInitialize)(this._cbColumnsJoinType.Properties)).BeginInit();
      ((ISupportInitialize)(this._cbRowsJoinType.Properties)).BeginInit();
      this.SuspendLayout();

      this._odcColumns.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
      this._odcColumns.Location = new System.Drawing.Point(83, 6);
      this._odcColumns.Name = "_odcColumns";
      this._odcColumns.Size = new System.Drawing.Size(511, 24);
      this._odcColumns.TabIndex = 1;

      this._odcRows.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
      this._odcRows.Location = new System.Drawing.Point(83, 34);
      this._odcRows.Name = "_odcRows";
      this._odcRows.Size = new System.Drawing.Size(511, 24);
      this._odcRows.TabIndex = 4;

      this._lblColumns.Location = new System.Drawing.Point(4, 10);
      this._lblColumns.Name = "_lblColumns";
      this._lblColumns.ResourceID = "SortingFilterBase_lblColumns_Text";
      this._lblColumns.Size = new System.Drawing.Size(75, 23);
      this._lblColumns.TabIndex = 0;

      this._lblRows.Location = new System.Drawing.Point(4, 38);
      this._lblRows.Name = "_lblRows";
      this._lblRows.ResourceID = "SortingFilterBase_lblRows_Text";
      this._lblRows.Size = new System.Drawing.Size(75, 23);
      this._lblRows.TabIndex = 3;

      this._cbColumnsJoinType.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this._cbColumnsJoinType.AutoSize = false;
      this._cbColumnsJoinType.Location = new System.Drawing.Point(539, 8);
      this._cbColumnsJoinType.Name = "_cbColumnsJoinType";
      this._cbColumnsJoinType.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
      this._cbColumnsJoinType.Properties.Buttons.AddRange(new [] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown) });
      this._cbColumnsJoinType.Size = new System.Drawing.Size(55, 20);
      this._cbColumnsJoinType.TabIndex = 2;
      this._cbColumnsJoinType.Visible = false;

      this._cbRowsJoinType.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this._cbRowsJoinType.AutoSize = false;
      this._cbRowsJoinType.Location = new System.Drawing.Point(539, 36);
      this._cbRowsJoinType.Name = "_cbRowsJoinType";
      this._cbRowsJoinType.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
      this._cbRowsJoinType.Properties.Buttons.AddRange(new [] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown) });
      this._cbRowsJoinType.Size = new System.Drawing.Size(55, 20);
      this._cbRowsJoinType.TabIndex = 5;
      this._cbRowsJoinType.Visible = false;

      this.Controls.Add(this._lblColumns);
      this.Controls.Add(this._lblRows);
      this.Controls.Add(this._odcColumns);
      this.Controls.Add(this._odcRows);
      this.Controls.Add(this._cbColumnsJoinType);
      this.Controls.Add(this._cbRowsJoinType);
      this.Name = "SortingFilterBase";
      this.Size = new System.Drawing.Size(600, 68);
      ((ISupportInitialize)(this._odcColumns)).EndInit();
      ((ISupportInitialize)(this._odcRows)).EndInit();
      ((ISupportInitialize)(this._cbColumnsJoinType.Properties)).EndInit();
      ((ISupportInitialize)(this._cbRowsJoinType.Properties)).EndInit();
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Normal add: with no state, the item opens its full selection UI.
    /// </summary>
    private bool _DeployData(OlapDragableContainer aDragableContainer, OlapDataTree aData, bool aIsColumns)
    {
      return this._DeployData(aDragableContainer, aData, aIsColumns, null);
    }

    /// <summary>
    /// Returns true only when an item was added and is active. With no EventControlAdd handler, or
    /// a null result from it, nothing is added. The new item gets the prefix plus one more than the
    /// highest numeric suffix among existing items; with prefix "P" and items "P1", "P3" and "X",
    /// it becomes "P4". If SelectionShow or SelectionQuickShow returns false, the item is never
    /// placed in the container.
    /// </summary>
    private bool _DeployData(OlapDragableContainer aDragableContainer, OlapDataTree aData, bool aIsColumns, object aState)
    {
      SortingFilterDragableControl sortingFilterDC = null;

      // The handler is called with null and its result is cast; with several handlers attached,
      // the multicast call returns the last handler's value.
      var controlAddHandler = (EventHandlerDragDrop)base.Events[_FEventControlAddKey];
      if(controlAddHandler != null)
        sortingFilterDC = (SortingFilterDragableControl)controlAddHandler(null);
      if(sortingFilterDC == null)
        return false;

      var maxNumber = 0;
      var prefix = this.DefaultNamePrefix;
      foreach(OlapDragableControl odc in aDragableContainer.ItemControls)
      {
        int num;
        // Items without the prefix, or whose suffix does not parse as an int, do not affect
        // numbering.
        if(odc.Text.StartsWith(prefix) && int.TryParse(odc.Text.Substring(prefix.Length), out num))
        {
          if(num > maxNumber)
            maxNumber = num;
        }
      }
      // Increments only below int.MaxValue, so that name is reused instead of overflowing.
      sortingFilterDC.Text = this.DefaultNamePrefix + ((maxNumber < int.MaxValue) ? ++maxNumber : maxNumber);

      sortingFilterDC.Initialize(aData);
      sortingFilterDC.IsColumns = aIsColumns;
      sortingFilterDC.ParentChanged += this._DragableControlParentChanged;
      if(aState == null ? sortingFilterDC.SelectionShow(false) : sortingFilterDC.SelectionQuickShow(aState))
      {
        aDragableContainer.DragableControlAdd(sortingFilterDC, false);
        return sortingFilterDC.IsActive;
      }
      return false;
    }

    /// <summary>
    /// Keeps IsColumns in step when an item is dragged between containers. The container is taken
    /// to be the item's grandparent, and a detached item is left unchanged.
    /// </summary>
    private void _DragableControlParentChanged(object aSender, EventArgs aEventArgs)
    {
      var sortingFilterDC = (SortingFilterDragableControl)aSender;
      if(sortingFilterDC.Parent == null || sortingFilterDC.Parent.Parent == null)
        return;

      sortingFilterDC.IsColumns = (sortingFilterDC.Parent.Parent == _odcColumns);
    }

    private void _SortingFilterDataSourceChanged(object aSender, EventArgs aEventArgs)
    {
      this._OnEventChangedConfiguration();
    }

    /// <summary>
    /// The action key aText matches the case labels in IActionListener.ActionPerform, and the
    /// resource ID gives the caption.
    /// </summary>
    private BarItemLink _AddLink(string aText, string aResourceID, PopupMenu aPopupMenu)
    {
      var barItem = this.BarManagerHolder.AdvancedBarButtonItemCreate();
      barItem.ResourceID = aResourceID;
      this.Actions.Add(new FormsFramework.Common.Actions.Action(aText, new ActionItemBarItem(barItem)));
      return aPopupMenu.AddItem(barItem);
    }

    /// <summary>
    /// Rebuilt on every call so LanguageUpdate gets freshly localized captions; the combo values
    /// are the FilterJoinType keys.
    /// </summary>
    private IDictionary _GetJoinTypesData()
    {
      IDictionary dic = new Dictionary<FilterJoinType, string>();
      dic.Add(FilterJoinType.fjtAfter, this.StringGet("SortingFilterBase_JoinType_After"));
      dic.Add(FilterJoinType.fjtAnd, this.StringGet("SortingFilterBase_JoinType_And"));
      dic.Add(FilterJoinType.fjtOr, this.StringGet("SortingFilterBase_JoinType_Or"));
      dic.Add(FilterJoinType.fjtExcept, this.StringGet("SortingFilterBase_JoinType_Except"));
      return dic;
    }

    /// <summary>
    /// Built once, on first use from the BarManager setter, because it needs a BarManager. Resource
    /// IDs are "OlapGridTree_PopUpMenu" + ItemResourceIDPart + a suffix, so subclasses pick their
    /// own captions.
    /// </summary>
    private PopupMenu _PmColumns
    {
      get
      {
        if(this._pmColumns == null)
        {
          this._pmColumns = new PopupMenu(this.BarManager);

          string prefixResourceID = "OlapGridTree_PopUpMenu" + this.ItemResourceIDPart;

          _AddLink("ColumnsAdd", prefixResourceID + "AddColumns", this._pmColumns);
          _AddLink("ColumnsRemoveAll", prefixResourceID + "RemoveAllColumns", this._pmColumns);
          _AddLink("ColumnsDeactivateAll", prefixResourceID + "DeactivateAllColumns", this._pmColumns);
          _AddLink("ColumnsActivateAll", prefixResourceID + "ActivateAllColumns", this._pmColumns);
        }
        return this._pmColumns;
      }
    }

    private PopupMenu _PmRows
    {
      get
      {
        if(this._pmRows == null)
        {
          this._pmRows = new PopupMenu(this.BarManager);

          string prefixResourceID = "OlapGridTree_PopUpMenu" + this.ItemResourceIDPart;

          _AddLink("RowsAdd", prefixResourceID + "AddRows", this._pmRows);
          _AddLink("RowsRemoveAll", prefixResourceID + "RemoveAllRows", this._pmRows);
          _AddLink("RowsDeactivateAll", prefixResourceID + "DeactivateAllRows", this._pmRows);
          _AddLink("RowsActivateAll", prefixResourceID + "ActivateAllRows", this._pmRows);
        }
        return this._pmRows;
      }
    }

    /// <summary>
    /// Menus are detached from the containers before they are disposed, and base.Dispose runs even
    /// if this cleanup throws.
    /// </summary>
    protected override void Dispose(bool aDisposing)
    {
      try
      {
        if(aDisposing)
        {
          if(this.BarManager != null)
          {
            this.BarManager.SetPopupContextMenu(this._odcColumns, null);
            this.BarManager.SetPopupContextMenu(this._odcRows, null);
          }

          if(this._pmRows != null)
            this._pmRows.Dispose();
          if(this._pmColumns != null)
            this._pmColumns.Dispose();
          if(this._ActionCollection != null)
            ((IDisposable)this._ActionCollection).Dispose();
        }
      }
      finally
      {
        base.Dispose(aDisposing);
      }
    }

    /// <summary>
    /// Prefix that _DeployData uses to name new items and to find existing numbered names.
    /// </summary>
    protected virtual string DefaultNamePrefix
    {
      get
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// Inserted into the popup menu resource IDs between the fixed prefix and the per-item suffix.
    /// </summary>
    protected virtual string ItemResourceIDPart
    {
      get
      {
        return string.Empty;
      }
    }

    protected override void LanguageUpdate()
    {
      base.LanguageUpdate();

      // Only filter mode ever binds the combos, so only then are they refreshed.
      if(this._IsFilter)
      {
        this._RefreshJoinTypeCB(this._cbColumnsJoinType);
        this._RefreshJoinTypeCB(this._cbRowsJoinType);
      }
    }

    /// <summary>
    /// Virtual entry point used for menu actions; it passes no data, so a subclass override can
    /// supply data for adds.
    /// </summary>
    public virtual bool ActionPerform(object aKey, bool aIsColumns)
    {
      return this.ActionPerform(aKey, aIsColumns, null);
    }

    public bool ActionPerform(object aKey, bool aIsColumns, OlapDataTree aData)
    {
      return this.ActionPerform(aKey, aIsColumns, aData, null);
    }

    /// <summary>
    /// Returns whether the configuration changed. Add and QuickAdd report whether an active item
    /// was placed, and QuickAdd passes aState to skip the full selection UI. Activate and
    /// deactivate flip only items not already in the target state, returning true if any flipped. A
    /// key that is not a string throws on the cast, and unknown keys return false.
    /// </summary>
    public bool ActionPerform(object aKey, bool aIsColumns, OlapDataTree aData, object aState)
    {
      var odc = aIsColumns ? this._odcColumns : this._odcRows;
      var baseDragableControls = odc.ItemControls;
      var isChanged = false;

      switch((string)aKey)
      {
        case ACTION_ADD:
          return this._DeployData(odc, aData, aIsColumns);
        case ACTION_REMOVE_ALL :
          odc.DragableControlsClear(false);
          return (baseDragableControls.Count > 0);
        case ACTION_DEACTIVATE_ALL :
          // Each item is cast to SortingFilterDragableControl, so the container must hold only
          // that type.
          foreach(SortingFilterDragableControl baseDragableControl in baseDragableControls)
          {
            if(baseDragableControl.IsActive)
            {
              baseDragableControl.IsActive = false;
              isChanged = true;
            }
          }
          return isChanged;
        case ACTION_ACTIVATE_ALL :
          foreach(SortingFilterDragableControl baseDragableControl in baseDragableControls)
          {
            if(!baseDragableControl.IsActive)
            {
              baseDragableControl.IsActive = true;
              isChanged = true;
            }
          }
          return isChanged;
          case ACTION_QUICK_ADD:
          return this._DeployData(odc, aData, aIsColumns, aState);
        default:
          return false;
      }
    }

    /// <summary>
    /// After storing the manager, attaches the lazily built menus to both containers. Assigning
    /// null leaves any earlier attachment in place.
    /// </summary>
    [Browsable(false)]
    public override DevExpress.XtraBars.BarManager BarManager
    {
      get
      {
        return base.BarManager;
      }
      set
      {
        base.BarManager = value;
        if(value != null)
        {
          value.SetPopupContextMenu(this._odcColumns, _PmColumns);
          value.SetPopupContextMenu(this._odcRows, _PmRows);
        }
      }
    }

    public OlapDragableContainer Columns
    {
      get
      {
        return this._odcColumns;
      }
    }

    public OlapDragableContainer Rows
    {
      get
      {
        return this._odcRows;
      }
    }

    /// <summary>
    /// The setter detaches the change handler, so code that sets the value raises no event; only
    /// user edits do.
    /// </summary>
    public FilterJoinType ColumnsJoinType
    {
      get
      {
        return (FilterJoinType)this._cbColumnsJoinType.SelectedValue;
      }
      set
      {
        this._cbColumnsJoinType.EditValueChanged -= this._SortingFilterDataSourceChanged;
        this._cbColumnsJoinType.SelectedValue = value;
        this._cbColumnsJoinType.EditValueChanged += this._SortingFilterDataSourceChanged;
      }
    }

    public FilterJoinType RowsJoinType
    {
      get
      {
        return (FilterJoinType)this._cbRowsJoinType.SelectedValue;
      }
      set
      {
        this._cbRowsJoinType.EditValueChanged -= this._SortingFilterDataSourceChanged;
        this._cbRowsJoinType.SelectedValue = value;
        this._cbRowsJoinType.EditValueChanged += this._SortingFilterDataSourceChanged;
      }
    }

    public ActionCollection Actions
    {
      get
      {
        return this._ActionCollection;
      }
    }

    private static readonly object _FEventChangedConfigurationKey = new object();

    /// <summary>
    /// Subscribers are also added to both containers, so they hear container changes as well as
    /// combo edits and menu actions from this control.
    /// </summary>
    public event EventHandler EventChangedConfiguration
    {
      add
      {
        base.Events.AddHandler(_FEventChangedConfigurationKey, value);
        this._odcColumns.EventChangedConfiguration += value;
        this._odcRows.EventChangedConfiguration += value;
      }
      remove
      {
        base.Events.RemoveHandler(_FEventChangedConfigurationKey, value);
        this._odcColumns.EventChangedConfiguration -= value;
        this._odcRows.EventChangedConfiguration -= value;
      }
    }

    /// <summary>
    /// Forwarded only to the two containers; this control never raises it itself.
    /// </summary>
    public event EventHandler EventChangedNonMDXConfiguration
    {
      add
      {
        this._odcColumns.EventChangedNonMDXConfiguration += value;
        this._odcRows.EventChangedNonMDXConfiguration += value;
      }
      remove
      {
        this._odcColumns.EventChangedNonMDXConfiguration -= value;
        this._odcRows.EventChangedNonMDXConfiguration -= value;
      }
    }

    private static readonly object _FEventControlAddKey = new object();

    /// <summary>
    /// Its handler must return the new SortingFilterDragableControl; without one, every add returns
    /// false.
    /// </summary>
    public event EventHandlerDragDrop EventControlAdd
    {
      add
      {
        base.Events.AddHandler(_FEventControlAddKey, value);
      }
      remove
      {
        base.Events.RemoveHandler(_FEventControlAddKey, value);
      }
    }

    /// <summary>
    /// Disallowed keys are ignored. Each menu key maps to a key from the constants above plus a
    /// columns or rows flag, and the event fires only when ActionPerform reports a change. Always
    /// returns null.
    /// </summary>
    object IActionListener.ActionPerform(object aKey, object aState)
    {
      if(!this.Actions.IsAllowed(aKey))
        return null;

      switch((string)aKey)
      {
        case "ColumnsAdd":
          if(this.ActionPerform(ACTION_ADD, true))
            this._OnEventChangedConfiguration();
          break;
        case "ColumnsRemoveAll":
          if(this.ActionPerform(ACTION_REMOVE_ALL, true))
            this._OnEventChangedConfiguration();
          break;
        case "ColumnsDeactivateAll":
          if(this.ActionPerform(ACTION_DEACTIVATE_ALL, true))
            this._OnEventChangedConfiguration();
          break;
        case "ColumnsActivateAll":
          if(this.ActionPerform(ACTION_ACTIVATE_ALL, true))
            this._OnEventChangedConfiguration();
          break;
        case "RowsAdd":
          if(this.ActionPerform(ACTION_ADD, false))
            this._OnEventChangedConfiguration();
          break;
        case "RowsRemoveAll":
          if(this.ActionPerform(ACTION_REMOVE_ALL, false))
            this._OnEventChangedConfiguration();
          break;
        case "RowsDeactivateAll":
          if(this.ActionPerform(ACTION_DEACTIVATE_ALL, false))
            this._OnEventChangedConfiguration();
          break;
        case "RowsActivateAll":
          if(this.ActionPerform(ACTION_ACTIVATE_ALL, false))
            this._OnEventChangedConfiguration();
          break;
      }
      return null;
    }

    bool IActionListener.ReadOnly
    {
      get
      {
        // Read-only exactly when the control is disabled.
        return !this.Enabled;
      }
    }
  }
}
