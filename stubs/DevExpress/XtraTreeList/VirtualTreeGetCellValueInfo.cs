// Stand-in for DevExpress.XtraTreeList.VirtualTreeGetCellValueInfo (DevExpress WinForms): asks a virtual data source for a node's value in a column.
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList
{
    public class VirtualTreeGetCellValueInfo
    {
        public VirtualTreeGetCellValueInfo(object aNode, TreeListColumn aColumn)
        {
            Node = aNode;
            Column = aColumn;
        }

        public object Node { get; private set; }
        public TreeListColumn Column { get; private set; }
        public object CellData { get; set; }
    }
}
