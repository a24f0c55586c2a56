using System;


using OlapFormsFramework.Windows.Forms.Grid.Charting;


namespace OlapFormsFramework
{
    /// <summary>
    /// Sends some measure properties.
    /// </summary>
    public class EventArgsMeasureProperties : System.EventArgs
    {
        /// <summary>
        /// Initializes new instance of the <see cref="EventArgsMeasureProperties"/> class.
        /// </summary>
        /// <param name="aMeasureID">Measure identifier</param>
        /// <param name="aChartPane">Chart pane</param>
        /// <param name="aChartType">Chart type</param>
        public EventArgsMeasureProperties(string aMeasureID, OlapChartPane aChartPane, OlapChartType? aChartType)
        {
            // aChartType may be null, and ChartType then has no value. Nothing is checked or
            // copied.
            mMeasureID = aMeasureID;
            mChartPane = aChartPane;
            mChartType = aChartType;
        }

        private OlapChartPane mChartPane;
        private OlapChartType? mChartType;
        private string mMeasureID;

        /// <summary>
        /// Gets chart pane.
        /// </summary>
        /// <value>Chart pane.</value>
        public OlapChartPane ChartPane
        {   
            get { return mChartPane; }
        }

        /// <summary>
        /// Gets chart type.
        /// </summary>
        /// <value>Chart type.</value>
        public OlapChartType? ChartType
        {   
            get { return mChartType; }
        }

        /// <summary>
        /// Gets or sets measure identifier.
        /// </summary>
        /// <value>Measure identifier.</value>
        public string MeasureID
        {
            // Only MeasureID has a setter, so a handler can replace it. Pane and chart type stay
            // fixed from construction.
            get { return mMeasureID; }
            set { mMeasureID = value; }
        }
    }
}
