/*
 * Tracks a column header being dragged to a new position. The constructor records the pointer, the
 * column's offset and a rendered header image. MouseMove picks the drop target, and mouse release
 * or Escape goes through the same CleanUp, which applies the reorder.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree;

namespace FormsFramework.Windows.Forms.DragDrop
{
	#region ColumnDragDrop

	internal sealed class ColumnDragDrop: ColumnInputState
	{
		private Point _startPoint;
		private Bitmap _columnImage;
		private TreeColumn _dropColumn;
		private int _deltaX;

		public ColumnDragDrop(FormsFramework.Windows.Forms.TreeViewAdv.Tree.TreeViewAdv tree, TreeColumn column, Point mouseStartLocation): base(tree, column)
		{
			_startPoint = new Point(mouseStartLocation.X + Tree.OffsetX, 0);
			// Difference between the column's x position, as GetColumnX reports it, and the
			// pointer's x at press time; it stays fixed for the whole drag.
			_deltaX = tree.GetColumnX(column) - mouseStartLocation.X;
			_columnImage = column.CreateRectangleImage(new Rectangle(0, 0, column.Width, tree.ColumnHeaderHeight), tree.Font);
		}

		public Point StartPoint
		{
			get
			{
				return _startPoint;
			}
		}

		public Bitmap ColumnImage
		{
			get
			{
				return _columnImage;
			}
		}

		public TreeColumn DropColumn
		{
			get
			{
				return _dropColumn;
			}
		}

		public int DeltaX
		{
			get
			{
				return _deltaX;
			}
		}

		#region Override methods

		public override void KeyDown(KeyEventArgs args)
		{
			if (args.KeyCode == Keys.Escape)
				CleanUp();
			args.Handled = true;
		}

		public override void MouseDown(TreeNodeAdvMouseEventArgs args)
		{
		}

		public override void MouseUp(TreeNodeAdvMouseEventArgs args)
		{
			CleanUp();
		}

		public override bool MouseMove(MouseEventArgs args)
		{
			_startPoint = new Point(args.X + Tree.OffsetX, 0);
			_dropColumn = null;

			// Walks the visible columns left to right, summing their widths, and takes the first
			// column whose midpoint lies right of the pointer. With widths 100 and 80 and the
			// pointer at 120, 120 is not below 50, but it is below 100 + 40, so the drop goes
			// before the second column. If the pointer is past every midpoint, the target stays
			// null.
			int x = 0;
			foreach (TreeColumn column in Tree.Columns)
			{
				if (!column.IsVisible)
					continue;
				if (_startPoint.X < (x + column.Width / 2))
				{
					_dropColumn = column;
					break;
				}

				x += column.Width;
			}

			Tree.UpdateColumnHeaders();
			return true;
		}

		#endregion

		private void CleanUp()
		{
			Tree.FinishColumnMove();
			// Dropping a column onto itself changes no order, so only the header is redrawn and no
			// reorder event fires.
			if (DropColumn == Column)
				Tree.InvalidateColumnHeader();
			else
			{
				// Removing first means IndexOf(DropColumn) is taken after the removal, so the
				// column lands just before the target; a null target appends it at the end.
				Tree.Columns.Remove(Column);
				if (DropColumn == null)
					Tree.Columns.Add(Column);
				else
					Tree.Columns.Insert(Tree.Columns.IndexOf(DropColumn), Column);

				Tree.FireColumnReordered(Column);
			}
		}
	}

	#endregion
}
