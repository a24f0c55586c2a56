// Stand-in for DevExpress.XtraEditors.NavigatorButtonsTextLocation (DevExpress WinForms).
namespace DevExpress.XtraEditors
{
  public enum NavigatorButtonsTextLocation
  {
    None,
    Center,
    End,
    Begin
  }
}
