/*
 * How selection is painted: none, active, inactive, or across the full row.
 */
namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
	public enum DrawSelectionMode
	{
		None,
		Active,
		Inactive,
		FullRowSelect
	}
}
