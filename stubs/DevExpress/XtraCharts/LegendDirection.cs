// Stand-in for DevExpress.XtraCharts.LegendDirection (DevExpress WinForms): the order of the legend items.
namespace DevExpress.XtraCharts
{
    public enum LegendDirection { TopToBottom, BottomToTop, LeftToRight, RightToLeft }
}
