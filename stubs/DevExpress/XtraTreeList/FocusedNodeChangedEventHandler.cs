// Stand-in for DevExpress.XtraTreeList.FocusedNodeChangedEventHandler (DevExpress WinForms).
namespace DevExpress.XtraTreeList
{
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);
}
