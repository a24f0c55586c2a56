// Stand-in for DevExpress.XtraTreeList.NodeEventHandler (DevExpress WinForms).
namespace DevExpress.XtraTreeList
{
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);
}
