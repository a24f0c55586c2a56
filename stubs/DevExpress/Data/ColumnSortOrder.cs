// Stand-in for DevExpress.Data.ColumnSortOrder (DevExpress WinForms).
namespace DevExpress.Data
{
  public enum ColumnSortOrder { None, Ascending, Descending }
}
