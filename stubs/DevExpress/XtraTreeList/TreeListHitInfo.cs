// Stand-in for DevExpress.XtraTreeList.TreeListHitInfo (DevExpress WinForms): the node and part of a tree list under a point.
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeListHitInfo
    {
        internal TreeListHitInfo(TreeListNode aNode, HitInfoType aHitInfoType, TreeListColumn aColumn)
        {
            Node = aNode;
            HitInfoType = aHitInfoType;
            Column = aColumn;
        }

        public TreeListNode Node { get; private set; }
        public HitInfoType HitInfoType { get; private set; }
        public TreeListColumn Column { get; private set; }
    }
}
