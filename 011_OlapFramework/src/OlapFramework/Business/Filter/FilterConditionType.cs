namespace OlapFramework.Business.Filter {
	/// <summary>
	/// Kinds of filter condition.
	/// </summary>
	public enum FilterConditionType {
		/// <summary>
		/// Filter on measure value.
		/// </summary>
		fctMeasureValue,

		/// <summary>
		/// Filter on property.
		/// </summary>
		fctProperty,

		/// <summary>
		/// Filter on mdx expression.
		/// </summary>
		fctMDX,
	}
}
