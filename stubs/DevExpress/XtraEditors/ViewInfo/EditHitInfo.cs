// Stand-in for DevExpress.XtraEditors.ViewInfo.EditHitInfo (DevExpress WinForms): what part of an editor lies at a point.
using System.Drawing;

namespace DevExpress.XtraEditors.ViewInfo
{
  public class EditHitInfo
  {
    public EditHitInfo(Point aPoint, EditHitTest aHitTest, object aHitObject) { HitPoint = aPoint; HitTest = aHitTest; HitObject = aHitObject; }

    public Point HitPoint { get; }
    public EditHitTest HitTest { get; }
    public object HitObject { get; }
  }
}
