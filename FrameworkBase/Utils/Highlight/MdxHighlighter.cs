/*
 * Splits MDX text into coloured runs with one regular expression and hands the runs to RtfParser
 * to build the RTF. Text between matches becomes a black run. Each match becomes a run coloured by
 * the named group that matched, and words turn blue only when they are keywords.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;

namespace FrameworkBase.Utils.Highlight
{
  /// <summary>
  /// Colours MDX: keywords, [bracketed] names, strings, numbers and comments.
  /// </summary>
  public class MdxHighlighter
  {
    private static readonly Regex _Tokens = new Regex(@"(?<comment>//[^\n]*|--[^\n]*|/\*.*?\*/)|(?<name>\[[^\]]*\])|(?<string>""[^""]*""|'[^']*')|(?<number>\b\d+(\.\d+)?\b)|(?<word>\b[A-Za-z_]\w*\b)", RegexOptions.Singleline);
    private static readonly HashSet<string> _Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
      "SELECT", "FROM", "WHERE", "WITH", "MEMBER", "SET", "AS", "ON", "COLUMNS", "ROWS", "PAGES", "NON", "EMPTY", "AND", "OR", "NOT",
      "DIMENSION", "PROPERTIES", "CELL", "UPDATE", "CUBE", "DRILLTHROUGH", "MAXROWS", "RETURN", "CASE", "WHEN", "THEN", "ELSE", "END",
      "IIF", "ORDER", "FILTER", "CROSSJOIN", "HIERARCHIZE", "DESCENDANTS", "TOPCOUNT", "BOTTOMCOUNT", "SUM", "AGGREGATE", "MEMBERS",
      "CHILDREN", "PARENT", "CURRENTMEMBER", "FORMAT_STRING", "SOLVE_ORDER", "ASC", "DESC", "BASC", "BDESC", "NULL", "IS"
    };
    private readonly RtfParser _Parser;

    public MdxHighlighter(RtfParser aParser)
    {
      _Parser = aParser;
    }

    /// <summary>Returns the RTF of the MDX text.</summary>
    public string Parse(string aText)
    {
      List<KeyValuePair<string, Color>> lRuns = new List<KeyValuePair<string, Color>>();
      int lPosition = 0;
      foreach (Match lMatch in _Tokens.Matches(aText ?? string.Empty))
      {
        // This is the gap before the match. For "SELECT 1" the runs are "" black, "SELECT" blue, "
        // " black, "1" dark cyan, then an empty tail.
        lRuns.Add(new KeyValuePair<string, Color>(aText.Substring(lPosition, lMatch.Index - lPosition), Color.Black));
        Color lColor = lMatch.Groups["comment"].Success ? Color.Green : lMatch.Groups["name"].Success ? Color.Maroon
          : lMatch.Groups["string"].Success ? Color.Red : lMatch.Groups["number"].Success ? Color.DarkCyan
          : _Keywords.Contains(lMatch.Value) ? Color.Blue : Color.Black;
        lRuns.Add(new KeyValuePair<string, Color>(lMatch.Value, lColor));
        lPosition = lMatch.Index + lMatch.Length;
      }
      // This is the text after the last match, or all of it when nothing matched; a null text
      // gives a single empty run.
      lRuns.Add(new KeyValuePair<string, Color>((aText ?? string.Empty).Substring(lPosition), Color.Black));
      return _Parser.RtfBuild(lRuns);
    }
  }
}
