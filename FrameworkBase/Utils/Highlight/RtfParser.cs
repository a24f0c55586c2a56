using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace FrameworkBase.Utils.Highlight
{
  /// <summary>
  /// Builds the RTF of a rich text box from runs of coloured text, in the box's font.
  /// </summary>
  public class RtfParser
  {
    private readonly RichTextBox _Box;

    public RtfParser(RichTextBox aBox)
    {
      _Box = aBox;
    }

    /// <summary>Returns the RTF document of the runs, each in its own colour.</summary>
    public string RtfBuild(IEnumerable<KeyValuePair<string, Color>> aRuns)
    {
      List<Color> lColors = new List<Color>();
      StringBuilder lBody = new StringBuilder();
      foreach (KeyValuePair<string, Color> lRun in aRuns)
      {
        int lIndex = lColors.IndexOf(lRun.Value);
        if (lIndex < 0) { lColors.Add(lRun.Value); lIndex = lColors.Count - 1; }
        lBody.Append(@"\cf").Append(lIndex + 1).Append(' ');
        foreach (char c in lRun.Key)
          if (c == '\\' || c == '{' || c == '}') lBody.Append('\\').Append(c);
          else if (c == '\n') lBody.Append(@"\par ");
          else if (c == '\r') continue;
          else if (c > 127) lBody.Append(@"\u").Append((int)c).Append('?');
          else lBody.Append(c);
      }
      StringBuilder lRtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 ").Append(_Box.Font.Name).Append(@";}}{\colortbl ;");
      foreach (Color lColor in lColors)
        lRtf.AppendFormat(@"\red{0}\green{1}\blue{2};", lColor.R, lColor.G, lColor.B);
      return lRtf.Append(@"}\f0\fs").Append((int)(_Box.Font.SizeInPoints * 2)).Append(' ').Append(lBody).Append('}').ToString();
    }
  }
}
