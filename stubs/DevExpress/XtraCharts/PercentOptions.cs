// Stand-in for DevExpress.XtraCharts.PercentOptions (DevExpress WinForms): whether values are shown as percents.
namespace DevExpress.XtraCharts
{
    public class PercentOptions
    {
        public PercentOptions()
        {
            PercentageAccuracy = 2;
        }

        public int PercentageAccuracy { get; set; }
        public bool ValueAsPercent { get; set; }
    }
}
