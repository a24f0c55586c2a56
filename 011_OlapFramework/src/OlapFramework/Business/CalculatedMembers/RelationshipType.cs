namespace OlapFramework.Business.CalculatedMembers {
    /// <summary>
    /// Function options for 'Relationship' calculated member.
    /// </summary>
    public enum RelationshipType {
        /// <summary>
		/// Ratio of Other Measure.
        /// </summary>
        rtRatioOfOtherMeasure = 0,
        /// <summary>
		/// Ratio of Sum Over.
        /// </summary>
        rtRatioOfSumOver = 1,
        /// <summary>
		/// Ratio of Parent Member.
        /// </summary>
        rtRatioOfParentMember = 2,
        /// <summary>
		/// Difference.
        /// </summary>
        rtDifference = 3,
        /// <summary>
		/// Percent of Difference.
        /// </summary>
        rtPercentOfDifference = 4,
        /// <summary>
		/// Percent Markup.
        /// </summary>
        rtPercentMarkup = 5,
	}
}
