// Stand-in for DevExpress.XtraEditors.Controls.ShowDropDown (DevExpress WinForms).
namespace DevExpress.XtraEditors.Controls
{
  public enum ShowDropDown { Never, SingleClick, DoubleClick }
}
