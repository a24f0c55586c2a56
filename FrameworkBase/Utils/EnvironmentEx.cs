using System;
using System.Runtime.InteropServices;
using System.Text;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// Facts about the operating system beyond System.Environment.
  /// </summary>
  public static class EnvironmentEx
  {
    private const byte VER_NT_WORKSTATION = 1;

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct OSVERSIONINFOEX
    {
      public int dwOSVersionInfoSize, dwMajorVersion, dwMinorVersion, dwBuildNumber, dwPlatformId;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string szCSDVersion;
      public short wServicePackMajor, wServicePackMinor, wSuiteMask;
      public byte wProductType, wReserved;
    }

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
    private static extern bool GetVersionEx(ref OSVERSIONINFOEX aVersionInfo);

    /// <summary>True on a 32-bit Windows (an NT-family system that is not 64-bit).</summary>
    public static bool IsWin32 { get { return Environment.OSVersion.Platform == PlatformID.Win32NT && !Environment.Is64BitOperatingSystem; } }

    /// <summary>True on Windows Server editions.</summary>
    public static bool IsServerOS
    {
      get
      {
        OSVERSIONINFOEX lInfo = new OSVERSIONINFOEX();
        lInfo.dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX));
        return GetVersionEx(ref lInfo) && lInfo.wProductType != VER_NT_WORKSTATION;
      }
    }

    /// <summary>The running Windows version.</summary>
    public static OSVersion OSVersion
    {
      get
      {
        if (Environment.OSVersion.Platform != PlatformID.Win32NT) return OSVersion.osUnknown;
        Version lVersion = Environment.OSVersion.Version;
        switch (lVersion.Major)
        {
          case 4: return OSVersion.osWinNT4;
          case 5: return lVersion.Minor == 0 ? OSVersion.osWin2000 : lVersion.Minor == 1 ? OSVersion.osWinXP : OSVersion.osWin2003;
          case 6: return lVersion.Minor == 0 ? OSVersion.osWinVista : lVersion.Minor == 1 ? OSVersion.osWin7 : OSVersion.osWin8;
          default: return lVersion.Major > 6 ? OSVersion.osWin10 : OSVersion.osUnknown;
        }
      }
    }

    /// <summary>Path of a shell special folder.</summary>
    public static string FolderPathGet(CSIDL aFolder)
    {
      // The CSIDL ids are the values of Environment.SpecialFolder, which asks the shell for them on Windows.
      return Environment.GetFolderPath((Environment.SpecialFolder)aFolder);
    }
  }
}
