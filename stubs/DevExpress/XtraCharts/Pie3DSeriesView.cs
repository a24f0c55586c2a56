// Stand-in for DevExpress.XtraCharts.Pie3DSeriesView (DevExpress WinForms): a 3D pie or doughnut, drawn flat.
namespace DevExpress.XtraCharts
{
    public class Pie3DSeriesView : SeriesViewBase
    {
        internal Pie3DSeriesView(ViewType aViewType) : base(aViewType)
        {
            Titles = new SeriesTitleCollection();
        }

        public SeriesTitleCollection Titles { get; private set; }
    }
}
