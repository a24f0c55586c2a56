// Stand-in for DevExpress.XtraEditors.PopupContainerEdit (DevExpress WinForms): a PopupBaseEdit dropping down Properties.PopupControl.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
  public class PopupContainerEdit : PopupBaseEdit
  {
    public new RepositoryItemPopupContainerEdit Properties => (RepositoryItemPopupContainerEdit)base.Properties;

    public new PopupContainerEditViewInfo ViewInfo => (PopupContainerEditViewInfo)base.ViewInfo;

    [Browsable(false)]
    public override string EditorTypeName => "PopupContainerEdit";

    protected override EditorClassInfo EditorClassInfo => base.EditorClassInfo;

    protected override Control PopupContentGet()
    {
      PopupContainerControl lControl = Properties.PopupControl;
      if (lControl == null) return null;
      lControl.OwnerEdit = this;
      if (Properties.UsePopupControlMinSize && lControl.Width < lControl.MinimumSize.Width) lControl.Width = lControl.MinimumSize.Width;
      return lControl;
    }
  }
}
