using System;
using DevExpress.XtraCharts;

namespace OlapFormsFramework.Windows.Forms.Grid.Charting
{
    /// <summary>
    /// Measure of the chart: its format string and the sum and minimum of its values.
    /// </summary>
    internal class MeasureInfo
    {
        #region Private variables

        private readonly string fID;

        private readonly string fFormatString;

        private decimal fSum;

        private decimal? fMinValue;

        #endregion

        #region Constructors, destructors

        /// <summary>
        /// Constructor of the MeasureInfo class.
        /// </summary>
        /// <param name="aID">Measure ID.</param>
        /// <param name="aFormatString">OLAP format string of the measure ("Percent", "Currency", "#,##0.00" …).</param>
        public MeasureInfo(string aID, string aFormatString)
        {
            fID = aID;
            fFormatString = aFormatString ?? string.Empty;
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Adds a value of the measure.
        /// </summary>
        public void Sum(decimal aValue)
        {
            fSum += aValue;
            if (fMinValue == null || aValue < fMinValue)
                fMinValue = aValue;
        }

        /// <summary>
        /// Returns true, when the measure has a format string other than the general ones.
        /// </summary>
        public bool HasOwnFormat()
        {
            return fFormatString.Length > 0 && fFormatString != "Standard" && fFormatString != "General Number";
        }

        /// <summary>
        /// Returns true, when the measure is formatted as percentage.
        /// </summary>
        public bool IsPercent()
        {
            return fFormatString == "Percent" || fFormatString.Contains("%");
        }

        /// <summary>
        /// Returns the axis number format matching the format string.
        /// </summary>
        public NumericFormat NumericFormatGet()
        {
            if (IsPercent())
                return NumericFormat.Percent;
            if (fFormatString == "Currency" || fFormatString.IndexOfAny(new char[] { '$', '€', '£' }) >= 0)
                return NumericFormat.Currency;
            if (fFormatString == "Scientific")
                return NumericFormat.Scientific;
            return NumericFormat.Number;
        }

        /// <summary>
        /// Returns the number of decimals of the format string ("#,##0.00" gives 2).
        /// </summary>
        public int PrecisionGet()
        {
            if (fFormatString == "Percent" || fFormatString == "Currency" || fFormatString == "Fixed")
                return 2;
            int point = fFormatString.IndexOf('.');
            int precision = 0;
            if (point >= 0)
                for (int i = point + 1; i < fFormatString.Length && (fFormatString[i] == '0' || fFormatString[i] == '#'); i++)
                    precision++;
            return precision;
        }

        /// <summary>
        /// Returns the smallest value added, or 0 when none was added.
        /// </summary>
        public decimal MinValueGet()
        {
            return fMinValue ?? 0;
        }

        #endregion
    }
}
