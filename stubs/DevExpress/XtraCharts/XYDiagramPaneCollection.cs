// Stand-in for DevExpress.XtraCharts.XYDiagramPaneCollection (DevExpress WinForms): the added panes of an XY diagram.
using System.Collections.ObjectModel;

namespace DevExpress.XtraCharts
{
    public class XYDiagramPaneCollection : Collection<XYDiagramPane>
    {
    }
}
