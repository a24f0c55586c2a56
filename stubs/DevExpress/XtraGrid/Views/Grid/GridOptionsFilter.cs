// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsFilter (DevExpress WinForms): filter options, held as set.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsFilter
    {
        public GridOptionsFilter()
        {
            AllowFilterEditor = true;
        }

        public bool AllowFilterEditor { get; set; }
    }
}
