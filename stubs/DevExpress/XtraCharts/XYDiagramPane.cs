// Stand-in for DevExpress.XtraCharts.XYDiagramPane (DevExpress WinForms): an added pane of an XY diagram.
namespace DevExpress.XtraCharts
{
    public class XYDiagramPane : XYDiagramPaneBase
    {
    }
}
