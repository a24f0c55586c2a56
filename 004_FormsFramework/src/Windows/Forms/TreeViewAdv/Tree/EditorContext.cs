/*
 * Value type describing an in-place editor session: the node being edited, the editor control, its
 * owning node control, its bounds and a DrawContext. Because both are structs, reading DrawContext
 * returns a copy, so changes to it must be assigned back through the setter.
 */
namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
  using System.Drawing;
  using System.Windows.Forms;

  public struct EditorContext
  {
    private TreeNodeAdv currentNode;
    private System.Windows.Forms.Control editor;
    private FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls.NodeControl owner;
    private System.Drawing.Rectangle bounds;
    private DrawContext drawContext;

    public TreeNodeAdv CurrentNode { get { return currentNode; } set { currentNode = value; } }
    public System.Windows.Forms.Control Editor { get { return editor; } set { editor = value; } }
    public FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls.NodeControl Owner { get { return owner; } set { owner = value; } }
    public System.Drawing.Rectangle Bounds { get { return bounds; } set { bounds = value; } }
    public DrawContext DrawContext { get { return drawContext; } set { drawContext = value; } }
  }
}
