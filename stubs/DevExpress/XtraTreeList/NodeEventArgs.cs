// Stand-in for DevExpress.XtraTreeList.NodeEventArgs (DevExpress WinForms): an event about one node.
using System;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode aNode)
        {
            Node = aNode;
        }

        public TreeListNode Node { get; private set; }
    }
}
