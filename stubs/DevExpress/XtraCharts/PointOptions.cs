// Stand-in for DevExpress.XtraCharts.PointOptions (DevExpress WinForms): what a point's label or legend item shows.
namespace DevExpress.XtraCharts
{
    public class PointOptions
    {
        public PointOptions()
        {
            ValueNumericOptions = new NumericOptions();
        }

        public NumericOptions ValueNumericOptions { get; private set; }
        public PointView PointView { get; set; }
    }
}
