/*
 * Creates a shell link file. A WScript.Shell COM object supplies a shortcut object, the setters
 * forward values to it by late binding, and Save has it write the file. After RunAsAdminSet, Save
 * also ORs RUN_AS_USER_FLAG into the byte at LINK_FLAGS_OFFSET of that file.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace FrameworkBase.Utils.Shortcut
{
  /// <summary>
  /// Writes a shell link (.lnk) through the WScript.Shell COM object.
  /// </summary>
  public class ShellShortcut : IDisposable
  {
    private const int LINK_FLAGS_OFFSET = 0x15, RUN_AS_USER_FLAG = 0x20;
    private readonly string _LinkPath;
    private object _Link;
    private bool _RunAsAdmin;

    public ShellShortcut(string aLinkPath)
    {
      _LinkPath = aLinkPath;
      // With true, GetTypeFromProgID throws when the ProgID is not registered instead of returning
      // null.
      object lShell = Activator.CreateInstance(Type.GetTypeFromProgID("WScript.Shell", true));
      _Link = lShell.GetType().InvokeMember("CreateShortcut", BindingFlags.InvokeMethod, null, lShell, new object[] { aLinkPath });
      // The shell object is needed only to create the shortcut, so it is released at once.
      Marshal.ReleaseComObject(lShell);
    }

    private void LinkPropertySet(string aName, string aValue)
    {
      _Link.GetType().InvokeMember(aName, BindingFlags.SetProperty, null, _Link, new object[] { aValue });
    }

    public string Arguments { set { LinkPropertySet("Arguments", value); } }

    public string Description { set { LinkPropertySet("Description", value); } }

    public string WorkingDirectory { set { LinkPropertySet("WorkingDirectory", value); } }

    /// <summary>Target of the link.</summary>
    public string Path { set { LinkPropertySet("TargetPath", value); } }

    /// <summary>Marks the link to start its target as administrator.</summary>
    public void RunAsAdminSet() { _RunAsAdmin = true; }

    /// <summary>Writes the link file.</summary>
    public void Save()
    {
      _Link.GetType().InvokeMember("Save", BindingFlags.InvokeMethod, null, _Link, null);
      // The patch must follow Save, because it reads the file that the COM object has just
      // written.
      if (!_RunAsAdmin) return;
      byte[] lBytes = File.ReadAllBytes(_LinkPath);
      lBytes[LINK_FLAGS_OFFSET] |= RUN_AS_USER_FLAG;
      File.WriteAllBytes(_LinkPath, lBytes);
    }

    public void Dispose()
    {
      // Once _Link is null, any setter or Save throws NullReferenceException.
      if (_Link != null) Marshal.ReleaseComObject(_Link);
      _Link = null;
    }
  }
}
