namespace OlapFramework.Business.Filter {
	/// <summary>
	/// The different types of filter condition value.
	/// </summary>
	public enum FilterConditionValueType {
		/// <summary>
		/// Type of the filter condition value is FilterComparison type.
		/// </summary>
		fcvtComparisonType = 0x01000000,

		/// <summary>
		/// It is used for forming specific ComparisonMask.
		/// </summary>
		fcvtUnsigned = 0x02000000,
	}
}
