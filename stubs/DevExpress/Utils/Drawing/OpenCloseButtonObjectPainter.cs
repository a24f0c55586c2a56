// Stand-in for DevExpress.Utils.Drawing.OpenCloseButtonObjectPainter (DevExpress WinForms): draws a plus/minus box.
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
  public class OpenCloseButtonObjectPainter : ObjectPainter
  {
    public override void DrawObject(ObjectInfoArgs aArgs)
    {
      Rectangle lBox = aArgs.Bounds;
      lBox.Inflate(-3, -3);
      Graphics lGraphics = aArgs.Graphics;
      lGraphics.FillRectangle(SystemBrushes.Window, lBox);
      lGraphics.DrawRectangle(SystemPens.ControlDark, lBox);
      int lMidY = lBox.Top + lBox.Height / 2, lMidX = lBox.Left + lBox.Width / 2;
      lGraphics.DrawLine(SystemPens.ControlText, lBox.Left + 2, lMidY, lBox.Right - 2, lMidY);
      if (!(aArgs is OpenCloseButtonInfoArgs lInfo) || !lInfo.Opened)
        lGraphics.DrawLine(SystemPens.ControlText, lMidX, lBox.Top + 2, lMidX, lBox.Bottom - 2);
    }
  }
}
