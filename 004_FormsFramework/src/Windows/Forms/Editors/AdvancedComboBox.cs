using System;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using FormsFramework.Windows.Forms.RepositoryItems;

namespace FormsFramework.Windows.Forms.Editors
{
	/// <summary>
	/// Summary description for AdvancedComboBox.
	/// </summary>
	public class AdvancedComboBox : ImageComboBoxEdit
	{
		public AdvancedComboBox()
		{
		}

		#region Properties

		protected override DevExpress.XtraEditors.Registrator.EditorClassInfo EditorClassInfo
		{
			get {return RegistrationInfoEditor.Default.Editors[EditorTypeName];}
		}

		[Browsable(false)]
		public override string EditorTypeName
		{
			get { return "AdvancedComboBox"; }
		}

		[Category("Properties")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RIAdvancedComboBox Properties
		{
			get { return base.Properties as RIAdvancedComboBox; }
		}

		// Add a SelectedValue property like for an ADO list control
		// Checks both the Value itself and the int cast of the value, thus
		// because you can not cast to int something that's not expecting
		// enums, but can set with ints (which will be understood as enums)
		// the value.
		public object SelectedValue
		{
			get
			{
				//Get the 'real' value of the item
				if (this.SelectedItem != null)
					return ((ImageComboBoxItem) this.SelectedItem).Value;
				else
					return null;
			}
			set
			{
				//Search through our items to find a matching value and set
				//combo selection to it.
				foreach (ImageComboBoxItem lImageComboBoxItem in Properties.Items)
				{
					// The first item that matches wins; an enum also matches an item holding its
					// int value, e.g. 2. The (int) unboxing only succeeds for enums whose
					// underlying type is int.
					if (object.Equals(lImageComboBoxItem.Value, value) ||
						value != null && value.GetType().IsEnum && 
						object.Equals(lImageComboBoxItem.Value, (int) value))
					{
						this.SelectedItem = lImageComboBoxItem;
						return;
					}
				}
				// When no item matches, the selection is cleared.
				this.SelectedItem = null;
			}
		}

		#endregion
	}
}
