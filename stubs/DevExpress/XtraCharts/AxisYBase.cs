// Stand-in for DevExpress.XtraCharts.AxisYBase (DevExpress WinForms): a value axis; its automatic range covers the values of the series on it.
namespace DevExpress.XtraCharts
{
    public abstract class AxisYBase : AxisBase
    {
        protected AxisYBase(Diagram aDiagram) : base(aDiagram)
        {
            GridLines.Visible = true;
        }

        internal override void AutoRangeGet(out double aMin, out double aMax)
        {
            aMin = 0;
            aMax = 1;
            if (Diagram.Chart != null) Diagram.Chart.ValueRangeGet(this, out aMin, out aMax);
        }
    }
}
