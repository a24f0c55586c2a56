namespace FormsFramework.Windows.Forms.Editors
{
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for AdvancedRichTextBox.
	/// </summary>
	public class AdvancedRichTextBox : System.Windows.Forms.RichTextBox
	{
		/// <summary>
		/// Adds nothing to the base RichTextBox; the constructor is empty.
		/// </summary>
		public AdvancedRichTextBox()
		{
		}
	}
}
