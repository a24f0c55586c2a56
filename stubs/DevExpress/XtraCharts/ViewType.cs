// Stand-in for DevExpress.XtraCharts.ViewType (DevExpress WinForms): the kinds of series views; the values follow the order of the chart types that callers cast to it.
namespace DevExpress.XtraCharts
{
    public enum ViewType { Bar, StackedBar, FullStackedBar, Pie, Doughnut, Point, Line, StepLine, Spline, Area, SplineArea, StackedArea, StackedSplineArea, FullStackedArea, FullStackedSplineArea, RangeBar, SideBySideRangeBar, Gantt, SideBySideGantt, Bubble, ScatterLine, SwiftPlot, RangeArea, Stock, CandleStick, RadarPoint, RadarLine, Bar3D, StackedBar3D, FullStackedBar3D, ManhattanBar, Pie3D, Doughnut3D, Line3D, StepLine3D, Area3D, StackedArea3D, FullStackedArea3D, Spline3D, SplineArea3D, StackedSplineArea3D, FullStackedSplineArea3D }
}
