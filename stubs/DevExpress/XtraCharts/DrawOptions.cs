// Stand-in for DevExpress.XtraCharts.DrawOptions (DevExpress WinForms): the colour a series point is drawn with.
namespace DevExpress.XtraCharts
{
    public class DrawOptions
    {
        public System.Drawing.Color Color { get; set; }
    }
}
