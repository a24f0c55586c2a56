// Stand-in for DevExpress.XtraCharts.RectangleGradientFillOptions (DevExpress WinForms): the gradient of a rectangle fill.
namespace DevExpress.XtraCharts
{
    public class RectangleGradientFillOptions : FillOptionsBase
    {
        public RectangleGradientMode GradientMode { get; set; }
    }
}
