// Stand-in for DevExpress.XtraCharts.LineSeriesView (DevExpress WinForms): a line through the points, straight, stepped or a spline.
namespace DevExpress.XtraCharts
{
    public class LineSeriesView : PointSeriesView
    {
        internal LineSeriesView(ViewType aViewType) : base(aViewType)
        {
            PointMarkerOptions.Visible = false;
        }

        public MarkerOptions LineMarkerOptions
        {
            get { return PointMarkerOptions; }
        }
    }
}
