// Stand-in for DevExpress.XtraCharts.LegendAlignmentVertical (DevExpress WinForms): the vertical place of the legend.
namespace DevExpress.XtraCharts
{
    public enum LegendAlignmentVertical { TopOutside, Top, Center, Bottom, BottomOutside }
}
