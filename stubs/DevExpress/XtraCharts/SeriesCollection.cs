// Stand-in for DevExpress.XtraCharts.SeriesCollection (DevExpress WinForms): the series of a chart.
using System.Collections.ObjectModel;

namespace DevExpress.XtraCharts
{
    public class SeriesCollection : Collection<Series>
    {
    }
}
