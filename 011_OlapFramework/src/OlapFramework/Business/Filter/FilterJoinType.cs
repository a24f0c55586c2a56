namespace OlapFramework.Business.Filter {
	/// <summary>
	/// Available joins in 'Advanced Slicer Filter' Editor.
	/// </summary>
	public enum FilterJoinType {
		/// <summary>
		/// Intersects.
		/// </summary>
		fjtAnd,
		/// <summary>
		/// Unifies.
		/// </summary>
		fjtOr,
		/// <summary>
		/// Except.
		/// </summary>
		fjtExcept,
	}
}
