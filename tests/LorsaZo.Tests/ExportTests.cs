using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;
using ICSharpCode.SharpZipLib.Zip;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FormsFramework.Windows.Forms.Editors;
using LorsaZo.Business.Settings;
using LorsaZo.Viewer;
using LorsaZo.Windows.Forms.ReportDesigner;
using OlapFramework;
using OlapFramework.Data;
using Xunit;
using X = DocumentFormat.OpenXml.Spreadsheet;

namespace LorsaZo.Tests
{
  /// <summary>
  /// The table page's exports (DesignerPage.11's ExportToExcel2007, ExportToODS, ExportToPDF) and the Designer's
  /// "Save all to NRP", run through their commands and dialogs in the Designer on the stand-in's data, read back.
  /// </summary>
  public class ExportTests
  {
    const string SalesAmount = "[Measures].[Sales Amount]";

    /// <summary>A table page with product categories on rows, years on columns and the sales amount, run.</summary>
    static DesignerPage PageRun(DesignerHost aHost)
    {
      aHost.Drop(aHost.RowsColumns.Rows, "[Product].[Categories]");
      aHost.Drop(aHost.RowsColumns.Columns, "[Time].[Calendar]");
      aHost.Measure(SalesAmount);
      aHost.Update();
      return (DesignerPage)aHost.Page;
    }

    /// <summary>Runs a command whose file dialog (Mono's own form) gets aFile; "open the file now?" gets No.</summary>
    static void Command(DesignerHost aHost, FormsFramework.Common.Actions.IActionListener aListener, string aCommand, string aFile)
    {
      List<string> lErrors = new List<string>();
      aHost.Answer<Form>(f =>
      {
        if (f.GetType().Name != "DialogForm") return;
        f.Controls.OfType<ComboBox>().Last(c => c.GetType() == typeof(ComboBox)).Text = aFile;
        f.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
      });
      aHost.Answer<AdvancedMessageBox>(b =>
      {
        List<AdvancedButton> lButtons = All(b).OfType<AdvancedButton>().ToList();
        if (!lButtons.Any(x => x.DialogResult == DialogResult.No)) lErrors.Add(string.Join(" ", All(b).Select(c => c.Text)));
        (lButtons.FirstOrDefault(x => x.DialogResult == DialogResult.No) ?? lButtons[0]).PerformClick();
      });
      aListener.ActionPerform(aCommand, null);
      Assert.Empty(lErrors);
      Assert.Empty(aHost.Dialogs);
      Assert.True(File.Exists(aFile), aCommand);
    }

    static IEnumerable<Control> All(Control aParent)
    {
      return aParent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
    }

    /// <summary>Row caption, column caption, value and text of every cell of a grid.</summary>
    static List<Tuple<string, string, double, string>> Cells(OlapDataGrid aData)
    {
      OlapDataArray lArray = aData.Grid;
      Assert.True(lArray.RowsCount > 1 && lArray.ColumnsCount > 1);
      return (from r in Enumerable.Range(0, lArray.RowsCount) from c in Enumerable.Range(0, lArray.ColumnsCount)
              select Tuple.Create(lArray.TreeLeftGet(r).Caption, lArray.TreeTopGet(c).Caption, Convert.ToDouble(lArray[r, c].Value, CultureInfo.InvariantCulture), lArray[r, c].Text)).ToList();
    }

    /// <summary>Each value stands in the sheet where the row of its row caption meets the column of its column caption.</summary>
    static void SheetHolds(Dictionary<Point, string> aSheet, List<Tuple<string, string, double, string>> aCells)
    {
      foreach (Tuple<string, string, double, string> lCell in aCells)
      {
        int lRow = aSheet.First(s => s.Value == lCell.Item1).Key.Y, lColumn = aSheet.First(s => s.Value == lCell.Item2).Key.X;
        Assert.Equal(lCell.Item3, double.Parse(aSheet[new Point(lColumn, lRow)], CultureInfo.InvariantCulture), 6);
      }
    }

