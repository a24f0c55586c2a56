// Stand-in for DevExpress.XtraCharts.Series (DevExpress WinForms): named points drawn by a view of the given ViewType.
namespace DevExpress.XtraCharts
{
    public class Series : SeriesBase
    {
        public Series() : this(string.Empty, ViewType.Bar)
        {
        }

        public Series(string aName, ViewType aViewType)
        {
            Name = aName;
            Points = new SeriesPointCollection();
            View = ViewCreate(aViewType);
            View.Series = this;
            bool pie = View is PieSeriesView || View is Pie3DSeriesView;
            Label = pie ? new PieSeriesLabel() : new SeriesLabelBase();
            PointOptions = pie ? new PiePointOptions() : ViewKind.FullStacked(aViewType) ? new FullStackedPointOptions() : new PointOptions();
            LegendPointOptions = new PointOptions();
            LegendPointOptions.PointView = pie ? PointView.Argument : PointView.SeriesName;
            Visible = true;
        }

        public string Name { get; set; }
        public bool Visible { get; set; }
        public object Tag { get; set; }
        public SeriesViewBase View { get; private set; }
        public SeriesLabelBase Label { get; private set; }
        public PointOptions PointOptions { get; private set; }
        public PointOptions LegendPointOptions { get; private set; }
        public SeriesPointCollection Points { get; private set; }

        internal ChartControl Owner { get; set; }

        private static SeriesViewBase ViewCreate(ViewType aViewType)
        {
            switch (ViewKind.Get(aViewType))
            {
                case ViewKind.Pie: return ViewKind.Is3D(aViewType) ? (SeriesViewBase)new Pie3DSeriesView(aViewType) : new PieSeriesView(aViewType);
                case ViewKind.Line: return new LineSeriesView(aViewType);
                case ViewKind.Area: return new AreaSeriesView(aViewType);
                case ViewKind.Point: return new PointSeriesView(aViewType);
                default: return new BarSeriesView(aViewType);
            }
        }
    }
}
