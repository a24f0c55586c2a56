// Stand-in for DevExpress.XtraTreeList.TreeListHitTest (DevExpress WinForms): the hit test result of the tree list's handler.
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeListHitTest
    {
        internal TreeListHitTest(TreeListHitInfo aInfo)
        {
            Node = aInfo.Node;
            HitInfoType = aInfo.HitInfoType;
        }

        public TreeListNode Node { get; private set; }
        public HitInfoType HitInfoType { get; private set; }
    }
}