    [Fact]
    public void ExcelOdsAndPdfExportsHoldTheGridsValues()
    {
      using (DesignerHost lHost = LorsaZoFixture.DesignerOpen(LorsaZoFixture.WorkbookNew(PageType.Table)))
      {
        DesignerPage lPage = PageRun(lHost);
        List<Tuple<string, string, double, string>> lCells = Cells(lPage.OlapVisualizer.LastData);
        string lFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(lFolder);

        string lXlsx = Path.Combine(lFolder, "Sales.xlsx");
        Command(lHost, lPage, "ExportToExcel2007", lXlsx);
        using (SpreadsheetDocument lDocument = SpreadsheetDocument.Open(lXlsx, false))
        {
          WorkbookPart lBook = lDocument.WorkbookPart;
          X.Sheet lSheet = lBook.Workbook.Descendants<X.Sheet>().First();
          string[] lShared = lBook.SharedStringTablePart == null ? new string[0] : lBook.SharedStringTablePart.SharedStringTable.Elements<X.SharedStringItem>().Select(s => s.InnerText).ToArray();
          SheetHolds(((WorksheetPart)lBook.GetPartById(lSheet.Id)).Worksheet.Descendants<X.Cell>().Where(c => c.CellValue != null || c.InlineString != null).ToDictionary(
            c => CellPoint(c.CellReference.Value),
            c => c.InlineString != null ? c.InlineString.InnerText : c.DataType != null && c.DataType.Value == X.CellValues.SharedString ? lShared[int.Parse(c.CellValue.Text)] : c.CellValue.Text), lCells);
        }

        string lOds = Path.Combine(lFolder, "Sales.ods");
        Command(lHost, lPage, "ExportToODS", lOds);
        XNamespace lTable = "urn:oasis:names:tc:opendocument:xmlns:table:1.0", lOffice = "urn:oasis:names:tc:opendocument:xmlns:office:1.0";
        List<List<string>> lOdsRows;
        using (ZipFile lZip = new ZipFile(lOds))
        using (Stream lContent = lZip.GetInputStream(lZip.GetEntry("content.xml")))
          lOdsRows = XDocument.Load(lContent).Descendants(lTable + "table-row").Select(r => r.Elements().SelectMany(c => Enumerable.Repeat((string)c.Attribute(lOffice + "value") ?? c.Value,
            (int?)c.Attribute(lTable + "number-columns-repeated") ?? 1)).ToList()).ToList();
        // Cells stand by their order in a row, so the top header's captions stand above their values only after the corner cells.
        SheetHolds(Enumerable.Range(0, lOdsRows.Count).SelectMany(r => lOdsRows[r].Select((v, c) => new { p = new Point(c, r), v })).Where(x => x.v != "").ToDictionary(x => x.p, x => x.v), lCells);

        // PDF, on a machine with the font the export asks for.
        FontRegister("Verdana (TrueType)");
        string lPdf = Path.Combine(lFolder, "Sales.pdf");
        Command(lHost, lPage, "ExportToPDF", lPdf);
        List<string> lTexts = PdfTexts(lPdf);
        Assert.Contains(lPage.Tag + " - " + lPage.Text, lTexts);
        foreach (IGrouping<string, Tuple<string, string, double, string>> lRow in lCells.GroupBy(c => c.Item1))
        {
          int lAt = lTexts.IndexOf(lRow.Key);
          Assert.True(lAt >= 0, lRow.Key + " in " + string.Join("|", lTexts));
          Assert.Equal(lRow.Select(c => c.Item4), lTexts.Skip(lAt + 1).Take(lRow.Count()));
        }
        foreach (string lColumn in lCells.Select(c => c.Item2).Distinct())
          Assert.Contains(lColumn, lTexts);
      }
    }

