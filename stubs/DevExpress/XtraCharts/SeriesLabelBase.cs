// Stand-in for DevExpress.XtraCharts.SeriesLabelBase (DevExpress WinForms): the value labels of a series' points.
using System.Drawing;

namespace DevExpress.XtraCharts
{
    public class SeriesLabelBase
    {
        public SeriesLabelBase()
        {
            OverlappingOptions = new ResolveOverlappingOptions();
            Font = new Font(FontFamily.GenericSansSerif, 8f);
            TextColor = Color.Black;
            Visible = true;
        }

        public bool Visible { get; set; }
        public Font Font { get; set; }
        public Color TextColor { get; set; }
        public ResolveOverlappingOptions OverlappingOptions { get; private set; }
    }
}
