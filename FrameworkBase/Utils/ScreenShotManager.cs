using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// Screen shots of the application's windows, attached to error reports.
  /// </summary>
  public static class ScreenShotManager
  {
    /// <summary>
    /// One picture of the screen area of each window: first the window handles, then the forms.
    /// Either argument may be null; handles that are no control of this process are skipped.
    /// </summary>
    public static Bitmap[] ScreenShotsGet(IntPtr[] aHandles, Form[] aForms)
    {
      List<Bitmap> lScreenShots = new List<Bitmap>();
      if (aHandles != null)
        foreach (IntPtr lHandle in aHandles)
        {
          Control lControl = Control.FromHandle(lHandle);
          if (lControl != null)
            lScreenShots.Add(ScreenShotGet(lControl.RectangleToScreen(lControl.ClientRectangle)));
        }
      if (aForms != null)
        foreach (Form lForm in aForms)
          lScreenShots.Add(ScreenShotGet(lForm.Bounds));
      return lScreenShots.ToArray();
    }

    /// <summary>
    /// Copies the screen area into a new bitmap.
    /// </summary>
    private static Bitmap ScreenShotGet(Rectangle aBounds)
    {
      Bitmap lBitmap = new Bitmap(Math.Max(1, aBounds.Width), Math.Max(1, aBounds.Height));
      using (Graphics lGraphics = Graphics.FromImage(lBitmap))
        lGraphics.CopyFromScreen(aBounds.Location, Point.Empty, aBounds.Size);
      return lBitmap;
    }
  }
}
