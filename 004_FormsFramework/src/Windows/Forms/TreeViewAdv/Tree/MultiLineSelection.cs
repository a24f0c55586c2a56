/*
 * Adds range selection to the tree. When the tree is not in Single mode and already has a
 * SelectionStart anchor, a mouse down or a control-click release replaces the selection with every
 * row between the anchor and the clicked node. In any other case the call falls back to the base
 * behaviour. While the rows change, the tree's SuspendSelectionEvent flag is set, and a finally
 * block clears it even if an exception is thrown.
 */
using System;
using System.Windows.Forms;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
    internal sealed class MultiLineSelection: BaseSelection
    {
        public MultiLineSelection(TreeViewAdv treeViewAdv)
            : base(treeViewAdv)
        {}

        /// <summary>
        /// The flag is set before the mode check, so it also covers the base mouse-down path.
        /// </summary>
        protected override void ProcessMouseDown(TreeNodeAdv node)
        {
            TreeViewAdv.SuspendSelectionEvent = true;
            try
            {
                if (TreeViewAdv.SelectionMode == TreeSelectionMode.Single ||
                    TreeViewAdv.SelectionStart == null)
                {
                    base.ProcessMouseDown(node);
                }
                else if (CanSelect(node))
                {
                    // The anchor stays at SelectionStart, so repeated clicks grow or shrink the
                    // range from the same row rather than from the last click.
                    SelectToNode(node);
                    TreeViewAdv.CurrentNode = node;
                    TreeViewAdv.ScrollTo(node);
                }
            }
            finally
            {
                TreeViewAdv.SuspendSelectionEvent = false;
            }
        }

        protected override void ProcessControlUp(TreeNodeAdvMouseEventArgs e)
        {
            if (TreeViewAdv.SelectionMode == TreeSelectionMode.Single ||
                TreeViewAdv.SelectionStart == null)
            {
                base.ProcessControlUp(e);
                return;
            }

            if (CanSelect(e.Node))
            {
                TreeViewAdv.SuspendSelectionEvent = true;
                try
                {
                    SelectToNode(e.Node);
                }
                finally
                {
                    TreeViewAdv.SuspendSelectionEvent = false;
                }
            }
        }

        /// <summary>
        /// The override is empty, so releasing the left button never changes the selection in this
        /// mode.
        /// </summary>
        protected override void ProcessLeftUp(TreeNodeAdvMouseEventArgs e)
        {}

        /// <summary>
        /// Clears the selection, then selects rows min..max inclusive. For example, with the anchor
        /// on row 2, clicking row 5 selects rows 2–5 and clicking row 0 selects rows 0–2. In modes
        /// other than Multi, only rows whose Parent equals the clicked node's Parent are selected,
        /// so the range stays among siblings.
        /// </summary>
        private void SelectToNode(TreeNodeAdv node)
        {
            TreeViewAdv.ClearSelectionInternal();
            int row1 = node.Row;
            int row2 = TreeViewAdv.SelectionStart.Row;
            int min = Math.Min(row1, row2);
            int max = Math.Max(row1, row2);
            for (int i = min; i <= max; i++)
                if (TreeViewAdv.SelectionMode == TreeSelectionMode.Multi ||
                    TreeViewAdv.RowMap[i].Parent == node.Parent)
                    TreeViewAdv.RowMap[i].IsSelected = true;
        }
    }
}
