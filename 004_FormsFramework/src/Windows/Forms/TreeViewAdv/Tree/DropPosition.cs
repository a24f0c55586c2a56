/*
 * Pairs a target tree node with a placement inside, before or after it.
 */
namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
  using FormsFramework.Windows.Forms.TreeViewAdv;
  using FormsFramework.Windows.Forms.TreeViewAdv.Tree;

  public struct DropPosition
  {
    private TreeNodeAdv node;
    private NodePosition position;
  }
}
