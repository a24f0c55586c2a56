// Stand-in for DevExpress.XtraEditors.TextBoxMaskBox (DevExpress WinForms), built on System.Windows.Forms.TextBox: the text box inside a TextEdit.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
  public class TextBoxMaskBox : TextBox
  {
    public TextBoxMaskBox(TextEdit aOwnerEdit) { OwnerEdit = aOwnerEdit; BorderStyle = System.Windows.Forms.BorderStyle.None; }

    public TextEdit OwnerEdit { get; }

    /// <summary>Mono gives a new text box handle its first height back: the editor lays it out again to fill it (a memo's many lines).</summary>
    protected override void OnHandleCreated(System.EventArgs aArgs) { base.OnHandleCreated(aArgs); Parent?.PerformLayout(); }

    /// <summary>A TextBox refuses a see-through colour (an editor's Transparent): it takes the colour opaque.</summary>
    public override Color BackColor { get => base.BackColor; set => base.BackColor = value.A < 255 && !value.IsEmpty ? Color.FromArgb(255, value) : value; }
  }
}
