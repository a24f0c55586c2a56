namespace FormsFramework.Windows.Forms.Editors
{
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for AdvancedEditText.
	/// </summary>
	public class AdvancedTextEdit : DevExpress.XtraEditors.TextEdit
	{
		/// <summary>
		/// Adds nothing to the base TextEdit; the vertical editor derives from it.
		/// </summary>
		public AdvancedTextEdit()
		{
		}
	}
}
