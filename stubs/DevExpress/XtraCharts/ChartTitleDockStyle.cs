// Stand-in for DevExpress.XtraCharts.ChartTitleDockStyle (DevExpress WinForms): the side of the chart a title is at.
namespace DevExpress.XtraCharts
{
    public enum ChartTitleDockStyle { Top, Bottom, Left, Right }
}
