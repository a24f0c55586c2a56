namespace OlapFramework.Olap {
	/// <summary>
	/// Describes the validation result of the <see cref="OlapFramework.Olap.ServerProperties"/>
	/// </summary>
	public enum ServerPropertiesValidationResult {
		/// <summary>
		/// Indicates that all properties satisfy essential version of the Analysis Server
		/// </summary>
		spvrSuccess,
		/// <summary>
		/// Indicates that at least one property can be essentially supported only by AS2005-SP2
		/// </summary>
		spvrSQLSP2Needed,
	}
}
