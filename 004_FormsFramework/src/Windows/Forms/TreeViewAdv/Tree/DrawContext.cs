namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
  using System.Drawing;

  /// <summary>
  /// Drawing state for a node: graphics, bounds, font, selection and focus style, enabled flag.
  /// </summary>
  public struct DrawContext
  {
    private System.Drawing.Graphics graphics;
    private System.Drawing.Rectangle bounds;
    private System.Drawing.Font font;
    private DrawSelectionMode drawSelection;
    private bool drawFocus;
    private FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls.NodeControl currentEditorOwner;
    private bool enabled;
  }
}
