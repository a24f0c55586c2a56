using System.Security.Principal;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// Facts about the Windows account the process runs under.
  /// </summary>
  public static class WindowsSecurityManager
  {
    /// <summary>Account name of the current user, "DOMAIN\user".</summary>
    public static string FullLoggedUsername
    {
      get { using (WindowsIdentity lIdentity = WindowsIdentity.GetCurrent()) return lIdentity.Name; }
    }

    /// <summary>True when the current user is a member of the local Administrators group.</summary>
    public static bool LoggedAsAdminCheck()
    {
      using (WindowsIdentity lIdentity = WindowsIdentity.GetCurrent())
        return new WindowsPrincipal(lIdentity).IsInRole(WindowsBuiltInRole.Administrator);
    }

    /// <summary>True when the process runs as LocalSystem.</summary>
    public static bool LoggedAsLocalSystemCheck()
    {
      using (WindowsIdentity lIdentity = WindowsIdentity.GetCurrent())
        return lIdentity.IsSystem;
    }
  }
}
