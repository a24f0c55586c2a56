/*
 * Text editor that drops typed characters other than digits, minus and control keys, and writes
 * back an int.
 */
using System.Windows.Forms;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls
{
	/// <summary>
	/// Text node control whose editor accepts whole numbers only.
	/// </summary>
	public class NodeIntegerTextBox : NodeTextBox
	{
		protected override Control EditorCreate(TreeNodeAdv node)
		{
			Control editor = base.EditorCreate(node);
			editor.KeyPress += delegate(object sender, KeyPressEventArgs e)
			{
				// Handled = true discards the character; text pasted into the box does not pass
				// through KeyPress.
				e.Handled = !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '-';
			};
			return editor;
		}

		protected override object EditorValueGet(Control editor)
		{
			int value;
			// Text that does not parse, such as "", "1-2" or a number beyond int range, is written
			// back as 0.
			return int.TryParse(editor.Text, out value) ? value : 0;
		}
	}
}
