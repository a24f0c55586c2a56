// Stand-in for DevExpress.XtraCharts.XYDiagramDefaultPane (DevExpress WinForms): the first pane of an XY diagram.
namespace DevExpress.XtraCharts
{
    public class XYDiagramDefaultPane : XYDiagramPaneBase
    {
    }
}
