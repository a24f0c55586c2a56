// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsNavigation (DevExpress WinForms): whether a new row takes the focus.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsNavigation
    {
        public bool AutoFocusNewRow { get; set; }
    }
}
