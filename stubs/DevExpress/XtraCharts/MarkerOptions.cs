// Stand-in for DevExpress.XtraCharts.MarkerOptions (DevExpress WinForms): the markers drawn at the points of a series.
namespace DevExpress.XtraCharts
{
    public class MarkerOptions
    {
        public MarkerOptions()
        {
            FillStyle = new PolygonFillStyle();
            Visible = true;
            Size = 8;
            StarPointCount = 5;
        }

        public MarkerKind Kind { get; set; }
        public PolygonFillStyle FillStyle { get; private set; }
        public bool Visible { get; set; }
        public int Size { get; set; }
        public int StarPointCount { get; set; }
    }
}
