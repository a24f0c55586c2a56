// Stand-in for DevExpress.XtraCharts.Palettes (DevExpress WinForms): the palettes a chart may use by name.
using System.Drawing;

namespace DevExpress.XtraCharts
{
    public static class Palettes
    {
        public static readonly Palette PastelKit = new Palette("Pastel Kit",
            Color.FromArgb(153, 180, 226), Color.FromArgb(241, 170, 162), Color.FromArgb(176, 214, 160), Color.FromArgb(250, 210, 140),
            Color.FromArgb(196, 168, 216), Color.FromArgb(148, 208, 210), Color.FromArgb(236, 178, 206), Color.FromArgb(200, 200, 150));

        public static Palette Get(string aName)
        {
            return PastelKit;
        }
    }
}
