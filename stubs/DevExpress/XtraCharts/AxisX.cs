// Stand-in for DevExpress.XtraCharts.AxisX (DevExpress WinForms): the argument axis; its range counts arguments from 0.
namespace DevExpress.XtraCharts
{
    public class AxisX : AxisBase
    {
        internal AxisX(Diagram aDiagram) : base(aDiagram)
        {
        }

        internal override void AutoRangeGet(out double aMin, out double aMax)
        {
            int count = (Diagram.Chart == null) ? 0 : Diagram.Chart.ArgumentsGet().Count;
            aMin = -0.5;
            aMax = System.Math.Max(0, count - 1) + 0.5;
        }
    }
}
