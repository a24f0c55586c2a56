using System;
using System.ComponentModel;
using System.Reflection;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls
{
	/// <summary>
	/// Node control bound by name to a property of the node's model object (Tag): DataPropertyName
	/// gives the shown value, VisibilityPropertyName an optional bool that hides the control.
	/// </summary>
	public abstract class BindableControl : NodeControl
	{
		private string _dataPropertyName = string.Empty;
		private string _visibilityPropertyName = string.Empty;
		private bool _editEnabled;

		#region Properties

		public string DataPropertyName
		{
			get { return _dataPropertyName; }
			set { _dataPropertyName = value ?? string.Empty; }
		}

		public string VisibilityPropertyName
		{
			get { return _visibilityPropertyName; }
			set { _visibilityPropertyName = value ?? string.Empty; }
		}

		/// <summary>
		/// Whether the user may change the value through the control.
		/// </summary>
		public bool EditEnabled
		{
			get { return _editEnabled; }
			set { _editEnabled = value; }
		}

		#endregion

		#region Methods

		public override bool IsVisible(TreeNodeAdv node)
		{
			if (_visibilityPropertyName.Length == 0)
				return true;
			object value = PropertyValueGet(node, _visibilityPropertyName);
			return !(value is bool) || (bool)value;
		}

		public virtual object GetValue(TreeNodeAdv node)
		{
			return PropertyValueGet(node, _dataPropertyName);
		}

		/// <summary>
		/// Writes the value into the bound property and repaints the tree.
		/// </summary>
		public virtual void SetValue(TreeNodeAdv node, object value)
		{
			PropertyInfo property = PropertyGet(node, _dataPropertyName);
			if (property == null || !property.CanWrite)
				return;
			property.SetValue(node.Tag, value, null);
			if (Parent != null)
				Parent.Invalidate();
		}

		protected static object PropertyValueGet(TreeNodeAdv node, string name)
		{
			PropertyInfo property = PropertyGet(node, name);
			return property == null || !property.CanRead ? null : property.GetValue(node.Tag, null);
		}

		protected static PropertyInfo PropertyGet(TreeNodeAdv node, string name)
		{
			if (node == null || node.Tag == null || string.IsNullOrEmpty(name))
				return null;
			return node.Tag.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
		}

		#endregion
	}
}
