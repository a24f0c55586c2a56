// Stand-in for DevExpress.XtraCharts.FillMode (DevExpress WinForms): how a shape is filled.
namespace DevExpress.XtraCharts
{
    public enum FillMode { Empty, Solid, Gradient, Hatch }
}
