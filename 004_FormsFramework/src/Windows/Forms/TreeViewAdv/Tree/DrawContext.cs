/*
 * Mutable value type bundling what drawing a tree node needs: graphics surface, bounds, font,
 * selection mode, focus and enabled flags, and the node control that currently owns an editor.
 * Because it is a struct, assignment copies it, so setting a property on a copy leaves the
 * original unchanged.
 */
namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
  using System.Drawing;

  public struct DrawContext
  {
    private System.Drawing.Graphics graphics;
    private System.Drawing.Rectangle bounds;
    private System.Drawing.Font font;
    private DrawSelectionMode drawSelection;
    private bool drawFocus;
    private FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls.NodeControl currentEditorOwner;
    private bool enabled;

    /// <summary>
    /// Each property passes straight through to its backing field with no validation.
    /// </summary>
    public System.Drawing.Graphics Graphics { get { return graphics; } set { graphics = value; } }
    public System.Drawing.Rectangle Bounds { get { return bounds; } set { bounds = value; } }
    public System.Drawing.Font Font { get { return font; } set { font = value; } }
    public DrawSelectionMode DrawSelection { get { return drawSelection; } set { drawSelection = value; } }
    public bool DrawFocus { get { return drawFocus; } set { drawFocus = value; } }
    public FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls.NodeControl CurrentEditorOwner { get { return currentEditorOwner; } set { currentEditorOwner = value; } }
    public bool Enabled { get { return enabled; } set { enabled = value; } }
  }
}
