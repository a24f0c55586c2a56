// Stand-in for DevExpress.XtraCharts.SeriesBase (DevExpress WinForms): the settings common to series.
namespace DevExpress.XtraCharts
{
    public class SeriesBase
    {
    }
}
