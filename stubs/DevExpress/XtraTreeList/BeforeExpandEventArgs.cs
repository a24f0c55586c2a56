// Stand-in for DevExpress.XtraTreeList.BeforeExpandEventArgs (DevExpress WinForms): a node about to expand; CanExpand false stops it.
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class BeforeExpandEventArgs : NodeEventArgs
    {
        public BeforeExpandEventArgs(TreeListNode aNode) : base(aNode)
        {
            CanExpand = true;
        }

        public bool CanExpand { get; set; }
    }
}
