using System.Drawing;

namespace OlapFormsFramework.Windows.Forms.Grid.Charting
{
    /// <summary>
    /// Tag of a chart series: the source row or column it shows, its chart type, colour, visibility and highlight state.
    /// </summary>
    internal class SeriesTag
    {
        #region Private variables

        private readonly int fMeasureIndex;

        private readonly OlapChartType fChartType;

        private readonly Color fColor;

        private bool fVisible = true;

        private bool fHighlight = true;

        #endregion

        #region Constructors, destructors

        /// <summary>
        /// Constructor of the SeriesTag class.
        /// </summary>
        /// <param name="aMeasureIndex">Index of the source row (columns argument) or column the series shows.</param>
        /// <param name="aChartType">Chart type of the series.</param>
        /// <param name="aColor">Colour of the series.</param>
        public SeriesTag(int aMeasureIndex, OlapChartType aChartType, Color aColor)
        {
            fMeasureIndex = aMeasureIndex;
            fChartType = aChartType;
            fColor = aColor;
        }

        #endregion

        #region Public functions

        public int MeasureIndexGet()
        {
            return fMeasureIndex;
        }

        public OlapChartType ChartTypeGet()
        {
            return fChartType;
        }

        public Color ColorGet()
        {
            return fColor;
        }

        public bool VisibleGet()
        {
            return fVisible;
        }

        public void VisibleSet(bool aVisible)
        {
            fVisible = aVisible;
        }

        public bool HighlightGet()
        {
            return fHighlight;
        }

        public void HighlightSet(bool aHighlight)
        {
            fHighlight = aHighlight;
        }

        #endregion
    }
}
