/*
 * Declares the native Windows functions the forms call directly, grouped by DLL, with the
 * constants, enums and sequential-layout structs they marshal. Callers own the handles these
 * functions return: a device context from CreateCompatibleDC goes back through DeleteDC, a pen
 * from IntCreatePen through DeleteObject, and a logon token from LogonUser through CloseHandle.
 * Two managed helpers wrap a shell notification and the name of the process user.
 */
using System;
using System.Runtime.InteropServices;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// gdi32, user32, advapi32, kernel32 and shell32 declarations used by the forms.
  /// </summary>
  public static class Win32Utils
  {
    #region Constants and types
    /// <summary>ShowWindow command: restore a minimized window.</summary>
    public const int SW_RESTORE = 9;

    /// <summary>BitBlt raster operations.</summary>
    public enum RasterOperation : uint
    {
      SRCCOPY = 0x00CC0020
    }

    public enum LOGON_TYPE
    {
      LOGON32_LOGON_INTERACTIVE = 2,
      LOGON32_LOGON_NETWORK = 3
    }

    public enum LOGON_PROVIDER
    {
      LOGON32_PROVIDER_DEFAULT = 0
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
      /// <summary>
      /// The field order left, top, right, bottom must match the native RECT, because sequential
      /// layout copies the fields in declaration order.
      /// </summary>
      public int left, top, right, bottom;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class WINDOWINFO
    {
      /// <summary>
      /// GetWindowInfo expects cbSize to hold the structure size before the call, so it is preset
      /// here. WINDOWINFO is a class, so it is passed by reference, and [In, Out] on GetWindowInfo
      /// copies the filled fields back.
      /// </summary>
      public int cbSize = Marshal.SizeOf(typeof(WINDOWINFO));
      public RECT rcWindow;
      public RECT rcClient;
      public int dwStyle, dwExStyle, dwWindowStatus, cxWindowBorders, cyWindowBorders;
      public short atomWindowType, wCreatorVersion;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct WINDOWPOS
    {
      public IntPtr hwnd, hwndInsertAfter;
      public int x, y, width, height, flags;
    }
    #endregion Constants and types

    #region gdi32
    /// <summary>
    /// SelectObject returns the object it replaced in the DC; select that object back before
    /// calling DeleteObject or DeleteDC.
    /// </summary>
    [DllImport("gdi32.dll")]
    public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

    [DllImport("gdi32.dll")]
    public static extern bool DeleteObject(IntPtr hObject);

    [DllImport("gdi32.dll")]
    public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

    [DllImport("gdi32.dll")]
    public static extern bool DeleteDC(IntPtr hdc);

    [DllImport("gdi32.dll")]
    public static extern bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, RasterOperation dwRop);

    [DllImport("gdi32.dll")]
    public static extern int SetROP2(IntPtr hdc, int fnDrawMode);

    /// <summary>lpPoint receives the previous position (x, y); may be null.</summary>
    [DllImport("gdi32.dll")]
    public static extern bool MoveToEx(IntPtr hdc, int x, int y, int[] lpPoint);

    [DllImport("gdi32.dll")]
    public static extern bool LineTo(IntPtr hdc, int nXEnd, int nYEnd);

    [DllImport("gdi32.dll", EntryPoint = "CreatePen")]
    public static extern IntPtr IntCreatePen(int fnPenStyle, int nWidth, int crColor);
    #endregion gdi32

    #region user32, advapi32, kernel32, shell32
    /// <summary>
    /// ShowWindowAsync posts the command, for example SW_RESTORE, and returns without waiting for
    /// the window's thread.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

    [DllImport("user32.dll")]
    public static extern bool SetForegroundWindow(IntPtr hWnd);

    [DllImport("user32.dll")]
    public static extern bool GetWindowInfo(IntPtr hwnd, [In, Out] WINDOWINFO pwi);

    /// <summary>
    /// SetLastError lets Marshal.GetLastWin32Error give the reason after a false return; on success
    /// phToken receives a token that the caller closes with CloseHandle.
    /// </summary>
    [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword, LOGON_TYPE dwLogonType,
      LOGON_PROVIDER dwLogonProvider, ref IntPtr phToken);

    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern bool CloseHandle(IntPtr hObject);

    [DllImport("shell32.dll")]
    private static extern void SHChangeNotify(int wEventId, int uFlags, IntPtr dwItem1, IntPtr dwItem2);

    /// <summary>Tells the shell that file associations have changed.</summary>
    public static void FileAssociationRefresh()
    {
      // Both item pointers stay IntPtr.Zero because an association change names no item.
      const int SHCNE_ASSOCCHANGED = 0x08000000, SHCNF_IDLIST = 0;
      SHChangeNotify(SHCNE_ASSOCCHANGED, SHCNF_IDLIST, IntPtr.Zero, IntPtr.Zero);
    }

    /// <summary>Name of the user the process runs as.</summary>
    public static string UserNameGet()
    {
      return Environment.UserName;
    }
    #endregion user32, advapi32, kernel32, shell32
  }
}
