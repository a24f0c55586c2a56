// Stand-in for DevExpress.XtraEditors.Controls.ChangingEventArgs (DevExpress WinForms): a value about to change, which the handler may cancel.
using System.ComponentModel;

namespace DevExpress.XtraEditors.Controls
{
  public class ChangingEventArgs : CancelEventArgs
  {
    public ChangingEventArgs(object aOldValue, object aNewValue) { OldValue = aOldValue; NewValue = aNewValue; }

    public object OldValue { get; }
    public object NewValue { get; set; }
  }
}
