// Stand-in for DevExpress.XtraCharts.PiePointOptions (DevExpress WinForms): point options of pie series, with percents.
namespace DevExpress.XtraCharts
{
    public class PiePointOptions : PointOptions
    {
        public PiePointOptions()
        {
            PercentOptions = new PercentOptions();
            PercentOptions.ValueAsPercent = true;
        }

        public PercentOptions PercentOptions { get; private set; }
    }
}
