// Stand-in for DevExpress.XtraCharts.ChartHitInfo (DevExpress WinForms): the series and point under a point of the chart.
namespace DevExpress.XtraCharts
{
    public class ChartHitInfo
    {
        internal ChartHitInfo(Series aSeries, SeriesPoint aSeriesPoint)
        {
            Series = aSeries;
            SeriesPoint = aSeriesPoint;
        }

        public Series Series { get; private set; }
        public SeriesPoint SeriesPoint { get; private set; }

        public bool InSeries
        {
            get { return Series != null; }
        }

        public override string ToString()
        {
            return (Series == null) ? "none" : Series.Name + ((SeriesPoint == null) ? string.Empty : ": " + SeriesPoint.Argument);
        }
    }
}
