namespace OlapFramework.Olap.Attributes {
	/// <summary>
	/// Source of initialization for an OlapItem 
	/// </summary>
	public enum InitSource {
		/// <summary>
		/// Source is not defined yet.
		/// </summary>
		srcUndefined,
		/// <summary>
		/// Source is result from execute dataportal command for target OlapItem.
		/// </summary>
		srcDataPortalResult,
		/// <summary>
		/// Source is the collection result from parent OlapItem.
		/// </summary>
		srcOwnerCollection
	}
}
