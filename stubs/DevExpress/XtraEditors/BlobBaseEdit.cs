// Stand-in for DevExpress.XtraEditors.BlobBaseEdit (DevExpress WinForms): a PopupBaseEdit whose drop-down edits a large value.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
  public class BlobBaseEdit : PopupBaseEdit
  {
    public new RepositoryItemBlobBaseEdit Properties => (RepositoryItemBlobBaseEdit)base.Properties;
  }
}
