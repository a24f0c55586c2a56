namespace OlapFramework.Business.Filter {
	/// <summary>
	/// Available filters in 'Advanced Slicer Filter' Editor.
	/// </summary>
	public enum FilterComparison {
		/// <summary>
		/// No comparison chosen.
		/// </summary>
		fcNone = 0,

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
