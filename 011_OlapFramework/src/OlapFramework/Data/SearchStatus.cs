namespace OlapFramework.Data {
	/// <summary>
	/// Represents current item search status in the context of the OlapItemCollection search.
	/// </summary>
	public enum SearchStatus {
		/// <summary>
		/// Item is not a part of the search. (See <see cref="OlapFramework.Common.OlapItemCollectionBase.SearchResults" /> for details)
		/// </summary>
		None = 0,

		/// <summary>
		/// Item is a search shadow. (See <see cref="OlapFramework.Common.OlapItemCollectionBase.SearchResults" /> for details)
		/// </summary>
		Shadow,

		/// <summary>
		/// Item is a valid search match. (See <see cref="OlapFramework.Common.OlapItemCollectionBase.SearchResults" /> for details)
		/// </summary>
		Match,

		/// <summary>
		/// Item is the current search match. (See <see cref="OlapFramework.Common.OlapItemCollectionBase.SearchResults" /> for details)
		/// </summary>
		Current,
	}
}
