// Stand-in for DevExpress.XtraCharts.SeriesPoint (DevExpress WinForms): an argument with its values; an empty point is not drawn.
namespace DevExpress.XtraCharts
{
    public class SeriesPoint
    {
        public SeriesPoint(object aArgument) : this(aArgument, new double[0])
        {
            IsEmpty = true;
        }

        public SeriesPoint(object aArgument, params double[] aValues)
        {
            Argument = (aArgument == null) ? string.Empty : aArgument.ToString();
            Values = aValues ?? new double[0];
            IsEmpty = Values.Length == 0;
        }

        public string Argument { get; set; }
        public double[] Values { get; set; }
        public bool IsEmpty { get; set; }
        public object Tag { get; set; }

        internal double Value
        {
            get { return (IsEmpty || Values.Length == 0) ? 0 : Values[0]; }
        }
    }
}
