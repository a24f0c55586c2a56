/*
 * Writes an OLAP grid export to a spreadsheet package with the Open XML SDK. The package holds one
 * worksheet with the header trees, caption rows and data cells. When the export shows a chart, it
 * adds a second worksheet whose drawing holds a chart bound to ranges of the grid sheet. Export
 * drives everything in a fixed order: the style tables and the lookup dictionaries keyed "t", "l",
 * "property" and so on are built before the grid sheet reads them, and the registered styles
 * become fonts, fills and cell formats only after the grid has added its highlight styles. The
 * grid is first built as rows of empty cells in mTableRows, which the header, caption and data
 * writers then fill by 1-based row and column positions, while chart helpers read mChartType,
 * which ChartCreate sets first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using FrameworkBase.Utils;
using Charts = DocumentFormat.OpenXml.Drawing.Charts;
using Dml = DocumentFormat.OpenXml.Drawing;
using Xdr = DocumentFormat.OpenXml.Drawing.Spreadsheet;
using ExtendedProperties = DocumentFormat.OpenXml.ExtendedProperties;
using VariantTypes = DocumentFormat.OpenXml.VariantTypes;
using DrawingColor = System.Drawing.Color;
using DrawingFont = System.Drawing.Font;
using FontStyle = System.Drawing.FontStyle;
using Graphics = System.Drawing.Graphics;
using ExportData = OlapFormsFramework.Windows.Forms.Grid.ExportData;
using OlapVisualizationMode = OlapFormsFramework.Windows.Forms.Grid.OlapVisualizationMode;
using OlapChartType = OlapFormsFramework.Windows.Forms.Grid.Charting.OlapChartType;
using OlapChartArgument = OlapFormsFramework.Windows.Forms.Grid.Charting.OlapChartArgument;
using HighlightRuleClass = OlapFormsFramework.Windows.Forms.Grid.HighlightRules.HighlightRuleClass;
using Formatting = OlapFormsFramework.Windows.Forms.Grid.Formatting;
using FormatRuleClass = OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatRuleClass;
using FormatSettings = OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatSettings;
using FormatDateCategory = OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatDateCategory;
using FormatNumberCategory = OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatNumberCategory;
using FormatType = OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatType;
using DateTimeType = OlapFormsFramework.Windows.Forms.Grid.Formatting.DateTimeType;
using AlignHorizontal = OlapFormsFramework.Windows.Forms.Grid.Formatting.AlignHorizontal;
using AlignVertical = OlapFormsFramework.Windows.Forms.Grid.Formatting.AlignVertical;
using GradientUtils = OlapFormsFramework.Utils.GradientUtils;
using HighlightStyleType = OlapFormsFramework.Utils.HighlightStyleType;
using FontUtils = FormsFramework.Utils.FontUtils;
using FrameworkBaseDefs = FrameworkBase.FrameworkBaseDefs;
using OlapDataArray = OlapFramework.Data.OlapDataArray;
using OlapDataItem = OlapFramework.Data.OlapDataItem;
using OlapDataItemState = OlapFramework.Data.OlapDataItemState;
using OlapDataTree = OlapFramework.Data.OlapDataTree;
using OlapMeasureObjectBase = OlapFramework.Olap.Metadata.OlapMeasureObjectBase;
using OlapMeasureValueType = OlapFramework.Olap.Metadata.OlapMeasureValueType;

namespace LorsaZo.Utils {
  /// <summary>
  /// The instance creates GDI fonts while measuring text, so it should be disposed after Export to
  /// release them.
  /// </summary>
  public class OpenXmlExcelExporter: IDisposable {
    /// <summary>
    /// Only stores the inputs and derives the chart flag and both sheet names; no file is touched
    /// until Export runs.
    /// </summary>
    public OpenXmlExcelExporter(string aFileName, ExportData aExportData, string aTitle, string
      aSubject, string aAuthor, Dictionary<string, OlapMeasureObjectBase> aMeasureFormats,
      ExportHierarchyCaptions aHierarchyCaptions) {
      mFileName           = aFileName;
      mExportData         = aExportData;
      mTitle              = aTitle;
      mSubject            = aSubject;
      mAuthor             = aAuthor;
      mMeasureFormats     = aMeasureFormats;
      mHierarchyCaptions  = aHierarchyCaptions;
      // The chart sheet is made only when VisualizationMode contains the ovmChart bit and
      // ChartShow is also set; a mode with ovmChart but ChartShow false still produces a single
      // sheet.
      mIsWithChart        = (mExportData.VisualizationMode & OlapVisualizationMode.ovmChart) ==
        OlapVisualizationMode.ovmChart && mExportData.ChartProperties.ChartShow;
      var _asm           = System.Reflection.Assembly.GetAssembly(GetType());
      // Both names pass through TitleCorrect so they meet worksheet-name limits; the grid name is
      // also quoted into every chart series formula, so it must match the sheet's real name.
      mGridSheetName     = TitleCorrect(mSubject + " - " + ResourceUtils.StringGet(
        "OpenXmlExcelExporter_GridName", _asm));
      mChartSheetName    = TitleCorrect(mSubject + " - " + ResourceUtils.StringGet(
        "OpenXmlExcelExporter_ChartName", _asm));
    }

    private readonly string                    mFileName;
    private readonly string                    mAuthor;
    private readonly ExportData                mExportData;


    private readonly string                    mTitle;
    private readonly string                    mSubject;

    private readonly string                    mGridSheetName;
    private readonly string                    mChartSheetName;

    private readonly bool                      mIsWithChart;
    private readonly Dictionary<string,
      OlapMeasureObjectBase>                   mMeasureFormats;

    /// <summary>
    /// Fallback data-cell rule used by the measure-based FormatStyleGet when no data format rule
    /// applies; XmlStylesAssemblingCreate also registers it with the totals back color.
    /// </summary>
    private readonly FormatRuleClass           mDefaultFormat = new FormatRuleClass(true);

    /// <summary>
    /// GDI fonts shared across cells for text measurement, matched by name, size and style; every
    /// font added here is disposed in Dispose.
    /// </summary>
    private List<DrawingFont>                  mFontsArr      = new List<DrawingFont>();
    /// <summary>
    /// Cache for NumberToColumnName keyed by 1-based column number, for example 28 maps to "AB".
    /// </summary>
    private Dictionary<int, string>            mMapColumnIndexes = new Dictionary<int, string>();
    /// <summary>
    /// Per measure ID: the chosen rule, its registered style ID and its measuring font, so later
    /// non-total cells of the same measure skip rule search and style registration.
    /// </summary>
    private Dictionary<string, Triplet<FormatRuleClass, uint, DrawingFont>> mHighlightCache =
      new Dictionary<string, Triplet<FormatRuleClass, uint, DrawingFont>>();
    /// <summary>
    /// Switches the per-measure cache on; nothing in this class changes it from true.
    /// </summary>
    private bool                               mIterativeCalculation = true;
    private Borders                            mBorders;
    private CellFormats                        mCellFormats;
    private CellStyleFormats                   mCellStyleFormats;

    private float                              mColumnWidth;
    private int                                mLastColumnIndex;
    private List<float>                        mColumnsWidth;
    private List<FormatRuleClass>              mDataFormatRules;
    private Fills                              mFills;
    private Fonts                              mFonts;
    private Graphics                           mGraphics;
    private OlapDataTree                       mHeaderLeftTree;
    private OlapDataTree                       mHeaderTopTree;
    private int                                mHeaderLeftTreeMaxRowLevel;
    private int                                mHeaderTopTreeMaxColLevel;
    private ExportHierarchyCaptions            mHierarchyCaptions;
    /// <summary>
    /// Number of caption rows above the top header: Context.Count plus one spacer row when context
    /// captions exist, plus one row for the column caption.
    /// </summary>
    private int                                mTopFieldsExportHead;
    /// <summary>
    /// Style IDs for left header cells, keyed by level name, "[Measures]", "property",
    /// "totals_tree", "l" or "l0".
    /// </summary>
    private Dictionary<string, uint>           mMapStylesTypes;
    /// <summary>
    /// Per measure ID, true when at least one cell of that measure in the data array is null;
    /// HighlightingByRules passes it on to GradientUtils.
    /// </summary>
    private Dictionary<string, bool>           mMeasuresExists;
    private List<MergeCell>                    mMergeCells;
    private NumberingFormats                      mNumberFormats;
    private uint                               mNumFmt;

    private OXStyles                           mStyles;
    /// <summary>
    /// Every worksheet row paired with its cells in column order; index r - 1 holds row r and cell
    /// index c - 1 holds column c.
    /// </summary>
    private List<Pair<Row, List<Cell>>>        mTableRows;

    /// <summary>
    /// Top header depth plus left header leaf count; adding mTopFieldsExportHead gives the last
    /// worksheet row.
    /// </summary>
    private int                                mTableSchemasMaxRow;
    private Stylesheet                         mXlStyles;
    /// <summary>
    /// Style IDs for top header cells, keyed like mMapStylesTypes but with "t" and "t0" as the
    /// generic keys.
    /// </summary>
    private Dictionary<string, uint>           mXlStylesDic;
    private OlapChartType                      mChartType;
    private bool                               mNeedPerspective;

    /// <summary>
    /// Walks 'A' to 'Z' counting from 1, so 1 gives 'A' and 26 gives 'Z'; any value outside 1..26
    /// falls through to 'A'.
    /// </summary>
    private static char NumberToChar(int aNum) {
      var _j = 0;

      for(var _i = 'A'; _i <= 'Z'; _i++) {
        _j++;

        if(_j != aNum) {
          continue;
        }

        return _i;
      }

      return 'A';
    }

    /// <summary>
    /// Font and fill indexes come from the style ID. DefaultStylesCreate adds one font and two
    /// fills before StyleCollectionCreate appends one of each per style, so the indexes line up
    /// when style IDs start at 2 and follow that append order: ID 2 uses font 1 and fill 2.
    /// </summary>
    private static CellFormat CreateCellFormat(OXStyle aStyle, uint aNumberFormatID) {
      var _cellFormat = new CellFormat();

      _cellFormat.NumberFormatId = aNumberFormatID;
      _cellFormat.FontId  = aStyle.ID - 1U;
      _cellFormat.FillId = aStyle.ID;
      // Border 1 is the thin border from DefaultStylesCreate, so every generated style frames its
      // cell.
      _cellFormat.BorderId = 1U;
      _cellFormat.FormatId = 0U;

      var _alignment = new Alignment();

      // Wrapping is on for every generated style, so long captions break across lines inside the
      // cell instead of running into neighbours.
      _alignment.WrapText = true;

      if(aStyle.Orientation == Formatting.Orientation.oVertical) {
        // A rotation of 90 turns the text to read upward for vertically oriented header cells.
        _alignment.TextRotation = 90U;
      }

      // An alignment value without a case leaves the attribute unset, so the cell falls back to
      // default alignment.
      switch(aStyle.AlignHorizontal) {
        case AlignHorizontal.ahLeft:
          _alignment.Horizontal = HorizontalAlignmentValues.Left;
          break;
        case AlignHorizontal.ahCenter:
          _alignment.Horizontal = HorizontalAlignmentValues.Center;
          break;
        case AlignHorizontal.ahRight:
          _alignment.Horizontal = HorizontalAlignmentValues.Right;
          break;
      }

      switch(aStyle.AlignVertical) {
        case AlignVertical.avTop:
          _alignment.Vertical = VerticalAlignmentValues.Top;
          break;
        case AlignVertical.avMiddle:
          _alignment.Vertical = VerticalAlignmentValues.Center;
          break;
        case AlignVertical.avBottom:
          _alignment.Vertical = VerticalAlignmentValues.Bottom;
          break;
      }

      _cellFormat.Append(_alignment);

      return _cellFormat;
    }

    /// <summary>
    /// Builds an A1-style reference from 1-based row and column, for example row 5 and column 28
    /// give "AB5".
    /// </summary>
    private string CellReferenceGet(int aRow, int aCol) {
      return NumberToColumnName(aCol) + aRow;
    }

    /// <summary>
    /// Absolute form used in chart formulas, for example row 5 and column 2 give "$B$5".
    /// </summary>
    private string CellRefFormat(int aRow, int aCol) {
      return String.Format("${0}${1}", NumberToColumnName(aCol), aRow);
    }

    /// <summary>
    /// Alpha is dropped and each channel becomes two uppercase hex digits, so Color.Black gives
    /// "000000".
    /// </summary>
    private static string ColorToHex(DrawingColor aColor) {
      var _r = aColor.R;
      var _g = aColor.G;
      var _b = aColor.B;

      return _r.ToString("X2") + _g.ToString("X2") + _b.ToString("X2");
    }

    /// <summary>
    /// Converts a 1-based column number to letters in bijective base 26, collecting the lowest
    /// letter first and reversing at the end. For 28: 27 % 26 + 1 = 2 gives 'B' and 27 / 26 = 1;
    /// then 0 % 26 + 1 = 1 gives 'A' and the loop stops, giving "AB".
    /// </summary>
    private string NumberToColumnName(int aCol) {
      if(mMapColumnIndexes.ContainsKey(aCol)) {
        return mMapColumnIndexes[aCol];
      }

      var _chars = new List<char>();

      var _takt = aCol;

      do {
        // Decrementing before each digit makes the letters run 1..26 with no zero digit: 26
        // becomes 25, which gives 'Z' and then stops, rather than carrying into two letters.
        _takt--;
        _chars.Add(NumberToChar(_takt % 26 + 1));
        _takt /= 26;
      } while(_takt != 0);

      var _result = new StringBuilder();

      for(var _i = _chars.Count - 1; _i >= 0; _i--) {
        _result.Append(_chars[_i]);
      }

      var _res = _result.ToString();
      mMapColumnIndexes.Add(aCol, _res);

      return _res;
    }

    /// <summary>
    /// Turns each single-quoted literal of a .NET format into a double-quoted literal, the form
    /// spreadsheet format codes use for literal text. A backslash makes the scan skip the next
    /// character, so an escaped quote is not taken as a delimiter. Example: "d 'de' MMMM" becomes
    /// "d \"de\" MMMM".
    /// </summary>
    private static string ConversionExcelColumnConst(string aFormat) {
      var _skip   = true;

      while(_skip) {
        var _i      = 0;
        _skip       = false;

        var _iEScBegin  = -1;
        var _iEScEnd    = -1;

        // Each pass finds only the first opening and closing quote pair, then the outer loop
        // restarts the scan from the start of the string.
        for(; _i < aFormat.Length; _i++) {
          if(aFormat[_i] == '\\') {
            _i++;
            continue;
          }

          if(aFormat[_i] != '\'') {
            continue;
          }

          if(_iEScBegin != -1) {
            _iEScEnd = _i;
            break;
          } else {
            _iEScBegin = _i;
            continue;
          }
        }

        if(_iEScBegin != -1 && _iEScEnd != -1) {
          // String.Replace changes every occurrence of the quoted segment, so repeats of the same
          // literal are converted in one pass.
          aFormat = aFormat.Replace(aFormat.Substring(_iEScBegin, _iEScEnd - _iEScBegin + 1),
            string.Format("\"{0}\"", aFormat.Substring(_iEScBegin + 1, _iEScEnd - _iEScBegin - 1)));

          // Another pass runs when the closing quote was not the last character, since more quoted
          // segments may follow; converted segments use double quotes and are not matched again.
          if(_i != aFormat.Length - 1) {
            _skip = true;
          }
        }
      }

      return aFormat;
    }

    /// <summary>
    /// Escapes the culture's date and time separators with a backslash so they print literally, and
    /// turns "tt" into AM/PM. Each match includes the character before the separator, which must
    /// not be a backslash, so escaped separators stay as they are. With "/" and ":", "M/d/yyyy h:mm
    /// tt" becomes "M\/d\/yyyy h\:mm AM/PM".
    /// </summary>
    private static string ConversionExcelDateTime(string aFormat, DateTimeFormatInfo aDTFormat) {
      return Regex.Replace(aFormat,
        "([^\\\\](?<DS>\\" + aDTFormat.DateSeparator + "))|([^\\\\](?<TS>\\" + aDTFormat.TimeSeparator +
        "))|(?<tt>(tt))", delegate(Match aMatch) {
        if(aMatch.Groups["DS"].Captures.Count != 0) {
          return aMatch.Value.Replace(aDTFormat.DateSeparator, string.Format("\\{0}",
            aDTFormat.DateSeparator));
        }

        if(aMatch.Groups["TS"].Captures.Count != 0) {
          return aMatch.Value.Replace(aDTFormat.TimeSeparator, string.Format("\\{0}",
            aDTFormat.TimeSeparator));
        }

        if(aMatch.Groups["tt"].Captures.Count != 0) {
          return aMatch.Value.Replace("tt", "AM/PM");
        }

        return aMatch.Value;
      });
    }

    /// <summary>
    /// Appends a point and that many zeros, for example 3 gives ".000"; zero or a negative count
    /// appends nothing.
    /// </summary>
    private static void DecimalPlaces(StringBuilder aStrBuilder, int aDecimalPlaces) {
      if(aDecimalPlaces > 0) {
        aStrBuilder.Append(".");

        for(var _i = 1; _i <= aDecimalPlaces; _i++) {
          aStrBuilder.Append("0");
        }
      }
    }

    /// <summary>
    /// In a solid pattern fill the pattern foreground color is what shows, so the style's back
    /// color goes into ForegroundColor.
    /// </summary>
    private static Fill CreateFill(DrawingColor aBackColor) {
      var _patternFill = new PatternFill {
        PatternType = PatternValues.Solid
      };

      // Foreground color
      ForegroundColor _foreground = new ForegroundColor {
        Rgb = ColorToHex(aBackColor)
      };

      _patternFill.ForegroundColor = _foreground;

      // Background color
      BackgroundColor _background = new BackgroundColor {
        Indexed = 64U
      };

      _patternFill.BackgroundColor = _background;

      return new Fill(_patternFill);
    }

    /// <summary>
    /// Builds the font entry of one generated style; bold, italic, strike and underline elements
    /// are added only when their flag is set.
    /// </summary>
    private static DocumentFormat.OpenXml.Spreadsheet.Font CreateFont(OXStyle aStyle) {
      var _font = new DocumentFormat.OpenXml.Spreadsheet.Font();

      var _fontSize = new FontSize {
        Val = (double) aStyle.FontSize
      };

      _font.Append(_fontSize);

      // TextColorRgb is an ARGB integer; ColorToHex keeps only its red, green and blue parts.
      var _color = new Color {
        Rgb = ColorToHex(DrawingColor.FromArgb(aStyle.TextColorRgb))
      };

      _font.Append(_color);

      var _fontName = new FontName {
        Val = aStyle.FontName
      };

      _font.Append(_fontName);

      if(aStyle.IsBold) {
        _font.Bold = new Bold();
      }

      if(aStyle.IsItalic) {
        _font.Italic = new Italic();
      }

      if(aStyle.IsStrikeout) {
        _font.Strike = new Strike();
      }

      if(aStyle.IsUnderline) {
        _font.Underline = new Underline();
      }

      return _font;
    }

    /// <summary>
    /// Removes the characters a worksheet name may not contain and enforces the 31-character limit.
    /// Copying stops once 32 characters are kept. A 32-character result is cut to 28 and "..." is
    /// added, giving 31; names of 31 characters or fewer are kept whole.
    /// </summary>
    private static string TitleCorrect(string aTitle) {
      var _title = new StringBuilder(32);

      for(var _index = 0; (_index < aTitle.Length) && (_title.Length < 32); _index++) {
        if((aTitle[_index] == '\\') || (aTitle[_index] == '/') || (aTitle[_index] == '?') ||
          (aTitle[_index] == '*') || (aTitle[_index] == '[') || (aTitle[_index] == ']') ||
          (aTitle[_index] == ':')) {
          continue;
        }

        _title.Append(aTitle[_index]);
      }

      if(_title.Length > 31) {
        _title.Length = 28;
        _title.Append("...");
      }

      return _title.ToString();
    }

    /// <summary>
    /// Values are in inches; both the grid sheet and the chart sheet use these margins.
    /// </summary>
    private static PageMargins CreatePageMargins() {
      var _pageMargins = new PageMargins {
        Left = 0.75,
        Right = 0.75,
        Top = 1.00,
        Bottom = 1.00,
        Header = 0.50,
        Footer = 0.50
      };

      return _pageMargins;
    }

    /// <summary>
    /// The relationship ID ties this workbook entry to the worksheet part that Export adds under
    /// the same ID.
    /// </summary>
    private static Sheet CreateSheet(string aName, uint aSheetId, string aRelationId) {
      var _sheet = new Sheet();

      _sheet.Name = aName;
      _sheet.SheetId = (uint) aSheetId;
      _sheet.Id = aRelationId;

      return _sheet;
    }

    /// <summary>
    /// Converts a pixel width to column-width units by taking off 5 pixels and dividing by 6 pixels
    /// per character, then adding 0.005. Example: 77 pixels gives 72 / 6 = 12, then (1200 + 0.5) /
    /// 100 = 12.005.
    /// </summary>
    private static float TransformExcelColumnWidth(float aExcelWidth) {
      return (float)((((aExcelWidth - 5f) / 6f) * 100f + 0.5) / 100d);
    }

    /// <summary>
    /// Writes one Column per sheet column from 1 to mLastColumnIndex. Left header columns, and any
    /// column without a measured width, get 12. Data columns read mColumnsWidth offset by the left
    /// header depth: with a depth of 2, column 3 reads entry 0. It must run after
    /// TableDataRowsCreate, which fills mColumnsWidth.
    /// </summary>
    private Columns CreateTableColumns() {
      var _columns = new Columns();
      var _takt = (uint) 1;

      while(_takt <= mLastColumnIndex) {
        var _column = new Column();
        _column.BestFit = true;
        _column.CustomWidth = true;

        _column.Min = _takt;
        _column.Max = _takt;

        var _index = (int) _takt - mHeaderLeftTreeMaxRowLevel - 1;
        _column.Width = (double) (_index >= 0 && _index < mColumnsWidth.Count ?
          mColumnsWidth[_index] : 12f);

        _columns.Append(_column);

        _takt = _takt + 1;
      }

      return _columns;
    }

    /// <summary>
    /// Resolves the named .NET patterns of the given culture, converts the pattern to spreadsheet
    /// syntax and adds a locale tag holding the LCID in hex. For example, LCID 1033 with "Short
    /// Date" gives a code starting "[$-409]".
    /// </summary>
    private static string DateTimeFormatGet(string aFormat, int aCultureFormatLCID) {
      // Callers skip this method when the LCID is -1; any other LCID without a known culture makes
      // GetCultureInfo throw CultureNotFoundException.
      var _DTFormat = CultureInfo.GetCultureInfo(aCultureFormatLCID).DateTimeFormat;
      string _format;

      switch(aFormat) {
        case "Short Date":
          _format = _DTFormat.ShortDatePattern;
          break;
        case "Short Time":
          _format = _DTFormat.ShortTimePattern;
          break;
        case "Long Date":
          _format = _DTFormat.LongDatePattern;
          break;
        case "Long Time":
          _format = _DTFormat.LongTimePattern;
          break;
        default:
          _format = aFormat;
          break;
      }

      return String.Format("[$-{0}]{1}", aCultureFormatLCID.ToString("X"),
        ConversionExcelDateTime(ConversionExcelColumnConst(_format), _DTFormat));
    }

    /// <summary>
    /// With the default date category the item's own format string and LCID are converted, with a
    /// fixed month/day/year pattern as fallback when the item, its format or its LCID is missing.
    /// Otherwise Location picks one of three culture names and DateTimeType picks a fixed code. A
    /// general location whose current culture is none of the three, or an unlisted DateTimeType,
    /// reaches the null at the end.
    /// </summary>
    private static string DateTimeFormatGet(FormatSettings aFormatSettings, OlapDataItem aDataItem) {
      if(aFormatSettings.DateCategory == FormatDateCategory.fdcDefault) {
        if((aDataItem == null) || String.IsNullOrEmpty(aDataItem.FormatString) ||
          (aDataItem.LCID == -1)) {
          return "m/d/yy\\ h:mm:ss\\ AM/PM;@";
        }

        return DateTimeFormatGet(aDataItem.FormatString, aDataItem.LCID);
      }

      // "en-US" also covers any Location value the switch does not list.
      var _lanq = "en-US";

      switch(aFormatSettings.Location)
      {
        case Formatting.Location.lGeneral:          _lanq = FrameworkBaseDefs.CurrentCulture.Name;  break;
        case Formatting.Location.lEng:  _lanq = "en-US";                                break;
        case Formatting.Location.lUkr:            _lanq = "uk-UA";                                break;
        case Formatting.Location.lRus:              _lanq = "ru-RU";                                break;
      }

      switch(_lanq)
      {
        case "en-US":
          switch(aFormatSettings.DateTimeType)
          {
            case DateTimeType.dttFullDateLongTime:
              return
              "[$-409]" +
              "dddd\\, mmmm\\ dd\\, yyyy\\ h:mm:ss\\ AM/PM" + ";" +
              "@";
            case DateTimeType.dttFullDateShortTime:
              return
              "[$-409]" +
              "dddd\\, mmmm\\ dd\\, yyyy\\ h:mm\\ AM/PM" + ";" +
              "@";
              case DateTimeType.dttGeneralDateLongTime:
              return
              "[$-409]" +
              "m/d/yy\\ h:mm:ss\\ AM/PM" + ";" +
              "@";
            case DateTimeType.dttGeneralDateShortTime:
              return
              "[$-409]" +
              "m/d/yy\\ h:mm\\ AM/PM" + ";" +
              "@";
            case DateTimeType.dttLongDate:
              return
              "[$-409]" +
              "dddd\\, mmmm\\ dd\\,\\ yyyy" + ";" +
              "@";
            case DateTimeType.dttLongTime:
              return
              "[$-409]" +
              "h:mm:ss\\ AM/PM" + ";" +
              "@";
            case DateTimeType.dttShortDate:
              return
              "[$-409]" +
              "m/d/yyyy" + ";" +
              "@";
            case DateTimeType.dttShortTime:
              return
              "[$-409]" +
              "h:mm\\ AM/PM" + ";" +
              "@";
            case DateTimeType.dttYearMonth:
              return
              "[$-409]" +
              "mmmm\\,\\ yyyy" + ";" +
              "@";
          }

          break;
        // ===============
        case "uk-UA":
          switch(aFormatSettings.DateTimeType)
          {
            case DateTimeType.dttFullDateLongTime:
              return
              "[$-FC22]" +
              "d\\ mmmm\\ yyyy\" р.\"\\ h:mm:ss" + ";" +
              "@";
            case DateTimeType.dttFullDateShortTime:
              return
              "[$-FC22]" +
              "d\\ mmmm\\ yyyy\" р.\"\\ h:mm" + ";" +
              "@";
              case DateTimeType.dttGeneralDateLongTime:
              return
              "dd\\.mm\\.yyyy\\ h:mm:ss" + ";" +
              "@";
            case DateTimeType.dttGeneralDateShortTime:
              return
              "dd\\.mm\\.yyyy\\ h:mm" + ";" +
              "@";
            case DateTimeType.dttLongDate:
              return
              "[$-FC22]" +
              "d\\ mmmm\\ yyyy\" р.\"" + ";" +
              "@";
            case DateTimeType.dttLongTime:
              return
              "h:mm:ss" + ";" +
              "@";
            case DateTimeType.dttShortDate:
              return
              "dd\\.mm\\.yyyy" + ";" +
              "@";
            case DateTimeType.dttShortTime:
              return
              "h:mm" + ";" +
              "@";
            case DateTimeType.dttYearMonth:
              return
              "[$-422]" +
              "mmmm\\ yyyy \"р.\"" + ";" +
              "@";
          }

          break;
        // ===============
        case "ru-RU":
          switch(aFormatSettings.DateTimeType)
          {
            case DateTimeType.dttFullDateLongTime:
              return
              "[$-FC19]" +
              "d\\ mmmm\\ yyyy\" г.\"\\ h:mm:ss" + ";" +
              "@";
            case DateTimeType.dttFullDateShortTime:
              return
              "[$-FC19]" +
              "d\\ mmmm\\ yyyy\" г.\"\\ h:mm" + ";" +
              "@";
              case DateTimeType.dttGeneralDateLongTime:
              return
              "dd/mm/yyyy\\ h:mm:ss" + ";" +
              "@";
            case DateTimeType.dttGeneralDateShortTime:
              return
              "dd/mm/yyyy\\ h:mm" + ";" +
              "@";
            case DateTimeType.dttLongDate:
              return
              "[$-FC19]" +
              "d\\ mmmm\\ yyyy\" г.\"" + ";" +
              "@";
            case DateTimeType.dttLongTime:
              return
              "h:mm:ss" + ";" +
              "@";
            case DateTimeType.dttShortDate:
              return
              "dd/mm/yyyy" + ";" +
              "@";
            case DateTimeType.dttShortTime:
              return
              "h:mm" + ";" +
              "@";
            case DateTimeType.dttYearMonth:
              return
              "[$-419]" +
              "mmmm\\ yyyy\\ \"г.\"" + ";" +
              "@";
          }

          break;
      }

      // A null code becomes no custom format: XlNumberCreate returns null for it, and
      // StyleCollectionCreate then gives the cell format number format 0.
      return null;
    }

    /// <summary>
    /// Maps an OLAP format string to a spreadsheet number format code, using the measure's own
    /// format when the item has none. The measure ID must be a key of mMeasureFormats, because the
    /// indexer throws otherwise. Date measures with a known LCID become date codes, and named
    /// formats map to fixed codes. Anything else ends as "General".
    /// </summary>
    private string FormatNumberGet(string aCaptionFormat, int aCultureFormatLCID, string aMeasureID) {
      var _format = "General";
      var _measureFormat = mMeasureFormats[aMeasureID];

      if(String.IsNullOrEmpty(aCaptionFormat)) {
        aCaptionFormat = _measureFormat.FormatString;
      }

      if(!String.IsNullOrEmpty(aCaptionFormat)) {
        if((_measureFormat.MeasureValueType == OlapMeasureValueType.mvtDateTime) &&
          (aCultureFormatLCID != -1)) {
          return DateTimeFormatGet(aCaptionFormat, aCultureFormatLCID);
        }

        // "#,#" prints nothing for zero, so a 0 digit is added: "#,#.00" becomes "#,##0.00".
        if(aCaptionFormat.StartsWith("#,#")) {
          return aCaptionFormat.Replace("#,#", "#,##0");
        }

        switch(aCaptionFormat) {
          case "#":         return "0";
          case "Standard": return "#,##0.00";
          case "Currency":
            _format = "#,##0.00";

            if(aCultureFormatLCID != -1) {
              var _cultureFormat = CultureInfo.GetCultureInfo(aCultureFormatLCID).NumberFormat;

              // Even CurrencyPositivePattern values put the symbol before the number (0 is "$n", 2
              // is "$ n"), so the symbol goes into a leading locale tag. Odd values put it after
              // the number as a quoted suffix. For LCID 1033 this gives "[$$-409]#,##0.00".
              if((_cultureFormat.CurrencyPositivePattern & 1) == 0) {
                _format = "[$" + _cultureFormat.CurrencySymbol + "-" + aCultureFormatLCID.ToString("X") + "]" + _format;

                break;
              }

              _format = _format + "\\ \"" + _cultureFormat.CurrencySymbol + "\"";
            }

            break;
          case "Percent":   return "0.00%";
          case "0%":
          case "0.0%":
          case "0.00%":
          case "0.000%":
          case "0.0000%":
          case "0.00000%":  return aCaptionFormat;
        }
      }

      return _format;
    }

    /// <summary>
    /// Finds a data cell's style ID, its measuring font and, when an item is given, its value and
    /// display text. A measure that is already cached and not a total takes the cached triple.
    /// Otherwise the method picks a data rule, finds or creates the GDI font and registers the
    /// style. Totals always take the second path with a fixed back color and are never cached, so
    /// they cannot replace a measure's normal entry.
    /// </summary>
    private uint FormatStyleGet(string aMeasureID, OlapDataItem aDataItem, bool aIsTotal,
      ref string aValue, ref string aFont, ref bool aIsStringValue, ref DrawingFont aXlFont) {
      FormatRuleClass _style = null;
      uint _styleID;

      var _highlightTriple = null as Triplet<FormatRuleClass, uint, DrawingFont>;

      if(((aMeasureID == null) || !mIterativeCalculation) || !mHighlightCache.TryGetValue(aMeasureID,
        out _highlightTriple) || aIsTotal) {
        if(mDataFormatRules != null && mDataFormatRules.Count > 0) {
          // A rule whose ItemID equals the measure wins at once. Otherwise the last empty-ItemID
          // rule in the list is kept as the fallback.
          foreach(var _rule in mDataFormatRules) {
            if(_rule.ItemID == aMeasureID) {
              _style = _rule;
              break;
            }

            if(String.IsNullOrEmpty(_rule.ItemID)) {
              _style = _rule;
            }
          }
        }

        if(_style == null) {
          _style = mDefaultFormat;
        }

        var _formatFontStyle = FontStyle.Regular;

        if(_style.Font.IsBold) {
          _formatFontStyle = _formatFontStyle | FontStyle.Bold;
        }

        if(_style.Font.IsItalic) {
          _formatFontStyle = _formatFontStyle | FontStyle.Italic;
        }

        if(_style.Font.IsStrikeout) {
          _formatFontStyle = _formatFontStyle | FontStyle.Strikeout;
        }

        if(_style.Font.IsUnderline) {
          _formatFontStyle = _formatFontStyle | FontStyle.Underline;
        }

        var _ruleStyle = _style;

        // Fonts are matched on name, size and style flags, so rules that look alike share one GDI
        // font.
        aXlFont = mFontsArr.Find(delegate(DrawingFont aFontArr) {
          return aFontArr.Name == _ruleStyle.Font.FontName && aFontArr.Size == _ruleStyle.Font.FontSize &&
            aFontArr.Style == _formatFontStyle;
        });

        if(aXlFont == null) {
          aXlFont = FontUtils.FontCreate(_style.Font.FontName, (float) _style.Font.FontSize,
            _formatFontStyle);
          mFontsArr.Add(aXlFont);
        }

        _styleID = FormatStyleGet(_style, true, aIsTotal ? -1645601 :
          _style.Font.ColorBackArgb, aDataItem);

        // The cached style was registered with this first item, so later non-total items of the
        // measure reuse the number format code built from this item's FormatString and LCID under
        // the default number category.
        if((aMeasureID != null) && mIterativeCalculation && !aIsTotal) {
          mHighlightCache.Add(aMeasureID, new Triplet<FormatRuleClass, uint, DrawingFont>(_style, _styleID,
            aXlFont));
        }
      } else {
        _style      = _highlightTriple.First;
        _styleID    = _highlightTriple.Second;
        aXlFont     = _highlightTriple.Third;
      }

      if(aDataItem != null) {
        // The value is computed after the style lookup, so cached hits also use the chosen rule's
        // FormatSettings.
        aValue = CellValueGet(aDataItem, _style.Format, ref aFont, ref aIsStringValue);
      }

      return _styleID;
    }

    /// <summary>
    /// Returns the raw value written into the cell and sets aText to the displayed text, which
    /// TableDataCreate uses only to measure column width. Numbers are written with the invariant
    /// culture, so the decimal separator is always a point. Dates with a non-default category
    /// become OLE Automation serial numbers, for example midnight on 1 January 1900 is 2.
    /// Default-category dates, strings and special states are written as text.
    /// </summary>
    private static string CellValueGet(OlapDataItem aDataItem, FormatSettings aFormat, ref string aText,
      ref bool aIsStringValue) {
      var _value = string.Empty;

      aText = string.Empty;

      switch(aDataItem.State) {
        case OlapDataItemState.odisNumber:
        case OlapDataItemState.odisTotal:
          _value = Convert.ToString(aDataItem.Value, NumberFormatInfo.InvariantInfo);
          aText = aFormat == null || aFormat.NumberCategory == FormatNumberCategory.fcDefault ?
            aDataItem.Text : aFormat.Format((decimal) aDataItem.Value);
          aIsStringValue = false;
          break;
        case OlapDataItemState.odisDateTime:
          if(aFormat == null || aFormat.DateCategory == FormatDateCategory.fdcDefault) {
            _value = aText = aDataItem.Text;
            aIsStringValue = true;
          } else {
            _value = Convert.ToString(((DateTime) aDataItem.Value).ToOADate(),
              NumberFormatInfo.InvariantInfo);
            aText = aFormat.Format((DateTime) aDataItem.Value);
            aIsStringValue = false;
          }
          break;
        case OlapDataItemState.odisString:
          _value = aText = aDataItem.Value.ToString();
          aIsStringValue = true;
          break;
        case OlapDataItemState.odisNaN:
        case OlapDataItemState.odisPositiveInfinity:
        case OlapDataItemState.odisNegativeInfinity:
        case OlapDataItemState.odisOutOfRange:
          _value = aText = aDataItem.Text;
          aIsStringValue = true;
          break;
        case OlapDataItemState.odisError:
          _value = aText = "#ERR";
          aIsStringValue = true;
          break;
      }

      return _value;
    }

    /// <summary>
    /// Writes the left header tree recursively into pre-built cells and merges each node over its
    /// leaf rows and level columns. aRowIndex is shared by reference: each sibling after the first
    /// moves down one row, and after a node's children return it points at the node's last leaf
    /// row. Example: a node at row 5 with three leaf children puts them in rows 5, 6 and 7, so its
    /// next sibling lands on row 8.
    /// </summary>
    private void RowGroups(OlapDataTree aTree, ref int aRowIndex, int aColIndex) {
      var _isFirst = true;

      foreach(var _child in aTree.Children) {
        var _tree = _child;

        if(_isFirst) {
          _isFirst = false;
        } else {
          aRowIndex = aRowIndex + 1;
        }

        var _propertiesBefore = _tree.PropertiesBeforeTree;
        var _showBefore = _tree.IsPropertyNode && _tree.ShowBeforeTree;

        // Property nodes are shifted: PropertiesBeforeTree moves the cell right by that count,
        // while a property shown before the tree moves left by LevelsInParentTree. _colOffset
        // keeps the shift so the children start from the unshifted column.
        var _colIndex = _propertiesBefore > 0 ? aColIndex + _propertiesBefore :
          _showBefore ? aColIndex - _tree.LevelsInParentTree : aColIndex;

        var _colOffset = _colIndex - aColIndex;

        var _oxCells = mTableRows[aRowIndex - 1].Second;

        var _worksheetCell = _oxCells[_colIndex - 1];

        _worksheetCell.CellValue     = new CellValue(_tree.Caption);
        _worksheetCell.DataType      = CellValues.String;

        // The style lookup tries the level name (or "[Measures]") first, then the "l0" style of an
        // empty-ItemID row rule, then the default "l" style.
        var _caption = _tree.NameHierchy == "[Measures]" ? "[Measures]" : _tree.NameLevel;

        if(_tree.IsPropertyNode)
          _worksheetCell.StyleIndex = mMapStylesTypes["property"];
        else if(_tree.IsTotal)
          _worksheetCell.StyleIndex = mMapStylesTypes["totals_tree"];
        else {
          _worksheetCell.StyleIndex = mMapStylesTypes.ContainsKey(_caption) ?
            mMapStylesTypes[_caption] : mMapStylesTypes.ContainsKey("l0") ? mMapStylesTypes["l0"] :
            mMapStylesTypes["l"];
        }

        var _isInterval = false;
        var _rowIndexEnd = aRowIndex;
        var _colIndexEnd = _colIndex;
        // _levelsCount is the number of header columns the node spans: down to its first child's
        // level, or Level + 1 for a leaf, so a leaf at Level 0 spans one column.
        var _levelsCount = _tree.ChildrenCount == 0 ? _tree.Level + 1 : _tree.Level - _tree.Children[0].Level;

        if(_tree.LeafsCount > 1) {
          _rowIndexEnd = aRowIndex + _tree.LeafsCount - 1;
          _isInterval  = true;
        }

        if(_levelsCount > 1) {
          _colIndexEnd = _colIndex + _levelsCount - 1;
          _isInterval = true;
        }

        // Only nodes covering more than one cell get a merge, from the node's cell to the
        // bottom-right corner, for example "A5:A7" for three leaf rows.
        if(_isInterval) {
          var _cellInterval = new MergeCell() {
            Reference = string.Format("{0}:{1}", _worksheetCell.CellReference,
              CellReferenceGet(_rowIndexEnd, _colIndexEnd))
          };

          mMergeCells.Add(_cellInterval);
        }

        // Children start in the column after this node's span, with the property shift taken back
        // out.
        RowGroups(_tree, ref aRowIndex, _colIndexEnd - _colOffset + 1);
      }
    }

    /// <summary>
    /// Returns false without scanning when there are no highlight rules, which turns highlighting
    /// off in TableDataCreate. Otherwise it records every measure found in the array, taking the
    /// measure of a null cell from MeasureIDGet. A measure is marked true when any of its cells is
    /// null, and HighlightingByRules needs each measure key to exist.
    /// </summary>
    private bool MeasuresExist(OlapDataArray aData, List<HighlightRuleClass> aHighlightRules) {
      if((aHighlightRules == null) || (aHighlightRules.Count <= 0)) {
        return false;
      }

      for(var _i = 0; _i < aData.RowsCount; _i++) {
        for(var _j = 0; _j < aData.ColumnsCount; _j++) {
          var _dataItem  = aData[_i, _j];
          var _measureID = _dataItem == null ? aData.MeasureIDGet(_i, _j) : _dataItem.MeasureID;

          if(String.IsNullOrEmpty(_measureID)) {
            continue;
          }

          if(!mMeasuresExists.ContainsKey(_measureID)) {
            mMeasuresExists.Add(_measureID, _dataItem == null);
          } else if(_dataItem == null) {
            mMeasuresExists[_measureID] = true;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Custom number format IDs are the style ID plus 200, above the built-in IDs, which end at
    /// 163. CreateCellFormat is given the same sum. An empty or null code returns null, which
    /// leaves the style on format 0.
    /// </summary>
    private static NumberingFormat XlNumberCreate(uint aID, string aFormatCode) {
      if(string.IsNullOrEmpty(aFormatCode)) {
        return null;
      }

      var _numberFormat = new NumberingFormat();

      _numberFormat.NumberFormatId = aID + 200U;
      _numberFormat.FormatCode = aFormatCode;

      return _numberFormat;
    }

    /// <summary>
    /// Fills the caption rows that Export reserves. Each context caption takes its own row from row
    /// 1. The column captions, joined with commas, go into row mTopFieldsExportHead. The row
    /// captions go into column A of the last top header row. Example: two context captions and a
    /// column caption fill rows 1 and 2, leave row 3 blank and put the column caption in row 4.
    /// </summary>
    private void TableHeadersStatementsCreate() {
      if(mHierarchyCaptions != null) {
        if(mHierarchyCaptions.Context.Count > 0) {
          var _row = 1;

          foreach(var _pair in mHierarchyCaptions.Context) {
            var _names = _pair.Key;

            if(!string.IsNullOrEmpty(_pair.Value)) {
              _names = _names + ": " + _pair.Value;
            }

            var _rows1  = mTableRows[_row - 1];
            var _cells1 = _rows1.Second;
            // The list index mHeaderLeftTreeMaxRowLevel is zero-based, so this is the first column
            // after the left header.
            var _cell1  = _cells1[mHeaderLeftTreeMaxRowLevel];

            _cell1.CellValue = new CellValue(_names);
            _cell1.DataType = CellValues.String;

            _row = _row + 1;
          }
        }

        if(mHierarchyCaptions.Columns.Count > 0) {
          var _names = new StringBuilder();

          foreach(var _pair in mHierarchyCaptions.Columns) {
            if(_names.Length > 0) {
              _names.Append(", ");
            }

            _names.Append(_pair.Key);

            if(!string.IsNullOrEmpty(_pair.Value)) {
              _names.Append(": ");
              _names.Append(_pair.Value);
            }
          }

          var _worksheetRows  = mTableRows[mTopFieldsExportHead - 1].Second;
          var _worksheetCell  = _worksheetRows[mHeaderLeftTreeMaxRowLevel];

          _worksheetCell.CellValue = new CellValue(_names.ToString());
          _worksheetCell.DataType  = CellValues.String;
        }

        if(mHierarchyCaptions.Rows.Count > 0) {
          var _names = new StringBuilder();

          foreach(var _pair in mHierarchyCaptions.Rows) {
            if(_names.Length > 0) {
              _names.Append(", ");
            }

            _names.Append(_pair.Key);

            if(!string.IsNullOrEmpty(_pair.Value)) {
              _names.Append(": ");
              _names.Append(_pair.Value);
            }
          }

          var _worksheetRows = mTableRows[mHeaderTopTreeMaxColLevel + mTopFieldsExportHead - 1].Second;
          var _worksheetCell = _worksheetRows[0];

          _worksheetCell.CellValue = new CellValue(_names.ToString());
          _worksheetCell.DataType = CellValues.String;
        }
      }
    }

    /// <summary>
    /// Asks GradientUtils whether highlight rules apply to this cell. If they do, it derives a new
    /// style from aStyleID with the highlight text color, back color or both, and may replace
    /// aFont. The measure must be a key of mMeasuresExists, which MeasuresExist ensures for every
    /// measure found in the array.
    /// </summary>
    private void HighlightingByRules(OlapDataArray aData, OlapDataItem aDataItem, string aMeasureID,
      OlapDataTree aLeftTree, OlapDataTree aTopTree, ref uint aStyleID, ref DrawingFont aFont) {
      var _highlightingGradientType = HighlightStyleType.hstNone;
      var _fontCustomColor          = DrawingColor.Empty;
      var _backCustomColor          = DrawingColor.Empty;

      if(GradientUtils.HighlightingGet(aData, aDataItem, aMeasureID, aLeftTree, aTopTree,
        mExportData.HighlightRules, mExportData.HighlightValues,
        mMeasuresExists[aMeasureID], ref _highlightingGradientType, ref aFont,
        ref _fontCustomColor, ref _backCustomColor)) {
        switch(_highlightingGradientType) {
          case HighlightStyleType.hstAll:
            aStyleID = mStyles.StyleAdd(aStyleID, aFont, _backCustomColor.ToArgb(),
              _fontCustomColor.ToArgb());
            break;
          case HighlightStyleType.hstTextColor:
            aStyleID = mStyles.StyleAdd(aStyleID, _fontCustomColor.ToArgb(), true);
            break;
          case HighlightStyleType.hstBackColor:
            aStyleID = mStyles.StyleAdd(aStyleID, _backCustomColor.ToArgb(), false);
            break;
        }
      }
    }

    /// <summary>
    /// Mirror of RowGroups for the top header. Siblings advance aColIndex by one, and each node
    /// merges over its leaf columns and down its level rows. Property nodes shift down or up
    /// instead of right or left. Styles come from mXlStylesDic, falling back to "t0" and then "t".
    /// </summary>
    private void TreeRowsCreate(OlapDataTree aTree, ref int aColIndex, int aRowIndex) {
      var _isFirst = true;

      foreach(var _child in aTree.Children) {
        var _tree = _child;

        if(_isFirst) {
          _isFirst = false;
        } else {
          aColIndex = aColIndex + 1;
        }

        var _propertiesBefore = _tree.PropertiesBeforeTree;
        var _showBefore = _tree.IsPropertyNode && _tree.ShowBeforeTree;

        var _rowIndex = _propertiesBefore > 0 ? aRowIndex + _propertiesBefore :
          _showBefore ? aRowIndex - _tree.LevelsInParentTree : aRowIndex;

        var _rowOffset = _rowIndex - aRowIndex;

        var _oxCells = mTableRows[_rowIndex - 1].Second;

        var _worksheetCell = _oxCells[aColIndex - 1];

        _worksheetCell.CellValue  = new CellValue(_tree.Caption);
        _worksheetCell.DataType   = CellValues.String;

        var _caption = _tree.NameHierchy == "[Measures]" ? "[Measures]" : _tree.NameLevel;

        if(_tree.IsPropertyNode) {
          _worksheetCell.StyleIndex = mXlStylesDic["property"];
        } else if(_tree.IsTotal) {
          _worksheetCell.StyleIndex = mXlStylesDic["totals_tree"];
        } else {
          _worksheetCell.StyleIndex = mXlStylesDic.ContainsKey(_caption) ? mXlStylesDic[_caption] :
            mXlStylesDic.ContainsKey("t0") ? mXlStylesDic["t0"] : mXlStylesDic["t"];
        }

        var _isInterval = false;
        var _rowIndexEnd = _rowIndex;
        var _colIndexEnd = aColIndex;
        var _levelsCount = _tree.ChildrenCount == 0 ? _tree.Level + 1 : _tree.Level -
          _tree.Children[0].Level;

        if(_tree.LeafsCount > 1) {
          _colIndexEnd = aColIndex + _tree.LeafsCount - 1;
          _isInterval = true;
        }

        if(_levelsCount > 1) {
          _rowIndexEnd = _rowIndex + _levelsCount - 1;
          _isInterval = true;
        }

        if(_isInterval) {
          var _cellInterval = new MergeCell() {
            Reference = string.Format("{0}:{1}", _worksheetCell.CellReference,
              CellReferenceGet(_rowIndexEnd, _colIndexEnd))
          };

          mMergeCells.Add(_cellInterval);
        }

        // Children start in the row below this node's span; because aColIndex is passed by
        // reference, it holds the node's last leaf column when they return.
        TreeRowsCreate(_tree, ref aColIndex, _rowIndexEnd - _rowOffset + 1);
      }
    }

    /// <summary>
    /// Builds the number format code of a data style from its FormatSettings; an empty string means
    /// no custom format. Default numbers use the item's own format through FormatNumberGet and stay
    /// empty when there is no item. The fixed categories build codes such as "0.00", "0.00%" or
    /// "#,##0.00" with a currency symbol.
    /// </summary>
    private string FormatCodeGet(OlapDataItem aDataItem, FormatSettings aFormat) {
      var _formatCode = string.Empty;
      StringBuilder _builder;

      switch(aFormat.FormatType) {
        case FormatType.ftNumber:
          switch(aFormat.NumberCategory) {
            case FormatNumberCategory.fcDefault:
              if(aDataItem != null) {
                _formatCode = FormatNumberGet(aDataItem.FormatString, aDataItem.LCID,
                  aDataItem.MeasureID);
              }
              break;
            case FormatNumberCategory.fcNumber:
              _builder = new StringBuilder();
              _builder.Append("0");
              DecimalPlaces(_builder, aFormat.DecimalPlaces);
              _formatCode = _builder.ToString();
              break;
            case FormatNumberCategory.fcPercentage:
              _builder = new StringBuilder();
              _builder.Append("0");
              DecimalPlaces(_builder, aFormat.DecimalPlaces);
              _builder.Append("%");
              _formatCode = _builder.ToString();
              break;
            case FormatNumberCategory.fcCurrency:
              _builder = new StringBuilder();
              _builder.Append("#,##0");
              DecimalPlaces(_builder, aFormat.DecimalPlaces);
              _formatCode = _builder.ToString();

              // Currency holds an LCID, and the symbol is placed by CurrencyPositivePattern as in
              // FormatNumberGet; LCID 1033 with two decimals gives "[$$-409]#,##0.00".
              var _cultureFormat = CultureInfo.GetCultureInfo(aFormat.Currency).NumberFormat;

              if((_cultureFormat.CurrencyPositivePattern & 1) == 0) {
                _formatCode = "[$" + _cultureFormat.CurrencySymbol + "-" +
                  aFormat.Currency.ToString("X") + "]" + _formatCode;
              } else {
                _formatCode = _formatCode + "\\ \"" + _cultureFormat.CurrencySymbol + "\"";
              }
              break;
          }
          break;
        case FormatType.ftDate:
          _formatCode = DateTimeFormatGet(aFormat, aDataItem);
          break;
        case FormatType.ftText:
          _formatCode = "@";
          break;
      }

      return _formatCode;
    }

    /// <summary>
    /// With aIsMain false no number format code is computed, which is how the header styles are
    /// registered; the shorter overloads supply the rule's own back color and no data item.
    /// </summary>
    private uint FormatStyleGet(FormatRuleClass aStyle, bool aIsMain) {
      return FormatStyleGet(aStyle, aIsMain, aStyle.Font.ColorBackArgb);
    }

    private uint FormatStyleGet(FormatRuleClass aStyle, bool aIsMain, int aColorBackArgb) {
      return FormatStyleGet(aStyle, aIsMain, aColorBackArgb, null);
    }

    private uint FormatStyleGet(FormatRuleClass aStyle, bool aIsMain, int aColorBackArgb,
      OlapDataItem aDataItem) {
      // Only main data styles get a format code; OXStyles receives every font, color, layout and
      // format value of the rule and returns the style ID used as StyleIndex.
      var _formatCode = aIsMain ? FormatCodeGet(aDataItem, aStyle.Format) : null;

      return mStyles.StyleAdd(aIsMain, aStyle.Font.FontName, aStyle.Font.FontSize,
        aStyle.Font.ColorTextArgb, aColorBackArgb, aStyle.Font.IsBold, aStyle.Font.IsItalic,
        aStyle.Font.IsStrikeout, aStyle.Font.IsUnderline, aStyle.Layout.AlignHorizontal,
        aStyle.Layout.AlignVertical, aStyle.Layout.Orientation, _formatCode, -1);
    }

    /// <summary>
    /// Creates every worksheet row and every cell up to mLastColumnIndex before any content is
    /// written, so the header and data writers can reach cells by position through mTableRows.
    /// Cells in the caption rows and in the top-left header block get style 0. All others get style
    /// 1, the thin-bordered format from DefaultStylesCreate.
    /// </summary>
    private void RowInterfaceGet(SheetData aSheetData) {
      // Determine row height

      var _rowDims = mExportData.TopRowSizes.Count;

      var _isWriteRowSize = false;
      // 15 points equals DefaultRowHeight in TableCreate, so a custom height is written only when
      // the grid's row size is larger.
      var _collapsed = 15f;

      if(mExportData.RowSizes.Count > 0) {
        _collapsed = mExportData.RowSizes[0].Collapsed;

        if(_collapsed > 15f) {
          _isWriteRowSize = true;
        }
      }

      var _spansVal = string.Format("1:{0}", mLastColumnIndex);

      for(var _i = 1; _i <= mTableSchemasMaxRow + mTopFieldsExportHead; _i++) {
        var _row = new Row();

        _row.RowIndex = Convert.ToUInt32(_i);

        if(_i > mTopFieldsExportHead && _i <= mHeaderTopTreeMaxColLevel) {
          var _rowDimTaker = _i - mTopFieldsExportHead;

          if(_rowDims >= _rowDimTaker) {
            // TopRowSizes is read from its end. With two entries and no caption rows, row 1 takes
            // entry 1 and row 2 takes entry 0.
            var _rowSize = mExportData.TopRowSizes[_rowDims - _rowDimTaker];

            var _rowH = Math.Max(_rowSize.Collapsed, _rowSize.Expanded);

            if(_rowH > 15f) {
              _row.CustomHeight  = true;
              _row.Height        = (double) _rowH;
            }
          }
        } else {
          if(_isWriteRowSize) {
            _row.CustomHeight  = true;
            _row.Height        = (double) _collapsed;
          }
        }

        _row.Spans = new ListValue<StringValue> {
          InnerText = _spansVal
        };

        var _oxCells = new List<Cell>(mLastColumnIndex);

        // The style starts at 0 for each row and, once it becomes 1, stays 1 for the rest of that
        // row.
        var _cellStyle = 0;

        for(var _j = 1; _j <= mLastColumnIndex; _j++) {
          if(_i > mTopFieldsExportHead && (_i > mHeaderTopTreeMaxColLevel + mTopFieldsExportHead ||
            _j > mHeaderLeftTreeMaxRowLevel)) {
            _cellStyle = 1;
          }

          var _oxCell = new Cell();

          _oxCell.CellReference = CellReferenceGet(_i, _j);
          _oxCell.StyleIndex = (uint) _cellStyle;

          _row.Append(_oxCell);

          _oxCells.Add(_oxCell);
        }

        aSheetData.Append(_row);

        mTableRows.Add(new Pair<Row, List<Cell>>(_row, _oxCells));
      }
    }

    /// <summary>
    /// Builds the grid data in the order the writers need. It creates the empty rows and cells
    /// first, then the captions, then the top header starting after the left header columns, then
    /// the left header starting below the top header. The data cells come last, and they also
    /// collect the column widths.
    /// </summary>
    private SheetData TableDataRowsCreate() {
      var _sheetRows = new SheetData();

      mTableRows = new List<Pair<Row, List<Cell>>>(mTableSchemasMaxRow + mTopFieldsExportHead);

      RowInterfaceGet(_sheetRows);

      TableHeadersStatementsCreate();

      var _index = mHeaderLeftTreeMaxRowLevel + 1;

      TreeRowsCreate(mHeaderTopTree, ref _index, 1 + mTopFieldsExportHead);

      _index = mHeaderTopTreeMaxColLevel + mTopFieldsExportHead + 1;

      RowGroups(mHeaderLeftTree, ref _index, 1);

      TableDataCreate(mExportData.Data.Grid);

      return _sheetRows;
    }

    /// <summary>
    /// Freezes panes at the corner between the headers and the data. With left depth 2, top depth 2
    /// and no caption rows, the split is 2 columns by 2 rows and the bottom-right pane starts at
    /// C3.
    /// </summary>
    private SheetViews TableDataViewCreate() {
      var _columnsRowIndex = mHeaderTopTreeMaxColLevel + mTopFieldsExportHead;
      var _cellReference = CellReferenceGet(_columnsRowIndex + 1, mHeaderLeftTreeMaxRowLevel + 1);
      var _activeCell = CellReferenceGet(1, mHeaderLeftTreeMaxRowLevel + 1);
      var _sqrefVal1 = CellReferenceGet(_columnsRowIndex + 1, 1);
      var _paneVal1 = new Pane() {
        HorizontalSplit = (double) mHeaderLeftTreeMaxRowLevel,
        VerticalSplit = (double) _columnsRowIndex,
        TopLeftCell = _cellReference,
        ActivePane = PaneValues.BottomRight,
        State = PaneStateValues.FrozenSplit
      };
      var _selectionSqrefVal1 = new ListValue<StringValue>();

      _selectionSqrefVal1.InnerText = _activeCell;

      var _selection1 = new Selection {
        Pane = PaneValues.TopRight,
        ActiveCell = _activeCell,
        SequenceOfReferences = _selectionSqrefVal1
      };
      var _selectionSqrefVal2 = new ListValue<StringValue>();

      _selectionSqrefVal2.InnerText = _sqrefVal1;

      var _selection2 = new Selection {
        Pane = PaneValues.BottomLeft,
        ActiveCell = _sqrefVal1,
        SequenceOfReferences = _selectionSqrefVal2
      };
      var _selectionSqrefVal3 = new ListValue<StringValue>();

      _selectionSqrefVal3.InnerText = _cellReference;

      var _selection3 = new Selection {
        Pane = PaneValues.BottomRight,
        ActiveCell = _cellReference,
        SequenceOfReferences = _selectionSqrefVal3
      };

      var _sheetView = new SheetView(_paneVal1, _selection1, _selection2,
        _selection3) {
        WorkbookViewId = (UInt32Value) 0U
      };

      var _sheetViews = new SheetViews(_sheetView);
      return _sheetViews;
    }

    /// <summary>
    /// Adds the fixed entries that come before any generated style: font 0, fills 0 (none) and 1
    /// (gray125), borders 0 (none) and 1 (thin), and cell formats 0 (plain) and 1 (bordered). The
    /// spreadsheet format expects those two fills first. The cell style indexes 0 and 1 used by
    /// RowInterfaceGet point at these two cell formats.
    /// </summary>
    private void DefaultStylesCreate() {
      var _fontSize3 = new FontSize() {
        Val = 11D
      };
      var _color1 = new Color() {
        Rgb = ColorToHex(DrawingColor.Black)
      };
      var _fontName1 = new FontName() {
        Val = "Calibri"
      };
      var _fontFamilyNumbering1 = new FontFamilyNumbering() {
        Val = 2
      };
      var _fontCharSet1 = new FontCharSet() {
        Val = 204
      };
      var _fontScheme1 = new FontScheme() {
        Val = FontSchemeValues.Minor
      };

      var _font1 = new DocumentFormat.OpenXml.Spreadsheet.Font(_fontSize3, _color1, _fontName1,
        _fontFamilyNumbering1,
        _fontCharSet1, _fontScheme1);

      mFonts.Append(_font1);

      var _patternFill1 = new PatternFill() {
        PatternType = PatternValues.None
      };
      var _fill1 = new DocumentFormat.OpenXml.Spreadsheet.Fill(_patternFill1);
      var _patternFill2 = new PatternFill() {
        PatternType = PatternValues.Gray125
      };
      var _fill2 = new DocumentFormat.OpenXml.Spreadsheet.Fill(_patternFill2);
      mFills.Append(_fill1);
      mFills.Append(_fill2);

      var _border0 = new Border(new LeftBorder(), new RightBorder(), new TopBorder(), new BottomBorder(),
        new DiagonalBorder());

      mBorders.Append(_border0);

      var _leftBorder1 = new LeftBorder() {
        Style = BorderStyleValues.Thin
      };

      var _color2 = new Color() {
        Auto = true
      };
      _leftBorder1.Append(_color2);
      var _rightBorder1 = new RightBorder() {
        Style = BorderStyleValues.Thin
      };

      var _color3 = new Color() {
        Auto = true
      };
      _rightBorder1.Append(_color3);
      var _topBorder1 = new TopBorder() {
        Style = BorderStyleValues.Thin
      };

      var _color4 = new Color() {
        Auto = true
      };
      _topBorder1.Append(_color4);
      var _bottomBorder1 = new BottomBorder() {
        Style = BorderStyleValues.Thin
      };

      var _color5 = new Color() {
        Auto = true
      };
      _bottomBorder1.Append(_color5);
      var _diagonalBorder1 = new DiagonalBorder();

      var _border1 =
        new Border(_leftBorder1, _rightBorder1, _topBorder1, _bottomBorder1, _diagonalBorder1);

      mBorders.Append(_border1);

      var _cellFormat1 = new CellFormat() {
        NumberFormatId = 0U,
        FontId = 0U,
        FillId = 0U,
        BorderId = 0U
      };

      mCellStyleFormats.Append(_cellFormat1);

      var _cellFormatNormal = new CellFormat() {
        NumberFormatId = 0U,
        FontId = 0U,
        FillId = 0U,
        BorderId = 0U,
        FormatId = 0U
      };

      mCellFormats.Append(_cellFormatNormal);

      var _cellFormatBorder = new CellFormat() {
        NumberFormatId = 0U,
        FontId = 0U,
        FillId = 0U,
        BorderId = 1U,
        FormatId = 0U
      };

      mCellFormats.Append(_cellFormatBorder);
    }

    /// <summary>
    /// Turns each registered style into a numbering format, a font, a fill and a cell format,
    /// appended in the order of mStyles.Styles.Values; CreateCellFormat depends on that order to
    /// find the matching font and fill. It must run after TableCreate, because highlighting during
    /// the grid build registers more styles.
    /// </summary>
    private void StyleCollectionCreate() {
      foreach(var _xlStyle in mStyles.Styles.Values) {
        var _numberFormat = XlNumberCreate(_xlStyle.ID, _xlStyle.FormatCode);

        if(_numberFormat != null) {
          mNumberFormats.Append(_numberFormat);

          mNumFmt = mNumFmt + 1U;
        }

        DocumentFormat.OpenXml.Spreadsheet.Font _font = CreateFont(_xlStyle);

        mFonts.Append(_font);

        Fill _oXFill = CreateFill(DrawingColor.FromArgb(_xlStyle.BackColorRgb));

        mFills.Append(_oXFill);

        // The number format ID must equal the one XlNumberCreate gave the numbering entry, the
        // style ID plus 200.
        CellFormat _oXlFormat = CreateCellFormat(_xlStyle, _numberFormat == null ? 0U :
          _xlStyle.ID + 200U);

        mCellFormats.Append(_oXlFormat);
      }
    }

    /// <summary>
    /// Fills each data cell with its value and style, applies highlighting and widens the column to
    /// the measured display text. Array cell (i, j) goes to worksheet row top depth + caption rows
    /// + i + 1 and to column left depth + j + 1.
    /// </summary>
    private void TableDataCreate(OlapDataArray aData) {
      for(var _j = 0; _j < aData.ColumnsCount; _j++) {
        // Every data column starts at the default width taken from the first ColSizes entry.
        mColumnsWidth.Add(mColumnWidth);
      }

      var _isMeasuresExists = MeasuresExist(aData, mExportData.HighlightRules);

      for(var _i = 0; _i < aData.RowsCount; _i++) {
        for(var _j = 0; _j < aData.ColumnsCount; _j++) {
          var _row = mTableRows[mHeaderTopTreeMaxColLevel + mTopFieldsExportHead + _i];
          var _cell = _row.Second[mHeaderLeftTreeMaxRowLevel + _j];
          var _dataItem = aData[_i, _j];
          var _leftTree = aData.TreeLeftGet(_i);
          var _topTree = aData.TreeTopGet(_j);
          var _measureID = _dataItem == null ? aData.MeasureIDGet(_i, _j) : _dataItem.MeasureID;

          var _isTotal = (_dataItem != null) && _dataItem.IsTotal;

          // A cell counts as a total when the item or either header path is a total; totals get
          // the total style, and empty total cells get no highlighting.
          _isTotal = _isTotal || _leftTree.IsTotal || _topTree.IsTotal;

          var _dataItemValue = string.Empty;
          var _dataItemFont = string.Empty;
          var _isStringValue = false;
          var _dataItemXLFont = null as DrawingFont;
          var _styleId = FormatStyleGet(_measureID, _dataItem, _isTotal, ref _dataItemValue,
            ref _dataItemFont, ref _isStringValue, ref _dataItemXLFont);

          if(_dataItem != null) {
            _cell.CellValue = new CellValue(_dataItemValue);

            if(_isStringValue) {
              _cell.DataType = CellValues.String;
            }

            if(_isMeasuresExists && !string.IsNullOrEmpty(_measureID)) {
              HighlightingByRules(aData, _dataItem, _measureID, _leftTree, _topTree, ref _styleId,
                ref _dataItemXLFont);
            }

            if(!string.IsNullOrEmpty(_dataItemFont)) {
              // Only the first 32 characters are measured, so a very long text widens its column
              // only that far; widths only ever grow.
              var _maxWidth = mGraphics.MeasureString(_dataItemFont.Length > 32 ?
                _dataItemFont.Substring(0, 32) : _dataItemFont, _dataItemXLFont).Width;

              _maxWidth = TransformExcelColumnWidth(_maxWidth);

              if(_maxWidth > mColumnsWidth[_j]) {
                mColumnsWidth[_j] = _maxWidth;
              }
            }
          } else {
            // Empty cells still get an empty value and a style, so borders and highlights show on
            // them.
            _cell.CellValue = new CellValue();

            if(_isMeasuresExists && !string.IsNullOrEmpty(_measureID) && !_isTotal) {
              HighlightingByRules(aData, _dataItem, _measureID, _leftTree, _topTree, ref _styleId,
                ref _dataItemXLFont);
            }
          }

          _cell.StyleIndex = _styleId;
        }
      }
    }

    /// <summary>
    /// Writes the core properties part as raw XML. Title, subject and author are escaped with
    /// SecurityElement.Escape, so characters such as &amp; and &lt; keep the XML well-formed.
    /// Created and modified get the same local time in the sortable "s" format, with no offset.
    /// </summary>
    private void XmlCoreDocumentAssemblingCreate(OpenXmlPart aPart) {
      using(var _writer = new System.Xml.XmlTextWriter(aPart.GetStream(), Encoding.UTF8)) {
        var _dateTime = DateTime.Now.ToString("s");
        var _builder = new StringBuilder();

        _builder.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>\r\n");
        _builder.Append("<cp:coreProperties xmlns:cp=\"http://schemas.openxmlformats.org/package/2006/metadata/core-properties\" xmlns:dc=\"http://purl.org/dc/elements/1.1/\" xmlns:dcterms=\"http://purl.org/dc/terms/\" xmlns:dcmitype=\"http://purl.org/dc/dcmitype/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">");
        _builder.Append("<dc:title>");
        _builder.Append(SecurityElement.Escape(mTitle));
        _builder.Append("</dc:title>");
        _builder.Append("<dc:subject>");
        _builder.Append(SecurityElement.Escape(mSubject));
        _builder.Append("</dc:subject>");
        _builder.Append("<dc:creator>");
        _builder.Append(SecurityElement.Escape(mAuthor));
        _builder.Append("</dc:creator>");
        _builder.Append("<cp:lastModifiedBy>");
        _builder.Append(SecurityElement.Escape(mAuthor));
        _builder.Append("</cp:lastModifiedBy>");
        _builder.Append("<dcterms:created xsi:type=\"dcterms:W3CDTF\">");
        _builder.Append(_dateTime);
        _builder.Append("</dcterms:created>");
        _builder.Append("<dcterms:modified xsi:type=\"dcterms:W3CDTF\">");
        _builder.Append(_dateTime);
        _builder.Append("</dcterms:modified>");
        _builder.Append("</cp:coreProperties>");

        _writer.WriteRaw(_builder.ToString());
        _writer.Flush();
      }
    }

    /// <summary>
    /// Lists the worksheet names in the extended properties; the number of names and the
    /// "Worksheets" count must agree, so both are 2 with a chart and 1 without.
    /// </summary>
    private ExtendedProperties.Properties XmlPropertiesAssemblingCreate() {
      var _vTVector1 = new VariantTypes.VTVector() {
        BaseType = VariantTypes.VectorBaseValues.Lpstr
      };

      _vTVector1.Append(new VariantTypes.VTLPSTR(mGridSheetName));

      if(mIsWithChart) {
        _vTVector1.Append(new VariantTypes.VTLPSTR(mChartSheetName));
        _vTVector1.Size = 2U;
      } else {
        _vTVector1.Size = 1U;
      }

      var _headingPairs = new ExtendedProperties.HeadingPairs(new VariantTypes.VTVector(
        new VariantTypes.Variant(new VariantTypes.VTLPSTR("Worksheets")),
        new VariantTypes.Variant(new VariantTypes.VTInt32(mIsWithChart ? "2" : "1"))));

      var _properties = new ExtendedProperties.Properties(
        new ExtendedProperties.Application("Microsoft Excel"),
        new ExtendedProperties.DocumentSecurity("0"),
        new ExtendedProperties.ScaleCrop("false"),
        _headingPairs,
        new ExtendedProperties.TitlesOfParts(_vTVector1),
        new ExtendedProperties.Company(""),
        new ExtendedProperties.LinksUpToDate("false"),
        new ExtendedProperties.SharedDocument("false"),
        new ExtendedProperties.HyperlinksChanged("false"),
        new ExtendedProperties.ApplicationVersion("12.0000"));

      // The heading pairs vector holds a name and a count as variants, hence base type Variant and
      // size 2.
      _properties.HeadingPairs.VTVector.BaseType = VariantTypes.VectorBaseValues.Variant;
      _properties.HeadingPairs.VTVector.Size = 2U;

      return _properties;
    }

    /// <summary>
    /// The sheet entries use rId1 for the grid and rId2 for the chart, the same IDs Export gives
    /// the worksheet parts. When the visualization mode is exactly ovmChart, the chart sheet is
    /// listed first so it becomes the first tab.
    /// </summary>
    private Workbook XmlWorkbookAssemblingCreate() {
      var _fileVersion = new FileVersion {
        ApplicationName = "xl",
        LastEdited = "4",
        LowestEdited = "4",
        BuildVersion = "4505"
      };

      var _workbookProperties = new WorkbookProperties {
        DefaultThemeVersion = 124226U
      };

      var _workbookView = new WorkbookView {
        XWindow = 120,
        YWindow = 75,
        WindowWidth = 18975U,
        WindowHeight = 11445U
      };

      var _sheets = new Sheets();
      var _gridSheet = CreateSheet(mGridSheetName, 1U, "rId1");
      var _chartSheet = null as Sheet;

      if(mIsWithChart) {
        _chartSheet = CreateSheet(mChartSheetName, 2U, "rId2");
      }

      if(_chartSheet != null) {
        if(mExportData.VisualizationMode == OlapVisualizationMode.ovmChart) {
          _sheets.Append(_chartSheet);
          _sheets.Append(_gridSheet);
        } else {
          _sheets.Append(_gridSheet);
          _sheets.Append(_chartSheet);
        }
      } else {
        _sheets.Append(_gridSheet);
      }

      var _calculationProperties = new CalculationProperties {
        CalculationId = 124519U
      };

      return new Workbook(_fileVersion, _workbookProperties, new BookViews(_workbookView), _sheets,
        _calculationProperties);
    }

    /// <summary>
    /// Creates the style containers and OXStyles, then registers the header styles, the row and
    /// column rules, and the data rules. Each header style ID is recorded for the header writers
    /// under "t"/"l", "property" or "totals_tree", and each rule's ID under its ItemID or
    /// "l0"/"t0". Dictionary.Add throws on a repeated key, so ItemIDs must be distinct within the
    /// row rules and within the column rules. The returned stylesheet is saved again after
    /// StyleCollectionCreate fills it.
    /// </summary>
    private Stylesheet XmlStylesAssemblingCreate() {
      var _rowFormatRules = mExportData.RowFormatRules.Rules;
      var _columnFormatRules = mExportData.ColumnFormatRules.Rules;

      mDataFormatRules = mExportData.DataFormatRules.Rules;
      mStyles = new OXStyles(2U);
      mNumberFormats = new NumberingFormats();
      mFonts = new Fonts();
      mFills = new Fills();
      mBorders = new Borders();
      mCellStyleFormats = new CellStyleFormats();
      mCellFormats = new CellFormats();

      DefaultStylesCreate();

      var _cellStyle = new CellStyle() {
        Name = "Normal",
        FormatId = 0U,
        BuiltinId = 0U
      };

      var _defaultRule = new FormatRuleClass(false);
      var _styleID = FormatStyleGet(_defaultRule, false);

      mXlStylesDic.Add("t", _styleID);
      mMapStylesTypes.Add("l", _styleID);

      _styleID = FormatStyleGet(_defaultRule, false, -2302756);

      mXlStylesDic.Add("property", _styleID);
      mMapStylesTypes.Add("property", _styleID);

      _styleID = FormatStyleGet(_defaultRule, false, -5264998);

      mXlStylesDic.Add("totals_tree", _styleID);
      mMapStylesTypes.Add("totals_tree", _styleID);

      // Registers the default data style with the totals back color; the returned ID is not
      // stored.
      FormatStyleGet(mDefaultFormat, true, -1645601);

      if(_rowFormatRules != null) {
        foreach(var _rule in _rowFormatRules) {
          var _key = _rule.ItemID.Length == 0 ? "l0" : _rule.ItemID;

          mMapStylesTypes.Add(_key, FormatStyleGet(_rule, false));
        }
      }

      if(_columnFormatRules != null) {
        foreach(var _rule in _columnFormatRules) {
          var _key = _rule.ItemID.Length == 0 ? "t0" : _rule.ItemID;

          mXlStylesDic.Add(_key, FormatStyleGet(_rule, false));
        }
      }

      if(mDataFormatRules != null) {
        foreach(var _rule in mDataFormatRules) {
          // Data rules are registered only when they have an empty ItemID or name a measure found
          // in mMeasureFormats.
          if(_rule.ItemID.Length == 0 || mMeasureFormats.ContainsKey(_rule.ItemID)) {
            FormatStyleGet(_rule, true);
          }
        }
      }

      var _stylesheet = new Stylesheet(mNumberFormats, mFonts, mFills, mBorders, mCellStyleFormats,
        mCellFormats, new CellStyles(_cellStyle), new DifferentialFormats(), new TableStyles());

      _stylesheet.CellStyles.Count = 1U;
      _stylesheet.DifferentialFormats.Count = 0U;
      _stylesheet.TableStyles.Count = 0U;
      _stylesheet.TableStyles.DefaultTableStyle = "TableStyleMedium9";
      _stylesheet.TableStyles.DefaultPivotStyle = "PivotStyleLight16";

      mXlStyles = _stylesheet;

      return _stylesheet;
    }

    /// <summary>
    /// Assembles the grid worksheet, with its children in the order the schema requires: dimension,
    /// views, format properties, columns, data, merges and margins. Columns are built after the
    /// data because widths are measured while the data cells are written. For 10 rows and 5 columns
    /// the dimension is "A1:E10".
    /// </summary>
    private Worksheet TableCreate() {
      mMergeCells = new List<MergeCell>();

      var _sheetDimnesion = new SheetDimension();

      _sheetDimnesion.Reference = String.Format("A1:{0}", CellReferenceGet(mTableSchemasMaxRow +
        mTopFieldsExportHead, mLastColumnIndex));

      var _sheetFormatProperties = new SheetFormatProperties();

      _sheetFormatProperties.DefaultRowHeight = 15.0;

      var _sheet = new Worksheet(_sheetDimnesion, TableDataViewCreate(), _sheetFormatProperties);

      var _sheetData = TableDataRowsCreate();
      var _columns = CreateTableColumns();

      _sheet.Append(_columns);
      _sheet.Append(_sheetData);

      if(mMergeCells.Count > 0) {
        // Merges are appended only when there are some, and Count matches the number of merge
        // ranges.
        var _mergeCells = new MergeCells(mMergeCells.ToArray());

        _mergeCells.Count = (uint) mMergeCells.Count;

        _sheet.Append(_mergeCells);
      }

      _sheet.Append(CreatePageMargins());

      return _sheet;
    }

    private static Charts.AxisId CreateAxisId(uint aVal) {
      var _axisId1 = new Charts.AxisId();

      _axisId1.Val = (uint)aVal;

      return _axisId1;
    }

    private static Charts.AxisPosition CreateAxisPosition(Charts.AxisPositionValues aVal) {
      var _axisPosition1 = new Charts.AxisPosition();

      _axisPosition1.Val = aVal;

      return _axisPosition1;
    }

    /// <summary>
    /// The category axis (12345678) crosses the value axis (87654321), and CreateValueAxis crosses
    /// back. ChartTypeTableCreate lists the same IDs, which binds the series to these axes.
    /// </summary>
    private static Charts.CategoryAxis CreateCategoryAxis() {
      var _autoLabeled = new Charts.AutoLabeled();
      _autoLabeled.Val = true;
      var _labelAlignment1 = new Charts.LabelAlignment();
      _labelAlignment1.Val = Charts.LabelAlignmentValues.Center;
      var _labelOffset1 = new Charts.LabelOffset() {
        Val = (ushort) 100
      };

      var _categoryAxis = new Charts.CategoryAxis();
      _categoryAxis.Append(CreateAxisId(12345678));
      _categoryAxis.Append(CreateScaling());
      _categoryAxis.Append(CreateAxisPosition(Charts.AxisPositionValues.Bottom));
      _categoryAxis.Append(CreateTickLabelPosition());
      _categoryAxis.Append(CreateCrossingAxis(87654321));
      _categoryAxis.Append(CreateCrosses());
      _categoryAxis.Append(_autoLabeled);
      _categoryAxis.Append(_labelAlignment1);
      _categoryAxis.Append(_labelOffset1);

      return _categoryAxis;
    }

    private static Charts.Crosses CreateCrosses() {
      var _crosses = new Charts.Crosses();
      _crosses.Val = Charts.CrossesValues.AutoZero;

      return _crosses;
    }

    private static Charts.CrossingAxis CreateCrossingAxis(uint aVal) {
      var _crossingAxis1 = new Charts.CrossingAxis();

      _crossingAxis1.Val = (uint)aVal;

      return _crossingAxis1;
    }

    private static Charts.Scaling CreateScaling() {
      var _orientation1 = new Charts.Orientation();
      _orientation1.Val = Charts.OrientationValues.MinMax;
      var _scaling = new Charts.Scaling();
      _scaling.Append(_orientation1);

      return _scaling;
    }

    /// <summary>
    /// Depth axis 12348765, added only for ManhattanBar, Area3D and 3D line charts.
    /// </summary>
    private static Charts.SeriesAxis CreateSeriesAxis() {
      var _seriesAxis = new Charts.SeriesAxis();
      _seriesAxis.Append(CreateAxisId(12348765));
      _seriesAxis.Append(CreateScaling());
      _seriesAxis.Append(CreateAxisPosition(Charts.AxisPositionValues.Bottom));
      _seriesAxis.Append(CreateTickLabelPosition());
      _seriesAxis.Append(CreateCrossingAxis(87654321));

      return _seriesAxis;
    }

    private static Charts.TickLabelPosition CreateTickLabelPosition() {
      var _tickLabelPosition = new Charts.TickLabelPosition();
      _tickLabelPosition.Val = Charts.TickLabelPositionValues.NextTo;

      return _tickLabelPosition;
    }

    /// <summary>
    /// Builds the chart element. Pie charts get an automatic title, and 3D types get a 30-degree
    /// perspective view. Pie, 3D pie and doughnut charts have no axes, while other types get
    /// category and value axes, and some also get a series axis. The legend sits on the right when
    /// ShowLegend is set, and only visible cells are plotted.
    /// </summary>
    private Charts.Chart ChartTableCreate() {
      var _chart = new Charts.Chart();

      if(IsPie() || IsPie3D()) {
        _chart.Append(new Charts.Title(new Charts.Layout()));
      }

      if(mNeedPerspective) {
        var _perspective = new Charts.Perspective() {
          Val = (byte) 30
        };

        _chart.Append(new Charts.View3D(_perspective));
      }

      var _plotArea = new Charts.PlotArea();

      _plotArea.Append(new Charts.Layout());
      _plotArea.Append(ChartTypeTableCreate());

      if(!IsPie() && !IsPie3D() && !IsDoughnut()) {
        _plotArea.Append(CreateCategoryAxis());
        _plotArea.Append(CreateValueAxis());

        if(mChartType == OlapChartType.octManhattanBar || mChartType == OlapChartType.octArea3D ||
          IsLine3D()) {
          _plotArea.Append(CreateSeriesAxis());
        }
      }

      _chart.Append(_plotArea);

      if(mExportData.ChartProperties.ShowLegend) {
        var _legendPosition = new Charts.LegendPosition();
        _legendPosition.Val = Charts.LegendPositionValues.Right;

        _chart.Append(new Charts.Legend(_legendPosition, new Charts.Layout()));
      }

      var _plotVisibleOnly = new Charts.PlotVisibleOnly();
      _plotVisibleOnly.Val = true;

      _chart.Append(_plotVisibleOnly);

      return _chart;
    }

    /// <summary>
    /// Appends one series per data column when the argument is rows, or one per data row otherwise,
    /// with ranges into the grid sheet. Pie and doughnut charts swap the argument. Totals are cut
    /// from the end by subtracting the trees' Totals counts. With depths 1, no caption rows, 3 left
    /// leaves and 2 top leaves, categories are $A$2:$A$4, and the series are $B$2:$B$4 named
    /// $B$1:$B$1 and $C$2:$C$4 named $C$1:$C$1.
    /// </summary>
    private void ChartRegionCreate(OpenXmlElement aChartRegion) {
      var _lastRow = mTableSchemasMaxRow + mTopFieldsExportHead - mHeaderLeftTree.Totals;
      var _lastCol = mLastColumnIndex - mHeaderTopTree.Totals;
      var _headerLastRow = mHeaderTopTreeMaxColLevel + mTopFieldsExportHead;
      var _argument = mExportData.ChartProperties.Argument;

      if(IsPie() || IsPie3D() || IsDoughnut()) {
        _argument = _argument == OlapChartArgument.ocaRows ? OlapChartArgument.ocaColumns :
          OlapChartArgument.ocaRows;
      }

      if(_argument == OlapChartArgument.ocaRows) {
        var _firstCol = mHeaderLeftTreeMaxRowLevel + 1;
        var _rowCategories = CellRefFormat(_headerLastRow + 1, 1) + ":" + CellRefFormat(_lastRow,
          mHeaderLeftTreeMaxRowLevel);

        for(var _iCol = _firstCol; _iCol <= _lastCol; _iCol++) {
          var _colSeriesName = CellRefFormat(mTopFieldsExportHead + 1, _iCol) + ":" +
            CellRefFormat(_headerLastRow, _iCol);
          var _colValues = CellRefFormat(_headerLastRow + 1, _iCol) + ":" +
            CellRefFormat(_lastRow, _iCol);

          // Series index and order start at 0 for the first data column.
          aChartRegion.Append(GetDataSeriesType((uint) (_iCol - _firstCol), _colSeriesName,
            _rowCategories, _colValues));
        }

        return;
      }

      var _firstRow = _headerLastRow + 1;
      var _colCategories = CellRefFormat(mTopFieldsExportHead + 1, mHeaderLeftTreeMaxRowLevel + 1) +
        ":" + CellRefFormat(_headerLastRow, _lastCol);

      for(var _iRow = _firstRow; _iRow <= _lastRow; _iRow++) {
        var _rowSeriesName = CellRefFormat(_iRow, 1) + ":" + CellRefFormat(_iRow,
          mHeaderLeftTreeMaxRowLevel);
        var _rowValues = CellRefFormat(_iRow, mHeaderLeftTreeMaxRowLevel + 1) + ":" +
          CellRefFormat(_iRow, _lastCol);

        aChartRegion.Append(GetDataSeriesType((uint) (_iRow - _firstRow), _rowSeriesName,
          _colCategories, _rowValues));
      }
    }

    /// <summary>
    /// Picks the chart type element, then appends its children in schema order: vary colors or bar
    /// direction and grouping, then the series, overlap, shape and markers, then first slice angle
    /// and hole size, and finally the axis IDs. Any type that none of the Is helpers matches
    /// becomes a bar chart with clustered grouping.
    /// </summary>
    private OpenXmlElement ChartTypeTableCreate() {
      OpenXmlElement _type;

      if(IsPie()) {
        _type = new Charts.PieChart();
      } else if(IsPie3D()) {
        _type = new Charts.Pie3DChart();
      } else if(IsDoughnut()) {
        _type = new Charts.DoughnutChart();
      } else if(IsLine()) {
        _type = new Charts.LineChart();
      } else if(IsLine3D()) {
        _type = new Charts.Line3DChart();
      } else if(IsArea()) {
        _type = new Charts.AreaChart();
      } else if(IsArea3D()) {
        _type = new Charts.Area3DChart();
      } else {
        if(IsBar3D()) {
          _type = new Charts.Bar3DChart();
        } else {
          _type = new Charts.BarChart();
        }
      }

      if(IsPie() || IsPie3D() || IsDoughnut()) {
        var _varyColors = new Charts.VaryColors();
        _varyColors.Val = true;

        _type.Append(_varyColors);
      } else {
        if(IsColumn() || IsBar3D()) {
          var _barDirection1 = new Charts.BarDirection();
          _barDirection1.Val = Charts.BarDirectionValues.Column;

          _type.Append(_barDirection1);
        }

        var _barGrouping1 = new Charts.BarGrouping();

        if(IsLine() || IsLine3D()) {
          _barGrouping1.Val = Charts.BarGroupingValues.Standard;
        } else {
          switch(mChartType) {
            case OlapChartType.octArea:
            case OlapChartType.octSplineArea:
            case OlapChartType.octManhattanBar:
            case OlapChartType.octArea3D:
            case OlapChartType.octSplineArea3D: {
              _barGrouping1.Val = Charts.BarGroupingValues.Standard;
            } break;
            case OlapChartType.octBar:
            case OlapChartType.octBar3D: {
              _barGrouping1.Val = Charts.BarGroupingValues.Clustered;
            } break;
            case OlapChartType.octStackedBar:
            case OlapChartType.octStackedArea:
            case OlapChartType.octStackedSplineArea:
            case OlapChartType.octStackedBar3D:
            case OlapChartType.octStackedArea3D:
            case OlapChartType.octStackedSplineArea3D: {
              _barGrouping1.Val = Charts.BarGroupingValues.Stacked;
            } break;
            case OlapChartType.octFullStackedBar:
            case OlapChartType.octFullStackedArea:
            case OlapChartType.octFullStackedSplineArea:
            case OlapChartType.octFullStackedBar3D:
            case OlapChartType.octFullStackedArea3D:
            case OlapChartType.octFullStackedSplineArea3D: {
              _barGrouping1.Val = Charts.BarGroupingValues.PercentStacked;
            } break;
            default: {
              _barGrouping1.Val = Charts.BarGroupingValues.Clustered;
            } break;
          }
        }

        _type.Append(_barGrouping1);
      }

      ChartRegionCreate(_type);

      // An overlap of 100 stacks the segments of each category onto a single bar.
      if(mChartType == OlapChartType.octStackedBar ||
        mChartType == OlapChartType.octFullStackedBar) {
        var _overlap1 = new Charts.Overlap();
        _overlap1.Val = (sbyte) 100;

        _type.Append(_overlap1);
      }

      if(IsBar3D()) {
        var _shape1 = new Charts.Shape();
        _shape1.Val = Charts.ShapeValues.Box;

        _type.Append(_shape1);
      }

      if(IsLine()) {
        var _showMarker1 = new Charts.ShowMarker();
        _showMarker1.Val = true;

        _type.Append(_showMarker1);
      }

      if(IsPie() || IsDoughnut()) {
        var _firstSliceAngle1 = new Charts.FirstSliceAngle();
        _firstSliceAngle1.Val = (ushort) 0;

        _type.Append(_firstSliceAngle1);

        if(IsDoughnut()) {
          var _holeSize1 = new Charts.HoleSize();
          _holeSize1.Val = (byte) 50;

          _type.Append(_holeSize1);
        }
      } else if(!IsPie3D()) {
        // These axis IDs match the ones the axes carry; a 3D pie chart lists none.
        _type.Append(CreateAxisId(12345678));
        _type.Append(CreateAxisId(87654321));

        if(mChartType == OlapChartType.octManhattanBar || mChartType == OlapChartType.octArea3D ||
          IsLine3D()) {
          _type.Append(CreateAxisId(12348765));
        }
      }

      return _type;
    }

    /// <summary>
    /// For line and area charts the value axis crosses at the midpoint of each category, so points
    /// sit on the tick marks. For bar charts it crosses between categories.
    /// </summary>
    private Charts.ValueAxis CreateValueAxis() {
      var _crossBetween1 = new Charts.CrossBetween();
      _crossBetween1.Val = IsLine() || IsLine3D() || IsArea() || IsArea3D() ?
        Charts.CrossBetweenValues.MidpointCategory : Charts.CrossBetweenValues.Between;

      var _valueAxis1 = new Charts.ValueAxis();

      _valueAxis1.Append(CreateAxisId(87654321));
      _valueAxis1.Append(CreateScaling());
      _valueAxis1.Append(CreateAxisPosition(Charts.AxisPositionValues.Left));
      _valueAxis1.Append(new Charts.MajorGridlines());
      _valueAxis1.Append(CreateNumberFormat());
      _valueAxis1.Append(CreateTickLabelPosition());
      _valueAxis1.Append(CreateCrossingAxis(12345678));
      _valueAxis1.Append(CreateCrosses());
      _valueAxis1.Append(_crossBetween1);

      return _valueAxis1;
    }

    /// <summary>
    /// Sets mChartType and mNeedPerspective first, because every Is helper and ChartTableCreate
    /// read them; the editing language is the current culture name.
    /// </summary>
    private Charts.ChartSpace ChartCreate() {
      mChartType = mExportData.ChartProperties.Type;

      mNeedPerspective = mChartType == OlapChartType.octPie3D ||
        mChartType == OlapChartType.octDoughnut3D || IsBar3D() || IsLine3D() || IsArea3D();

      var _editingLanguage = new Charts.EditingLanguage();
      _editingLanguage.Val = FrameworkBaseDefs.CurrentCulture.Name;

      var _chartSpace = new Charts.ChartSpace();

      _chartSpace.Append(_editingLanguage,
                         ChartTableCreate());

      return _chartSpace;
    }

    /// <summary>
    /// Each chart type matches at most one of the Is helpers, so the if-chains over them do not
    /// depend on test order.
    /// </summary>
    private bool IsArea() {
      return mChartType == OlapChartType.octArea || mChartType == OlapChartType.octSplineArea ||
        mChartType == OlapChartType.octStackedArea || mChartType == OlapChartType.octStackedSplineArea ||
        mChartType == OlapChartType.octFullStackedArea || mChartType == OlapChartType.octFullStackedSplineArea;
    }

    private bool IsArea3D() {
      return mChartType == OlapChartType.octArea3D || mChartType == OlapChartType.octSplineArea3D ||
        mChartType == OlapChartType.octStackedArea3D || mChartType == OlapChartType.octStackedSplineArea3D ||
        mChartType == OlapChartType.octFullStackedArea3D ||
        mChartType == OlapChartType.octFullStackedSplineArea3D;
    }

    private bool IsColumn() {
      return mChartType == OlapChartType.octBar || mChartType == OlapChartType.octStackedBar ||
        mChartType == OlapChartType.octFullStackedBar;
    }

    private bool IsBar3D() {
      return mChartType == OlapChartType.octBar3D || mChartType == OlapChartType.octManhattanBar ||
        mChartType == OlapChartType.octStackedBar3D || mChartType == OlapChartType.octFullStackedBar3D;
    }

    private bool IsDoughnut() {
      return mChartType == OlapChartType.octDoughnut || mChartType == OlapChartType.octDoughnut3D;
    }

    /// <summary>
    /// Point charts count as line charts; GetDataSeriesType removes their line outline, so only the
    /// markers show.
    /// </summary>
    private bool IsLine() {
      return mChartType == OlapChartType.octLine || mChartType == OlapChartType.octSpline ||
        mChartType == OlapChartType.octPoint || mChartType == OlapChartType.octStepLine;
    }

    private bool IsLine3D() {
      return mChartType == OlapChartType.octLine3D || mChartType == OlapChartType.octSpline3D ||
        mChartType == OlapChartType.octStepLine3D;
    }

    private bool IsPie() {
      return mChartType == OlapChartType.octPie;
    }

    private bool IsPie3D() {
      return mChartType == OlapChartType.octPie3D;
    }

    /// <summary>
    /// Builds and saves the whole package. It resets the per-export collections and computes the
    /// layout: header depths of at least 1, caption rows, and the last row and column. It then
    /// creates a screen Graphics for measuring text and writes the parts. The grid is built after
    /// the first save of the stylesheet because it reads the style dictionaries, and the stylesheet
    /// is saved again once StyleCollectionCreate adds the styles the grid registered.
    /// </summary>
    public void Export() {
      mColumnsWidth     = new List<float>();
      mMapStylesTypes   = new Dictionary<string, uint>();
      mXlStylesDic      = new Dictionary<string, uint>();
      mMeasuresExists   = new Dictionary<string, bool>(mMeasureFormats.Count);

      mHeaderTopTree    = mExportData.Data.HeaderTop;
      mHeaderLeftTree   = mExportData.Data.HeaderLeft;

      // A tree Level of 0 still reserves one header row or column.
      mHeaderTopTreeMaxColLevel = mHeaderTopTree.Level > 0 ? mHeaderTopTree.Level : 1;
      mHeaderLeftTreeMaxRowLevel = mHeaderLeftTree.Level > 0 ? mHeaderLeftTree.Level : 1;

      mTableSchemasMaxRow = mHeaderTopTreeMaxColLevel + mHeaderLeftTree.LeafsCount;
      mTopFieldsExportHead = 0;

      if(mHierarchyCaptions != null) {
        if(mHierarchyCaptions.Context.Count > 0) {
          mTopFieldsExportHead += mHierarchyCaptions.Context.Count + 1;
        }

        if(mHierarchyCaptions.Columns.Count > 0) {
          mTopFieldsExportHead++;
        }
      }

      // Example: a left depth of 2 and 5 top leaves give 7 columns, with G as the last.
      mLastColumnIndex = mHeaderLeftTreeMaxRowLevel + mHeaderTopTree.LeafsCount;
      // ColSizes[0].Collapsed is treated as pixels and converted the same way as measured text.
      mColumnWidth = mExportData.ColSizes.Count > 0 ?
        TransformExcelColumnWidth(mExportData.ColSizes[0].Collapsed) : 12f;

      // IntPtr.Zero gives a Graphics for the desktop window; it is used only for MeasureString and
      // is disposed in the finally block even when writing fails.
      mGraphics = Graphics.FromHwnd(IntPtr.Zero);

      try {
        using(SpreadsheetDocument _document = SpreadsheetDocument.Create(mFileName, SpreadsheetDocumentType.Workbook)) {
          // The package-level parts take rId3 and rId2; the workbook part's relationship IDs below
          // form a separate set.
          ExtendedFilePropertiesPart _propertyPart = _document.AddNewPart<ExtendedFilePropertiesPart>("rId3");

          XmlPropertiesAssemblingCreate().Save(_propertyPart);

          CoreFilePropertiesPart _corePropPart = _document.AddNewPart<CoreFilePropertiesPart>("rId2");

          XmlCoreDocumentAssemblingCreate(_corePropPart);

          WorkbookPart _workbookPart = _document.AddWorkbookPart();

          XmlWorkbookAssemblingCreate().Save(_workbookPart);

          WorkbookStylesPart _styleXmlPart = _workbookPart.AddNewPart<WorkbookStylesPart>("rId3");

          XmlStylesAssemblingCreate().Save(_styleXmlPart);

          // rId1 must match the grid sheet entry from XmlWorkbookAssemblingCreate.
          WorksheetPart _gridWorksheetPart = _workbookPart.AddNewPart<WorksheetPart>("rId1");

          TableCreate().Save(_gridWorksheetPart);

          StyleCollectionCreate();

          // Saving again replaces the earlier stylesheet with the one that now holds every
          // generated font, fill and cell format.
          mXlStyles.Save(_styleXmlPart);

          if(mIsWithChart) {
            // rId2 must match the chart sheet entry from XmlWorkbookAssemblingCreate.
            var _chartPartWorksheetPart = _workbookPart.AddNewPart<WorksheetPart>("rId2");

            ChartSheetXmlDocumentAssemblingCreate().Save(_chartPartWorksheetPart);

            // This rId1 matches the Drawing element in ChartSheetXmlDocumentAssemblingCreate, and
            // the chart part's rId1 matches the ChartReference in ChartSheetAssemblingCreate.
            var _chartPartDrawings = _chartPartWorksheetPart.AddNewPart<DrawingsPart>("rId1");

            ChartSheetAssemblingCreate().Save(_chartPartDrawings);

            var _chartPart = _chartPartDrawings.AddNewPart<ChartPart>("rId1");

            ChartCreate().Save(_chartPart);
          }
        }
      } finally {
        mGraphics.Dispose();
      }
    }

    #region IDisposable Members

    /// <summary>
    /// Releases the GDI fonts created for measuring; the Graphics was already disposed at the end
    /// of Export.
    /// </summary>
    void IDisposable.Dispose() {
      if(mFontsArr != null) {
        foreach(var _font in mFontsArr) {
          _font.Dispose();
        }
      }
    }

    #endregion

    /// <summary>
    /// Anchors the chart from cell A1 to a corner sized by the argument tree. The column is 12 plus
    /// one per 8 leaves, capped at 19, and the row is 22 plus two per level, capped at 36; 40
    /// leaves at level 2 give column 17 and row 26. The extents stay 0 because the two-cell anchor
    /// sets the size. The argument is read as configured, without the swap ChartRegionCreate
    /// applies to pie charts.
    /// </summary>
    private Xdr.WorksheetDrawing ChartSheetAssemblingCreate() {
      var _nonVisualDrawingProperties1 = new Xdr.NonVisualDrawingProperties();
      _nonVisualDrawingProperties1.Id = (UInt32Value)3U;
      _nonVisualDrawingProperties1.Name = "Chart";

      var _offset1 = new Dml.Offset();
      _offset1.X = 0L;
      _offset1.Y = 0L;

      var _extents = new Dml.Extents();
      _extents.Cx = 0L;
      _extents.Cy = 0L;
      var _chartReference = new Charts.ChartReference();
      _chartReference.Id = "rId1";

      var _graphicData1 = new Dml.GraphicData(_chartReference);
      _graphicData1.Uri = "http://schemas.openxmlformats.org/drawingml/2006/chart";

      var _graphicFrame = new Xdr.GraphicFrame(
        new Xdr.NonVisualGraphicFrameProperties(
          _nonVisualDrawingProperties1,
          new Xdr.NonVisualGraphicFrameDrawingProperties()),
        new Xdr.Transform(_offset1, _extents), new Dml.Graphic(_graphicData1)
        );

      _graphicFrame.Macro = String.Empty;

      var _columnsDataTree = mExportData.ChartProperties.Argument == OlapChartArgument.ocaRows ?
        mHeaderLeftTree : mHeaderTopTree;

      var _columnIdForIncXFill = Math.Min((uint) (12 + _columnsDataTree.LeafsCount / 8), 19U);

      string _columnId = _columnIdForIncXFill.ToString();

      var _rowIdForIncXFill = Math.Min(22 + 2 * _columnsDataTree.Level, 36);
      string _rowId = _rowIdForIncXFill.ToString();
      var _twoCellAnchor = new Xdr.TwoCellAnchor(
        new Xdr.FromMarker(
          new Xdr.ColumnId("0"),
          new Xdr.ColumnOffset("0"),
          new Xdr.RowId("0"),
          new Xdr.RowOffset("0")),
          new Xdr.ToMarker(
            new Xdr.ColumnId(_columnId),
            new Xdr.ColumnOffset("0"),
            new Xdr.RowId(_rowId),
            new Xdr.RowOffset("0")),
            _graphicFrame,
            new Xdr.ClientData());

      var _drawingsPartWorksheet = new Xdr.WorksheetDrawing(_twoCellAnchor);

      return _drawingsPartWorksheet;
    }

    /// <summary>
    /// Builds an otherwise empty worksheet whose only content is the drawing reference rId1, which
    /// points at the DrawingsPart added in Export.
    /// </summary>
    private static Worksheet ChartSheetXmlDocumentAssemblingCreate() {
      var _sheetDimnesion = new SheetDimension();

      _sheetDimnesion.Reference = "A1";

      SheetView _sheetView1 = new SheetView();

      var _selection1 = new Selection();
      _selection1.ActiveCell = "A1";

      var _sequenceOfReferences = new ListValue<StringValue>();
      _sequenceOfReferences.InnerText = "A1";

      _selection1.SequenceOfReferences = _sequenceOfReferences;

      _sheetView1.Append(_selection1);
      _sheetView1.WorkbookViewId = (UInt32Value) 0U;

      var _sheetFormatProperties1 = new SheetFormatProperties
      {
        DefaultRowHeight = 15D
      };

      var _sheetViews = new SheetViews();
      _sheetViews.Append(_sheetView1);
      var _sheetData = new SheetData();

      var _drawing1 = new Drawing()
      {
        Id = "rId1"
      };

      var _worksheet = new Worksheet(_sheetDimnesion, _sheetViews, _sheetFormatProperties1, _sheetData, CreatePageMargins(), _drawing1);

      return _worksheet;
    }

    /// <summary>
    /// Builds one series of the element kind the chart type needs, with its name, categories and
    /// values as formulas into the grid sheet. The sheet name is quoted so spaces and hyphens in it
    /// are accepted. Point charts lose their line outline and spline charts are smoothed. Data
    /// labels show values, with leader lines for pie and doughnut types.
    /// </summary>
    private OpenXmlElement GetDataSeriesType(uint aIndex, string aSerNameFormula,
      string aCategoriesFormula, string aValuesFormula) {
      OpenXmlElement _series;

      if(IsPie() || IsPie3D() || IsDoughnut()) {
        _series = new Charts.PieChartSeries();
      } else if(IsLine() || IsLine3D()) {
        _series = new Charts.LineChartSeries();
      } else if(IsArea() || IsArea3D()) {
        _series = new Charts.AreaChartSeries();
      } else {
        _series = new Charts.BarChartSeries();
      }

      var _index = new Charts.Index();

      _index.Val = (uint) aIndex;

      _series.Append(_index);

      var _order = new Charts.Order();

      _order.Val = (uint) aIndex;

      _series.Append(_order);

      var _sheetPrefix = "'" + mGridSheetName + "'!";

      _series.Append(new Charts.SeriesText(
        new Charts.StringReference(new Charts.Formula(_sheetPrefix + aSerNameFormula))));

      // Categories use a multi-level reference because the category range can span several header
      // columns or rows.
      _series.Append(new Charts.CategoryAxisData(
        new Charts.MultiLevelStringReference(new Charts.Formula(_sheetPrefix + aCategoriesFormula))));

      _series.Append(new Charts.Values(
        new Charts.NumberReference(new Charts.Formula(_sheetPrefix + aValuesFormula))));

      if(mChartType == OlapChartType.octPoint) {
        var _chartShapeProperties = new Charts.ChartShapeProperties();
        var _outline = new Dml.Outline();
        var _noFill = new Dml.NoFill();

        _outline.Append(_noFill);

        _chartShapeProperties.Append(_outline);

        _series.Append(_chartShapeProperties);
      } else if(mChartType == OlapChartType.octSpline) {
        var _smooth = new Charts.Smooth();
        _smooth.Val = true;

        _series.Append(_smooth);
      }

      if(mExportData.ChartProperties.ShowLabels) {
        var _dataLabels = new Charts.DataLabels();

        var _showValue = new Charts.ShowValue() {
          Val = true
        };

        _dataLabels.Append(_showValue);

        if(IsPie() || IsPie3D() || IsDoughnut()) {
          var _showLeaderLines = new Charts.ShowLeaderLines();
          _showLeaderLines.Val = true;

          _dataLabels.Append(_showLeaderLines);
        }

        _series.Append(_dataLabels);
      }

      return _series;
    }

    /// <summary>
    /// Full-stacked types format the value axis as percentages; SourceLinked ties the axis to the
    /// number format of the source cells.
    /// </summary>
    private Charts.NumberingFormat CreateNumberFormat() {
      var _numberFormat = new Charts.NumberingFormat();

      if(mChartType == OlapChartType.octFullStackedBar || mChartType == OlapChartType.octFullStackedArea ||
        mChartType == OlapChartType.octFullStackedSplineArea || mChartType ==
        OlapChartType.octFullStackedBar3D || mChartType == OlapChartType.octFullStackedArea3D ||
        mChartType == OlapChartType.octFullStackedSplineArea3D) {
        _numberFormat.FormatCode = "0%";
      } else {
        _numberFormat.FormatCode = "General";
      }

      _numberFormat.SourceLinked = true;

      return _numberFormat;
    }
  }
}
