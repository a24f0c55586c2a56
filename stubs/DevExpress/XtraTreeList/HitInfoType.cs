// Stand-in for DevExpress.XtraTreeList.HitInfoType (DevExpress WinForms): the part of a tree list under a point.
namespace DevExpress.XtraTreeList
{
    public enum HitInfoType { None, Empty, Cell, Button, StateImage, SelectImage, Row, RowIndent, RowIndicator, RowIndicatorEdge, RowFooter, RowPreview, Column, ColumnEdge, HScrollBar, VScrollBar }
}
