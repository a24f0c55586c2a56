using System.Collections.Generic;
using System.Text;

namespace FrameworkBase.Utils.ConsoleUtils
{
  /// <summary>
  /// Builds a command line that ArgumentReader reads back: /key or /key:"value".
  /// </summary>
  public class ArgumentWriter
  {
    private readonly StringBuilder _CommandLine = new StringBuilder();

    public ArgumentWriter() { }

    /// <summary>Starts with the arguments of the reader.</summary>
    public ArgumentWriter(ArgumentReader aReader)
    {
      foreach (KeyValuePair<string, string> lArgument in aReader.Arguments)
        Append(lArgument.Key, lArgument.Value);
    }

    /// <summary>Appends a key; an empty value gives a bare key.</summary>
    public void Append(string aKey, string aValue)
    {
      if (_CommandLine.Length > 0) _CommandLine.Append(' ');
      _CommandLine.Append('/').Append(aKey);
      if (!string.IsNullOrEmpty(aValue)) _CommandLine.Append(":\"").Append(aValue).Append('"');
    }

    public string CommandLineGet() { return _CommandLine.ToString(); }
  }
}
