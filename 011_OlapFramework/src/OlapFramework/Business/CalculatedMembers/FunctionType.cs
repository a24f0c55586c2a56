namespace OlapFramework.Business.CalculatedMembers {
    /// <summary>
    /// Function options for 'Relationship' calculated member.
    /// </summary>
    public enum FunctionType {
        /// <summary>
        /// Aggregate.
        /// </summary>
        ftAggregate = 0,
        /// <summary>
        /// Sum.
        /// </summary>
        ftSum = 1,
        /// <summary>
        /// Average.
        /// </summary>
        ftAverage = 2,
	}
}
