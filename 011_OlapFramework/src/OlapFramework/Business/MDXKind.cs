namespace OlapFramework.Business {
	/// <summary>
	/// Specifies the kinds of generated MDX statements.
	/// </summary>
	public enum MDXKind {
		/// <summary>
		/// MDX Main.
		/// </summary>
		mdxMain = 0,
		/// <summary>
		/// MDX Parent.
		/// </summary>
		mdxParent = 1,
		/// <summary>
		/// MDX Highlight.
		/// </summary>
		mdxHighlight = 2,
		/// <summary>
		/// MDX Children.
		/// </summary>
		mdxChildren = 3,
		/// <summary>
		/// MDX Create Set.
		/// </summary>
		mdxCreateSet = 4,
		/// <summary>
		/// MDX Drop Sets.
		/// </summary>
		mdxDropSets = 5,
	}
}
