// Stand-in for DevExpress.XtraGrid.Views.Grid.DetailExpandButtonMode (DevExpress WinForms): when master rows show their detail buttons.
namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DetailExpandButtonMode { Default, AlwaysEnabled, CheckAllDetails, CheckDefaultDetail }
}
