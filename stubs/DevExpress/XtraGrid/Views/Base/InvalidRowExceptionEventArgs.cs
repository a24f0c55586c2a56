// Stand-in for DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventArgs (DevExpress WinForms): a refused row and how to report it.
using System;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraGrid.Views.Base
{
    public class InvalidRowExceptionEventArgs : EventArgs
    {
        public InvalidRowExceptionEventArgs(int aRowHandle, object aRow, Exception aException, string aErrorText)
        {
            RowHandle = aRowHandle;
            Row = aRow;
            Exception = aException;
            ErrorText = aErrorText;
            ExceptionMode = ExceptionMode.DisplayError;
        }

        public int RowHandle { get; private set; }
        public object Row { get; private set; }
        public Exception Exception { get; private set; }
        public string ErrorText { get; set; }
        public ExceptionMode ExceptionMode { get; set; }
    }
}
