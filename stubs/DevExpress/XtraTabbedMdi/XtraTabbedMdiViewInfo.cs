// Stand-in for DevExpress.XtraTabbedMdi.XtraTabbedMdiViewInfo (DevExpress WinForms): where the active page's client lies.
using System.Drawing;

namespace DevExpress.XtraTabbedMdi
{
  public class XtraTabbedMdiViewInfo
  {
    public Rectangle PageClientBounds { get; set; }
  }
}
