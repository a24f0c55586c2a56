// Stand-in for DevExpress.XtraGrid.Views.Grid.GridView (DevExpress WinForms), shown in the grid control's System.Windows.Forms.DataGridView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Filter;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>
    /// Shows the rows of the grid control's data source in its DataGridView, one DataGridView
    /// column per visible column. A row handle is the row's index in the data source.
    /// </summary>
    public class GridView : BaseView
    {
        private DataGridView mGrid;
        private int mPrevFocusedRowHandle = GridControl.InvalidRowHandle;
        private int mSortLock;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
            OptionsView = new GridOptionsView();
            OptionsCustomization = new GridOptionsCustomization();
            OptionsBehavior = new GridOptionsBehavior();
            OptionsFilter = new GridOptionsFilter();
            OptionsSelection = new GridOptionsSelection();
            OptionsDetail = new GridOptionsDetail();
            OptionsMenu = new GridOptionsMenu();
            OptionsNavigation = new GridOptionsNavigation();
            DataController = new DataController();
        }

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event ValidateRowEventHandler ValidateRow;
        public event InvalidRowExceptionEventHandler InvalidRowException;
        public event CellValueChangedEventHandler CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event InitNewRowEventHandler InitNewRow;

        public GridColumnCollection Columns { get; private set; }
        public GridOptionsView OptionsView { get; private set; }
        public GridOptionsCustomization OptionsCustomization { get; private set; }
        public GridOptionsBehavior OptionsBehavior { get; private set; }
        public GridOptionsFilter OptionsFilter { get; private set; }
        public GridOptionsSelection OptionsSelection { get; private set; }
        public GridOptionsDetail OptionsDetail { get; private set; }
        public GridOptionsMenu OptionsMenu { get; private set; }
        public GridOptionsNavigation OptionsNavigation { get; private set; }

        /// <summary>The rows of the data source, with their handles.</summary>
        public DataController DataController { get; private set; }

        /// <summary>True while the data source is being shown.</summary>
        public bool IsDataInitializing { get; private set; }

        public GridColumn FocusedColumn
        {
            get
            {
                DataGridViewCell cell = (mGrid == null) ? null : mGrid.CurrentCell;
                return (cell == null) ? null : mGrid.Columns[cell.ColumnIndex].Tag as GridColumn;
            }
            set
            {
                DataGridViewCell cell = (mGrid == null) ? null : mGrid.CurrentCell;
                DataGridViewColumn column = GridColumnGet(value);
                if (cell != null && column != null) mGrid.CurrentCell = mGrid.Rows[cell.RowIndex].Cells[column.Index];
            }
        }

        public int FocusedRowHandle
        {
            get
            {
                DataGridViewCell cell = (mGrid == null) ? null : mGrid.CurrentCell;
                if (cell == null) return GridControl.InvalidRowHandle;
                return mGrid.Rows[cell.RowIndex].IsNewRow ? GridControl.NewItemRowHandle : cell.RowIndex;
            }
            set
            {
                if (mGrid == null) return;
                int row = (value == GridControl.NewItemRowHandle && mGrid.AllowUserToAddRows) ? mGrid.Rows.Count - 1 : value;
                int column = (mGrid.CurrentCell != null) ? mGrid.CurrentCell.ColumnIndex : 0;
                mGrid.CurrentCell = (row >= 0 && row < mGrid.Rows.Count && column < mGrid.Columns.Count) ? mGrid.Rows[row].Cells[column] : null;
                FocusCheck();
            }
        }

        private IList List
        {
            get { return (GridControl == null) ? null : ListBindingHelper.GetList(GridControl.DataSource) as IList; }
        }

        public object GetRow(int aRowHandle)
        {
            IList list = List;
            return (list != null && aRowHandle >= 0 && aRowHandle < list.Count) ? list[aRowHandle] : null;
        }

        public int RowCount
        {
            get { IList list = List; return (list == null) ? 0 : list.Count; }
        }

        public int SelectedRowsCount
        {
            get { return (mGrid == null) ? 0 : mGrid.SelectedRows.Count; }
        }

        public bool IsEditing
        {
            get { return mGrid != null && mGrid.IsCurrentCellInEditMode; }
        }

        public object GetRowCellValue(int aRowHandle, GridColumn aColumn)
        {
            return GetRowCellValue(aRowHandle, (aColumn == null) ? null : aColumn.FieldName);
        }

        public object GetRowCellValue(int aRowHandle, string aFieldName)
        {
            object row = GetRow(aRowHandle);
            PropertyDescriptor property = (row == null || aFieldName == null) ? null : TypeDescriptor.GetProperties(row)[aFieldName];
            return (property == null) ? null : property.GetValue(row);
        }

        public void SetRowCellValue(int aRowHandle, GridColumn aColumn, object aValue)
        {
            object row = GetRow(aRowHandle);
            PropertyDescriptor property = (row == null || aColumn == null || aColumn.FieldName == null) ? null : TypeDescriptor.GetProperties(row)[aColumn.FieldName];
            if (property == null) return;
            property.SetValue(row, aValue);
            RefreshRow(aRowHandle);
            CellValueChangedEventHandler handler = CellValueChanged;
            if (handler != null) handler(this, new CellValueChangedEventArgs(aRowHandle, aColumn, aValue));
        }

        public void BestFitColumns()
        {
            if (mGrid != null) mGrid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }

        /// <summary>Removes the errors shown on the focused row and its cells.</summary>
        public void ClearColumnErrors()
        {
            int row = (mGrid == null || mGrid.CurrentCell == null) ? -1 : mGrid.CurrentCell.RowIndex;
            if (row < 0) return;
            mGrid.Rows[row].ErrorText = string.Empty;
            foreach (DataGridViewCell cell in mGrid.Rows[row].Cells)
                cell.ErrorText = string.Empty;
        }

        public void RefreshData()
        {
            CurrencyManager manager = CurrencyManagerGet();
            if (manager != null) manager.Refresh();
            if (mGrid != null) mGrid.Invalidate();
            DataController.RaiseRefreshed();
        }

        public void RefreshRow(int aRowHandle)
        {
            if (mGrid != null && aRowHandle >= 0 && aRowHandle < mGrid.Rows.Count) mGrid.InvalidateRow(aRowHandle);
        }

        public void AddNewRow()
        {
            IBindingList list = List as IBindingList;
            if (list == null || !list.AllowNew) return;
            list.AddNew();
            int handle = list.Count - 1;
            // The new row's list index serves as its handle both for focus and for InitNewRow. In
            // DevExpress, the new item row instead carries GridControl.NewItemRowHandle until it
            // is posted. The call also does nothing unless the data source is an IBindingList with
            // AllowNew.
            FocusedRowHandle = handle;
            InitNewRowEventHandler handler = InitNewRow;
            if (handler != null) handler(this, new InitNewRowEventArgs(handle));
        }

        public void DeleteRow(int aRowHandle)
        {
            IList list = List;
            if (list != null && aRowHandle >= 0 && aRowHandle < list.Count) list.RemoveAt(aRowHandle);
        }

        public void CancelUpdateCurrentRow()
        {
            if (mGrid != null) mGrid.CancelEdit();
            CurrencyManager manager = CurrencyManagerGet();
            if (manager != null) manager.CancelCurrentEdit();
        }

        /// <summary>Shows an error on a cell of the focused row, or on the row when aColumn is null.</summary>
        public void SetColumnError(GridColumn aColumn, string aErrorText)
        {
            int row = (mGrid == null || mGrid.CurrentCell == null) ? -1 : mGrid.CurrentCell.RowIndex;
            if (row < 0) return;
            DataGridViewColumn column = GridColumnGet(aColumn);
            if (column == null) mGrid.Rows[row].ErrorText = aErrorText;
            else mGrid.Rows[row].Cells[column.Index].ErrorText = aErrorText;
        }

        public GridHitInfo CalcHitInfo(Point aPoint)
        {
            if (mGrid == null) return new GridHitInfo(GridControl.InvalidRowHandle, false, null);
            DataGridView.HitTestInfo info = mGrid.HitTest(aPoint.X, aPoint.Y);
            GridColumn column = (info.ColumnIndex >= 0) ? mGrid.Columns[info.ColumnIndex].Tag as GridColumn : null;
            bool inRow = info.Type == DataGridViewHitTestType.Cell || info.Type == DataGridViewHitTestType.RowHeader;
            int handle = (info.RowIndex < 0) ? GridControl.InvalidRowHandle : mGrid.Rows[info.RowIndex].IsNewRow ? GridControl.NewItemRowHandle : info.RowIndex;
            return new GridHitInfo(handle, inRow, column);
        }

        public void BeginSort()
        {
            mSortLock++;
        }

        public void EndSort()
        {
            if (mSortLock > 0) mSortLock--;
            SortApply();
        }

        public void ClearSorting()
        {
            BeginSort();
            foreach (GridColumn column in Columns)
                column.SortOrder = ColumnSortOrder.None;
            EndSort();
        }

        /// <summary>Validates the row being left: ValidateRow, then InvalidRowException when it is refused.</summary>
        protected virtual bool CheckCanLeaveRow(int rowHandle, bool checkPosition)
        {
            if (rowHandle < 0) return true;
            object row = GetRow(rowHandle);
            ValidateRowEventArgs args = new ValidateRowEventArgs(rowHandle, row);
            ValidateRowEventHandler handler = ValidateRow;
            if (handler != null) handler(this, args);
            if (args.Valid) return true;
            InvalidRowExceptionEventArgs invalidArgs = new InvalidRowExceptionEventArgs(rowHandle, row, new Exception(args.ErrorText), args.ErrorText);
            InvalidRowExceptionEventHandler invalidHandler = InvalidRowException;
            if (invalidHandler != null) invalidHandler(this, invalidArgs);
            switch (invalidArgs.ExceptionMode)
            {
                case ExceptionMode.Ignore:
                    CancelUpdateCurrentRow();
                    return true;
                case ExceptionMode.ThrowException:
                    throw invalidArgs.Exception;
                case ExceptionMode.NoAction:
                    return false;
                default:
                    // The default mode in this stub shows the error with an OK button only and
                    // keeps focus on the row. DevExpress's default dialog instead asks Yes/No
                    // whether to correct the value and discards the row's changes on No.
                    MessageBox.Show(mGrid, invalidArgs.ErrorText, Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
            }
        }

        /// <summary>The dialog that sets a column's filter.</summary>
        protected virtual FilterCustomDialog CreateCustomFilterDialog(GridColumn column)
        {
            return new FilterCustomDialog(null, column);
        }

        /// <summary>The tooltip of the point: the error text of the cell there, if any.</summary>
        protected virtual ToolTipControlInfo GetToolTipObjectInfo(Point aPoint)
        {
            if (mGrid == null) return null;
            DataGridView.HitTestInfo info = mGrid.HitTest(aPoint.X, aPoint.Y);
            if (info.RowIndex < 0 || info.ColumnIndex < 0) return null;
            DataGridViewCell cell = mGrid.Rows[info.RowIndex].Cells[info.ColumnIndex];
            return string.IsNullOrEmpty(cell.ErrorText) ? null : new ToolTipControlInfo(cell, cell.ErrorText);
        }

        /// <summary>Called while the active cell editor's value changes; raises CellValueChanging. Cancel undoes the edit.</summary>
        protected virtual void OnActiveEditor_ValueChanging(object sender, ChangingEventArgs e)
        {
            CellValueChangedEventHandler handler = CellValueChanging;
            if (handler != null) handler(this, new CellValueChangedEventArgs(FocusedRowHandle, FocusedColumn, e.NewValue));
        }

        #region Internal

        internal override void ViewUpdate()
        {
            if (IsLockUpdate || GridControl == null) return;
            IsDataInitializing = true;
            try
            {
                GridAttach(GridControl.Grid);
                ColumnsBuild();
                if (!Equals(mGrid.DataSource, GridControl.DataSource)) mGrid.DataSource = GridControl.DataSource;
                DataController.DataSource = List;
                SortApply();
            }
            finally
            {
                IsDataInitializing = false;
            }
            DataController.RaiseRefreshed();
            FocusCheck();
        }

        /// <summary>Makes the DataGridView's columns from the visible columns and applies the options.</summary>
        internal void ColumnsBuild()
        {
            if (mGrid == null || IsLockUpdate) return;
            PropertyDescriptorCollection properties = (GridControl.DataSource == null) ? null : ListBindingHelper.GetListItemProperties(GridControl.DataSource);
            List<GridColumn> columns = new List<GridColumn>();
            foreach (GridColumn column in Columns)
                if (column.VisibleIndex >= 0) columns.Add(column);
            columns.Sort((a, b) => (ColumnGroupGet(a) != ColumnGroupGet(b)) ? ColumnGroupGet(a).CompareTo(ColumnGroupGet(b)) : (a.VisibleIndex != b.VisibleIndex) ? a.VisibleIndex.CompareTo(b.VisibleIndex) : Columns.IndexOf(a).CompareTo(Columns.IndexOf(b)));
            mGrid.Columns.Clear();
            foreach (GridColumn column in columns)
            {
                PropertyDescriptor property = (properties == null || column.FieldName == null) ? null : properties[column.FieldName];
                DataGridViewColumn gridColumn = (property != null && property.PropertyType == typeof(bool)) ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                gridColumn.Name = column.Name ?? column.FieldName;
                gridColumn.HeaderText = column.Caption ?? column.FieldName;
                gridColumn.DataPropertyName = column.FieldName;
                gridColumn.Width = column.Width;
                gridColumn.ReadOnly = column.ReadOnly || !column.OptionsColumn.AllowEdit || (property != null && property.IsReadOnly);
                gridColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
                gridColumn.Tag = column;
                mGrid.Columns.Add(gridColumn);
            }
            mGrid.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            mGrid.AutoSizeRowsMode = OptionsView.RowAutoHeight ? DataGridViewAutoSizeRowsMode.AllCells : DataGridViewAutoSizeRowsMode.None;
            mGrid.RowHeadersVisible = OptionsView.ShowIndicator;
            mGrid.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
            mGrid.ReadOnly = !OptionsBehavior.Editable;
            IBindingList list = List as IBindingList;
            // DataGridView puts its new-record row only at the bottom, so NewItemRowPosition.Top
            // still gives a bottom row here, unlike DevExpress, which shows it on top. Adding rows
            // also requires an IBindingList that allows new items.
            mGrid.AllowUserToAddRows = OptionsBehavior.Editable && OptionsView.NewItemRowPosition != NewItemRowPosition.None && list != null && list.AllowNew;
            mGrid.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
            // Odd rows get a fixed system colour rather than the view's odd-row appearance as in
            // DevExpress. EnableAppearanceEvenRow, ShowGroupPanel, ShowDetailButtons and the
            // detail, menu, selection and navigation options are never applied to the DataGridView
            // in this stub.
            if (OptionsView.EnableAppearanceOddRow) mGrid.AlternatingRowsDefaultCellStyle.BackColor = SystemColors.ControlLight;
        }

        /// <summary>Sorts the data source by the first column with a sort order, when it can sort.</summary>
        internal void SortApply()
        {
            if (mSortLock > 0 || mGrid == null) return;
            // Only the first column in Columns order that has a sort order is applied, through
            // IBindingList.ApplySort. DevExpress sorts by several columns in SortIndex order and
            // sorts any data source itself. Here, a list without sorting support keeps its order
            // while the header glyphs still show the sort.
            GridColumn sortColumn = null;
            foreach (GridColumn column in Columns)
                if (column.SortOrder != ColumnSortOrder.None)
                {
                    sortColumn = column;
                    break;
                }
            IBindingList list = List as IBindingList;
            if (list != null && list.SupportsSorting)
            {
                PropertyDescriptor property = (sortColumn == null) ? null : ListBindingHelper.GetListItemProperties(list)[sortColumn.FieldName];
                if (property != null) list.ApplySort(property, (sortColumn.SortOrder == ColumnSortOrder.Descending) ? ListSortDirection.Descending : ListSortDirection.Ascending);
                else if (list.IsSorted) list.RemoveSort();
            }
            foreach (DataGridViewColumn gridColumn in mGrid.Columns)
            {
                GridColumn column = gridColumn.Tag as GridColumn;
                gridColumn.HeaderCell.SortGlyphDirection = (column == null || column.SortOrder == ColumnSortOrder.None) ? SortOrder.None : (column.SortOrder == ColumnSortOrder.Ascending) ? SortOrder.Ascending : SortOrder.Descending;
            }
        }

        /// <summary>The group a column is shown in before the columns of later groups.</summary>
        internal virtual int ColumnGroupGet(GridColumn aColumn)
        {
            return 0;
        }

        private DataGridViewColumn GridColumnGet(GridColumn aColumn)
        {
            if (mGrid == null || aColumn == null) return null;
            foreach (DataGridViewColumn column in mGrid.Columns)
                if (column.Tag == aColumn) return column;
            return null;
        }

        private CurrencyManager CurrencyManagerGet()
        {
            return (mGrid == null || mGrid.DataSource == null || mGrid.BindingContext == null) ? null : mGrid.BindingContext[mGrid.DataSource] as CurrencyManager;
        }

        private void FocusCheck()
        {
            int handle = FocusedRowHandle;
            if (handle == mPrevFocusedRowHandle) return;
            FocusedRowChangedEventArgs args = new FocusedRowChangedEventArgs(mPrevFocusedRowHandle, handle);
            mPrevFocusedRowHandle = handle;
            FocusedRowChangedEventHandler handler = FocusedRowChanged;
            if (handler != null) handler(this, args);
        }

        private void GridAttach(DataGridView aGrid)
        {
            if (mGrid == aGrid) return;
            mGrid = aGrid;
            aGrid.CurrentCellChanged += (s, e) => { if (GridControl != null && GridControl.MainView == this) FocusCheck(); };
            aGrid.RowValidating += (s, e) =>
            {
                // The new-record row is never validated in this stub, whereas DevExpress also
                // raises ValidateRow for a modified new item row.
                if (!IsDataInitializing && !aGrid.Rows[e.RowIndex].IsNewRow && !CheckCanLeaveRow(e.RowIndex, true)) e.Cancel = true;
            };
            aGrid.CellValueChanged += (s, e) =>
            {
                CellValueChangedEventHandler handler = CellValueChanged;
                if (handler != null && e.RowIndex >= 0 && e.ColumnIndex >= 0)
                    handler(this, new CellValueChangedEventArgs(e.RowIndex, aGrid.Columns[e.ColumnIndex].Tag as GridColumn, aGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value));
            };
            aGrid.CurrentCellDirtyStateChanged += (s, e) =>
            {
                if (!aGrid.IsCurrentCellDirty) return;
                ChangingEventArgs args = new ChangingEventArgs(aGrid.CurrentCell.Value, aGrid.CurrentCell.EditedFormattedValue);
                OnActiveEditor_ValueChanging(aGrid.EditingControl, args);
                if (args.Cancel) aGrid.CancelEdit();
            };
            aGrid.UserAddedRow += (s, e) =>
            {
                InitNewRowEventHandler handler = InitNewRow;
                // The handle passed here is the added row's list index rather than DevExpress's
                // new item row handle.
                if (handler != null) handler(this, new InitNewRowEventArgs(e.Row.Index - 1));
            };
            aGrid.CellFormatting += (s, e) =>
            {
                GridColumn column = (e.ColumnIndex >= 0) ? aGrid.Columns[e.ColumnIndex].Tag as GridColumn : null;
                // A column the binding finds no property for (rows of a list that is also a dictionary bind as its entries) shows the row's own property.
                if (column != null && e.RowIndex >= 0 && !aGrid.Columns[e.ColumnIndex].IsDataBound) e.Value = GetRowCellValue(e.RowIndex, column);
                if (column != null && column.ColumnEdit != null && !(aGrid.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn))
                {
                    e.Value = column.ColumnEdit.GetDisplayText(e.Value);
                    e.FormattingApplied = true;
                }
            };
            aGrid.CellToolTipTextNeeded += (s, e) =>
            {
                ToolTipControlInfo info = GetToolTipObjectInfo(aGrid.PointToClient(Control.MousePosition));
                if (info != null) e.ToolTipText = info.Text;
            };
            aGrid.ColumnHeaderMouseClick += (s, e) =>
            {
                GridColumn column = aGrid.Columns[e.ColumnIndex].Tag as GridColumn;
                if (column == null) return;
                // A right click on a header opens the filter dialog directly. DevExpress shows the
                // column header menu on a right click instead.
                if (e.Button == MouseButtons.Right && OptionsCustomization.AllowFilter && OptionsFilter.AllowFilterEditor && column.OptionsFilter.AllowFilter)
                {
                    using (FilterCustomDialog dialog = CreateCustomFilterDialog(column))
                        dialog.ShowDialog(aGrid);
                    return;
                }
                // A left click clears the sort on every other column and toggles this one,
                // starting ascending. DevExpress also offers Shift+click to add a column to the
                // sort and Ctrl+click to clear it, and neither exists here.
                if (e.Button != MouseButtons.Left || !OptionsCustomization.AllowSort || column.OptionsColumn.AllowSort == DefaultBoolean.False) return;
                ColumnSortOrder order = (column.SortOrder == ColumnSortOrder.Ascending) ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
                BeginSort();
                foreach (GridColumn other in Columns)
                    other.SortOrder = ColumnSortOrder.None;
                column.SortOrder = order;
                EndSort();
            };
            aGrid.DataError += (s, e) =>
            {
                e.ThrowException = false;
                InvalidRowExceptionEventArgs args = new InvalidRowExceptionEventArgs(e.RowIndex, GetRow(e.RowIndex), e.Exception, e.Exception.Message);
                InvalidRowExceptionEventHandler handler = InvalidRowException;
                if (handler != null) handler(this, args);
                if (args.ExceptionMode == ExceptionMode.DisplayError) MessageBox.Show(aGrid, args.ErrorText, Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            };
        }

        #endregion
    }
}
