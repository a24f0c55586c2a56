/*
 * Base class for a tree control that belongs to one column: it passes the tree to TreeControlBase
 * and keeps the owning column for GetOwnerColumn.
 */
using FormsFramework.Windows.Forms.TreeViewAdv.Tree;
using System.Windows.Forms;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
	internal abstract class ColumnBoundControl:TreeControlBase
	{
		private TreeColumn colOwner;

		public ColumnBoundControl(TreeViewAdv aTree, TreeColumn anOwnerColumn) : base(aTree)
		{
			colOwner = anOwnerColumn;
		}

		public TreeColumn GetOwnerColumn()
		{
			return colOwner;
		}
	}
}
