/*
 * Grid line choices, where HorizontalAndVertical (3) is Horizontal (1) combined bitwise with
 * Vertical (2).
 */
namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
	public enum GridLineStyle
	{
		None = 0,
		Horizontal = 1,
		Vertical = 2,
		HorizontalAndVertical = 3
	}
}
