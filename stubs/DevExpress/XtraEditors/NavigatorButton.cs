// Stand-in for DevExpress.XtraEditors.NavigatorButton (DevExpress WinForms): a built-in navigator button.
namespace DevExpress.XtraEditors
{
  public class NavigatorButton : NavigatorButtonBase
  {
    public NavigatorButton(string aText) { Text = aText; }

    public string Text { get; }
  }
}
