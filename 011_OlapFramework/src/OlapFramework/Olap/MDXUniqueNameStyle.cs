namespace OlapFramework.Olap {
	/// <summary>
	/// Describes the parts of unique name which will compose MDX.
	/// </summary>
	public enum MDXUniqueNameStyle {
		/// <summary>
		/// Default value. AS2000-compatible for Microsoft AS2000 with SP4 and AS2005;
		/// available from the COM driver for Microsoft AS2000 with SP3.
		/// </summary>
		unsDefault = 0,
		/// <summary>
		/// Uses only keys for unique name creation. NameColumn is used for dimension parents.
		/// </summary>
		unsKeyPath = 1,
		/// <summary>
		/// Uses keys in dimension tables and names in parent levels.
		/// </summary>
		unsNamePath = 2,
		/// <summary>
		/// Produces a unique name that can be used in MDX statements in Analysis Services 2000.
		/// </summary>
		unsAS2000Compatible = 3
	}
}
