// Stand-in for DevExpress.XtraEditors.SplitPanelVisibility (DevExpress WinForms).
namespace DevExpress.XtraEditors
{
  public enum SplitPanelVisibility { Both, Panel1, Panel2 }
}
