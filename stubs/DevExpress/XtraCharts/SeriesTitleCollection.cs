// Stand-in for DevExpress.XtraCharts.SeriesTitleCollection (DevExpress WinForms): the titles of a pie.
using System.Collections.ObjectModel;

namespace DevExpress.XtraCharts
{
    public class SeriesTitleCollection : Collection<SeriesTitle>
    {
    }
}
