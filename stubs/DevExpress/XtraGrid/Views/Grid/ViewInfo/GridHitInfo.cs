// Stand-in for DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo (DevExpress WinForms): the row and column under a point.
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridHitInfo
    {
        internal GridHitInfo(int aRowHandle, bool aInRow, GridColumn aColumn)
        {
            RowHandle = aRowHandle;
            InRow = aInRow;
            Column = aColumn;
        }

        public int RowHandle { get; private set; }
        public bool InRow { get; private set; }
        public GridColumn Column { get; private set; }
    }
}
