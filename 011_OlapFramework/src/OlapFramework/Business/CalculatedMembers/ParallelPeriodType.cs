namespace OlapFramework.Business.CalculatedMembers {
    /// <summary>
    /// Function options for 'Parallel Period' calculated member.
    /// </summary>
	public enum ParallelPeriodType {
        /// <summary>
        /// Value.
        /// </summary>
        pptValue = 0,
        /// <summary>
        /// Growth (Difference).
        /// </summary>
        pptGrowth = 1,
        /// <summary>
        /// Growth, percent change.
        /// </summary>
        pptGrowthPercent = 2,
	}
}
