// Stand-in for DevExpress.XtraGrid.Views.Grid.NewItemRowPosition (DevExpress WinForms): whether the grid offers a row for new records.
namespace DevExpress.XtraGrid.Views.Grid
{
    public enum NewItemRowPosition { None, Top, Bottom }
}
