namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// Contains possible values for the Distribution properties.
    /// </summary>
    public static class MiningStructureColumnDistributions
    {
        /// <summary>
        /// Indicates the distribution is Normal.
        /// </summary>
        public const string Normal = "Normal";

        /// <summary>
        /// Indicates the distribution is Uniform.
        /// </summary>
        public const string Uniform = "Uniform";

        /// <summary>
        /// Gets a string array that lists all known values.
        /// </summary>
        public static string[] AllValues
        {
            get
            {
                // A new array is built on each call, with Normal always first and Uniform second.
                string[] values = new string[2];
                values[0] = MiningStructureColumnDistributions.Normal;
                values[1] = MiningStructureColumnDistributions.Uniform;
                return values;
            }
        }
    }
}
