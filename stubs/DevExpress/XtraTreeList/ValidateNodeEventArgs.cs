// Stand-in for DevExpress.XtraTreeList.ValidateNodeEventArgs (DevExpress WinForms): an edited node to accept (Valid) or refuse.
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class ValidateNodeEventArgs : NodeEventArgs
    {
        public ValidateNodeEventArgs(TreeListNode aNode) : base(aNode)
        {
            Valid = true;
        }

        public bool Valid { get; set; }
        public string ErrorText { get; set; }
    }
}
