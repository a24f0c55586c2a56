/*
 * Vertical alignment choices with explicit values, where Center is 2, after Bottom.
 */
namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
	public enum VerticalAlignment
	{
		Top = 0,
		Bottom = 1,
		Center = 2
	}
}
