using System;
using System.IO;

namespace FrameworkBase.AppSettings
{
  /// <summary>
  /// Where the settings of a product live: folders under the user's application data, and registry keys
  /// under HKEY_CURRENT_USER. "Shared" settings belong to all modules of a product version, "private" ones
  /// to one module.
  /// </summary>
  public static class AppSettingsUtils
  {
    private const string SETTINGS_FILE_NAME = "user.config";

    /// <summary>Folder of the shared settings, relative to the application data folder.</summary>
    public static string DirectoryPathSharedGet(string aCompany, string aProductGroup, string aVersion)
    {
      return Path.Combine(Path.Combine(aCompany, aProductGroup), aVersion);
    }

    /// <summary>Folder of a module's settings, relative to the application data folder.</summary>
    public static string DirectoryPathPrivateGet(string aCompany, string aProductGroup, string aVersion, string aProductShortName)
    {
      return Path.Combine(DirectoryPathSharedGet(aCompany, aProductGroup, aVersion), aProductShortName);
    }

    /// <summary>Full path of the shared settings file.</summary>
    public static string FilePathSharedGet(string aCompany, string aProductGroup, string aVersion)
    {
      return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
        DirectoryPathSharedGet(aCompany, aProductGroup, aVersion)), SETTINGS_FILE_NAME);
    }

    /// <summary>Full path of a module's settings file.</summary>
    public static string FilePathPrivateGet(string aCompany, string aProductGroup, string aVersion, string aProductShortName)
    {
      return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
        DirectoryPathPrivateGet(aCompany, aProductGroup, aVersion, aProductShortName)), SETTINGS_FILE_NAME);
    }

    /// <summary>Registry key (under HKEY_CURRENT_USER) of the shared settings.</summary>
    public static string RegKeySharedPathGet(string aCompany, string aProductGroup, string aVersion)
    {
      return string.Format(@"Software\{0}\{1}\{2}", aCompany, aProductGroup, aVersion);
    }

    /// <summary>Registry key (under HKEY_CURRENT_USER) of a module's settings.</summary>
    public static string RegKeyPrivatePathGet(string aCompany, string aProductGroup, string aVersion, string aProductShortName)
    {
      return RegKeySharedPathGet(aCompany, aProductGroup, aVersion) + @"\" + aProductShortName;
    }
  }
}
