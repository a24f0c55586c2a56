// Stand-in for DevExpress.Utils.ToolTipType (DevExpress WinForms).
namespace DevExpress.Utils
{
  public enum ToolTipType { Default, Standard, SuperTip }
}
