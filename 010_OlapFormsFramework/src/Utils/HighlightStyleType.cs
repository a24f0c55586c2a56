/*
 * Highlight styles: none, all, back color or text color, numbered 0 through 3.
 */
namespace OlapFormsFramework.Utils
{
    public enum HighlightStyleType
    {
        hstNone = 0,
        hstAll = 1,
        hstBackColor = 2,
        hstTextColor = 3
    }
}
