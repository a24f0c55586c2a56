// Stand-in for DevExpress.XtraEditors.NavigatorCustomButton (DevExpress WinForms): a navigator button of the application.
namespace DevExpress.XtraEditors
{
  public class NavigatorCustomButton : NavigatorButtonBase
  {
  }
}
