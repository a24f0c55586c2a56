using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
	/// <summary>
	/// Header column of a tree: caption, width, visibility and sort order; every change is
	/// reported to the owning column collection through the events.
	/// </summary>
	public class TreeColumn : Component
	{
		private TreeColumnCollection _owner;
		private string _header = string.Empty;
		private int _width = 50;
		private bool _isVisible = true;
		private SortOrder _sortOrder = SortOrder.None;

		public TreeColumn()
		{
		}

		public TreeColumn(string header, int width)
		{
			_header = header;
			_width = width;
		}

		#region Properties

		public string Header
		{
			get { return _header; }
			set { _header = value; OnChanged(HeaderChanged); }
		}

		/// <summary>
		/// Never below 10 pixels, so a column can always be caught again for resizing.
		/// </summary>
		public int Width
		{
			get { return _width; }
			set
			{
				value = Math.Max(10, value);
				if (_width != value)
				{
					_width = value;
					OnChanged(WidthChanged);
				}
			}
		}

		public bool IsVisible
		{
			get { return _isVisible; }
			set { _isVisible = value; OnChanged(IsVisibleChanged); }
		}

		public SortOrder SortOrder
		{
			get { return _sortOrder; }
			set
			{
				if (_sortOrder != value)
				{
					_sortOrder = value;
					OnChanged(SortOrderChanged);
				}
			}
		}

		public int Index
		{
			get { return _owner == null ? -1 : _owner.IndexOf(this); }
		}

		#endregion

		internal void SetParentTable(TreeColumnCollection aOwner)
		{
			_owner = aOwner;
		}

		#region Drawing

		/// <summary>
		/// Draws the header cell: a raised button face, the caption and the sort arrow.
		/// </summary>
		internal void Draw(Graphics g, Rectangle bounds, Font font)
		{
			ControlPaint.DrawButton(g, bounds, ButtonState.Normal);
			Rectangle text = new Rectangle(bounds.X + 3, bounds.Y, bounds.Width - 6, bounds.Height);
			TextRenderer.DrawText(g, Header, font, text, SystemColors.ControlText,
				TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
			if (SortOrder != SortOrder.None && bounds.Width > 16)
			{
				int x = bounds.Right - 12, y = bounds.Y + bounds.Height / 2;
				Point[] arrow = SortOrder == SortOrder.Ascending
					? new Point[] { new Point(x, y + 2), new Point(x + 8, y + 2), new Point(x + 4, y - 2) }
					: new Point[] { new Point(x, y - 2), new Point(x + 8, y - 2), new Point(x + 4, y + 2) };
				g.FillPolygon(SystemBrushes.ControlDark, arrow);
			}
		}

		/// <summary>
		/// Picture of the header cell, dragged under the mouse while the column is reordered.
		/// </summary>
		public Bitmap CreateRectangleImage(Rectangle bounds, Font font)
		{
			Bitmap result = new Bitmap(Math.Max(1, bounds.Width), Math.Max(1, bounds.Height));
			using (Graphics g = Graphics.FromImage(result))
				Draw(g, new Rectangle(0, 0, result.Width, result.Height), font);
			return result;
		}

		#endregion

		#region Events

		public event EventHandler HeaderChanged;
		public event EventHandler IsVisibleChanged;
		public event EventHandler WidthChanged;
		public event EventHandler SortOrderChanged;

		private void OnChanged(EventHandler handler)
		{
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		#endregion
	}
}
