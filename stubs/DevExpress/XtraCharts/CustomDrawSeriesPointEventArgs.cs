// Stand-in for DevExpress.XtraCharts.CustomDrawSeriesPointEventArgs (DevExpress WinForms): a point about to be drawn; colour, label and legend text may be changed.
using System;

namespace DevExpress.XtraCharts
{
    public class CustomDrawSeriesPointEventArgs : EventArgs
    {
        public CustomDrawSeriesPointEventArgs(Series aSeries, SeriesPoint aSeriesPoint, DrawOptions aDrawOptions, string aLabelText, string aLegendText)
        {
            Series = aSeries;
            SeriesPoint = aSeriesPoint;
            SeriesDrawOptions = aDrawOptions;
            LabelText = aLabelText;
            LegendText = aLegendText;
        }

        public Series Series { get; private set; }
        public SeriesPoint SeriesPoint { get; private set; }
        public DrawOptions SeriesDrawOptions { get; private set; }
        public string LabelText { get; set; }
        public string LegendText { get; set; }
    }
}
