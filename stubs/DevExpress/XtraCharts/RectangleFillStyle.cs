// Stand-in for DevExpress.XtraCharts.RectangleFillStyle (DevExpress WinForms): how bars are filled; Options follow FillMode.
namespace DevExpress.XtraCharts
{
    public class RectangleFillStyle
    {
        private FillMode mFillMode = FillMode.Solid;

        public RectangleFillStyle()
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
                Options = (value == FillMode.Gradient) ? new RectangleGradientFillOptions() : (value == FillMode.Hatch) ? new HatchFillOptions() : (FillOptionsBase)new SolidFillOptions();
            }
        }
    }
}
