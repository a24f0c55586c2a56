// Stand-in for DevExpress.XtraCharts.AxisAlignment (DevExpress WinForms): the side of the diagram an axis is drawn at.
namespace DevExpress.XtraCharts
{
    public enum AxisAlignment { Near, Far, Zero }
}
