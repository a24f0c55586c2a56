namespace OlapFramework.Business.Filter {
	/// <summary>
	/// Available filter conditions.
	/// </summary>
	public enum FilterCondition {
		/// <summary>
		/// No condition chosen.
		/// </summary>
		fcNone = 0,

		/// <summary>
		/// Bit of the conditions whose parameters are values of the compared kind (Equal to Between, Top/Bottom Sum).
		/// </summary>
		fcNumber = 0x1000000,

		/// <summary>
		/// Available filter for measure. Makes a 'Top Count' filter.
		/// </summary>
		fcTopCount = 0x2770000,

		/// <summary>
		/// Available filter for measure. Makes a 'Bottom Count' filter.
		/// </summary>
		fcBottomCount = 0x2770001,

		/// <summary>
		/// Available filter for measure. Makes a 'Top Sum' filter.
		/// </summary>
		fcTopSum = 0x1130002,

		/// <summary>
		/// Available filter for measure. Makes a 'Bottom Sum' filter.
		/// </summary>
		fcBottomSum = 0x1130003,

		/// <summary>
		/// Available filter for measure. Makes a 'Top Percent' filter.
		/// </summary>
		fcTopPercent = 0x130004,

		/// <summary>
		/// Available filter for measure. Makes a 'Bottom Percent' filter.
		/// </summary>
		fcBottomPercent = 0x130005,

		/// <summary>
		/// Available filter for measure. Makes a 'Equal' filter.
		/// </summary>
		fcEqual = 0x1770006,

		/// <summary>
		/// Available filter for measure. Makes a 'Not Equal' filter.
		/// </summary>
		fcNotEqual = 0x1770007,

		/// <summary>
		/// Available filter for measure. Makes a 'Greater' filter.
		/// </summary>
		fcGreater = 0x1770008,

		/// <summary>
		/// Available filter for measure. Makes a 'Greater Or Equal' filter.
		/// </summary>
		fcGreaterOrEqual = 0x1770009,
		
		/// <summary>
		/// Available filter for measure. Makes a 'Less' filter.
		/// </summary>
		fcLess = 0x177000a,

		/// <summary>
		/// Available filter for measure. Makes a 'Less Or Equal' filter.
		/// </summary>
		fcLessOrEqual = 0x177000b,
		
		/// <summary>
		/// Available filter for measure. Makes a 'Between' filter.
		/// </summary>
		fcBetween = 0x177000c,

		/// <summary>
		/// Available filter for properties with text type. Makes a 'Mask' filter.
		/// </summary>
		fcMask = 0x25000D,
		/// <summary>
		/// Available filter for properties with text type. Makes a 'Not Mask' filter.
		/// </summary>
		fcNotMask = 0x25000E,
	}
}
