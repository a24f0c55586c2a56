// Stand-in for DevExpress.XtraEditors.Controls.ItemCheckEventArgs (DevExpress WinForms).
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
  public class ItemCheckEventArgs : EventArgs
  {
    public ItemCheckEventArgs(int aIndex, CheckState aState) { Index = aIndex; State = aState; }

    public int Index { get; }
    public CheckState State { get; }
  }
}
