// Stand-in for DevExpress.XtraCharts.BarSeriesView (DevExpress WinForms): bars, side by side, stacked or full-stacked.
namespace DevExpress.XtraCharts
{
    public class BarSeriesView : XYDiagramSeriesViewBase
    {
        internal BarSeriesView(ViewType aViewType) : base(aViewType)
        {
            FillStyle = new RectangleFillStyle();
        }

        public RectangleFillStyle FillStyle { get; private set; }
    }
}
