// Stand-in for DevExpress.XtraCharts.AxisY (DevExpress WinForms): the primary value axis of a diagram.
namespace DevExpress.XtraCharts
{
    public class AxisY : AxisYBase
    {
        internal AxisY(Diagram aDiagram) : base(aDiagram)
        {
        }
    }
}
