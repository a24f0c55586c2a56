// Stand-in for DevExpress.XtraGrid.Localization.GridStringId (DevExpress WinForms): the texts the grid shows.
namespace DevExpress.XtraGrid.Localization
{
    public enum GridStringId { GridNewRowText, MenuColumnSortAscending, MenuColumnSortDescending, MenuColumnClearSorting }
}
