/*
 * A ComboBoxEdit that declares its own editor type name and exposes its settings as
 * RIAdvancedComboBoxEdit.
 */
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Registrator;
using FormsFramework.Windows.Forms.RepositoryItems;

namespace FormsFramework.Windows.Forms.Editors
{
	/// <summary>
	/// Summary description for AdvancedComboBoxEdit.
	/// </summary>
	public class AdvancedComboBoxEdit : ComboBoxEdit
	{
		public AdvancedComboBoxEdit()
		{
		}

		#region Properties

		protected override DevExpress.XtraEditors.Registrator.EditorClassInfo EditorClassInfo
		{
			// This indexes the default editor registry by EditorTypeName, so an entry named
			// "AdvancedComboBoxEdit" must be registered there.
			get {return RegistrationInfoEditor.Default.Editors[EditorTypeName];}
		}

		[Browsable(false)]
		public override string EditorTypeName
		{
			get { return "AdvancedComboBoxEdit"; }
		}

		[Category("Properties")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RIAdvancedComboBoxEdit Properties
		{
			// The "as" cast yields null when the underlying repository item is not an
			// RIAdvancedComboBoxEdit.
			get { return base.Properties as RIAdvancedComboBoxEdit; }
		}

		#endregion
	}
}
