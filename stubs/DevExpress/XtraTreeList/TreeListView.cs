// Part of the stand-in for DevExpress.XtraTreeList.TreeList: the System.Windows.Forms.TreeView that shows the nodes, drawing extra visible columns beside the tree.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    internal class TreeListView : TreeView
    {
        private readonly TreeList mTreeList;

        internal TreeListView(TreeList aTreeList)
        {
            mTreeList = aTreeList;
            HideSelection = false;
            Dock = DockStyle.Fill;
            BorderStyle = BorderStyle.None;
            AllowDrop = true;
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            base.OnDrawNode(e);
            TreeListNode node = e.Node.Tag as TreeListNode;
            List<TreeListColumn> columns = mTreeList.VisibleColumnsGet();
            if (node == null || columns.Count < 2)
            {
                e.DrawDefault = true;
                return;
            }
            // Cells are drawn as plain text in system highlight colours here, while DevExpress
            // paints them through column editors and the SelectedRow or FocusedNode appearances.
            bool selected = (e.State & TreeNodeStates.Selected) != 0;
            Color foreColor = selected ? SystemColors.HighlightText : ForeColor;
            int x = columns[0].Width;
            Rectangle bounds = Rectangle.FromLTRB(e.Bounds.Left, e.Bounds.Top, System.Math.Max(e.Bounds.Right, x), e.Bounds.Bottom);
            using (Brush brush = new SolidBrush(BackColor))
                e.Graphics.FillRectangle(selected ? SystemBrushes.Highlight : brush, bounds);
            TextRenderer.DrawText(e.Graphics, mTreeList.NodeTextGet(node, columns[0]), Font, Rectangle.FromLTRB(e.Bounds.Left, e.Bounds.Top, System.Math.Max(e.Bounds.Left, x), e.Bounds.Bottom), foreColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            for (int i = 1; i < columns.Count; i++)
            {
                TextRenderer.DrawText(e.Graphics, mTreeList.NodeTextGet(node, columns[i]), Font, new Rectangle(x, e.Bounds.Top, columns[i].Width, e.Bounds.Height), foreColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                x += columns[i].Width;
            }
        }
    }
}
