// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsSelection (DevExpress WinForms): selection options; EnableAppearanceHideSelection keeps the selection shown without focus.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsSelection
    {
        public GridOptionsSelection()
        {
            EnableAppearanceFocusedCell = EnableAppearanceHideSelection = true;
        }

        public bool EnableAppearanceFocusedCell { get; set; }
        public bool EnableAppearanceHideSelection { get; set; }
    }
}
