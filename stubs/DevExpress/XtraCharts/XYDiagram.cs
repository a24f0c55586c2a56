// Stand-in for DevExpress.XtraCharts.XYDiagram (DevExpress WinForms): the diagram of bar, line, area and point series: axes and panes.
using System.Collections.ObjectModel;

namespace DevExpress.XtraCharts
{
    public class XYDiagram : Diagram
    {
        public XYDiagram()
        {
            AxisX = new AxisX(this);
            AxisY = new AxisY(this);
            DefaultPane = new XYDiagramDefaultPane();
            Panes = new XYDiagramPaneCollection();
            SecondaryAxesY = new SecondaryAxisYList(this);
            Margins = new RectangleIndents();
            PaneDistance = 10;
        }

        public AxisX AxisX { get; private set; }
        public AxisY AxisY { get; private set; }
        public XYDiagramDefaultPane DefaultPane { get; private set; }
        public XYDiagramPaneCollection Panes { get; private set; }
        public SecondaryAxisYCollection SecondaryAxesY { get; private set; }
        public RectangleIndents Margins { get; private set; }
        public int PaneDistance { get; set; }
        public bool EnableScrolling { get; set; }
        public bool Rotated { get; set; }
        public PaneLayoutDirection PaneLayoutDirection { get; set; }

        private class SecondaryAxisYList : SecondaryAxisYCollection
        {
            private readonly XYDiagram mDiagram;

            internal SecondaryAxisYList(XYDiagram aDiagram)
            {
                mDiagram = aDiagram;
            }

            protected override void InsertItem(int aIndex, SecondaryAxisY aAxis)
            {
                base.InsertItem(aIndex, aAxis);
                aAxis.Owner = mDiagram;
            }
        }
    }
}
