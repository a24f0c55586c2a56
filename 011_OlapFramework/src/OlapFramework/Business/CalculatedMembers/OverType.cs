namespace OlapFramework.Business.CalculatedMembers {
    /// <summary>
	/// Function options for 'Function Over Set' calculated member.
    /// </summary>
    public enum OverType {
        /// <summary>
		/// Over Rows.
        /// </summary>
        otRows = 0,
        /// <summary>
		/// Over Columns.
        /// </summary>
        otColumns = 1,
        /// <summary>
		/// Over Table.
        /// </summary>
        otTable = 2,
	}
}
