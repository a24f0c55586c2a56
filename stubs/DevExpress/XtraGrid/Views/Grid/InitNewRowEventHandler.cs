// Stand-in for DevExpress.XtraGrid.Views.Grid.InitNewRowEventHandler (DevExpress WinForms).
namespace DevExpress.XtraGrid.Views.Grid
{
    public delegate void InitNewRowEventHandler(object sender, InitNewRowEventArgs e);
}
