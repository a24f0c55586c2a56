// Stand-in for DevExpress.XtraCharts.XYDiagram3D (DevExpress WinForms): the diagram of 3D bar, line and area series, drawn flat with its axes.
namespace DevExpress.XtraCharts
{
    public class XYDiagram3D : Diagram3D
    {
        public XYDiagram3D()
        {
            AxisX = new AxisX(this);
            AxisY = new AxisY(this);
        }

        public AxisX AxisX { get; private set; }
        public AxisY AxisY { get; private set; }
    }
}
