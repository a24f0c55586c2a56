// Stand-in for DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo (DevExpress WinForms): finds the editor button at a point.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
  public class ButtonEditViewInfo : BaseEditViewInfo
  {
    public ButtonEditViewInfo(RepositoryItem aItem) : base(aItem) { }

    /// <summary>The button under the point (client coordinates of the editor), or null.</summary>
    public EditorButtonObjectInfoArgs ButtonInfoByPoint(Point aPoint)
    {
      if (OwnerEdit == null) return null;
      foreach (Control lControl in OwnerEdit.Controls)
        if (lControl.Visible && lControl.Tag is EditorButton lButton && lControl.Bounds.Contains(aPoint))
          return new EditorButtonObjectInfoArgs(lButton, lControl.Bounds);
      return null;
    }

    public EditHitInfo CalcHitInfo(Point aPoint)
    {
      EditorButtonObjectInfoArgs lButton = ButtonInfoByPoint(aPoint);
      if (lButton != null) return new EditHitInfo(aPoint, EditHitTest.Button, lButton.Button);
      return new EditHitInfo(aPoint, Bounds.Contains(aPoint) ? EditHitTest.MaskBox : EditHitTest.None, null);
    }
  }
}
