// Stand-in for DevExpress.XtraTreeList.ValidateNodeEventHandler (DevExpress WinForms).
namespace DevExpress.XtraTreeList
{
    public delegate void ValidateNodeEventHandler(object sender, ValidateNodeEventArgs e);
}
