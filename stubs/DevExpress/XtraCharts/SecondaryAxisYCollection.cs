// Stand-in for DevExpress.XtraCharts.SecondaryAxisYCollection (DevExpress WinForms): the secondary Y axes of an XY diagram.
using System.Collections.ObjectModel;

namespace DevExpress.XtraCharts
{
    public class SecondaryAxisYCollection : Collection<SecondaryAxisY>
    {
    }
}
