/*
 * Declares user32 calls for getting and releasing a window device context and for reading a
 * window's screen rectangle, together with the RECT layout those calls use.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
	#region WinAPI

	internal static class WinAPI
	{
		#region Functions

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why GetDCEx returned IntPtr.Zero; a
        /// device context obtained from GetDCEx is given back with ReleaseDC.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
		public static extern IntPtr GetDCEx(IntPtr hWnd, IntPtr hrgnClip, int flags);
		[DllImport("user32.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
        [DllImport("user32.dll")]
		public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

		/// <summary>
		/// Fields are laid out in the Win32 order Left, Top, Right, Bottom.
		/// </summary>
		public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            /// <summary>
            /// Copies edges, not size: Rectangle(10, 20, 30, 40) gives Left 10, Top 20, Right 40
            /// and Bottom 60.
            /// </summary>
            public static RECT FromRectangle(Rectangle rectangle)
            {
                RECT result = new RECT();
                result.Left = rectangle.Left;
                result.Top = rectangle.Top;
                result.Right = rectangle.Right;
                result.Bottom = rectangle.Bottom;
                return result;
            }
        }

        public struct RECT_
        {
            public RECT firstRect;
            public RECT secondRect;
            public RECT wndRect;
            public IntPtr hRgn;
        }
		#endregion
	}

	#endregion
}
