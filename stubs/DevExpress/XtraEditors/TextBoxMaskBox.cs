// Stand-in for DevExpress.XtraEditors.TextBoxMaskBox (DevExpress WinForms), built on System.Windows.Forms.TextBox: the text box inside a TextEdit.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
  public class TextBoxMaskBox : TextBox
  {
    public TextBoxMaskBox(TextEdit aOwnerEdit) { OwnerEdit = aOwnerEdit; BorderStyle = System.Windows.Forms.BorderStyle.None; }

    public TextEdit OwnerEdit { get; }
  }
}
