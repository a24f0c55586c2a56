/*
 * Design-time collection editor that offers a fixed list of nine node control types when items are
 * added.
 */
using System;
using System.ComponentModel.Design;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
	#region EditorObjectCollection

	internal sealed class EditorObjectCollection: CollectionEditor
	{
		private Type[] _itemTypes;

		public EditorObjectCollection(Type type): base(type)
		{
			_itemTypes = new Type[]
			{
				typeof(NodeControls.NodeTextBox),
				typeof(NodeControls.NodeIntegerTextBox),
				typeof(NodeControls.NodeDecimalTextBox),
				typeof(NodeControls.NodeComboBox),
				typeof(NodeControls.NodeCheckBox),
				typeof(NodeControls.NodeStateIcon),
				typeof(NodeControls.NodeIcon),
				typeof(NodeControls.NodeNumericUpDown),
				typeof(NodeControls.ExpandingIcon)
			};
		}

		/// <summary>
		/// Returns the array built in the constructor each time, with the types in the order listed
		/// there.
		/// </summary>
		protected override Type[] CreateNewItemTypes()
		{
			return _itemTypes;
		}
	}

	#endregion
}
