// Stand-in for DevExpress.XtraCharts.ResolveOverlappingOptions (DevExpress WinForms): how overlapping labels are moved apart.
namespace DevExpress.XtraCharts
{
    public class ResolveOverlappingOptions
    {
        public int Indent { get; set; }
        public bool ResolveOverlapping { get; set; }
    }
}
