// Stand-in for DevExpress.XtraTreeList.FocusedNodeChangedEventArgs (DevExpress WinForms): the previously and newly focused nodes.
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode aOldNode, TreeListNode aNode) : base(aNode)
        {
            OldNode = aOldNode;
        }

        public TreeListNode OldNode { get; private set; }
    }
}
