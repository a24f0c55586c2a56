/*
 * Event data carrying one TreePath; the parameterless constructor supplies a new empty path, and
 * the other rejects null.
 */
using System;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
	public class TreePathEventArgs : EventArgs
	{
		private TreePath _path;

		public TreePathEventArgs()
		{
			_path = new TreePath();
		}

		public TreePathEventArgs(TreePath path)
		{
			if (path == null)
				throw new ArgumentNullException();

			_path = path;
		}

		public TreePath Path
		{
			get { return _path; }
		}
	}
}
