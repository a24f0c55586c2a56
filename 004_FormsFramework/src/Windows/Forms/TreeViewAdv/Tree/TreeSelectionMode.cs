/*
 * Selection rule: one node, many nodes, or many nodes sharing one parent.
 */
namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
	public enum TreeSelectionMode
	{
		Single,
		Multi,
		MultiSameParent
	}
}
