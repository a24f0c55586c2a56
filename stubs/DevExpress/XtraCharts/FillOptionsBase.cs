// Stand-in for DevExpress.XtraCharts.FillOptionsBase (DevExpress WinForms): the settings of one fill mode.
namespace DevExpress.XtraCharts
{
    public class FillOptionsBase
    {
        public System.Drawing.Color Color2 { get; set; }
    }
}
