/*
 * Defines the option enums for chart settings: argument source, axis display and range type,
 * legend and title positions, pane choice, label visibility, chart type, and which setting
 * changed.
 */
namespace OlapFormsFramework.Windows.Forms.Grid.Charting
{
    public enum OlapChartArgument
    {
        ocaRows = 0,
        ocaColumns = 1
    }

    public enum OlapChartAxisDisplay
    {
        ocadNotShow = 0,
        ocadLeft = 1,
        ocadRight = 2
    }

    public enum OlapChartAxisRangeType
    {
        ocartFull = 0,
        ocartManual = 1,
        ocartBestFit = 2
    }

    public enum OlapChartLegendPosition
    {
        oclpTop = 0,
        oclpLeft = 1,
        oclpRight = 2,
        oclpBottom = 3,
        oclpAuto = 4
    }

    /// <summary>
    /// Panes are numbered 0 through 3, and ocpNotShow is -1.
    /// </summary>
    public enum OlapChartPane
    {
        ocpNotShow = -1,
        ocpPane0 = 0,
        ocpPane1 = 1,
        ocpPane2 = 2,
        ocpPane3 = 3
    }

    /// <summary>
    /// Names the setting reported through EventHandlerChartSettingsChanged; ocscNone is -1, and
    /// ocscAll, 20, is the highest value.
    /// </summary>
    public enum OlapChartSettingsChanged
    {
        ocscNone = -1,
        ocscLayout = 0,
        ocscMaxDataItems = 1,
        ocscChartTitle = 2,
        ocscChartBackColor = 3,
        ocscPaneTitle = 4,
        ocscPaneBackColor = 5,
        ocscLegendShow = 6,
        ocscLegendPosition = 7,
        ocscLegendFont = 8,
        ocscLabelsShow = 9,
        ocscLabelsFont = 10,
        ocscXAxisScrolling = 11,
        ocscXAxisLabelsHeight = 12,
        ocscXAxisFont = 13,
        ocscXAxisOrientation = 14,
        ocscMeasureDisplayPane = 15,
        ocscMeasureChartType = 16,
        ocscMeasureLabels = 17,
        ocscMeasureYAxis = 18,
        ocscYAxis = 19,
        ocscAll = 20
    }

    public enum OlapChartShowLabels
    {
        ocslDefault = 0,
        ocslShowAlways = 1,
        ocslHideAlways = 2
    }

    public enum OlapChartTitlePosition
    {
        octpTop = 0,
        octpLeft = 1,
        octpRight = 2,
        octpBottom = 3
    }

    /// <summary>
    /// Members are listed out of numeric order. 0 through 14 and 27 through 41 are all used, 15
    /// through 26 are not, and octNone is -1, so the values are neither one contiguous range nor
    /// sorted by declaration.
    /// </summary>
    public enum OlapChartType
    {
        octBar = 0,
        octStackedBar = 1,
        octFullStackedBar = 2,
        octPoint = 5,
        octLine = 6,
        octStepLine = 7,
        octSpline = 8,
        octArea = 9,
        octStackedArea = 11,
        octFullStackedArea = 13,
        octSplineArea = 10,
        octStackedSplineArea = 12,
        octFullStackedSplineArea = 14,
        octPie = 3,
        octDoughnut = 4,
        octManhattanBar = 30,
        octBar3D = 27,
        octStackedBar3D = 28,
        octFullStackedBar3D = 29,
        octLine3D = 33,
        octStepLine3D = 34,
        octSpline3D = 38,
        octArea3D = 35,
        octStackedArea3D = 36,
        octFullStackedArea3D = 37,
        octSplineArea3D = 39,
        octStackedSplineArea3D = 40,
        octFullStackedSplineArea3D = 41,
        octPie3D = 31,
        octDoughnut3D = 32,
        octNone = -1
    }
}
