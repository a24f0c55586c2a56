using System;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
	/// <summary>
	/// Model change data: the parent path plus the changed child objects and, when known, their
	/// indices under that parent.
	/// </summary>
	public class TreeModelEventArgs : TreePathEventArgs
	{
		private object[] _children;
		private int[] _indices;

		public TreeModelEventArgs(TreePath parent, object[] children)
			: this(parent, null, children)
		{
		}

		public TreeModelEventArgs(TreePath parent, int[] indices, object[] children)
			: base(parent)
		{
			if (children == null)
				throw new ArgumentNullException();
			_indices = indices;
			_children = children;
		}

		public object[] Children
		{
			get { return _children; }
		}

		public int[] Indices
		{
			get { return _indices; }
		}
	}
}
