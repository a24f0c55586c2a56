// Stand-in for DevExpress.XtraTab.ClosePageButtonShowMode (DevExpress WinForms).
namespace DevExpress.XtraTab
{
  public enum ClosePageButtonShowMode { Default, InActiveTabPageHeader, InAllTabPageHeaders, InTabControlHeader, InActiveTabPageAndTabControlHeader }
}
