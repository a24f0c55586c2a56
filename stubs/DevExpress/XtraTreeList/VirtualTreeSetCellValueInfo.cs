// Stand-in for DevExpress.XtraTreeList.VirtualTreeSetCellValueInfo (DevExpress WinForms): passes a node's new value in a column to a virtual data source.
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList
{
    public class VirtualTreeSetCellValueInfo
    {
        public VirtualTreeSetCellValueInfo(object aOldCellData, object aNewCellData, object aNode, TreeListColumn aColumn)
        {
            OldCellData = aOldCellData;
            NewCellData = aNewCellData;
            Node = aNode;
            Column = aColumn;
        }

        public object OldCellData { get; private set; }
        public object NewCellData { get; private set; }
        public object Node { get; private set; }
        public TreeListColumn Column { get; private set; }
        public bool Cancel { get; set; }
    }
}
