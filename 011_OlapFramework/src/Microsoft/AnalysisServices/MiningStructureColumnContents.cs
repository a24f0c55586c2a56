using System;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// Contains possible values for the content type of a mining structure column.
    /// </summary>
    public static class MiningStructureColumnContents
    {
        /// <summary>
        /// Indicates a column type is continuous.
        /// </summary>
        public const string Continuous = "Continuous";
        /// <summary>
        /// Indicates a column types is cyclical.
        /// </summary>
        public const string Cyclical = "Cyclical";
        /// <summary>
        /// Indicates a column types is discrete.
        /// </summary>
        public const string Discrete = "Discrete";
        /// <summary>
        /// Indicates a column types is discretized.
        /// </summary>
        public const string Discretized = "Discretized";
        /// <summary>
        /// Indicates a column types is key.
        /// </summary>
        public const string Key = "Key";
        /// <summary>
        /// Indicates a column types is keySequence.
        /// </summary>
        public const string KeySequence = "Key Sequence";
        /// <summary>
        /// Indicates a column types is keyTime.
        /// </summary>
        public const string KeyTime = "Key Time";
        /// <summary>
        /// Indicates a column types is ordered.
        /// </summary>
        public const string Ordered = "Ordered";
        /// <summary>
        /// Indicates a column types is probability.
        /// </summary>
        public const string Probability = "Probability";
        /// <summary>
        /// Indicates a column types is probabilityStdDev.
        /// </summary>
        public const string ProbabilityStdDev = "ProbabilityStdDev";
        /// <summary>
        /// Indicates a column types is probabilityVariance.
        /// </summary>
        public const string ProbabilityVariance = "ProbabilityVariance";
        /// <summary>
        /// Indicates a column types is stdDev.
        /// </summary>
        public const string StdDev = "StdDev";
        /// <summary>
        /// Indicates a column types is support.
        /// </summary>
        public const string Support = "Support";
        /// <summary>
        /// Indicates a column types is variance.
        /// </summary>
        public const string Variance = "Variance";

        /// <summary>
        /// Gets an array of <see cref="String"/> values that provide the standard column content types for the specified column data type.
        /// </summary>
        /// <param name="columnType">Value of <see cref="MiningStructureColumnTypes"/> that specifies the column data type.</param>
        /// <returns>An array of <see cref="String"/> values that provide the standard column content types for the columnType of the column.</returns>
        public static string[] GetStandardContents(string columnType)
        {
            // All type comparisons are case-insensitive and use the invariant culture, so
            // "boolean" matches as well. A Boolean column offers only Discrete.
            if (string.Compare(columnType, MiningStructureColumnTypes.Boolean, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                string[] values = new string[1];
                values[0] = MiningStructureColumnContents.Discrete;
                return values;
            }
            else if (string.Compare(columnType, MiningStructureColumnTypes.Text, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                // Text columns cannot be Continuous, Ordered, Cyclical or Discretized; only
                // Discrete is offered.
                return new string[] { MiningStructureColumnContents.Discrete };
            }
            else if ((string.Compare(columnType, MiningStructureColumnTypes.Double, true, System.Globalization.CultureInfo.InvariantCulture) == 0) ||
                (string.Compare(columnType, MiningStructureColumnTypes.Long, true, System.Globalization.CultureInfo.InvariantCulture) == 0))
            {
                // Double and Long share the widest list. Discrete is always first, as it is for
                // every recognised type.
                return new string[] { MiningStructureColumnContents.Discrete, MiningStructureColumnContents.Continuous, MiningStructureColumnContents.Discretized, MiningStructureColumnContents.Ordered, MiningStructureColumnContents.Cyclical };
            }
            else if (string.Compare(columnType, MiningStructureColumnTypes.Date, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                // A Date column is offered Continuous but not Ordered or Cyclical.
                return new string[] { MiningStructureColumnContents.Discrete, MiningStructureColumnContents.Continuous, MiningStructureColumnContents.Discretized };
            }

            // Any other type, including an unrecognised one, gives an empty array rather than
            // null.
            return new string[0];
        }

        /// <summary>
        /// Gets an array of <see cref="String"/> values that provide key column content types used for holdout. 
        /// </summary>
        public static string[] KeyHoldoutContents 
        {
            get
            {
                // A new array is built on each call, so a caller may change it without affecting
                // other callers.
                string[] values = new string[2];
                values[0] = MiningStructureColumnContents.Key;
                values[1] = MiningStructureColumnContents.KeySequence;
                return values;
            }
        }
        
        /// <summary>
        /// Gets an array of <see cref="String"/> values that provide the standard key column content types.
        /// </summary>
        public static string[] KeyStandardContents
        {
            get
            {
                // KeyTime appears only in this list, not in KeyHoldoutContents. A new array is
                // built on each call.
                string[] values = new string[3];
                values[0] = MiningStructureColumnContents.Key;
                values[1] = MiningStructureColumnContents.KeySequence;
                values[2] = MiningStructureColumnContents.KeyTime;
                return values;
            }
        }
    }
}
