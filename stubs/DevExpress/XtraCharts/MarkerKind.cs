// Stand-in for DevExpress.XtraCharts.MarkerKind (DevExpress WinForms): the shape of point markers.
namespace DevExpress.XtraCharts
{
    public enum MarkerKind { Square, Diamond, Triangle, InvertedTriangle, Circle, Plus, Cross, Star, Pentagon, Hexagon }
}
