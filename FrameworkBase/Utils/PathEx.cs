using System.IO;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// Path helpers beyond System.IO.Path.
  /// </summary>
  public static class PathEx
  {
    /// <summary>Combines any number of path parts.</summary>
    public static string Combine(params string[] aParts)
    {
      string lPath = string.Empty;
      foreach (string lPart in aParts)
        lPath = Path.Combine(lPath, lPart ?? string.Empty);
      return lPath;
    }

    /// <summary>Encloses a path in double quotes (for command lines).</summary>
    public static string Enclose(string aPath)
    {
      return "\"" + aPath + "\"";
    }
  }
}
