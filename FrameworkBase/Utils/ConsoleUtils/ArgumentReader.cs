using System;
using System.Collections.Generic;

namespace FrameworkBase.Utils.ConsoleUtils
{
  /// <summary>
  /// Reads command-line arguments of the form /key or /key:value (also -key); keys ignore case.
  /// </summary>
  public class ArgumentReader
  {
    private readonly Dictionary<string, string> _Arguments = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    public ArgumentReader(string[] aArguments)
    {
      foreach (string lArgument in aArguments)
      {
        string lText = lArgument.TrimStart('/', '-');
        int lSeparator = lText.IndexOf(':');
        _Arguments[lSeparator < 0 ? lText : lText.Substring(0, lSeparator)] = lSeparator < 0 ? string.Empty : lText.Substring(lSeparator + 1);
      }
    }

    /// <summary>The arguments read, key to value (empty for a bare key).</summary>
    internal IDictionary<string, string> Arguments { get { return _Arguments; } }

    /// <summary>Value of the key; null when the key is absent.</summary>
    public string ValueGet(string aKey)
    {
      string lValue;
      return _Arguments.TryGetValue(aKey, out lValue) ? lValue : null;
    }

    public bool KeyExists(string aKey) { return _Arguments.ContainsKey(aKey); }
  }
}
