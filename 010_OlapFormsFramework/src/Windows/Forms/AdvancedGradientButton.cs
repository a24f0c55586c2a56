/*
 * A button that shows a horizontal gradient inside an inset rectangle. The gradient is drawn once
 * into an off-screen buffer: on Windows, a 24-bit bitmap selected into a memory DC; on Unix, the
 * bitmap itself. Resizing frees, rebuilds and redraws the buffer, and setting GradientKind redraws
 * it and repaints. OnPaint copies the buffer into place, or fills gray when the button is disabled
 * or has no gradient, and then outlines the rectangle. Text is always empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FrameworkBase.Utils;
using OlapFormsFramework.Utils;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;

namespace OlapFormsFramework.Windows.Forms
{
   [ToolboxItem(true)]
   public class AdvancedGradientButton : SimpleButton
   {
      /// <summary>
      /// BufferCreate builds these buffer fields together and BufferFree releases them together;
      /// bufferOldBitmapHandle keeps the memory DC's original bitmap.
      /// </summary>
      private Graphics bufferGraphics;
      private IntPtr bufferDC;
      private Bitmap bufferBitmap;
      private IntPtr bufferBitmapHandle;
      private IntPtr bufferOldBitmapHandle;
      private GradientKindClass gradientKind;
      /// <summary>
      /// A copy of GradientRectangle taken in BufferCreate, so painting uses the size the buffer
      /// was built for.
      /// </summary>
      private Rectangle gradientRect;

      private readonly Pen borderPen = Pens.Black;
      private readonly SolidBrush disabledBrush = new SolidBrush(Color.FromArgb(177, 177, 177));

      public AdvancedGradientButton()
      {
         base.Text = String.Empty;
         this.SetStyle (ControlStyles.DoubleBuffer, true);
         this.SetStyle (ControlStyles.AllPaintingInWmPaint, true);
         this.SetStyle (ControlStyles.UserPaint, true);

         // Building the buffer here means OnPaint and GradientDraw have one to use before any
         // resize happens.
         BufferCreate();       
      }

      private void BufferFree()
      {
         if (bufferBitmap != null)
         {
            bufferBitmap.Dispose();
            // The HBITMAP from GetHbitmap is a separate GDI object. Disposing the Bitmap does not
            // free it, so DeleteObject is needed.
            // A bitmap still selected into a DC cannot be deleted, so the DC's own is put back.
            if (bufferDC != IntPtr.Zero)
            {
               Win32Utils.SelectObject(bufferDC, bufferOldBitmapHandle);
               Win32Utils.DeleteObject(bufferBitmapHandle);
            }
            bufferBitmap = null;
         }
         
         if (bufferGraphics != null)
         {
            // The Graphics made from the memory DC is disposed before that DC is deleted.
            bufferGraphics.Dispose();
            if (bufferDC != IntPtr.Zero)
            Win32Utils.DeleteDC(bufferDC);
            bufferGraphics = null;
         }         
      }

      private void BufferCreate()
      {
         // A client 13 pixels or smaller in either direction gives a size of zero or less; the
         // bitmap is clamped to 1, but gradientRect keeps the raw value.
         gradientRect = GradientRectangle;
         if (Environment.OSVersion.Platform == PlatformID.Unix)
         {
            // Mono has no gdi32 memory DCs: bufferGraphics draws into bufferBitmap itself and
            // bufferDC stays zero.
            bufferBitmap = new Bitmap(gradientRect.Width > 0 ? gradientRect.Width : 1, gradientRect.Height > 0 ? gradientRect.Height : 1);
            bufferGraphics = Graphics.FromImage(bufferBitmap);
            bufferGraphics.Clear(this.BackColor);
            return;
         }
         bufferBitmap = new Bitmap(gradientRect.Width > 0 ? gradientRect.Width : 1, gradientRect.Height > 0 ? gradientRect.Height : 1, PixelFormat.Format24bppRgb);
         // This screen Graphics only supplies a compatible DC, and its HDC is released and the
         // Graphics disposed once the memory DC exists.
         Graphics Graph = this.CreateGraphics();
         IntPtr p = Graph.GetHdc();
         bufferDC = Win32Utils.CreateCompatibleDC(p);
         bufferBitmapHandle = bufferBitmap.GetHbitmap();
         bufferOldBitmapHandle = Win32Utils.SelectObject(bufferDC, bufferBitmapHandle);
         bufferGraphics = Graphics.FromHdc(bufferDC);
         bufferGraphics.Clear(this.BackColor);
         Graph.ReleaseHdc(p);
         Graph.Dispose();
      }

      private void GradientDraw()
      {
         if (GradientKind != null)
         {
            // Draws one vertical one-pixel line per column, coloured from GradientUtils at x
            // across the bitmap width. A width of 87, for example, draws lines at x = 0 to 86,
            // each with its own pen that is disposed after use.
            for (Int32 x = 0; x < bufferBitmap.Width; x++)
            {
               using (Pen Pn = new Pen(GradientUtils.GradientColorGet(gradientKind, x, 0, bufferBitmap.Width, true)))
               {
                  bufferGraphics.DrawLine(Pn, x, 0, x, bufferBitmap.Height);
               }
            }
         }
      }

      protected override void Dispose(Boolean aDisposing)
      {
         if (aDisposing)
         {
            // Buffers are released only on the explicit disposal path.
            BufferFree();
         }

         base.Dispose(aDisposing);
      }

      protected override void OnPaint(PaintEventArgs aEventArgs)
      {
         base.OnPaint(aEventArgs);
         
         // A zero bufferDC marks the Unix buffer, which is drawn as an image; otherwise the memory
         // DC is copied with BitBlt.
         if (Enabled && gradientKind != null && bufferDC == IntPtr.Zero)
            aEventArgs.Graphics.DrawImageUnscaled(bufferBitmap, gradientRect.Left, gradientRect.Top);
         else if (Enabled && gradientKind != null)
         {
            // While the HDC is held the Graphics cannot be drawn on, so it is released in finally
            // before the border is drawn.
            IntPtr p = aEventArgs.Graphics.GetHdc();

            try
            {
               Win32Utils.BitBlt(p, gradientRect.Left, gradientRect.Top, gradientRect.Width, gradientRect.Height, bufferDC, 0, 0, Win32Utils.RasterOperation.SRCCOPY);
            }
            finally
            {
               aEventArgs.Graphics.ReleaseHdc(p);
            }
         }
         else
         {
            // Covers both the disabled state and the case where no gradient is set.
            aEventArgs.Graphics.FillRectangle(disabledBrush, gradientRect);   
         }

         aEventArgs.Graphics.DrawRectangle(borderPen, gradientRect);
      }

      protected override void OnSizeChanged(EventArgs aEventArgs)
      {
         base.OnSizeChanged(aEventArgs);

         // A resize to an empty client area keeps the old buffer.
         if (this.ClientRectangle.Width > 0 && this.ClientRectangle.Height > 0)
         {
            BufferFree();
            BufferCreate();
            GradientDraw();
         }
      }

      [Browsable(false)]
      public GradientKindClass GradientKind
      {
         get { return gradientKind; }

         set
         {
            gradientKind = value;
            // With null, drawing is skipped and OnPaint shows gray; Refresh repaints at once.
            GradientDraw();
            this.Refresh();
         }
      }

      [Browsable(false)]
      public Rectangle GradientRectangle
      {
         get
         {
            // Insets 6 pixels on the left and top and takes 13 off the width and height. For
            // example, a 100x30 client gives (6, 6, 87, 17).
            return new Rectangle(ClientRectangle.X + 6, ClientRectangle.Y + 6, ClientRectangle.Width - 13,
               ClientRectangle.Height - 13);
         }
      }

      [Browsable(false)]
      public override string Text
      {
         // Text always reads as empty and ignores assignments, matching the constructor that
         // clears base.Text.
         get { return String.Empty; }
         set { }
      }
   }
}
