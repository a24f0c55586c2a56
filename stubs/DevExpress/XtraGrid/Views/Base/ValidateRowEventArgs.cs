// Stand-in for DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs (DevExpress WinForms): a row about to be left; Valid false keeps the focus on it.
using System;

namespace DevExpress.XtraGrid.Views.Base
{
    public class ValidateRowEventArgs : EventArgs
    {
        public ValidateRowEventArgs(int aRowHandle, object aRow)
        {
            RowHandle = aRowHandle;
            Row = aRow;
            Valid = true;
        }

        public int RowHandle { get; private set; }
        public object Row { get; private set; }
        public bool Valid { get; set; }
        public string ErrorText { get; set; }
    }
}
