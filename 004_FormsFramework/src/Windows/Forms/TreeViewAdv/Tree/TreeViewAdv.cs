/*
 * Keeps a tree of TreeNodeAdv objects that mirrors an ITreeModel and paints the nodes as rows.
 * Model events, expansion and sorting change the node tree, and FullUpdate then rebuilds _rowMap
 * and the scroll bars before it repaints. _rowMap holds the shown nodes in order, and each node's
 * Row is its position there. Painting and hit testing both lay out a row through NodeControlsGet,
 * so a click finds the control that was drawn at that point. Most key and mouse events go to the
 * replaceable input state in _input; header clicks are handled here and may swap _input for column
 * resizing or dragging.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormsFramework.Windows.Forms.DragDrop;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
	/// <summary>
	/// Owner-drawn tree (optionally with header columns) over an ITreeModel. Each row shows the
	/// node's NodeControls left to right after the indent and the expand glyph; children are read
	/// from the model when a node is first expanded (in the background with AsyncExpanding) or all
	/// at once without LoadOnDemand.
	/// </summary>
	public class TreeViewAdv : Control
	{
		#region Fields

		private ITreeModel _model;
		/// <summary>
		/// Hidden root with a null Tag. Its children are the top-level nodes, which are at Level 1.
		/// </summary>
		private TreeNodeAdv _root;
		/// <summary>
		/// Shown nodes in display order; a node's Row equals its position in this list.
		/// </summary>
		private readonly List<TreeNodeAdv> _rowMap = new List<TreeNodeAdv>();
		/// <summary>
		/// Selected nodes in the order they were selected; SelectedNode returns the first one.
		/// </summary>
		private readonly List<TreeNodeAdv> _selection = new List<TreeNodeAdv>();
		private readonly ReadOnlyCollection<TreeNodeAdv> _readonlySelection;
		private readonly TreeNodeAdvCollection _nodeControls;
		private readonly TreeColumnCollection _columns;
		/// <summary>
		/// Expand glyph control placed in front of the node controls on every row while
		/// ShowPlusMinus is on.
		/// </summary>
		private readonly ToggleNodeControl _plusMinus = new ToggleNodeControl();
		private readonly IRowLayout _rowLayout;
		private readonly VScrollBar _vScrollBar = new VScrollBar();
		private readonly HScrollBar _hScrollBar = new HScrollBar();
		private readonly Timer _expandingTimer = new Timer();
		/// <summary>
		/// Current input state. It gets most key and mouse events, is replaced by ColumnResizing or
		/// ColumnDragDrop, and is reset by FinishColumnMove.
		/// </summary>
		private TreeControlBase _input;
		private TreeNodeAdv _currentNode;
		/// <summary>
		/// Anchor of a selection. It is reset when the model changes and when its node is removed.
		/// </summary>
		private TreeNodeAdv _selectionStart;
		private TreeSelectionMode _selectionMode = TreeSelectionMode.Single;
		/// <summary>
		/// While set, OnSelectionChanged only records in _fireSelectionEvent that an event is owed.
		/// </summary>
		private bool _suspendSelectionEvent;
		private bool _fireSelectionEvent;
		private bool _asyncExpanding;
		private bool _loadOnDemand = true;
		private bool _useColumns;
		private bool _showPlusMinus = true;
		private BorderStyle _borderStyle = BorderStyle.None;
		private int _indent = 19;
		private int _columnHeaderHeight = 20;
		/// <summary>
		/// Nesting depth of BeginUpdate; FullUpdate does nothing while it is above zero.
		/// </summary>
		private int _updateLocks;
		/// <summary>
		/// Number of background child reads still running; the animation timer stops once it
		/// reaches zero.
		/// </summary>
		private int _expandingCount;
		/// <summary>
		/// Widest row drawn by the last paint, in unscrolled pixels. It sizes the horizontal scroll
		/// bar when there are no columns.
		/// </summary>
		private int _contentWidth;
		/// <summary>
		/// Header column pressed away from its edge. Moving the mouse far enough turns the press
		/// into a column drag; otherwise releasing it toggles the sort.
		/// </summary>
		private TreeColumn _headerDownColumn;
		private Point _headerDownPoint;
		/// <summary>
		/// Text typed for incremental search; _searchTime holds the TickCount of the last key.
		/// </summary>
		private string _searchText = string.Empty;
		private int _searchTime;

		#endregion

		public TreeViewAdv()
		{
			// All painting happens in OnPaint, double-buffered and repeated on resize; Selectable
			// lets the control take focus.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			BackColor = SystemColors.Window;
			_readonlySelection = new ReadOnlyCollection<TreeNodeAdv>(_selection);
			_nodeControls = new TreeNodeAdvCollection(this);
			_columns = new TreeColumnCollection(this);
			_plusMinus.SetParent(this);
			_rowLayout = new FixedRowHeightLayout(this, 16);
			// Starts in the normal key and mouse state; FinishColumnMove later installs a fresh
			// instance of it.
			_input = new FormsFramework.Windows.Forms.TreeViewAdv.TreeViewAdvKeyManager(this);
			_root = new TreeNodeAdv(this, null);
			// The root counts as expanded and already read, so RowMapCreate always walks its
			// children.
			_root.SetIsExpandedInternal(true);
			_root.IsExpandedOnce = true;
			// The scroll bars appear only when ScrollBarsUpdate finds content that does not fit.
			_vScrollBar.Visible = _hScrollBar.Visible = false;
			// Scrolling only moves the painted rows, so a repaint is enough.
			_vScrollBar.ValueChanged += delegate { Invalidate(); };
			_hScrollBar.ValueChanged += delegate { Invalidate(); };
			Controls.Add(_vScrollBar);
			Controls.Add(_hScrollBar);
			// The timer ticks every 100 ms while background reads run and repaints, so
			// ExpandingIcon's wheel turns. The wheel takes its angle from TickCount / 100. The
			// timer stops on the first tick after the count reaches zero.
			_expandingTimer.Interval = 100;
			_expandingTimer.Tick += delegate
			{
				Invalidate();
				if (_expandingCount <= 0)
					_expandingTimer.Stop();
			};
		}

		#region Properties

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ITreeModel Model
		{
			get { return _model; }
			set
			{
				if (_model == value)
					return;
				// Handlers are removed from the old model first, so its later events no longer
				// reach this tree.
				if (_model != null)
					ModelEventsBind(_model, false);
				_model = value;
				if (_model != null)
					ModelEventsBind(_model, true);
				// Nodes of the old model are dropped: the selection is cleared (which may raise
				// SelectionChanged), the current node and the anchor are reset, and a new root is
				// built.
				ClearSelectionInternal();
				_currentNode = _selectionStart = null;
				_root = new TreeNodeAdv(this, null);
				_root.SetIsExpandedInternal(true);
				// When LoadOnDemand is false, ReadChilds reads the whole model here.
				if (_model != null)
					ReadChilds(_root);
				// This is set again for the null model case, where ReadChilds is not called.
				_root.IsExpandedOnce = true;
				FullUpdate();
			}
		}

		[Browsable(false)]
		public TreeNodeAdv Root
		{
			get { return _root; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Collection<NodeControl> NodeControls
		{
			get { return _nodeControls; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Collection<TreeColumn> Columns
		{
			get { return _columns; }
		}

		/// <summary>
		/// Shows the column header and places node controls in their ParentColumn.
		/// </summary>
		public bool UseColumns
		{
			get { return _useColumns; }
			set { _useColumns = value; FullUpdate(); }
		}

		/// <summary>
		/// Border of the control window, as on the Windows Forms tree view.
		/// </summary>
		public BorderStyle BorderStyle
		{
			get { return _borderStyle; }
			// CreateParams are read only when the window handle is created, so the handle is
			// rebuilt to apply the new border.
			set { _borderStyle = value; UpdateStyles(); RecreateHandleIfCreated(); }
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams lParams = base.CreateParams;
				if (_borderStyle == BorderStyle.FixedSingle)
					lParams.Style |= 0x00800000; // WS_BORDER
				else if (_borderStyle == BorderStyle.Fixed3D)
					lParams.ExStyle |= 0x00000200; // WS_EX_CLIENTEDGE
				return lParams;
			}
		}

		private void RecreateHandleIfCreated()
		{
			if (IsHandleCreated)
				RecreateHandle();
		}

		/// <summary>
		/// Tooltip source for node controls that have none of their own.
		/// </summary>
		public IToolTipProvider DefaultToolTipProvider { get; set; }

		/// <summary>
		/// Colours of the drop mark and of the tree lines; ShowLines turns the lines on.
		/// </summary>
		public Color DragDropMarkColor { get; set; } = Color.Black;

		public Color LineColor { get; set; } = SystemColors.ControlDark;

		public bool ShowLines { get; set; } = true;

		public bool ShowPlusMinus
		{
			get { return _showPlusMinus; }
			set { _showPlusMinus = value; FullUpdate(); }
		}

		public int Indent
		{
			get { return _indent; }
			set { _indent = value; FullUpdate(); }
		}

		public int RowHeight
		{
			get { return _rowLayout.PreferredRowHeight; }
			// The row height is kept at 1 pixel or more.
			set { _rowLayout.PreferredRowHeight = Math.Max(1, value); FullUpdate(); }
		}

		public int ColumnHeaderHeight
		{
			get { return _columnHeaderHeight; }
			set { _columnHeaderHeight = value; FullUpdate(); }
		}

		/// <summary>
		/// Reads the children of an expanded node on a worker thread (only with LoadOnDemand).
		/// </summary>
		public bool AsyncExpanding
		{
			get { return _asyncExpanding; }
			set { _asyncExpanding = value; }
		}

		/// <summary>
		/// False reads the whole model as soon as it is set.
		/// </summary>
		public bool LoadOnDemand
		{
			get { return _loadOnDemand; }
			set { _loadOnDemand = value; }
		}

		public TreeSelectionMode SelectionMode
		{
			get { return _selectionMode; }
			set { _selectionMode = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TreeNodeAdv SelectedNode
		{
			get { return _selection.Count > 0 ? _selection[0] : null; }
			set
			{
				// Setting null clears the whole selection.
				if (value == null)
				{
					ClearSelection();
					return;
				}
				// Clearing the selection and then selecting a node would raise SelectionChanged
				// twice. With events suspended, the event is raised once, when the finally block
				// resets the flag.
				SuspendSelectionEvent = true;
				try
				{
					ClearSelectionInternal();
					value.IsSelected = true;
					_selectionStart = value;
					CurrentNode = value;
				}
				finally
				{
					SuspendSelectionEvent = false;
				}
				// Scrolls to the node after the event, expanding collapsed parents if needed.
				ScrollTo(value);
			}
		}

		[Browsable(false)]
		public ReadOnlyCollection<TreeNodeAdv> SelectedNodes
		{
			get { return _readonlySelection; }
		}

		[Browsable(false)]
		public TreeNodeAdv CurrentNode
		{
			get { return _currentNode; }
			// Repaints, because the focus rectangle follows the current node.
			set { _currentNode = value; Invalidate(); }
		}

		internal TreeNodeAdv SelectionStart
		{
			get { return _selectionStart; }
			set { _selectionStart = value; }
		}

		/// <summary>
		/// While true, selection changes are collected and SelectionChanged is raised once when
		/// it is set back to false.
		/// </summary>
		internal bool SuspendSelectionEvent
		{
			get { return _suspendSelectionEvent; }
			set
			{
				_suspendSelectionEvent = value;
				// For example, when SelectedNode clears and then selects, both changes set the
				// pending flag, and a single event is raised here.
				if (!value && _fireSelectionEvent)
					OnSelectionChanged();
			}
		}

		internal List<TreeNodeAdv> RowMap
		{
			get { return _rowMap; }
		}

		internal int PageRowCount
		{
			get { return _rowLayout.PageRowCount; }
		}

		internal int OffsetX
		{
			get { return _hScrollBar.Visible ? _hScrollBar.Value : 0; }
		}

		#endregion

		#region Model

		private void ModelEventsBind(ITreeModel model, bool bind)
		{
			if (bind)
			{
				model.NodesChanged += ModelNodesChanged;
				model.NodesInserted += ModelNodesInserted;
				model.NodesRemoved += ModelNodesRemoved;
				model.StructureChanged += ModelStructureChanged;
			}
			else
			{
				model.NodesChanged -= ModelNodesChanged;
				model.NodesInserted -= ModelNodesInserted;
				model.NodesRemoved -= ModelNodesRemoved;
				model.StructureChanged -= ModelStructureChanged;
			}
		}

		private void InvokeIfNeeded(MethodInvoker action)
		{
			// BeginInvoke queues the action and returns, so model events raised on a worker thread
			// are applied later on the UI thread. On the UI thread the action runs at once.
			if (InvokeRequired)
				BeginInvoke(action);
			else
				action();
		}

		private void ModelNodesChanged(object sender, TreeModelEventArgs e)
		{
			// Only the values of existing nodes changed, and painting reads them again.
			InvokeIfNeeded(Invalidate);
		}

		private void ModelNodesInserted(object sender, TreeModelEventArgs e)
		{
			InvokeIfNeeded(delegate
			{
				TreeNodeAdv parent = FindNode(e.Path);
				// A parent that is unknown or was never read has nothing to update; its children
				// are read from the model on its first expansion.
				if (parent == null || !parent.IsExpandedOnce)
					return;
				for (int i = 0; i < e.Children.Length; i++)
					NodeAdd(parent, e.Children[i], e.Indices == null ? -1 : e.Indices[i]);
				FullUpdate();
			});
		}

		private void ModelNodesRemoved(object sender, TreeModelEventArgs e)
		{
			InvokeIfNeeded(delegate
			{
				TreeNodeAdv parent = FindNode(e.Path);
				if (parent == null)
					return;
				// Every child with an equal Tag is removed, duplicates included. Walking backwards
				// keeps the remaining indices valid while children are removed.
				foreach (object tag in e.Children)
					for (int i = parent.Nodes.Count - 1; i >= 0; i--)
						if (Equals(parent.Nodes[i].Tag, tag))
							NodeRemove(parent.Nodes[i]);
				FullUpdate();
			});
		}

		private void ModelStructureChanged(object sender, TreePathEventArgs e)
		{
			InvokeIfNeeded(delegate
			{
				TreeNodeAdv node = FindNode(e.Path);
				if (node == null)
					return;
				// The children are replaced by new node objects read from the model, so their
				// earlier expanded state is not kept.
				ReadChilds(node);
				FullUpdate();
			});
		}

		/// <summary>
		/// Model objects from the first node under Root to the node.
		/// </summary>
		public TreePath GetPath(TreeNodeAdv node)
		{
			// The root and null both give the empty path.
			if (node == null || node == _root)
				return TreePath.Empty;
			// For example, C under B under A pushes C, B, A, and Stack.ToArray returns A, B, C, so
			// the top-level object comes first.
			Stack<object> stack = new Stack<object>();
			for (TreeNodeAdv n = node; n != null && n != _root; n = n.Parent)
				stack.Push(n.Tag);
			return new TreePath(stack.ToArray());
		}

		public TreeNodeAdv FindNode(TreePath path)
		{
			TreeNodeAdv node = _root;
			// An empty path returns the root.
			foreach (object tag in path.FullPath)
			{
				TreeNodeAdv next = null;
				// The first child with an equal Tag is taken. Only children already read are
				// searched, so a path into an unread part gives null.
				foreach (TreeNodeAdv child in node.Nodes)
					if (Equals(child.Tag, tag))
					{
						next = child;
						break;
					}
				if (next == null)
					return null;
				node = next;
			}
			return node;
		}

		private TreeNodeAdv NodeAdd(TreeNodeAdv parent, object tag, int index)
		{
			TreeNodeAdv node = new TreeNodeAdv(this, tag);
			// The node is attached before GetPath, so its path runs through its parents.
			parent.ChildAdd(index, node);
			// The model is asked about each new child, and the answer drives CanExpand and the
			// glyph.
			node.IsLeaf = _model.IsLeaf(GetPath(node));
			return node;
		}

		private void NodeRemove(TreeNodeAdv node)
		{
			// The selection event is raised at once, or recorded while events are suspended.
			if (node.IsSelected)
			{
				node.SetIsSelectedInternal(false);
				_selection.Remove(node);
				OnSelectionChanged();
			}
			// References to the detached node are dropped, so the current node and the anchor
			// never point outside the tree.
			if (_currentNode == node)
				_currentNode = null;
			if (_selectionStart == node)
				_selectionStart = null;
			node.Parent.ChildRemove(node);
		}

		/// <summary>
		/// Reads the node's children from the model; without LoadOnDemand the whole subtree.
		/// </summary>
		private void ReadChilds(TreeNodeAdv parent)
		{
			// Existing children are removed backwards, and every removal goes through NodeRemove,
			// which clears selection and current-node references.
			for (int i = parent.Nodes.Count - 1; i >= 0; i--)
				NodeRemove(parent.Nodes[i]);
			if (_model == null)
				return;
			foreach (object tag in _model.ChildrenGet(GetPath(parent)))
				NodeAdd(parent, tag, -1);
			parent.IsExpandedOnce = true;
			// With eager loading, each child that is not a leaf reads its own children
			// recursively, so the whole model ends up loaded.
			if (!_loadOnDemand)
				foreach (TreeNodeAdv child in parent.Nodes.ToArray())
					if (!child.IsLeaf)
						ReadChilds(child);
		}

		#endregion

		#region Expanding

		internal void SetIsExpanded(TreeNodeAdv node, bool value)
		{
			if (value)
			{
				// A leaf never expands. A node being read in the background ignores further
				// requests until the read ends or is cancelled.
				if (node.IsLeaf || node.IsExpandingNow)
					return;
				if (!node.IsExpandedOnce)
				{
					// The async branch returns with the node still collapsed; ExpandAsyncEnd
					// expands it once the children arrive.
					if (_asyncExpanding && _loadOnDemand)
					{
						ExpandAsyncBegin(node);
						return;
					}
					ReadChilds(node);
				}
			}
			// Expanding and Collapsing fire before the flag changes. A collapse keeps the loaded
			// children.
			node.SetIsExpandedInternal(value);
			FullUpdate();
		}

		private void ExpandAsyncBegin(TreeNodeAdv node)
		{
			// The model and the path are taken on the UI thread; the worker uses only these two
			// values and never reads the node tree.
			ITreeModel model = _model;
			TreePath path = GetPath(node);
			// The task is created without being started, so the node flags, the counter and the
			// continuation are all set before Start.
			Task<List<object>> task = new Task<List<object>>(delegate
			{
				List<object> result = new List<object>();
				foreach (object tag in model.ChildrenGet(path))
					result.Add(tag);
				return result;
			});
			node.IsExpandingNow = true;
			node.ExpandingWorkItem = task;
			// The counter and the timer drive the repaints that animate ExpandingIcon.
			_expandingCount++;
			_expandingTimer.Start();
			// The continuation runs whether the read succeeds or throws, and InvokeIfNeeded hands
			// the result to the UI thread.
			task.ContinueWith(delegate(Task<List<object>> t) { InvokeIfNeeded(delegate { ExpandAsyncEnd(node, t, model); }); });
			task.Start();
			// Repaints at once, so the spinner shows before the first timer tick.
			Invalidate();
		}

		/// <summary>
		/// Takes the children read in the background, unless the expansion was cancelled
		/// (ExpandingWorkItem no longer the task) or the model changed meanwhile.
		/// </summary>
		private void ExpandAsyncEnd(TreeNodeAdv node, Task<List<object>> task, ITreeModel model)
		{
			// The counter drops before any check, so cancelled or outdated reads still let the
			// timer stop.
			_expandingCount--;
			if (node.ExpandingWorkItem != task)
				return;
			node.ExpandingWorkItem = null;
			node.IsExpandingNow = false;
			// After a failed read or a model change the node stays collapsed, and IsExpandedOnce
			// stays false, so the next expansion reads the children again.
			if (task.Status == TaskStatus.RanToCompletion && model == _model)
			{
				for (int i = node.Nodes.Count - 1; i >= 0; i--)
					NodeRemove(node.Nodes[i]);
				foreach (object tag in task.Result)
					NodeAdd(node, tag, -1);
				node.IsExpandedOnce = true;
				node.SetIsExpandedInternal(true);
			}
			FullUpdate();
		}

		/// <summary>
		/// Drops a running background expansion of the node; the node stays collapsed.
		/// </summary>
		public virtual void NodeCancelExpand(TreeNodeAdv aNode)
		{
			if (!aNode.IsExpandingNow)
				return;
			// Clearing the work item is what makes ExpandAsyncEnd drop the result. The task itself
			// runs on, and _expandingCount falls only when it ends.
			aNode.ExpandingWorkItem = null;
			aNode.IsExpandingNow = false;
			Invalidate();
		}

		public void NodeCancelExpandRecursively(TreeNodeAdv aNode)
		{
			NodeCancelExpand(aNode);
			// Only children already loaded are visited.
			foreach (TreeNodeAdv child in aNode.Children)
				NodeCancelExpandRecursively(child);
		}

		#endregion

		#region Selection

		internal void UpdateSelection(TreeNodeAdv node)
		{
			if (node.IsSelected)
			{
				// In Single mode the other nodes are deselected through the internal setter, so
				// this method is not entered again for them.
				if (_selectionMode == TreeSelectionMode.Single)
					foreach (TreeNodeAdv other in _selection.ToArray())
						if (other != node)
						{
							other.SetIsSelectedInternal(false);
							_selection.Remove(other);
						}
				// The Contains check keeps a node from entering the list twice.
				if (!_selection.Contains(node))
					_selection.Add(node);
			}
			else
				_selection.Remove(node);
			OnSelectionChanged();
			Invalidate();
		}

		public void ClearSelection()
		{
			ClearSelectionInternal();
			Invalidate();
		}

		internal void ClearSelectionInternal()
		{
			// An empty selection raises no event.
			if (_selection.Count == 0)
				return;
			foreach (TreeNodeAdv node in _selection)
				node.SetIsSelectedInternal(false);
			_selection.Clear();
			OnSelectionChanged();
		}

		protected virtual void OnSelectionChanged()
		{
			if (_suspendSelectionEvent)
			{
				_fireSelectionEvent = true;
				return;
			}
			_fireSelectionEvent = false;
			if (SelectionChanged != null)
				SelectionChanged(this, EventArgs.Empty);
		}

		internal void OnNodeMouseDoubleClick(TreeNodeAdvMouseEventArgs args)
		{
			if (NodeMouseDoubleClick != null)
				NodeMouseDoubleClick(this, args);
		}

		#endregion

		#region Layout and scrolling

		public void BeginUpdate()
		{
			// Calls nest: for example Begin, Begin, End does no update, and the second End
			// rebuilds.
			_updateLocks++;
		}

		public void EndUpdate()
		{
			// An EndUpdate without a matching BeginUpdate is ignored.
			if (_updateLocks > 0 && --_updateLocks == 0)
				FullUpdate();
		}

		/// <summary>
		/// Rebuilds the row map and the scroll bars and repaints; marshalled to the UI thread.
		/// </summary>
		public void FullUpdate()
		{
			// A call from a worker thread is queued to the UI thread and returns at once.
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(FullUpdate));
				return;
			}
			if (_updateLocks > 0)
				return;
			_rowMap.Clear();
			// For example, A expanded with A1 and A2, then B collapsed with B1, gives the rows
			// A=0, A1=1, A2=2, B=3 and B1=-1.
			RowMapCreate(_root, true);
			// The row layout's cache is cleared because the rows it describes have changed.
			_rowLayout.ClearCache();
			ScrollBarsUpdate();
			Invalidate();
		}

		private void RowMapCreate(TreeNodeAdv parent, bool visible)
		{
			foreach (TreeNodeAdv node in parent.Nodes)
			{
				node.Row = visible ? _rowMap.Count : -1;
				if (visible)
					_rowMap.Add(node);
				// The recursion goes on with visible false, so every node of a hidden subtree gets
				// Row -1.
				RowMapCreate(node, visible && node.IsExpanded);
			}
		}

		internal void AdjustStyles()
		{
			FullUpdate();
		}

		internal int GetColumnHeaderHeight()
		{
			return _useColumns ? _columnHeaderHeight : 0;
		}

		internal int GetFirstVisibleRow()
		{
			return _vScrollBar.Visible ? _vScrollBar.Value : 0;
		}

		private void ScrollBarsUpdate()
		{
			int header = GetColumnHeaderHeight();
			// The page is counted as at least one row, so the arithmetic below stays positive.
			int page = Math.Max(_rowLayout.PageRowCount, 1);
			int width = _useColumns ? ColumnsWidthGet() : _contentWidth;
			bool vertical = _rowMap.Count > page;
			// The vertical bar narrows the area, which can bring up the horizontal bar as well.
			int clientWidth = ClientSize.Width - (vertical ? _vScrollBar.Width : 0);
			bool horizontal = width > clientWidth;
			_vScrollBar.Visible = vertical;
			if (vertical)
			{
				_vScrollBar.SetBounds(ClientSize.Width - _vScrollBar.Width, header, _vScrollBar.Width,
					Math.Max(0, ClientSize.Height - header - (horizontal ? _hScrollBar.Height : 0)));
				// With Maximum = count - 1 and LargeChange = page, the highest value the user can
				// reach is count - page. For example, 50 rows and a 20-row page allow 0..30, and
				// the clamp keeps the value in that range.
				_vScrollBar.Maximum = _rowMap.Count - 1;
				_vScrollBar.LargeChange = page;
				_vScrollBar.Value = Math.Min(_vScrollBar.Value, Math.Max(0, _rowMap.Count - page));
			}
			else
				_vScrollBar.Value = 0;
			_hScrollBar.Visible = horizontal;
			if (horizontal)
			{
				_hScrollBar.SetBounds(0, ClientSize.Height - _hScrollBar.Height, Math.Max(0, clientWidth), _hScrollBar.Height);
				_hScrollBar.Maximum = width;
				_hScrollBar.LargeChange = Math.Max(1, clientWidth);
				// For example, content 500 wide in a 300-pixel client allows scroll values 0..200.
				_hScrollBar.Value = Math.Min(_hScrollBar.Value, Math.Max(0, width - clientWidth));
			}
			else
				_hScrollBar.Value = 0;
		}

		/// <summary>
		/// Expands the node's parents and scrolls until its row is shown.
		/// </summary>
		public void ScrollTo(TreeNodeAdv node)
		{
			if (node.Row < 0)
			{
				// Ancestors are expanded from the node upwards; each setter reads children when
				// needed and rebuilds the rows.
				for (TreeNodeAdv parent = node.Parent; parent != null && parent != _root; parent = parent.Parent)
					if (!parent.IsExpanded)
						parent.IsExpanded = true;
				FullUpdate();
			}
			// Nothing to scroll when the node is still hidden, for example while a parent loads in
			// the background, or when all rows fit.
			if (node.Row < 0 || !_vScrollBar.Visible)
				return;
			int first = GetFirstVisibleRow();
			// A row above the view becomes the top row.
			if (node.Row < first)
				_vScrollBar.Value = node.Row;
			else if (node.Row >= first + _rowLayout.PageRowCount)
				_vScrollBar.Value = Math.Min(_rowLayout.GetFirstRow(node.Row), Math.Max(0, _rowMap.Count - _rowLayout.PageRowCount));
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			ScrollBarsUpdate();
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (!_vScrollBar.Visible)
				return;
			// A positive delta scrolls up. For example, value 10, delta 120 and 3 lines give 7,
			// which is then clamped to 0..count - page.
			int value = _vScrollBar.Value - Math.Sign(e.Delta) * SystemInformation.MouseWheelScrollLines;
			_vScrollBar.Value = Math.Max(0, Math.Min(value, Math.Max(0, _rowMap.Count - _rowLayout.PageRowCount)));
		}

		/// <summary>
		/// Node controls of one row with their bounds in client coordinates: the expand glyph at
		/// the indent, then every visible control after its LeftMargin (in its column with
		/// UseColumns).
		/// </summary>
		private IEnumerable<KeyValuePair<NodeControl, Rectangle>> NodeControlsGet(TreeNodeAdv node, int y, DrawContext context)
		{
			int height = RowHeight;
			// Top-level nodes start at x = 0. For example, Level 3 with an indent of 19 starts at
			// 38, minus the horizontal scroll.
			int x = (node.Level - 1) * _indent - OffsetX;
			if (_showPlusMinus)
			{
				yield return new KeyValuePair<NodeControl, Rectangle>(_plusMinus, new Rectangle(x, y, 16, height));
				x += 16;
			}
			TreeColumn column = null;
			foreach (NodeControl control in _nodeControls)
			{
				if (!control.IsVisible(node))
					continue;
				int right = int.MaxValue;
				if (_useColumns && control.ParentColumn != null)
				{
					// A control in a hidden column is left out of the row.
					if (!control.ParentColumn.IsVisible)
						continue;
					int columnX = GetColumnX(control.ParentColumn) - OffsetX;
					// The first control of a new column starts at the column's left edge. Math.Max
					// lets the first column keep the indent.
					if (control.ParentColumn != column && column != null)
						x = columnX;
					x = Math.Max(x, columnX);
					column = control.ParentColumn;
					right = columnX + column.Width;
				}
				x += control.LeftMargin;
				// The width is clipped at the column's right edge. For example, a column at 100
				// that is 80 wide, x at 120 and a measured 100 give a width of 60.
				int width = Math.Max(0, Math.Min(control.MeasureSize(node, context).Width, right - x));
				yield return new KeyValuePair<NodeControl, Rectangle>(control, new Rectangle(x, y, width, height));
				x += width;
			}
		}

		private DrawContext DrawContextGet(Graphics g, TreeNodeAdv node)
		{
			DrawContext context = new DrawContext();
			context.Graphics = g;
			context.Font = Font;
			context.Enabled = Enabled;
			context.DrawFocus = Focused && node == _currentNode;
			// A selected row is Active while the tree has focus and Inactive otherwise; OnPaint
			// fills Inactive rows in the control colour.
			context.DrawSelection = !node.IsSelected ? DrawSelectionMode.None : Focused ? DrawSelectionMode.Active : DrawSelectionMode.Inactive;
			return context;
		}

		private TreeNodeAdv GetNodeAt(Point point)
		{
			// The header strip holds no node.
			if (point.Y < GetColumnHeaderHeight())
				return null;
			int row = _rowLayout.GetRowAt(point);
			// A point below the last row gives null.
			return row >= 0 && row < _rowMap.Count ? _rowMap[row] : null;
		}

		private TreeNodeAdvMouseEventArgs MouseArgsCreate(MouseEventArgs e)
		{
			TreeNodeAdvMouseEventArgs args = new TreeNodeAdvMouseEventArgs(e);
			int header = GetColumnHeaderHeight();
			// The view location is in unscrolled content coordinates. For example, with OffsetX
			// 30, first row 5, row height 16 and header 20, a click at (10, 40) gives (40, 100).
			args.SetViewLocation(new Point(e.X + OffsetX, e.Y - header + GetFirstVisibleRow() * RowHeight));
			args.SetModifierKeys(Control.ModifierKeys);
			TreeNodeAdv node = GetNodeAt(e.Location);
			args.SetNode(node);
			if (node != null)
				using (Graphics g = CreateGraphics())
				{
					// The same y is used as in OnPaint, so the hit bounds match the drawn ones.
					int y = header + (node.Row - GetFirstVisibleRow()) * RowHeight;
					foreach (KeyValuePair<NodeControl, Rectangle> item in NodeControlsGet(node, y, DrawContextGet(g, node)))
						if (item.Value.Contains(e.Location))
						{
							args.SetControl(item.Key);
							args.SetControlBounds(item.Value);
							break;
						}
				}
			return args;
		}

		#endregion

		#region Columns

		private int ColumnsWidthGet()
		{
			int width = 0;
			// Hidden columns take no width.
			foreach (TreeColumn column in _columns)
				if (column.IsVisible)
					width += column.Width;
			return width;
		}

		internal int GetColumnX(TreeColumn column)
		{
			int x = 0;
			// For example, with widths 50, 30 (hidden) and 80, the third column starts at 50. A
			// column that is not in the collection gets the total width.
			foreach (TreeColumn c in _columns)
			{
				if (c == column)
					break;
				if (c.IsVisible)
					x += c.Width;
			}
			return x;
		}

		private TreeColumn ColumnAt(int x, out bool atRightEdge)
		{
			atRightEdge = false;
			// Column edges are moved by the horizontal scroll.
			int left = -OffsetX;
			foreach (TreeColumn column in _columns)
			{
				if (!column.IsVisible)
					continue;
				int right = left + column.Width;
				// The edge test comes first and has a tolerance of 3 pixels on either side. With a
				// first column 50 wide, both x = 48 and x = 52 hit its edge.
				if (Math.Abs(x - right) <= 3)
				{
					atRightEdge = true;
					return column;
				}
				if (x >= left && x < right)
					return column;
				left = right;
			}
			return null;
		}

		internal void UpdateHeaders()
		{
			InvalidateColumnHeader();
		}

		internal void UpdateColumnHeaders()
		{
			InvalidateColumnHeader();
		}

		internal void InvalidateColumnHeader()
		{
			// Only the header strip is repainted; it is 0 pixels high without columns.
			Invalidate(new Rectangle(0, 0, Width, GetColumnHeaderHeight()));
		}

		internal void OnColumnWidthChanged(TreeColumn column)
		{
			// A width change moves later columns and changes the scroll width, so the whole layout
			// is rebuilt.
			FullUpdate();
		}

		internal void FinishColumnMove()
		{
			// The normal input state comes back after a column resize or drag.
			_input = new FormsFramework.Windows.Forms.TreeViewAdv.TreeViewAdvKeyManager(this);
			Cursor = Cursors.Default;
			Invalidate();
		}

		internal void FireColumnReordered(TreeColumn column)
		{
			// The layout is rebuilt before the event, so handlers see the new order.
			FullUpdate();
			if (ColumnReordered != null)
				ColumnReordered(column, EventArgs.Empty);
		}

		internal void FireColumnWidthChanged(TreeColumn column)
		{
			if (ColumnWidthChanged != null)
				ColumnWidthChanged(column, EventArgs.Empty);
		}

		/// <summary>
		/// Widens or narrows the column to the widest content of the shown rows.
		/// </summary>
		internal void AutoSizeColumn(TreeColumn column)
		{
			int width = 0;
			using (Graphics g = CreateGraphics())
				foreach (TreeNodeAdv node in _rowMap)
				{
					DrawContext context = DrawContextGet(g, node);
					int x = (node.Level - 1) * _indent + (_showPlusMinus ? 16 : 0);
					foreach (NodeControl control in _nodeControls)
						if (control.ParentColumn == column && control.IsVisible(node))
						{
							x += control.LeftMargin + control.MeasureSize(node, context).Width;
							// In the first column the indent and the glyph count as content; in
							// other columns they are subtracted. For example, Level 2, indent 19,
							// glyph 16 and one control 40 wide give 75 in the first column and 40
							// in another.
							width = Math.Max(width, column.Index == 0 ? x : x - (node.Level - 1) * _indent - (_showPlusMinus ? 16 : 0));
						}
				}
			if (width > 0)
				column.Width = width + 4;
		}

		/// <summary>
		/// Orders every node's children by the text the sorted column shows.
		/// </summary>
		internal void UpdateSort()
		{
			TreeColumn sorted = null;
			// The last column with a sort order wins.
			foreach (TreeColumn column in _columns)
				if (column.SortOrder != SortOrder.None)
					sorted = column;
			NodeTextBox text = null;
			if (sorted != null)
				foreach (NodeControl control in _nodeControls)
					if (control.ParentColumn == sorted && control is NodeTextBox)
					{
						text = (NodeTextBox)control;
						break;
					}
			if (text != null)
				NodesSort(_root, text, sorted.SortOrder == SortOrder.Descending ? -1 : 1);
			FullUpdate();
		}

		private static void NodesSort(TreeNodeAdv parent, NodeTextBox text, int direction)
		{
			parent.Nodes.Sort(delegate(TreeNodeAdv a, TreeNodeAdv b)
			{
				// The comparison ignores case, so "b" and "A" sort as "A", "b". List.Sort is
				// unstable, so equal labels may change places.
				return direction * string.Compare(text.GetLabel(a), text.GetLabel(b), StringComparison.CurrentCultureIgnoreCase);
			});
			// Every loaded level is sorted; children read later arrive in model order.
			foreach (TreeNodeAdv child in parent.Nodes)
				NodesSort(child, text, direction);
		}

		#endregion

		#region Painting

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			int header = GetColumnHeaderHeight();
			int first = GetFirstVisibleRow();
			int height = RowHeight;
			int contentWidth = 0;
			for (int row = first; row < _rowMap.Count; row++)
			{
				int y = header + (row - first) * height;
				// Painting stops at the first row that starts below the client area.
				if (y > ClientSize.Height)
					break;
				TreeNodeAdv node = _rowMap[row];
				DrawContext context = DrawContextGet(g, node);
				Rectangle rowBounds = new Rectangle(0, y, ClientSize.Width, height);
				if (context.DrawSelection != DrawSelectionMode.None)
					g.FillRectangle(context.DrawSelection == DrawSelectionMode.Active ? SystemBrushes.Highlight : SystemBrushes.Control, rowBounds);
				foreach (KeyValuePair<NodeControl, Rectangle> item in NodeControlsGet(node, y, context))
				{
					context.Bounds = item.Value;
					item.Key.Draw(node, context);
					// Adding OffsetX gives the unscrolled right edge, so the measured width does
					// not depend on scrolling.
					contentWidth = Math.Max(contentWidth, item.Value.Right + OffsetX);
				}
				if (context.DrawFocus)
					ControlPaint.DrawFocusRectangle(g, rowBounds);
			}
			if (_useColumns)
				ColumnHeadersDraw(g);
			// Without columns the horizontal bar follows what was actually drawn, so it can change
			// after a repaint.
			if (contentWidth != _contentWidth && !_useColumns)
			{
				_contentWidth = contentWidth;
				ScrollBarsUpdate();
			}
		}

		private void ColumnHeadersDraw(Graphics g)
		{
			int x = -OffsetX;
			foreach (TreeColumn column in _columns)
				if (column.IsVisible)
				{
					column.Draw(g, new Rectangle(x, 0, column.Width, _columnHeaderHeight), Font);
					x += column.Width;
				}
			if (x < ClientSize.Width)
				ControlPaint.DrawButton(g, new Rectangle(x, 0, ClientSize.Width - x + 2, _columnHeaderHeight), ButtonState.Normal);
			ColumnDragDrop drag = _input as ColumnDragDrop;
			if (drag != null)
			{
				// While a column is dragged, its picture follows the mouse by DeltaX, and a
				// 3-pixel bar marks the drop place. The bar sits after the last column when there
				// is no drop column.
				g.DrawImage(drag.ColumnImage, drag.StartPoint.X - OffsetX + drag.DeltaX, 0);
				int dropX = (drag.DropColumn == null ? ColumnsWidthGet() : GetColumnX(drag.DropColumn)) - OffsetX;
				g.FillRectangle(SystemBrushes.HotTrack, dropX - 1, 0, 3, _columnHeaderHeight);
			}
		}

		#endregion

		#region Input

		protected override bool IsInputKey(Keys keyData)
		{
			// Arrow and paging keys would otherwise move focus between controls; returning true
			// sends them to OnKeyDown.
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
				case Keys.Home:
				case Keys.End:
				case Keys.PageUp:
				case Keys.PageDown:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled)
				return;
			// F2 opens the editor of the first enabled NodeTextBox in the current node's row, at
			// that control's bounds.
			if (e.KeyCode == Keys.F2 && _currentNode != null)
			{
				using (Graphics g = CreateGraphics())
				{
					int y = GetColumnHeaderHeight() + (_currentNode.Row - GetFirstVisibleRow()) * RowHeight;
					foreach (KeyValuePair<NodeControl, Rectangle> item in NodeControlsGet(_currentNode, y, DrawContextGet(g, _currentNode)))
						if (item.Key is NodeTextBox && ((NodeTextBox)item.Key).EditEnabled)
						{
							((NodeTextBox)item.Key).EditBegin(_currentNode, item.Value);
							break;
						}
				}
				e.Handled = true;
				return;
			}
			// All other keys go to the current input state.
			_input.KeyDown(e);
		}

		/// <summary>
		/// Typing selects the first shown node whose searchable text starts with the letters
		/// typed within the last second.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (e.Handled || char.IsControl(e.KeyChar))
				return;
			// Letters typed within one second build up the search text. For example, "a" and then
			// "b" 500 ms later search for "ab"; a pause of more than a second starts again.
			if (Environment.TickCount - _searchTime > 1000)
				_searchText = string.Empty;
			_searchText += e.KeyChar;
			_searchTime = Environment.TickCount;
			// Only shown rows are searched, in display order, and the first match is selected.
			foreach (TreeNodeAdv node in _rowMap)
				foreach (NodeControl control in _nodeControls)
				{
					NodeTextBox text = control as NodeTextBox;
					if (text != null && text.IncrementalSearchEnabled
						&& text.GetLabel(node).StartsWith(_searchText, StringComparison.CurrentCultureIgnoreCase))
					{
						SelectedNode = node;
						e.Handled = true;
						return;
					}
				}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Focus is taken so that later keys reach the tree.
			if (!Focused)
				Focus();
			if (e.Y < GetColumnHeaderHeight())
			{
				bool atEdge;
				TreeColumn column = ColumnAt(e.X, out atEdge);
				if (column != null && e.Button == MouseButtons.Left)
				{
					// A press on a column edge starts resizing. A press elsewhere on a header is
					// kept until the mouse moves or is released.
					if (atEdge)
						_input = new ColumnResizing(this, column, e.Location);
					else
					{
						_headerDownColumn = column;
						_headerDownPoint = e.Location;
					}
				}
				// Header presses never reach the input state.
				return;
			}
			_input.MouseDown(MouseArgsCreate(e));
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// When the input state handles the move, the cursor is left to it.
			if (_input.MouseMove(e))
				return;
			if (_headerDownColumn != null && Math.Abs(e.X - _headerDownPoint.X) > SystemInformation.DragSize.Width)
			{
				_input = new ColumnDragDrop(this, _headerDownColumn, _headerDownPoint);
				_headerDownColumn = null;
				// The same move is forwarded, so the drag picture follows the mouse at once.
				_input.MouseMove(e);
				return;
			}
			bool atEdge = false;
			if (e.Y < GetColumnHeaderHeight())
				ColumnAt(e.X, out atEdge);
			// The split cursor shows only over a column edge in the header.
			Cursor = atEdge ? Cursors.VSplit : Cursors.Default;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (_headerDownColumn != null)
			{
				TreeColumn column = _headerDownColumn;
				_headerDownColumn = null;
				// A release without a drag toggles the sort: Ascending becomes Descending, and
				// None or Descending becomes Ascending.
				column.SortOrder = column.SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
				return;
			}
			_input.MouseUp(MouseArgsCreate(e));
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			// Double clicks always go to the input state, including those on the header.
			_input.DoubleClick(MouseArgsCreate(e));
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			// The selection colours and the focus rectangle depend on focus, so the control
			// repaints.
			Invalidate();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			Invalidate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The timer is disposed and the model's handlers are removed, so the model no
				// longer calls into the disposed control.
				_expandingTimer.Dispose();
				if (_model != null)
					ModelEventsBind(_model, false);
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised through OnSelectionChanged; while events are suspended it is raised once,
		/// afterwards.
		/// </summary>
		public event EventHandler SelectionChanged;

		/// <summary>
		/// Raised through OnNodeMouseDoubleClick with the node and control under the mouse.
		/// </summary>
		public event EventHandler<TreeNodeAdvMouseEventArgs> NodeMouseDoubleClick;

		/// <summary>
		/// Raised after a column was dragged to another place; the sender is the column.
		/// </summary>
		public event EventHandler ColumnReordered;

		/// <summary>
		/// Raised once a column resize is finished; the sender is the column.
		/// </summary>
		public event EventHandler ColumnWidthChanged;

		#endregion
	}
}
