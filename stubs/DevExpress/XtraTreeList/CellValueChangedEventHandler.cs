// Stand-in for DevExpress.XtraTreeList.CellValueChangedEventHandler (DevExpress WinForms).
namespace DevExpress.XtraTreeList
{
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
}
