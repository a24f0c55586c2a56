// Stand-in for DevExpress.XtraTreeList.Columns.TreeListColumn (DevExpress WinForms): a column of node values; visible ones are drawn beside the tree.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn : Component
    {
        private string mCaption;
        private int mVisibleIndex = -1;

        public TreeListColumn()
        {
            Width = 150;
        }

        public string Name { get; set; }
        public string FieldName { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public SortOrder SortOrder { get; set; }
        public int Width { get; set; }
        public TreeList TreeList { get; internal set; }

        public string Caption
        {
            get { return mCaption; }
            set { mCaption = value; }
        }

        public int VisibleIndex
        {
            get { return mVisibleIndex; }
            set
            {
                mVisibleIndex = value;
                if (TreeList != null) TreeList.NodesDisplayUpdate();
            }
        }

        public bool Visible
        {
            get { return VisibleIndex >= 0; }
        }

        /// <summary>The column's position in the tree list's Columns, which indexes the unbound row values.</summary>
        public int AbsoluteIndex
        {
            get { return (TreeList == null) ? -1 : TreeList.Columns.IndexOf(this); }
        }

        public bool ReadOnly
        {
            get { return ColumnEdit != null && ColumnEdit.ReadOnly; }
        }
    }
}
