/*
 * Writes a DataTable to a new .xlsx file as a single worksheet, using the OpenXML SDK. Export sets
 * up the shared state (row and column counts, sheet name, a Graphics object for text measurement)
 * and then builds the package parts in order: app properties, core properties, workbook,
 * stylesheet and worksheet. The worksheet holds a header row of column names, then one row per
 * DataTable row, with columns taken in the order given by the column-order array. While the cells
 * are generated, the column widths grow to fit the measured text. The style indices the cells use
 * must match the order of the cell formats in the stylesheet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.ExtendedProperties;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.VariantTypes;
using FrameworkBase;
using FormsFramework.Utils;
using Excel = DocumentFormat.OpenXml.Spreadsheet;

namespace LorsaZo.Utils
{
    /// <summary>
    /// OpenXML exporter for drillthrough queries.
    /// </summary>
    public class OpenXmlExcelDrillthroughExporter
    {
        #region Fields

        private readonly string _author;
        /// <summary>
        /// Maps each output column to a DataTable column index: output column c (1-based) reads
        /// _columnOrder[c - 1], so the array needs at least as many entries as the table has
        /// columns.
        /// </summary>
        private readonly int[] _columnOrder;
        private readonly DataTable _dataTable;
        private readonly string _fileName;
        private readonly string _subject;
        private readonly string _title;

        /// <summary>
        /// Set by Export from the DataTable's column count, not from the length of _columnOrder.
        /// </summary>
        private int _columnCount;
        /// <summary>
        /// One width per output column, in Excel width units; GenerateSheetData fills it, and
        /// GenerateColumns reads it afterwards.
        /// </summary>
        private List<float> _columnWidths;
        /// <summary>
        /// Lives only for the duration of Export and is used to measure cell text in pixels.
        /// </summary>
        private Graphics _graphics;
        /// <summary>
        /// Total number of sheet rows, including the header row.
        /// </summary>
        private int _rowCount;
        /// <summary>
        /// Used both as the workbook's sheet name and as the title in the app properties, so the
        /// two stay equal.
        /// </summary>
        private string _sheetName;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Only stores the arguments; no work happens until Export is called.
        /// </summary>
        public OpenXmlExcelDrillthroughExporter(string aFileName, DataTable aDataTable, int[] aColumnOrder, string aTitle, string aSubject, string aAuthor)
        {
            _fileName = aFileName;
            _dataTable = aDataTable;
            _columnOrder = aColumnOrder;
            _title = aTitle;
            _subject = aSubject;
            _author = aAuthor;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Creates the cell format for a column's header cell, or a value cell.
        /// </summary>
        private static CellFormat CreateCellFormat(uint aFillId, uint aBorderId, uint aNumberFormatId, bool aWrapText)
        {
            // FontId 0 and FormatId 0 point to the single font and the single cell style format
            // that GenerateStylesheet creates.
            var result = new CellFormat();

            result.NumberFormatId = aNumberFormatId;
            result.FontId = 0;
            result.FillId = aFillId;
            result.BorderId = aBorderId;
            result.FormatId = 0;

            // Only the header format wraps text; the 30-point header row height gives room for a
            // second line.
            if (aWrapText)
                result.Append(new Alignment() { WrapText = true });

            return result;
        }

        /// <summary>
        /// Creates an Excel cell reference string from a row and column index (e.g. "B12", given row index 12 and column index 2).
        /// </summary>
        private static string CreateCellReference(int aRowIndex, int aColumnIndex)
        {
            // For example, row 12 and column 2 give "B" + "12" = "B12".
            string columnLetters = ConvertColumnIndexToLetters(aColumnIndex);
            return columnLetters + aRowIndex;
        }

        /// <summary>
        /// Converts the 1-based index of a single letter in Excel's 26-letter alphabet to the respective letter ('A' to 'Z').
        /// </summary>
        private static char ConvertAlphabetIndexToLetter(int aIndex)
        {
            // Counts through 'A'..'Z' until the counter matches the index, so 1 gives 'A' and 26
            // gives 'Z'.
            int letterIndex = 0;

            for (char result = 'A'; result <= 'Z'; result++)
            {
                letterIndex++;

                if (letterIndex == aIndex)
                    return result;
            }

            // Any index outside 1..26 falls back to 'A'.
            return 'A';
        }

        /// <summary>
        /// Converts the 1-based index of a column to a string of letters ('A' to 'Z', then 'AA-AZ', then 'BA-BZ' etc.).
        /// </summary>
        private static string ConvertColumnIndexToLetters(int aIndex)
        {
            // Bijective base-26: each step takes the lowest letter and then divides what remains
            // by 26.
            int alphabetLength = 26;
            var columnLetters = new List<char>();
            int firstLetterIndex;
            int secondLetterIndex = aIndex;

            do
            {
                // Decrementing first makes the range 0..25 per digit. For example, index 28 gives
                // 27, letter 27 % 26 + 1 = 2 ('B'), then 27 / 26 = 1; the next pass gives 0,
                // letter 1 ('A'), then 0, which stops the loop. Reversed, that is "AB".
                secondLetterIndex--;
                // Index 26 gives 25 % 26 + 1 = 26 ('Z') and then 25 / 26 = 0, so a single "Z" with
                // no carry.
                firstLetterIndex = (int)(secondLetterIndex % alphabetLength + 1);
                columnLetters.Add(ConvertAlphabetIndexToLetter(firstLetterIndex));
                secondLetterIndex /= alphabetLength;
            }
            while (secondLetterIndex != 0);

            // Characters were added in backwards order, correct it
            var result = new StringBuilder();

            // Letters were collected least significant first, so they are read back from the end.
            for (int i = columnLetters.Count - 1; i >= 0; i--)
                result.Append(columnLetters[i]);

            return result.ToString();
        }

        /// <summary>
        /// Creates an OpenXML color value from a System.Drawing.Color.
        /// </summary>
        private static string CreateOpenXmlColor(System.Drawing.Color aColor)
        {
            // Each channel is written as two uppercase hex digits with alpha dropped, so Black
            // becomes "000000".
            byte redByte = aColor.R;
            return redByte.ToString("X2") + aColor.G.ToString("X2") + aColor.B.ToString("X2");
        }

        /// <summary>
        /// Creates a solid Fill of the given color, used for the column header cells.
        /// </summary>
        private static Fill CreatePatternFill(System.Drawing.Color aColor)
        {
            var result = new PatternFill();

            // A solid pattern shows the foreground color; the background color is set only to
            // complete the element.
            result.PatternType = PatternValues.Solid;
            var foreground = new ForegroundColor();
            foreground.Rgb = CreateOpenXmlColor(aColor);
            result.ForegroundColor = foreground;

            var background = new BackgroundColor();
            background.Indexed = 64;
            result.BackgroundColor = background;

            // Wrapped in a Fill so that it can be appended straight into the Fills collection.
            return new Fill(result);
        }

        /// <summary>
        /// Replaces illegal Excel sheet name characters in a string.
        /// </summary>
        private static string ConvertToValidExcelName(string aName)
        {
            // Drops ':' and the characters \ / ? * [ ], keeping everything else in order.
            StringBuilder result = new StringBuilder(32);

            // Copying stops once 32 characters have been kept, so the check below only sees at
            // most 32.
            for (int i = 0; i < aName.Length && result.Length < 32; i++)
            {
                if (aName[i] == ':')
                    continue;
                else if (aName[i] != '\\' && aName[i] != '/' && aName[i] != '?' && aName[i] != '*' && aName[i] != '[' && aName[i] != ']')
                    result.Append(aName[i]);
            }

            // A 32-character result is cut to 28 characters and given "...", which yields 31
            // characters; 31 or fewer are left as they are.
            if (result.Length > 31)
            {
                result.Length = 28;
                result.Append("...");
            }

            return result.ToString();
        }

        /// <summary>
        /// Creates the PageMargins part.
        /// </summary>
        private static PageMargins CreatePageMargins()
        {
            // Margins are in inches: 0.75 left and right, 1.0 top and bottom, 0.5 for header and
            // footer.
            var result = new PageMargins();

            result.Left = 0.75;
            result.Right = 0.75;
            result.Top = 1.0;
            result.Bottom = 1.0;
            result.Header = 0.5;
            result.Footer = 0.5;

            return result;
        }

        /// <summary>
        /// Creates the Sheet part.
        /// </summary>
        private static Sheet CreateSheet(string aName, uint aSheetId, string aRelationshipId)
        {
            var result = new Sheet();

            result.Name = aName;
            result.SheetId = aSheetId;
            // The relationship id has to equal the id under which the worksheet part is added to
            // the workbook part in Export.
            result.Id = aRelationshipId;

            return result;
        }

        /// <summary>
        /// Creates the SheetViews part.
        /// </summary>
        private static SheetViews CreateSheetViews()
        {
            // Freezes row 1 and column A, so the header row and the first column stay visible
            // while the rest scrolls.
            string colHeaderAndFirstRow = "B2";
            string colHeadersOnly = "B1";
            string rowHeadersOnly = "A2";

            var firstFrozenPaneGroup = new Pane();
            // One column and one row are split off; B2 is the first cell of the scrolling pane.
            firstFrozenPaneGroup.HorizontalSplit = 1;
            firstFrozenPaneGroup.VerticalSplit = 1;
            firstFrozenPaneGroup.TopLeftCell = colHeaderAndFirstRow; // First scrollable cell
            firstFrozenPaneGroup.ActivePane = PaneValues.BottomRight;
            firstFrozenPaneGroup.State = PaneStateValues.FrozenSplit;

            var topRightPane = new Selection();
            topRightPane.Pane = PaneValues.TopRight;
            topRightPane.ActiveCell = colHeadersOnly; // Cell that is selected by default in the top right pane of this group
            topRightPane.SequenceOfReferences = new ListValue<StringValue>();
            topRightPane.SequenceOfReferences.InnerText = colHeadersOnly;

            var bottomLeftPane = new Selection();
            bottomLeftPane.Pane = PaneValues.BottomLeft;
            bottomLeftPane.ActiveCell = rowHeadersOnly; // Cell that is selected by default in the bottom left pane of this group
            bottomLeftPane.SequenceOfReferences = new ListValue<StringValue>();
            bottomLeftPane.SequenceOfReferences.InnerText = rowHeadersOnly;

            var bottomRightPane = new Selection();
            bottomRightPane.Pane = PaneValues.BottomRight;
            bottomRightPane.ActiveCell = colHeaderAndFirstRow; // Cell that is selected by default in the bottom right pane of this group
            bottomRightPane.SequenceOfReferences = new ListValue<StringValue>();
            bottomRightPane.SequenceOfReferences.InnerText = colHeaderAndFirstRow;

            // The pane has to come before the selections, and there is one selection for each
            // non-frozen pane.
            var result = new SheetView(firstFrozenPaneGroup, topRightPane, bottomLeftPane, bottomRightPane);

            result.WorkbookViewId = 0;

            return new SheetViews(result);
        }

        /// <summary>
        /// Formats a cell value string from a data table value.
        /// </summary>
        private static string FormatCellValue(object aCellValue, out bool aIsDate, out bool aOutputAsString)
        {
            // The flags are cleared first so that every return path leaves them defined.
            aIsDate = false;
            aOutputAsString = false;

            // Null and DBNull give null, which the caller writes as an empty cell and does not
            // measure.
            if (aCellValue == null || aCellValue == DBNull.Value)
                return null;

            Type nativeType = aCellValue.GetType();

            // Integer types use the default ToString, which has no decimal separator to localize.
            if (nativeType == FrameworkBaseDefs.TYPE_INT ||
                nativeType == FrameworkBaseDefs.TYPE_BYTE ||
                nativeType == FrameworkBaseDefs.TYPE_SHORT ||
                nativeType == FrameworkBaseDefs.TYPE_LONG)
            {
                return aCellValue.ToString();
            }
            else if (nativeType == FrameworkBaseDefs.TYPE_DECIMAL)
            {
                // The invariant culture makes the decimal separator '.', which is the form a
                // numeric cell value in the XML needs.
                return ((decimal)aCellValue).ToString(NumberFormatInfo.InvariantInfo);
            }
            else if (nativeType == FrameworkBaseDefs.TYPE_FLOAT)
            {
                return ((float)aCellValue).ToString(NumberFormatInfo.InvariantInfo);
            }
            else if (nativeType == FrameworkBaseDefs.TYPE_DOUBLE)
            {
                return ((double)aCellValue).ToString(NumberFormatInfo.InvariantInfo);
            }
            else if (nativeType == FrameworkBaseDefs.TYPE_DATETIME)
            {
                // Dates are stored as OLE Automation serial numbers, and the flag makes the caller
                // pick the date cell style.
                aIsDate = true;
                return Convert.ToString(((DateTime)aCellValue).ToOADate(), NumberFormatInfo.InvariantInfo);
            }
            else // Strings, TimeSpans, etc.
            {
                // Anything that is not a listed numeric or date type is written as text through
                // its own ToString.
                aOutputAsString = true;
                return aCellValue.ToString();
            }
        }

        /// <summary>
        /// Converts the width of a text in pixels to the minimum width required to see the text entirely, that can be set as column width in Excel.
        /// </summary>
        private static float GetExcelTextWidth(float aTextWidth)
        {
            // Subtracts 5 pixels of padding and divides by 6 pixels per character unit. For
            // example, 65 px gives ((60 / 6 * 100 + 0.5) / 100) = 10.005.
            return (float)(((aTextWidth - 5) / 6 * 100 + 0.5) / 100);
        }

        /// <summary>
        /// Generates the Columns part.
        /// </summary>
        private Columns GenerateColumns()
        {
            var result = new Columns();

            // One Column element per output column, each covering only itself (Min = Max).
            for (uint columnIndex = 1; columnIndex <= _columnCount; columnIndex++)
            {
                var col = new Column();

                col.Min = columnIndex;
                col.Max = columnIndex;
                col.BestFit = true;
                col.CustomWidth = true;
                // Reads the widths that GenerateSheetData worked out, so that method must already
                // have run.
                col.Width = _columnWidths[(int)columnIndex - 1];

                result.Append(col);
            }

            return result;
        }

        /// <summary>
        /// Generates the SheetData part. The cells, the column widths and the cell styles are generated.
        /// </summary>
        private SheetData GenerateSheetData()
        {
            var result = new SheetData();

            // This font is used only to measure text; Calibri 11 matches the font the stylesheet
            // gives the cells.
            System.Drawing.Font statisticsFont = FontUtils.FontCreate("Calibri", 11f, FontStyle.Regular);

            // Every row declares the same span, from column 1 to the last column.
            string spansForRows = string.Format("1:{0}", _columnCount);

            #region Header row

            var headerRow = new Row();
            // The header occupies row 1; data rows start at row 2.
            headerRow.RowIndex = 1;
            headerRow.CustomHeight = true;
            headerRow.Height = 30; // Height of first row is 30
            headerRow.Spans = new ListValue<StringValue>();
            headerRow.Spans.InnerText = spansForRows;

            // Header cells hold the DataTable column names, in the order given by _columnOrder.
            for (int columnIndex = 1; columnIndex <= _columnCount; columnIndex++)
            {
                var cell = new Cell();

                cell.CellReference = CreateCellReference(1, columnIndex);
                // Output column c shows the name of table column _columnOrder[c - 1], the same
                // index the data cells read.
                cell.CellValue = new CellValue(_dataTable.Columns[_columnOrder[columnIndex - 1]].ColumnName);
                cell.DataType = CellValues.String;
                // Style 2 is the gray, bordered, wrapped header format in GenerateStylesheet.
                cell.StyleIndex = 2;

                headerRow.Append(cell);
                // Every column starts at width 12, and only data text can widen it; header text is
                // not measured.
                _columnWidths.Add(12f);
            }

            result.Append(headerRow);

            #endregion Header row

            #region Regular rows

            // Sheet row r shows DataTable row r - 2, so the loop ends at _rowCount, which is the
            // data row count plus 1.
            for (int rowIndex = 2; rowIndex <= _rowCount; rowIndex++)
            {
                var row = new Row();

                row.RowIndex = Convert.ToUInt32(rowIndex);
                row.Spans = new ListValue<StringValue>();
                row.Spans.InnerText = spansForRows;

                for (int columnIndex = 1; columnIndex <= _columnCount; columnIndex++)
                {
                    var cell = new Cell();

                    cell.CellReference = CreateCellReference(rowIndex, columnIndex);

                    bool isDate;
                    bool outputAsString;
                    // The same column mapping as the header row, so each value stays under its
                    // column name.
                    string stringValue = FormatCellValue(_dataTable.Rows[rowIndex - 2][_columnOrder[columnIndex - 1]], out isDate, out outputAsString);

                    if (!string.IsNullOrEmpty(stringValue))
                    {
                        // Measure at most the first 32 characters of the text in pixels
                        float textWidth = _graphics.MeasureString(stringValue.Length > 32 ? stringValue.Substring(0, 32) : stringValue, statisticsFont).Width;

                        // Convert the text width in pixels to the value that can be set as width in Excel
                        textWidth = GetExcelTextWidth(textWidth);

                        // Columns only widen: each column keeps the largest width among its values
                        // and the initial 12.
                        if (textWidth > _columnWidths[columnIndex - 1])
                            _columnWidths[columnIndex - 1] = textWidth;
                    }

                    // Null or empty values still get a cell with an empty value, so the cell keeps
                    // its border style.
                    cell.CellValue = !string.IsNullOrEmpty(stringValue) ? new CellValue(stringValue) : new CellValue();

                    // Numbers and dates have no data type set, which Excel reads as numeric.
                    if (outputAsString)
                        cell.DataType = CellValues.String;

                    // The value of isDate decides between the date format and the plain bordered
                    // format.
                    cell.StyleIndex = (uint)(isDate ? 3 : 1); // 3 = Date format, 1 = Normal format

                    row.Append(cell);
                }

                result.Append(row);
            }

            #endregion Regular rows

            return result;
        }

        /// <summary>
        /// Saves the CoreFilePropertiesPart (e.g. docProps/core.xml).
        /// </summary>
        private void SaveCoreFilePropertiesPart(OpenXmlPart aCoreFilePropertiesPart)
        {
            // The core properties are written as raw XML text instead of being built through the
            // SDK's element classes.
            using (var coreXml = new XmlTextWriter(aCoreFilePropertiesPart.GetStream(), Encoding.UTF8))
            {
                // The "s" pattern gives local time as yyyy-MM-ddTHH:mm:ss; it is used for both the
                // created and the modified stamps.
                string nowString = DateTime.Now.ToString("s");
                StringBuilder coreBuilder = new StringBuilder();

                coreBuilder.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>\r\n");
                coreBuilder.Append("<cp:coreProperties xmlns:cp=\"http://schemas.openxmlformats.org/package/2006/metadata/core-properties\" xmlns:dc=\"http://purl.org/dc/elements/1.1/\" xmlns:dcterms=\"http://purl.org/dc/terms/\" xmlns:dcmitype=\"http://purl.org/dc/dcmitype/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">");

                coreBuilder.Append("<dc:title>");
                // SecurityElement.Escape replaces XML special characters such as '<' and '&' so
                // that the title cannot break the markup.
                coreBuilder.Append(System.Security.SecurityElement.Escape(_title));
                coreBuilder.Append("</dc:title>");

                coreBuilder.Append("<dc:subject>");
                coreBuilder.Append(System.Security.SecurityElement.Escape(_subject));
                coreBuilder.Append("</dc:subject>");

                coreBuilder.Append("<dc:creator>");
                coreBuilder.Append(System.Security.SecurityElement.Escape(_author));
                coreBuilder.Append("</dc:creator>");

                coreBuilder.Append("<cp:lastModifiedBy>");
                coreBuilder.Append(System.Security.SecurityElement.Escape(_author));
                coreBuilder.Append("</cp:lastModifiedBy>");

                coreBuilder.Append("<dcterms:created xsi:type=\"dcterms:W3CDTF\">");
                coreBuilder.Append(nowString);
                coreBuilder.Append("</dcterms:created>");

                coreBuilder.Append("<dcterms:modified xsi:type=\"dcterms:W3CDTF\">");
                coreBuilder.Append(nowString);
                coreBuilder.Append("</dcterms:modified>");

                coreBuilder.Append("</cp:coreProperties>");

                // WriteRaw writes the string unchanged, so the builder must already hold the
                // complete and well-formed document.
                coreXml.WriteRaw(coreBuilder.ToString());
                coreXml.Flush();
            }
        }

        /// <summary>
        /// Generates the ExtendedFilePropertiesPart (e.g. docProps/app.xml).
        /// </summary>
        private DocumentFormat.OpenXml.ExtendedProperties.Properties GenerateExtendedFilePropertiesPart()
        {
            // HeadingPairs says there is one item in the "Worksheets" group, and TitlesOfParts
            // names that one sheet. After construction, the HeadingPairs vector is set to the
            // Variant base type with a size of 2, for its two entries.
            var result = new DocumentFormat.OpenXml.ExtendedProperties.Properties(
                new DocumentFormat.OpenXml.ExtendedProperties.Application("Microsoft Excel"),
                new DocumentFormat.OpenXml.ExtendedProperties.DocumentSecurity("0"),
                new DocumentFormat.OpenXml.ExtendedProperties.ScaleCrop("false"),
                    new HeadingPairs(
                        new VTVector(
                                new Variant(new VTLPSTR("Worksheets")),
                                new Variant(new VTInt32("1"))
                        )),
                    new TitlesOfParts(
                        new VTVector(new VTLPSTR(_sheetName))
                        {
                            Size = 1,
                            BaseType = VectorBaseValues.Lpstr
                        }),
                new DocumentFormat.OpenXml.ExtendedProperties.Company(""),
                new DocumentFormat.OpenXml.ExtendedProperties.LinksUpToDate("false"),
                new DocumentFormat.OpenXml.ExtendedProperties.SharedDocument("false"),
                new DocumentFormat.OpenXml.ExtendedProperties.HyperlinksChanged("false"),
                new DocumentFormat.OpenXml.ExtendedProperties.ApplicationVersion("12.0000"));

            ((VectorVariantType)result.HeadingPairs).VTVector.BaseType = VectorBaseValues.Variant;
            ((VectorVariantType)result.HeadingPairs).VTVector.Size = 2;

            return result;
        }

        /// <summary>
        /// Generates the Workbook part.
        /// </summary>
        private Workbook GenerateWorkbookPart()
        {
            // Fixed file version, view window and calculation values give the workbook the
            // metadata of a regular Excel workbook.
            var appVersion = new Excel.FileVersion()
            {
                ApplicationName = "xl",
                LastEdited = "4",
                LowestEdited = "4",
                BuildVersion = "4505"
            };

            var workbookProperties = new WorkbookProperties() { DefaultThemeVersion = 124226U };

            var bookViews = new WorkbookView
            {
                XWindow = 120,
                YWindow = 75,
                WindowWidth = 18975U,
                WindowHeight = 11445U
            };

            // A single sheet with id 1, linked through "rId1" to the worksheet part added in
            // Export.
            var sheets = new Sheets(
                CreateSheet(_sheetName, 1, "rId1"));

            var calculationProperties = new CalculationProperties
            {
                CalculationId = 124519U
            };

            // Child elements are passed in schema order: file version, properties, book views,
            // sheets, calculation properties.
            var result = new Workbook(appVersion, workbookProperties, new BookViews(bookViews), sheets, calculationProperties);

            return result;
        }

        /// <summary>
        /// Generates the stylesheet for the workbook.
        /// </summary>
        private Excel.Stylesheet GenerateStylesheet()
        {
            #region Elements used to construct the stylesheet

            // Left empty: the date format uses built-in number format id 22, so no custom number
            // format is needed.
            var numberingFormats = new NumberingFormats();
            var fonts = new Fonts();
            var fills = new Fills();
            var borders = new Borders();
            var cellStyleFormats = new CellStyleFormats();
            var cellFormats = new CellFormats();
            var fontSize = new FontSize() { Val = 11 };
            var color = new Excel.Color() { Rgb = CreateOpenXmlColor(System.Drawing.Color.Black) };
            var fontName = new FontName() { Val = "Calibri" };
            var fontFamilyNumbering = new FontFamilyNumbering() { Val = 2 };
            var fontCharSet = new FontCharSet() { Val = 204 };
            var fontScheme = new FontScheme() { Val = FontSchemeValues.Minor };
            // The only font, index 0, is referenced by every cell format.
            var statisticsFont = new Excel.Font(new OpenXmlElement[] { fontSize, color, fontName, fontFamilyNumbering, fontCharSet, fontScheme });
            fonts.Append(statisticsFont);

            var NonePatternFill = new PatternFill() { PatternType = PatternValues.None };
            var GrayPatternFill = new PatternFill() { PatternType = PatternValues.Gray125 };

            // Fill indices are 0 for none, 1 for gray125 and 2 for solid light gray; the header
            // format refers to index 2.
            fills.Append(new Fill(NonePatternFill),
                         new Fill(GrayPatternFill),
                         CreatePatternFill(System.Drawing.Color.LightGray));

            // Border 0 has no lines; border 1, added below, has thin automatic-color lines on all
            // four sides.
            borders.Append(new Border(new LeftBorder(), new RightBorder(), new TopBorder(), new BottomBorder(), new DiagonalBorder()));

            var leftBorder = new LeftBorder(new Excel.Color()) { Color = { Auto = true }, Style = BorderStyleValues.Thin };
            var rightBorder = new RightBorder(new Excel.Color()) { Color = { Auto = true }, Style = BorderStyleValues.Thin };
            var topBorder = new TopBorder(new Excel.Color()) { Color = { Auto = true }, Style = BorderStyleValues.Thin };
            var bottomBorder = new BottomBorder(new Excel.Color()) { Color = { Auto = true }, Style = BorderStyleValues.Thin };

            borders.Append(new Border(leftBorder, rightBorder, topBorder, bottomBorder, new DiagonalBorder()));

            // The one cell style format, which the FormatId 0 of each cell format and the Normal
            // cell style refer to.
            cellStyleFormats.Append(CreateCellFormat(0, 0, 0, false));
            // The order fixes the style indices the cells use: 0 default, 1 bordered value, 2
            // header, 3 bordered date. Inserting or reordering formats would change how existing
            // cells look.
            cellFormats.Append(CreateCellFormat(0, 0, 0, false)); // Default style
            cellFormats.Append(CreateCellFormat(0, 1, 0, false)); // Value cell (default style, except with border)
            cellFormats.Append(CreateCellFormat(2, 1, 0, true)); // Column header format (gray fill, borders, and word wrap)
            cellFormats.Append(CreateCellFormat(0, 1, 22, false)); // DateTime value cell (with the right culture format)

            #endregion Elements used to construct the stylesheet

            var normalCellStyle = new CellStyle() { Name = "Normal", FormatId = 0, BuiltinId = 0U };
            var cellStyles = new CellStyles(normalCellStyle);

            // The collections are passed in the order the stylesheet schema requires.
            var result = new Excel.Stylesheet(numberingFormats, fonts, fills, borders, cellStyleFormats, cellFormats, cellStyles, new DifferentialFormats(), new TableStyles());

            result.CellStyles.Count = 1;
            result.DifferentialFormats.Count = 0;
            result.TableStyles.Count = 0;
            result.TableStyles.DefaultTableStyle = "TableStyleMedium9";
            result.TableStyles.DefaultPivotStyle = "PivotStyleLight16";

            return result;
        }

        /// <summary>
        /// Generates the worksheet for the drillthrough query.
        /// </summary>
        private Excel.Worksheet GenerateWorksheet()
        {
            var dimension = new SheetDimension();
            const string knownDimensionFormatString = "A1:{0}";

            // For example, 10 data rows and 3 columns give _rowCount 11 and the reference
            // "A1:C11".
            dimension.Reference = string.Format(knownDimensionFormatString, CreateCellReference(_rowCount, _columnCount));

            var sheetFormatProperties = new SheetFormatProperties() { DefaultRowHeight = 15D };

            // Dimension, sheet views and format properties are placed first, to keep schema order.
            var result = new Excel.Worksheet(
                    dimension,
                    CreateSheetViews(),
                    sheetFormatProperties);

            // Sheet data is generated before the columns because generating it fills
            // _columnWidths, which GenerateColumns reads.
            SheetData sheetData = GenerateSheetData();
            Columns columns = GenerateColumns();
            result.Append(columns); // Must be appended after CreateSheetViews, but before sheetData
            result.Append(sheetData);
            // Page margins follow the sheet data, as the schema order requires.
            result.Append(CreatePageMargins());

            return result;
        }

        #endregion Methods

        #region Public methods

        /// <summary>
        /// Overwrites the target file; every setup field is recomputed here, so calling it again
        /// starts from fresh state.
        /// </summary>
        public void Export()
        {
            #region Setup

            // A new list each time, because GenerateSheetData appends one width per column.
            _columnWidths = new List<float>();
            const int firstHeaderRow = 1;
            // The extra 1 accounts for the header row in row 1.
            _rowCount = firstHeaderRow + _dataTable.Rows.Count;
            _columnCount = _dataTable.Columns.Count;
            // The sheet name is built from title and subject and then cut to 31 characters at
            // most.
            _sheetName = ConvertToValidExcelName(_title + " - " + _subject);

            #endregion Setup

            // A Graphics object for the desktop window, used only by MeasureString; the finally
            // block disposes of it even if writing fails.
            _graphics = Graphics.FromHwnd(IntPtr.Zero);

            try
            {
                // Disposing of the document writes the package to the file.
                using (var document = SpreadsheetDocument.Create(_fileName, SpreadsheetDocumentType.Workbook))
                {
                    // Creation of 'docProps/app.xml'
                    ExtendedFilePropertiesPart extendedFilePropertiesPart = document.AddNewPart<ExtendedFilePropertiesPart>("rId3");
                    DocumentFormat.OpenXml.ExtendedProperties.Properties extendedFilePropertiesPartProperties = GenerateExtendedFilePropertiesPart();
                    extendedFilePropertiesPartProperties.Save(extendedFilePropertiesPart);

                    // Creation of 'docProps/core.xml'
                    CoreFilePropertiesPart coreFilePropertiesPart = document.AddNewPart<CoreFilePropertiesPart>("rId2");
                    // Unlike the other parts, this part is filled by writing its stream directly.
                    SaveCoreFilePropertiesPart(coreFilePropertiesPart);

                    // Creation of 'xl/workbook.xml'
                    WorkbookPart workbookPart = document.AddWorkbookPart();
                    Workbook workbook = GenerateWorkbookPart();
                    // The workbook refers to its sheet as "rId1", so the worksheet part below must
                    // use that id.
                    workbook.Save(workbookPart);

                    // Creation of 'xl/styles.xml'
                    WorkbookStylesPart stylesPart = workbookPart.AddNewPart<WorkbookStylesPart>("rId3");
                    Excel.Stylesheet workbookstylesheet = GenerateStylesheet();
                    workbookstylesheet.Save(stylesPart);

                    // Creation of 'xl/worksheets/sheet.xml'
                    WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>("rId1");
                    // Generating the worksheet also measures all cell text, so this is the step
                    // whose time grows with the size of the table.
                    Excel.Worksheet worksheet = GenerateWorksheet();
                    worksheet.Save(worksheetPart);
                }
            }
            finally
            {
                _graphics.Dispose();
            }
        }

        #endregion Public methods
    }
}
