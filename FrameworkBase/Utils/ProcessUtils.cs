/*
 * Wraps the native process APIs. CreateProcess and CreateProcessWithLogonW write the size field of
 * each structure they receive, then pass every argument to the kernel32 or advapi32 import and
 * return its success flag with the filled PROCESS_INFORMATION. ParentProcessWindowHandleGet asks
 * ntdll for a process's basic information, takes the ID of the process it inherited from, and
 * returns that process's main window handle. The structures use sequential layout, so their fields
 * reach native code in declared order.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// Process creation (kernel32/advapi32) and parent-process lookup (ntdll).
  /// </summary>
  public static class ProcessUtils
  {
    /// <summary>CreateProcessWithLogonW: the credentials are used for network access only.</summary>
    public const int LOGON_NETCREDENTIALS_ONLY = 0x00000002;

    #region Structures
    /// <summary>
    /// Passed by ref to CreateProcess for both the process and the thread attributes; the wrapper
    /// overwrites nLength, so callers need not set it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SECURITY_ATTRIBUTES
    {
      public int nLength;
      public IntPtr lpSecurityDescriptor;
      public int bInheritHandle;
    }

    /// <summary>
    /// Unicode, so the string fields marshal as wide strings for the W entry points; both wrappers
    /// set cb before each call.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct STARTUPINFO
    {
      public int cb;
      public string lpReserved, lpDesktop, lpTitle;
      public int dwX, dwY, dwXSize, dwYSize, dwXCountChars, dwYCountChars, dwFillAttribute, dwFlags;
      public short wShowWindow, cbReserved2;
      public IntPtr lpReserved2, hStdInput, hStdOutput, hStdError;
    }

    /// <summary>
    /// Output of both creation calls: the handles of the new process and its first thread, plus
    /// their IDs.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PROCESS_INFORMATION
    {
      public IntPtr hProcess;
      public IntPtr hThread;
      public int dwProcessID;
      public int dwThreadID;
    }

    /// <summary>
    /// Filled by NtQueryInformationProcess; only InheritedFromUniqueProcessId is read.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct PROCESS_BASIC_INFORMATION
    {
      public IntPtr ExitStatus, PebBaseAddress, AffinityMask, BasePriority, UniqueProcessId, InheritedFromUniqueProcessId;
    }
    #endregion Structures

    #region Native
    /// <summary>
    /// SetLastError lets a caller read Marshal.GetLastWin32Error after a false return.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "CreateProcessW", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern bool NativeCreateProcess(string lpApplicationName, string lpCommandLine, ref SECURITY_ATTRIBUTES lpProcessAttributes,
      ref SECURITY_ATTRIBUTES lpThreadAttributes, bool bInheritHandles, int dwCreationFlags, IntPtr lpEnvironment, string lpCurrentDirectory,
      ref STARTUPINFO lpStartupInfo, out PROCESS_INFORMATION lpProcessInformation);

    [DllImport("advapi32.dll", EntryPoint = "CreateProcessWithLogonW", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern bool NativeCreateProcessWithLogonW(string lpUsername, string lpDomain, string lpPassword, int dwLogonFlags,
      string lpApplicationName, string lpCommandLine, int dwCreationFlags, int lpEnvironment, string lpCurrentDirectory,
      ref STARTUPINFO lpStartupInfo, out PROCESS_INFORMATION lpProcessInformation);

    [DllImport("ntdll.dll")]
    private static extern int NtQueryInformationProcess(IntPtr aProcessHandle, int aInformationClass, ref PROCESS_BASIC_INFORMATION aInformation, int aLength, out int aReturnLength);
    #endregion Native

    /// <summary>kernel32 CreateProcess; fills in the structure sizes.</summary>
    public static bool CreateProcess(string aApplicationName, string aCommandLine, ref SECURITY_ATTRIBUTES aProcessAttributes,
      ref SECURITY_ATTRIBUTES aThreadAttributes, bool aInheritHandles, int aCreationFlags, IntPtr aEnvironment, string aCurrentDirectory,
      ref STARTUPINFO aStartupInfo, out PROCESS_INFORMATION aProcessInformation)
    {
      // The native function reads these size fields, so they are written into the caller's
      // structures before the call, replacing any value the caller set.
      aProcessAttributes.nLength = aThreadAttributes.nLength = Marshal.SizeOf(typeof(SECURITY_ATTRIBUTES));
      aStartupInfo.cb = Marshal.SizeOf(typeof(STARTUPINFO));
      return NativeCreateProcess(aApplicationName, aCommandLine, ref aProcessAttributes, ref aThreadAttributes, aInheritHandles,
        aCreationFlags, aEnvironment, aCurrentDirectory, ref aStartupInfo, out aProcessInformation);
    }

    /// <summary>advapi32 CreateProcessWithLogonW (no environment block); fills in the structure size.</summary>
    public static bool CreateProcessWithLogonW(string aUserName, string aDomain, string aPassword, int aLogonFlags, string aApplicationName,
      string aCommandLine, int aCreationFlags, int aEnvironment, string aCurrentDirectory, ref STARTUPINFO aStartupInfo,
      out PROCESS_INFORMATION aProcessInformation)
    {
      // Only STARTUPINFO has a size field here, since this call takes no security attributes.
      aStartupInfo.cb = Marshal.SizeOf(typeof(STARTUPINFO));
      return NativeCreateProcessWithLogonW(aUserName, aDomain, aPassword, aLogonFlags, aApplicationName, aCommandLine, aCreationFlags,
        aEnvironment, aCurrentDirectory, ref aStartupInfo, out aProcessInformation);
    }

    /// <summary>Main window of the process that started the given process.</summary>
    public static IntPtr ParentProcessWindowHandleGet(Process aProcess)
    {
      PROCESS_BASIC_INFORMATION lInfo = new PROCESS_BASIC_INFORMATION();
      int lLength;
      // ThrowExceptionForHR throws for a negative status and does nothing for zero.
      Marshal.ThrowExceptionForHR(NtQueryInformationProcess(aProcess.Handle, 0, ref lInfo, Marshal.SizeOf(lInfo), out lLength));
      // GetProcessById throws ArgumentException when no process with that ID is running, for
      // example after the parent has exited; a parent without a main window gives IntPtr.Zero.
      return Process.GetProcessById(lInfo.InheritedFromUniqueProcessId.ToInt32()).MainWindowHandle;
    }
  }
}
