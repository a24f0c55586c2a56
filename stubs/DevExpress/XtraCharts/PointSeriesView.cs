// Stand-in for DevExpress.XtraCharts.PointSeriesView (DevExpress WinForms): a marker at each point.
namespace DevExpress.XtraCharts
{
    public class PointSeriesView : XYDiagramSeriesViewBase
    {
        internal PointSeriesView(ViewType aViewType) : base(aViewType)
        {
            PointMarkerOptions = new MarkerOptions();
        }

        public MarkerOptions PointMarkerOptions { get; private set; }
    }
}
