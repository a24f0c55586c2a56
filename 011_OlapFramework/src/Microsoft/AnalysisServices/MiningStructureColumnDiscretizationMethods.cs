namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// Contains possible values for the discretization methods.
    /// </summary>
    public static class MiningStructureColumnDiscretizationMethods
    {
        /// <summary>
        /// Indicates the default method is Automatic.
        /// </summary>
        public const string Automatic = "Automatic";

        /// <summary>
        /// Indicates that the discretization is made using Clusters.
        /// </summary>
        public const string Clusters = "Clusters";

        /// <summary>
        /// Indicates the methods is Equal Areas.
        /// </summary>
        public const string EqualAreas = "EqualAreas";

        /// <summary>
        /// Indicates the methods is Equal Ranges.
        /// </summary>
        public const string EqualRanges = "EqualRanges";

        /// <summary>
        /// Indicates that the discretization is made using Thresholds.
        /// </summary>
        public const string Thresholds = "Thresholds";

        /// <summary>
        /// Gets a string array that lists all known values.
        /// </summary>
        public static string[] AllValues
        {
            get
            {
                // A new array is built on each get. The order here (Automatic, EqualAreas,
                // Clusters, Thresholds, EqualRanges) differs from the declaration order, and
                // callers indexing the result see this order.
                string[] values = new string[5];
                values[0] = MiningStructureColumnDiscretizationMethods.Automatic;
                values[1] = MiningStructureColumnDiscretizationMethods.EqualAreas;
                values[2] = MiningStructureColumnDiscretizationMethods.Clusters;
                values[3] = MiningStructureColumnDiscretizationMethods.Thresholds;
                values[4] = MiningStructureColumnDiscretizationMethods.EqualRanges;
                return values;
            }
        }
    }
}
