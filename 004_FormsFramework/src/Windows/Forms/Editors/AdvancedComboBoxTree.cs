/*
 * A popup container editor whose attached popup control follows the editor's width, and whose
 * settings are exposed as RIAdvancedComboBoxTree.
 */
using System;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Registrator;
using FormsFramework.Windows.Forms.RepositoryItems;

namespace FormsFramework.Windows.Forms.Editors
{
	/// <summary>
	/// Summary description for AdvancedComboBoxTree.
	/// </summary>
	public class AdvancedComboBoxTree : PopupContainerEdit
	{
		#region Constructors and Destructors

		public AdvancedComboBoxTree()
		{
		}

		#endregion

		#region Methods

		protected override void OnSizeChanged(EventArgs aEventArgs)
		{
			base.OnSizeChanged(aEventArgs);
			// A popup control may not be attached yet, so resizing is skipped in that case.
			if (Properties.PopupControl != null)
				Properties.PopupControl.Width = this.Width - 4;
		}

		#endregion

		#region Properties

		#region DevExpress Stuff

		protected override EditorClassInfo EditorClassInfo
		{
			get {return RegistrationInfoEditor.Default.Editors[EditorTypeName];}
		}

		[Browsable(false)]
		public override string EditorTypeName
		{
			get { return "AdvancedComboBoxTree"; }
		}

		[Category("Properties")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RIAdvancedComboBoxTree Properties
		{
			// The cast yields null when the repository item is of another type.
			get { return base.Properties as RIAdvancedComboBoxTree; }
		}

		#endregion

		#endregion
	}
}
