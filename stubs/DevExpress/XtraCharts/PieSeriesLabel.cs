// Stand-in for DevExpress.XtraCharts.PieSeriesLabel (DevExpress WinForms): the labels of a pie's slices.
namespace DevExpress.XtraCharts
{
    public class PieSeriesLabel : SeriesLabelBase
    {
        public PieSeriesLabelPosition Position { get; set; }
    }
}
