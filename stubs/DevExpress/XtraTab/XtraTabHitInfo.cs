// Stand-in for DevExpress.XtraTab.ViewInfo.XtraTabHitInfo (DevExpress WinForms): the page whose header lies at a point.
using System.Drawing;

namespace DevExpress.XtraTab
{
  public class XtraTabHitInfo
  {
    public XtraTabHitInfo(Point aPoint, XtraTabPage aPage) { HitPoint = aPoint; Page = aPage; }

    public Point HitPoint { get; }
    public XtraTabPage Page { get; }
  }
}
