using System.Globalization;
using System.Windows.Forms;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls
{
	/// <summary>
	/// Text node control whose editor reads a decimal number in the current culture.
	/// </summary>
	public class NodeDecimalTextBox : NodeTextBox
	{
		protected override object EditorValueGet(Control editor)
		{
			decimal value;
			return decimal.TryParse(editor.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out value) ? value : 0m;
		}
	}
}
