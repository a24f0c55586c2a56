using System.Windows.Forms;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
	/// <summary>
	/// Input state of a tree: the tree hands it every key and mouse event until it is replaced.
	/// </summary>
	internal abstract class TreeControlBase
	{
		private TreeViewAdv _tree;

		public TreeControlBase(TreeViewAdv aTree)
		{
			_tree = aTree;
		}

		public TreeViewAdv Tree
		{
			get { return _tree; }
		}

		public abstract void KeyDown(KeyEventArgs args);

		public abstract void MouseDown(TreeNodeAdvMouseEventArgs args);

		public abstract void MouseUp(TreeNodeAdvMouseEventArgs args);

		/// <summary>
		/// Returns true when the move was handled and the cursor is left to the state.
		/// </summary>
		public virtual bool MouseMove(MouseEventArgs args)
		{
			return false;
		}

		public virtual void DoubleClick(TreeNodeAdvMouseEventArgs args)
		{
		}
	}
}
