namespace OlapFramework.Business.Filter {
	/// <summary>
	/// Available filters in 'Advanced Slicer Filter' Editor.
	/// </summary>
	public enum FilterComparison {
		/// <summary>
		/// Available in numeric levels.
		/// </summary>
		fcNumber = 0x130000,

		/// <summary>
		/// Available in text and date levels.
		/// </summary>
		fcText = 0x250000,

		/// <summary>
		/// Available in text and date levels..
		/// </summary>
		fcDate = 0x460000,
	}
}
