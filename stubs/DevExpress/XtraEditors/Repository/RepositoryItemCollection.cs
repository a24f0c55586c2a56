// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemCollection (DevExpress WinForms).
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Repository
{
  public class RepositoryItemCollection : DXCollection<RepositoryItem>
  {
  }
}
