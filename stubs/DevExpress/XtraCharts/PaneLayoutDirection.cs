// Stand-in for DevExpress.XtraCharts.PaneLayoutDirection (DevExpress WinForms): the direction panes are stacked in.
namespace DevExpress.XtraCharts
{
    public enum PaneLayoutDirection { Vertical, Horizontal }
}
