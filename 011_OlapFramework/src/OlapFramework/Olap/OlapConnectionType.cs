namespace OlapFramework.Olap {
	/// <summary>
    /// Specifies the possible types of connections used in OlapFramework.
	/// </summary>
	public enum OlapConnectionType {
		/// <summary>
		/// Connection is not opened.
		/// </summary>
		octUnknown,
        /// <summary>
		/// Connection is opened over an Analysis Server.
        /// </summary>
		octAS,
        /// <summary>
		/// Connection is opened over a local cube.
        /// </summary>
		octLocalCube,
	}
}
