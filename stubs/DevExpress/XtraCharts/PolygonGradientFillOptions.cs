// Stand-in for DevExpress.XtraCharts.PolygonGradientFillOptions (DevExpress WinForms): the gradient of a polygon fill.
namespace DevExpress.XtraCharts
{
    public class PolygonGradientFillOptions : FillOptionsBase
    {
        public PolygonGradientMode GradientMode { get; set; }
    }
}
