// Part of the stand-in for DevExpress.XtraCharts (DevExpress WinForms): sorts the view types into the shapes the chart draws.
namespace DevExpress.XtraCharts
{
    internal static class ViewKind
    {
        internal const int Bar = 0, Line = 1, Area = 2, Point = 3, Pie = 4;

        internal static int Get(ViewType aViewType)
        {
            switch (aViewType)
            {
                case ViewType.Pie: case ViewType.Doughnut: case ViewType.Pie3D: case ViewType.Doughnut3D: return Pie;
                case ViewType.Line: case ViewType.StepLine: case ViewType.Spline: case ViewType.ScatterLine: case ViewType.SwiftPlot: case ViewType.RadarLine:
                case ViewType.Line3D: case ViewType.StepLine3D: case ViewType.Spline3D: return Line;
                case ViewType.Area: case ViewType.SplineArea: case ViewType.StackedArea: case ViewType.StackedSplineArea: case ViewType.FullStackedArea: case ViewType.FullStackedSplineArea:
                case ViewType.RangeArea: case ViewType.Area3D: case ViewType.StackedArea3D: case ViewType.FullStackedArea3D: case ViewType.SplineArea3D: case ViewType.StackedSplineArea3D: case ViewType.FullStackedSplineArea3D: return Area;
                case ViewType.Point: case ViewType.Bubble: case ViewType.RadarPoint: return Point;
                default: return Bar;
            }
        }

        internal static bool Is3D(ViewType aViewType)
        {
            return aViewType >= ViewType.Bar3D;
        }

        internal static bool Stacked(ViewType aViewType)
        {
            return aViewType.ToString().Contains("Stacked");
        }

        internal static bool FullStacked(ViewType aViewType)
        {
            return aViewType.ToString().StartsWith("FullStacked");
        }

        internal static bool Spline(ViewType aViewType)
        {
            return aViewType.ToString().Contains("Spline");
        }

        internal static bool Doughnut(ViewType aViewType)
        {
            return aViewType == ViewType.Doughnut || aViewType == ViewType.Doughnut3D;
        }
    }
}
