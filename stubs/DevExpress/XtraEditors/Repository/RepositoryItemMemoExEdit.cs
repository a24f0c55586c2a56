// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit (DevExpress WinForms): a one-line editor that drops down a memo.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Registrator;

namespace DevExpress.XtraEditors.Repository
{
  public class RepositoryItemMemoExEdit : RepositoryItemBlobBaseEdit
  {
    public ScrollBars ScrollBars { get; set; } = ScrollBars.Both;
    public bool WordWrap { get; set; } = true;
    public bool ShowIcon { get; set; } = true;

    public RepositoryItemMemoExEdit Properties => this;

    /// <summary>Images shown in the editor; the stand-in has none of its own.</summary>
    protected virtual object DefaultImages => null;

    protected override EditorClassInfo EditorClassInfo => base.EditorClassInfo;

    [Browsable(false)]
    public override string EditorTypeName => "MemoExEdit";
  }
}
