/*
 * An ordered chain of objects, from the first node to the last, held in an array. An empty path
 * returns null for both FirstNode and LastNode.
 */
namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
	public class TreePath
	{
		public static readonly TreePath Empty = new TreePath();
		private object[] _path;

		public TreePath()
		{
			_path = new object[] { };
		}

		public TreePath(object node)
		{
			_path = new object[] { node };
		}

		/// <summary>
		/// Keeps the given array itself, so later changes to that array show in the path.
		/// </summary>
		public TreePath(object[] path)
		{
			_path = path;
		}

		/// <summary>
		/// Copies the parent's items and appends node, so parent [A, B] gives [A, B, node].
		/// </summary>
		public TreePath(TreePath parent, object node)
		{
			_path = new object[parent.FullPath.Length + 1];
			for (int i = 0; i < _path.Length - 1; i++)
				_path[i] = parent.FullPath[i];
			_path[_path.Length - 1] = node;
		}

		public object[] FullPath
		{
			get { return _path; }
		}

		public object LastNode
		{
			get
			{
				if (_path.Length > 0)
					return _path[_path.Length - 1];
				else
					return null;
			}
		}

		public object FirstNode
		{
			get
			{
				if (_path.Length > 0)
					return _path[0];
				else
					return null;
			}
		}

		public bool IsEmpty()
		{
			return _path.Length == 0;
		}
	}
}
