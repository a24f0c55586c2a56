/*
 * Configures a DevExpress GridView from a BCConfiguration and from the item type of a business
 * collection. Callers first set the configuration, the resource assembly and the business type,
 * and then call DataSourceUpdate. DataSourceUpdate stores the action collection and the
 * lookup-prepare handler and applies the grid options. When it is given a collection, it also
 * rebuilds the columns in two passes: first it creates the columns and their editors, then it
 * applies filter, sort and width. RefreshDataSource and RefreshColumnsReadOnly later recreate
 * editors for enum and lookup columns. SetReadOnly reapplies the options through DataSourceUpdate
 * without a collection. Field-changing and popup handlers are kept in the inherited Events list
 * under two private keys.
 */
using System;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using FormsFramework.Windows.Forms.DMC.Configuration;
using DevExpress.XtraGrid.Columns;
using System.Reflection;
using FormsFramework.Windows.Forms.DMC.Configuration.Description;
using FormsFramework.Common.Actions;
using FormsFramework;
using FormsFramework.Windows.Forms;
using DevExpress.XtraGrid.Filter;
using DevExpress.Utils;
using DevExpress.Data;
using FormsFramework.Common;
using FrameworkBase.Business;
using FrameworkBase.Exceptions;
using DevExpress.XtraEditors.Repository;
using FrameworkBase.Utils;
using FormsFramework.Windows.Forms.RepositoryItems;
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace FormsFramework.Windows.Forms.DMC
{
    /// <summary>
    /// View based on the grid control
    /// Fully handles configuration of grid logic and visuals
    /// </summary>
    internal sealed class BusinessGridView:GridView,
        IMultiLanguage
    {

        /// <summary>
        /// These keys identify the handler lists in the inherited Events collection.
        /// AddFieldChanging and AddPopupHidden store handlers under them, and
        /// OnActiveEditor_ValueChanging and BusinessObjectChanged raise them.
        /// </summary>
        private readonly object objKeyFieldChanging = new object();
        private readonly object objKeyPopupHidden = new object();

        /// <summary>
        /// Stored by DataSourceUpdate and passed on to every editor that
        /// RIBusinessObject.InstanceGet builds for this view.
        /// </summary>
        private ActionCollection objActions;
        private BCConfiguration objConfiguration;

        private EventHandlerLookupPrepare objEventHandlerLookupPrepare;

        private System.Reflection.Assembly objResourceAssembly;

        /// <summary>
        /// Changed only through SetReadOnly, which reapplies the grid options when the value
        /// actually changes.
        /// </summary>
        private bool bolReadOnly;

        /// <summary>
        /// Returned by GetToolTipObjectInfo as a fallback when the base view finds no tooltip under
        /// the mouse.
        /// </summary>
        private ToolTipControlInfo objToolTip; // Tooltip information
        /// <summary>
        /// CreateCustomFilterDialog resolves a column's property on this type, so the type must be
        /// set before a custom filter dialog opens.
        /// </summary>
        private Type objBusinessType;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BusinessGridView()
            : base()
        {
        }
        /// <summary>
        /// Name and FieldName both take the configured name. This binds the column to the business
        /// property with that name and lets the other methods find it with Columns[name]. ReadOnly
        /// is combined with OR, so a read-only view forces the editor read-only but never clears a
        /// read-only flag the editor already has.
        /// </summary>
        private GridColumn CreateColumn(PropertyInfo aPropertyInfo, BCColumnDescription aConfigurationColumn, Int32 anIndex)
        {
            GridColumn objGridColumn = new GridColumn();
            objGridColumn.Caption = ResourceUtils.StringGet(aConfigurationColumn.CaptionResourceID, GetResourceAssembly());
            objGridColumn.Name = aConfigurationColumn.Name;
            objGridColumn.FieldName = aConfigurationColumn.Name;
            objGridColumn.VisibleIndex = anIndex;
            objGridColumn.ColumnEdit = RIBusinessObject.InstanceGet(aPropertyInfo, aConfigurationColumn, objActions, GetResourceAssembly(), objEventHandlerLookupPrepare);
            objGridColumn.ColumnEdit.ReadOnly |= IsReadOnly();
            return objGridColumn;
        }

        /// <summary>
        /// A filter is applied only when the configured filter text is non-empty. A width is
        /// applied only when aSetWidth is true and the configured width is positive, so zero keeps
        /// the grid's own width.
        /// </summary>
        private void FinishCreateColumn(GridColumn aGridColumn, BCColumnDescription aConfigurationColumn, bool aSetWidth)
        {
            if (aConfigurationColumn.Filter.Length > 0)
            {
                aGridColumn.FilterInfo = new ColumnFilterInfo(aConfigurationColumn.Filter, aConfigurationColumn.FilterText);
            }
            // Sorts by the underlying cell value rather than by the displayed text.
            aGridColumn.SortMode = ColumnSortMode.Value;
            aGridColumn.SortOrder = aConfigurationColumn.SortOrder;
            if (aSetWidth)
            {
                if (aConfigurationColumn.Width > 0)
                {
                    aGridColumn.Width = aConfigurationColumn.Width;
                }

            }
        }

        /// <summary>
        /// Initialize columns from the configuration
        /// </summary>
        /// <param name="aCollection">BusinessCollection - all columns use the same type</param>
        private void InitializeColumns(IBusinessCollection aCollection)
        {
            // Columns are cleared before the null check, so a null collection leaves the view with
            // no columns.
            Columns.Clear();
            if (aCollection == null)
            {
                return;
            }
            // Only Data columns advance the counter, so visible indexes stay consecutive. For
            // example, Data A, non-data B and Data C give A=0 and C=1.
            int intCount = 0;
            foreach (BCColumnDescription aBCColumn in GetConfiguration().Columns)
            {
                if (aBCColumn.Kind == ColumnKind.Data)
                {
                    PropertyInfo objPropertyInfo = aCollection.ItemType.GetProperty(aBCColumn.Name);
                    GridColumn objGridColumn = CreateColumn(objPropertyInfo, aBCColumn, intCount++);
                    Columns.Add(objGridColumn);
                }
            }

            // The second pass runs after all columns exist. Wrapping it in BeginSort/EndSort
            // applies every column's sort order as one update. ClearSorting first drops any
            // earlier sort, so only the configured orders remain.
            BeginSort();
            try
            {
                ClearSorting();
                // Set additional properties after all columns are created
                foreach (BCColumnDescription aBCColumn in GetConfiguration().Columns)
                {
                    if (aBCColumn.Kind == ColumnKind.Data)
                    {
                        PropertyInfo propertyInfo = aCollection.ItemType.GetProperty(aBCColumn.Name);
                        GridColumn objGridColumn = Columns[aBCColumn.Name];
                        // Widths are set only when ColumnAutoWidth is off, because with auto width
                        // the grid sizes the columns itself.
                        FinishCreateColumn(objGridColumn, aBCColumn, !OptionsView.ColumnAutoWidth);
                    }
                }
            }
            finally
            {
                EndSort();
            }
        }

        /// <summary>
        /// Linear search that returns the first configuration entry with the given name, or null
        /// when there is none.
        /// </summary>
        private BCColumnDescription GetBCColumn(string aColumnName)
        {
            foreach (BCColumnDescription aBCColumn in GetConfiguration().Columns)
            {
                if (aBCColumn.Name == aColumnName)
                {
                    return aBCColumn;
                }
            }
            return null;
        }

        /// <summary>
        /// Raises the PopupHidden handlers with empty event arguments.
        /// </summary>
        private void BusinessObjectChanged()
        {
            if (Events[objKeyPopupHidden] != null)
            {
                (Events[objKeyPopupHidden] as EventHandler)(this, new EventArgs());
            }
        }

        private int LocatePKID(int anID)
        {
            // Finds the row handle by the "ID" field, so the bound business objects must expose an
            // ID property.
            return ((DataController)DataController).FindRowByValue("ID", anID);
        }

        /// <summary>
        /// Get the current business object
        /// </summary>
        internal IBusinessObject GetBusinessObject()
        {
            // The cast uses as, so a row of another type yields null.
            return GetRow(FocusedRowHandle) as DataPortableBusinessObject;
        }

        internal Type GetBusinessType()
        {
            return objBusinessType;
        }

        internal void SetBusinessType(Type aBusinessType)
        {
            objBusinessType = aBusinessType;
        }

        /// <summary>
        /// Checks if the view can leave the current row before the user tries to do something
        /// e.g. focus field in another row
        /// </summary>
        /// <param name="rowHandle">row to leave</param>
        /// <param name="checkPosition">show an error message or not</param>
        /// <returns>true if the row may be left</returns>
        protected override bool CheckCanLeaveRow(int rowHandle, bool checkPosition)
        {
            // The check is skipped while data is initializing, when checkPosition is false, and
            // for the new-item and invalid rows. If the current object reports itself deleted, its
            // pending edits are cancelled, popup listeners are notified, and leaving is allowed
            // without the base validation.
            if (!IsDataInitializing)
            {
                if (checkPosition && rowHandle != DevExpress.XtraGrid.GridControl.NewItemRowHandle && rowHandle != DevExpress.XtraGrid.GridControl.InvalidRowHandle)
                {
                    IBusinessObject aBusinessObject = GetBusinessObject();
                    if (aBusinessObject != null)
                    {
                        if (aBusinessObject.DeletedCheck())
                        {
                            // cancel all uncommited changes - focus will not move from the deleted row
                            CancelUpdateCurrentRow();
                            // notify about changes in the popup editor
                            BusinessObjectChanged();
                            return true;
                        }
                    }
                }
            }
            return base.CheckCanLeaveRow(rowHandle, checkPosition);
        }

        /// <summary>
        /// Shows FilterCustomDialog for configured columns
        /// </summary>
        /// <returns>FilterCustomDialog</returns>
        protected override FilterCustomDialog CreateCustomFilterDialog(GridColumn column)
        {
            // The column must appear in the configuration by name; otherwise an ExceptionFramework
            // is thrown instead of opening a dialog.
            foreach (BCColumnDescription aBCColumn in GetConfiguration().Columns)
            {
                if (aBCColumn.Name == column.Name)
                {
                    PropertyInfo aPropertyInfo = GetBusinessType().GetProperty(column.Name);
                    return new FilterCustomDialog(aPropertyInfo, column);
                }
            }
            throw new ExceptionFramework("CreateCustomFilterDialog failed: aColumn.Name=" + column.Name + " is not found in Configuration.Columns", ExceptionKind.Framework);
        }

        protected override ToolTipControlInfo GetToolTipObjectInfo(Point aMousePoint)
        {
            // The base view's tooltip wins, and the stored tooltip is used only when the base
            // returns null.
            ToolTipControlInfo aToolTip = base.GetToolTipObjectInfo(aMousePoint);
            if (aToolTip == null)
            {
                return GetToolTip();
            }
            return aToolTip;
        }

        #region EditEvents

        /// <summary>
        /// Overridden to handle the column change
        /// </summary>
        protected override void OnActiveEditor_ValueChanging(object sender, ChangingEventArgs e)
        {
            // The base handling runs first. Subscribers then receive the same ChangingEventArgs,
            // so they can set Cancel on the edit.
            base.OnActiveEditor_ValueChanging(sender, e);
            if (Events[objKeyFieldChanging] != null)
            {
                (Events[objKeyFieldChanging] as EventHandler<ChangingEventArgs>)(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Grid refresh
        /// use from outside the BusinessGridView class
        /// </summary>
        public void RefreshDataSource(IBusinessCollection aDataSource)
        {
            // Does nothing without a configuration. An enum column with an image-combo editor gets
            // its editor rebuilt. A lookup column flagged LookupUpdateOnLanguageChange is rebuilt
            // too. When both apply, the second build replaces the first.
            if (GetConfiguration() == null)
            {
                return;
            }
            // set lookup edit items for every column
            BeginInit();
            try
            {
                foreach (GridColumn aColumn in Columns)
                {
                    PropertyInfo propertyInfo = aDataSource.ItemType.GetProperty(aColumn.FieldName);
                    if ((aColumn.ColumnEdit is RepositoryItemImageComboBox) && propertyInfo.PropertyType.IsEnum)
                    {
                        aColumn.ColumnEdit = RIBusinessObject.InstanceGet(propertyInfo, GetBCColumn(aColumn.FieldName), objActions, GetResourceAssembly(), objEventHandlerLookupPrepare);
                    }

                    BCColumnDescription aBCColumn = GetBCColumn(aColumn.FieldName);
                    if ((aBCColumn != null) && (aBCColumn.Kind == ColumnKind.Data && aBCColumn.LookupField.Length > 0) && aBCColumn.LookupUpdateOnLanguageChange)
                    {
                        aColumn.ColumnEdit = RIBusinessObject.InstanceGet(aDataSource.ItemType.GetProperty(aBCColumn.Name), aBCColumn, objActions, GetResourceAssembly(), objEventHandlerLookupPrepare);
                    }
                }
            }
            finally
            {
                EndInit();
            }
        }

        /// <summary>
        /// Focus the row of the business object with the given ID
        /// </summary>
        public void SetFocusedID(int? anID)
        {
            if (anID.HasValue)
            {
                // A null ID clears the focus by moving it to the invalid row handle.
                FocusedRowHandle = LocatePKID(anID.Value);
            }
            else
            {
                FocusedRowHandle = DevExpress.XtraGrid.GridControl.InvalidRowHandle;
            }
        }

        /// <summary>
        /// Rebuilds the editors of lookup columns, then assigns ReadOnly from the column's setting
        /// OR the view's flag. Because this is an assignment rather than an OR, it also clears
        /// read-only flags that are no longer set.
        /// </summary>
        public void RefreshColumnsReadOnly(IBusinessCollection aDataSource)
        {
            if (GetConfiguration() == null)
            {
                return;
            }
            // set lookup edit items for every column
            BeginInit();
            try
            {
                foreach (GridColumn objCol in Columns)
                {
                    BCColumnDescription objBCColumnDescription = GetBCColumn(objCol.FieldName);
                    if (objBCColumnDescription != null && objBCColumnDescription.Kind == ColumnKind.Data && objBCColumnDescription.LookupField.Length > 0)
                    {
                        objCol.ColumnEdit = RIBusinessObject.InstanceGet(aDataSource.ItemType.GetProperty(objBCColumnDescription.Name), objBCColumnDescription, objActions, GetResourceAssembly(), objEventHandlerLookupPrepare);
                    }
                    if (objCol.ColumnEdit != null)
                    {
                        objCol.ColumnEdit.ReadOnly = objBCColumnDescription.ReadOnly || IsReadOnly();
                    }
                }
            }
            finally
            {
                EndInit();
            }
        }

        /// <summary>
        /// Update whole view data
        /// columns can be added or removed
        /// </summary>
        public void DataSourceUpdate(IBusinessCollection aCollection, ActionCollection anActions, EventHandlerLookupPrepare anEventHandlerLookupPrepare)
        {
            // The actions and the handler are stored before the configuration check, so they are
            // kept even when the method returns early.
            objActions = anActions;
            objEventHandlerLookupPrepare = anEventHandlerLookupPrepare;
            if (GetConfiguration() == null)
            {
                return;
            }

            BeginInit();
            try
            {
                OptionsCustomization.AllowFilter = GetConfiguration().AllowFilter;
                OptionsCustomization.AllowSort = GetConfiguration().AllowSort;
                OptionsCustomization.AllowColumnMoving = GetConfiguration().AllowColumnMoving;

                // Editing is allowed only when the view is not read-only and the configuration
                // permits it. The same rule controls the new-item row at the top.
                OptionsBehavior.Editable = (!IsReadOnly() && GetConfiguration().AllowGridEdit);
                OptionsView.ShowIndicator = GetConfiguration().IndicatorVisible;
                OptionsView.NewItemRowPosition = ((!GetConfiguration().AllowGridNew) || (IsReadOnly())) ? NewItemRowPosition.None : NewItemRowPosition.Top;
                OptionsView.EnableAppearanceEvenRow = GetConfiguration().EvenOddRowsShow;
                OptionsView.EnableAppearanceOddRow = GetConfiguration().EvenOddRowsShow;
                OptionsView.ShowColumnHeaders = GetConfiguration().HeaderVisible;
                OptionsView.ColumnAutoWidth = GetConfiguration().ColumnsAutoWidth;
                // The filter editor is always disabled, whatever the configuration says.
                OptionsFilter.AllowFilterEditor = false;
                OptionsSelection.EnableAppearanceFocusedCell = GetConfiguration().FocusedCellVisible;

                // A null collection keeps the existing columns and only reapplies the options;
                // SetReadOnly relies on this.
                if (aCollection != null)
                {
                    InitializeColumns(aCollection);

                    if (Columns.Count > 0)
                    {
                        // After a rebuild, focus moves to the first created column.
                        FocusedColumn = Columns[0];
                    }
                }
            }
            finally
            {
                EndInit();
            }
        }

        /// <summary>
        /// Setter/getter of the configuration
        /// </summary>
        public BCConfiguration GetConfiguration()
        {
            return objConfiguration;
        }

        public void SetConfiguration(BCConfiguration aConfiguration)
        {
            objConfiguration = aConfiguration;
        }

        /// <summary>
        /// Setter/getter of the resource assembly
        /// </summary>
        public Assembly GetResourceAssembly()
        {
            return objResourceAssembly;
        }

        public void SetResourceAssembly(Assembly aResourceAssembly)
        {
            objResourceAssembly = aResourceAssembly;
        }

        public bool IsReadOnly()
        {
            return bolReadOnly;
        }

        public void SetReadOnly(bool aValue)
        {
            // The options are reapplied only on an actual change, and DataSourceUpdate is called
            // with a null collection so the columns are not rebuilt.
            if (bolReadOnly != aValue)
            {
                bolReadOnly = aValue;
                DataSourceUpdate(null, objActions, objEventHandlerLookupPrepare);
            }
        }

        public ToolTipControlInfo GetToolTip()
        {
            return objToolTip;
        }
        public void SetToolTip(ToolTipControlInfo aToolTip)
        {
            objToolTip = aToolTip;
        }

        #region IMultiLanguage Members

        /// <summary>
        /// Reloads the caption of every Data column from the resource assembly. It relies on each
        /// configured Data column existing in Columns under its name.
        /// </summary>
        void IMultiLanguage.LanguageUpdate()
        {
            if (GetConfiguration() != null)
            {
                foreach (BCColumnDescription aBCColumn in GetConfiguration().Columns)
                {
                    if (aBCColumn.Kind == ColumnKind.Data)
                    {
                        Columns[aBCColumn.Name].Caption = ResourceUtils.StringGet(aBCColumn.CaptionResourceID, GetResourceAssembly());
                    }
                }
            }
        }
        
        Assembly IMultiLanguage.ResourceAssembly
        {
            get { return GetResourceAssembly(); }
        }
        #endregion

        #region events
        public void AddFieldChanging(EventHandler<ChangingEventArgs> aChangingEventHandler)
        {
            // Events.AddHandler combines delegates, so several listeners can share one key.
            Events.AddHandler(objKeyFieldChanging, aChangingEventHandler);
        }

        public void RemoveFieldChanging(EventHandler<ChangingEventArgs> aChangingEventHandler)
        {
            Events.RemoveHandler(objKeyFieldChanging, aChangingEventHandler);
        }

        #region DataControllerRefreshed
        public void AddDataControllerRefreshed(EventHandler anEventHandler)
        {
            ((DataController)DataController).Refreshed += anEventHandler;
        }

        public void RemoveDataControllerRefreshed(EventHandler anEventHandler)
        {
            ((DataController)DataController).Refreshed -= anEventHandler;
        }
        #endregion

        #region PopupHidden
        public void AddPopupHidden(EventHandler anEventHandler)
        {
            Events.AddHandler(objKeyPopupHidden, anEventHandler);
        }

        public void RemovePopupHidden(EventHandler anEventHandler)
        {
            Events.RemoveHandler(objKeyPopupHidden, anEventHandler);
        }
        #endregion

        #endregion  // events
    }
}
