/*
 * Supplies tooltip text for a given tree node paired with one of its node controls.
 */
namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
  using FormsFramework.Windows.Forms.TreeViewAdv;
  using FormsFramework.Windows.Forms.TreeViewAdv.Tree;

  public interface IToolTipProvider
  {
    string GetToolTip(TreeNodeAdv node, FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls.NodeControl nodeControl);
  }
}
