namespace OlapFramework.Olap {
	/// <summary>
	/// Specifies the possible types of connections used in OlapFramework.
	/// </summary>
	public enum OlapConnectionMode{
		/// <summary>
		/// Specifies connection over database specified in the connection string.
		/// </summary>
		ocmSpecified,
		/// <summary>
		/// Specifies direct connection with no any initial catalog.
		/// </summary>
		ocmDirect
	}
}
