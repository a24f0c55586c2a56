// Stand-in for DevExpress.XtraCharts.CustomAxisLabelCollection (DevExpress WinForms): the custom labels of an axis.
using System.Collections.ObjectModel;

namespace DevExpress.XtraCharts
{
    public class CustomAxisLabelCollection : Collection<CustomAxisLabel>
    {
    }
}
