// Stand-in for DevExpress.XtraCharts.SeriesPointCollection (DevExpress WinForms): the points of a series.
using System.Collections.ObjectModel;

namespace DevExpress.XtraCharts
{
    public class SeriesPointCollection : Collection<SeriesPoint>
    {
        public void AddRange(SeriesPoint[] aPoints)
        {
            foreach (SeriesPoint point in aPoints)
                Add(point);
        }
    }
}
