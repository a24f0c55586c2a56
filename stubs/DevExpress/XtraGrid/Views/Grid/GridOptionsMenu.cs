// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsMenu (DevExpress WinForms): which context menus the grid offers, held as set.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; }
        public bool EnableFooterMenu { get; set; }
        public bool EnableGroupPanelMenu { get; set; }
    }
}
