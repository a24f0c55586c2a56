// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit (DevExpress WinForms): a drop-down that shows a PopupContainerControl.
namespace DevExpress.XtraEditors.Repository
{
  public class RepositoryItemPopupContainerEdit : RepositoryItemPopupBase
  {
    public PopupContainerControl PopupControl { get; set; }
    public bool UsePopupControlMinSize { get; set; }

    public override string EditorTypeName => "PopupContainerEdit";
  }
}
