// Stand-in for DevExpress.XtraEditors.SplitFixedPanel (DevExpress WinForms).
namespace DevExpress.XtraEditors
{
  public enum SplitFixedPanel { None, Panel1, Panel2 }
}
