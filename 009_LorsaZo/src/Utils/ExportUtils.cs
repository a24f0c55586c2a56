/*
 * Exports an OLAP grid (a top header tree, a left header tree and a data array) and plain
 * DataTables to spreadsheet and page formats. The formats are Excel-readable HTML, OpenDocument
 * spreadsheets built with AODL, PDF or RTF built with iTextSharp, and an Open XML workbook handed
 * to OpenXmlExcelExporter. Each grid export walks the two header trees to lay out spanned header
 * cells, then writes data cells whose styles come from matching a cell's measure ID against format
 * rules. The style writers and the style lookups must number the rule classes the same way.
 * Highlight rules are resolved per cell through GradientUtils, using the static _cfMeasures map
 * that an export call creates before writing any cell and clears afterwards. The PDF/RTF path also
 * keeps static GDI measuring objects, a font table read from the registry and a computed column
 * width for the length of one call.
 */
namespace LorsaZo.Utils
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Data;
  using System.Drawing;
  using System.Globalization;
  using System.IO;
  using System.Text;
  using System.Web;
  using System.Xml;

  using AODL.Document.Content.Tables;
  using AODL.Document.Content.Text;
  using AODL.Document.SpreadsheetDocuments;
  using AODL.Document.Styles;
  using AODL.Document.Styles.Properties;
  using FormsFramework.Utils;
  using FrameworkBase;
  using FrameworkBase.Collections;
  using FrameworkBase.Utils;
  using OlapFormsFramework.Utils;
  using OlapFormsFramework.Windows.Forms.Grid;
  using OlapFormsFramework.Windows.Forms.Grid.Formatting;
  using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
  using OlapFramework.Data;
  using OlapFramework.Olap.Metadata;
  using LorsaZo.Windows.Forms.Description;

  using Cell = AODL.Document.Content.Tables.Cell;
  using Color = System.Drawing.Color;
  using Font = System.Drawing.Font;
  using FontStyle = System.Drawing.FontStyle;
  using Row = AODL.Document.Content.Tables.Row;
  using Table = AODL.Document.Content.Tables.Table;

  public static partial class ExportUtils
  {
    #region Private fields
    /// <summary>
    /// Per measure ID, whether any grid cell of that measure has no data item; filled by
    /// IsErrorRange and passed to GradientUtils.HighlightingGet. It exists only during an export
    /// call: DataGridToExcelExport and DataGridToPDFRTFExport create it first and set it back to
    /// null in their finally blocks, so any method that indexes it must run inside one of those
    /// calls.
    /// </summary>
    private static Dictionary<string, bool> _cfMeasures;
    /// <summary>
    /// One-pixel bitmap whose only use is to back _cfGraphics; created by DataGridInitializeFonts
    /// and disposed by DataGridFinalizeFonts.
    /// </summary>
    private static Bitmap _cfBitmap;
    /// <summary>
    /// Graphics used only for MeasureString when fitting and calibrating PDF/RTF text widths;
    /// DataGridInitializeFonts must create it before TextFit or any calibration method runs.
    /// </summary>
    private static Graphics _cfGraphics;
    /// <summary>
    /// Base font for the default font name, loaded from the registry font table by
    /// DataGridInitializePrivateFonts; PdfBaseFontByName returns it whenever a requested name is
    /// not in that table.
    /// </summary>
    private static iTextSharp.text.pdf.BaseFont _defaultPdfBaseFont;
    /// <summary>
    /// Width of one grid column in the PDF/RTF table, set to the content width divided by the
    /// column count before any cell is written; NodeRowWrite multiplies it by a header cell's
    /// colspan, DataCellWrite uses it as is.
    /// </summary>
    private static float _cellWidth;
    #endregion

    #region Private constants
    /// <summary>
    /// Kept upper-case because DataGridInitializePrivateFonts stores every font name upper-cased;
    /// that method throws if this name is not found.
    /// </summary>
    private const string FontNameDefault = "VERDANA";
    /// <summary>
    /// Written as the generator meta tag of the HTML exports and as the creator of PDF/RTF
    /// documents.
    /// </summary>
    private const string Generator = "Business Analysis Tool 2.26.1.0";
    /// <summary>
    /// Base for the day count that DataTableToExcelExport writes for DateTime cells: a cell's value
    /// is the number of days, with fraction, between its DateTime and this one.
    /// </summary>
    private readonly static DateTime _zero = new DateTime(1899, 12, 30);
    /// <summary>
    /// Upper-case font name to font file path, rebuilt from the registry by
    /// DataGridInitializePrivateFonts at the start of each PDF/RTF export; the first path seen for
    /// a name is the one kept.
    /// </summary>
    private readonly static NameValueCollectionEx _privateFonts = new NameValueCollectionEx();
    #endregion

    #region Локальные методы
    /// <summary>
    /// Returns true only when there is at least one highlight rule, and in that case first walks
    /// every cell to record in _cfMeasures, per measure ID, whether any of its cells is empty. A
    /// null item gets its measure ID from MeasureIDGet and marks the entry true; once true, later
    /// non-empty cells never reset it. With no rules the map is left untouched, which is why the
    /// callers check the rules again before indexing it.
    /// </summary>
    private static bool IsErrorRange(OlapDataArray aData, List<HighlightRuleClass> aRules)
    {
      if (aRules != null && aRules.Count > 0)
      {
        for (int row = 0; row < aData.RowsCount; row++)
        {
          for (int column = 0; column < aData.ColumnsCount; column++)
          {
            OlapDataItem item = aData[row, column];
            // Empty cells have no item, so their measure comes from the array's own per-position
            // lookup.
            string mid = item != null ? item.MeasureID : aData.MeasureIDGet(row, column);

            if (!String.IsNullOrEmpty(mid))
            {
              // The first sighting of a measure stores whether that cell is empty; e.g. measure M
              // seen first with an item stores false, and a later empty M cell flips it to true.
              if (!_cfMeasures.ContainsKey(mid))
              {
                _cfMeasures.Add(mid, item == null);
              }
              else if (item == null)
              {
                _cfMeasures[mid] = true;
              }
            }
          }
        }

        return true;
      }

      return false;
    }

    /// <summary>
    /// Formats only red, green and blue as two upper-case hex digits each, dropping alpha; for
    /// example R=255, G=10, B=200 gives "FF0AC8", which callers prefix with '#'.
    /// </summary>
    private static string ConvertToHTMLRGB(Color aRGB)
    {
      byte r = aRGB.R;
      return r.ToString("X2") + aRGB.G.ToString("X2") + aRGB.B.ToString("X2");
    }

    /// <summary>
    /// Writes one HTML tr per grid row and one td per column. Each cell gets a class from the data
    /// format rules, then either the fixed total background or a highlight style, then an x:num
    /// attribute holding the raw number for numeric, total and date cells, and finally the
    /// displayed text. Error cells show #ERR and add a note to aComments at the cell's sheet
    /// position, which is aOffset (left header width, top header height) plus the grid position.
    /// </summary>
    private static void DataWrite(StreamWriter aStream, OlapDataArray aData, List<FormatRuleClass> aFormats, List<HighlightRuleClass> aRules, Hashtable aValues, Point aOffset, bool aEncode, List<Comment> aComments)
    {
      // This call also fills _cfMeasures, which the HighlightingGet call below indexes by measure
      // ID; that indexing is reached only when this is true.
      bool error_range = IsErrorRange(aData, aRules);

      for (int row = 0; row < aData.RowsCount; row++)
      {
        aStream.WriteLine("      <tr>");

        for (int column = 0; column < aData.ColumnsCount; column++)
        {
          aStream.Write("       <td");

          OlapDataItem item = aData[row, column];
          OlapDataTree left = aData.TreeLeftGet(row);
          OlapDataTree top = aData.TreeTopGet(column);
          // Unlike IsErrorRange, a null MeasureID on an item becomes an empty string here before
          // StyleGet compares it with rule IDs.
          string mid = item != null ? item.MeasureID ?? String.Empty : aData.MeasureIDGet(row, column);
          bool single;
          // Empty cells are looked up as numbers, so they fall back to the general rule's number
          // class rather than to the base class.
          aStream.Write(StyleGet(aFormats, mid, item != null ? item.State : OlapDataItemState.odisNumber, "d", out single));

          // Totals take precedence: a cell counts as a total if its item or either header node is
          // a total, and then highlighting is skipped entirely.
          if (((item != null && item.IsTotal) || left.IsTotal || top.IsTotal))
          {
            // NodeStuff uses this same fixed colour for total data cells in the PDF/RTF output.
            aStream.Write(StyleGet(HighlightStyleType.hstBackColor, null, Color.FromArgb(unchecked((int)0xFFE6E3DF)), Color.Empty));
          }
          else if (error_range && !String.IsNullOrEmpty(mid))
          {
            HighlightStyleType style_type = HighlightStyleType.hstNone;
            Font font = null;
            Color back_color = Color.Empty;
            Color font_color = Color.Empty;

            // _cfMeasures[mid] exists here because IsErrorRange added every non-empty measure ID
            // it met in the same array.
            if (GradientUtils.HighlightingGet(aData, item, mid, left, top, aRules, aValues, _cfMeasures[mid], ref style_type, ref font, ref back_color, ref font_color))
            {
              aStream.Write(StyleGet(style_type, font, back_color, font_color));
            }
          }

          if (item != null)
          {
            // Numbers are written with invariant culture so the attribute always uses '.' as
            // decimal separator, whatever the user's locale.
            if (item.State == OlapDataItemState.odisNumber || item.State == OlapDataItemState.odisTotal)
            {
              aStream.Write(" x:num=\"");
              aStream.Write(Convert.ToString(item.Value, NumberFormatInfo.InvariantInfo));
              aStream.Write("\"");
            }
            else if (item.State == OlapDataItemState.odisDateTime)
            {
              aStream.Write(" x:num=\"");
              // Dates go out as an OLE Automation day number so the spreadsheet stores them as
              // numbers; the class chosen by StyleGet supplies the display format.
              aStream.Write(Convert.ToString(((DateTime)item.Value).ToOADate(), NumberFormatInfo.InvariantInfo));
              aStream.Write("\"");
            }

            aStream.Write(">");

            // single is the strikeout flag of the matching format rule; strikeout is expressed
            // with an s element around the text rather than in the CSS class.
            if (single)
            {
              aStream.Write("<s>");
            }

            if (item.State == OlapDataItemState.odisError)
            {
              aStream.Write("#ERR");
              // The note text comes from a resource format filled with the error value and the
              // item's text.
              aComments.Add(new Comment(aOffset.Y + row, aOffset.X + column, ResourceUtils.StringFormat(typeof(ExportUtils).Assembly, "ExportUtils_Comment_Error", item.Value, item.Text)));
            }
            else
            {
              // Text is HTML-encoded and, when aEncode is set, each space becomes &nbsp;.
              aStream.Write(ConvertString(item.Text, aEncode));
            }

            if (single)
            {
              aStream.Write("</s>");
            }
          }
          else
          {
            // An empty cell still carries its class, so its background and font settings match
            // those of the neighbouring cells.
            aStream.Write(">");
          }

          aStream.WriteLine("</td>");
        }

        aStream.WriteLine("      </tr>");
      }
    }

    /// <summary>
    /// Builds the HTML header area into one StringBuilder per output row and then writes each as a
    /// tr. A horizontal (top) header needs one row per tree level; a vertical (left) header needs
    /// one row per leaf. NodesStringBuild fills the builders, and they are emitted from the highest
    /// index down, so index count-1 becomes the first row.
    /// </summary>
    private static void AreaWrite(StreamWriter aStream, OlapDataTree aTree, int aLevelIndex, bool aHorizontal, List<FormatRuleClass> aFormats, bool aEncode)
    {
      List<StringBuilder> stringBuilders = new List<StringBuilder>();

      int count = aHorizontal ? aTree.Level : aTree.LeafsCount;
      for (int i = 0; i < count; i++)
      {
        stringBuilders.Add(new StringBuilder());
      }

      // For the left header, deep is the builder of the next leaf row; it starts at the first
      // emitted row and NodesStringBuild moves it one down per leaf.
      int deep = count - 1;
      // The horizontal layout picks each node's builder from its own Level; the vertical one uses
      // deep.
      NodesStringBuild(stringBuilders, aTree, aLevelIndex, aTree.Level - 1, aHorizontal, aFormats, ref deep, new StringBuilder(), 0, aEncode);

      // Reverse order because higher indices hold the upper rows: for a top header of Level 3,
      // builder 2 holds the Level 2 nodes and is written first.
      for (int i = count - 1; i >= 0; i--)
      {
        aStream.WriteLine("      <tr>");
        aStream.Write(stringBuilders[i]);
        aStream.WriteLine("      </tr>");
      }
    }

    private static string ConvertString(string aValue, bool aEncode)
    {
      // For example "a  b" with aEncode set becomes "a&nbsp;&nbsp;b"; without it the spaces stay
      // and only HTML special characters are encoded.
      string result = HttpUtility.HtmlEncode(aValue);
      return aEncode ? result.Replace(" ", "&nbsp;") : result;
    }

    /// <summary>
    /// Makes a worksheet name by dropping ':', '\', '/', '?', '*', '[' and ']' and copying at most
    /// 32 characters. A 32-character result is cut to 28 plus "...", so the name never exceeds 31;
    /// e.g. a clean 40-character title yields its first 28 characters and "...", while a
    /// 31-character one is kept whole.
    /// </summary>
    private static string ConvertSheetName(string aName)
    {
      StringBuilder result = new StringBuilder(32);

      for (int i = 0; i < aName.Length && result.Length < 32; i++)
      {
        if (aName[i] == ':')
        {
          // Colons are skipped here and the other characters by the next test; either way they are
          // simply left out.
          continue;
        }

        if (aName[i] != '\\' && aName[i] != '/' && aName[i] != '?' && aName[i] != '*' && aName[i] != '[' && aName[i] != ']')
        {
          result.Append(aName[i]);
        }
      }

      if (result.Length > 31)
      {
        result.Length = 28;
        result.Append("...");
      }

      return result.ToString();
    }

    /// <summary>
    /// Picks the CSS class for a cell from a rule list, counting class indices exactly as Styles
    /// assigns them: one per rule with an ItemID, two per rule with an empty ItemID (number, then
    /// date). An exact ItemID match wins; otherwise numbers take the last general rule's number
    /// class and dates its date class, while strings get the bare prefix. aSingle is the strikeout
    /// flag of the matched rule, or else of the last general rule seen.
    /// </summary>
    private static string StyleGet(List<FormatRuleClass> aFormats, string aMeasureID, OlapDataItemState aItemState, string aPrefix, out bool aSingle)
    {
      int result = -1;
      int single_item = -1;
      int date_item = -1;
      int index = 0;
      aSingle = false;

      foreach (FormatRuleClass format_rule in aFormats)
      {
        // Rules [A, general, B] give classes d0, d1 (number), d2 (date), d3; looking up B passes
        // A, the general rule (single 1, date 2), then matches with index 3, giving " class=d3".
        if (format_rule.ItemID == aMeasureID)
        {
          aSingle = format_rule.Font.IsStrikeout;
          result = index;
          break;
        }

        // A general rule takes two class slots, hence the extra increment next to the one at the
        // end of the loop.
        if (format_rule.ItemID.Length == 0)
        {
          aSingle = format_rule.Font.IsStrikeout;
          single_item = index;
          date_item = index + 1;
          index++;
        }

        index++;
      }

      // An unknown measure in the example above gets d1 as a number and d2 as a date; header cells
      // pass the string state, so they get a numbered class only on an exact match.
      if (result < 0 && aItemState != OlapDataItemState.odisString)
      {
        result = aItemState == OlapDataItemState.odisDateTime ? date_item : single_item;
      }

      // A fragment that starts with a space so it can follow "<td"; with no candidate the base
      // class written with index -1 is used.
      return result >= 0 ? " class=" + aPrefix + result : " class=" + aPrefix;
    }

    /// <summary>
    /// Writes the spreadsheet note list after the tables, and only when at least one note exists.
    /// Each note is a hidden VML shape bound to its cell through x:Row and x:Column, plus a div
    /// that refers to the shape by id and holds the HTML-encoded text.
    /// </summary>
    private static void Comments(StreamWriter aStream, List<Comment> aComments)
    {
      if (aComments.Count > 0)
      {
        aStream.WriteLine("  <div style='mso-element:comment-list'>");
        aStream.WriteLine("   <!--[if gte mso 9]>");
        aStream.WriteLine("    <v:shapetype id=\"comment\" coordsize=\"21600,21600\" o:spt=\"202\" path=\"m,l,21600r21600,l21600,xe\">");
        aStream.WriteLine("     <v:stroke joinstyle=\"miter\"/>");
        aStream.WriteLine("     <v:path gradientshapeok=\"t\" o:connecttype=\"rect\"/>");
        aStream.WriteLine("    </v:shapetype>");
        aStream.WriteLine("   <![endif]-->");

        int index = 0;
        foreach (Comment comment in aComments)
        {
          aStream.WriteLine("   <div style='mso-element:comment'>");
          aStream.WriteLine("    <div>");
          aStream.WriteLine("     <!--[if gte mso 9]>");
          aStream.WriteLine("      <xml>");
          // Ids are "comment" plus the index in six hex digits, e.g. "comment00000A" for the
          // eleventh note.
          aStream.WriteLine("       <v:shape id=\"comment" + index.ToString("X6") + "\" type=\"#comment\" style='position:absolute;margin-left:166.5pt;margin-top:55.5pt;width:277.5pt;height:55.5pt;z-index:1;visibility:hidden' fillcolor=\"infoBackground [80]\" o:insetmode=\"auto\">");
          aStream.WriteLine("        <v:fill color2=\"infoBackground [80]\"/>");
          aStream.WriteLine("        <v:shadow on=\"t\" color=\"black\" obscured=\"t\"/>");
          aStream.WriteLine("        <v:path o:connecttype=\"none\"/>");
          aStream.WriteLine("        <v:textbox style='mso-direction-alt:auto'/>");
          aStream.WriteLine("        <x:ClientData ObjectType=\"Note\">");
          aStream.WriteLine("         <x:MoveWithCells/>");
          aStream.WriteLine("         <x:SizeWithCells/>");
          aStream.WriteLine("         <x:AutoFill>False</x:AutoFill>");
          aStream.WriteLine("         <x:Row>" + comment.Row + "</x:Row>");
          aStream.WriteLine("         <x:Column>" + comment.Column + "</x:Column>");
          aStream.WriteLine("        </x:ClientData>");
          aStream.WriteLine("       </v:shape>");
          aStream.WriteLine("      </xml>");
          aStream.WriteLine("     <![endif]-->");
          aStream.WriteLine("     <span style='mso-ignore:vglayout'>");
          // The post-increment reuses the index of the shape above and advances it only
          // afterwards, so shape and div share one id.
          aStream.WriteLine("      <div v:shape=\"comment" + index++.ToString("X6") + "\" style='padding:.75pt 0pt 0pt .75pt;text-align:left' class=shape>");
          aStream.WriteLine("       <font class=\"comment\">" + HttpUtility.HtmlEncode(comment.Value) + "</font>");
          aStream.WriteLine("      </div>");
          aStream.WriteLine("     </span>");
          aStream.WriteLine("    </div>");
          aStream.WriteLine("   </div>");
        }

        aStream.WriteLine("  </div>");
      }
    }

    /// <summary>
    /// Turns a highlight result into an inline style attribute; hstNone gives an empty string so
    /// callers can append the result unconditionally. hstAll reads aFont, so that type needs a
    /// non-null font; the other two types use only the colour that applies to them.
    /// </summary>
    private static string StyleGet(HighlightStyleType aStyleType, Font aFont, Color aBackColor, Color aFontColor)
    {
      StringBuilder result = new StringBuilder();

      if (aStyleType != HighlightStyleType.hstNone)
      {
        result.Append(" style=\"");

        switch (aStyleType)
        {
          case HighlightStyleType.hstAll:
            result.Append(" font-family:");
            result.Append(aFont.Name);
            result.Append(";");

            result.Append(" font-size:");
            result.Append(aFont.Size);
            result.Append("pt;");

            result.Append(" font-style:");
            result.Append(aFont.Italic ? "italic;" : "normal;");

            result.Append(" text-decoration:");
            result.Append(aFont.Underline ? "underline;" : "none;");

            result.Append(" font-weight:");
            result.Append(aFont.Bold ? 700 : 400);
            result.Append(";");

            result.Append(" background:#" + ConvertToHTMLRGB(aBackColor) + ";");
            result.Append(" color:#" + ConvertToHTMLRGB(aFontColor) + ";");
            break;

          case HighlightStyleType.hstBackColor:
            result.Append("background:#" + ConvertToHTMLRGB(aBackColor) + ";");
            break;

          case HighlightStyleType.hstTextColor:
            result.Append("color:#" + ConvertToHTMLRGB(aFontColor) + ";");
            break;
        }

        result.Append("\"");
      }

      return result.ToString();
    }

    /// <summary>
    /// Builds the mso-number-format value for a style. aFormatType 0 follows aFormat.FormatType, 1
    /// forces the number branch and 2 the date branch; the latter two serve the general rule's two
    /// classes. Every result other than "General" is wrapped in double quotes, and literal
    /// characters inside patterns are escaped with backslashes.
    /// </summary>
    private static string NumberFormatGet(FormatSettings aFormat, int aFormatType)
    {
      // && binds tighter than ||, so this reads as (type 0 and a number format) or type 1.
      if (aFormatType == 0 && aFormat.FormatType == FormatType.ftNumber || aFormatType == 1)
      {
        if (aFormat.NumberCategory == FormatNumberCategory.fcDefault)
        {
          return "General";
        }

        // The grouping pattern is used for numbers with a separator and for every currency, a
        // plain "0" otherwise; e.g. a number with separator and 2 decimals becomes \#\,\#\#0\.00
        // inside quotes.
        string pattern = aFormat.NumberCategory == FormatNumberCategory.fcNumber && aFormat.Separator != SeparatorSymbol.ssNone || aFormat.NumberCategory == FormatNumberCategory.fcCurrency ? "\\#\\,\\#\\#0" : "0";
        if (aFormat.DecimalPlaces > 0)
        {
          pattern += "\\." + new string('0', aFormat.DecimalPlaces);
        }

        if (aFormat.NumberCategory == FormatNumberCategory.fcPercentage)
        {
          pattern += "%";
        }
        else if (aFormat.NumberCategory == FormatNumberCategory.fcCurrency)
        {
          // aFormat.Currency is used as a culture identifier, and its hex form is written into the
          // currency token.
          NumberFormatInfo source = CultureInfo.GetCultureInfo(aFormat.Currency).NumberFormat;

          // CurrencyPositivePattern 0 and 2 put the symbol before the number, 1 and 3 after it, so
          // the low bit decides the side.
          if ((source.CurrencyPositivePattern & 1) == 0)
          {
            pattern = "\\[$" + source.CurrencySymbol + "-" + aFormat.Currency.ToString("X") + "\\]\\\\ " + pattern;
          }
          else
          {
            pattern += "\\\\ \\[$" + source.CurrencySymbol + "-" + aFormat.Currency.ToString("X") + "\\]";
          }
        }

        return "\"" + pattern + "\"";
      }
      else if (aFormatType == 0 && aFormat.FormatType == FormatType.ftDate || aFormatType == 2)
      {
        if (aFormat.DateCategory == FormatDateCategory.fdcDefault)
        {
          return "\"" + "m\\/d\\/yy\\\\ h\\:mm\\:ss\\\\ AM\\/PM" + "\"";
        }
        else
        {
          // Locale comes from the format's location; lGeneral takes the current culture name,
          // which yields a specific pattern only when it is one of the three handled below.
          string locale = "en-US";
          switch (aFormat.Location)
          {
            case Location.lGeneral:
              locale = FrameworkBaseDefs.CurrentCulture.Name;
              break;
            case Location.lEng:
              locale = "en-US";
              break;
            case Location.lUkr:
              locale = "uk-UA";
              break;
            case Location.lRus:
              locale = "ru-RU";
              break;
          }

          // An unmatched locale or date-time type breaks out of these switches and ends at the
          // "General" return at the bottom.
          switch (locale)
          {
            case "en-US":
              switch (aFormat.DateTimeType)
              {
                case DateTimeType.dttShortDate:
                  return "\"" + "Short Date" + "\"";
                case DateTimeType.dttLongDate:
                  return "\"" + "\\[$-F800\\]dddd\\\\\\,\\\\ mmmm\\\\ dd\\\\\\,\\\\ yyyy" + "\"";
                case DateTimeType.dttLongTime:
                  return "\"" + "h\\:mm\\:ss\\\\ AM\\/PM" + "\"";
                case DateTimeType.dttShortTime:
                  return "\"" + "Medium Time" + "\"";
                case DateTimeType.dttFullDateLongTime:
                  return "\"" + "dddd\\\\\\,\\\\ mmmm\\\\ dd\\\\\\,\\\\ yyyy\\\\ h\\:mm\\:ss\\\\ AM\\/PM" + "\"";
                case DateTimeType.dttFullDateShortTime:
                  return "\"" + "dddd\\\\\\,\\\\ mmmm\\\\ dd\\\\\\,\\\\ yyyy\\\\ h\\:mm\\\\ AM\\/PM\\;\\@" + "\"";
                case DateTimeType.dttGeneralDateLongTime:
                  return "\"" + "m\\/d\\/yy\\\\ h\\:mm\\:ss\\\\ AM\\/PM" + "\"";
                case DateTimeType.dttGeneralDateShortTime:
                  return "\"" + "m\\/d\\/yy\\\\ h\\:mm\\\\ AM\\/PM\\;\\@" + "\"";
                case DateTimeType.dttYearMonth:
                  return "\"" + "mmmm\\\\\\,\\\\ yyyy" + "\"";
              }
              break;
            case "uk-UA":
              switch (aFormat.DateTimeType)
              {
                case DateTimeType.dttShortDate:
                  return "\"" + "Short Date" + "\"";
                case DateTimeType.dttLongDate:
                  return "\"" + "\\[$-FC22\\]d\\\\ mmmm\\\\ yyyy\\0022 р\\.\\0022\\;\\@" + "\"";
                case DateTimeType.dttLongTime:
                  return "\"" + "h\\:mm\\:ss\\;\\@" + "\"";
                case DateTimeType.dttShortTime:
                  return "\"" + "h\\:mm\\;\\@" + "\"";
                case DateTimeType.dttFullDateLongTime:
                  return "\"" + "\\[$-FC22\\]d\\\\ mmmm\\\\ yyyy\\0022 р\\.\\0022\\\\ h\\:mm\\:ss\\;\\@" + "\"";
                case DateTimeType.dttFullDateShortTime:
                  return "\"" + "\\[$-FC22\\]d\\\\ mmmm\\\\ yyyy\\0022 р\\.\\0022\\\\ h\\:mm\\;\\@" + "\"";
                case DateTimeType.dttGeneralDateLongTime:
                  return "\"" + "dd\\\\\\.mm\\\\\\.yyyy\\\\ h\\:mm\\:ss\\;\\@" + "\"";
                case DateTimeType.dttGeneralDateShortTime:
                  return "\"" + "dd\\\\\\.mm\\\\\\.yyyy\\\\ h\\:mm\\;\\@" + "\"";
                case DateTimeType.dttYearMonth:
                  return "\"" + "\\[$-422\\]mmmm\\\\ yyyy\\\\ \\\\р\\\\\\.\\;\\@" + "\"";
              }
              break;
            case "ru-RU":
              switch (aFormat.DateTimeType)
              {
                case DateTimeType.dttShortDate:
                  return "\"" + "Short Date" + "\"";
                case DateTimeType.dttLongDate:
                  return "\"" + "\\[$-FC19\\]dd\\\\ mmmm\\\\ yyyy\\\\ \\\\г\\\\\\.;\\@" + "\"";
                case DateTimeType.dttLongTime:
                  return "\"" + "h\\:mm\\:ss\\;\\@" + "\"";
                case DateTimeType.dttShortTime:
                  return "\"" + "h\\:mm\\;\\@" + "\"";
                case DateTimeType.dttFullDateLongTime:
                  return "\"" + "\\[$-FC19\\]dd\\\\ mmmm\\\\ yyyy\\\\ \\\\г\\\\\\.\\\\ h\\:mm\\:ss\\;\\@" + "\"";
                case DateTimeType.dttFullDateShortTime:
                  return "\"" + "\\[$-FC19\\]dd\\\\ mmmm\\\\ yyyy\\\\ \\\\г\\\\\\.\\\\ h\\:mm\\;\\@" + "\"";
                case DateTimeType.dttGeneralDateLongTime:
                  return "\"" + "dd\\\\\\.mm\\\\\\.yyyy\\\\ h\\:mm\\:ss\\;\\@" + "\"";
                case DateTimeType.dttGeneralDateShortTime:
                  return "\"" + "dd\\\\\\.mm\\\\\\.yyyy\\\\ h\\:mm\\;\\@" + "\"";
                case DateTimeType.dttYearMonth:
                  return "\"" + "\\[$-419\\]mmmm\\\\ yyyy\\\\ \\\\г\\\\\\.\\;\\@" + "\"";
              }
              break;
          }
        }
      }
      else if (aFormat.FormatType == FormatType.ftText)
      {
        return "General";
      }

      return "General";
    }

    /// <summary>
    /// Overload for rules with an ItemID: format type 0 lets the rule's own FormatType choose
    /// between number and date formats.
    /// </summary>
    private static void StyleWrite(StreamWriter aStream, FormatRuleClass aFormat, string aPrefix, int aIndex, bool aValue)
    {
      StyleWrite(aStream, aFormat, aPrefix, aIndex, aValue, 0);
    }

    /// <summary>
    /// Writes one CSS class for a format rule. aIndex -1 writes the base class named by the prefix
    /// alone; any other index writes prefix plus index, with mso-style-parent pointing at the base.
    /// aValue chooses between a number format from NumberFormatGet and the text format used by
    /// header classes.
    /// </summary>
    private static void StyleWrite(StreamWriter aStream, FormatRuleClass aFormat, string aPrefix, int aIndex, bool aValue, int aFormatType)
    {
      if (aIndex >= 0)
      {
        aStream.WriteLine("   ." + aPrefix + aIndex.ToString() + "{");
        // Numbered classes name the base class as their parent, which is why DataGridToExcelExport
        // writes the base classes first.
        aStream.WriteLine("    mso-style-parent:" + aPrefix + ";");
      }
      else
      {
        aStream.WriteLine("   ." + aPrefix + "{");
      }

      aStream.WriteLine("    font-family:" + aFormat.Font.FontName + ";");
      aStream.WriteLine("    font-size:" + aFormat.Font.FontSize + "pt;");
      aStream.WriteLine("    font-style:" + (aFormat.Font.IsItalic ? "italic;" : "normal;"));
      aStream.WriteLine("    text-decoration:" + (aFormat.Font.IsUnderline ? "underline;" : "none;"));
      aStream.WriteLine("    font-weight:" + (aFormat.Font.IsBold ? 700 : 400) + ";");

      switch (aFormat.Layout.AlignHorizontal)
      {
        case AlignHorizontal.ahLeft:
          aStream.WriteLine("    text-align:left;");
          break;
        case AlignHorizontal.ahCenter:
          aStream.WriteLine("    text-align:center;");
          break;
        case AlignHorizontal.ahRight:
          aStream.WriteLine("    text-align:right;");
          break;
      }

      switch (aFormat.Layout.AlignVertical)
      {
        case AlignVertical.avTop:
          aStream.WriteLine("    vertical-align:top;");
          break;
        case AlignVertical.avMiddle:
          aStream.WriteLine("    vertical-align:middle;");
          break;
        case AlignVertical.avBottom:
          aStream.WriteLine("    vertical-align:bottom;");
          break;
      }

      if (aFormat.Layout.Orientation == Orientation.oVertical)
      {
        // Vertical orientation rotates the cell text by 90 degrees.
        aStream.WriteLine("    mso-rotate:90;");
      }

      if (aValue)
      {
        aStream.WriteLine("    mso-number-format:" + NumberFormatGet(aFormat.Format, aFormatType) + ";");
      }
      else
      {
        // Header classes always use the text format, so captions that look like numbers stay text.
        aStream.WriteLine("    mso-number-format:\\@;");
      }

      aStream.WriteLine("    background:#" + ConvertToHTMLRGB(aFormat.Font.ColorBack) + ";");
      aStream.WriteLine("    color:#" + ConvertToHTMLRGB(aFormat.Font.ColorText) + ";");
      aStream.WriteLine("   }");
    }

    /// <summary>
    /// Writes the numbered classes for a rule list in the index order StyleGet counts: one class
    /// per rule with an ItemID, and a number class then a date class for each general rule. A
    /// change to this order has to be made in both StyleGet overloads and in the ODS Styles as
    /// well.
    /// </summary>
    private static void Styles(StreamWriter aStream, List<FormatRuleClass> aFormats, string aPrefix, bool aValue)
    {
      int i = 0;
      foreach (FormatRuleClass format_rule in aFormats)
      {
        if (format_rule.ItemID.Length != 0)
        {
          StyleWrite(aStream, format_rule, aPrefix, i++, aValue);
        }
        else
        {
          StyleWrite(aStream, format_rule, aPrefix, i++, aValue, 1);
          StyleWrite(aStream, format_rule, aPrefix, i++, aValue, 2);
        }
      }
    }

    /// <summary>
    /// Visits the children of aTree in order. After each child aIndexDeep moves one row on; for a
    /// parent with children the final increment cancels one of those moves, so each subtree
    /// advances the row by exactly its leaf count. aLevelIndex advances by each child's leaf count.
    /// </summary>
    private static void NodesStringBuild(List<StringBuilder> aStrings, OlapDataTree aTree, int aLevelIndex, int aIndex, bool aHorizontal, List<FormatRuleClass> aFormats, ref int aIndexDeep, StringBuilder aProp, int aCntProp, bool aEncode)
    {
      foreach (OlapDataTree tree in aTree.Children)
      {
        NodeStringBuild(aStrings, tree, aLevelIndex, aIndex, aHorizontal, aFormats, ref aIndexDeep, aProp, aCntProp, aEncode);
        aIndexDeep--;

        aLevelIndex += tree.LeafsCount;
      }

      if (aTree.ChildrenCount > 0)
      {
        aIndexDeep++;
      }
    }

    /// <summary>
    /// Appends one header td for aTree to the right builder and recurses into its children.
    /// Horizontally, colspan is the leaf count and rowspan the level span; vertically they swap. In
    /// the left header, a node with properties shown before it is held in aProp until its property
    /// cells are written, so the row lists property captions first and the node after them.
    /// </summary>
    private static void NodeStringBuild(List<StringBuilder> aStrings, OlapDataTree aTree, int aLevelIndex, int aIndex, bool aHorizontal, List<FormatRuleClass> aFormats, ref int aIndexDeep, StringBuilder aProp, int aCntProp, bool aEncode)
    {
      // A leaf spans from its level to the bottom (Level + 1), an inner node the levels down to
      // its first child; e.g. Level 2 with a Level 0 child spans 2, and a Level 1 leaf also spans
      // 2.
      int span = aTree.ChildrenCount == 0 ? aTree.Level + 1 : aTree.Level - aTree.Children[0].Level;

      int use = 0;
      if (aHorizontal)
      {
        // In the top header, property nodes drawn before their tree move up by LevelsInParentTree
        // rows, and a node that owns properties moves down by their count, so the properties sit
        // above the node.
        if (aTree.IsPropertyNode && aTree.ShowBeforeTree)
        {
          use = aTree.LevelsInParentTree;
        }
        else if (aTree.PropertiesBeforeTree > 0)
        {
          use = -aTree.PropertiesBeforeTree;
        }
      }

      // Horizontal rows are chosen by level, vertical ones by the current leaf row.
      StringBuilder curSB = aStrings[aHorizontal ? aTree.Level + use : aIndexDeep];
      if (!aHorizontal && aTree.PropertiesBeforeTree > 0)
      {
        // The owner's cell is buffered; aCntProp, passed by value down the chain of property
        // children, counts how many property cells must come first.
        curSB = aProp;
        aCntProp = aTree.PropertiesBeforeTree;
      }

      curSB.Append("       <td");

      if (aTree.LeafsCount > 1)
      {
        curSB.Append(aHorizontal ? " colspan=" : " rowspan=");
        curSB.Append(aTree.LeafsCount);
      }

      if (span > 1)
      {
        curSB.Append(aHorizontal ? " rowspan=" : " colspan=");
        curSB.Append(span);
      }

      if (aTree.IsTotal)
      {
        // Total header cells get a fixed background ahead of the class; NodeStuff uses the same
        // colour for total header cells in PDF/RTF.
        curSB.Append(StyleGet(HighlightStyleType.hstBackColor, null, Color.FromArgb(unchecked((int)0xFFAFA99A)), Color.Empty));
      }

      bool single;
      // Passing the string state means only an exact NameLevel match gives a numbered class;
      // otherwise the base header class applies.
      curSB.Append(StyleGet(aFormats, aTree.NameLevel, OlapDataItemState.odisString, aHorizontal ? "t" : "l", out single));

      curSB.Append(">");

      if (single)
      {
        curSB.Append("<s>");
      }

      curSB.Append(ConvertString(aTree.Caption, aEncode));

      if (single)
      {
        curSB.Append("</s>");
      }

      curSB.AppendLine("</td>");

      // Each property shown before the tree uses up one count; when the last one is written the
      // buffered owner cell follows it and the buffer is emptied for the next owner.
      if (!aHorizontal && aTree.IsPropertyNode && aTree.ShowBeforeTree)
      {
        aCntProp--;

        if (aCntProp == 0)
        {
          curSB.Append(aProp);
          aProp.Length = 0;
        }
      }

      NodesStringBuild(aStrings, aTree, aLevelIndex, aIndex, aHorizontal, aFormats, ref aIndexDeep, aProp, aCntProp, aEncode);
    }

    /// <summary>
    /// Appends one ODS cell per grid cell to row i + aYStart, after the header cells already there,
    /// so the left header must be written first. Each cell gets a style from the ODS StyleGet and a
    /// typed value: integers and floating types as numbers with a type from the matched rule's
    /// category, DateTime as a sortable date, errors as the text #ERR, and anything else as text.
    /// Empty positions get the base "d" style.
    /// </summary>
    private static void FillTable(SpreadsheetDocument aSpreadsheetDocument, int aYStart, int aXStart, OlapDataArray aData, List<FormatRuleClass> aFormats)
    {
      for (int i = 0; i < aData.RowsCount; i++)
      {
        for (int j = 0; j < aData.ColumnsCount; j++)
        {
          Table worksheet = aSpreadsheetDocument.TableCollection[0];
          Cell cell = new Cell(worksheet);
          OlapDataItem item = aData[i, j];

          if (item != null)
          {
            object value = item.Value;
            FormatNumberCategory category;
            // category stays fcDefault unless the measure matched a rule exactly, and
            // CellValueConvert then maps it to float.
            cell.StyleName = StyleGet(aFormats, item.MeasureID, item.State, "d", out category);

            if (item.State == OlapDataItemState.odisError)
            {
              Paragraph cell_content = ParagraphBuilder.CreateSpreadsheetParagraph(aSpreadsheetDocument);
              SimpleText cell_text = new SimpleText(aSpreadsheetDocument, "#ERR");
              cell_content.TextContent.Add(cell_text);

              cell.Content.Add(cell_content);
            }
            else if (value != DBNull.Value && value != null)
            {
              Type type = value.GetType();

              if (type == FrameworkBaseDefs.TYPE_INT || type == FrameworkBaseDefs.TYPE_BYTE || type == FrameworkBaseDefs.TYPE_SHORT || type == FrameworkBaseDefs.TYPE_LONG)
              {
                cell.OfficeValue = value.ToString();
                cell.OfficeValueType = CellValueConvert(category);
              }
              else if (type == FrameworkBaseDefs.TYPE_DECIMAL)
              {
                // Decimal, float and double use invariant culture so the office value always has
                // '.' as separator.
                cell.OfficeValue = ((decimal)value).ToString(NumberFormatInfo.InvariantInfo);
                cell.OfficeValueType = CellValueConvert(category);
              }
              else if (type == FrameworkBaseDefs.TYPE_FLOAT)
              {
                cell.OfficeValue = ((float)value).ToString(NumberFormatInfo.InvariantInfo);
                cell.OfficeValueType = CellValueConvert(category);
              }
              else if (type == FrameworkBaseDefs.TYPE_DOUBLE)
              {
                cell.OfficeValue = ((double)value).ToString(NumberFormatInfo.InvariantInfo);
                cell.OfficeValueType = CellValueConvert(category);
              }
              else if (type == typeof(DateTime))
              {
                // The "s" pattern gives yyyy-MM-ddTHH:mm:ss, the form this date value type is
                // written in.
                cell.OfficeValue = ((DateTime)value).ToString("s", NumberFormatInfo.InvariantInfo);
                cell.OfficeValueType = "date";
              }
              else
              {
                Paragraph cell_content = ParagraphBuilder.CreateSpreadsheetParagraph(aSpreadsheetDocument);
                SimpleText cell_text = new SimpleText(aSpreadsheetDocument, value.ToString());
                cell_content.TextContent.Add(cell_text);

                cell.Content.Add(cell_content);
              }
            }
          }
          else
          {
            cell.StyleName = "d";
          }

          // RowCollection entries must already exist; DataGridToODSExport creates all of them
          // before any writing starts.
          worksheet.RowCollection[i + aYStart].CellCollection.Add(cell);
        }
      }
    }

    /// <summary>
    /// Writes a header tree into the ODS sheet: the corner cells for the top header, then the nodes
    /// through NodesWrite.
    /// </summary>
    private static void AreaWrite(SpreadsheetDocument aSpreadsheetDocument, OlapDataTree aTree, int aLevelIndex, bool aHorizontal, List<FormatRuleClass> aFormats)
    {
      // For the left header aLevelIndex is the top header height, so its first node lands on the
      // first row under the top header.
      int deep = aLevelIndex;
      // The top header rows start with empty corner cells above the aLevelIndex left header columns.
      for (int i = 0; aHorizontal && i < aTree.Level * aLevelIndex; i++)
        aSpreadsheetDocument.TableCollection[0].RowCollection[i / aLevelIndex].CellCollection.Add(new Cell(aSpreadsheetDocument.TableCollection[0]));
      // When aLevelIndex is 0 the corner loop above runs zero times, so its division never sees
      // zero; aTree.Level - 1 is the base from which NodeWrite subtracts a node's Level to find
      // its row in the top header.
      NodesWrite(aSpreadsheetDocument, aTree, aLevelIndex, aTree.Level - 1, aHorizontal, aFormats, ref deep);
    }

    /// <summary>
    /// Appends long-date parts to a date style node: for "en" weekday, day, month name and year
    /// separated by ", "; for "uk" and "ru" day, month name and year separated by spaces, plus a
    /// short year suffix. Any other language adds nothing here.
    /// </summary>
    private static void DateLongWrite(SpreadsheetDocument aSpreadsheetDocument, UnknownStyle aStyle, string aLanguage)
    {
      XmlNode node;
      XmlAttribute attr;

      if (aLanguage == "en")
      {
        node = aSpreadsheetDocument.CreateNode("day-of-week", "number");
        aStyle.Node.AppendChild(node);
        attr = aSpreadsheetDocument.CreateAttribute("style", "number");
        attr.Value = "long";
        node.Attributes.Append(attr);

        node = aSpreadsheetDocument.CreateNode("text", "number");
        node.InnerText = ", ";
        aStyle.Node.AppendChild(node);

        node = aSpreadsheetDocument.CreateNode("day", "number");
        aStyle.Node.AppendChild(node);
        attr = aSpreadsheetDocument.CreateAttribute("style", "number");
        attr.Value = "long";
        node.Attributes.Append(attr);

        node = aSpreadsheetDocument.CreateNode("text", "number");
        node.InnerText = ", ";
        aStyle.Node.AppendChild(node);

        node = aSpreadsheetDocument.CreateNode("month", "number");
        aStyle.Node.AppendChild(node);
        attr = aSpreadsheetDocument.CreateAttribute("style", "number");
        attr.Value = "long";
        node.Attributes.Append(attr);
        attr = aSpreadsheetDocument.CreateAttribute("textual", "number");
        attr.Value = "true";
        node.Attributes.Append(attr);

        node = aSpreadsheetDocument.CreateNode("text", "number");
        node.InnerText = ", ";
        aStyle.Node.AppendChild(node);

        node = aSpreadsheetDocument.CreateNode("year", "number");
        aStyle.Node.AppendChild(node);
        attr = aSpreadsheetDocument.CreateAttribute("style", "number");
        attr.Value = "long";
        node.Attributes.Append(attr);
      }
      else if (aLanguage == "uk" || aLanguage == "ru")
      {
        node = aSpreadsheetDocument.CreateNode("day", "number");
        aStyle.Node.AppendChild(node);
        attr = aSpreadsheetDocument.CreateAttribute("style", "number");
        attr.Value = "long";
        node.Attributes.Append(attr);

        node = aSpreadsheetDocument.CreateNode("text", "number");
        node.InnerText = " ";
        aStyle.Node.AppendChild(node);

        node = aSpreadsheetDocument.CreateNode("month", "number");
        aStyle.Node.AppendChild(node);
        attr = aSpreadsheetDocument.CreateAttribute("style", "number");
        attr.Value = "long";
        node.Attributes.Append(attr);
        attr = aSpreadsheetDocument.CreateAttribute("textual", "number");
        attr.Value = "true";
        node.Attributes.Append(attr);

        node = aSpreadsheetDocument.CreateNode("text", "number");
        node.InnerText = " ";
        aStyle.Node.AppendChild(node);

        node = aSpreadsheetDocument.CreateNode("year", "number");
        aStyle.Node.AppendChild(node);
        attr = aSpreadsheetDocument.CreateAttribute("style", "number");
        attr.Value = "long";
        node.Attributes.Append(attr);

        node = aSpreadsheetDocument.CreateNode("text", "number");
        node.InnerText = aLanguage == "uk" ? " р." : " г.";
        aStyle.Node.AppendChild(node);
      }
    }

    /// <summary>
    /// Short-date parts: "en" writes month/day/, "uk" and "ru" write day.month., and every language
    /// then gets the long year, so an unlisted language gets the year alone.
    /// </summary>
    private static void DateShortWrite(SpreadsheetDocument aSpreadsheetDocument, UnknownStyle aStyle, string aLanguage)
    {
      XmlNode node;

      if (aLanguage == "en")
      {
        node = aSpreadsheetDocument.CreateNode("month", "number");
        aStyle.Node.AppendChild(node);

        node = aSpreadsheetDocument.CreateNode("text", "number");
        node.InnerText = "/";
        aStyle.Node.AppendChild(node);

        node = aSpreadsheetDocument.CreateNode("day", "number");
        aStyle.Node.AppendChild(node);

        node = aSpreadsheetDocument.CreateNode("text", "number");
        node.InnerText = "/";
        aStyle.Node.AppendChild(node);
      }
      else if (aLanguage == "uk" || aLanguage == "ru")
      {
        node = aSpreadsheetDocument.CreateNode("day", "number");
        aStyle.Node.AppendChild(node);

        node = aSpreadsheetDocument.CreateNode("text", "number");
        node.InnerText = ".";
        aStyle.Node.AppendChild(node);

        node = aSpreadsheetDocument.CreateNode("month", "number");
        aStyle.Node.AppendChild(node);

        node = aSpreadsheetDocument.CreateNode("text", "number");
        node.InnerText = ".";
        aStyle.Node.AppendChild(node);
      }

      node = aSpreadsheetDocument.CreateNode("year", "number");
      aStyle.Node.AppendChild(node);
      XmlAttribute attr = aSpreadsheetDocument.CreateAttribute("style", "number");
      attr.Value = "long";
      node.Attributes.Append(attr);
    }

    /// <summary>
    /// Creates the ODF number, percentage, currency or date style for a value cell style and
    /// returns its name, "Num" + aName, for the data-style-name attribute. aFormatType follows
    /// NumberFormatGet: 0 uses the rule's own FormatType, 1 and 2 force number and date. Default
    /// number or date categories add no style and return an empty string instead of a name.
    /// </summary>
    private static string DataStyleCreate(SpreadsheetDocument aSpreadsheetDocument, string aName, FormatSettings aFormat, int aFormatType)
    {
      if (aFormatType == 0 && aFormat.FormatType == FormatType.ftNumber || aFormatType == 1)
      {
        if (aFormat.NumberCategory == FormatNumberCategory.fcDefault)
        {
          return String.Empty;
        }

        // Plain numbers: one number element with the decimal places, at least one integer digit,
        // and grouping only when a separator is set.
        if (aFormat.NumberCategory == FormatNumberCategory.fcNumber)
        {
          UnknownStyle style = new UnknownStyle(aSpreadsheetDocument, aSpreadsheetDocument.CreateNode("number-style", "number"));
          XmlAttribute name = aSpreadsheetDocument.CreateAttribute("name", "style");
          name.Value = "Num" + aName;
          style.Node.Attributes.Append(name);

          XmlNode number = aSpreadsheetDocument.CreateNode("number", "number");
          style.Node.AppendChild(number);
          XmlAttribute decimals = aSpreadsheetDocument.CreateAttribute("decimal-places", "number");
          decimals.Value = aFormat.DecimalPlaces.ToString();
          number.Attributes.Append(decimals);
          XmlAttribute digits = aSpreadsheetDocument.CreateAttribute("min-integer-digits", "number");
          digits.Value = "1";
          number.Attributes.Append(digits);

          if (aFormat.Separator != SeparatorSymbol.ssNone)
          {
            XmlAttribute grouping = aSpreadsheetDocument.CreateAttribute("grouping", "number");
            grouping.Value = "true";
            number.Attributes.Append(grouping);
          }

          aSpreadsheetDocument.CommonStyles.Add(style);
        }
        else if (aFormat.NumberCategory == FormatNumberCategory.fcPercentage)
        {
          UnknownStyle style = new UnknownStyle(aSpreadsheetDocument, aSpreadsheetDocument.CreateNode("percentage-style", "number"));
          XmlAttribute name = aSpreadsheetDocument.CreateAttribute("name", "style");
          name.Value = "Num" + aName;
          style.Node.Attributes.Append(name);

          XmlNode number = aSpreadsheetDocument.CreateNode("number", "number");
          style.Node.AppendChild(number);
          XmlAttribute decimals = aSpreadsheetDocument.CreateAttribute("decimal-places", "number");
          decimals.Value = aFormat.DecimalPlaces.ToString();
          number.Attributes.Append(decimals);
          XmlAttribute digits = aSpreadsheetDocument.CreateAttribute("min-integer-digits", "number");
          digits.Value = "1";
          number.Attributes.Append(digits);

          if (aFormat.Separator != SeparatorSymbol.ssNone)
          {
            XmlAttribute grouping = aSpreadsheetDocument.CreateAttribute("grouping", "number");
            grouping.Value = "true";
            number.Attributes.Append(grouping);
          }

          // A percentage style is the same number element followed by a literal "%".
          XmlNode percent = aSpreadsheetDocument.CreateNode("text", "number");
          percent.InnerText = "%";
          style.Node.AppendChild(percent);

          aSpreadsheetDocument.CommonStyles.Add(style);
        }
        else if (aFormat.NumberCategory == FormatNumberCategory.fcCurrency)
        {
          UnknownStyle style = new UnknownStyle(aSpreadsheetDocument, aSpreadsheetDocument.CreateNode("currency-style", "number"));
          XmlAttribute name = aSpreadsheetDocument.CreateAttribute("name", "style");
          name.Value = "Num" + aName;
          style.Node.Attributes.Append(name);

          // As in NumberFormatGet, Currency is treated as a culture identifier; the culture
          // supplies the symbol, its three-letter language name and the side the symbol goes on.
          CultureInfo culture = CultureInfo.GetCultureInfo(aFormat.Currency);
          NumberFormatInfo source = culture.NumberFormat;

          XmlNode symbol = aSpreadsheetDocument.CreateNode("currency-symbol", "number");
          XmlAttribute language = aSpreadsheetDocument.CreateAttribute("language", "number");
          language.Value = culture.ThreeLetterISOLanguageName;
          symbol.Attributes.Append(language);
          symbol.InnerText = source.CurrencySymbol;

          XmlNode number = aSpreadsheetDocument.CreateNode("number", "number");
          XmlAttribute decimals = aSpreadsheetDocument.CreateAttribute("decimal-places", "number");
          decimals.Value = aFormat.DecimalPlaces.ToString();
          number.Attributes.Append(decimals);
          XmlAttribute digits = aSpreadsheetDocument.CreateAttribute("min-integer-digits", "number");
          digits.Value = "1";
          number.Attributes.Append(digits);
          // Currency styles always group digits, in line with NumberFormatGet, which always uses
          // the grouped pattern for currency.
          XmlAttribute grouping = aSpreadsheetDocument.CreateAttribute("grouping", "number");
          grouping.Value = "true";
          number.Attributes.Append(grouping);

          XmlNode space = aSpreadsheetDocument.CreateNode("text", "number");
          space.InnerText = " ";

          // Even CurrencyPositivePattern values give symbol, space, number; odd ones number,
          // space, symbol; the same three nodes are only appended in a different order.
          if ((source.CurrencyPositivePattern & 1) == 0)
          {
            style.Node.AppendChild(symbol);
            style.Node.AppendChild(space);
            style.Node.AppendChild(number);
          }
          else
          {
            style.Node.AppendChild(number);
            style.Node.AppendChild(space);
            style.Node.AppendChild(symbol);
          }

          aSpreadsheetDocument.CommonStyles.Add(style);
        }
      }
      else if (aFormatType == 0 && aFormat.FormatType == FormatType.ftDate || aFormatType == 2)
      {
        if (aFormat.DateCategory == FormatDateCategory.fdcDefault)
        {
          return String.Empty;
        }

        UnknownStyle style = new UnknownStyle(aSpreadsheetDocument, aSpreadsheetDocument.CreateNode("date-style", "number"));
        XmlAttribute attr = aSpreadsheetDocument.CreateAttribute("name", "style");
        attr.Value = "Num" + aName;
        style.Node.Attributes.Append(attr);

        // en/US is kept when Location matches none of the cases.
        string language = "en";
        string country = "US";
        switch (aFormat.Location)
        {
          case Location.lGeneral:
            // The current culture name is split at '-' into language and country, e.g. "uk-UA"
            // gives "uk" and "UA".
            string[] parts = FrameworkBaseDefs.CurrentCulture.Name.Split(new char[] { '-' });
            language = parts[0];
            country = parts[1];
            break;
          case Location.lEng:
            language = "en";
            country = "US";
            break;
          case Location.lUkr:
            language = "uk";
            country = "UA";
            break;
          case Location.lRus:
            language = "ru";
            country = "RU";
            break;
        }

        attr = aSpreadsheetDocument.CreateAttribute("language", "number");
        attr.Value = language;
        style.Node.Attributes.Append(attr);
        attr = aSpreadsheetDocument.CreateAttribute("country", "number");
        attr.Value = country;
        style.Node.Attributes.Append(attr);
        attr = aSpreadsheetDocument.CreateAttribute("format-source", "number");
        attr.Value = "language";
        style.Node.Attributes.Append(attr);

        // Each date-time type is assembled from the part writers; combined types pass aSeparator
        // true so TimeWrite puts a space between the date and the time.
        switch (aFormat.DateTimeType)
        {
          case DateTimeType.dttFullDateLongTime:
            DateLongWrite(aSpreadsheetDocument, style, language);
            TimeWrite(aSpreadsheetDocument, style, language, true, true);
            break;
          case DateTimeType.dttFullDateShortTime:
            DateLongWrite(aSpreadsheetDocument, style, language);
            TimeWrite(aSpreadsheetDocument, style, language, false, true);
            break;
          case DateTimeType.dttGeneralDateLongTime:
            DateShortWrite(aSpreadsheetDocument, style, language);
            TimeWrite(aSpreadsheetDocument, style, language, true, true);
            break;
          case DateTimeType.dttGeneralDateShortTime:
            DateShortWrite(aSpreadsheetDocument, style, language);
            TimeWrite(aSpreadsheetDocument, style, language, false, true);
            break;
          case DateTimeType.dttLongDate:
            DateLongWrite(aSpreadsheetDocument, style, language);
            break;
          case DateTimeType.dttLongTime:
            TimeWrite(aSpreadsheetDocument, style, language, true, false);
            break;
          case DateTimeType.dttShortDate:
            DateShortWrite(aSpreadsheetDocument, style, language);
            break;
          case DateTimeType.dttShortTime:
            TimeWrite(aSpreadsheetDocument, style, language, false, false);
            break;
          case DateTimeType.dttYearMonth:
            // Year-month is written inline: month name, a separator (", " for en, a space
            // otherwise), the long year and, for uk or ru, the year suffix.
            XmlNode node = aSpreadsheetDocument.CreateNode("month", "number");
            style.Node.AppendChild(node);
            attr = aSpreadsheetDocument.CreateAttribute("style", "number");
            attr.Value = "long";
            node.Attributes.Append(attr);
            attr = aSpreadsheetDocument.CreateAttribute("textual", "number");
            attr.Value = "true";
            node.Attributes.Append(attr);

            node = aSpreadsheetDocument.CreateNode("text", "number");
            node.InnerText = language == "en" ? ", " : " ";
            style.Node.AppendChild(node);

            node = aSpreadsheetDocument.CreateNode("year", "number");
            style.Node.AppendChild(node);
            attr = aSpreadsheetDocument.CreateAttribute("style", "number");
            attr.Value = "long";
            node.Attributes.Append(attr);

            if (language == "uk" || language == "ru")
            {
              node = aSpreadsheetDocument.CreateNode("text", "number");
              node.InnerText = language == "uk" ? " р." : " г.";
              style.Node.AppendChild(node);
            }
            break;
        }

        aSpreadsheetDocument.CommonStyles.Add(style);
      }

      return "Num" + aName;
    }

    /// <summary>
    /// Maps a matched rule's number category to the ODS office value type; anything else, including
    /// fcDefault when no rule matched, becomes "float".
    /// </summary>
    private static string CellValueConvert(FormatNumberCategory aCategory)
    {
      switch (aCategory)
      {
        case FormatNumberCategory.fcCurrency:
          return "currency";
        case FormatNumberCategory.fcNumber:
          return "float";
        case FormatNumberCategory.fcPercentage:
          return "percentage";
        default:
          return "float";
      }
    }

    /// <summary>
    /// Rewrites the view settings of the document's first sheet entry: renames it to the table
    /// name, switches both split modes on, and places split lines, visible positions and cursor
    /// after aColumns columns and aRows rows. The path is followed by plain indexer steps, so every
    /// element on it has to be present in the settings.
    /// </summary>
    private static void SplitSettingsWrite(SpreadsheetDocument aSpreadsheetDocument, string aTableName, int aRows, int aColumns)
    {
      // Each XmlNode indexer step returns the first child element of that name, so this reaches
      // the first named sheet entry of the first view.
      XmlNode table_settings = ((AODL.Document.TextDocuments.DocumentSetting)aSpreadsheetDocument.DocumentSetting).Settings.DocumentElement["office:settings"]["config:config-item-set"]["config:config-item-map-indexed"]["config:config-item-map-entry"]["config:config-item-map-named"]["config:config-item-map-entry"];
      XmlNode table_name = table_settings.Attributes.GetNamedItem("config:name");

      // The entry's name has to equal the table name created later for these settings to refer to
      // that table.
      if (table_name != null)
      {
        table_name.Value = aTableName;
      }

      foreach (XmlNode setting in table_settings.ChildNodes)
      {
        XmlNode setting_name = setting.Attributes.GetNamedItem("config:name");

        if (setting_name != null)
        {
          if (setting_name.Value == "HorizontalSplitMode")
          {
            setting.InnerText = "2";
          }
          else if (setting_name.Value == "VerticalSplitMode")
          {
            setting.InnerText = "2";
          }
          else if (setting_name.Value == "HorizontalSplitPosition")
          {
            setting.InnerText = aColumns.ToString();
          }
          else if (setting_name.Value == "VerticalSplitPosition")
          {
            setting.InnerText = aRows.ToString();
          }
          else if (setting_name.Value == "ActiveSplitRange")
          {
            setting.InnerText = "3";
          }
          else if (setting_name.Value == "PositionRight")
          {
            setting.InnerText = aColumns.ToString();
          }
          else if (setting_name.Value == "PositionBottom")
          {
            setting.InnerText = aRows.ToString();
          }
          else if (setting_name.Value == "CursorPositionX")
          {
            setting.InnerText = aColumns.ToString();
          }
          else if (setting_name.Value == "CursorPositionY")
          {
            setting.InnerText = aRows.ToString();
          }
        }
      }
    }

    /// <summary>
    /// ODS counterpart of the HTML Styles, with the same index order so the ODS StyleGet finds the
    /// names created here.
    /// </summary>
    private static void Styles(SpreadsheetDocument aSpreadsheetDocument, List<FormatRuleClass> aFormats, string aPrefix, bool aValue)
    {
      int i = 0;
      foreach (FormatRuleClass format_rule in aFormats)
      {
        if (format_rule.ItemID.Length != 0)
        {
          StyleWrite(aSpreadsheetDocument, format_rule, aPrefix, i++, aValue);
        }
        else
        {
          StyleWrite(aSpreadsheetDocument, format_rule, aPrefix, i++, aValue, 1);
          StyleWrite(aSpreadsheetDocument, format_rule, aPrefix, i++, aValue, 2);
        }
      }
    }

    /// <summary>
    /// Overload for rules with an ItemID: format type 0 lets the rule's own FormatType choose the
    /// data style kind.
    /// </summary>
    private static void StyleWrite(SpreadsheetDocument aSpreadsheetDocument, FormatRuleClass aFormat, string aPrefix, int aIndex, bool aValue)
    {
      StyleWrite(aSpreadsheetDocument, aFormat, aPrefix, aIndex, aValue, 0);
    }

    /// <summary>
    /// Creates one named ODS cell style for a rule: font, italic, bold, underline and strikeout, a
    /// thin black border, alignment, optional 90-degree rotation and, for value styles, a data
    /// style. Header styles (aValue false) get a grey background and no data style.
    /// </summary>
    private static void StyleWrite(SpreadsheetDocument aSpreadsheetDocument, FormatRuleClass aFormat, string aPrefix, int aIndex, bool aValue, int aFormatType)
    {
      // Index -1 names the base style by the prefix alone, e.g. "d"; otherwise prefix plus index,
      // e.g. "d3", matching what the ODS StyleGet returns.
      string style_name = aIndex == -1 ? aPrefix : aPrefix + aIndex.ToString();
      CellStyle style = new CellStyle(aSpreadsheetDocument, style_name);

      TextProperties text_properties = new TextProperties(style);
      style.PropertyCollection.Add(text_properties);
      text_properties.FontFamily = text_properties.FontName = aFormat.Font.FontName;
      text_properties.FontSize = aFormat.Font.FontSize.ToString();

      if (aFormat.Font.IsItalic)
      {
        text_properties.Italic = "italic";
      }

      text_properties.Underline = aFormat.Font.IsUnderline ? LineStyles.solid : LineStyles.none;

      if (aFormat.Font.IsBold)
      {
        text_properties.Bold = "bold";
      }

      // Unlike the HTML export, strikeout is a style property here rather than markup around the
      // text.
      text_properties.TextLineThrough = aFormat.Font.IsStrikeout ? LineStyles.solid : LineStyles.none;
      style.CellProperties.Border = "0.05pt solid #000000";

      if (!aValue)
      {
        style.CellProperties.BackgroundColor = "#C0C0C0";
      }

      ParagraphProperties paragraph_properties = new ParagraphProperties(style);
      style.PropertyCollection.Add(paragraph_properties);

      switch (aFormat.Layout.AlignHorizontal)
      {
        case AlignHorizontal.ahLeft:
          paragraph_properties.Alignment = "start";
          break;
        case AlignHorizontal.ahCenter:
          paragraph_properties.Alignment = "center";
          break;
        case AlignHorizontal.ahRight:
          paragraph_properties.Alignment = "end";
          break;
      }

      // The vertical-align attribute is always added; it gets a value only for the three
      // alignments handled below.
      XmlAttribute vertical_align = aSpreadsheetDocument.CreateAttribute("vertical-align", "style");
      style.CellProperties.Node.Attributes.Append(vertical_align);

      switch (aFormat.Layout.AlignVertical)
      {
        case AlignVertical.avTop:
          vertical_align.Value = "top";
          break;
        case AlignVertical.avMiddle:
          vertical_align.Value = "middle";
          break;
        case AlignVertical.avBottom:
          vertical_align.Value = "bottom";
          break;
      }

      if (aFormat.Layout.Orientation == Orientation.oVertical)
      {
        XmlAttribute rotation = aSpreadsheetDocument.CreateAttribute("rotation-angle", "style");
        rotation.Value = "90";
        style.CellProperties.Node.Attributes.Append(rotation);
      }

      if (aValue)
      {
        XmlAttribute data_style = style.Node.Attributes.Append(aSpreadsheetDocument.CreateAttribute("data-style-name", "style"));
        // The data style name is "Num" plus prefix and index, so the base value style would be
        // "Numd-1"; DataStyleCreate returns an empty name for default formats.
        data_style.Value = DataStyleCreate(aSpreadsheetDocument, aPrefix + aIndex.ToString(), aFormat.Format, aFormatType);
      }

      aSpreadsheetDocument.Styles.Add(style);
    }

    /// <summary>
    /// ODS version of the class lookup, counting indices like Styles. It differs from the HTML one
    /// in two ways: it returns the bare name, e.g. "d3", and string cells also fall back to the
    /// general rule. aCategory reports the number category only for an exact match and stays
    /// fcDefault otherwise.
    /// </summary>
    private static string StyleGet(List<FormatRuleClass> aFormats, string aMeasureID, OlapDataItemState aItemState, string aPrefix, out FormatNumberCategory aCategory)
    {
      aCategory = FormatNumberCategory.fcDefault;
      int result = -1;
      int single_item = -1;
      int date_item = -1;
      int index = 0;

      foreach (FormatRuleClass format_rule in aFormats)
      {
        if (format_rule.ItemID == aMeasureID)
        {
          aCategory = format_rule.Format.NumberCategory;
          result = index;
          break;
        }

        if (format_rule.ItemID.Length == 0)
        {
          single_item = index;
          date_item = index + 1;
          index++;
        }

        index++;
      }

      if (result < 0)
      {
        result = aItemState == OlapDataItemState.odisDateTime ? date_item : single_item;
      }

      return result >= 0 ? aPrefix + result : aPrefix;
    }

    /// <summary>
    /// Appends time parts: an optional leading space, hours:minutes, ":seconds" when asked, and for
    /// "en" a space and an AM/PM marker.
    /// </summary>
    private static void TimeWrite(SpreadsheetDocument aSpreadsheetDocument, UnknownStyle aStyle, string aLanguage, bool aSeconds, bool aSeparator)
    {
      XmlNode node;

      if (aSeparator)
      {
        node = aSpreadsheetDocument.CreateNode("text", "number");
        node.InnerText = " ";
        aStyle.Node.AppendChild(node);
      }

      node = aSpreadsheetDocument.CreateNode("hours", "number");
      aStyle.Node.AppendChild(node);
      XmlAttribute attr = aSpreadsheetDocument.CreateAttribute("style", "number");
      attr.Value = "long";
      node.Attributes.Append(attr);

      node = aSpreadsheetDocument.CreateNode("text", "number");
      node.InnerText = ":";
      aStyle.Node.AppendChild(node);

      node = aSpreadsheetDocument.CreateNode("minutes", "number");
      aStyle.Node.AppendChild(node);
      attr = aSpreadsheetDocument.CreateAttribute("style", "number");
      attr.Value = "long";
      node.Attributes.Append(attr);

      if (aSeconds)
      {
        node = aSpreadsheetDocument.CreateNode("text", "number");
        node.InnerText = ":";
        aStyle.Node.AppendChild(node);

        node = aSpreadsheetDocument.CreateNode("seconds", "number");
        aStyle.Node.AppendChild(node);
        attr = aSpreadsheetDocument.CreateAttribute("style", "number");
        attr.Value = "long";
        node.Attributes.Append(attr);
      }

      if (aLanguage == "en")
      {
        node = aSpreadsheetDocument.CreateNode("text", "number");
        node.InnerText = " ";
        aStyle.Node.AppendChild(node);

        node = aSpreadsheetDocument.CreateNode("am-pm", "number");
        aStyle.Node.AppendChild(node);
      }
    }

    /// <summary>
    /// Visits children in order and, for the left header, moves aIndexDeep one row per leaf: +1
    /// after each child and -1 once after a parent's children, so a subtree advances the row by its
    /// leaf count. E.g. starting at row 4, a node with two leaf children puts itself and the first
    /// child on row 4, the second child on row 5, and leaves the next sibling row 6.
    /// </summary>
    private static void NodesWrite(SpreadsheetDocument aSpreadsheetDocument, OlapDataTree aTree, int aLevelIndex, int aIndex, bool aHorizontal, List<FormatRuleClass> aFormats, ref int aIndexDeep)
    {
      foreach (OlapDataTree tree in aTree.Children)
      {
        NodeWrite(aSpreadsheetDocument, tree, aLevelIndex, aIndex, aHorizontal, aFormats, ref aIndexDeep);
        aIndexDeep++;
      }

      if (aTree.ChildrenCount > 0)
      {
        aIndexDeep--;
      }
    }

    /// <summary>
    /// Writes one ODS header cell for aTree, plus empty placeholder cells for every grid position
    /// its spans cover, then recurses. The row is aIndex - Level in the top header, where aIndex is
    /// the root Level - 1, and aIndexDeep in the left header. Property captions owned by the node
    /// are written first, and property nodes shown before the tree are not written again by their
    /// own call.
    /// </summary>
    private static void NodeWrite(SpreadsheetDocument aSpreadsheetDocument, OlapDataTree aTree, int aLevelIndex, int aIndex, bool aHorizontal, List<FormatRuleClass> aFormats, ref int aIndexDeep)
    {
      // Same level span as in NodeStringBuild: Level + 1 for a leaf, the level distance to the
      // first child otherwise.
      int span = aTree.ChildrenCount == 0 ? aTree.Level + 1 : aTree.Level - aTree.Children[0].Level;
      Table worksheet = aSpreadsheetDocument.TableCollection[0];

      FormatNumberCategory category;
      Cell new_cell = new Cell(worksheet);
      new_cell.StyleName = StyleGet(aFormats, aTree.NameLevel, OlapDataItemState.odisString, aHorizontal ? "t" : "l", out category);

      Paragraph contentText = ParagraphBuilder.CreateSpreadsheetParagraph(aSpreadsheetDocument);
      SimpleText newText = new SimpleText(aSpreadsheetDocument, aTree.Caption);
      contentText.TextContent.Add(newText);
      new_cell.Content.Add(contentText);

      // E.g. with root Level 3 (aIndex 2), a Level 2 node goes to row 0 and a Level 0 leaf to row
      // 2.
      int index = aHorizontal ? aIndex - aTree.Level : aIndexDeep;

      // Only the first node of a new hierarchy writes the property captions, which GetProps
      // collects into one list per property level.
      if (aTree.PropertiesBeforeTree > 0 && aTree.NameHierchy != aTree.Parent.NameHierchy)
      {
        List<OlapDataTree>[] prop = new List<OlapDataTree>[aTree.PropertiesBeforeTree];
        for (int i = 0; i < aTree.PropertiesBeforeTree; i++)
        {
          prop[i] = new List<OlapDataTree>();
        }

        GetProps(aTree, prop);

        for (int i = 0; i < aTree.PropertiesBeforeTree; i++)
        {
          // Top header: property level i gets its own row below index; left header: every property
          // level starts on the node's row and moves down one row per leaf.
          int cur = aHorizontal ? index + i : index;
          foreach (OlapDataTree tree in prop[i])
          {
            Cell propCell = new Cell(worksheet);
            propCell.StyleName = StyleGet(aFormats, tree.NameLevel, OlapDataItemState.odisString, aHorizontal ? "t" : "l", out category);
            Paragraph propText = ParagraphBuilder.CreateSpreadsheetParagraph(aSpreadsheetDocument);
            SimpleText propSimpleText = new SimpleText(aSpreadsheetDocument, tree.Caption);
            propText.TextContent.Add(propSimpleText);
            propCell.Content.Add(propText);
            worksheet.RowCollection[cur].CellCollection.Add(propCell);

            if (!aHorizontal)
            {
              cur++;
            }

            // A property spanning several leaves gets placeholder cells for the rest and a span
            // attribute, as the node itself does below.
            if (tree.LeafsCount > 1)
            {
              for (int j = 1; j < tree.LeafsCount; j++)
              {
                Cell propCell1 = new Cell(worksheet);
                worksheet.RowCollection[cur].CellCollection.Add(propCell1);

                if (!aHorizontal)
                {
                  cur++;
                }
              }

              XmlAttribute attr = aSpreadsheetDocument.CreateAttribute(aHorizontal ? "number-columns-spanned" : "number-rows-spanned", "table");
              attr.Value = tree.LeafsCount.ToString();
              propCell.Node.Attributes.Append(attr);
            }
          }
        }
      }

      // In the top header the node moves below its property rows.
      if (aHorizontal && aTree.PropertiesBeforeTree > 0)
      {
        index += aTree.PropertiesBeforeTree;
      }

      // Property nodes shown before the tree were already written with their owner's captions.
      if (!aTree.IsPropertyNode || !aTree.ShowBeforeTree)
      {
        worksheet.RowCollection[index].CellCollection.Add(new_cell);
        // Placeholder cells fill each spanned position so that cells appended later to the same
        // rows land in the right columns; in the top header they stay on the node's row, in the
        // left header they go one per following row.
        if (aTree.LeafsCount > 1)
        {
          for (int i = 1; i < aTree.LeafsCount; i++)
          {
            Cell additionCell = new Cell(worksheet);
            worksheet.RowCollection[aHorizontal ? index : index + i].CellCollection.Add(additionCell);
          }

          XmlAttribute attr = aSpreadsheetDocument.CreateAttribute(aHorizontal ? "number-columns-spanned" : "number-rows-spanned", "table");
          attr.Value = aTree.LeafsCount.ToString();
          new_cell.Node.Attributes.Append(attr);
        }

        // For the level span, every position of the extra rows (top header) or extra columns (left
        // header) gets a placeholder, leafs × (span − 1) cells in all.
        if (span > 1)
        {
          for (int i = 1; i < span; i++)
          {
            for (int j = 0; j < aTree.LeafsCount; j++)
            {
              Cell additionCell = new Cell(worksheet);
              worksheet.RowCollection[aHorizontal ? index + i : index + j].CellCollection.Add(additionCell);
            }
          }

          XmlAttribute attr = aSpreadsheetDocument.CreateAttribute(aHorizontal ? "number-rows-spanned" : "number-columns-spanned", "table");
          attr.Value = span.ToString();
          new_cell.Node.Attributes.Append(attr);
        }
      }

      NodesWrite(aSpreadsheetDocument, aTree, aLevelIndex, aIndex, aHorizontal, aFormats, ref aIndexDeep);
    }

    /// <summary>
    /// Creates the GDI objects that TextFit and the calibration methods measure with; every call
    /// must be paired with DataGridFinalizeFonts.
    /// </summary>
    private static void DataGridInitializeFonts()
    {
      _cfBitmap = new Bitmap(1, 1);
      _cfGraphics = Graphics.FromImage(_cfBitmap);
    }

    private static void DataGridFinalizeFonts()
    {
      // The Graphics is disposed before the bitmap it draws on.
      _cfGraphics.Dispose();
      _cfBitmap.Dispose();
    }

    /// <summary>
    /// Maps iTextSharp style bits to System.Drawing flags so GDI measures text with the same bold,
    /// italic, underline and strikeout.
    /// </summary>
    private static FontStyle ConvertPdfToDrawingFontStyle(iTextSharp.text.Font aFont)
    {
      FontStyle result = FontStyle.Regular;

      if ((aFont.Style & iTextSharp.text.Font.BOLD) != 0)
      {
        result |= FontStyle.Bold;
      }

      if ((aFont.Style & iTextSharp.text.Font.ITALIC) != 0)
      {
        result |= FontStyle.Italic;
      }

      if ((aFont.Style & iTextSharp.text.Font.UNDERLINE) != 0)
      {
        result |= FontStyle.Underline;
      }

      if ((aFont.Style & iTextSharp.text.Font.STRIKETHRU) != 0)
      {
        result |= FontStyle.Strikeout;
      }

      return result;
    }

    /// <summary>
    /// Rebuilds _privateFonts from the font list under HKLM and loads the default base font. File
    /// names without a directory are resolved against the system fonts folder, and only existing
    /// .TTF files and .TTC collections are used. Throws with a localized message if the default
    /// font is not present.
    /// </summary>
    private static void DataGridInitializePrivateFonts()
    {
      _privateFonts.Clear();
      string fontsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Fonts) + @"\";

      string fontsRegistryPath;
      switch (Environment.OSVersion.Platform)
      {
        case PlatformID.Win32NT:
          fontsRegistryPath = @"Software\Microsoft\Windows NT\CurrentVersion\Fonts";
          break;

        case PlatformID.WinCE:
          fontsRegistryPath = @"Software\Microsoft\Windows CE\CurrentVersion\Fonts";
          break;

        default:
          fontsRegistryPath = @"Software\Microsoft\Windows\CurrentVersion\Fonts";
          break;
      }

      Microsoft.Win32.RegistryKey rootKey = Microsoft.Win32.Registry.LocalMachine;
      using (Microsoft.Win32.RegistryKey fontsKey = rootKey.OpenSubKey(fontsRegistryPath))
      {
        string[] values = fontsKey.GetValueNames();
        char[] splitCharacters = new char[] { '&' };

        foreach (string valueName in values)
        {
          string path = fontsKey.GetValue(valueName) as string;

          if (!String.IsNullOrEmpty(path))
          {
            // A value without a directory part is taken as a file in the fonts folder.
            if (String.IsNullOrEmpty(Path.GetDirectoryName(path)))
            {
              path = fontsFolder + path;
            }

            if (File.Exists(path))
            {
              string extension = Path.GetExtension(path).Trim().ToUpperInvariant();
              if (extension == ".TTC")
              {
                // ",0" selects the first font of a collection in iTextSharp's file-name syntax.
                path += ",0";
              }
              else if (extension != ".TTF")
              {
                // Any other extension is skipped.
                continue;
              }

              string trimmedValueName = valueName.TrimEnd();
              trimmedValueName = trimmedValueName.ToUpperInvariant();

              // The name is already upper-cased, so the suffix test ignores case; removing its ten
              // characters leaves the font names, e.g. "FOO & FOO BOLD (TRUETYPE)" becomes "FOO &
              // FOO BOLD ".
              if (trimmedValueName.EndsWith(@"(TRUETYPE)"))
              {
                trimmedValueName = trimmedValueName.Remove(trimmedValueName.Length - 10);
              }

              // Names that share one file are joined by '&'; each trimmed name maps to the same
              // path, here "FOO" and "FOO BOLD".
              string[] fontNames = trimmedValueName.Split(splitCharacters, StringSplitOptions.RemoveEmptyEntries);
              foreach (string fontName in fontNames)
              {
                string trimmedFontName = fontName.Trim();

                // The first file registered under a name is kept; later duplicates are ignored.
                if (!_privateFonts.Contains(trimmedFontName))
                {
                  _privateFonts.Add(trimmedFontName, path);
                }
              }
            }
          }
        }
      }

      object defaultFontPath;
      if (_privateFonts.Find(FontNameDefault, out defaultFontPath))
      {
        // The default font is not embedded, while PdfBaseFontByName embeds every other font it
        // loads.
        _defaultPdfBaseFont = iTextSharp.text.pdf.BaseFont.CreateFont((string)defaultFontPath, iTextSharp.text.pdf.BaseFont.IDENTITY_H, iTextSharp.text.pdf.BaseFont.NOT_EMBEDDED);
      }
      else
      {
        // Without the default font PdfBaseFontByName has nothing to fall back on, so the export
        // stops here.
        throw new Exception(ResourceUtils.StringFormat(typeof(ExportUtils).Assembly, @"ExportUtils_Exception_DefaultFont", FontNameDefault));
      }
    }

    /// <summary>
    /// Looks up a font by its trimmed, upper-cased name; a found name is passed to CreateFont with
    /// its file path and embedded, an unknown name gets the default base font.
    /// </summary>
    private static iTextSharp.text.pdf.BaseFont PdfBaseFontByName(string aFontName)
    {
      object fontPath;
      if (_privateFonts.Find(aFontName.Trim().ToUpperInvariant(), out fontPath))
      {
        return iTextSharp.text.pdf.BaseFont.CreateFont((string)fontPath, iTextSharp.text.pdf.BaseFont.IDENTITY_H, iTextSharp.text.pdf.BaseFont.EMBEDDED);
      }
      else
      {
        return _defaultPdfBaseFont;
      }
    }

    /// <summary>
    /// Collects property nodes into one list per property level. On a property node it walks the
    /// first-child chain for as many steps as its parent's PropertiesBeforeTree, adding the node at
    /// step i to aProps[i]; on any other node it recurses into all children, so called on an owner
    /// it gathers the property chains beneath it in tree order.
    /// </summary>
    private static void GetProps(OlapDataTree aTree, List<OlapDataTree>[] aProps)
    {
      if (aTree.IsPropertyNode)
      {
        int cntProps = aTree.Parent.PropertiesBeforeTree;
        for (int i = 0; i < cntProps; i++)
        {
          aProps[i].Add(aTree);

          // When the chain has no more children the walk stays on the last node, which is then
          // added again for the remaining levels.
          if (aTree.Children.Count > 0)
          {
            aTree = aTree.Children[0];
          }
        }
      }
      else
      {
        foreach (OlapDataTree children in aTree.Children)
        {
          GetProps(children, aProps);
        }
      }
    }

    /// <summary>
    /// Writes the top header level by level from the top, because iTextSharp fills the table row by
    /// row. Nodes of a lower level wait in the queue until their level's pass. The property rows of
    /// a level go before that level's nodes.
    /// </summary>
    private static void TableWrite(iTextSharp.text.Table aTable, OlapDataTree aTree, List<FormatRuleClass> aFormats)
    {
      List<OlapDataTree> queue = new List<OlapDataTree>(aTree.ChildrenCount);

      // Initialize the queue we're using for traversal
      foreach (OlapDataTree tree in aTree.Children)
      {
        queue.Add(tree);
      }

      // cnt[k] is the number of property rows to write ahead of level k; only the first-child path
      // sets it, so that path's property layout stands for its whole level.
      int[] cnt = new int[aTree.Level];
      for (int i = 0; i < aTree.Level; i++)
      {
        cnt[i] = 0;
      }

      OlapDataTree t = aTree;
      while (t.Children.Count > 0)
      {
        t = t.Children[0];
        if (t.PropertiesBeforeTree > 0 && t.NameHierchy != t.Parent.NameHierchy)
        {
          cnt[t.Level] = t.PropertiesBeforeTree;
        }
      }

      // Traverse the tree
      for (int k = aTree.Level - 1; k >= 0; k--)
      {
        // next holds this pass's nodes; nodes of lower levels are carried over to the new queue
        // unchanged so a later pass writes them.
        List<OlapDataTree> next = queue;
        queue = new List<OlapDataTree>();

        if (cnt[k] > 0)
        {
          List<OlapDataTree>[] prop = new List<OlapDataTree>[cnt[k]];
          for (int i = 0; i < cnt[k]; i++)
          {
            prop[i] = new List<OlapDataTree>();
          }

          foreach (OlapDataTree node in next)
          {
            // GetProps runs on this level's nodes only, giving the property captions of the whole
            // level in left-to-right order.
            if (node.Level == k)
            {
              GetProps(node, prop);
            }
          }

          // Property rows go out one property level at a time, all of them before the nodes of
          // level k.
          for (int i = 0; i < cnt[k]; i++)
          {
            foreach (OlapDataTree node in prop[i])
            {
              NodeRowWrite(aTable, true, node, aFormats);
            }
          }
        }

        foreach (OlapDataTree node in next)
        {
          if (node.Level == k)
          {
            // Property nodes shown before the tree were already written as property rows above.
            if (!node.IsPropertyNode || !node.ShowBeforeTree)
            {
              NodeRowWrite(aTable, true, node, aFormats);
            }
            foreach (OlapDataTree child in node.Children)
            {
              queue.Add(child);
            }
          }
          else
          {
            queue.Add(node);
          }
        }
      }
    }

    /// <summary>
    /// Writes the left header and the data of the PDF/RTF table in row-major order: for each child
    /// it adds the header cell on the current row and recurses, and at a leaf adds that grid row's
    /// data cells, with aIndex advancing one row each time. When a child starts a new hierarchy
    /// with properties, its first property captions go first and the counter overload takes over
    /// for its children.
    /// </summary>
    private static void TableWrite(iTextSharp.text.Table aTable, OlapDataGrid aData, OlapDataTree aTree, ref int aIndex, List<FormatRuleClass> aFormats, List<FormatRuleClass> aDataFormats, List<HighlightRuleClass> aHighlightRules, Hashtable aHighlightValues)
    {
      // Traverse the tree
      foreach (OlapDataTree node in aTree.Children)
      {
        if (node.NameHierchy != aTree.NameHierchy && node.PropertiesBeforeTree > 0)
        {
          List<OlapDataTree>[] prop = new List<OlapDataTree>[node.PropertiesBeforeTree];
          for (int i = 0; i < node.PropertiesBeforeTree; i++)
          {
            prop[i] = new List<OlapDataTree>();
          }

          GetProps(node, prop);
          // Write properties
          int cnt = 0;
          // Only entry 0 of each property level goes before the owner, since cnt is 0 throughout
          // this loop.
          for (int i = 0; i < node.PropertiesBeforeTree; i++)
          {
            if (cnt < prop[i].Count)
            {
              NodeRowWrite(aTable, false, prop[i][cnt], aFormats);
            }
          }

          // cnt is now 1 and is passed by reference, so the counter overload knows which property
          // entries come next.
          cnt++;

          NodeRowWrite(aTable, false, node, aFormats);
          TableWrite(aTable, aData, node, ref aIndex, aFormats, aDataFormats, aHighlightRules, aHighlightValues, ref cnt, prop);
        }
        else
        {
          if (!node.IsPropertyNode || !node.ShowBeforeTree)
          {
            NodeRowWrite(aTable, false, node, aFormats);
          }
          // Inner nodes go back through this overload; a leaf writes grid row aIndex.
          if (node.Leafs.Count > 0)
          {
            TableWrite(aTable, aData, node, ref aIndex, aFormats, aDataFormats, aHighlightRules, aHighlightValues);
          }
          else
          {
            DataRowWrite(aTable, aData, aIndex++, aDataFormats, aHighlightRules, aHighlightValues);
          }
        }
      }
    }

    /// <summary>
    /// Continues a hierarchy whose properties were collected into aProps. Before every child but
    /// the first it writes the aCount-th property captions and advances the shared counter.
    /// Children in another hierarchy return to the plain overload; children of the same one keep
    /// the counter.
    /// </summary>
    private static void TableWrite(iTextSharp.text.Table aTable, OlapDataGrid aData, OlapDataTree aTree, ref int aIndex, List<FormatRuleClass> aFormats, List<FormatRuleClass> aDataFormats, List<HighlightRuleClass> aHighlightRules, Hashtable aHighlightValues, ref int aCount, List<OlapDataTree>[] aProps)
    {
      int cnt = 0;
      // Traverse the tree
      foreach (OlapDataTree node in aTree.Children)
      {
        if (cnt != 0)
        {
          for (int i = 0; i < node.PropertiesBeforeTree; i++)
          {
            if (aCount < aProps[i].Count)
            {
              NodeRowWrite(aTable, false, aProps[i][aCount], aFormats);
            }
          }

          aCount++;
        }

        if (!node.IsPropertyNode || !node.ShowBeforeTree)
        {
          NodeRowWrite(aTable, false, node, aFormats);
        }

        if (node.NameHierchy != aTree.NameHierchy)
        {
          TableWrite(aTable, aData, node, ref aIndex, aFormats, aDataFormats, aHighlightRules, aHighlightValues);
        }
        else
        {
          TableWrite(aTable, aData, node, ref aIndex, aFormats, aDataFormats, aHighlightRules, aHighlightValues, ref aCount, aProps);
        }

        cnt++;
      }
    }

    /// <summary>
    /// Adds one PDF/RTF header cell for aTree with the HTML rule for spans: leaf count across the
    /// header direction and level span along it. Defaults (8pt default font, black on light grey,
    /// top-left) are overridden by NodeStuff with the matching format rule, and the caption is cut
    /// to fit colspan columns minus padding, ending in "..." if needed.
    /// </summary>
    private static void NodeRowWrite(iTextSharp.text.Table aTable, bool aHorizontal, OlapDataTree aTree, List<FormatRuleClass> aFormats)
    {
      int leafs = aTree.LeafsCount;
      int levels = aTree.ChildrenCount == 0 ? aTree.Level + 1 : aTree.Level - aTree.Children[0].Level;
      int colspan = aHorizontal ? leafs : levels;
      int rowspan = aHorizontal ? levels : leafs;
      int horisontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
      int verticalAlignment = iTextSharp.text.Element.ALIGN_TOP;
      iTextSharp.text.Font font = new iTextSharp.text.Font(PdfBaseFontByName(FontNameDefault), 8f, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.Black);
      iTextSharp.text.BaseColor cellBackground = iTextSharp.text.BaseColor.LightGray;

      string text = aTree.Caption;
      NodeStuff(aTree, aTree.NameLevel, aTree.IsTotal, aFormats, ref horisontalAlignment, ref verticalAlignment, ref font, ref cellBackground, ref text);

      // Header captions use ellipsis truncation (aSharp false); data cells use a '#' fill instead.
      iTextSharp.text.Phrase phrase = new iTextSharp.text.Phrase(TextFit(text, font, _cellWidth * colspan - aTable.Cellpadding * 2f, false), font);
      iTextSharp.text.Cell cell = new iTextSharp.text.Cell(phrase);
      cell.Colspan = colspan;
      cell.Rowspan = rowspan;
      cell.NoWrap = true;
      cell.HorizontalAlignment = horisontalAlignment;
      cell.VerticalAlignment = verticalAlignment;
      cell.BackgroundColor = cellBackground;
      aTable.AddCell(cell);
    }

    /// <summary>
    /// Adds one data cell per grid column of row aRow; empty positions take their measure ID from
    /// MeasureIDGet.
    /// </summary>
    private static void DataRowWrite(iTextSharp.text.Table aTable, OlapDataGrid aData, int aRow, List<FormatRuleClass> aFormats, List<HighlightRuleClass> aHighlightRules, Hashtable aHighlightValues)
    {
      OlapDataArray grid = aData.Grid;

      for (int column = 0; column < grid.ColumnsCount; column++)
      {
        OlapDataItem item = grid[aRow, column];
        DataCellWrite(aTable, aData, item, item != null ? item.MeasureID : grid.MeasureIDGet(aRow, column), aRow, column, aFormats, aHighlightRules, aHighlightValues);
      }
    }

    /// <summary>
    /// Builds one PDF/RTF data cell: 8pt default font, right and middle aligned on white, text
    /// "#ERR" for errors and empty for missing items. NodeStuff applies the data format rule and
    /// the total background, then highlighting may replace font, background or text colour for
    /// non-total cells that have a measure ID. Text wider than the column becomes a run of '#'.
    /// </summary>
    private static void DataCellWrite(iTextSharp.text.Table aTable, OlapDataGrid aData, OlapDataItem aItem, string aMeasureID, int aRow, int aColumn, List<FormatRuleClass> aFormats, List<HighlightRuleClass> aHighlightRules, Hashtable aHighlightValues)
    {
      OlapDataArray grid = aData.Grid;
      int horisontalAlignment = iTextSharp.text.Element.ALIGN_RIGHT;
      int verticalAlignment = iTextSharp.text.Element.ALIGN_MIDDLE;
      iTextSharp.text.Font font = new iTextSharp.text.Font(PdfBaseFontByName(FontNameDefault), 8f, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.Black);
      iTextSharp.text.BaseColor cellBackground = iTextSharp.text.BaseColor.White;
      HighlightStyleType style_type = HighlightStyleType.hstNone;
      Font hfont = null;
      Color back_color = Color.Empty;
      Color font_color = Color.Empty;

      OlapDataTree left = grid.TreeLeftGet(aRow);
      OlapDataTree top = grid.TreeTopGet(aColumn);
      // NodeStuff may still replace this text for items when a rule matches.
      string text = aItem != null ? aItem.State != OlapDataItemState.odisError ? aItem.Text : "#ERR" : String.Empty;
      bool total = aItem != null && aItem.IsTotal || left.IsTotal || top.IsTotal;

      NodeStuff(aItem, aMeasureID, total, aFormats, ref horisontalAlignment, ref verticalAlignment, ref font, ref cellBackground, ref text);

      // _cfMeasures[aMeasureID] has an entry because the export ran IsErrorRange over the same
      // grid before writing any cell.
      if (aHighlightRules != null && aHighlightRules.Count > 0 && !String.IsNullOrEmpty(aMeasureID) && !total && GradientUtils.HighlightingGet(grid, aItem, aMeasureID, left, top, aHighlightRules, aHighlightValues, _cfMeasures[aMeasureID], ref style_type, ref hfont, ref back_color, ref font_color))
      {
        switch (style_type)
        {
          case HighlightStyleType.hstAll:
            // The System.Drawing style flags are cast straight to the iTextSharp style integer.
            font = new iTextSharp.text.Font(PdfBaseFontByName(hfont.Name), hfont.Size, (int)hfont.Style, new iTextSharp.text.BaseColor(font_color));
            cellBackground = new iTextSharp.text.BaseColor(back_color);
            break;

          case HighlightStyleType.hstBackColor:
            cellBackground = new iTextSharp.text.BaseColor(back_color);
            break;

          case HighlightStyleType.hstTextColor:
            font.Color = new iTextSharp.text.BaseColor(font_color);
            break;
        }
      }

      iTextSharp.text.Phrase phrase = new iTextSharp.text.Phrase(TextFit(text, font, _cellWidth - aTable.Cellpadding * 2f, true), font);
      iTextSharp.text.Cell cell = new iTextSharp.text.Cell(phrase);
      cell.NoWrap = true;
      cell.HorizontalAlignment = horisontalAlignment;
      cell.VerticalAlignment = verticalAlignment;
      cell.BackgroundColor = cellBackground;
      aTable.AddCell(cell);
    }

    /// <summary>
    /// Applies a format rule to a PDF/RTF cell's alignment, font, background and, for data items,
    /// its text. The rule is the first with ItemID equal to aMeasureId, or else the last rule with
    /// an empty ItemID; with neither, the caller's defaults stay. aValue is a data item, a header
    /// node or null; only items get their text reformatted, and aSingle, a total flag, finally
    /// replaces the background with a fixed colour.
    /// </summary>
    private static void NodeStuff(object aValue, string aMeasureId, bool aSingle, List<FormatRuleClass> aFormats, ref int aHorisontalAlignment, ref int aVerticalAlignment, ref iTextSharp.text.Font aCellFont, ref iTextSharp.text.BaseColor aCellBackground, ref string aText)
    {
      OlapDataItem item = aValue as OlapDataItem;
      OlapDataTree tree = aValue as OlapDataTree;

      FormatRuleClass temp = null;

      foreach (FormatRuleClass format_rule in aFormats)
      {
        if (format_rule.ItemID == aMeasureId)
        {
          temp = format_rule;
          break;
        }
        else if (String.IsNullOrEmpty(format_rule.ItemID))
        {
          temp = format_rule;
        }
      }

      if (temp != null)
      {
        LayoutSettings layoutSettings = temp.Layout;
        switch (layoutSettings.AlignHorizontal)
        {
          case AlignHorizontal.ahLeft:
            aHorisontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
            break;

          case AlignHorizontal.ahCenter:
            aHorisontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
            break;

          case AlignHorizontal.ahRight:
            aHorisontalAlignment = iTextSharp.text.Element.ALIGN_RIGHT;
            break;
        }

        switch (layoutSettings.AlignVertical)
        {
          case AlignVertical.avTop:
            aVerticalAlignment = iTextSharp.text.Element.ALIGN_TOP;
            break;

          case AlignVertical.avMiddle:
            aVerticalAlignment = iTextSharp.text.Element.ALIGN_MIDDLE;
            break;

          case AlignVertical.avBottom:
            aVerticalAlignment = iTextSharp.text.Element.ALIGN_BOTTOM;
            break;
        }

        FontSettings format_font = temp.Font;
        int font_style = 0;

        if (format_font.IsBold)
        {
          font_style |= iTextSharp.text.Font.BOLD;
        }

        if (format_font.IsItalic)
        {
          font_style |= iTextSharp.text.Font.ITALIC;
        }

        if (format_font.IsUnderline)
        {
          font_style |= iTextSharp.text.Font.UNDERLINE;
        }

        if (format_font.IsStrikeout)
        {
          font_style |= iTextSharp.text.Font.STRIKETHRU;
        }

        aCellFont = new iTextSharp.text.Font(PdfBaseFontByName(format_font.FontName), format_font.FontSize, font_style, new iTextSharp.text.BaseColor(format_font.ColorText));
        aCellBackground = new iTextSharp.text.BaseColor(format_font.ColorBack);

        if (item != null)
        {
          FormatSettings format_settings = temp.Format;

          switch (item.State)
          {
            case OlapDataItemState.odisNumber:
            case OlapDataItemState.odisTotal:
              // Non-default categories format the raw value, cast to decimal, through the rule's
              // formatter; the default category keeps the item's own text.
              aText = format_settings.NumberCategory == FormatNumberCategory.fcDefault ? item.Text : format_settings.Format((decimal)item.Value);
              break;

            case OlapDataItemState.odisDateTime:
              aText = format_settings.DateCategory == FormatDateCategory.fdcDefault ? item.Text : format_settings.Format((DateTime)item.Value);
              break;

            case OlapDataItemState.odisString:
              aText = item.Value.ToString();
              break;

            case OlapDataItemState.odisNaN:
            case OlapDataItemState.odisPositiveInfinity:
            case OlapDataItemState.odisNegativeInfinity:
            case OlapDataItemState.odisOutOfRange:
              aText = item.Text;
              break;

            case OlapDataItemState.odisError:
              aText = "#ERR";
              break;
          }
        }
      }

      if (aSingle)
      {
        // Header nodes get the colour the HTML export uses for total header cells, anything else
        // the one it uses for total data cells.
        aCellBackground = new iTextSharp.text.BaseColor(tree != null ? unchecked((int)0xFFAFA99A) : unchecked((int)0xFFE6E3DF));
      }
    }

    /// <summary>
    /// Shortens text to a width for a PDF/RTF cell, measuring with GDI scaled by 0.7 and rounded
    /// up; text that fits comes back unchanged. With aSharp the result is as many '#' as fit,
    /// possibly none; otherwise characters are dropped from the end until text plus "..." fits, and
    /// once the text is empty the ellipsis loses dots, so the loop ends by the empty string at the
    /// latest.
    /// </summary>
    private static string TextFit(string aText, iTextSharp.text.Font aFont, float aWidth, bool aSharp)
    {
      Font font = FontUtils.FontCreate(aFont.Familyname, aFont.Size, ConvertPdfToDrawingFontStyle(aFont));
      int width = (int)aWidth;

      if (Math.Ceiling(_cfGraphics.MeasureString(aText, font).Width * 0.7f) <= width)
      {
        return aText;
      }

      StringBuilder result;

      if (aSharp)
      {
        result = new StringBuilder(String.Empty);
        while (Math.Ceiling(_cfGraphics.MeasureString(result.ToString() + "#", font).Width * 0.7f) <= width)
        {
          result.Append("#");
        }
      }
      else
      {
        result = new StringBuilder(aText);
        string ellipsis = "...";
        SizeF size;

        do
        {
          // E.g. a caption "Revenue" that is too wide tries "Revenu...", then "Reven...", and so
          // on until one fits.
          if (result.Length > 0)
          {
            result.Length -= 1;
          }
          else
          {
            if (ellipsis.Length <= 0)
            {
              break;
            }

            ellipsis = ellipsis.Substring(1);
          }

          size = _cfGraphics.MeasureString(result.ToString() + ellipsis, font);
        }
        while (Math.Ceiling(size.Width * 0.7f) > width);

        result.Append(ellipsis);
      }

      return result.ToString();
    }

    private static string ConvertStringExport(string aValue)
    {
      if (String.IsNullOrEmpty(aValue))
      {
        return String.Empty;
      }

      StringBuilder result = new StringBuilder();

      for (int i = 0; i < aValue.Length; i++)
      {
        if (aValue[i] > 255)
        {
          result.Append(@"\u");
          result.Append((int)aValue[i]);
          result.Append("?");
        }
        else
        {
          result.Append(aValue[i]);
        }
      }

      return result.ToString();
    }

    /// <summary>
    /// Returns the widest per-column width any header node needs: its caption after format rules,
    /// measured with GDI, scaled by 0.71, rounded up and padded by 6, then divided by the node's
    /// span across columns, the leaf count for the top header and the level span for the left one.
    /// E.g. a caption measuring 100 becomes 77 and, over two leaves, needs 38.5 per column.
    /// Children are checked recursively.
    /// </summary>
    private static float DataGridCaliborHeaderLeft(OlapDataTree aTree, List<FormatRuleClass> aFormats, bool aHorizontal)
    {
      iTextSharp.text.Font result_font = new iTextSharp.text.Font(PdfBaseFontByName(FontNameDefault), 8f, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.Black);
      int result_horisontal_alignment = iTextSharp.text.Element.ALIGN_LEFT;
      int result_vertical_alignment = iTextSharp.text.Element.ALIGN_TOP;
      iTextSharp.text.BaseColor result_background = iTextSharp.text.BaseColor.LightGray;

      string aText = aTree.Caption;

      NodeStuff(aTree, aTree.NameLevel, aTree.IsTotal, aFormats, ref result_horisontal_alignment, ref result_vertical_alignment, ref result_font, ref result_background, ref aText);
      float wide = (float)(Math.Ceiling(_cfGraphics.MeasureString(aText, FontUtils.FontCreate(result_font.Familyname, result_font.Size, ConvertPdfToDrawingFontStyle(result_font))).Width * 0.71f) + 6d) / (aHorizontal ? aTree.LeafsCount : aTree.ChildrenCount == 0 ? aTree.Level + 1 : aTree.Level - aTree.Children[0].Level);

      foreach (OlapDataTree children in aTree.Children)
      {
        wide = Math.Max(wide, DataGridCaliborHeaderLeft(children, aFormats, aHorizontal));
      }

      return wide;
    }

    /// <summary>
    /// Applies the same measurement to every data cell after format rules and highlighting and
    /// returns the widest single cell; it indexes _cfMeasures, so IsErrorRange must have run on the
    /// same grid.
    /// </summary>
    private static float DataGridCaliborGrid(OlapDataGrid aData, List<FormatRuleClass> aFormats, List<HighlightRuleClass> aHighlightRules, Hashtable aHighlightValues)
    {
      float result = 0;
      OlapDataArray grid = aData.Grid;
      bool highlight = aHighlightRules != null && aHighlightRules.Count > 0;

      for (int i = 0; i < grid.RowsCount; i++)
      {
        for (int j = 0; j < grid.ColumnsCount; j++)
        {
          OlapDataItem item = grid[i, j];

          OlapDataTree left = grid.TreeLeftGet(i);
          OlapDataTree top = grid.TreeTopGet(j);
          iTextSharp.text.Font result_font = new iTextSharp.text.Font(PdfBaseFontByName(FontNameDefault), 8f, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.Black);
          int result_horisontal_alignment = iTextSharp.text.Element.ALIGN_RIGHT;
          int result_vertical_alignment = iTextSharp.text.Element.ALIGN_MIDDLE;
          iTextSharp.text.BaseColor result_background = iTextSharp.text.BaseColor.White;
          HighlightStyleType style_type = HighlightStyleType.hstNone;
          Font font = null;
          Color back_color = Color.Empty;
          Color font_color = Color.Empty;

          string aText = item != null ? item.State != OlapDataItemState.odisError ? item.Text : "#ERR" : String.Empty;
          string measure_id = item != null ? item.MeasureID : grid.MeasureIDGet(i, j);
          bool aSingle = item != null && item.IsTotal || left.IsTotal || top.IsTotal;

          NodeStuff(item, measure_id, aSingle, aFormats, ref result_horisontal_alignment, ref result_vertical_alignment, ref result_font, ref result_background, ref aText);

          if (highlight && !String.IsNullOrEmpty(measure_id) && !aSingle && GradientUtils.HighlightingGet(grid, item, measure_id, left, top, aHighlightRules, aHighlightValues, _cfMeasures[measure_id], ref style_type, ref font, ref back_color, ref font_color))
          {
            switch (style_type)
            {
              case HighlightStyleType.hstAll:
                result_font = new iTextSharp.text.Font(PdfBaseFontByName(font.Name), font.Size, (int)font.Style, new iTextSharp.text.BaseColor(font_color));
                result_background = new iTextSharp.text.BaseColor(back_color);
                break;

              case HighlightStyleType.hstBackColor:
                result_background = new iTextSharp.text.BaseColor(back_color);
                break;

              case HighlightStyleType.hstTextColor:
                result_font.Color = new iTextSharp.text.BaseColor(font_color);
                break;
            }
          }

          result = Math.Max(result, (float)(Math.Ceiling(_cfGraphics.MeasureString(aText, FontUtils.FontCreate(result_font.Familyname, result_font.Size, ConvertPdfToDrawingFontStyle(result_font))).Width * 0.71f) + 6d));
        }
      }

      return result;
    }

    /// <summary>
    /// Width of the title at 12pt bold, measured the same way as header and data cells.
    /// </summary>
    private static float TextWide(string aText)
    {
      iTextSharp.text.Font font = new iTextSharp.text.Font(PdfBaseFontByName(FontNameDefault), 12f, iTextSharp.text.Font.BOLD);
      return (float)(Math.Ceiling(_cfGraphics.MeasureString(aText, FontUtils.FontCreate(font.Familyname, font.Size, ConvertPdfToDrawingFontStyle(font))).Width * 0.71f) + 6d);
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Checks whether a page of the given size stays within the format's maximum, using the
    /// export's scaling: width * 0.75 plus 36, and height scaled by 0.875 for RTF or 1.5 for PDF
    /// plus 8 or 3 times 18. Limits are 1584 for RTF and 14400 for PDF; e.g. 1000 × 800 as PDF
    /// gives 786 and 1254, within the limit. The export itself may widen the page beyond aWidth *
    /// 0.75 when the content needs it.
    /// </summary>
    public static bool CanExportToPDFRTF(int aWidth, int aHeight, bool aRTF)
    {
      int width = (int)(aWidth * 0.75f + 36f);
      float height = aHeight;
      int page_height = (int)(height * (aRTF ? 0.875f : 1.5f) + 18f * (aRTF ? 8f : 3f));
      int max = aRTF ? 1584 : 14400;

      return width <= max && page_height <= max;
    }

    /// <summary>
    /// Writes the grid as an Excel HTML workbook: document properties, CSS classes for the base and
    /// rule styles, worksheet options with frozen header panes, a 2×2 layout table holding the
    /// empty corner, top header, left header and data tables, and then notes for error cells.
    /// _cfMeasures lives for this call only. aSpaceReplace turns spaces in captions and values into
    /// &amp;nbsp;.
    /// </summary>
    public static void DataGridToExcelExport(Stream aStream, ExportData aExportData, string aTitle, string aSubject, string aAuthor, bool aSpaceReplace)
    {
      // Created before anything is written; the IsErrorRange call inside DataWrite fills it.
      _cfMeasures = new Dictionary<string, bool>();
      try
      {
        int top = aExportData.Data.HeaderTop.Level;
        int left = aExportData.Data.HeaderLeft.Level;
        // The sheet name is built from title and subject, cleaned and shortened by
        // ConvertSheetName, then HTML-encoded like the other metadata.
        string sheet_name = HttpUtility.HtmlEncode(ConvertSheetName(aTitle + " - " + aSubject));
        aTitle = HttpUtility.HtmlEncode(aTitle);
        aSubject = HttpUtility.HtmlEncode(aSubject);
        aAuthor = HttpUtility.HtmlEncode(aAuthor);

        using (StreamWriter writer = new StreamWriter(aStream, Encoding.UTF8))
        {
          writer.WriteLine("<html xmlns:v=\"urn:schemas-microsoft-com:vml\" xmlns:o=\"urn:schemas-microsoft-com:office:office\" xmlns:x=\"urn:schemas-microsoft-com:office:excel\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns=\"http://www.w3.org/TR/REC-html40\">");
          writer.WriteLine(" <head>");
          writer.WriteLine("  <meta http-equiv=Content-Type content=\"text/html; charset=utf8\">");
          writer.WriteLine("  <meta name=ProgId content=Excel.Sheet>");
          writer.WriteLine("  <meta name=Generator content=\"" + HttpUtility.HtmlEncode(Generator) + "\">");
          writer.WriteLine("  <title>" + aTitle + "</title>");
          writer.WriteLine("  <!--[if gte mso 9]>");
          writer.WriteLine("   <xml>");
          writer.WriteLine("    <o:DocumentProperties>");
          writer.WriteLine("     <o:Subject>" + aSubject + "</o:Subject>");
          writer.WriteLine("     <o:Author>" + aAuthor + "</o:Author>");
          writer.WriteLine("    </o:DocumentProperties>");
          writer.WriteLine("   </xml>");
          writer.WriteLine("  <![endif]-->");
          writer.WriteLine("  <style>");

          // Base classes d, t and l come first so the numbered classes written by Styles can name
          // them as mso-style-parent; only the data base class uses number formats.
          StyleWrite(writer, new FormatRuleClass(true), "d", -1, true);
          StyleWrite(writer, new FormatRuleClass(false), "t", -1, false);
          StyleWrite(writer, new FormatRuleClass(false), "l", -1, false);

          if (aExportData.DataFormatRules != null && aExportData.DataFormatRules.Rules != null)
          {
            Styles(writer, aExportData.DataFormatRules.Rules, "d", true);
          }

          if (aExportData.ColumnFormatRules != null && aExportData.ColumnFormatRules.Rules != null)
          {
            Styles(writer, aExportData.ColumnFormatRules.Rules, "t", false);
          }

          if (aExportData.RowFormatRules != null && aExportData.RowFormatRules.Rules != null)
          {
            Styles(writer, aExportData.RowFormatRules.Rules, "l", false);
          }

          writer.WriteLine("   .comment{\r\n    font-family:Verdana;\r\n    font-size:8pt;\r\n    font-style:normal;\r\n    text-decoration:none;\r\n    font-weight:400;\r\n    text-align:left;\r\n    vertical-align:top;\r\n   }");
          writer.WriteLine("  </style>");
          writer.WriteLine("  <!--[if gte mso 9]>");
          writer.WriteLine("   <xml>");
          writer.WriteLine("    <x:ExcelWorkbook>");
          writer.WriteLine("     <x:ExcelWorksheets>");
          writer.WriteLine("      <x:ExcelWorksheet>");
          writer.WriteLine("       <x:Name>" + sheet_name + "</x:Name>");
          writer.WriteLine("       <x:WorksheetOptions>");
          writer.WriteLine("        <x:Selected/>");
          writer.WriteLine("        <x:ProtectContents>False</x:ProtectContents>");
          writer.WriteLine("        <x:ProtectObjects>False</x:ProtectObjects>");
          writer.WriteLine("        <x:ProtectScenarios>False</x:ProtectScenarios>");
          writer.WriteLine("        <x:FreezePanes/>");

          // ActivePane is 0 when both headers exist, 2 with only a top header and 1 otherwise; the
          // split counts below are the header sizes.
          int active_pane;
          if (top > 0 && left > 0)
          {
            active_pane = 0;
          }
          else if (top > 0)
          {
            active_pane = 2;
          }
          else
          {
            active_pane = 1;
          }

          writer.WriteLine("        <x:ActivePane>" + active_pane + "</x:ActivePane>");

          if (top > 0)
          {
            writer.WriteLine("        <x:SplitHorizontal>" + top + "</x:SplitHorizontal>");
            writer.WriteLine("        <x:TopRowBottomPane>" + top + "</x:TopRowBottomPane>");
          }

          if (left > 0)
          {
            writer.WriteLine("        <x:SplitVertical>" + left + "</x:SplitVertical>");
            writer.WriteLine("        <x:LeftColumnRightPane>" + left + "</x:LeftColumnRightPane>");
          }

          writer.WriteLine("       </x:WorksheetOptions>");
          writer.WriteLine("      </x:ExcelWorksheet>");
          writer.WriteLine("     </x:ExcelWorksheets>");
          writer.WriteLine("     <x:ProtectStructure>False</x:ProtectStructure>");
          writer.WriteLine("     <x:ProtectWindows>False</x:ProtectWindows>");
          writer.WriteLine("    </x:ExcelWorkbook>");
          writer.WriteLine("    <o:shapedefaults v:ext=\"edit\" spidmax=\"1026\"/>");
          writer.WriteLine("    <o:shapelayout v:ext=\"edit\">");
          writer.WriteLine("     <o:idmap v:ext=\"edit\" data=\"1\"/>");
          writer.WriteLine("    </o:shapelayout>");
          writer.WriteLine("   </xml>");
          writer.WriteLine("  <![endif]-->");
          writer.WriteLine(" </head>");
          writer.WriteLine(" <body>");
          writer.WriteLine("  <table>");
          writer.WriteLine("   <tr>");
          writer.WriteLine("    <td>");
          writer.WriteLine("     <table>");

          // The corner cell is written only when both headers exist; it spans the left header's
          // columns and the top header's rows.
          if (top > 0 && left > 0)
          {
            writer.WriteLine("      <tr>");
            writer.Write("       <td");

            if (left > 1)
            {
              writer.Write(" colspan=");
              writer.Write(left);
            }

            if (top > 1)
            {
              writer.Write(" rowspan=");
              writer.Write(top);
            }

            writer.WriteLine("></td>");
            writer.WriteLine("      </tr>");
          }

          writer.WriteLine("     </table>");
          writer.WriteLine("    </td>");
          writer.WriteLine("    <td>");
          writer.WriteLine("     <table border=1>");
          // A missing rule set becomes an empty list so StyleGet can iterate it.
          AreaWrite(writer, aExportData.Data.HeaderTop, left, true, aExportData.ColumnFormatRules == null ? new List<FormatRuleClass>(0) : aExportData.ColumnFormatRules.Rules, aSpaceReplace);
          writer.WriteLine("     </table>");
          writer.WriteLine("    </td>");
          writer.WriteLine("   </tr>");
          writer.WriteLine("   <tr>");
          writer.WriteLine("    <td>");
          writer.WriteLine("     <table border=1>");
          AreaWrite(writer, aExportData.Data.HeaderLeft, top, false, aExportData.RowFormatRules == null ? new List<FormatRuleClass>(0) : aExportData.RowFormatRules.Rules, aSpaceReplace);
          writer.WriteLine("     </table>");
          writer.WriteLine("    </td>");
          writer.WriteLine("    <td>");
          writer.WriteLine("     <table border=1>");

          List<Comment> comments = new List<Comment>();
          // The offset is (left, top), so note positions count the header columns and rows; a
          // missing highlight rule list becomes an empty one, which makes IsErrorRange return
          // false.
          DataWrite(writer, aExportData.Data.Grid, aExportData.DataFormatRules == null ? new List<FormatRuleClass>(0) : aExportData.DataFormatRules.Rules, aExportData.HighlightRules != null ? aExportData.HighlightRules : new List<HighlightRuleClass>(0), aExportData.HighlightValues, new Point(left, top), aSpaceReplace, comments);

          writer.WriteLine("     </table>");
          writer.WriteLine("    </td>");
          writer.WriteLine("   </tr>");
          writer.WriteLine("  </table>");
          // The notes follow the layout table inside the body.
          Comments(writer, comments);
          writer.WriteLine(" </body>");
          writer.WriteLine("</html>");
        }
      }
      finally
      {
        // Cleared even on failure, so no later call sees this export's measure map.
        _cfMeasures = null;
      }
    }

    /// <summary>
    /// Writes the grid as one iTextSharp table to a PDF or RTF stream. It measures every header and
    /// data cell to find the widest column, sizes the page from that, the title and the requested
    /// size, then adds a title row, an optional corner cell, the top header and the left header
    /// with its data. _cfMeasures and the GDI measuring objects exist only for this call and are
    /// released in the outer finally.
    /// </summary>
    public static void DataGridToPDFRTFExport(Stream aStream, ExportData aExportData, int aWidth, int aHeight, string aTitle, string aSubject, string aAuthor, bool aRTF)
    {
      _cfMeasures = new Dictionary<string, bool>();
      // Fills _cfMeasures before any measuring, since DataGridCaliborGrid and DataCellWrite index
      // it when highlight rules exist.
      IsErrorRange(aExportData.Data.Grid, aExportData.HighlightRules);
      DataGridInitializeFonts();
      try
      {
        // Inside the try so the GDI objects are still released if the default font is missing and
        // this throws.
        DataGridInitializePrivateFonts();

        float height = aHeight * (aRTF ? 0.875f : 1.5f);
        List<FormatRuleClass> column_formats = aExportData.ColumnFormatRules != null && aExportData.ColumnFormatRules.Rules != null ? aExportData.ColumnFormatRules.Rules : new List<FormatRuleClass>(0);
        float top_width = DataGridCaliborHeaderLeft(aExportData.Data.HeaderTop, column_formats, true);
        // Content width is the largest of three: the widest column need times the total column
        // count, the title width, and aWidth * 0.75. E.g. 2 left header levels and 5 grid columns
        // with a widest need of 60 give 420, which beats a title of 300 and a requested 500 * 0.75
        // = 375.
        float width = Math.Max(Math.Max(Math.Max(Math.Max(top_width, DataGridCaliborHeaderLeft(aExportData.Data.HeaderLeft, aExportData.RowFormatRules != null && aExportData.RowFormatRules.Rules != null ? aExportData.RowFormatRules.Rules : new List<FormatRuleClass>(0), false)), DataGridCaliborGrid(aExportData.Data, aExportData.DataFormatRules != null && aExportData.DataFormatRules.Rules != null ? aExportData.DataFormatRules.Rules : new List<FormatRuleClass>(0), aExportData.HighlightRules, aExportData.HighlightValues)) * (aExportData.Data.HeaderLeft.Level + aExportData.Data.Grid.ColumnsCount), TextWide(aTitle + " - " + aSubject)), aWidth * 0.75f);

        // The page is the content width plus 36 by the scaled height plus 18 × 8 (RTF) or 18 × 3
        // (PDF), with 18-point margins on every side; CanExportToPDFRTF applies the same formula.
        iTextSharp.text.Document document = new iTextSharp.text.Document(new iTextSharp.text.Rectangle((int)(width + 36f), (int)(height + 18f * (aRTF ? 8f : 3f))), 18f, 18f, 18f, 18f);

        if (aRTF)
        {
          iTextSharp.text.rtf.RtfWriter2.GetInstance(document, aStream);
          // RTF metadata is escaped by ConvertStringExport; PDF metadata is passed as is.
          document.AddTitle(ConvertStringExport(aTitle));
          document.AddSubject(ConvertStringExport(aSubject));
          document.AddAuthor(ConvertStringExport(aAuthor));
          document.AddCreator(ConvertStringExport(Generator));
        }
        else
        {
          iTextSharp.text.pdf.PdfWriter.GetInstance(document, aStream);
          document.AddTitle(aTitle);
          document.AddSubject(aSubject);
          document.AddAuthor(aAuthor);
          document.AddCreator(Generator);
        }

        document.Open();
        try
        {
          int columns = aExportData.Data.HeaderLeft.Level + aExportData.Data.Grid.ColumnsCount;
          int rows = aExportData.Data.HeaderTop.Level + aExportData.Data.Grid.RowsCount;
          // Every column gets the same width; with the example above 420 / 7 = 60.
          _cellWidth = width / columns;

          // One extra row holds the title.
          iTextSharp.text.Table table = new iTextSharp.text.Table(columns, rows + 1);
          ((iTextSharp.text.Rectangle)table).Width = 100f;
          ((iTextSharp.text.Rectangle)table).Border = iTextSharp.text.Rectangle.NO_BORDER;
          table.Padding = 3f;

          iTextSharp.text.Font title_font = new iTextSharp.text.Font(PdfBaseFontByName(FontNameDefault), 12f, iTextSharp.text.Font.BOLD);
          // The title is cut with an ellipsis to the full content width less the cell padding.
          iTextSharp.text.Phrase title = new iTextSharp.text.Phrase(TextFit(aTitle + " - " + aSubject, title_font, width - table.Cellpadding * 2f, false), title_font);
          iTextSharp.text.Cell cell = new iTextSharp.text.Cell(title);
          cell.Colspan = columns;
          ((iTextSharp.text.Rectangle)cell).Border = iTextSharp.text.Rectangle.NO_BORDER;
          cell.NoWrap = true;
          table.AddCell(cell);

          if (aExportData.Data.HeaderLeft.Level > 0 && aExportData.Data.HeaderTop.Level > 0)
          {
            // The corner cell sits above the left header and left of the top header, with only its
            // bottom and right borders.
            cell = new iTextSharp.text.Cell();
            cell.Colspan = aExportData.Data.HeaderLeft.Level;
            cell.Rowspan = aExportData.Data.HeaderTop.Level;
            ((iTextSharp.text.Rectangle)cell).Border = iTextSharp.text.Rectangle.BOTTOM_BORDER | iTextSharp.text.Rectangle.RIGHT_BORDER;
            table.AddCell(cell);
          }

          List<FormatRuleClass> top_formats = aExportData.ColumnFormatRules != null && aExportData.ColumnFormatRules.Rules != null ? aExportData.ColumnFormatRules.Rules : new List<FormatRuleClass>(0);
          List<FormatRuleClass> left_formats = aExportData.RowFormatRules != null && aExportData.RowFormatRules.Rules != null ? aExportData.RowFormatRules.Rules : new List<FormatRuleClass>(0);
          List<FormatRuleClass> data_formats = aExportData.DataFormatRules != null && aExportData.DataFormatRules.Rules != null ? aExportData.DataFormatRules.Rules : new List<FormatRuleClass>(0);

          int index = 0;
          // iTextSharp places cells in the order they are added. So the top header rows go first,
          // followed by the left header, which interleaves each header row with its data cells.
          TableWrite(table, aExportData.Data.HeaderTop, top_formats);
          // Calling this after the top header puts the left header rows, each followed by its data
          // cells, below the header rows.
          TableWrite(table, aExportData.Data, aExportData.Data.HeaderLeft, ref index, left_formats, data_formats, aExportData.HighlightRules, aExportData.HighlightValues);

          document.Add(table);
        }
        finally
        {
          // The document is closed even when building the table failed.
          document.Close();
        }
      }
      finally
      {
        // Also releases the measuring bitmap and graphics created before the outer try.
        _cfMeasures = null;
        DataGridFinalizeFonts();
      }
    }

    /// <summary>
    /// Writes the grid to an ODS file with AODL. All rows are created first because the writers
    /// append to rows by index. Then come the base and rule styles, the left header (rows from top
    /// down), the top header (rows 0 to top-1, with corner cells) and the data, which must follow
    /// the left header in each row.
    /// </summary>
    public static void DataGridToODSExport(string aFileName, ExportData aExportData, string aTitle, string aSubject, string aAuthor)
    {
      int top = aExportData.Data.HeaderTop.Level;
      int left = aExportData.Data.HeaderLeft.Level;

      using (SpreadsheetDocument document = new SpreadsheetDocument())
      {
        document.New();
        document.DocumentMetadata.Creator = aAuthor;
        document.DocumentMetadata.Title = aTitle;

        string table_name = aTitle + " - " + aSubject;
        // Splits after top rows and left columns; the settings entry is renamed to table_name,
        // which the table below also uses.
        SplitSettingsWrite(document, table_name, top, left);

        Table table = new Table(document, table_name, String.Empty);
        document.TableCollection.Add(table);

        // Top header rows plus one row per grid row; every later write indexes into this range.
        for (int i = 0; i < aExportData.Data.HeaderTop.Level + aExportData.Data.Grid.RowsCount; i++)
        {
          Row row = new Row(table);
          table.RowCollection.Add(row);
        }

        // As in the HTML export, base styles d, t and l come before the numbered rule styles.
        StyleWrite(document, new FormatRuleClass(true), "d", -1, true);
        StyleWrite(document, new FormatRuleClass(false), "t", -1, false);
        StyleWrite(document, new FormatRuleClass(false), "l", -1, false);

        if (aExportData.DataFormatRules != null && aExportData.DataFormatRules.Rules != null)
        {
          Styles(document, aExportData.DataFormatRules.Rules, "d", true);
        }

        if (aExportData.ColumnFormatRules != null && aExportData.ColumnFormatRules.Rules != null)
        {
          Styles(document, aExportData.ColumnFormatRules.Rules, "t", false);
        }

        if (aExportData.RowFormatRules != null && aExportData.RowFormatRules.Rules != null)
        {
          Styles(document, aExportData.RowFormatRules.Rules, "l", false);
        }

        // Left header first, because FillTable appends data cells to the same rows and the header
        // cells must already be there.
        AreaWrite(document, aExportData.Data.HeaderLeft, top, false, aExportData.RowFormatRules == null ? new List<FormatRuleClass>(0) : aExportData.RowFormatRules.Rules);
        AreaWrite(document, aExportData.Data.HeaderTop, left, true, aExportData.ColumnFormatRules == null ? new List<FormatRuleClass>(0) : aExportData.ColumnFormatRules.Rules);
        FillTable(document, top, left, aExportData.Data.Grid, aExportData.DataFormatRules == null ? new List<FormatRuleClass>(0) : aExportData.DataFormatRules.Rules);

        document.SaveTo(aFileName);
      }
    }

    /// <summary>
    /// Writes a DataTable as an Excel HTML sheet in Windows-1251, with a silver header row of
    /// column names, one row per record, and the first row frozen. aColumnOrder maps each output
    /// position to a source column index and needs an entry for every column. Numbers go into x:num
    /// with invariant culture, DateTime as a day count from _zero with the xDateTime class, null
    /// and DBNull as empty cells, anything else as encoded text.
    /// </summary>
    public static void DataTableToExcelExport(Stream aStream, DataTable aDataTable, int[] aColumnOrder, string aTitle, string aSubject, string aAuthor)
    {
      using (StreamWriter writer = new StreamWriter(aStream, Encoding.GetEncoding("Windows-1251")))
      {
        int columns = aDataTable.Columns.Count;
        int rows = aDataTable.Rows.Count;
        string sheet_name = HttpUtility.HtmlEncode(ConvertSheetName(aTitle + " - " + aSubject));
        aTitle = HttpUtility.HtmlEncode(aTitle);
        aSubject = HttpUtility.HtmlEncode(aSubject);
        aAuthor = HttpUtility.HtmlEncode(aAuthor);

        writer.WriteLine("<html xmlns:v=\"urn:schemas-microsoft-com:vml\" xmlns:o=\"urn:schemas-microsoft-com:office:office\" xmlns:x=\"urn:schemas-microsoft-com:office:excel\" xmlns=\"http://www.w3.org/TR/REC-html40\">");
        writer.WriteLine(" <head>");
        writer.WriteLine("  <meta http-equiv=Content-Type content=\"text/html; charset=windows-1251\">");
        writer.WriteLine("  <meta name=ProgId content=Excel.Sheet>");
        writer.WriteLine("  <meta name=Generator content=\"" + HttpUtility.HtmlEncode(Generator) + "\">");
        writer.WriteLine("  <title>" + aTitle + "</title>");
        writer.WriteLine("  <!--[if gte mso 9]>");
        writer.WriteLine("   <xml>");
        writer.WriteLine("    <o:DocumentProperties>");
        writer.WriteLine("     <o:Subject>" + aSubject + "</o:Subject>");
        writer.WriteLine("     <o:Author>" + aAuthor + "</o:Author>");
        writer.WriteLine("    </o:DocumentProperties>");
        writer.WriteLine("   </xml>");
        writer.WriteLine("  <![endif]-->");
        writer.WriteLine("  <style>");
        // xDateTime gives the day-count cells a date display.
        writer.WriteLine("   .xDateTime{\r\n    mso-number-format:\"General Date\";\r\n   }");
        writer.WriteLine("  </style>");
        writer.WriteLine("  <!--[if gte mso 9]>");
        writer.WriteLine("   <xml>");
        writer.WriteLine("    <x:ExcelWorkbook>");
        writer.WriteLine("     <x:ExcelWorksheets>");
        writer.WriteLine("      <x:ExcelWorksheet>");
        writer.WriteLine("       <x:Name>" + sheet_name + "</x:Name>");
        writer.WriteLine("       <x:WorksheetOptions>");
        writer.WriteLine("        <x:Selected/>");
        writer.WriteLine("        <x:ProtectContents>False</x:ProtectContents>");
        writer.WriteLine("        <x:ProtectObjects>False</x:ProtectObjects>");
        writer.WriteLine("        <x:ProtectScenarios>False</x:ProtectScenarios>");
        writer.WriteLine("        <x:FreezePanes/>");
        writer.WriteLine("        <x:ActivePane>2</x:ActivePane>");
        writer.WriteLine("        <x:SplitHorizontal>1</x:SplitHorizontal>");
        writer.WriteLine("        <x:TopRowBottomPane>1</x:TopRowBottomPane>");
        writer.WriteLine("       </x:WorksheetOptions>");
        writer.WriteLine("      </x:ExcelWorksheet>");
        writer.WriteLine("     </x:ExcelWorksheets>");
        writer.WriteLine("     <x:ProtectStructure>False</x:ProtectStructure>");
        writer.WriteLine("     <x:ProtectWindows>False</x:ProtectWindows>");
        writer.WriteLine("    </x:ExcelWorkbook>");
        writer.WriteLine("    <o:shapedefaults v:ext=\"edit\" spidmax=\"1026\"/>");
        writer.WriteLine("    <o:shapelayout v:ext=\"edit\">");
        writer.WriteLine("     <o:idmap v:ext=\"edit\" data=\"1\"/>");
        writer.WriteLine("    </o:shapelayout>");
        writer.WriteLine("   </xml>");
        writer.WriteLine("  <![endif]-->");
        writer.WriteLine(" </head>");
        writer.WriteLine(" <body>");
        writer.WriteLine("  <table border=1 x:str>");
        writer.WriteLine("   <tr>");

        for (int i = 0; i < columns; i++)
        {
          // Headers read columns through aColumnOrder too, so each header stays above its values.
          writer.WriteLine("    <td bgcolor=silver>" + HttpUtility.HtmlEncode(aDataTable.Columns[aColumnOrder[i]].ColumnName) + "</td>");
        }

        writer.WriteLine("   </tr>");

        for (int row = 0; row < rows; row++)
        {
          writer.WriteLine("   <tr>");

          for (int column = 0; column < columns; column++)
          {
            object value = aDataTable.Rows[row][aColumnOrder[column]];
            writer.Write("    <td");

            if (value == DBNull.Value || value == null)
            {
              writer.Write(">");
            }
            else
            {
              Type type = value.GetType();

              if (type == FrameworkBaseDefs.TYPE_INT || type == FrameworkBaseDefs.TYPE_BYTE || type == FrameworkBaseDefs.TYPE_SHORT || type == FrameworkBaseDefs.TYPE_LONG)
              {
                writer.Write(" x:num=\"" + value.ToString() + "\">");
              }
              else if (type == FrameworkBaseDefs.TYPE_DECIMAL)
              {
                writer.Write(" x:num=\"" + ((decimal)value).ToString(NumberFormatInfo.InvariantInfo) + "\">");
              }
              else if (type == FrameworkBaseDefs.TYPE_FLOAT)
              {
                writer.Write(" x:num=\"" + ((float)value).ToString(NumberFormatInfo.InvariantInfo) + "\">");
              }
              else if (type == FrameworkBaseDefs.TYPE_DOUBLE)
              {
                writer.Write(" x:num=\"" + ((double)value).ToString(NumberFormatInfo.InvariantInfo) + "\">");
              }
              else if (type == typeof(DateTime))
              {
                // E.g. a value one and a half days after _zero is written as x:num="1.5".
                writer.Write(" class=xDateTime x:num=\"" + ((DateTime)value - _zero).TotalDays.ToString(NumberFormatInfo.InvariantInfo) + "\">");
              }
              else
              {
                writer.Write(">");
                writer.Write(HttpUtility.HtmlEncode(value.ToString()));
              }
            }

            writer.WriteLine("</td>");
          }

          writer.WriteLine("   </tr>");
        }

        writer.WriteLine("  </table>");
        writer.WriteLine(" </body>");
        writer.WriteLine("</html>");
      }
    }

    /// <summary>
    /// ODS counterpart of DataTableToExcelExport: a grey header style and a plain data style share
    /// a thin black border, the header row holds column names in aColumnOrder order, numbers are
    /// typed float with invariant culture, DateTime uses the sortable "s" form typed as a date, and
    /// other values become text.
    /// </summary>
    public static void DataTableToODSExport(string aFileName, DataTable aDataTable, int[] aColumnOrder, string aTitle, string aSubject, string aAuthor)
    {
      int columns = aDataTable.Columns.Count;
      int rows = aDataTable.Rows.Count;

      using (SpreadsheetDocument document = new SpreadsheetDocument())
      {
        document.New();

        string table_name = aTitle + " - " + aSubject;
        // A split after one row and no columns freezes the header row.
        SplitSettingsWrite(document, table_name, 1, 0);

        CellStyle header_style = new CellStyle(document);
        header_style.StyleName = "header";
        header_style.CellProperties.BackgroundColor = "#C0C0C0";
        document.Styles.Add(header_style);

        CellStyle data_style = new CellStyle(document);
        data_style.StyleName = "data";
        document.Styles.Add(data_style);

        data_style.CellProperties.Border = header_style.CellProperties.Border = "0.05pt solid #000000";

        document.DocumentMetadata.Creator = aAuthor;
        document.DocumentMetadata.Title = aTitle;

        Table table = new Table(document, table_name, String.Empty);
        document.TableCollection.Add(table);

        Row table_row = new Row(table);
        table.RowCollection.Add(table_row);

        for (int i = 0; i < columns; i++)
        {
          Cell cell = new Cell(table);
          cell.StyleName = "header";
          Paragraph paragraph = ParagraphBuilder.CreateSpreadsheetParagraph(document);
          SimpleText text = new SimpleText(document, aDataTable.Columns[aColumnOrder[i]].ColumnName);
          paragraph.TextContent.Add(text);
          cell.Content.Add(paragraph);
          table_row.CellCollection.Add(cell);
        }

        for (int row = 0; row < rows; row++)
        {
          table_row = new Row(table);
          table.RowCollection.Add(table_row);

          for (int column = 0; column < columns; column++)
          {
            Cell cell = new Cell(table);
            cell.StyleName = "data";
            object value = aDataTable.Rows[row][aColumnOrder[column]];

            if (value != DBNull.Value && value != null)
            {
              Type type = value.GetType();

              if (type == FrameworkBaseDefs.TYPE_INT || type == FrameworkBaseDefs.TYPE_BYTE || type == FrameworkBaseDefs.TYPE_SHORT || type == FrameworkBaseDefs.TYPE_LONG)
              {
                cell.OfficeValue = value.ToString();
                cell.OfficeValueType = "float";
              }
              else if (type == FrameworkBaseDefs.TYPE_DECIMAL)
              {
                cell.OfficeValue = ((decimal)value).ToString(NumberFormatInfo.InvariantInfo);
                cell.OfficeValueType = "float";
              }
              else if (type == FrameworkBaseDefs.TYPE_FLOAT)
              {
                cell.OfficeValue = ((float)value).ToString(NumberFormatInfo.InvariantInfo);
                cell.OfficeValueType = "float";
              }
              else if (type == FrameworkBaseDefs.TYPE_DOUBLE)
              {
                cell.OfficeValue = ((double)value).ToString(NumberFormatInfo.InvariantInfo);
                cell.OfficeValueType = "float";
              }
              else if (type == typeof(DateTime))
              {
                cell.OfficeValue = ((DateTime)value).ToString("s", NumberFormatInfo.InvariantInfo);
                cell.OfficeValueType = "date";
              }
              else
              {
                Paragraph paragraph = ParagraphBuilder.CreateSpreadsheetParagraph(document);
                paragraph.TextContent.Add(new SimpleText(document, value.ToString()));
                cell.Content.Add(paragraph);
              }
            }

            table_row.CellCollection.Add(cell);
          }
        }

        document.SaveTo(aFileName);
      }
    }

    /// <summary>
    /// Exports through OpenXmlExcelExporter. It indexes the measures by ID, where a duplicate ID
    /// makes Dictionary.Add throw, and turns the page description's context, column and row
    /// segments into captions, localizing names marked ltName. It passes the current user name as
    /// author and returns aFileName unchanged.
    /// </summary>
    public static string Excel2007Export(string aFileName, ExportData aExportData, OlapMeasureCollectionBase aMeasures, string aTitle, string aSubject, PageDescription aPageDescription)
    {
      Dictionary<string, OlapMeasureObjectBase> measures = new Dictionary<string, OlapMeasureObjectBase>();

      if (aMeasures != null)
      {
        foreach (OlapMeasureObjectBase measure in aMeasures.Values)
        {
          measures.Add(measure.ID, measure);
        }
      }

      ExportHierarchyCaptions captions = null;

      if (aPageDescription != null)
      {
        captions = new ExportHierarchyCaptions();

        foreach (DescriptionSegment segment in aPageDescription.Segments)
        {
          if (segment.Name == DescriptionSegmentName.dsnContext)
          {
            foreach (SegmentItem item in segment.Items)
            {
              // Context items keep their value; column and row items only contribute a caption
              // with a null value.
              captions.Context.Add(item.LocalizableType == LocalizableType.ltName ? ResourceUtils.StringGet(item.Name, typeof(LorsaZoDefs).Assembly) : item.Name, item.Value);
            }
          }
          else if (segment.Name == DescriptionSegmentName.dsnColumns)
          {
            foreach (SegmentItem item in segment.Items)
            {
              captions.Columns.Add(item.LocalizableType == LocalizableType.ltName ? ResourceUtils.StringGet(item.Name, typeof(LorsaZoDefs).Assembly) : item.Name, (string)null);
            }
          }
          else if (segment.Name == DescriptionSegmentName.dsnRows)
          {
            foreach (SegmentItem item in segment.Items)
            {
              captions.Rows.Add(item.LocalizableType == LocalizableType.ltName ? ResourceUtils.StringGet(item.Name, typeof(LorsaZoDefs).Assembly) : item.Name, (string)null);
            }
          }
        }
      }

      OpenXmlExcelExporter exporter = new OpenXmlExcelExporter(aFileName, aExportData, aTitle, aSubject, Win32Utils.UserNameGet(), measures, captions);
      exporter.Export();

      return aFileName;
    }
    #endregion

    #region Public properties
    /// <summary>
    /// Like every property below, reads a localized string from this assembly's resources by key on
    /// each get.
    /// </summary>
    public static string ErrorExcel
    {
      get { return ResourceUtils.StringGet("ExportUtils_Error_Excel", typeof(ExportUtils).Assembly); }
    }

    public static string ErrorExcel2007
    {
      get { return ResourceUtils.StringGet("ExportUtils_Error_Excel2007", typeof(ExportUtils).Assembly); }
    }

    public static string ErrorODS
    {
      get { return ResourceUtils.StringGet("ExportUtils_Error_ODS", typeof(ExportUtils).Assembly); }
    }

    public static string ErrorExport
    {
      get { return ResourceUtils.StringGet("ExportUtils_Error_Export", typeof(ExportUtils).Assembly); }
    }

    public static string ErrorPDF
    {
      get { return ResourceUtils.StringGet("ExportUtils_Error_PDF", typeof(ExportUtils).Assembly); }
    }

    public static string ErrorRTF
    {
      get { return ResourceUtils.StringGet("ExportUtils_Error_RTF", typeof(ExportUtils).Assembly); }
    }

    public static string FilterExcel
    {
      get { return ResourceUtils.StringGet("ExportUtils_Filter_Excel", typeof(ExportUtils).Assembly); }
    }

    public static string FilterExcel2007
    {
      get { return ResourceUtils.StringGet("ExportUtils_Filter_Excel2007", typeof(ExportUtils).Assembly); }
    }

    public static string FilterODS
    {
      get { return ResourceUtils.StringGet("ExportUtils_Filter_ODS", typeof(ExportUtils).Assembly); }
    }

    public static string FilterPDF
    {
      get { return ResourceUtils.StringGet("ExportUtils_Filter_PDF", typeof(ExportUtils).Assembly); }
    }

    public static string FilterPNG
    {
      get { return ResourceUtils.StringGet("ExportUtils_Filter_PNG", typeof(ExportUtils).Assembly); }
    }

    public static string FilterRTF
    {
      get { return ResourceUtils.StringGet("ExportUtils_Filter_RTF", typeof(ExportUtils).Assembly); }
    }

    public static string QuestionOpen
    {
      get { return ResourceUtils.StringGet("ExportUtils_Question_Open", typeof(ExportUtils).Assembly); }
    }
    #endregion

    #region Nested types
    private partial struct Comment
    {
      /// <summary>
      /// Sheet row of the note, the top header height plus the grid row, as DataWrite computes it.
      /// </summary>
      private readonly int _row;
      /// <summary>
      /// Sheet column of the note, the left header width plus the grid column.
      /// </summary>
      private readonly int _column;
      /// <summary>
      /// Note text; Comments HTML-encodes it when writing.
      /// </summary>
      private readonly string _value;
    }
    #endregion
  }
}
