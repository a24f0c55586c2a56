// Stand-in for DevExpress.XtraEditors.ViewInfo.PopupContainerEditViewInfo (DevExpress WinForms): the text area counts as the popup's editor part.
using System.Drawing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
  public class PopupContainerEditViewInfo : ButtonEditViewInfo
  {
    public PopupContainerEditViewInfo(RepositoryItem aItem) : base(aItem) { }

    public new EditHitInfo CalcHitInfo(Point aPoint)
    {
      EditHitInfo lInfo = base.CalcHitInfo(aPoint);
      return lInfo.HitTest == EditHitTest.Button ? new EditHitInfo(aPoint, EditHitTest.ButtonEditor, lInfo.HitObject) : lInfo;
    }
  }
}
