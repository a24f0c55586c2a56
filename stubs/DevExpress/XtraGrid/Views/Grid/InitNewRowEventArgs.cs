// Stand-in for DevExpress.XtraGrid.Views.Grid.InitNewRowEventArgs (DevExpress WinForms): a row just added, to be filled with defaults.
using System;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class InitNewRowEventArgs : EventArgs
    {
        public InitNewRowEventArgs(int aRowHandle)
        {
            RowHandle = aRowHandle;
        }

        public int RowHandle { get; private set; }
    }
}
