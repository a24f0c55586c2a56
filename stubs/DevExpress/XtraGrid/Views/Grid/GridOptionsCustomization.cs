// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsCustomization (DevExpress WinForms): what the user may do with the columns.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsCustomization
    {
        public GridOptionsCustomization()
        {
            AllowFilter = AllowSort = AllowColumnMoving = AllowGroup = true;
        }

        public bool AllowFilter { get; set; }
        public bool AllowSort { get; set; }
        public bool AllowColumnMoving { get; set; }
        public bool AllowGroup { get; set; }
    }
}
