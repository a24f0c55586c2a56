// Stand-in for DevExpress.XtraEditors.HighlightStyle (DevExpress WinForms).
namespace DevExpress.XtraEditors
{
  public enum HighlightStyle { Default, Standard, Skinned }
}
