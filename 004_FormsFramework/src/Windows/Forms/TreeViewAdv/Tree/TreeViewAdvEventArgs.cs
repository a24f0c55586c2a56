using System;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
	/// <summary>
	/// Names the node an expand or collapse happens to.
	/// </summary>
	public class TreeViewAdvEventArgs : EventArgs
	{
		private TreeNodeAdv _node;

		public TreeViewAdvEventArgs(TreeNodeAdv node)
		{
			_node = node;
		}

		public TreeNodeAdv Node
		{
			get { return _node; }
		}
	}
}
