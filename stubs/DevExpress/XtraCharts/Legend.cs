// Stand-in for DevExpress.XtraCharts.Legend (DevExpress WinForms): the list of series (or pie slices) with their colours.
using System.Drawing;

namespace DevExpress.XtraCharts
{
    public class Legend
    {
        public Legend()
        {
            Visible = true;
            AlignmentHorizontal = LegendAlignmentHorizontal.RightOutside;
            AlignmentVertical = LegendAlignmentVertical.Top;
            MaxHorizontalPercentage = MaxVerticalPercentage = 100;
            MarkerSize = new Size(20, 16);
            SpacingHorizontal = SpacingVertical = 4;
            BackColor = Color.White;
            TextColor = Color.Black;
            Font = new Font(FontFamily.GenericSansSerif, 8f);
        }

        public bool Visible { get; set; }
        public LegendAlignmentHorizontal AlignmentHorizontal { get; set; }
        public LegendAlignmentVertical AlignmentVertical { get; set; }
        public LegendDirection Direction { get; set; }
        public double MaxHorizontalPercentage { get; set; }
        public double MaxVerticalPercentage { get; set; }
        public Size MarkerSize { get; set; }
        public int SpacingHorizontal { get; set; }
        public int SpacingVertical { get; set; }
        public Color BackColor { get; set; }
        public Color TextColor { get; set; }
        public Font Font { get; set; }
    }
}
