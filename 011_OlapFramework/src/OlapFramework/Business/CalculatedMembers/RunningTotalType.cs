namespace OlapFramework.Business.CalculatedMembers {
    /// <summary>
    /// Function options for 'Running Total' calculated member.
    /// </summary>
    public enum RunningTotalType {
        /// <summary>
		/// All.
        /// </summary>
        rttAll = 0,
        /// <summary>
		/// Last Hierarchy.
        /// </summary>
        rttLastHierarchy = 1,
	}
}
