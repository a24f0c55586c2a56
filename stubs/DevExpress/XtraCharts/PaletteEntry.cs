// Stand-in for DevExpress.XtraCharts.PaletteEntry (DevExpress WinForms): one colour pair of a palette.
namespace DevExpress.XtraCharts
{
    public class PaletteEntry
    {
        public PaletteEntry(System.Drawing.Color aColor, System.Drawing.Color aColor2)
        {
            Color = aColor;
            Color2 = aColor2;
        }

        public System.Drawing.Color Color { get; private set; }
        public System.Drawing.Color Color2 { get; private set; }
    }
}
