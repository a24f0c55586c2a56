// Stand-in for DevExpress.XtraCharts.XYDiagramPaneBase (DevExpress WinForms): a pane of an XY diagram; panes share the height by Weight.
namespace DevExpress.XtraCharts
{
    public class XYDiagramPaneBase
    {
        public XYDiagramPaneBase()
        {
            Weight = 1;
        }

        public string Name { get; set; }
        public System.Drawing.Color BackColor { get; set; }
        public double Weight { get; set; }

        /// <summary>Bounds the pane was last drawn in; read by name through reflection, as in DevExpress.</summary>
        internal System.Drawing.Rectangle? lastMappingBounds;
    }
}
