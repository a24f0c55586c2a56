// Stand-in for DevExpress.XtraTreeList.ViewInfo.TreeListViewInfo (DevExpress WinForms): row metrics of a tree list.
using System.Windows.Forms;

namespace DevExpress.XtraTreeList.ViewInfo
{
    public class TreeListViewInfo
    {
        private readonly TreeList mTreeList;

        internal TreeListViewInfo(TreeList aTreeList)
        {
            mTreeList = aTreeList;
            RowsInfo = new RowsInfo();
        }

        public RowsInfo RowsInfo { get; private set; }

        /// <summary>The height of one row.</summary>
        public int TotalRowHeight
        {
            get { return mTreeList.View.ItemHeight; }
        }

        /// <summary>Lists the nodes that are shown, i.e. whose parents are all expanded.</summary>
        public void CalcViewInfo()
        {
            RowsInfo.Rows.Clear();
            for (TreeNode node = (mTreeList.View.Nodes.Count > 0) ? mTreeList.View.Nodes[0] : null; node != null; node = node.NextVisibleNode)
                if (node.Tag != null) RowsInfo.Rows.Add(node.Tag);
        }
    }
}
