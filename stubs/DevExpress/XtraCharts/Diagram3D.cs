// Stand-in for DevExpress.XtraCharts.Diagram3D (DevExpress WinForms): a diagram of 3D series, drawn flat; rotation and zoom are held.
namespace DevExpress.XtraCharts
{
    public class Diagram3D : Diagram
    {
        public bool RuntimeRotation { get; set; }
        public bool RuntimeZooming { get; set; }
    }
}
