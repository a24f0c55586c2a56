// Stand-in for DevExpress.XtraCharts.SolidFillOptions (DevExpress WinForms): a solid fill, which has no further settings.
namespace DevExpress.XtraCharts
{
    public class SolidFillOptions : FillOptionsBase
    {
    }
}
