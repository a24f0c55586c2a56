// Stand-in for DevExpress.XtraCharts.XYDiagramSeriesViewBase (DevExpress WinForms): a view drawn on an XY diagram, against a value axis in a pane.
namespace DevExpress.XtraCharts
{
    public class XYDiagramSeriesViewBase : SeriesViewBase
    {
        private AxisYBase mAxisY;

        internal XYDiagramSeriesViewBase(ViewType aViewType) : base(aViewType)
        {
        }

        /// <summary>The value axis; unset it is the diagram's AxisY.</summary>
        public AxisYBase AxisY
        {
            get
            {
                if (mAxisY != null) return mAxisY;
                XYDiagram diagram = (Series == null || Series.Owner == null) ? null : Series.Owner.Diagram as XYDiagram;
                return (diagram == null) ? null : diagram.AxisY;
            }
            set { mAxisY = value; }
        }

        /// <summary>The pane the series is drawn in; null is the default pane.</summary>
        public XYDiagramPaneBase Pane { get; set; }
    }
}
