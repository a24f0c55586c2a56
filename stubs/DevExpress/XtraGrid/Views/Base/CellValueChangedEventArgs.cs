// Stand-in for DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs (DevExpress WinForms): a cell's new value.
using System;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int aRowHandle, GridColumn aColumn, object aValue)
        {
            RowHandle = aRowHandle;
            Column = aColumn;
            Value = aValue;
        }

        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object Value { get; private set; }
    }
}
