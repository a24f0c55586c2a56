/*
 * Read-only value holding a row, a column and a text for ExportUtils. The constructor sets all
 * three backing fields and the properties only expose them.
 */
namespace LorsaZo.Utils
{
  public static partial class ExportUtils
  {
    #region Nested types
    private partial struct Comment
    {
      public Comment(int aRow, int aColumn, string aValue)
      {
        _row = aRow;
        _column = aColumn;
        _value = aValue;
      }

      public int Row
      {
        get { return _row; }
      }

      public int Column
      {
        get { return _column; }
      }

      public string Value
      {
        get { return _value; }
      }
    }
    #endregion
  }
}
