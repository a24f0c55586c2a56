/*
 * Key manager for the tree whose click selection toggles nodes outside single-selection mode and
 * leaves multi-select handling empty.
 */
using System.Windows.Forms;

namespace FormsFramework.Windows.Forms.TreeViewAdv
{
    internal sealed class TreeViewAdvKeyManager : KeyManager
    {
        public TreeViewAdvKeyManager(FormsFramework.Windows.Forms.TreeViewAdv.Tree.TreeViewAdv tree) : base(tree)
        {
        }

        protected override void NormalSelection(FormsFramework.Windows.Forms.TreeViewAdv.Tree.TreeNodeAdvMouseEventArgs args)
        {
            if (Tree.SelectionMode != FormsFramework.Windows.Forms.TreeViewAdv.Tree.TreeSelectionMode.Single)
            {
                if (CanSelect(args.Node))
                {
                    // Each permitted click flips the node's selection, so clicking a selected node
                    // deselects it; the tree is then told which node changed.
                    args.Node.IsSelected = !args.Node.IsSelected;
                    Tree.UpdateSelection(args.Node);
                }
            }
            else
                base.NormalSelection(args);
        }

        protected override void MultiSelect(FormsFramework.Windows.Forms.TreeViewAdv.Tree.TreeNodeAdvMouseEventArgs args)
        {

        }
    }
}
