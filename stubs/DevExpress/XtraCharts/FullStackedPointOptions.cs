// Stand-in for DevExpress.XtraCharts.FullStackedPointOptions (DevExpress WinForms): point options of full-stacked series, with percents.
namespace DevExpress.XtraCharts
{
    public class FullStackedPointOptions : PointOptions
    {
        public FullStackedPointOptions()
        {
            PercentOptions = new PercentOptions();
        }

        public PercentOptions PercentOptions { get; private set; }
    }
}
