namespace FormsFramework.Utils
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// user32 window calls. Where user32 is not there (Mono on Linux) each call answers as the
  /// Win32 call does when it fails (no window, no message, nothing sent), which the callers
  /// already handle.
  /// </summary>
  public static class NativeUtils
  {
    #region Constants

    private const int SW_RESTORE = 9;

    #endregion

    #region user32

    [DllImport("user32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Auto)]
    private static extern IntPtr FindWindowNative(string lpClassName, string lpWindowName);

    [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
    private static extern IntPtr SendMessageNative(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll", EntryPoint = "PostMessage", CharSet = CharSet.Auto)]
    private static extern bool PostMessageNative(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll", EntryPoint = "RegisterWindowMessage", CharSet = CharSet.Auto)]
    private static extern int RegisterWindowMessageNative(string lpString);

    [DllImport("user32.dll")]
    private static extern bool IsIconic(IntPtr hWnd);

    [DllImport("user32.dll")]
    private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

    [DllImport("user32.dll")]
    private static extern bool SetForegroundWindow(IntPtr hWnd);

    #endregion

    #region Methods

    /// <summary>
    /// Handle of the top-level window with the class and title; IntPtr.Zero when none.
    /// </summary>
    public static IntPtr FindWindow(string aClassName, string aWindowName)
    {
      try
      {
        return FindWindowNative(aClassName, aWindowName);
      }
      catch (DllNotFoundException) { }
      catch (EntryPointNotFoundException) { }
      return IntPtr.Zero;
    }

    /// <summary>
    /// Sends the message and returns the window's answer; IntPtr.Zero when it cannot be sent.
    /// </summary>
    public static IntPtr SendMessage(IntPtr aHandle, int aMessage, IntPtr aWParam, IntPtr aLParam)
    {
      try
      {
        return SendMessageNative(aHandle, aMessage, aWParam, aLParam);
      }
      catch (DllNotFoundException) { }
      catch (EntryPointNotFoundException) { }
      return IntPtr.Zero;
    }

    /// <summary>
    /// Puts the message in the window's queue without waiting; false when it cannot be posted.
    /// </summary>
    public static bool PostMessage(IntPtr aHandle, int aMessage, IntPtr aWParam, IntPtr aLParam)
    {
      try
      {
        return PostMessageNative(aHandle, aMessage, aWParam, aLParam);
      }
      catch (DllNotFoundException) { }
      catch (EntryPointNotFoundException) { }
      return false;
    }

    /// <summary>
    /// System-wide message number for the name; 0 when none can be registered.
    /// </summary>
    public static int RegisterWindowMessage(string aName)
    {
      try
      {
        return RegisterWindowMessageNative(aName);
      }
      catch (DllNotFoundException) { }
      catch (EntryPointNotFoundException) { }
      return 0;
    }

    /// <summary>
    /// Restores the window if it is minimized and brings it to the front; false when that is
    /// not possible.
    /// </summary>
    public static bool WindowOpen(IntPtr aHandle)
    {
      try
      {
        if (IsIconic(aHandle))
          ShowWindow(aHandle, SW_RESTORE);
        return SetForegroundWindow(aHandle);
      }
      catch (DllNotFoundException) { }
      catch (EntryPointNotFoundException) { }
      return false;
    }

    #endregion
  }
}
