// Stand-in for DevExpress.XtraBars.BarDockStyle (DevExpress WinForms): the edge a bar docks at.
namespace DevExpress.XtraBars
{
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }
}
