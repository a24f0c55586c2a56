/*
 * Type-to-search behaviour option: none, standard or continuous mode.
 */
namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
	public enum IncrementalSearchMode
	{
		None,
		Standard,
		Continuous
	}
}
