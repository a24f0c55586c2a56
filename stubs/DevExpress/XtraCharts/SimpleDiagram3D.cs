// Stand-in for DevExpress.XtraCharts.SimpleDiagram3D (DevExpress WinForms): the diagram of 3D pie series, laid out as SimpleDiagram.
namespace DevExpress.XtraCharts
{
    public class SimpleDiagram3D : Diagram3D
    {
        public SimpleDiagram3D()
        {
            Dimension = 3;
        }

        public LayoutDirection LayoutDirection { get; set; }
        public int Dimension { get; set; }
    }
}
