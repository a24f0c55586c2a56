// Stand-in for DevExpress.XtraGrid.Columns.GridColumn (DevExpress WinForms), shown as a System.Windows.Forms.DataGridViewColumn.
using System.ComponentModel;
using DevExpress.Data;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn : Component
    {
        private int mVisibleIndex = -1;
        private int mWidth = 75;
        private string mCaption;
        private ColumnSortOrder mSortOrder;

        public GridColumn()
        {
            OptionsColumn = new OptionsColumn();
            OptionsFilter = new OptionsColumnFilter();
        }

        public string Name { get; set; }
        public string FieldName { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public ColumnFilterInfo FilterInfo { get; set; }
        public ColumnSortMode SortMode { get; set; }
        public OptionsColumn OptionsColumn { get; private set; }
        public OptionsColumnFilter OptionsFilter { get; private set; }
        public GridView View { get; internal set; }

        public string Caption
        {
            get { return mCaption; }
            set { mCaption = value; ColumnsChanged(); }
        }

        public int VisibleIndex
        {
            get { return mVisibleIndex; }
            set { mVisibleIndex = value; ColumnsChanged(); }
        }

        public bool Visible
        {
            get { return mVisibleIndex >= 0; }
            // Showing a hidden column stores int.MaxValue as VisibleIndex here, where DevExpress
            // renumbers the visible columns so it reads as the last position.
            set { VisibleIndex = value ? (mVisibleIndex >= 0 ? mVisibleIndex : int.MaxValue) : -1; }
        }

        public int Width
        {
            get { return mWidth; }
            set { mWidth = value; ColumnsChanged(); }
        }

        public ColumnSortOrder SortOrder
        {
            get { return mSortOrder; }
            set { mSortOrder = value; if (View != null) View.SortApply(); }
        }

        public bool ReadOnly
        {
            get { return OptionsColumn.ReadOnly || (ColumnEdit != null && ColumnEdit.ReadOnly); }
        }

        private void ColumnsChanged()
        {
            if (View != null) View.ColumnsBuild();
        }
    }
}
