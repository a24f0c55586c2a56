using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// Clipboard helpers (user32).
  /// </summary>
  public static class ClipboardUtils
  {
    [DllImport("user32.dll")]
    private static extern IntPtr GetOpenClipboardWindow();

    [DllImport("user32.dll")]
    private static extern int GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);

    /// <summary>Name of the process that holds the clipboard open; null when it cannot be found.</summary>
    public static string GetUsingClipboardProcessName()
    {
      IntPtr lWindow = GetOpenClipboardWindow();
      if (lWindow == IntPtr.Zero) return null;
      int lProcessId;
      GetWindowThreadProcessId(lWindow, out lProcessId);
      try { return Process.GetProcessById(lProcessId).ProcessName; }
      catch (ArgumentException) { return null; }
    }
  }
}
