/*
 * Keeps an off-screen bitmap that callers draw into through BufferedGraphics, then copies all or
 * part of it onto another Graphics with Draw. On Windows the drawing goes into a GDI bitmap
 * selected into a memory DC compatible with the constructor's Graphics, and Draw copies it with
 * BitBlt. On Unix it draws into the managed bitmap, and Draw uses DrawImage. Dispose frees the GDI
 * DC and bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using FrameworkBase.Utils;

namespace FormsFramework.Utils {
    /// <summary>
    /// Быстрзый однобуферный биткард для разнообразных отрисовок
    /// </summary>
    public class CachedBmp : IDisposable {
        private Bitmap _Bitmap;
        private Graphics _BufferedGraphics;
        private IntPtr _BitmapHandle;
        private IntPtr _BitmapDC;
        private IntPtr _OldBitmapHandle;

        /// <summary>
        /// Without an explicit pixel format, the bitmap is 8 bits per pixel, indexed.
        /// </summary>
        public CachedBmp(int aWidth, int aHeight, Graphics aGraphics):this(aWidth, aHeight, aGraphics, PixelFormat.Format8bppIndexed) {
        }
        public CachedBmp(int aWidth, int aHeight, Graphics aGraphics, PixelFormat aPixelFormat) {
            if (Environment.OSVersion.Platform == PlatformID.Unix) {
                // Mono has no gdi32 memory DCs: BufferedGraphics draws into a 32-bit _Bitmap
                // itself and _BitmapDC stays zero.
                _Bitmap = new Bitmap(aWidth, aHeight);
                _BufferedGraphics = Graphics.FromImage(_Bitmap);
                return;
            }
            _Bitmap = new Bitmap(aWidth, aHeight, aPixelFormat);
            // The memory DC matches the device behind aGraphics, and its HDC is released at the
            // end so aGraphics can be used again.
            IntPtr DC = aGraphics.GetHdc();
            _BitmapDC = Win32Utils.CreateCompatibleDC(DC);
            // GetHbitmap makes a separate GDI bitmap, so on this path drawing lands there, and
            // _Bitmap mainly supplies the size.
            _BitmapHandle = _Bitmap.GetHbitmap();
            _OldBitmapHandle = Win32Utils.SelectObject(_BitmapDC, _BitmapHandle);
            _BufferedGraphics =  Graphics.FromHdc(_BitmapDC);
            aGraphics.ReleaseHdc(DC);
        }
        #region Interface IDisposable
        public void Dispose() {
            if(_Bitmap != null) {
                _Bitmap.Dispose();
                // A bitmap still selected into a DC cannot be deleted, so the DC's own is put back.
                if (_BitmapDC != IntPtr.Zero) {
                    Win32Utils.SelectObject(_BitmapDC, _OldBitmapHandle);
                    Win32Utils.DeleteObject(_BitmapHandle);
                }
                _Bitmap = null;
            }
            if(_BufferedGraphics != null) {
                _BufferedGraphics.Dispose();
                // Only the Windows path created a memory DC, so only that path deletes one.
                if (_BitmapDC != IntPtr.Zero)
                Win32Utils.DeleteDC(_BitmapDC);
                _BufferedGraphics = null;
            }
        }
        #endregion
        #region Public methods
        public void Draw(Graphics aDestination) {
            Draw(aDestination, new Rectangle(0, 0, _Bitmap.Width, _Bitmap.Height), new Point(0, 0));
        }
        public void Draw(Graphics aDestination, Rectangle aBitmapPart) {
            // The part is drawn at its own location; for example, part (10,20,30,40) lands at
            // (10,20) with size 30x40.
            Draw(aDestination, aBitmapPart, aBitmapPart.Location);
        }
        public void Draw(Graphics aDestination, Point aDestinationPoint) {
            Draw(aDestination, new Rectangle(0, 0, _Bitmap.Width, _Bitmap.Height), aDestinationPoint);
        }
        public void Draw(Graphics aDestination, Rectangle aBitmapPart, Point aDestinationPoint) {
            // With no memory DC, the part is drawn with DrawImage into a rectangle of the same
            // size, so no scaling occurs.
            if (_BitmapDC == IntPtr.Zero) {
                aDestination.DrawImage(_Bitmap, new Rectangle(aDestinationPoint, aBitmapPart.Size), aBitmapPart, GraphicsUnit.Pixel);
                return;
            }
            IntPtr LDC = aDestination.GetHdc();
            // SRCCOPY copies pixels one to one, and the finally block releases the destination HDC
            // even if BitBlt throws.
            try {
                Win32Utils.BitBlt(LDC, 
                    aDestinationPoint.X, aDestinationPoint.Y, aBitmapPart.Width, aBitmapPart.Height, 
                    this._BitmapDC,
                    aBitmapPart.X, aBitmapPart.Y, Win32Utils.RasterOperation.SRCCOPY);
            }
            finally {
                aDestination.ReleaseHdc(LDC);
            }
        }
        #endregion
        #region Public properties
        /// <summary>
        /// Callers draw here before calling Draw; Dispose disposes this Graphics, so it cannot be
        /// used after that.
        /// </summary>
        public Graphics BufferedGraphics {
            get { return _BufferedGraphics; }
        }
        public int Height  {
            get { return _Bitmap.Height; }
        }
        public Size Size {
            get { return _Bitmap.Size; }
        }
        public int Width {
            get { return _Bitmap.Width; }
        }
        #endregion
    }
}
