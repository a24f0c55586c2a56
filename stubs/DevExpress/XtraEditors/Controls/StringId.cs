// Stand-in for DevExpress.XtraEditors.Controls.StringId (DevExpress WinForms).
namespace DevExpress.XtraEditors.Controls
{
  /// <summary>
  /// Only a few of the DevExpress StringId members exist here.
  /// </summary>
  public enum StringId { None, OK, Cancel, CaptionError, InvalidValueText, MenuColumnSortAscending, MenuColumnSortDescending, CheckChecked, CheckUnchecked, CheckIndeterminate, DateEditToday, DateEditClear }
}
