namespace OlapFramework.Olap {
	/// <summary>
	/// Describes the isolation type of updating.
	/// </summary>
	public enum UpdateIsolationLevel {
		/// <summary>
		/// Updating is not supported
		/// </summary>
		NotSupported,
		/// <summary>
		/// Updating is isolated
		/// </summary>
		uilIsolated,
		/// <summary>
		/// Updating is not isolated
		/// </summary>
		uilNotIsolated
	}
}
