/*
 * Groups a pen, four brushes, a font and an indent, declared outside any namespace.
 */
using System.Drawing;

internal struct PaintTools
{
    public Pen LinePen;
    public Brush BackBrush;
    public Brush ForeBrush;
    public TextureBrush PatternBrush;
    public int Indent;
    public Brush HighlightBrush;
    public Font TextFont;
}
