// Stand-in for DevExpress.XtraEditors.MemoEdit (DevExpress WinForms): a TextEdit with a multi-line System.Windows.Forms.TextBox.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
  public class MemoEdit : TextEdit
  {
    public MemoEdit() { Size = new System.Drawing.Size(100, 96); PropertiesApply(); }

    public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;

    public override string EditorTypeName => "MemoEdit";

    public string[] Lines { get => MaskBox.Lines; set => MaskBox.Lines = value; }

    public void ScrollToCaret() => MaskBox.ScrollToCaret();

    protected internal override void PropertiesApply()
    {
      base.PropertiesApply();
      if (MaskBox == null || !(base.Properties is RepositoryItemMemoEdit)) return;
      MaskBox.Multiline = true;
      MaskBox.ScrollBars = Properties.ScrollBars;
      MaskBox.WordWrap = Properties.WordWrap;
      MaskBox.AcceptsReturn = Properties.AcceptsReturn;
      MaskBox.AcceptsTab = Properties.AcceptsTab;
    }
  }
}
