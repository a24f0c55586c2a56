// Stand-in for DevExpress.XtraCharts.SecondaryAxisY (DevExpress WinForms): an extra value axis, drawn at the far side by default.
namespace DevExpress.XtraCharts
{
    public class SecondaryAxisY : AxisYBase
    {
        public SecondaryAxisY() : base(null)
        {
            Alignment = AxisAlignment.Far;
            GridLines.Visible = false;
        }

        internal XYDiagram Owner { get; set; }

        internal override void AutoRangeGet(out double aMin, out double aMax)
        {
            aMin = 0;
            aMax = 1;
            if (Owner != null && Owner.Chart != null) Owner.Chart.ValueRangeGet(this, out aMin, out aMax);
        }
    }
}
