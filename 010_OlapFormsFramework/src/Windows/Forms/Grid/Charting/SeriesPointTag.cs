using System.Drawing;

namespace OlapFormsFramework.Windows.Forms.Grid.Charting
{
    /// <summary>
    /// Tag of a chart point: the data cell it shows, its colour, caption and tooltip, and the values saved while its series is not highlighted.
    /// </summary>
    internal class SeriesPointTag
    {
        #region Private variables

        private readonly int fMeasureIndex;

        private readonly int fItemIndex;

        private readonly Color fColor;

        private readonly string fAlternateCaption;

        private readonly string fToolTip;

        #endregion

        #region Constructors, destructors

        /// <summary>
        /// Constructor of the SeriesPointTag class.
        /// </summary>
        /// <param name="aMeasureIndex">Row of the data cell.</param>
        /// <param name="aItemIndex">Column of the data cell.</param>
        /// <param name="aColor">Colour of the point in pie and doughnut charts.</param>
        /// <param name="aAlternateCaption">Label text replacing the value, or null.</param>
        /// <param name="aToolTip">Tooltip text.</param>
        public SeriesPointTag(int aMeasureIndex, int aItemIndex, Color aColor, string aAlternateCaption, string aToolTip)
        {
            fMeasureIndex = aMeasureIndex;
            fItemIndex = aItemIndex;
            fColor = aColor;
            fAlternateCaption = aAlternateCaption;
            fToolTip = aToolTip;
        }

        #endregion

        #region Public functions

        public int MeasureIndexGet()
        {
            return fMeasureIndex;
        }

        public int ItemIndexGet()
        {
            return fItemIndex;
        }

        public Color ColorGet()
        {
            return fColor;
        }

        public string AlternateCaptionGet()
        {
            return fAlternateCaption;
        }

        public string ToolTipGet()
        {
            return fToolTip;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Values of the point saved while its series is not highlighted.
        /// </summary>
        public double[] ValuesOriginal { get; set; }

        #endregion
    }
}
