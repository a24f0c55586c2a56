// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemTextEdit (DevExpress WinForms): the settings of a TextEdit.
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
  public class RepositoryItemTextEdit : RepositoryItem
  {
    private int fMaxLength;
    private char fPasswordChar;

    public MaskProperties Mask { get; } = new MaskProperties();
    public DefaultBoolean AllowNullInput { get; set; } = DefaultBoolean.Default;
    public CharacterCasing CharacterCasing { get; set; }
    public bool HideSelection { get; set; } = true;
    public int MaxLength { get => fMaxLength; set { fMaxLength = value; OnPropertiesChanged(); } }
    public char PasswordChar { get => fPasswordChar; set { fPasswordChar = value; OnPropertiesChanged(); } }

    public override string EditorTypeName => "TextEdit";

    public override void Assign(RepositoryItem aItem)
    {
      BeginUpdate();
      base.Assign(aItem);
      if (aItem is RepositoryItemTextEdit lItem)
      {
        Mask.Assign(lItem.Mask); AllowNullInput = lItem.AllowNullInput; CharacterCasing = lItem.CharacterCasing;
        HideSelection = lItem.HideSelection; fMaxLength = lItem.MaxLength; fPasswordChar = lItem.PasswordChar;
      }
      EndUpdate();
    }

    /// <summary>Text for a value: the mask used as display format when so set, else the display format.</summary>
    public override string GetDisplayText(object aValue)
    {
      if (Mask.UseMaskAsDisplayFormat && !string.IsNullOrEmpty(Mask.EditMask) && aValue is System.IFormattable lValue
          && (Mask.MaskType == MaskType.Numeric || Mask.MaskType == MaskType.DateTime))
        return lValue.ToString(Mask.EditMask, null);
      return base.GetDisplayText(aValue);
    }
  }
}
