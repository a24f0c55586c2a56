// Stand-in for DevExpress.Utils.ToolTipLocation (DevExpress WinForms): where a hint shows beside its control.
namespace DevExpress.Utils
{
  public enum ToolTipLocation { Default, BottomLeft, BottomCenter, BottomRight, TopLeft, TopCenter, TopRight, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom }
}
