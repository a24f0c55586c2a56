namespace OlapFramework.Business.CalculatedMembers {
    /// <summary>
    /// Function options for 'Period To Date' calculated member.
    /// </summary>
    public enum OperationType {
        /// <summary>
        /// Total.
        /// </summary>
        otTotal = 0,
        /// <summary>
        /// Average.
        /// </summary>
        otAverage = 1,
	}
}
