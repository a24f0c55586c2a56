// Stand-in for DevExpress.XtraCharts.HatchFillOptions (DevExpress WinForms): the hatch of a fill.
namespace DevExpress.XtraCharts
{
    public class HatchFillOptions : FillOptionsBase
    {
        public System.Drawing.Drawing2D.HatchStyle HatchStyle { get; set; }
    }
}
