// Stand-in for DevExpress.XtraEditors.Controls.TextEditStyles (DevExpress WinForms).
namespace DevExpress.XtraEditors.Controls
{
  public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
}
