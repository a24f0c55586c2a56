// Stand-in for DevExpress.XtraEditors.Controls.ProgressViewStyle (DevExpress WinForms).
namespace DevExpress.XtraEditors.Controls
{
  public enum ProgressViewStyle { Solid, Broken }
}
