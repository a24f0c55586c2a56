// SortOrderType is declared in SortOrderClass.cs (with its StringValue captions); this copy stays out of the build.
#if SORT_ORDER_TYPE_DUPLICATE
namespace OlapFramework.Business.Sorting {
	/// <summary>
	/// Available orders in 'Sorting Options' Editor.
	/// </summary>
	public enum SortOrderType { 
		/// <summary>
		/// Sorts on over properties.
		/// </summary>
		sotProperty,

		/// <summary>
		/// Sorts on over measures.
		/// </summary>
		sotMeasure,

		/// <summary>
		/// Sorts on over custom expression.
		/// </summary>
		sotMDX,
	}
}
#endif
