// Stand-in for DevExpress.XtraCharts.PieSeriesView (DevExpress WinForms): a pie or doughnut of the points' values.
namespace DevExpress.XtraCharts
{
    public class PieSeriesView : SeriesViewBase
    {
        internal PieSeriesView(ViewType aViewType) : base(aViewType)
        {
            Titles = new SeriesTitleCollection();
        }

        public SeriesTitleCollection Titles { get; private set; }
        public bool RuntimeExploding { get; set; }
    }
}
