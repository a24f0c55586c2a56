/*
 * Default input handler of a TreeViewAdv. KeyDown turns a key into a target row of RowMap, then
 * selects that node alone and scrolls to it. Mouse events go first to the node control under the
 * pointer, which can claim them by setting Handled, and only then to the selection classes or the
 * tree.
 */
using System;
using System.Windows.Forms;

namespace FormsFramework.Windows.Forms.TreeViewAdv
{
	using FormsFramework.Windows.Forms.TreeViewAdv.Tree;
	using FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls;

	/// <summary>
	/// Normal input state of a tree: arrow, page and Home/End keys move the current node, Space
	/// toggles its check box, clicks go to the node control under the mouse first and then select.
	/// </summary>
	internal class KeyManager : TreeControlBase
	{
		public KeyManager(TreeViewAdv tree) : base(tree)
		{
		}

		#region Keys

		public override void KeyDown(KeyEventArgs args)
		{
			TreeNodeAdv current = Tree.CurrentNode;
			// -1 without a current node, so Down goes to row 0 and Up to Max(-2, 0) = 0.
			int row = current == null ? -1 : current.Row;
			int count = Tree.RowMap.Count;
			if (count == 0)
				return;
			switch (args.KeyCode)
			{
				case Keys.Down: row = Math.Min(row + 1, count - 1); break;
				case Keys.Up: row = Math.Max(row - 1, 0); break;
				// The step is at least one row even when no full row fits: row 5, 10 rows a page
				// and 12 rows give Min(15, 11) = 11.
				case Keys.PageDown: row = Math.Min(row + Math.Max(Tree.PageRowCount, 1), count - 1); break;
				case Keys.PageUp: row = Math.Max(row - Math.Max(Tree.PageRowCount, 1), 0); break;
				case Keys.Home: row = 0; break;
				case Keys.End: row = count - 1; break;
				case Keys.Right:
				case Keys.Add:
					// A collapsed node expands on the first press; the next press moves to its
					// first child.
					if (current != null && current.CanExpand && !current.IsExpanded)
						current.IsExpanded = true;
					else if (current != null && current.Children.Count > 0)
						row = current.Children[0].Row;
					break;
				case Keys.Left:
				case Keys.Subtract:
					if (current != null && current.IsExpanded)
						current.IsExpanded = false;
					else if (current != null && current.Parent != Tree.Root)
						row = current.Parent.Row;
					break;
				case Keys.Space:
					if (current != null)
						foreach (NodeControl control in Tree.NodeControls)
							if (control is NodeCheckBox && control.IsVisible(current))
								((NodeCheckBox)control).CheckToggle(current);
					// Space is always marked handled and never changes the selection.
					args.Handled = true;
					return;
				default:
					return;
			}
			args.Handled = true;
			// No change when the row stays the same, e.g. Up on row 0.
			if (row >= 0 && row < count && (current == null || row != current.Row))
			{
				TreeNodeAdv node = Tree.RowMap[row];
				// In MultiSameParent mode a node under another parent than the first selected one
				// is not selected, but still scrolled to.
				if (CanSelect(node))
				{
					// Clear and select run with selection events suspended; finally restores the
					// flag even if a setter throws.
					Tree.SuspendSelectionEvent = true;
					try
					{
						Tree.ClearSelectionInternal();
						node.IsSelected = true;
						Tree.SelectionStart = node;
						Tree.CurrentNode = node;
					}
					finally
					{
						Tree.SuspendSelectionEvent = false;
					}
				}
				Tree.ScrollTo(node);
			}
		}

		#endregion

		#region Mouse

		public override void MouseDown(TreeNodeAdvMouseEventArgs args)
		{
			if (args.Node == null)
				return;
			if (args.Control != null)
			{
				args.Control.MouseDown(args);
				if (args.Handled)
					return;
			}
			if (args.Button != MouseButtons.Left && args.Button != MouseButtons.Right)
				return;
			// Shift or Control, alone or together, goes to MultiSelect; Shift wins there.
			if ((args.ModifierKeys & (Keys.Shift | Keys.Control)) != 0)
				MultiSelect(args);
			else
				NormalSelection(args);
		}

		public override void MouseUp(TreeNodeAdvMouseEventArgs args)
		{
			if (args.Node != null && args.Control != null)
				args.Control.MouseUp(args);
		}

		public override void DoubleClick(TreeNodeAdvMouseEventArgs args)
		{
			if (args.Node == null)
				return;
			if (args.Control != null)
			{
				args.Control.MouseDoubleClick(args);
				if (args.Handled)
					return;
			}
			Tree.OnNodeMouseDoubleClick(args);
			// Expansion toggles only if neither the node control nor the tree's double-click
			// handlers set Handled.
			if (!args.Handled && args.Node.CanExpand)
				args.Node.IsExpanded = !args.Node.IsExpanded;
		}

		#endregion

		#region Selection

		/// <summary>
		/// A plain click: only the clicked node stays selected.
		/// </summary>
		protected virtual void NormalSelection(TreeNodeAdvMouseEventArgs args)
		{
			new BaseSelection(Tree).Process(args);
		}

		/// <summary>
		/// A click with Shift extends the range from the anchor, one with Control toggles the node.
		/// </summary>
		protected virtual void MultiSelect(TreeNodeAdvMouseEventArgs args)
		{
			if ((args.ModifierKeys & Keys.Shift) != 0)
				new MultiLineSelection(Tree).Process(args);
			else
				new BaseSelection(Tree).Process(args);
		}

		protected bool CanSelect(TreeNodeAdv node)
		{
			if (Tree.SelectionMode == TreeSelectionMode.MultiSameParent)
				return Tree.SelectedNodes.Count == 0 || Tree.SelectedNodes[0].Parent == node.Parent;
			return true;
		}

		#endregion
	}
}
