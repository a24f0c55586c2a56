/*
 * Draws a 16×16 expand/collapse glyph with the DevExpress open/close button painter, and toggles
 * expansion on a left mouse down. Nodes that cannot expand get no glyph and no toggle.
 * Double-clicks are always consumed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils.Drawing;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
    internal sealed class ToggleNodeControl: NodeControl
    {
        public ToggleNodeControl()
        {}

        #region Draw

        public override Size MeasureSize(TreeNodeAdv node,
            DrawContext context)
        {
            return new Size(16, 16);
        }

        public override void Draw(TreeNodeAdv node, DrawContext context)
        {
            if (!node.CanExpand)
                return;

            Rectangle r = context.Bounds;
            var lookAndFeel = new UserLookAndFeel(node.Tree);
            ObjectPainter painter = lookAndFeel.Painter.OpenCloseButton;
            var cache = new GraphicsCache(context.Graphics);
            var info = new OpenCloseButtonInfoArgs(cache);
            // The glyph is centred vertically within the bounds. With a height of 20, (20−16)/2 =
            // 2, so it is drawn at Y+2. With a height of 23, the value is 3.5, which Math.Round
            // turns into 4.
            info.Bounds = new Rectangle(r.X, 
                r.Y + (int)Math.Round((double)((r.Height - 16) / 2f)),
                16, 16);
            // A node that is still expanding is drawn as already open.
            info.Opened = node.IsExpanded || node.IsExpandingNow;
            painter.DrawObject(info);
        }

        #endregion

        #region Expanding

        public override void MouseDown(TreeNodeAdvMouseEventArgs args)
        {
            if (args.Button == MouseButtons.Left)
            {
                // Every left click is marked handled, even on a node that cannot expand.
                args.Handled = true;
                if (args.Node.CanExpand)
                    args.Node.IsExpanded = !args.Node.IsExpanded;
            }
        }

        public override void MouseDoubleClick(TreeNodeAdvMouseEventArgs args)
        {
            // Double-clicks are marked handled for every button without any other action.
            args.Handled = true;
        }

        #endregion
    }
}
