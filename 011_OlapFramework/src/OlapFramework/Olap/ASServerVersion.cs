namespace OlapFramework.Olap {
	/// <summary>
	/// Specifies the possible versions of the Analysis Services Servers.
	/// </summary>
	public enum ASServerVersion{
		/// <summary>
		/// 2000.
		/// </summary>
		as2000,
		/// <summary>
		/// 2005/2008/R2.
		/// </summary>
		as2005,
		/// <summary>
		/// 2012 tabular model.
		/// </summary>
		Version2012Tabular,
		/// <summary>
		/// Server type is not detected.
		/// </summary>
		asUnknown = 15
	}
}
