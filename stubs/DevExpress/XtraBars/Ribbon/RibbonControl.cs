// Stand-in for DevExpress.XtraBars.Ribbon.RibbonControl (DevExpress WinForms): a ribbon a gallery may belong to, a plain System.Windows.Forms.Control.
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonControl : Control
    {
    }
}
