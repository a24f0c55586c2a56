// Stand-in for DevExpress.XtraCharts.SimpleDiagram (DevExpress WinForms): the diagram of pie series: one pie per series, Dimension per row or column.
namespace DevExpress.XtraCharts
{
    public class SimpleDiagram : Diagram
    {
        public SimpleDiagram()
        {
            Dimension = 3;
        }

        public LayoutDirection LayoutDirection { get; set; }
        public int Dimension { get; set; }
    }
}
