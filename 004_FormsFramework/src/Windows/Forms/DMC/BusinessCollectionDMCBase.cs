/*
 * Provides an abstract WinForms user control that edits a business-object collection through
 * configured commands. The configuration is loaded lazily from ConfigurationFile and
 * ResourceAssembly. It drives the bottom navigator or button panel, the module menu and toolbars,
 * and the popup items; every configured leaf item is registered in Actions. Action keys arrive
 * through IActionListener.ActionPerform. FixedCommand keys run built-in view, edit, new, clone,
 * delete, save, cancel and refresh logic, often through a modal DMCEditForm, while string keys go
 * to EventButtonClick handlers. Subclasses supply the current object, display data, deletion and
 * post-edit handling, and handlers are kept in the component's Events list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FormsFramework.Common.EventArguments;
using FormsFramework.Common.Module;
using FormsFramework.Windows.Forms.DMC.Configuration;
using FormsFramework.Windows.Forms.DMC.Configuration.Description;
using FormsFramework.Windows.Forms.RepositoryItems;
using FrameworkBase.Business;
using FrameworkBase.Collections;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms.DMC
{
	/// <summary>
	/// Derived controls supply the grid-specific parts through the abstract members at the end.
	/// This base class owns the commands, the bars and the edit dialog flow.
	/// </summary>
	public abstract
		class BusinessCollectionDMCBase : AdvancedUserControl, IActionListener
  {
    /// <summary>
    /// Resource key for the message shown when the object to view or edit is already deleted; it is
    /// resolved against the executing assembly rather than ResourceAssembly.
    /// </summary>
    protected const string
      BusinessObjectDMC_Message_BODoesNotExist =
        @"BusinessObjectDMC_Message_BODoesNotExist";

    /// <summary>
    /// Resource key of the delete confirmation text, resolved into _deleteQuestion by
    /// LanguageUpdate from this class's own assembly.
    /// </summary>
    private const string
      BusinessCollectionDMCBase_Delete_Question =
        @"BusinessCollectionDMCBase_Delete_Question";

    /// <summary>
    /// InitializeComponentBase must run first because _navigator has to exist before its image list
    /// is assigned. Fixed-command icons come from a 16x16 strip, and MenuItemsGet indexes them by
    /// the integer value of FixedCommand.
    /// </summary>
    protected BusinessCollectionDMCBase()
    {
      InitializeComponentBase();
      _images =
        AdvancedImageCollection
          .ImageCollectionGet(GetType(), "DMCFixedCommands.png", new Size(16, 16));
      _navigator.Buttons.ImageList = _images;
      _Actions = new ActionCollection(this);
    }

    /// <summary>
    /// A collection assigned to CustomCommandImages is disposed together with this control, so a
    /// collection shared with other controls is disposed too.
    /// </summary>
    protected override void Dispose(bool aDisposing)
    {
      try
      {
        if (aDisposing)
        {
          if (_Actions != null)
            ((IDisposable)_Actions).Dispose();
          _images.Dispose();
          if (_CustomCommandImages != null)
            _CustomCommandImages.Dispose();
        }
      }
      finally
      {
        // Runs in finally so base disposal still happens if one of the image or action disposals
        // throws.
        base.Dispose(aDisposing);
      }
    }

    #region Private

    /// <summary>
    /// Keys into the component Events list. They are static, but handler lists are per instance,
    /// and each key's object identity keeps the events apart.
    /// </summary>
    private static readonly object
      _EventAfterDelete = new object(),
      _EventAfterSave = new object(),
      _EventBeforeDelete = new object(),
      _EventBeforeSave = new object(),
      _EventButtonClick = new object(),
      _EventCellValueChanged = new object(),
      _EventCustomNew = new object(),
      _EventEditFormShow = new object(),
      _EventEditFormBOValueChanged = new object(),
      _EventNodeDoubleClick = new object(),
      _EventDragDrop = new object(),
      _EventLookupPrepare = new object(),
      _EventNewRowInitialize = new object(),
      _EventObjectAdded = new object(),
      _EventRowChanged = new object();

    /// <summary>
    /// Composite format string for row tooltips, set by LanguageUpdate only when the grid
    /// configuration has a Hint; it stays null otherwise.
    /// </summary>
    private string _hintFormat;
    private readonly ActionCollection _Actions;
    private ActionPanel _apButtons;
    /// <summary>
    /// _bars, _menuItems and _popupItems are built on first use and cached: null means not built
    /// yet, and an empty array means the configuration has no such section.
    /// </summary>
    private Bar[] _bars;
    private DevExpress.Utils.ImageCollection _CustomCommandImages;
    private string _ConfigurationFile;
    private DMCConfiguration _Configuration;
    private IBusinessCollection _DataSource;
    private bool _DeleteWarningSupressed;
    private readonly DevExpress.Utils.ImageCollection
      _images;
    /// <summary>
    /// Starts true so the first binding is treated as a type change; DataBind clears it, and
    /// DataUnbind and the DataSource setter raise it.
    /// </summary>
    private bool
      _IsDataSourceTypeChanged = true;
    /// <summary>
    /// Last row reported by OnEventRowChanged, used there to drop repeated notifications for the
    /// same object.
    /// </summary>
    private IBusinessObject
      _LastSelectedObject;
    private BarItem[] _menuItems;
    private XL.DMC.Navigator.DMCNavigatorControl _navigator;
    private BarItem[] _popupItems;
    private bool _ReadOnly;
    /// <summary>
    /// Stays empty until LanguageUpdate runs, so a delete confirmation shown before that has no
    /// text.
    /// </summary>
    private string
      _deleteQuestion = string.Empty;

    /// <summary>
    /// Builds one docked bar per description that has child items; descriptions without BarItems
    /// are skipped, so _bars positions differ from ToolBar positions. BarsLanguageUpdate depends on
    /// the same skipping to pair them up again. BarManager must already be set, which Initialize
    /// does.
    /// </summary>
    private Bar[] BarsGet(BarItemDescription[] aBars)
    {
      var lBars = new List<Bar>();
      foreach (BarItemDescription lBarItemDescription    in aBars)
      {
        if (lBarItemDescription.BarItems != null)
        {
          Bar
            lBar =
              new Bar
                {
                  Manager = BarManager
                };
          lBar.BeginUpdate();
          lBar.Text = ResourceUtils.StringGet(lBarItemDescription.CaptionResourceID, ResourceAssembly);
          BarStaticItem
            lBarStaticItem =
              new BarStaticItem
                {
                  Manager = BarManager
                };
          // Leading static item that shows the bar's caption; its text is filled in by
          // BarsLanguageUpdate, not here.
          lBar.AddItem(lBarStaticItem);
          lBar.AddItems
            (MenuItemsGet(lBarItemDescription.BarItems));
          lBar.BarName = lBarItemDescription.CaptionResourceID;
          lBar.Visible = true;
          // A column of int.MaxValue puts each new bar after any bars already docked in row 1.
          lBar.DockCol = int.MaxValue;
          lBar.DockRow = 1;
          lBar.DockStyle = BarDockStyle.Top;
          lBar.OptionsBar.AllowQuickCustomization = false;
          lBar.OptionsBar.DisableCustomization = true;
          lBar.OptionsBar.DisableClose = true;
          lBar.EndUpdate();
          lBars.Add(lBar);
        }
      }
      return lBars.ToArray();
    }

    /// <summary>
    /// Walks ToolBar with the same null-BarItems filter as BarsGet, so lIndex lands on the matching
    /// entry in _bars. It refreshes the bar title and copies it onto the leading static item.
    /// </summary>
    private void BarsLanguageUpdate()
    {
      if (ConfigurationGrid.ToolBar != null)
      {
        int lIndex = 0;
        Bar lBar;
        foreach (
          BarItemDescription lBarItemDescription
            in ConfigurationGrid.ToolBar)
        {
          if (lBarItemDescription.BarItems != null)
          {
            lBar = _bars[lIndex++];
            lBar.BeginUpdate();
            lBar.Text =
              ResourceUtils
                .StringGet(lBarItemDescription.CaptionResourceID, ResourceAssembly);
            foreach (BarItemLink lLink in lBar.ItemLinks)
              if ((lLink.Item is BarStaticItem))
                lLink.Item.Caption = lBar.Text;
            lBar.EndUpdate();
          }
        }
      }
    }

    /// <summary>
    /// Works in two phases. The switch finishes Refresh, Delete, Save, Cancel and a custom New on
    /// the spot and returns. View, Edit, Clone and New pick a BO configuration and form description
    /// and then fall through to the modal edit dialog. It returns the affected object or null.
    /// </summary>
    private IBusinessObject FixedCommandButtonClick(FixedCommand aCommandType)
    {
      BOConfiguration lBOConfiguration = null;
      FormDescription lFormDescription = null;
      switch (aCommandType)
      {
        case FixedCommand.View:
          // If the current object was deleted elsewhere, the user is told and the list is
          // refreshed through ActionPerform, which runs only if Refresh is allowed.
          if (CurrentBusinessObjectGet().DeletedCheck())
          {
            AdvancedMessageBox.Show
              (this,
                ResourceUtils.StringGet(BusinessObjectDMC_Message_BODoesNotExist,
                  Assembly.GetExecutingAssembly()),
                null, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            ((IActionListener) this).ActionPerform(FixedCommand.Refresh, null);
            return null;
          }
          // View uses the Edit configuration when no separate View configuration exists; Clone and
          // New fall back the same way.
          lBOConfiguration = Configuration.View != null
            ? Configuration.View
            : Configuration.Edit;
          lFormDescription = Configuration.Forms.View;
          break;
        case FixedCommand.Edit:
          if (CurrentBusinessObjectGet().DeletedCheck())
          {
            AdvancedMessageBox.Show
              (this,
                ResourceUtils.StringGet(BusinessObjectDMC_Message_BODoesNotExist,
                  Assembly.GetExecutingAssembly()),
                null, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            ((IActionListener) this).ActionPerform(FixedCommand.Refresh, null);
            return null;
          }
          lBOConfiguration = Configuration.Edit;
          lFormDescription = Configuration.Forms.Edit;
          break;
        case FixedCommand.Clone:
          lBOConfiguration = Configuration.Clone == null
            ? Configuration.Edit
            : Configuration.Clone;
          lFormDescription = Configuration.Forms.Clone;
          break;
        case FixedCommand.New:
          // Any EventCustomNew subscriber fully replaces built-in creation; no dialog is opened
          // and null is returned.
          if (Events[_EventCustomNew] != null)
          {
            ((EventHandler) Events[_EventCustomNew])(this, EventArgs.Empty);
            return null;
          }
          lBOConfiguration = Configuration.New != null
            ? Configuration.New
            : Configuration.Edit;
          // With neither a New nor an Edit configuration, New does nothing.
          if (lBOConfiguration == null)
            return null;
          lFormDescription = Configuration.Forms.New;
          break;
        case FixedCommand.Refresh:
          DataSource.Fetch();
          DataBind();
          return null;
        case FixedCommand.Delete:
          // Unless suppressed, asks for confirmation with No as the default button; any answer
          // other than Yes, including closing the box, aborts the delete.
          if (!_DeleteWarningSupressed && AdvancedMessageBox.Show
            (this, _deleteQuestion, null, MessageBoxButtons.YesNo,
              MessageBoxIcon.Question,
              MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            return null;

          if (Events[_EventBeforeDelete] != null)
          {
            // Pending edits on the object are cancelled before before-delete handlers see it; a
            // handler setting CancelRequire stops the delete before OnDeleteCommand runs.
            var lArgs = new EventArgsBOBefore(CurrentBusinessObjectForCommandGet(aCommandType));
            lArgs.BusinessObject.CancelEdit();
            ((EventHandlerBOBefore) Events[_EventBeforeDelete])(lArgs);
            if (lArgs.CancelRequire)
              return null;
          }
          // The subclass does the actual deletion; its result goes to after-delete handlers and
          // back to the caller.
          IBusinessObject
            lBusinessObject = OnDeleteCommand();
          if (Events[_EventAfterDelete] != null)
            ((EventHandlerBOAfter) Events[_EventAfterDelete])
              (new EventArgsBOAfter(lBusinessObject));

          return lBusinessObject;
        case FixedCommand.Save:
          // Save is collection-wide, so before-save and after-save handlers receive a null object
          // here. DataBind afterwards disables Save and Cancel again.
          if (Events[_EventBeforeSave] != null)
          {
            var lArgs = new EventArgsBOBefore(null);
            ((EventHandlerBOBefore) Events[_EventBeforeSave])(lArgs);
            if (lArgs.CancelRequire)
              return null;
          }
          DataSource.Save();
          DataBind();
          if (Events[_EventAfterSave] != null)
            ((EventHandlerBOAfter) Events[_EventAfterSave])
              (new EventArgsBOAfter(null));
          return null;
        case FixedCommand.Cancel:
          // Reverts pending collection edits, and DataBind then disables Save and Cancel.
          DataSource.EditCancel();
          DataBind();
          return null;
      }

      // For a new object, EventNewRowInitialize handlers can fill it in or veto the command before
      // the dialog opens.
      IBusinessObject lBOCurrent = CurrentBusinessObjectForCommandGet(aCommandType);

      if (lBOCurrent.IsNew)
      {
        bool lCancelRequire;
        OnEventNewRowInitialize(lBOCurrent, out lCancelRequire);
        if (lCancelRequire)
          return null;
      }

      bool lDataChanged;
      bool lObjectWasDeletedDuringEdit;
      try
      {
        // The hooks bracket the dialog; the finally block runs AfterEditFormOpen even if the form
        // throws.
        BeforeEditFormOpen();
        // The flags are: creating for New, read-only for View, and insert mode for New or Clone.
        // The handler delegates are read now, so handlers added while the dialog is open are not
        // used by it.
        using (DMCEditForm
          lDMCEditForm =
            new DMCEditForm
              (lBOCurrent,
                lBOConfiguration,
                lFormDescription,
                aCommandType == FixedCommand.New,
                aCommandType == FixedCommand.View,
                aCommandType == FixedCommand.New
                 || aCommandType == FixedCommand.Clone,
                (EventHandlerBOBefore) Events[_EventBeforeSave],
                (EventHandlerBOAfter) Events[_EventAfterSave],
                (EventHandlerBOButtonClick) Events[_EventButtonClick],
                (EventHandlerLookupPrepare) Events[_EventLookupPrepare],
                (EventHandlerEditFormShow) Events[_EventEditFormShow],
                (EventHandlerEditFormBOValueChanged) Events[_EventEditFormBOValueChanged],
                ResourceAssembly))
        {
          // Only an OK result counts as a data change.
          lDataChanged = lDMCEditForm.ShowDialog(this) == DialogResult.OK;
          lObjectWasDeletedDuringEdit = lDMCEditForm.ObjectWasDeletedDuringEdit;
        }
      }
      finally
      {
        AfterEditFormOpen();
      }

      // An object deleted from inside the dialog leads to a refresh, and OnEditFinish is skipped.
      if (lObjectWasDeletedDuringEdit)
      {
        ((IActionListener) this).ActionPerform(FixedCommand.Refresh, null);
        return null;
      }
      // True only when a new or cloned object was confirmed with OK; it tells OnEditFinish that an
      // insert happened.
      bool lAfterInsert = lDataChanged
        && !lObjectWasDeletedDuringEdit
        && (aCommandType == FixedCommand.New
            || aCommandType == FixedCommand.Clone);
      OnEditFinish(lBOCurrent, lDataChanged, lAfterInsert);
      // Edit and View return the object whatever the dialog result; New and Clone return it only
      // when confirmed. Example: New cancelled gives null, Edit cancelled gives the edited object.
      return lDataChanged
        || (aCommandType != FixedCommand.Clone && aCommandType != FixedCommand.New)
          ? lBOCurrent
          : null;
    }
    

    /// <summary>
    /// Creates the bottom-docked action panel holding the navigator; it is called from the
    /// constructor before any configuration is known, and Prepare decides later which of the two is
    /// visible.
    /// </summary>
    private void InitializeComponentBase()
    {
      _apButtons = new ActionPanel();
      _navigator = new XL.DMC.Navigator.DMCNavigatorControl();
      ((System.ComponentModel.ISupportInitialize) _apButtons).BeginInit();
      _apButtons.SuspendLayout();
      SuspendLayout();
      // 
      // _apButtons
      // 
      _apButtons.BorderStyle = AdvancedBorderStyle.NoBorder;
      _apButtons.Controls.Add(_navigator);
      _apButtons.Dock = DockStyle.Bottom;
      _apButtons.Location = new Point(121, 17);
      _apButtons.Name = "_apButtons";
      _apButtons.Size = new Size(248, 20);
      _apButtons.TabIndex = 5;
      _apButtons.Text = "_apButtons";
      // 
      // _navigator
      // 
      _navigator.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      // The navigator's own Append and Remove buttons are hidden.
      _navigator.Buttons.Append.Visible = false;
      _navigator.Buttons.Remove.Visible = false;
      _navigator.Location = new Point(0, 0);
      _navigator.Name = "_navigator";
      _navigator.ShowToolTips = true;
      _navigator.Size = new Size(224, 20);
      _navigator.TabIndex = 0;
      _navigator.Text = "advancedControlNavigator1";
      // 
      // BusinessCollectionDMCBase
      // 
      Controls.Add(_apButtons);
      ((System.ComponentModel.ISupportInitialize)(_apButtons)).EndInit();
      _apButtons.ResumeLayout(false);
      ResumeLayout(false);

    }

    /// <summary>
    /// Turns descriptions into bar items recursively. A description with children becomes a
    /// submenu, and any other becomes a button registered in Actions through an ActionItemBarItem.
    /// Every call registers fresh actions, so the menu and popup each add their own entries for the
    /// same command.
    /// </summary>
    private BarItem[] MenuItemsGet(BarItemDescription[] aMenu)
    {
      List<BarItem>
        lList = new List<BarItem>();
      foreach (BarItemDescription lDescription    in aMenu)
      {
        if (lDescription.BarItems != null)
        {
          AdvancedBarSubItem
            lItem = BarManagerHolder.AdvancedBarSubItemCreate();
          lItem.AddItems(MenuItemsGet(lDescription.BarItems));
          lItem.Name = lItem.ResourceID = lDescription.CaptionResourceID;
          lList.Add(lItem);
        }
        else
        {
          AdvancedBarButtonItem
            lItem = BarManagerHolder.AdvancedBarButtonItemCreate();
          // Fixed commands take the icon at their enum value in _images. Custom commands take
          // CustomCommandImages at ImageIndex, where -1 means no icon, so CustomCommandImages must
          // be set before such items are built.
          if (lDescription.Action.DescriptionKind == ActionKind.FixedCommand)
            lItem.Glyph = _images.Images[(int)lDescription.Action.Key];
          else if (lDescription.Action.ImageIndex != -1)
            lItem.Glyph = CustomCommandImages.Images[lDescription.Action.ImageIndex];

          Actions.Add
            (new FormsFramework.Common.Actions.Action
              (lDescription.Action, new ActionItemBarItem(lItem)));

          lItem.Name = lItem.ResourceID = lDescription.CaptionResourceID;

          lList.Add(lItem);
        }
      }
      return lList.ToArray();
    }

    /// <summary>
    /// Hides the menu items without removing them, so a later MenuItemsShow can make them visible
    /// again.
    /// </summary>
    private void MenuItemsHide()
    {
      if (_menuItems != null)
        foreach (
          BarItem lItem
            in _menuItems)
          lItem.Visibility = BarItemVisibility.Never;
    }

    /// <summary>
    /// The first call builds the items and inserts them into the given bar info. Later calls only
    /// make them visible again, so the items stay in the first bar info they were inserted into.
    /// </summary>
    private void MenuItemsShow
      (ModuleBarInfo aBarInfo)
    {
      if (_menuItems == null)
      {
        _menuItems = ConfigurationGrid.Menu == null
          ? new BarItem[0]
          : MenuItemsGet(ConfigurationGrid.Menu);
        foreach (BarItem lItem in _menuItems)
          aBarInfo.ItemInsert(lItem);
      }
      foreach (BarItem lItem in _menuItems)
        lItem.Visibility = BarItemVisibility.Always;
    }

    /// <summary>
    /// Hides the toolbars but keeps them built for reuse by ToolBarItemsShow.
    /// </summary>
    private void ToolBarItemsHide()
    {
      if (_bars != null)
        foreach (
          Bar lBars
            in _bars)
          lBars.Visible = false;
    }

    /// <summary>
    /// Builds the toolbars once and re-shows them on each call; the drag border follows the current
    /// bar info every time.
    /// </summary>
    private void ToolBarItemsShow
      (ModuleBarInfo aBarInfo)
    {
      if (_bars == null)
      {
        _bars = ConfigurationGrid.ToolBar == null
          ? new Bar[0]
          : BarsGet(ConfigurationGrid.ToolBar);
      }
      foreach (Bar lBars in _bars)
      {
        lBars.Visible = true;
        lBars.OptionsBar.DrawDragBorder = aBarInfo.AllowDrag;
      }
    }

		/// <summary>
		/// Loaded on first access from ConfigurationFile and ResourceAssembly and then cached, so
		/// both must be set before the first access; changing ConfigurationFile afterwards has no
		/// effect.
		/// </summary>
		private DMCConfiguration Configuration
		{
      get
      {
				if(_Configuration == null)
					_Configuration =
            new DMCConfiguration(ConfigurationFile, ResourceAssembly);
        return _Configuration;
      }
		}

    #endregion Private

		#region Protected

    /// <summary>
    /// Upper-cases the first character, lower-cases the rest and trims trailing dots and spaces
    /// after it; "SAVE CHANGES..." becomes "Save changes". An empty caption throws on aCaption[0].
    /// </summary>
    internal static string HintFromCaptionConstruct(string aCaption)
    {
      return
        char.ToUpper(aCaption[0])
          + aCaption.ToLower().Substring(1).TrimEnd(new char[] { '.', ' ' });
    }

    /// <summary>
    /// Called after the edit dialog closes, even when it fails.
    /// </summary>
    protected virtual void AfterEditFormOpen()
    {
    }

    /// <summary>
    /// Called just before the edit dialog is created.
    /// </summary>
    protected virtual void BeforeEditFormOpen()
    {
    }

    /// <summary>
    /// Loads the display data of row aIndex into the object; a failed load rejects the row, and
    /// otherwise before-save handlers may still veto it through CancelRequire.
    /// </summary>
    protected bool DmcValidateRow(IBusinessObject aBusinessObject, int aIndex)
    {
      if (!aBusinessObject.Load((IDictionary) DisplayDataGet(aIndex), null))
        return false;
      if (Events[_EventBeforeSave] != null)
      {
        var e = new EventArgsBOBefore(aBusinessObject);
        ((EventHandlerBOBefore) Events[_EventBeforeSave])(e);
        return !e.CancelRequire;
      }
      return true;
    }

		/// <summary>
		/// Toolbar captions are refreshed only after the bars exist; menu items carry ResourceIDs
		/// instead.
		/// </summary>
		protected virtual void DMCLanguageUpdate()
		{
			if(_bars != null)
				BarsLanguageUpdate();
		}

    /// <summary>
    /// Raises EventDoubleClick with the args built by the subclass; nothing happens without
    /// subscribers.
    /// </summary>
    protected void EventDoubleClickRaise(EventArgsBOAfter aEventArgs)
    {
      var
        lEvent = (EventHandlerBOAfter) Events[_EventNodeDoubleClick];
      if (lEvent != null)
        lEvent(aEventArgs);
    }

    /// <summary>
    /// Raises EventObjectAdded for an object the subclass added; without subscribers nothing
    /// happens.
    /// </summary>
    protected void EventObjectAddedRaise(IBusinessObject aBusinessObject)
    {
      if (Events[_EventObjectAdded] != null)
        ((EventHandlerBOAdded)Events[_EventObjectAdded])
          (new EventArgsBOAdded(aBusinessObject));
    }

    /// <summary>
    /// Refreshes language-dependent state. When the items implement IMultiLanguage, DataSource is
    /// treated as an IDictionary and each value is updated. Reading ConfigurationGrid loads the
    /// configuration if needed.
    /// </summary>
    protected override void LanguageUpdate()
    {
      base.LanguageUpdate();

      if (DataSource != null)
      {
        Type lType = typeof (IMultiLanguage);
        if (lType.IsAssignableFrom(DataSource.ItemType))
        {
          foreach (IMultiLanguage lObject in ((IDictionary) DataSource).Values)
            lObject.LanguageUpdate();
        }
      }

      DMCLanguageUpdate();

      if (ConfigurationGrid.Hint != null)
        _hintFormat = ResourceUtils.StringGet(ConfigurationGrid.Hint.Format, ResourceAssembly);

      _deleteQuestion = ResourceUtils.StringGet(BusinessCollectionDMCBase_Delete_Question, typeof(BusinessCollectionDMCBase).Assembly);
    }

    /// <summary>
    /// Any cell edit makes Save and Cancel available and marks the object dirty before subscribers
    /// hear about it.
    /// </summary>
    protected void OnEventCellValueChanged
      (IBusinessObject aBusinessObject,
        string aColumn,
        Object aValue)
    {
      Actions.Enable(FixedCommand.Save, true);
      Actions.Enable(FixedCommand.Cancel, true);

      if (aBusinessObject != null)
        aBusinessObject.DirtyMark();

      if (Events[_EventCellValueChanged] != null)
        ((EventHandlerBOValueChanged) Events[_EventCellValueChanged])
          (new EventArgsBOValueChanged
             (aBusinessObject, aColumn, aValue, null, null));
    }

    /// <summary>
    /// Forwards a drag of one business object onto another to EventDragDrop subscribers, if there
    /// are any.
    /// </summary>
    protected void OnEventDragDrop
      (IBusinessObject aBusinessObjectDrag,
        IBusinessObject aBusinessObjectTarget)
    {
      if (Events[_EventDragDrop] != null)
        ((EventHandlerDragDrop) Events[_EventDragDrop])
          (new EventArgsDragDrop
             (aBusinessObjectDrag, aBusinessObjectTarget));
    }

    /// <summary>
    /// aCancelRequire stays false when nobody subscribes, so creation goes ahead by default.
    /// </summary>
    protected void OnEventNewRowInitialize
      (IBusinessObject aBusinessObject,
        out bool aCancelRequire)
    {
      aCancelRequire = false;

      if (Events[_EventNewRowInitialize] != null)
      {
        var lArgs = new EventArgsBOBefore(aBusinessObject);
        ((EventHandlerBOBefore) Events[_EventNewRowInitialize])(lArgs);
        aCancelRequire = lArgs.CancelRequire;
      }
    }

    /// <summary>
    /// Skips newly created rows and a reselection of the same non-null row. Otherwise it sets
    /// command availability from whether a row is selected, including all string-keyed custom
    /// actions. Handlers then get Actions so they can override these defaults.
    /// </summary>
    protected void OnEventRowChanged
      (IBusinessObject aBusinessObjectSelected,
        IBusinessObject aBusinessObjectLastSelected)
    {
      if (aBusinessObjectSelected != null
        && aBusinessObjectSelected.IsNew)
        return;
      if (aBusinessObjectSelected == _LastSelectedObject
        && _LastSelectedObject != null)
        return;

      Actions.Enable(FixedCommand.Refresh);
      Actions.Enable(FixedCommand.New);
      {
        bool lActionEnable = aBusinessObjectSelected != null;
        Actions.Enable(FixedCommand.Delete, lActionEnable);
        Actions.Enable(FixedCommand.Edit, lActionEnable);
        Actions.Enable(FixedCommand.View, lActionEnable);
        Actions.Enable(FixedCommand.Clone, lActionEnable);
        foreach (FormsFramework.Common.Actions.Action lAction in Actions.Values)
          if (lAction.Key is string)
            Actions.Enable(lAction.Key, lActionEnable);
      }

      if (Events[_EventRowChanged] != null)
      {
        var
          lEventArgs =
            new EventArgsRowChanged
              (aBusinessObjectSelected, aBusinessObjectLastSelected,
                Actions);
        ((EventHandlerRowChanged) Events[_EventRowChanged])
          (lEventArgs);
      }
      // Recorded only when the notification was not skipped above.
      _LastSelectedObject = aBusinessObjectSelected;
    }

    /// <summary>
    /// Built on first request and cached; later calls return the same array.
    /// </summary>
    protected BarItem[] PopupItemsGet()
    {
      if (_popupItems == null)
        _popupItems = ConfigurationGrid.Popup == null
          ? new BarItem[0]
          : MenuItemsGet(ConfigurationGrid.Popup);
      return _popupItems;
    }

    /// <summary>
    /// Does its work only while the navigator has no configuration, so it runs once per binding;
    /// DataUnbind clears it so the next DataBind rebuilds. The navigator is shown if ActionsBuild
    /// reports something to show. Otherwise configured panel buttons are used, and with neither the
    /// panel is hidden.
    /// </summary>
    protected virtual void Prepare()
    {
      if (_navigator.Configuration == null)
      {
        _apButtons.SuspendLayout();
        try
        {
          _navigator.NavigatableControl = NavigatableControl;
          _navigator.Configuration = ConfigurationGrid;
          _navigator.GridEdit = ReadOnly;
          bool
            lIsNavigatorVisible =
              _navigator.ActionsBuild(Actions);
          _navigator.Visible = lIsNavigatorVisible;
          _apButtons.Visible = true;
          if (lIsNavigatorVisible)
            _apButtons.Height = _navigator.Height;
          else if (ConfigurationGrid.PanelButtons != null
            && ConfigurationGrid.PanelButtons.Length > 0)
          {
            _apButtons.ButtonsAdd(ConfigurationGrid.PanelButtons, Actions);
            _apButtons.Align = ConfigurationGrid.Align;
            ((IMultiLanguage) _apButtons).LanguageUpdate();
          }
          else
            _apButtons.Visible = false;
        }
        finally
        {
          _apButtons.ResumeLayout(false);
        }
        ((IMultiLanguage) this).LanguageUpdate();
      }
    }

    /// <summary>
    /// In read-only mode New, Edit, Clone and Delete are hidden rather than disabled; the navigator
    /// and panel get the same flag.
    /// </summary>
    protected virtual void ReadOnlyChanged(bool aReadOnly)
    {
      bool lValue = !aReadOnly;
      _navigator.GridEdit = aReadOnly;
      _apButtons.ReadOnly = aReadOnly;
      Actions.Visible(FixedCommand.New, lValue);
      Actions.Visible(FixedCommand.Edit, lValue);
      Actions.Visible(FixedCommand.Clone, lValue);
      Actions.Visible(FixedCommand.Delete, lValue);
    }

    /// <summary>
    /// Reads each hint parameter by property name through reflection and formats it with
    /// BOFormatProvider in the current UI culture. The values fill the numbered placeholders of
    /// _hintFormat in order. Hint and each named property must exist, or this throws.
    /// </summary>
    protected string ToolTipGet(IBusinessObject aBusinessObject)
    {
      if (aBusinessObject == null)
        return null;
      ArrayList
        lHintArgs = new ArrayList();
      Type
        lType = aBusinessObject.GetType();
      foreach (
        HintParameterDescription lParameterDescription
          in ConfigurationGrid.Hint.Parameters)
        lHintArgs.Add
          (((ICustomFormatter)BOFormatProvider.Instance)
            .Format
            (lParameterDescription.Format,
             lType
              .GetProperty(lParameterDescription.Name)
              .GetValue(aBusinessObject, null),
             Thread.CurrentThread.CurrentUICulture));
      return string.Format(_hintFormat, lHintArgs.ToArray());
    }

		#endregion Protected

		#region Protected props

		/// <summary>
		/// Combined lookup-prepare delegate as currently subscribed, or null when there are no
		/// subscribers.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		protected EventHandlerLookupPrepare EventLookupPrepareDelegate
		{
			get
			{
				return
				  ((EventHandlerLookupPrepare) Events[_EventLookupPrepare]);
			}
		}

    /// <summary>
    /// True from construction, DataUnbind or a DataSource type change until the next DataBind;
    /// derived controls can use it to decide whether to rebuild their own layout.
    /// </summary>
    protected bool IsDataSourceTypeChanged
    {
      get { return _IsDataSourceTypeChanged; }
    }

		#endregion Protected props

		#region Public

		/// <summary>
		/// Save and Cancel are disabled because freshly bound data has no pending edits.
		/// </summary>
		public void DataBind()
		{
			Prepare();
			PerformLayout();
      Actions.Enable(FixedCommand.Save, false);
      Actions.Enable(FixedCommand.Cancel, false);
			_IsDataSourceTypeChanged = false;
		}

		/// <summary>
		/// Clears the navigator configuration so the next Prepare rebuilds commands, and flags the
		/// binding as changed.
		/// </summary>
		public virtual void DataUnbind()
		{
		  _navigator.Configuration = null;
		  _apButtons.Clear();
			_apButtons.Visible = false;
			_IsDataSourceTypeChanged = true;
		}

		/// <summary>
		/// Hides menus and toolbars but keeps them for a later Initialize.
		/// </summary>
		public void Deinitialize()
		{
			MenuItemsHide();
			ToolBarItemsHide();
		}

    /// <summary>
    /// BarManager is set first because building toolbars and menu items needs it. ReadOnly is
    /// applied last and runs ReadOnlyChanged only if the value differs.
    /// </summary>
    public void Initialize(ModuleShowInfo aShowInfo)
		{
			BarManager = aShowInfo.BarInfo.BarManager;
			MenuItemsShow(aShowInfo.BarInfo);
			ToolBarItemsShow(aShowInfo.BarInfo);
      ReadOnly = aShowInfo.ReadOnly;
		}

		#endregion Public

		#region Public Peroperties

		[System.ComponentModel.DefaultValue(null)]
		[System.ComponentModel.Browsable(false)]
		public ActionCollection Actions
    {
			get { return _Actions; }
		}

		[System.ComponentModel.DefaultValue(null)]
		public string ConfigurationFile
		{
			get { return _ConfigurationFile; }
			set { _ConfigurationFile = value; }
		}

		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DefaultValue(null)]
		public BCConfiguration ConfigurationGrid
		{
			get
			{
				return this.Configuration == null
					? null
					: this.Configuration.Grid;
			}
		}

		public IBusinessObject CurrentBusinessObject
		{
			get { return CurrentBusinessObjectGet(); }
		}

		/// <summary>
		/// _images holds the fixed icons followed by copies of the custom ones, and it is also the
		/// navigator's image list. On replacement it is trimmed back to one image per ButtonType
		/// value before the new images are appended. With, say, 10 ButtonType values, 3 custom
		/// images give 13 entries, and replacing them with 2 gives 12.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		public DevExpress.Utils.ImageCollection CustomCommandImages
    {
      get { return _CustomCommandImages; }
      set
			{
        if (_CustomCommandImages != value)
        {
          if (_CustomCommandImages != null)
          {
            int lCount = Enum.GetValues(typeof(ButtonType)).Length;
            while (_images.Images.Count > lCount)
              _images.Images.RemoveAt(_images.Images.Count - 1);
          }
          _CustomCommandImages = value;
          if (value != null)
            foreach (Image lImage in value.Images)
              _images.Images.Add(lImage);
        }
			}
    }

    public bool DeleteWarningSupressed
    {
      get { return _DeleteWarningSupressed; }
      set { _DeleteWarningSupressed = value; }
    }

		/// <summary>
		/// Raises the type-changed flag when the collection type differs, including a change to or
		/// from null. Another instance of the same type keeps the flag as it is, and the setter
		/// never clears it.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DefaultValue(null)]
		public IBusinessCollection DataSource
		{
			get
			{
				return _DataSource;
			}
			set
			{
				if (_DataSource != value
						&& (_DataSource == null
							|| value == null
							|| _DataSource.GetType() != value.GetType()))
				{
					_IsDataSourceTypeChanged = true;
				}
				_DataSource = value;
			}
		}

		/// <summary>
		/// ReadOnlyChanged runs only on an actual change, so setting the same value twice has no
		/// effect.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool ReadOnly
		{
      get { return _ReadOnly; }
			set
			{
        if (_ReadOnly != value)
        {
          _ReadOnly = value;
          ReadOnlyChanged(_ReadOnly);
        }
      }
		}

    /// <summary>
    /// Passes the assembly to the panel, the navigator and the base control; it should be set
    /// before Configuration is first read, since loading uses it.
    /// </summary>
    public new virtual System.Reflection.Assembly ResourceAssembly
    {
      get { return base.ResourceAssembly; }
      set
      {
        System.Reflection.Assembly lValue =
          _apButtons.ResourceAssembly = value;
        _navigator.ResourceAssemblyField = lValue;
        base.ResourceAssembly = lValue;
      }
    }

		#endregion Public Peroperties

		#region Public events

		/// <summary>
		/// Every event below stores its handlers in the Events list under the matching static key.
		/// </summary>
		public event EventHandlerBOAfter EventAfterDelete
		{
			add
			{
				Events.AddHandler(_EventAfterDelete, value);
			}
			remove
			{
				Events.RemoveHandler(_EventAfterDelete, value);
			}
		}

		public event EventHandlerBOAfter EventAfterSave
		{
			add
			{
				Events.AddHandler(_EventAfterSave, value);
			}
			remove
			{
				Events.RemoveHandler(_EventAfterSave, value);
			}
		}

		public event EventHandlerBOBefore EventBeforeDelete
		{
			add
			{
				Events.AddHandler(_EventBeforeDelete, value);
			}
			remove
			{
				Events.RemoveHandler(_EventBeforeDelete, value);
			}
		}

		public event EventHandlerBOBefore EventBeforeSave
		{
			add
			{
				Events.AddHandler(_EventBeforeSave, value);
			}
			remove
			{
				Events.RemoveHandler(_EventBeforeSave, value);
			}
		}

		public event EventHandlerBOButtonClick EventButtonClick
		{
			add
			{
				Events.AddHandler(_EventButtonClick, value);
			}
			remove
			{
				Events.RemoveHandler(_EventButtonClick, value);
			}
		}

		public event EventHandlerBOValueChanged EventCellValueChanged
		{
			add
			{
				Events.AddHandler(_EventCellValueChanged, value);
			}
			remove
			{
				Events.RemoveHandler(_EventCellValueChanged, value);
			}
		}

		public event EventHandler EventCustomNew
		{
			add
			{
				Events.AddHandler(_EventCustomNew, value);
			}
			remove
			{
				Events.RemoveHandler(_EventCustomNew, value);
			}
		}

		public event EventHandlerBOAfter EventDoubleClick
		{
			add
			{
				Events.AddHandler(_EventNodeDoubleClick, value);
			}
			remove
			{
				Events.RemoveHandler(_EventNodeDoubleClick, value);
			}
		}

		public event EventHandlerDragDrop EventDragDrop
		{
			add
			{
				Events.AddHandler(_EventDragDrop, value);
			}
			remove
			{
				Events.RemoveHandler(_EventDragDrop, value);
			}
		}

		public event EventHandlerEditFormShow EventEditFormShow
		{
			add
			{
				Events.AddHandler(_EventEditFormShow, value);
			}
			remove
			{
				Events.RemoveHandler(_EventEditFormShow, value);
			}
		}

		public event EventHandlerEditFormBOValueChanged EventEditFormBOValueChanged
		{
			add
			{
				Events.AddHandler(_EventEditFormBOValueChanged, value);
			}
			remove
			{
				Events.RemoveHandler(_EventEditFormBOValueChanged, value);
			}
		}

		public event EventHandlerLookupPrepare EventLookupPrepare
		{
			add
			{
				Events.AddHandler(_EventLookupPrepare, value);
			}
			remove
			{
				Events.RemoveHandler(_EventLookupPrepare, value);
			}
		}

		public event EventHandlerBOBefore EventNewRowInitialize
		{
			add
			{
				Events.AddHandler(_EventNewRowInitialize, value);
			}
			remove
			{
				Events.RemoveHandler(_EventNewRowInitialize, value);
			}
		}

		public event EventHandlerBOAdded EventObjectAdded
		{
			add
			{
				Events.AddHandler(_EventObjectAdded, value);
			}
			remove
			{
				Events.RemoveHandler(_EventObjectAdded, value);
			}
		}

		public event EventHandlerRowChanged EventRowChanged
		{
			add
			{
				Events.AddHandler(_EventRowChanged, value);
			}
			remove
			{
				Events.RemoveHandler(_EventRowChanged, value);
			}
		}

		#endregion Public events

		#region IActionListener Members

		/// <summary>
		/// Keys that Actions does not allow are ignored. FixedCommand keys return the affected
		/// object or null. String keys return whether an EventButtonClick handler reported a data
		/// change, which makes the subclass apply the changed data and enables Save; without a
		/// handler the result is false, and any other key type gives null.
		/// </summary>
		object IActionListener.ActionPerform(object aKey, object aState)
		{
			if (!Actions.IsAllowed(aKey))
				return null;

			switch (aKey)
			{
				case FixedCommand aFixedCommand:
					return FixedCommandButtonClick(aFixedCommand);

				case string aCustomCommand:
				{
					bool
						lDataSetChanged = false;
					EventArgsBOButtonClick
						lArgs = null;
					if (Events[_EventButtonClick] != null)
					{
						lArgs =
							new EventArgsBOButtonClick
								(CurrentBusinessObjectForCommandGet(FixedCommand.Unknown),
									aCustomCommand, DisplayDataGet());
						lDataSetChanged =
							((EventHandlerBOButtonClick) Events[_EventButtonClick])(lArgs);
					}

					if (lDataSetChanged)
					{
						ChangedDataSet(lArgs.ChangedData);
						Actions.Enable(FixedCommand.Save);
					}

					return lDataSetChanged;
				}
				default:
					return null;
			}
		}

		#endregion IActionListener Members

		#region Abstract

		/// <summary>
		/// Applies the data returned by a custom command handler to the displayed rows.
		/// </summary>
		protected abstract
			void
			ChangedDataSet
			(NameValueCollectionEx aChangedData);

		/// <summary>
		/// Chooses the object a command works on; FixedCommand.Unknown is passed for custom
		/// commands.
		/// </summary>
		protected abstract
			IBusinessObject
			CurrentBusinessObjectForCommandGet
			(FixedCommand aCommandType);

		protected abstract
			DevExpress.XtraEditors.INavigatableControl NavigatableControl { get; }

		/// <summary>
		/// Currently focused object, checked for deletion before View and Edit.
		/// </summary>
		protected abstract
			IBusinessObject
			CurrentBusinessObjectGet();

		/// <summary>
		/// Display data of the current row; the overload below takes a row index, as used by
		/// DmcValidateRow.
		/// </summary>
		protected abstract
			NameValueCollectionEx
			DisplayDataGet();

		protected abstract
			NameValueCollectionEx
			DisplayDataGet(int aIndex);

		/// <summary>
		/// Deletes the current object and returns it for the after-delete event.
		/// </summary>
		protected abstract
			IBusinessObject
			OnDeleteCommand();

		/// <summary>
		/// Called after the edit dialog closes without the object being deleted; aCreated is true
		/// only for a confirmed New or Clone.
		/// </summary>
		protected abstract
			void
			OnEditFinish
			(IBusinessObject aBusinessObject,
			 bool aChanged,
			 bool aCreated);

		#endregion Abstract
	}
}
