namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
	/// <summary>
	/// Input state working on one header column (resizing, reordering).
	/// </summary>
	internal abstract class ColumnInputState : ColumnBoundControl
	{
		public ColumnInputState(TreeViewAdv aTree, TreeColumn aColumn) : base(aTree, aColumn)
		{
		}

		public TreeColumn Column
		{
			get { return GetOwnerColumn(); }
		}
	}
}
