// Stand-in for DevExpress.XtraCharts.Palette (DevExpress WinForms): named colours given to series in turn.
using System.Collections;
using System.Drawing;

namespace DevExpress.XtraCharts
{
    public class Palette : CollectionBase
    {
        public Palette(string aName, params Color[] aColors)
        {
            Name = aName;
            foreach (Color color in aColors)
                InnerList.Add(new PaletteEntry(color, Color.FromArgb(color.A, (color.R + 255) / 2, (color.G + 255) / 2, (color.B + 255) / 2)));
        }

        public string Name { get; private set; }

        public PaletteEntry this[int aIndex]
        {
            get { return (PaletteEntry)InnerList[aIndex]; }
        }
    }
}
