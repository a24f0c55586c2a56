// Stand-in for DevExpress.XtraCharts.CustomDrawSeriesPointEventHandler (DevExpress WinForms).
namespace DevExpress.XtraCharts
{
    public delegate void CustomDrawSeriesPointEventHandler(object sender, CustomDrawSeriesPointEventArgs e);
}
