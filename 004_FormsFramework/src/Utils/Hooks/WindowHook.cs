namespace FormsFramework.Utils.Hooks
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// CBT window hook of the current thread: reports each window activation to its handler until
  /// disposed.
  /// </summary>
  public class WindowHook : IDisposable
  {
    #region Constants

    private const int WH_CBT = 5;
    private const int HCBT_ACTIVATE = 5;

    #endregion

    #region user32

    [DllImport("user32.dll")]
    private static extern IntPtr SetWindowsHookEx(int idHook, Hook lpfn, IntPtr hMod, int dwThreadId);

    [DllImport("user32.dll")]
    private static extern bool UnhookWindowsHookEx(IntPtr hhk);

    [DllImport("user32.dll")]
    private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

    [DllImport("kernel32.dll")]
    private static extern int GetCurrentThreadId();

    #endregion

    #region Variables

    private readonly WindowHookProc _Proc;
    private readonly Hook _Hook;
    private IntPtr _Handle;

    #endregion

    public WindowHook(WindowHookProc aProc)
    {
      _Proc = aProc;
      // The delegate is kept in a field so that it lives as long as the hook.
      _Hook = new Hook(HookProc);
      _Handle = SetWindowsHookEx(WH_CBT, _Hook, IntPtr.Zero, GetCurrentThreadId());
    }

    #region Methods

    private IntPtr HookProc(int ncode, IntPtr wParam, IntPtr lParam)
    {
      if (ncode == HCBT_ACTIVATE)
        _Proc(WindowHookAction.whaActivated);
      return CallNextHookEx(_Handle, ncode, wParam, lParam);
    }

    public void Dispose()
    {
      if (_Handle != IntPtr.Zero)
      {
        UnhookWindowsHookEx(_Handle);
        _Handle = IntPtr.Zero;
      }
    }

    #endregion
  }
}
