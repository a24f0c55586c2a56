namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// In-place editing state: node, editor control, owning node control, bounds and drawing context.
  /// </summary>
  public struct EditorContext
  {
    private TreeNodeAdv currentNode;
    private System.Windows.Forms.Control editor;
    private FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls.NodeControl owner;
    private System.Drawing.Rectangle bounds;
    private DrawContext drawContext;
  }
}
