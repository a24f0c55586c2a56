// Stand-in for DevExpress.XtraEditors.PopupContainerControl (DevExpress WinForms), built on System.Windows.Forms.Panel: the content a PopupContainerEdit drops down.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
  public class PopupContainerControl : Panel
  {
    public PopupContainerControl() { Visible = false; BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle; }

    public PopupContainerEdit OwnerEdit { get; internal set; }
  }
}
