/*
 * Contract for row geometry: preferred height, page counts, row bounds, point-to-row lookup and
 * cache clearing.
 */
using System.Drawing;

internal interface IRowLayout
{
  int PreferredRowHeight { get; set; }
  int PageRowCount { get; }
  int CurrentPageSize { get; }
  Rectangle GetRowBounds(int rowNo);
  int GetRowAt(Point point);
  int GetFirstRow(int lastPageRow);
  void ClearCache();
}
