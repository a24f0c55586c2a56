// Stand-in for DevExpress.XtraTreeList.BeforeCollapseEventArgs (DevExpress WinForms): a node about to collapse; CanCollapse false stops it.
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class BeforeCollapseEventArgs : NodeEventArgs
    {
        public BeforeCollapseEventArgs(TreeListNode aNode) : base(aNode)
        {
            CanCollapse = true;
        }

        public bool CanCollapse { get; set; }
    }
}
