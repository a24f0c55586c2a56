// Stand-in for DevExpress.XtraEditors.NavigatorButtonClickEventArgs (DevExpress WinForms).
using System;

namespace DevExpress.XtraEditors
{
  public class NavigatorButtonClickEventArgs : EventArgs
  {
    public NavigatorButtonClickEventArgs(NavigatorButtonBase aButton) { Button = aButton; }

    public NavigatorButtonBase Button { get; }
    public bool Handled { get; set; }
  }
}
