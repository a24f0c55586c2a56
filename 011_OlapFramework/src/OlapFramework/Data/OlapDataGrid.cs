using System;
using System.Collections;
using System.Collections.Generic;

namespace OlapFramework.Data
{
  /// <summary>
  /// A two dimensional OLAP pivot grid with headings.
  /// </summary>
  [Serializable()]
  public class OlapDataGrid
  {
    private OlapDataArray _Grid;
    private bool _HasColumns;
    private bool _HasRows;
    private OlapDataTree _HeaderTop;
    private OlapDataTree _HeaderLeft;
    
    /// <summary>
    /// Creates new pivot grid instance.
    /// </summary>
    public OlapDataGrid(OlapDataArray aGrid, OlapDataTree aHeaderTop, OlapDataTree aHeaderLeft, bool aHasColumns, bool aHasRows)
    {
      _Grid = aGrid;
      _HasColumns = aHasColumns;
      _HasRows = aHasRows;
      _HeaderTop = aHeaderTop;
      _HeaderLeft = aHeaderLeft;
    }
    
    /// <summary>
    /// Clones pivot grid with all of its cells and headers.
    /// </summary>
    public OlapDataGrid Clone()
    {
      OlapDataArray lCloneGrid;
      // Headers are taken from the cloned array rather than from this grid's fields, so the new
      // grid pairs its headers with its own cells.
      lCloneGrid = _Grid.Clone(); 
      
      return new OlapDataGrid(lCloneGrid, lCloneGrid.TreeTop, lCloneGrid.TreeLeft, _HasColumns, _HasRows);
    }
    
    /// <summary>
    /// Swaps the top and left headers along with the cell array, so each header keeps describing
    /// the same cells after the axes turn.
    /// </summary>
    public void Reverse()
    {
      OlapDataTree TreeTop;
      TreeTop = _HeaderTop;
      _HeaderTop = _HeaderLeft;
      _HeaderLeft = TreeTop;
      _Grid.Reverse();
    }

    public void TotalsInit(bool aTotalColumns, bool aTotalRows, Hashtable aMeasureFormats)
    {
      List<string> columnMeasures;
      List<string> rowMeasures;
      // Both headers' measure lists are read before either header's TotalsInit runs, so all three
      // calls below work from lists taken before totals are added.
      _HeaderTop.MeasuresGet(out columnMeasures, out rowMeasures);
      List<string> dummy1;
      List<string> dummy2;
      _HeaderLeft.MeasuresGet(out dummy1, out dummy2);

      _HeaderTop.TotalsInit(aTotalColumns, rowMeasures);
      _HeaderLeft.TotalsInit(aTotalRows, dummy2);
      _Grid.TotalsInit(aTotalColumns, aTotalRows, columnMeasures, dummy1, aMeasureFormats);
    }
    
    public void TotalsTranslate()
    {
      _HeaderTop.TotalsTranslate();
      _HeaderLeft.TotalsTranslate();
      _Grid.TotalsTranslate();
    }

    /// <summary>
    /// Gets cell value.
    /// </summary>
    public OlapDataArray Grid {get {return _Grid;}}

    /// <summary>
    /// Indicates if grid has headers of columns and measures.
    /// </summary>
    public bool HasColumns {get {return _HasColumns;}}
    
    /// <summary>
    /// Indicates if grid has headers of rows and measures.
    /// </summary>
    public bool HasRows {get {return _HasRows;}}

    /// <summary>
    /// A tree-structured header of column and measures.
    /// </summary>
    public OlapDataTree HeaderTop {get {return _HeaderTop;}}

    /// <summary>
    /// A tree-structured header of rows and measures.
    /// </summary>
    public OlapDataTree HeaderLeft {get {return _HeaderLeft;}}
  }
}
