// Stand-in for DevExpress.XtraCharts.AreaSeriesView (DevExpress WinForms): the filled area under the points, plain or stacked.
namespace DevExpress.XtraCharts
{
    public class AreaSeriesView : XYDiagramSeriesViewBase
    {
        internal AreaSeriesView(ViewType aViewType) : base(aViewType)
        {
            MarkerOptions = new MarkerOptions();
            MarkerOptions.Visible = false;
            FillStyle = new PolygonFillStyle();
        }

        public MarkerOptions MarkerOptions { get; private set; }
        public PolygonFillStyle FillStyle { get; private set; }

        /// <summary>0 is opaque, 255 invisible.</summary>
        public byte Transparency { get; set; }
    }
}
