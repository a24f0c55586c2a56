/*
 * Where a node goes relative to a target: inside, before or after.
 */
namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
	public enum NodePosition
	{
		Inside,
		Before,
		After
	}
}
