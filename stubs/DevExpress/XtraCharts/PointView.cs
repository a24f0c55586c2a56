// Stand-in for DevExpress.XtraCharts.PointView (DevExpress WinForms): what a point label or legend item shows.
namespace DevExpress.XtraCharts
{
    public enum PointView { Values, Argument, ArgumentAndValues, SeriesName, SeriesNameAndValues, Undefined }
}
