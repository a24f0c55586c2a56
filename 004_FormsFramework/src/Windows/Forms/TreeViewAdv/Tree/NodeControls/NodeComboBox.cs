/*
 * Edits the bound value with a drop-down list that holds the items of DropDownItems, and writes
 * back the chosen item itself rather than its text.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls
{
	/// <summary>
	/// Text node control edited by picking one of DropDownItems.
	/// </summary>
	public class NodeComboBox : NodeTextBox
	{
		private readonly List<object> _dropDownItems = new List<object>();

		public List<object> DropDownItems
		{
			get { return _dropDownItems; }
		}

		protected override Control EditorCreate(TreeNodeAdv node)
		{
			ComboBox editor = new ComboBox();
			editor.DropDownStyle = ComboBoxStyle.DropDownList;
			// The items are copied when the editor opens, so changes to DropDownItems show from
			// the next edit on.
			editor.Items.AddRange(_dropDownItems.ToArray());
			// A value that is not in the list leaves nothing selected, and then null is written
			// back on commit.
			editor.SelectedItem = GetValue(node);
			return editor;
		}

		protected override object EditorValueGet(Control editor)
		{
			return ((ComboBox)editor).SelectedItem;
		}
	}
}
