// Stand-in for DevExpress.XtraTab.TabPageCancelEventHandler (DevExpress WinForms).
namespace DevExpress.XtraTab
{
  public delegate void TabPageCancelEventHandler(object sender, TabPageCancelEventArgs e);
}
