using System;
using System.IO;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// Unique, not yet existing paths in the temporary folder.
  /// </summary>
  public static class FileTemp
  {
    /// <summary>Returns a new path without extension.</summary>
    public static string Get()
    {
      return Get(string.Empty, string.Empty);
    }

    /// <summary>Returns a new path "prefix{guid}.extension".</summary>
    public static string Get(string aPrefix, string aExtension)
    {
      string lName = aPrefix + Guid.NewGuid().ToString("N");
      if (!string.IsNullOrEmpty(aExtension)) lName += "." + aExtension;
      return Path.Combine(Path.GetTempPath(), lName);
    }
  }
}
