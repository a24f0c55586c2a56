/*
 * TreeColumnCollection keeps a tree's columns. Every insert, replace, remove or clear links or
 * unlinks the column's parent table and its four change events, and then makes the tree readjust
 * its styles. Those events are forwarded to the tree's header, visibility, width and sort updates.
 * FixedRowHeightLayout maps rows to pixel positions using one row height, offset by the column
 * header height and by the first visible row.
 */
using System;
using System.Collections.ObjectModel;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree;
using System.Windows.Forms;
using System.Drawing;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
	#region TreeColumn table

	/// <summary>
	/// Represent tree column collection.
	/// </summary>
	internal sealed class TreeColumnCollection : Collection<TreeColumn>
	{
		TreeViewAdv boundTree;

		public TreeColumnCollection(TreeViewAdv aBoundTree)
		{
			boundTree = aBoundTree;
		}

		protected override void InsertItem(int anIndex, TreeColumn anItem)
		{
			// The item is connected only after it is in the list, so its events cannot fire for a
			// column the collection does not yet hold.
			base.InsertItem(anIndex, anItem);
			ConnectItem(anItem);

			boundTree.AdjustStyles();
		}

		protected override void RemoveItem(int anIndex)
		{
			// Disconnecting comes before removal because this[anIndex] must still refer to the
			// outgoing column.
			DisconnectItem(this[anIndex]);
			base.RemoveItem(anIndex);
			boundTree.AdjustStyles();
		}

		protected override void SetItem(int anIndex, TreeColumn anItem)
		{
			DisconnectItem(this[anIndex]);
			base.SetItem(anIndex, anItem);
			anItem.SetParentTable(this);
			ConnectItem(anItem);
			boundTree.AdjustStyles();
		}

		protected override void ClearItems()
		{
			// The inner list is cleared directly, so AdjustStyles runs once rather than once per
			// column.
			foreach (TreeColumn column in Items)
				DisconnectItem(column);
			Items.Clear();
			boundTree.AdjustStyles();
		}

		void ConnectItem(TreeColumn item)
		{
			item.SetParentTable(this);

			item.HeaderChanged += ColumnHeaderChanged;
			item.IsVisibleChanged += ColumnIsVisibleChanged;
			item.WidthChanged += ColumnWidthChanged;
			item.SortOrderChanged += ColumnSortOrderChanged;
		}

		void DisconnectItem(TreeColumn item)
		{
			item.SetParentTable(null);

			item.HeaderChanged -= ColumnHeaderChanged;
			item.IsVisibleChanged -= ColumnIsVisibleChanged;
			item.WidthChanged -= ColumnWidthChanged;
			item.SortOrderChanged -= ColumnSortOrderChanged;
		}

		void ColumnSortOrderChanged(object sender, EventArgs e)
		{
			TreeColumn col = sender as TreeColumn;
			// Only one column keeps a sort order: giving one column a sort resets every other
			// column to None before the tree re-sorts.
			if (col.SortOrder != SortOrder.None)
				foreach (TreeColumn c in this)
					if (c != col)
						c.SortOrder = SortOrder.None;
			boundTree.UpdateSort();
		}

		void ColumnWidthChanged(object sender, EventArgs e)
		{
			// The tree is told which column changed width.
			boundTree.OnColumnWidthChanged(sender as TreeColumn);
		}

		void ColumnIsVisibleChanged(object sender, EventArgs e)
		{
			boundTree.FullUpdate();
		}

		void ColumnHeaderChanged(object sender, EventArgs e)
		{
			boundTree.UpdateHeaders();
		}
	}

	#endregion

	#region RowLayout classes

	/// <summary>
	/// A layout with fixed height rows.
	/// </summary>
	internal sealed class FixedRowHeightLayout : IRowLayout
	{
		TreeViewAdv bodyView;
		int rowHeight;

		public FixedRowHeightLayout(TreeViewAdv aBodyView, int aPreferredRowHeight)
		{
			bodyView = aBodyView;
			PreferredRowHeight = aPreferredRowHeight;
		}

		public int PreferredRowHeight
		{
			get
			{
				return rowHeight;
			}
			set
			{
				rowHeight = value;
			}
		}

		#region Methods
		public Rectangle GetRowBounds(int aRowIndex)
		{
			// The vertical position is a plain multiple of the row height. For example, row 3 at
			// height 20 gives y=60. The width is left at 0.
			int y = aRowIndex * PreferredRowHeight;
			int width = 0;
			int height = PreferredRowHeight;

			return new Rectangle(0, y, width, height);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Returns the number of rows that fits into vieable area height.
		/// </summary>
		public int PageRowCount
		{
			get
			{
				int visibleArea = bodyView.DisplayRectangle.Height;
				int freeSpace = visibleArea - bodyView.GetColumnHeaderHeight();
				// Integer division drops a partial row. For example, display height 230, header 20
				// and row height 20 give 210/20=10. Max keeps the result at 0 when the header is
				// taller than the area.
				return Math.Max(freeSpace / PreferredRowHeight, 0);
			}
		}

		/// <summary>
		/// Gets the page size, equal to the number of rows that fit into the visible area.
		/// </summary>
		public int CurrentPageSize
		{
			get { return PageRowCount; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Return row index for y document coordinate.
		/// </summary>
		public int GetRowAt(Point aPoint)
		{
			// Adds the scrolled-away rows and removes the header before dividing. For example,
			// Y=65, first visible row 5, height 20 and header 20 give (65+100-20)/20=7.
			return (aPoint.Y + bodyView.GetFirstVisibleRow() * PreferredRowHeight - bodyView.GetColumnHeaderHeight()) / PreferredRowHeight;
		}

		/// <summary>
		/// Gets first row for the last page.
		/// </summary>
		public int GetFirstRow(int aLastRow)
		{
			int firstPageRow = 0;
			// Counts back one page from the last row, clamped at 0. For example, last row 25 with
			// a page of 10 gives 16.
			return Math.Max(firstPageRow, aLastRow - PageRowCount + 1);
		}
		#endregion

		#region ClearCache

		/// <summary>
		/// Nothing to clear, since every position is computed from the fixed row height.
		/// </summary>
		public void ClearCache()
		{ }

		#endregion
	}

	#endregion
}
