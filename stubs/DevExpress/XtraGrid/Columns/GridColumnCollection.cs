// Stand-in for DevExpress.XtraGrid.Columns.GridColumnCollection (DevExpress WinForms): the columns of a grid view, found by index or field name.
using System.Collections.ObjectModel;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumnCollection : Collection<GridColumn>
    {
        private readonly GridView mView;

        internal GridColumnCollection(GridView aView)
        {
            mView = aView;
        }

        /// <summary>The column of that field name, else of that name.</summary>
        public GridColumn this[string aFieldName]
        {
            get
            {
                foreach (GridColumn column in this)
                    if (column.FieldName == aFieldName) return column;
                foreach (GridColumn column in this)
                    if (column.Name == aFieldName) return column;
                return null;
            }
        }

        public GridColumn ColumnByName(string aName)
        {
            foreach (GridColumn column in this)
                if (column.Name == aName) return column;
            return null;
        }

        public void AddRange(GridColumn[] aColumns)
        {
            foreach (GridColumn column in aColumns)
                Add(column);
        }

        protected override void InsertItem(int aIndex, GridColumn aColumn)
        {
            base.InsertItem(aIndex, aColumn);
            aColumn.View = mView;
            mView.ColumnsBuild();
        }

        protected override void RemoveItem(int aIndex)
        {
            this[aIndex].View = null;
            base.RemoveItem(aIndex);
            mView.ColumnsBuild();
        }

        protected override void ClearItems()
        {
            foreach (GridColumn column in this)
                column.View = null;
            base.ClearItems();
            mView.ColumnsBuild();
        }
    }
}