    /// <summary>
    /// Lists a TrueType font under a name in the registry's font list, as Windows lists its fonts (under Mono the
    /// registry is Mono's own file store, which holds no fonts).
    /// </summary>
    static void FontRegister(string aName)
    {
      using (Microsoft.Win32.RegistryKey lFonts = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Fonts"))
        if (lFonts.GetValue(aName) == null && Environment.OSVersion.Platform == PlatformID.Unix)
          lFonts.SetValue(aName, new[] { "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf", "/usr/share/fonts/truetype/liberation/LiberationSans-Regular.ttf" }.First(File.Exists));
    }

    [Fact]
    public void NrpExportIsReadBackWithItsPasswordAndRefusedWithAWrongOne()
    {
      using (DesignerHost lHost = LorsaZoFixture.DesignerOpen(LorsaZoFixture.WorkbookNew(PageType.Table)))
      {
        DesignerPage lPage = PageRun(lHost);
        List<Tuple<string, string, double, string>> lShown = Cells(lPage.OlapVisualizer.LastData);

        // Designer's "Save all to NRP": the export form with a password, then the file dialog.
        string lFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".nrp");
        lHost.Answer<ExportForm>(f => { ((AdvancedTextEdit)f.Controls.Find("_txtPassword", true)[0]).Text = "s3cret"; ((ActionPanel)f.Controls.Find("_pnlButtons", true)[0]).AcceptButton.PerformClick(); });
        Command(lHost, lHost.Designer, "SaveAllToNRP", lFile);
        Assert.Equal(new byte[] { (byte)'Y', (byte)'S', 7, 3 }, File.ReadAllBytes(lFile).Take(4));

        // Opened with its password, the report holds the page and the grid the page showed.
        NRPReader lReader = new NRPReader(lHost.Form);
        lHost.Answer<PasswordForm>(f => Answer(f, "s3cret"));
        Assert.True(lReader.Read(lFile));
        DesignerPageData lRead = (DesignerPageData)lReader.Pages.Single();
        Assert.Equal(lPage.Text, lRead.PageName);
        Assert.Equal(lShown.Select(c => c.Item1 + "|" + c.Item2 + "|" + c.Item3), Cells(lRead.DataGrid).Select(c => c.Item1 + "|" + c.Item2 + "|" + c.Item3));

        // A wrong password is refused with a message and asked again; the form closed then, nothing is read.
        int lAsked = 0;
        string lMessage = null;
        lHost.Answer<PasswordForm>(f => Answer(f, lAsked++ == 0 ? "wrong" : null));
        lHost.Answer<AdvancedMessageBox>(b => { lMessage = b.Text; DesignerHost.Find<AdvancedButton>(b).PerformClick(); });
        Assert.False(lReader.Read(lFile));
        Assert.Equal(2, lAsked);
        Assert.NotNull(lMessage);
      }
    }

    [Fact]
    public void NrpExportOfAPageWithoutMeasuresIsReadBack()
    {
      // A role that may see the cube's hierarchies but none of its measures.
      RoleRestrictionsSettings lRole = new RoleRestrictionsSettings();
      lRole.Load("<RoleRestrictions><Measures/></RoleRestrictions>");
      using (DesignerHost lHost = new DesignerHost(LorsaZoFixture.WorkbookNew(PageType.Table), new[] { lRole }))
      {
        // Categories on rows and years on columns: the page shows the cube's default measure.
        lHost.Drop(lHost.RowsColumns.Rows, "[Product].[Categories]");
        lHost.Drop(lHost.RowsColumns.Columns, "[Time].[Calendar]");
        lHost.Update();
        DesignerPage lPage = (DesignerPage)lHost.Page;
        List<Tuple<string, string, double, string>> lShown = Cells(lPage.OlapVisualizer.LastData);

        // "Save all to NRP" without a password writes the page's measures as an empty Measures element.
        string lFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".nrp");
        lHost.Answer<ExportForm>(f => ((ActionPanel)f.Controls.Find("_pnlButtons", true)[0]).AcceptButton.PerformClick());
        Command(lHost, lHost.Designer, "SaveAllToNRP", lFile);

        NRPReader lReader = new NRPReader(lHost.Form);
        Assert.True(lReader.Read(lFile));
        DesignerPageData lRead = (DesignerPageData)lReader.Pages.Single();
        Assert.Equal(lShown.Select(c => c.Item1 + "|" + c.Item2 + "|" + c.Item3), Cells(lRead.DataGrid).Select(c => c.Item1 + "|" + c.Item2 + "|" + c.Item3));
      }
    }

