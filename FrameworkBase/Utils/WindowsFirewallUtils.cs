/*
 * Adds a program to the Windows Firewall's allowed list through late-bound COM, with every member
 * reached by reflection. It creates the manager and an authorized-application object from their
 * ProgIDs, then sets the application's name, path and enabled flag. It then walks LocalPolicy,
 * CurrentProfile and AuthorizedApplications to call Add, so a failing COM call surfaces as an
 * exception at run time.
 */
using System;
using System.Reflection;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// Windows Firewall exceptions, through the HNetCfg COM objects.
  /// </summary>
  public static class WindowsFirewallUtils
  {
    private static object PropertyGet(object aObject, string aName)
    {
      return aObject.GetType().InvokeMember(aName, BindingFlags.GetProperty, null, aObject, null);
    }

    /// <summary>Lets the application at aPath through the firewall of the current profile, under aName.</summary>
    public static void AuthorizedApplicationAdd(string aName, string aPath)
    {
      // Passing true makes GetTypeFromProgID throw when the ProgID is not registered, instead of
      // returning null.
      object lManager = Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwMgr", true));
      object lApplication = Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwAuthorizedApplication", true));
      Type lType = lApplication.GetType();
      lType.InvokeMember("Name", BindingFlags.SetProperty, null, lApplication, new object[] { aName });
      lType.InvokeMember("ProcessImageFileName", BindingFlags.SetProperty, null, lApplication, new object[] { aPath });
      lType.InvokeMember("Enabled", BindingFlags.SetProperty, null, lApplication, new object[] { true });
      object lApplications = PropertyGet(PropertyGet(PropertyGet(lManager, "LocalPolicy"), "CurrentProfile"), "AuthorizedApplications");
      lApplications.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, lApplications, new object[] { lApplication });
    }
  }
}
