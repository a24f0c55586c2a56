// Stand-in for DevExpress.XtraTreeList.CompareNodeValuesEventArgs (DevExpress WinForms): two nodes being sorted by a column; Result may be replaced.
using System;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class CompareNodeValuesEventArgs : EventArgs
    {
        public CompareNodeValuesEventArgs(TreeListNode aNode1, TreeListNode aNode2, object aValue1, object aValue2, TreeListColumn aColumn, int aResult)
        {
            Node1 = aNode1;
            Node2 = aNode2;
            NodeValue1 = aValue1;
            NodeValue2 = aValue2;
            Column = aColumn;
            Result = aResult;
        }

        public TreeListNode Node1 { get; private set; }
        public TreeListNode Node2 { get; private set; }
        public object NodeValue1 { get; private set; }
        public object NodeValue2 { get; private set; }
        public TreeListColumn Column { get; private set; }
        public int Result { get; set; }
    }
}
