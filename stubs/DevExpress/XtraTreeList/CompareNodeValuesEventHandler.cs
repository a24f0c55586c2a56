// Stand-in for DevExpress.XtraTreeList.CompareNodeValuesEventHandler (DevExpress WinForms).
namespace DevExpress.XtraTreeList
{
    public delegate void CompareNodeValuesEventHandler(object sender, CompareNodeValuesEventArgs e);
}
