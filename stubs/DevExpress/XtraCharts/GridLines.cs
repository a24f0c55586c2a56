// Stand-in for DevExpress.XtraCharts.GridLines (DevExpress WinForms): whether an axis draws grid lines.
namespace DevExpress.XtraCharts
{
    public class GridLines
    {
        public bool Visible { get; set; }
        public bool MinorVisible { get; set; }
    }
}
