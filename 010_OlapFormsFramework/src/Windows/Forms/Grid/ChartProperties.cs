/*
 * Carries one fixed set of chart options for an OLAP grid: whether the chart is shown, its
 * argument, rotation, label and legend display, and chart type. Each value is given once to the
 * constructor and the properties only read it back, so changing an option means building a new
 * instance.
 */
using System;

namespace OlapFormsFramework.Windows.Forms.Grid
{
    /// <summary>
    /// OLAPåƒÇ—èoÇµå≥ÇÃÉOÉâÉtÇ…ä÷Ç∑ÇÈÉvÉçÉpÉeÉBÉZÉbÉg
    /// </summary>
    public class ChartProperties
    {
        private readonly OlapFormsFramework.Windows.Forms.Grid.Charting.OlapChartArgument _Argument;
        private readonly bool _ChartShow;
        private readonly bool _ShowLabels;
        private readonly bool _ShowLegend;
        private readonly bool _Rotate;
        private readonly OlapFormsFramework.Windows.Forms.Grid.Charting.OlapChartType _Type;

        /// <summary>
        /// The three flags aRotate, aShowLabels and aShowLegend sit next to each other and are all
        /// bool, so the compiler does not catch them passed in the wrong order.
        /// </summary>
        public ChartProperties(bool aChartShow, OlapFormsFramework.Windows.Forms.Grid.Charting.OlapChartArgument aArgument, bool aRotate, bool aShowLabels, bool aShowLegend, OlapFormsFramework.Windows.Forms.Grid.Charting.OlapChartType aType)
        {
            this._ChartShow = aChartShow;
            this._Argument = aArgument;
            this._Rotate = aRotate;
            this._ShowLabels = aShowLabels;
            this._ShowLegend = aShowLegend;
            this._Type = aType;
        }

        public Charting.OlapChartArgument Argument
        {
            get { return _Argument; }
        }

        public bool ChartShow
        {
            get { return _ChartShow; }
        }

        public bool Rotate
        {
            get { return _Rotate; }
        }

        public bool ShowLabels
        {
            get { return _ShowLabels; }
        }

        public bool ShowLegend
        {
            get { return _ShowLegend; }
        }

        public Charting.OlapChartType Type
        {
            get { return _Type; }
        }
    }
}