    /// <summary>Types a password into the password form and presses OK, or closes the form for null.</summary>
    static void Answer(PasswordForm aForm, string aPassword)
    {
      BusinessObjectDMC lDmc = DesignerHost.Find<BusinessObjectDMC>(aForm);
      if (aPassword == null)
        aForm.Close();
      else
      {
        lDmc.EditorGet("Password").EditValue = aPassword;
        lDmc.AcceptButton.PerformClick();
      }
    }

    static Point CellPoint(string aReference)
    {
      Match lMatch = Regex.Match(aReference, "^([A-Z]+)([0-9]+)$");
      return new Point(lMatch.Groups[1].Value.Aggregate(0, (n, ch) => n * 26 + ch - 'A' + 1) - 1, int.Parse(lMatch.Groups[2].Value) - 1);
    }

    /// <summary>
    /// The text strings (Tj) of a PDF's first page in drawing order, decoded through the fonts' ToUnicode maps
    /// (the export writes Identity-H fonts) with iTextSharp's PdfReader and tokeniser.
    /// </summary>
    static List<string> PdfTexts(string aFile)
    {
      iTextSharp.text.pdf.PdfReader lReader = new iTextSharp.text.pdf.PdfReader(aFile);
      Dictionary<int, string> lUnicode = new Dictionary<int, string>();
      iTextSharp.text.pdf.PdfDictionary lFonts = lReader.GetPageN(1).GetAsDict(iTextSharp.text.pdf.PdfName.Resources).GetAsDict(iTextSharp.text.pdf.PdfName.Font);
      foreach (iTextSharp.text.pdf.PdfName lName in lFonts.Keys)
      {
        iTextSharp.text.pdf.PrStream lMap = (iTextSharp.text.pdf.PrStream)iTextSharp.text.pdf.PdfReader.GetPdfObject(lFonts.GetAsDict(lName).Get(iTextSharp.text.pdf.PdfName.Tounicode));
        string lCMap = Encoding.ASCII.GetString(iTextSharp.text.pdf.PdfReader.GetStreamBytes(lMap));
        foreach (Match lRange in Regex.Matches(lCMap, "<([0-9a-fA-F]+)>\\s*<([0-9a-fA-F]+)>\\s*<([0-9a-fA-F]+)>"))
          for (int lCode = Convert.ToInt32(lRange.Groups[1].Value, 16), lChar = Convert.ToInt32(lRange.Groups[3].Value, 16); lCode <= Convert.ToInt32(lRange.Groups[2].Value, 16); lCode++, lChar++)
            lUnicode[lCode] = char.ConvertFromUtf32(lChar);
      }
      List<string> lTexts = new List<string>();
      iTextSharp.text.pdf.PrTokeniser lTokens = new iTextSharp.text.pdf.PrTokeniser(lReader.GetPageContent(1));
      while (lTokens.NextToken())
        if (lTokens.TokenType == iTextSharp.text.pdf.PrTokeniser.TK_STRING)
        {
          string lBytes = lTokens.StringValue;
          lTexts.Add(string.Concat(Enumerable.Range(0, lBytes.Length / 2).Select(i => lUnicode[lBytes[2 * i] << 8 | lBytes[2 * i + 1]])));
        }
      return lTexts;
    }
  }
}
