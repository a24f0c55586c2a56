// Stand-in for DevExpress.XtraCharts.AxisLabel (DevExpress WinForms): the text settings of an axis' labels.
namespace DevExpress.XtraCharts
{
    public class AxisLabel
    {
        public int Angle { get; set; }
        public bool Antialiasing { get; set; }
        public System.Drawing.Color TextColor { get; set; }
        public System.Drawing.Font Font { get; set; }
    }
}
