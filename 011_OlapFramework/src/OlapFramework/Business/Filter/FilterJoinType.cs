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
		/// <summary>
		/// Applies the filters one after another.
		/// </summary>
		fjtAfter,
	}
}
