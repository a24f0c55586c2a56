using System;
using System.Drawing;
using System.Windows.Forms;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls
{
	/// <summary>
	/// Shows the bound value as text. With EditEnabled a double click (or F2 on the current node)
	/// opens an editor over the cell; Enter or leaving it writes the value back, Escape drops it.
	/// </summary>
	public class NodeTextBox : BindableControl
	{
		private Font _font;
		private bool _incrementalSearchEnabled;
		private bool _canFocus = true;
		private EditorContext _editorContext;

		#region Properties

		/// <summary>
		/// Font of the text; null takes the tree's font.
		/// </summary>
		public Font Font
		{
			get { return _font; }
			set { _font = value; }
		}

		/// <summary>
		/// Whether typing on the tree searches this control's text.
		/// </summary>
		public bool IncrementalSearchEnabled
		{
			get { return _incrementalSearchEnabled; }
			set { _incrementalSearchEnabled = value; }
		}

		/// <summary>
		/// False draws the text in its own colours also on a selected row (e.g. a status note).
		/// </summary>
		public bool CanFocus
		{
			get { return _canFocus; }
			set { _canFocus = value; }
		}

		#endregion

		#region Drawing

		public virtual string GetLabel(TreeNodeAdv node)
		{
			object value = GetValue(node);
			return value == null ? string.Empty : value.ToString();
		}

		protected Font FontGet(DrawContext context)
		{
			return _font ?? context.Font ?? (Parent != null ? Parent.Font : Control.DefaultFont);
		}

		public override Size MeasureSize(TreeNodeAdv node, DrawContext context)
		{
			string label = GetLabel(node);
			if (label.Length == 0)
				return new Size(0, 0);
			return TextRenderer.MeasureText(context.Graphics, label, FontGet(context), new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPadding | TextFormatFlags.SingleLine);
		}

		public override void Draw(TreeNodeAdv node, DrawContext context)
		{
			Color color = !context.Enabled ? SystemColors.GrayText
				: (CanFocus && context.DrawSelection == DrawSelectionMode.Active) ? SystemColors.HighlightText
				: (Parent != null ? Parent.ForeColor : SystemColors.ControlText);
			TextRenderer.DrawText(context.Graphics, GetLabel(node), FontGet(context), context.Bounds, color,
				TextFormatFlags.NoPadding | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
		}

		#endregion

		#region Editing

		public override void MouseDoubleClick(TreeNodeAdvMouseEventArgs args)
		{
			if (EditEnabled && args.Button == MouseButtons.Left)
			{
				EditBegin(args.Node, args.ControlBounds);
				args.Handled = true;
			}
		}

		/// <summary>
		/// The editor control shown over the cell; a text box here.
		/// </summary>
		protected virtual Control EditorCreate(TreeNodeAdv node)
		{
			TextBox editor = new TextBox();
			editor.Text = GetLabel(node);
			editor.BorderStyle = BorderStyle.FixedSingle;
			return editor;
		}

		/// <summary>
		/// Turns the editor's content into the bound value.
		/// </summary>
		protected virtual object EditorValueGet(Control editor)
		{
			return editor.Text;
		}

		public void EditBegin(TreeNodeAdv node, Rectangle bounds)
		{
			if (Parent == null || node == null || _editorContext.Editor != null)
				return;
			Control editor = EditorCreate(node);
			_editorContext.CurrentNode = node;
			_editorContext.Editor = editor;
			_editorContext.Owner = this;
			_editorContext.Bounds = new Rectangle(bounds.X, bounds.Y, Math.Max(bounds.Width + 20, 60), Math.Max(bounds.Height, editor.Height));
			editor.Bounds = _editorContext.Bounds;
			editor.KeyDown += delegate(object sender, KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Enter) { EditEnd(true); e.Handled = true; }
				else if (e.KeyCode == Keys.Escape) { EditEnd(false); e.Handled = true; }
			};
			editor.Leave += delegate { EditEnd(true); };
			Parent.Controls.Add(editor);
			editor.Focus();
		}

		public void EditEnd(bool applyChanges)
		{
			Control editor = _editorContext.Editor;
			if (editor == null)
				return;
			TreeNodeAdv node = _editorContext.CurrentNode;
			_editorContext = new EditorContext();
			try
			{
				if (applyChanges)
					SetValue(node, EditorValueGet(editor));
			}
			finally
			{
				if (editor.Parent != null)
				{
					Control tree = editor.Parent;
					tree.Controls.Remove(editor);
					tree.Focus();
				}
				editor.Dispose();
			}
		}

		#endregion
	}
}
