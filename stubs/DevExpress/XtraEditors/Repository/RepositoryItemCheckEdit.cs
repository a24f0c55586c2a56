// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit (DevExpress WinForms): caption, style and the values of the check states.
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
  public class RepositoryItemCheckEdit : RepositoryItem
  {
    private string fCaption = "Check";
    private CheckStyles fCheckStyle;
    private int fRadioGroupIndex = -1;

    public string Caption { get => fCaption; set { fCaption = value; OnPropertiesChanged(); } }
    public CheckStyles CheckStyle { get => fCheckStyle; set { fCheckStyle = value; OnPropertiesChanged(); } }
    /// <summary>Check edits of one form sharing an index (not -1) behave as radio buttons.</summary>
    public int RadioGroupIndex { get => fRadioGroupIndex; set { fRadioGroupIndex = value; OnPropertiesChanged(); } }
    public bool AllowGrayed { get; set; }
    public object ValueChecked { get; set; } = true;
    public object ValueUnchecked { get; set; } = false;
    public object ValueGrayed { get; set; }
    public bool FullFocusRect { get; set; }
    public bool AutoWidth { get; set; }
    public HorzAlignment GlyphAlignment { get; set; }
    public Image PictureChecked { get; set; }
    public Image PictureUnchecked { get; set; }
    public Image PictureGrayed { get; set; }

    public override string EditorTypeName => "CheckEdit";
  }
}
