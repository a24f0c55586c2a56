// Stand-in for DevExpress.XtraCharts.ChartTitle (DevExpress WinForms): a title at one side of the chart.
namespace DevExpress.XtraCharts
{
    public class ChartTitle
    {
        public ChartTitle()
        {
            Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 14f);
        }

        public string Text { get; set; }
        public System.Drawing.Font Font { get; set; }
        public System.Drawing.Color TextColor { get; set; }
        public ChartTitleDockStyle Dock { get; set; }
    }
}
