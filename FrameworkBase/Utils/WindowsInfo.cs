using System;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using Microsoft.Win32;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// Numeric identifiers of this Windows installation and of the current user.
  /// </summary>
  public static class WindowsInfo
  {
    /// <summary>Id of the Windows installation, made from its product id (the machine name where there is none).</summary>
    public static long WindowsId
    {
      get
      {
        string lProductId = null;
        try
        {
          using (RegistryKey lKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
            if (lKey != null) lProductId = lKey.GetValue("ProductId") as string;
        }
        catch (Exception) { }
        return IdGet(string.IsNullOrEmpty(lProductId) ? Environment.MachineName : lProductId);
      }
    }

    /// <summary>Id of the current user, made from the user's SID.</summary>
    public static long UserId
    {
      get
      {
        using (WindowsIdentity lIdentity = WindowsIdentity.GetCurrent())
          return IdGet(lIdentity.User != null ? lIdentity.User.Value : lIdentity.Name);
      }
    }

    private static long IdGet(string aText)
    {
      using (MD5 lMd5 = MD5.Create())
        return BitConverter.ToInt64(lMd5.ComputeHash(Encoding.UTF8.GetBytes(aText)), 0);
    }
  }
}
