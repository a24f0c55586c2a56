// Stand-in for DevExpress.XtraTreeList.Columns.TreeListColumnCollection (DevExpress WinForms): the columns of a tree list, found by index or field name.
using System.Collections.ObjectModel;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        private readonly TreeList mTreeList;

        internal TreeListColumnCollection(TreeList aTreeList)
        {
            mTreeList = aTreeList;
        }

        /// <summary>The column of that field name, else of that name.</summary>
        public TreeListColumn this[string aFieldName]
        {
            get
            {
                foreach (TreeListColumn column in this)
                    if (column.FieldName == aFieldName) return column;
                foreach (TreeListColumn column in this)
                    if (column.Name == aFieldName) return column;
                return null;
            }
        }

        public TreeListColumn Add()
        {
            TreeListColumn column = new TreeListColumn();
            Add(column);
            return column;
        }

        public void AddRange(TreeListColumn[] aColumns)
        {
            foreach (TreeListColumn column in aColumns)
                Add(column);
        }

        protected override void InsertItem(int aIndex, TreeListColumn aColumn)
        {
            base.InsertItem(aIndex, aColumn);
            aColumn.TreeList = mTreeList;
            mTreeList.NodesDisplayUpdate();
        }

        protected override void RemoveItem(int aIndex)
        {
            this[aIndex].TreeList = null;
            base.RemoveItem(aIndex);
            mTreeList.NodesDisplayUpdate();
        }

        protected override void ClearItems()
        {
            foreach (TreeListColumn column in this)
                column.TreeList = null;
            base.ClearItems();
            mTreeList.NodesDisplayUpdate();
        }
    }
}
