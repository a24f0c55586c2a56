// Stand-in for DevExpress.XtraEditors.Controls.ButtonPressedEventArgs (DevExpress WinForms).
using System;

namespace DevExpress.XtraEditors.Controls
{
  public class ButtonPressedEventArgs : EventArgs
  {
    public ButtonPressedEventArgs(EditorButton aButton) { Button = aButton; }

    public EditorButton Button { get; }
  }
}
