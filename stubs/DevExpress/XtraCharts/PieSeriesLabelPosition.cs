// Stand-in for DevExpress.XtraCharts.PieSeriesLabelPosition (DevExpress WinForms): where pie labels are drawn.
namespace DevExpress.XtraCharts
{
    public enum PieSeriesLabelPosition { Inside, Outside, TwoColumns, Radial, Tangent }
}
