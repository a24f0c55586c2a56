/*
 * Edits the bound value in an up-down box that spans the whole decimal range and writes back a
 * decimal.
 */
using System;
using System.Windows.Forms;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls
{
	/// <summary>
	/// Text node control edited with an up-down number box.
	/// </summary>
	public class NodeNumericUpDown : NodeTextBox
	{
		protected override Control EditorCreate(TreeNodeAdv node)
		{
			NumericUpDown editor = new NumericUpDown();
			editor.Minimum = decimal.MinValue;
			editor.Maximum = decimal.MaxValue;
			object value = GetValue(node);
			// A null value leaves the box at its initial 0; other values go through
			// Convert.ToDecimal, so numbers and numeric strings are accepted.
			if (value != null)
				editor.Value = Convert.ToDecimal(value);
			return editor;
		}

		protected override object EditorValueGet(Control editor)
		{
			return ((NumericUpDown)editor).Value;
		}
	}
}
