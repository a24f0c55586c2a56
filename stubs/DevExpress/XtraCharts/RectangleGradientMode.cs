// Stand-in for DevExpress.XtraCharts.RectangleGradientMode (DevExpress WinForms): the direction of a rectangle gradient.
namespace DevExpress.XtraCharts
{
    public enum RectangleGradientMode { TopToBottom, BottomToTop, LeftToRight, RightToLeft, TopLeftToBottomRight, BottomRightToTopLeft, TopRightToBottomLeft, BottomLeftToTopRight, FromCenter, ToCenter }
}
