// Stand-in for DevExpress.XtraTab.TabHeaderLocation (DevExpress WinForms).
namespace DevExpress.XtraTab
{
  public enum TabHeaderLocation { Top, Bottom, Left, Right }
}
