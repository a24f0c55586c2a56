/*
 * Draws the bound value when it is an Image, at its own size, at the left edge of the bounds and
 * centred vertically. Any other value draws nothing.
 */
using System.Drawing;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls
{
	/// <summary>
	/// Shows the bound Image, centred in the row.
	/// </summary>
	public class NodeIcon : BindableControl
	{
		protected virtual Image GetIcon(TreeNodeAdv node)
		{
			return GetValue(node) as Image;
		}

		public override Size MeasureSize(TreeNodeAdv node, DrawContext context)
		{
			Image image = GetIcon(node);
			// Without an image the control still reserves 16 by 16 pixels.
			return image == null ? new Size(16, 16) : image.Size;
		}

		public override void Draw(TreeNodeAdv node, DrawContext context)
		{
			Image image = GetIcon(node);
			if (image == null)
				return;
			Rectangle r = context.Bounds;
			// For example, a 16-pixel row and a 12-pixel image put the image 2 pixels below the
			// top.
			context.Graphics.DrawImage(image, r.X, r.Y + (r.Height - image.Height) / 2, image.Width, image.Height);
		}
	}
}
