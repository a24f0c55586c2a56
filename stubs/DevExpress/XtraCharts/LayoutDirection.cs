// Stand-in for DevExpress.XtraCharts.LayoutDirection (DevExpress WinForms): the direction pies are laid out in.
namespace DevExpress.XtraCharts
{
    public enum LayoutDirection { Horizontal, Vertical }
}
