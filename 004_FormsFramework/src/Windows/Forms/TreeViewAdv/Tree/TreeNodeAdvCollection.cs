/*
 * Keeps a list of NodeControl items whose Parent always points at the owning tree. Inserting an
 * item takes it away from any other tree first. Removing an item clears its parent. Each change
 * triggers a FullUpdate of the tree, and bulk clear and replace are wrapped in
 * BeginUpdate/EndUpdate.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
    internal sealed class TreeNodeAdvCollection: Collection<NodeControl>
    {
        private readonly TreeViewAdv _treeViewAdv;

        public TreeNodeAdvCollection(TreeViewAdv treeViewAdv)
        {
            _treeViewAdv = treeViewAdv;
        }

        protected override void ClearItems()
        {
            _treeViewAdv.BeginUpdate();
            try
            {
                // Items are removed one at a time from the end, so RemoveItem runs for each one
                // and clears its parent.
                while (Count != 0)
                    this.RemoveAt(Count - 1);
            }
            finally
            {
                _treeViewAdv.EndUpdate();
            }
        }

        protected override void InsertItem(int index, NodeControl item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            TreeViewAdv parent = item.Parent;
            // An item whose Parent is already this tree is not inserted again, so it cannot appear
            // twice.
            if (parent != _treeViewAdv)
            {
                // This goes through the other tree's collection, so that tree's RemoveItem clears
                // the item's parent and refreshes that tree.
                if (item.Parent != null)
                    item.Parent.NodeControls.Remove(item);

                base.InsertItem(index, item);
                item.SetParent(_treeViewAdv);
                _treeViewAdv.FullUpdate();
            }
        }

        protected override void RemoveItem(int index)
        {
            NodeControl item = Items[index];
            item.SetParent(null);
            base.RemoveItem(index);
            _treeViewAdv.FullUpdate();
        }

        protected override void SetItem(int index, NodeControl item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            _treeViewAdv.BeginUpdate();
            try
            {
                // Replacement is a remove followed by an insert, so the old item loses its parent
                // before the new one takes the slot.
                RemoveAt(index);
                InsertItem(index, item);
            }
            finally
            {
                _treeViewAdv.EndUpdate();
            }
        }
    }
}
