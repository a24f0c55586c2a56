// Stand-in for DevExpress.XtraCharts.AxisBase (DevExpress WinForms): an axis of an XY diagram, with its range, labels and grid lines.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.XtraCharts
{
    public abstract class AxisBase
    {
        private readonly List<XYDiagramPaneBase> mHiddenPanes = new List<XYDiagramPaneBase>();

        protected AxisBase(Diagram aDiagram)
        {
            Diagram = aDiagram;
            Range = new Range(this);
            Label = new AxisLabel();
            GridLines = new GridLines();
            NumericOptions = new NumericOptions();
            NumericOptions.Precision = 0;
            CustomLabels = new CustomAxisLabelCollection();
            Visible = true;
            Color = Color.Gray;
        }

        public Range Range { get; private set; }
        public AxisLabel Label { get; private set; }
        public GridLines GridLines { get; private set; }
        public NumericOptions NumericOptions { get; private set; }
        public CustomAxisLabelCollection CustomLabels { get; private set; }
        public bool Visible { get; set; }
        public bool Reverse { get; set; }
        public Color Color { get; set; }
        public AxisAlignment Alignment { get; set; }
        public string Name { get; set; }

        internal Diagram Diagram { get; private set; }

        /// <summary>Shows or hides the axis in one pane.</summary>
        public void SetVisibilityInPanes(bool aVisible, params XYDiagramPaneBase[] aPanes)
        {
            foreach (XYDiagramPaneBase pane in aPanes)
            {
                mHiddenPanes.Remove(pane);
                if (!aVisible) mHiddenPanes.Add(pane);
            }
        }

        internal bool VisibleInPane(XYDiagramPaneBase aPane)
        {
            return Visible && !mHiddenPanes.Contains(aPane);
        }

        internal abstract void AutoRangeGet(out double aMin, out double aMax);
    }
}
