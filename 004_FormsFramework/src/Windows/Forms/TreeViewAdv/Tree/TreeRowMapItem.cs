/*
 * One entry in a row-map tree: it links a tree node to its parent and child entries and keeps
 * Count, the number of visible rows beneath it. Adding, removing, clearing and expanding or
 * collapsing push Count changes up through every ancestor, and the expanded state follows the
 * node's Expanding and Collapsing events. Row is the entry's index among its siblings;
 * CalculatedRowCount and the indexer combine it with sibling Counts to locate rows, with the root
 * at -1.
 */
using System;
using System.Collections.Generic;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
    public class TreeRowMapItem
    {
        #region Private members
        private TreeNodeAdv mNode;
        private List<TreeRowMapItem> mChildren;
        /// <summary>
        /// Cleared in Add once any non-leaf child arrives, and never set back to true.
        /// </summary>
        private bool mFullyVisible = true;
        private int mHeight;
        private int mRow;
        private bool mExpanded;
        private TreeRowMapItem mParent;

        public TreeRowMapItem()
        {
        }

        #endregion

        #region Public members

        /// <summary>
        /// Gives the parent's row plus one plus Row, and once the parent holds a non-leaf child,
        /// also the Counts of earlier siblings. For example, under the root (-1), a second child
        /// whose first sibling has Count 3 gives -1 + 1 + 1 + 3 = 4.
        /// </summary>
        public int CalculatedRowCount
        {
            get
            {
                if (Parent == null)
                    return -1;
                else
                {
                    int res = Parent.CalculatedRowCount + 1;
                    res += Row;

                    if (!Parent.mFullyVisible)
                    {
                        int currentIndex = Parent.Children.IndexOf(this);
                        for (int i = 0; i <= currentIndex - 1; i++)
                        {
                            res += Parent.Children[i].Count;
                        }
                    }

                    return res;
                }
            }
        }

        public int Row
        {
            get { return mRow; }
            set { mRow = value; }
        }

        public TreeNodeAdv Node
        {
            get { return mNode; }
            set
            {
                mNode = value;
                Expanded = mNode.IsExpanded;
                mNode.Expanding += new EventHandler<TreeViewAdvEventArgs>(mNode_Expanding);
                mNode.Collapsing += new EventHandler<TreeViewAdvEventArgs>(mNode_Collapsing);
            }
        }

        public int Count
        {
            get { return mHeight; }
            set
            {
                lock (this)
                {
                    this.mHeight = value;
                }
            }
        }

        public bool Expanded
        {
            // True only when this entry and every ancestor are flagged as expanded.
            get
            {
                if (mExpanded)
                {
                    if (Parent != null)
                        return Parent.Expanded;
                    else
                        return true;
                }
                else
                    return false;
            }

            set
            {
                lock (this)
                {
                    mExpanded = value;
                    // Adds this entry's descendant rows to every ancestor's total, or removes
                    // them.
                    if (Count > 0)
                    {
                        TreeRowMapItem parent = Parent;
                        do
                        {
                            parent.Count += value ? Count : -Count;
                            parent = parent.Parent;
                        } while (parent != null);
                    }

                }
            }
        }

        /// <summary>
        /// Walks all descendants depth-first in pre-order, expanded or not.
        /// </summary>
        public IEnumerable<TreeNodeAdv> ChildrenGet()
        {
            foreach (TreeRowMapItem it in Children)
            {
                yield return it.Node;
                foreach (TreeNodeAdv jit in it.ChildrenGet())
                    yield return jit;
            }
        }

        /// <summary>
        /// Keeps a running row, adding each child's Count. The first child whose range reaches
        /// aIndex is searched recursively, and null is returned if none does. For example, from the
        /// root (-1) with two leaf children, index 1 skips child 0 (-1 + 0 + 1 = 0) and picks child
        /// 1 (-1 + 1 + 1 = 1).
        /// </summary>
        public TreeRowMapItem this[int aIndex]
        {
            get
            {
                int nodeRow = CalculatedRowCount;
                if (nodeRow == aIndex) return this;
                for (int i = 0; i < Children.Count; i++)
                {
                    TreeRowMapItem child = Children[i];
                    nodeRow += child.Count;


                    if (nodeRow + i + 1 >= aIndex)
                        return child[aIndex];
                }

                return null;
            }
        }

        public TreeRowMapItem Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        public List<TreeRowMapItem> Children
        {
            get
            {
                if (mChildren == null)
                    mChildren = new List<TreeRowMapItem>();
                return mChildren;
            }
        }

        public int Add(TreeNodeAdv aNode)
        {
            TreeRowMapItem item = new TreeRowMapItem();
            // Node is set while Parent is still null; its Expanded assignment skips the ancestor
            // walk because Count is still zero.
            item.Node = aNode;
            item.Parent = this;
            item.Row = Children.Count;
            item.mHeight = 0;
            aNode.TreeRowMapItem = item;
            Children.Add(item);

            // Rows under a collapsed entry or a collapsed ancestor are not counted.
            if (Expanded)
                IncrementCount(this);

            mFullyVisible &= aNode.IsLeaf;

            return item.Row;
        }

        public void RemoveChild(int aChild)
        {
            lock (this)
            {
                TreeRowMapItem removed = Children[aChild];
                // Counts one row for the child itself when this entry is shown, plus the child's
                // descendant rows if the child is flagged as expanded.
                int removedRows = (Expanded ? 1 : 0) + (removed.mExpanded ? removed.Count : 0);
                Children.RemoveAt(aChild);

                // Later siblings shift down so that each Row stays equal to its list index, which
                // CalculatedRowCount and Remove rely on.
                for (int i = aChild; i < Children.Count; i++)
                    Children[i].Row--;

                TreeRowMapItem parent = this;
                do
                {
                    parent.Count -= removedRows;
                    parent = parent.Parent;
                } while (parent != null);
            }
        }

        public void Remove()
        {
            // Needs a parent and an up-to-date Row.
            TreeRowMapItem par = Parent;
            par.RemoveChild(Row);
        }

        /// <summary>
        /// Drops all children, subtracts this entry's Count from every ancestor, then sets it to
        /// zero; the entry's own row stays counted.
        /// </summary>
        public void ClearChildren()
        {
            Children.Clear();
            lock (this)
            {
                if (mHeight > 0)
                {
                    TreeRowMapItem parent = Parent;
                    while (parent != null)
                    {
                        parent.mHeight -= mHeight;
                        parent = parent.Parent;
                    }
                }
                mHeight = 0;
            }
        }

        #endregion

        #region Private members
        /// <summary>
        /// Add one height to the parent - 
        /// to support the calculation of Row getters 
        /// </summary>
        private static void IncrementCount(TreeRowMapItem root)
        {
            TreeRowMapItem parent = root;
            do
            {
                parent.Count++;
                parent = parent.Parent;
            } while (parent != null);
        }

        /// <summary>
        /// Keeps the expanded flag in step with the node, which moves the descendant rows into or
        /// out of the ancestor totals.
        /// </summary>
        void mNode_Expanding(object sender, TreeViewAdvEventArgs e)
        {
            Expanded = true;
        }

        void mNode_Collapsing(object sender, TreeViewAdvEventArgs e)
        {
            Expanded = false;
        }
        #endregion
    }
}
