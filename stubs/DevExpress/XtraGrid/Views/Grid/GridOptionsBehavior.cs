// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsBehavior (DevExpress WinForms): whether cells may be edited.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsBehavior
    {
        public GridOptionsBehavior()
        {
            Editable = true;
        }

        public bool Editable { get; set; }
    }
}
