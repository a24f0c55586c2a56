// Stand-in for DevExpress.XtraTreeList.CellValueChangedEventArgs (DevExpress WinForms): a node's new value in one column.
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class CellValueChangedEventArgs : NodeEventArgs
    {
        public CellValueChangedEventArgs(TreeListNode aNode, TreeListColumn aColumn, object aValue) : base(aNode)
        {
            Column = aColumn;
            Value = aValue;
        }

        public TreeListColumn Column { get; private set; }
        public object Value { get; private set; }
    }
}
