// Stand-in for DevExpress.XtraCharts.SeriesViewBase (DevExpress WinForms): how a series is drawn; ViewType picks bars, lines, areas, points or pies.
using System.Drawing;

namespace DevExpress.XtraCharts
{
    public class SeriesViewBase
    {
        internal SeriesViewBase(ViewType aViewType)
        {
            ViewType = aViewType;
        }

        /// <summary>The colour of the series; empty takes the palette's.</summary>
        public Color Color { get; set; }

        internal ViewType ViewType { get; private set; }
        internal Series Series { get; set; }
    }
}
