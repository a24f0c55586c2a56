using System;
using System.Drawing;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls
{
	/// <summary>
	/// Turning wheel shown while the node's children are read in the background; empty otherwise.
	/// </summary>
	public class ExpandingIcon : NodeControl
	{
		public override Size MeasureSize(TreeNodeAdv node, DrawContext context)
		{
			return new Size(16, 16);
		}

		public override void Draw(TreeNodeAdv node, DrawContext context)
		{
			if (!node.IsExpandingNow)
				return;
			Rectangle r = context.Bounds;
			Rectangle wheel = new Rectangle(r.X + 2, r.Y + (r.Height - 12) / 2, 12, 12);
			int angle = (Environment.TickCount / 100 % 8) * 45;
			using (Pen pen = new Pen(SystemColors.Highlight, 2))
				context.Graphics.DrawArc(pen, wheel, angle, 270);
		}
	}
}
