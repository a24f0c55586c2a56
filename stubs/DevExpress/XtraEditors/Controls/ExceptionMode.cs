// Stand-in for DevExpress.XtraEditors.Controls.ExceptionMode (DevExpress WinForms).
namespace DevExpress.XtraEditors.Controls
{
  public enum ExceptionMode { Default, DisplayError, ThrowException, NoAction, Ignore }
}
