namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
	/// <summary>
	/// Selection rules of a click: a plain click selects only the node and makes it the anchor, a
	/// Control click toggles it.
	/// </summary>
	internal class BaseSelection
	{
		private readonly TreeViewAdv _treeViewAdv;

		public BaseSelection(TreeViewAdv treeViewAdv)
		{
			_treeViewAdv = treeViewAdv;
		}

		protected TreeViewAdv TreeViewAdv
		{
			get { return _treeViewAdv; }
		}

		protected virtual void ProcessMouseDown(TreeNodeAdv node)
		{
			if (!CanSelect(node))
				return;
			TreeViewAdv.SuspendSelectionEvent = true;
			try
			{
				TreeViewAdv.ClearSelectionInternal();
				node.IsSelected = true;
				TreeViewAdv.SelectionStart = node;
				TreeViewAdv.CurrentNode = node;
				TreeViewAdv.ScrollTo(node);
			}
			finally
			{
				TreeViewAdv.SuspendSelectionEvent = false;
			}
		}

		protected virtual void ProcessControlUp(TreeNodeAdvMouseEventArgs e)
		{
			if (!CanSelect(e.Node))
				return;
			e.Node.IsSelected = !e.Node.IsSelected;
			TreeViewAdv.SelectionStart = e.Node;
			TreeViewAdv.CurrentNode = e.Node;
		}

		protected virtual void ProcessLeftUp(TreeNodeAdvMouseEventArgs e)
		{
			ProcessMouseDown(e.Node);
		}

		/// <summary>
		/// Runs the rule that fits the pressed modifiers: Control toggles, otherwise the range or
		/// plain selection of ProcessMouseDown.
		/// </summary>
		public void Process(TreeNodeAdvMouseEventArgs e)
		{
			if ((e.ModifierKeys & System.Windows.Forms.Keys.Control) != 0 && TreeViewAdv.SelectionMode != TreeSelectionMode.Single)
				ProcessControlUp(e);
			else
				ProcessMouseDown(e.Node);
		}

		/// <summary>
		/// In MultiSameParent mode only siblings of the selected nodes may join the selection.
		/// </summary>
		protected bool CanSelect(TreeNodeAdv node)
		{
			if (TreeViewAdv.SelectionMode == TreeSelectionMode.MultiSameParent)
				return TreeViewAdv.SelectedNodes.Count == 0 || TreeViewAdv.SelectedNodes[0].Parent == node.Parent;
			return true;
		}
	}
}
