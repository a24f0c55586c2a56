// Stand-in for DevExpress.XtraCharts.PolygonGradientMode (DevExpress WinForms): the direction of a polygon gradient.
namespace DevExpress.XtraCharts
{
    public enum PolygonGradientMode { TopToBottom, BottomToTop, LeftToRight, RightToLeft, TopLeftToBottomRight, BottomRightToTopLeft, TopRightToBottomLeft, BottomLeftToTopRight, FromCenter, ToCenter }
}
