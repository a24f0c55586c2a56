// Stand-in for DevExpress.XtraTreeList.BeforeCollapseEventHandler (DevExpress WinForms).
namespace DevExpress.XtraTreeList
{
    public delegate void BeforeCollapseEventHandler(object sender, BeforeCollapseEventArgs e);
}
