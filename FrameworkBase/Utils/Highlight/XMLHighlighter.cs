/*
 * Colours XML by matching markup tokens with one regular expression and passing coloured runs to
 * RtfParser. A single match can give several runs, one for each named group that took part.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;

namespace FrameworkBase.Utils.Highlight
{
  /// <summary>
  /// Colours XML: markup, element and attribute names, attribute values and comments.
  /// </summary>
  public class XMLHighlighter
  {
    private static readonly Regex _Tokens = new Regex(@"(?<comment><!--.*?-->)|(?<open></?|<\?)(?<element>[\w:.-]+)|(?<attribute>[\w:.-]+)(?<equals>\s*=\s*)(?<value>""[^""]*""|'[^']*')|(?<close>/?>|\?>)", RegexOptions.Singleline);
    /// <summary>
    /// _Groups and _Colors are parallel arrays: the colour at index i belongs to the group at index
    /// i, so both must change together.
    /// </summary>
    private static readonly string[] _Groups = { "comment", "open", "element", "attribute", "equals", "value", "close" };
    private static readonly Color[] _Colors = { Color.Green, Color.Blue, Color.Maroon, Color.Red, Color.Blue, Color.Blue, Color.Blue };
    private readonly RtfParser _Parser;

    public XMLHighlighter(RtfParser aParser)
    {
      _Parser = aParser;
    }

    /// <summary>Returns the RTF of the XML text.</summary>
    public string Parse(string aText)
    {
      aText = aText ?? string.Empty;
      List<KeyValuePair<string, Color>> lRuns = new List<KeyValuePair<string, Color>>();
      int lPosition = 0;
      foreach (Match lMatch in _Tokens.Matches(aText))
      {
        lRuns.Add(new KeyValuePair<string, Color>(aText.Substring(lPosition, lMatch.Index - lPosition), Color.Black));
        // Groups are emitted in array order, which matches their order in the text. For name="x"
        // the runs are name red, = blue and "x" blue, and any whitespace before name is a black
        // gap run.
        for (int i = 0; i < _Groups.Length; i++)
          if (lMatch.Groups[_Groups[i]].Success)
            lRuns.Add(new KeyValuePair<string, Color>(lMatch.Groups[_Groups[i]].Value, _Colors[i]));
        lPosition = lMatch.Index + lMatch.Length;
      }
      lRuns.Add(new KeyValuePair<string, Color>(aText.Substring(lPosition), Color.Black));
      return _Parser.RtfBuild(lRuns);
    }
  }
}
