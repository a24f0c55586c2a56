namespace OlapFramework.Business.CalculatedMembers {
    /// <summary>
    /// Function options for 'Growth' calculated member.
    /// </summary>
    public enum GrowthType {
        /// <summary>
        /// Growth Absolute.
        /// </summary>
        gtAbsolute = 0,
        /// <summary>
        /// Growth Percent.
        /// </summary>
        gtPercent = 1,
	}
}
