/*
 * A MemoExEdit that declares its own editor type name and exposes its settings through the
 * RIMemoExEdit type.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Registrator;
using FormsFramework.Windows.Forms.RepositoryItems;
using System.ComponentModel;

namespace FormsFramework.Windows.Forms.Editors
{
	/// <summary>
	/// Summary description for AdvancedMemoExEdit.
	/// </summary>
	public class AdvancedMemoExEdit : MemoExEdit
	{
		#region Constructors and Destructors

		public AdvancedMemoExEdit()
		{
		}

		#endregion

		#region Properties

		protected override EditorClassInfo EditorClassInfo
		{
			// The default registry must hold an entry under "AdvancedMemoExEdit" for this lookup
			// to succeed.
			get {return RegistrationInfoEditor.Default.Editors[EditorTypeName];}
		}

		[Browsable(false)]
		public override string EditorTypeName
		{
			get { return "AdvancedMemoExEdit"; }
		}

		[Category("Properties")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RIMemoExEdit Properties
		{
			// The "as" cast returns null when the base repository item is not an RIMemoExEdit.
			get { return base.Properties as RIMemoExEdit; }
		}

		#endregion
	}
}
