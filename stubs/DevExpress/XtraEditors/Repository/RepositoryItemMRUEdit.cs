// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemMRUEdit (DevExpress WinForms): a combo box that keeps the most recently entered texts.
namespace DevExpress.XtraEditors.Repository
{
  public class RepositoryItemMRUEdit : RepositoryItemComboBox
  {
    public int MaxItemCount { get; set; } = 10;

    public override string EditorTypeName => "MRUEdit";
  }
}
