// Stand-in for DevExpress.XtraCharts.NumericOptions (DevExpress WinForms): how numbers are written: format and decimals.
namespace DevExpress.XtraCharts
{
    public class NumericOptions
    {
        public NumericOptions()
        {
            Precision = 2;
        }

        public NumericFormat Format { get; set; }
        public int Precision { get; set; }

        /// <summary>Writes a value in the format and precision.</summary>
        public string ValueFormat(double aValue)
        {
            switch (Format)
            {
                case NumericFormat.Percent: return aValue.ToString("P" + Precision);
                case NumericFormat.Number: return aValue.ToString("N" + Precision);
                case NumericFormat.Fixed: return aValue.ToString("F" + Precision);
                case NumericFormat.Currency: return aValue.ToString("C" + Precision);
                case NumericFormat.Scientific: return aValue.ToString("E" + Precision);
                default: return aValue.ToString("G");
            }
        }
    }
}
