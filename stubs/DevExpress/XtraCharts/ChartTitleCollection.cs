// Stand-in for DevExpress.XtraCharts.ChartTitleCollection (DevExpress WinForms): the titles of a chart.
using System.Collections.ObjectModel;

namespace DevExpress.XtraCharts
{
    public class ChartTitleCollection : Collection<ChartTitle>
    {
    }
}
