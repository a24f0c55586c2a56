// Stand-in for DevExpress.XtraGrid.ColumnSortMode (DevExpress WinForms): whether a column sorts by value or by displayed text.
namespace DevExpress.XtraGrid
{
    public enum ColumnSortMode { Default, Value, DisplayText, Custom }
}
