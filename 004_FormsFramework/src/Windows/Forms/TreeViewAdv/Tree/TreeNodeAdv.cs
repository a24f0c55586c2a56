using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
	/// <summary>
	/// One node of a TreeViewAdv: wraps a model object (Tag) and keeps the expanded, selected and
	/// row state the tree shows it with.
	/// </summary>
	public class TreeNodeAdv
	{
		#region Fields

		private TreeViewAdv _tree;
		private object _tag;
		private TreeNodeAdv _parent;
		private readonly List<TreeNodeAdv> _nodes = new List<TreeNodeAdv>();
		private readonly ReadOnlyCollection<TreeNodeAdv> _children;
		private bool _isExpanded;
		private bool _isExpandedOnce;
		private bool _isLeaf;
		private bool _isSelected;
		private bool _isExpandingNow;
		private object _expandingWorkItem;
		private int _row = -1;
		private TreeRowMapItem _treeRowMapItem;

		#endregion

		public TreeNodeAdv(TreeViewAdv tree, object tag)
		{
			_tree = tree;
			_tag = tag;
			_children = new ReadOnlyCollection<TreeNodeAdv>(_nodes);
		}

		#region Properties

		public TreeViewAdv Tree
		{
			get { return _tree; }
		}

		public object Tag
		{
			get { return _tag; }
		}

		public TreeNodeAdv Parent
		{
			get { return _parent; }
		}

		public ReadOnlyCollection<TreeNodeAdv> Children
		{
			get { return _children; }
		}

		internal List<TreeNodeAdv> Nodes
		{
			get { return _nodes; }
		}

		/// <summary>
		/// Root is level 0, its children level 1.
		/// </summary>
		public int Level
		{
			get { return _parent == null ? 0 : _parent.Level + 1; }
		}

		public int Index
		{
			get { return _parent == null ? -1 : _parent._nodes.IndexOf(this); }
		}

		/// <summary>
		/// Row in the tree's row map, -1 while the node is hidden under a collapsed parent.
		/// </summary>
		public int Row
		{
			get { return _row; }
			internal set { _row = value; }
		}

		public bool IsLeaf
		{
			get { return _isLeaf; }
			internal set { _isLeaf = value; }
		}

		public bool CanExpand
		{
			get { return !_isLeaf; }
		}

		/// <summary>
		/// True once the children were read from the model.
		/// </summary>
		public bool IsExpandedOnce
		{
			get { return _isExpandedOnce; }
			internal set { _isExpandedOnce = value; }
		}

		public bool IsExpanded
		{
			get { return _isExpanded; }
			set
			{
				if (_tree != null && value != _isExpanded)
					_tree.SetIsExpanded(this, value);
			}
		}

		/// <summary>
		/// True while the children are being read on a worker thread.
		/// </summary>
		public bool IsExpandingNow
		{
			get { return _isExpandingNow; }
			internal set { _isExpandingNow = value; }
		}

		/// <summary>
		/// The pending asynchronous read of the children, null when none runs.
		/// </summary>
		public object ExpandingWorkItem
		{
			get { return _expandingWorkItem; }
			internal set { _expandingWorkItem = value; }
		}

		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				if (_isSelected != value)
				{
					_isSelected = value;
					if (_tree != null)
						_tree.UpdateSelection(this);
				}
			}
		}

		public TreeRowMapItem TreeRowMapItem
		{
			get { return _treeRowMapItem; }
			set { _treeRowMapItem = value; }
		}

		#endregion

		#region Methods

		public void Expand()
		{
			IsExpanded = true;
		}

		public void Collapse()
		{
			IsExpanded = false;
		}

		internal void SetIsExpandedInternal(bool value)
		{
			if (value)
				OnEvent(Expanding);
			else
				OnEvent(Collapsing);
			_isExpanded = value;
		}

		internal void SetIsSelectedInternal(bool value)
		{
			_isSelected = value;
		}

		internal void ChildAdd(int index, TreeNodeAdv child)
		{
			child._parent = this;
			if (index < 0 || index > _nodes.Count)
				_nodes.Add(child);
			else
				_nodes.Insert(index, child);
		}

		internal void ChildRemove(TreeNodeAdv child)
		{
			child._parent = null;
			_nodes.Remove(child);
		}

		private void OnEvent(EventHandler<TreeViewAdvEventArgs> handler)
		{
			if (handler != null)
				handler(this, new TreeViewAdvEventArgs(this));
		}

		public override string ToString()
		{
			return _tag == null ? base.ToString() : _tag.ToString();
		}

		#endregion

		public event EventHandler<TreeViewAdvEventArgs> Expanding;
		public event EventHandler<TreeViewAdvEventArgs> Collapsing;
	}
}
