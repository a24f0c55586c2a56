// Stand-in for DevExpress.XtraCharts.PolygonFillStyle (DevExpress WinForms): how areas and markers are filled; Options follow FillMode.
namespace DevExpress.XtraCharts
{
    public class PolygonFillStyle
    {
        private FillMode mFillMode = FillMode.Solid;

        public PolygonFillStyle()
        {
            Options = new SolidFillOptions();
        }

        public FillOptionsBase Options { get; private set; }

        public FillMode FillMode
        {
            get { return mFillMode; }
            set
            {
                mFillMode = value;
                Options = (value == FillMode.Gradient) ? new PolygonGradientFillOptions() : (value == FillMode.Hatch) ? new HatchFillOptions() : (FillOptionsBase)new SolidFillOptions();
            }
        }
    }
}
