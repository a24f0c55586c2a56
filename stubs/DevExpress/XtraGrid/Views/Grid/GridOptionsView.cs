// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsView (DevExpress WinForms): display options applied to the DataGridView when columns are built.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsView
    {
        public GridOptionsView()
        {
            ColumnAutoWidth = ShowIndicator = ShowColumnHeaders = ShowGroupPanel = ShowDetailButtons = true;
        }

        public bool ColumnAutoWidth { get; set; }
        public bool ShowIndicator { get; set; }
        public bool ShowColumnHeaders { get; set; }
        /// <summary>
        /// Stored only: GridView never reads it, so no group panel appears, unlike DevExpress.
        /// </summary>
        public bool ShowGroupPanel { get; set; }
        public bool ShowDetailButtons { get; set; }
        public bool RowAutoHeight { get; set; }
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public NewItemRowPosition NewItemRowPosition { get; set; }
    }
}
