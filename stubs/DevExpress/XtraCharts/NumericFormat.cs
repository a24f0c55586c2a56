// Stand-in for DevExpress.XtraCharts.NumericFormat (DevExpress WinForms): how values are written.
namespace DevExpress.XtraCharts
{
    public enum NumericFormat { General, Scientific, Fixed, Currency, Percent, Number }
}
