// Stand-in for DevExpress.XtraCharts.SeriesTitle (DevExpress WinForms): a title of one pie.
namespace DevExpress.XtraCharts
{
    public class SeriesTitle
    {
        public SeriesTitle()
        {
            Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10f);
        }

        public string Text { get; set; }
        public System.Drawing.Font Font { get; set; }
        public ChartTitleDockStyle Dock { get; set; }
    }
}
