// Stand-in for DevExpress.XtraEditors.Controls.CheckStyles (DevExpress WinForms).
namespace DevExpress.XtraEditors.Controls
{
  public enum CheckStyles { Standard, Style1, Style2, Radio, UserDefined }
}
