// Stand-in for DevExpress.XtraTreeList.BeforeExpandEventHandler (DevExpress WinForms).
namespace DevExpress.XtraTreeList
{
    public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);
}
