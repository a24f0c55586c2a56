/*
 * A colour-gradient strip control that paints one vertical line per pixel column into an
 * off-screen bitmap and then copies it to the screen. On Windows the bitmap is selected into a
 * gdi32 memory DC and copied with BitBlt; on Unix it is drawn with Graphics.DrawImage, and a zero
 * fMemoryHDC tells OnPaint which path applies. The buffer is built in the constructor and rebuilt
 * on every resize to a non-empty size. With HueSelection on, the strip shows hues and a left click
 * turns the x position into a byte hue and raises EventSelected; otherwise the colours come from
 * GradientKind.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FormsFramework.Windows.Forms;
using FrameworkBase.Utils;
using OlapFormsFramework.Utils;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;

namespace LorsaZo.Windows.Forms.Highlight
{
  [global::System.ComponentModel.ToolboxItem(true)]
  public class HSBGradientControl : AdvancedUserControl
    {
      private byte fHue = 127;
      private bool fHueSelection = false;
      /// <summary>
      /// Graphics for the off-screen buffer; DrawContent draws through it on both platforms.
      /// </summary>
      private Graphics fMemoryGraphics;
      private IntPtr fMemoryHDC;
      private Bitmap fMemoryImage;
      private IntPtr fMemoryHBitmap;
      /// <summary>
      /// Bitmap that the new memory DC held before fMemoryHBitmap was selected, kept so it can be
      /// put back before deletion.
      /// </summary>
      private IntPtr fMemoryOldHBitmap;
      private GradientKindClass fGradientKind;

      public HSBGradientControl()
        : base()
      {
        SetStyle(ControlStyles.DoubleBuffer, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.UserPaint, true);

        // Builds the buffer at the size the control has at construction; OnSizeChanged replaces it
        // later.
        InitMemoryImage();
      }

		/// <summary>
		/// Key object under which EventSelected handlers are stored in the control's Events list.
		/// </summary>
		static readonly object fEventSelectedEvent = new object();

		/// <summary>
		///   This event is raised when a hue is selected by clicking the control.
		/// </summary>
		public event EventHandler EventSelected
		{
			add
			{
				Events.AddHandler(fEventSelectedEvent, value);
			}
			remove
			{
				Events.RemoveHandler(fEventSelectedEvent, value);
			}
		}

		private void OnSelected()
		{
			EventHandler dEvents = (EventHandler) Events[fEventSelectedEvent];
			if (dEvents != null) dEvents(this, EventArgs.Empty);
		}


      /// <summary>
      /// Releases the buffer and nulls both fields, so a second call does nothing.
      /// </summary>
      private void CleanupMemoryImage()
      {
          if (fMemoryImage != null)
          {
              fMemoryImage.Dispose();

              // A bitmap still selected into a DC cannot be deleted, so the DC's own is put back.
              if (fMemoryHDC != IntPtr.Zero)
              {
                  Win32Utils.SelectObject(fMemoryHDC, fMemoryOldHBitmap);
                  // GetHbitmap made a separate GDI bitmap, so disposing fMemoryImage does not free
                  // it.
                  Win32Utils.DeleteObject(fMemoryHBitmap);
              }
              fMemoryImage = null;
          }
          if (fMemoryGraphics != null)
          {
              fMemoryGraphics.Dispose();

              if (fMemoryHDC != IntPtr.Zero)
              Win32Utils.DeleteDC(fMemoryHDC);
              fMemoryGraphics = null;
          }
      }

      private void InitMemoryImage()
      {
          if (Environment.OSVersion.Platform == PlatformID.Unix)
          {
              // Mono has no gdi32 memory DCs: fMemoryGraphics draws into fMemoryImage itself and
              // fMemoryHDC stays zero.
              fMemoryImage = new Bitmap(ClientRectangle.Width, ClientRectangle.Height);
              fMemoryGraphics = Graphics.FromImage(fMemoryImage);
              fMemoryGraphics.Clear(BackColor);
              return;
          }
          fMemoryImage = new Bitmap(ClientRectangle.Width, ClientRectangle.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

          Graphics formGraphics = CreateGraphics();
          IntPtr formHDC;
          formHDC = formGraphics.GetHdc();
          // The memory DC is made compatible with the control's screen DC so BitBlt can copy
          // between them.
          fMemoryHDC = Win32Utils.CreateCompatibleDC(formHDC);
          fMemoryHBitmap = fMemoryImage.GetHbitmap();
          // SelectObject returns the DC's previous bitmap, which CleanupMemoryImage restores.
          fMemoryOldHBitmap = Win32Utils.SelectObject(fMemoryHDC, fMemoryHBitmap);
          fMemoryGraphics = Graphics.FromHdc(fMemoryHDC);
          fMemoryGraphics.Clear(BackColor);
          // The HDC is released before the Graphics that lent it is disposed.
          formGraphics.ReleaseHdc(formHDC);
          formGraphics.Dispose();
      }

      private void DrawContent()
      {
        // Each column i gets its own colour, so the gradient runs across the full client width.
        for(int i = ClientRectangle.Left; i < ClientRectangle.Right; i++)
        {
          Color lColor;
          if (HueSelection)
          {
            lColor = GradientUtils.ColorFromGradientGet(0, i, ClientRectangle.Right, false, true);
          }
          else
          {
            lColor = GradientUtils.GradientColorGet(GradientKind, i, ClientRectangle.Left, ClientRectangle.Right, true);
          }
          // A new pen per column, disposed right after its line is drawn.
          using (Pen lPen = new Pen(lColor))
            fMemoryGraphics.DrawLine(lPen, i, ClientRectangle.Top, i, ClientRectangle.Bottom);
        }
      }

      protected override void Dispose(bool aDisposing)
      {
        if (aDisposing)
        {
            CleanupMemoryImage();
        }

        base.Dispose(aDisposing);
      }

      protected override void OnMouseClick(MouseEventArgs aEventArgs)
      {
        base.OnMouseClick(aEventArgs);

        // Other buttons, and clicks outside selection mode, leave the hue unchanged and raise no
        // event.
        if (HueSelection && aEventArgs.Button == MouseButtons.Left)
        {
          fHue = HueCalculate(aEventArgs.X - ClientRectangle.Left);
          OnSelected();
        }
      }

      protected override void OnPaint(PaintEventArgs aEventArgs)
      {
          // A zero HDC means the Unix path, where the bitmap itself is drawn.
          if (fMemoryHDC == IntPtr.Zero)
          {
              DrawContent();
              // Source and destination are the same clip rectangle because the buffer matches the
              // client area pixel for pixel.
              aEventArgs.Graphics.DrawImage(fMemoryImage, aEventArgs.ClipRectangle, aEventArgs.ClipRectangle, GraphicsUnit.Pixel);
              return;
          }
          // GetHdc locks the paint Graphics; the finally releases it even if BitBlt throws.
          IntPtr hdc = aEventArgs.Graphics.GetHdc();
          try
          {
              Win32Utils.BitBlt(hdc, aEventArgs.ClipRectangle.Left, aEventArgs.ClipRectangle.Top, aEventArgs.ClipRectangle.Width, aEventArgs.ClipRectangle.Height, fMemoryHDC, aEventArgs.ClipRectangle.X, aEventArgs.ClipRectangle.Y, Win32Utils.RasterOperation.SRCCOPY);
              DrawContent();
              Win32Utils.BitBlt(hdc, aEventArgs.ClipRectangle.Left, aEventArgs.ClipRectangle.Top, aEventArgs.ClipRectangle.Width, aEventArgs.ClipRectangle.Height, fMemoryHDC, aEventArgs.ClipRectangle.X, aEventArgs.ClipRectangle.Y, Win32Utils.RasterOperation.SRCCOPY);
          }
          finally
          {
              aEventArgs.Graphics.ReleaseHdc(hdc);
          }
      }

      protected override void OnSizeChanged(EventArgs aEventArgs)
      {
        base.OnSizeChanged(aEventArgs);

        // A zero width or height, as when minimized, keeps the old buffer, since a Bitmap cannot
        // be created with zero size.
        if (ClientRectangle.Width > 0 && ClientRectangle.Height > 0)
        {
          CleanupMemoryImage();
          InitMemoryImage();
        }
      }

      public byte HueCalculate(int aX)
      {
        float lHue = aX * 255f;
        // Maps x across the width onto 0–255; with width 200 and x 100, 25500/200 = 127.5, which
        // Math.Round takes to the even 128.
        return (byte)Math.Round(lHue / ClientRectangle.Width);
      }

      [global::System.ComponentModel.Browsable(false)]
      public GradientKindClass GradientKind
      {
        set { fGradientKind = value; }
        get { return fGradientKind; }
      }


        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DefaultValue((byte)127)]
      public byte Hue
      {
        set { fHue = value; }
        get { return fHue; }
      }

        [global::System.ComponentModel.DefaultValue(false)]
      public bool HueSelection
      {
        set { fHueSelection = value; }
        get { return fHueSelection; }
      }
  }
}
