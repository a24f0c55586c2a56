/*
 * Keeps one bitmap cursor, image then text, in a static field shared by all drags; until
 * SetDragCursor has run, or while the effect is None, the default cursors stay.
 */
namespace FormsFramework.Utils
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// Drag cursor showing the dragged text (and image): SetDragCursor builds it before DoDragDrop,
  /// SetCursorFeedback, hooked to GiveFeedback, shows it while the drop is allowed.
  /// </summary>
  public static class DragCursorHelper
  {
    private static Cursor _dragCursor;

    public static void SetDragCursor(string aText)
    {
      SetDragCursor(aText, null);
    }

    public static void SetDragCursor(string aText, Image aImage)
    {
      Font lFont = SystemFonts.DefaultFont;
      Size lTextSize = TextRenderer.MeasureText(aText ?? string.Empty, lFont);
      int lImageWidth = aImage != null ? aImage.Width + 2 : 0;
      // Example: a 16x16 image and text measured 100x13 give 18 + 100 + 2 = 120 by max(13, 16) + 2
      // = 18 pixels; the width is capped at 400, so longer text is cut off.
      using (Bitmap lBitmap = new Bitmap(Math.Min(lImageWidth + lTextSize.Width + 2, 400), Math.Max(lTextSize.Height, aImage != null ? aImage.Height : 0) + 2))
      {
        using (Graphics lGraphics = Graphics.FromImage(lBitmap))
        {
          if (aImage != null)
            lGraphics.DrawImage(aImage, 1, 1, aImage.Width, aImage.Height);
          TextRenderer.DrawText(lGraphics, aText, lFont, new Point(lImageWidth + 1, 1), SystemColors.ControlText, SystemColors.Info);
        }
        // The new cursor is stored before the old one is disposed, so the field never holds a
        // disposed cursor.
        Cursor lOld = _dragCursor;
        _dragCursor = new Cursor(lBitmap.GetHicon());
        if (lOld != null)
          lOld.Dispose();
      }
    }

    public static void SetCursorFeedback(object aSender, GiveFeedbackEventArgs aEventArgs)
    {
      if (_dragCursor == null || aEventArgs.Effect == DragDropEffects.None)
        return;
      aEventArgs.UseDefaultCursors = false;
      Cursor.Current = _dragCursor;
    }
  }
}
