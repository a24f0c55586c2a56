// Stand-in for DevExpress.XtraTreeList.InvalidNodeExceptionEventHandler (DevExpress WinForms).
namespace DevExpress.XtraTreeList
{
    public delegate void InvalidNodeExceptionEventHandler(object sender, InvalidNodeExceptionEventArgs e);
}
