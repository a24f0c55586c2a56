// Stand-in for DevExpress.XtraCharts.CustomAxisLabel (DevExpress WinForms): a label placed at an argument of the X axis.
namespace DevExpress.XtraCharts
{
    public class CustomAxisLabel
    {
        public CustomAxisLabel()
        {
        }

        public CustomAxisLabel(string aName, object aAxisValue)
        {
            Name = aName;
            AxisValue = aAxisValue;
        }

        public string Name { get; set; }
        public object AxisValue { get; set; }
    }
}
