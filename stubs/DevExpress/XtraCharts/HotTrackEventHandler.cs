// Stand-in for DevExpress.XtraCharts.HotTrackEventHandler (DevExpress WinForms).
namespace DevExpress.XtraCharts
{
    public delegate void HotTrackEventHandler(object sender, HotTrackEventArgs e);
}
