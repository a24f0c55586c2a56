/*
 * Resizes a column while the mouse is held. Each move sets the width to the width at press time
 * plus the horizontal drag distance. Release or Escape ends the operation, does a full update of
 * the tree and reports the changed width.
 */
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32.SafeHandles;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree;

namespace FormsFramework.Windows.Forms.DragDrop
{
	#region ColumnResizing

	internal sealed class ColumnResizing: ColumnInputState
	{
		private Point _startPoint;
		private int _startColumnWidth;

		public ColumnResizing(FormsFramework.Windows.Forms.TreeViewAdv.Tree.TreeViewAdv tree, TreeColumn column, Point mouseStartLocation): base(tree, column)
		{
			_startPoint = mouseStartLocation;
			_startColumnWidth = column.Width;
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
			int startWidth = _startColumnWidth;
			TreeColumn column = Column;
			// The width is measured from the press point, not from the last move: a start width of
			// 120, a press at x 300 and the pointer now at 340 give a width of 160.
			column.Width = startWidth + (args.Location.X - _startPoint.X);
			Tree.InvalidateColumnHeader();
			return true;
		}

		public override void DoubleClick(TreeNodeAdvMouseEventArgs args)
		{
			Tree.AutoSizeColumn(Column);
		}

		#endregion

		private void CleanUp()
		{
			Tree.FinishColumnMove();
			Tree.FullUpdate();
			Tree.FireColumnWidthChanged(Column);
		}
	}

	#endregion
}
