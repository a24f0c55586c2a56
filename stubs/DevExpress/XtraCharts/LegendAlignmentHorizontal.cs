// Stand-in for DevExpress.XtraCharts.LegendAlignmentHorizontal (DevExpress WinForms): the horizontal place of the legend.
namespace DevExpress.XtraCharts
{
    public enum LegendAlignmentHorizontal { LeftOutside, Left, Center, Right, RightOutside }
}
