// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemBlobBaseEdit (DevExpress WinForms): settings of editors that drop down a large value.
namespace DevExpress.XtraEditors.Repository
{
  public class RepositoryItemBlobBaseEdit : RepositoryItemPopupBase
  {
    public RepositoryItemBlobBaseEdit() { TextEditStyle = Controls.TextEditStyles.DisableTextEditor; }
  }
}
