// Stand-in for DevExpress.XtraTab.TabOrientation (DevExpress WinForms).
namespace DevExpress.XtraTab
{
  public enum TabOrientation { Default, Horizontal, Vertical }
}
