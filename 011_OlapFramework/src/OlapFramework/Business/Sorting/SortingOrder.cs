namespace OlapFramework.Business.Sorting {
	/// <summary>
	/// Sorting order
	/// </summary>
	public enum SortingOrder {
		/// <summary>
		///  Ascending sort using the order in which the members appear in the level definition.
		/// </summary>
		sooASC = 0,
		/// <summary>
		/// Descending sort using the order in which the members appear in the level definition.
		/// </summary>
		sooDESC,
		/// <summary>
		/// Ascending sort using the breaking members.
		/// </summary>
		sooBASC	,
		/// <summary>
		/// Descending sort using the breaking members.
		/// </summary>
		sooBDESC,
	}
}
