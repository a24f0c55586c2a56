// Stand-in for DevExpress.XtraCharts.Diagram (DevExpress WinForms): the area the series are drawn in.
namespace DevExpress.XtraCharts
{
    public class Diagram
    {
        /// <summary>The chart that shows this diagram; its data fits the automatic axis ranges.</summary>
        internal Native.Chart Chart { get; set; }
    }
}
