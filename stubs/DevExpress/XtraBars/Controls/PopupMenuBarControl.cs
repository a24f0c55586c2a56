// Stand-in for DevExpress.XtraBars.Controls.PopupMenuBarControl (DevExpress WinForms): the control a popup shows, a System.Windows.Forms.Control.
using System.Windows.Forms;

namespace DevExpress.XtraBars.Controls
{
    public class PopupMenuBarControl : Control
    {
    }
}
