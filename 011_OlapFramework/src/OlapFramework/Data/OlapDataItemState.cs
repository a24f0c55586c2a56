namespace OlapFramework.Data {
	/// <summary>
	/// Show the state of measure in cellset
	/// </summary>
	public enum OlapDataItemState {
		/// <summary>
		/// Measure is valid number.
		/// </summary>
		odisNumber,
		/// <summary>
		/// Measure is NaN.
		/// </summary>
		odisNaN,
		/// <summary>
		/// Measure is positive infinity.
		/// </summary>
		odisPositiveInfinity,
		/// <summary>
		/// Measure is negative infinity.
		/// </summary>
		odisNegativeInfinity,
		/// <summary>
		/// Measure is an error.
		/// </summary>
		odisError,
		/// <summary>
		/// Measure is total
		/// </summary>
		odisTotal,
		/// <summary>
		/// Measure is valid dateTime
		/// </summary>
		odisDateTime,
		/// <summary>
		/// strig
		/// </summary>
		odisString,
		/// <summary>
		/// Out of range
		/// </summary>
		odisOutOfRange
	}
}
