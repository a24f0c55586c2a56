// Stand-in for DevExpress.XtraEditors.MemoExEdit (DevExpress WinForms): a one-line editor dropping down a multi-line System.Windows.Forms.TextBox.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
  public class MemoExEdit : BlobBaseEdit
  {
    private TextBox fMemo;

    public new RepositoryItemMemoExEdit Properties => (RepositoryItemMemoExEdit)base.Properties;

    [Browsable(false)]
    public override string EditorTypeName => "MemoExEdit";

    protected override EditorClassInfo EditorClassInfo => base.EditorClassInfo;

    protected override Control PopupContentGet()
    {
      if (fMemo == null) fMemo = new TextBox { Multiline = true, AcceptsReturn = true, Size = new Size(Width, 120) };
      fMemo.ScrollBars = Properties.ScrollBars;
      fMemo.WordWrap = Properties.WordWrap;
      fMemo.ReadOnly = Properties.ReadOnly;
      fMemo.Width = System.Math.Max(Width, 150);
      fMemo.Text = EditValue as string ?? string.Empty;
      return fMemo;
    }

    protected override void PopupAccept() { if (fMemo != null && !Properties.ReadOnly) EditValue = fMemo.Text; }

    protected override void Dispose(bool aDisposing)
    {
      if (aDisposing) fMemo?.Dispose();
      base.Dispose(aDisposing);
    }
  }
}
