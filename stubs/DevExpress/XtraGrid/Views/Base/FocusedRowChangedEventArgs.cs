// Stand-in for DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs (DevExpress WinForms): the previously and newly focused row handles.
using System;

namespace DevExpress.XtraGrid.Views.Base
{
    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int aPrevFocusedRowHandle, int aFocusedRowHandle)
        {
            PrevFocusedRowHandle = aPrevFocusedRowHandle;
            FocusedRowHandle = aFocusedRowHandle;
        }

        public int PrevFocusedRowHandle { get; private set; }
        public int FocusedRowHandle { get; private set; }
    }
}
