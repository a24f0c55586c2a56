// Stand-in for DevExpress.Utils.Menu.IDXDropDownControl (DevExpress WinForms): something a DropDownButton can drop down, such as a popup menu.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
  public interface IDXDropDownControl
  {
    /// <summary>Shows the drop-down for the control at the screen point.</summary>
    void Show(Control aOwner, Point aScreenPoint);
  }
}
