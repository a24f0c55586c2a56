using System.ComponentModel;
using System.Drawing;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls
{
	/// <summary>
	/// One visual part of a tree row (check box, icon, text …): measures and draws itself for a
	/// node and may react to the mouse. Controls are laid out left to right in the order of
	/// TreeViewAdv.NodeControls, inside ParentColumn when the tree shows columns.
	/// </summary>
	[DesignTimeVisible(false), ToolboxItem(false)]
	public abstract class NodeControl : Component
	{
		private TreeViewAdv _parent;
		private TreeColumn _parentColumn;
		private int _leftMargin;

		#region Properties

		[Browsable(false)]
		public TreeViewAdv Parent
		{
			get { return _parent; }
		}

		internal void SetParent(TreeViewAdv value)
		{
			_parent = value;
		}

		public TreeColumn ParentColumn
		{
			get { return _parentColumn; }
			set
			{
				_parentColumn = value;
				if (_parent != null)
					_parent.FullUpdate();
			}
		}

		/// <summary>
		/// Free pixels left of the control.
		/// </summary>
		public int LeftMargin
		{
			get { return _leftMargin; }
			set
			{
				_leftMargin = value;
				if (_parent != null)
					_parent.FullUpdate();
			}
		}

		#endregion

		#region Methods

		public abstract Size MeasureSize(TreeNodeAdv node, DrawContext context);

		public abstract void Draw(TreeNodeAdv node, DrawContext context);

		/// <summary>
		/// Whether the control is shown for the node at all.
		/// </summary>
		public virtual bool IsVisible(TreeNodeAdv node)
		{
			return true;
		}

		public virtual void MouseDown(TreeNodeAdvMouseEventArgs args)
		{
		}

		public virtual void MouseUp(TreeNodeAdvMouseEventArgs args)
		{
		}

		public virtual void MouseDoubleClick(TreeNodeAdvMouseEventArgs args)
		{
		}

		#endregion
	}
}
