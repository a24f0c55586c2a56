/*
 * A MemoEdit subclass that adds nothing beyond a public parameterless constructor.
 */
using DevExpress.XtraEditors;
using FormsFramework.Windows.Forms.RepositoryItems;

namespace FormsFramework.Windows.Forms.Editors
{
	/// <summary>
	/// Summary description for AdvancedMemoEdit.
	/// </summary>
	public class AdvancedMemoEdit : MemoEdit
	{
		#region Constructors and Destructors

		public AdvancedMemoEdit()
		{
		}

		#endregion
	}
}
