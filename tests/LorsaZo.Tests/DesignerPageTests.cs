using System;
using System.Collections.Generic;
using System.Linq;
using LorsaZo.Windows.Forms.ReportDesigner;
using OlapFramework;
using OlapFramework.Data;
using Xunit;

namespace LorsaZo.Tests
{
  /// <summary>009's table page in its Designer, run against the Analysis Services stand-in as the desktop program runs it.</summary>
  public class DesignerPageTests
  {
    const string SalesAmount = "[Measures].[Sales Amount]";

    /// <summary>Captions of the rows, of the columns and the values of a grid.</summary>
    static Dictionary<string, double> Cells(OlapDataGrid aGrid, out List<string> aRows, out List<string> aColumns)
    {
      OlapDataArray lArray = aGrid.Grid;
      aRows = Enumerable.Range(0, lArray.RowsCount).Select(r => lArray.TreeLeftGet(r).Caption).ToList();
      aColumns = Enumerable.Range(0, lArray.ColumnsCount).Select(c => lArray.TreeTopGet(c).Caption).ToList();
      Dictionary<string, double> lCells = new Dictionary<string, double>();
      for (int r = 0; r < lArray.RowsCount; r++)
        for (int c = 0; c < lArray.ColumnsCount; c++)
          lCells[aRows[r] + "|" + aColumns[c]] = Convert.ToDouble(lArray[r, c].Value);
      return lCells;
    }

    [Fact]
    public void PageWithDimensionsOnRowsAndColumnsShowsTheSumsOfTheFacts()
    {
      using (DesignerHost lHost = LorsaZoFixture.DesignerOpen(LorsaZoFixture.WorkbookNew(PageType.Table)))
      {
        DesignerPage lPage = (DesignerPage)lHost.Page;
        lHost.Drop(lHost.RowsColumns.Rows, "[Product].[Categories]");
        lHost.Drop(lHost.RowsColumns.Columns, "[Time].[Calendar]");
        lHost.Measure(SalesAmount);
        lHost.Update();
        List<string> lRows, lColumns;
        Dictionary<string, double> lCells = Cells(lPage.OlapVisualizer.LastData, out lRows, out lColumns);
        Dictionary<string, string> lCategories = LorsaZoFixture.MemberAt("Product", 0), lYears = LorsaZoFixture.MemberAt("Time", 0);
        Dictionary<string, double> lSums = LorsaZoFixture.Sums("Sales Amount", k => lCategories[k[1]] + "|" + lYears[k[0]]);
        Assert.Equal(lCategories.Values.Distinct(), lRows);
        Assert.Equal(lYears.Values.Distinct(), lColumns);
        foreach (KeyValuePair<string, double> lSum in lSums)
          Assert.Equal(lSum.Value, lCells[lSum.Key], 6);
      }
    }
  }
}
