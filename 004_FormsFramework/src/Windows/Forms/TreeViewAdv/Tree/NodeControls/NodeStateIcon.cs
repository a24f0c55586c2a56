using System.Drawing;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls
{
	/// <summary>
	/// Icon that follows the node's state: the bound Image when there is one, else a folder glyph
	/// (open or closed) for a node with children and none for a leaf.
	/// </summary>
	public class NodeStateIcon : NodeIcon
	{
		public override void Draw(TreeNodeAdv node, DrawContext context)
		{
			if (GetIcon(node) != null || node.IsLeaf)
			{
				base.Draw(node, context);
				return;
			}
			Rectangle r = context.Bounds;
			Rectangle folder = new Rectangle(r.X + 1, r.Y + (r.Height - 12) / 2, 14, 11);
			context.Graphics.FillRectangle(node.IsExpanded ? Brushes.LightYellow : Brushes.Khaki, folder);
			context.Graphics.DrawRectangle(Pens.Goldenrod, folder);
		}
	}
}
