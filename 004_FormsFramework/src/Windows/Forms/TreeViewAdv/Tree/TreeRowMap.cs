/*
 * Maps visible row numbers to tree nodes through a tree of TreeRowMapItem entries under a root
 * that has no node. Each node is attached beneath its parent's entry, and counting and row lookup
 * are passed to the root.
 */
using System.Collections.Generic;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
	public class TreeRowMap : IEnumerable<TreeNodeAdv>
	{
		private TreeRowMapItem _root = new TreeRowMapItem();

		public TreeRowMap()
		{
		}

		public int Count
		{
			get
			{
				lock(this)
					return _root.Count;
			}
		}

		public void Clear()
		{
			// The new root is marked expanded so that rows added below it are counted. The root
			// created at construction is not, so rows added before the first Clear are not
			// counted.
			_root = new TreeRowMapItem();
			_root.Expanded = true;
		}

		public void Add(TreeNodeAdv aNode)
		{
			lock(this)
			{
				// A node whose parent has no map entry, such as a top-level node, goes directly
				// under the root.
				TreeRowMapItem parent = aNode.Parent.TreeRowMapItem;
				if (parent == null)
					parent = _root;
				parent.Add(aNode);
			}
		}

		public TreeNodeAdv this[int aIndex]
		{
			get
			{
				lock(this)
				{
					TreeRowMapItem item = _root[aIndex];
					return item == null ? null : item.Node;
				}
			}
		}

        #region IEnumerable<TreeNodeAdv> Members

        IEnumerator<TreeNodeAdv> IEnumerable<TreeNodeAdv>.GetEnumerator()
        {
            return _root.ChildrenGet().GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<TreeNodeAdv>)this).GetEnumerator();
        }

        #endregion

    }
}
