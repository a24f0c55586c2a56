// Stand-in for DevExpress.Accessibility.PopupEditAccessible (DevExpress WinForms).
namespace DevExpress.Accessibility
{
  public class PopupEditAccessible : BaseAccessible
  {
  }
}
