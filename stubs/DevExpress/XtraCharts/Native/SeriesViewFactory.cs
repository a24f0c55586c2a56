// Stand-in for DevExpress.XtraCharts.Native.SeriesViewFactory (DevExpress WinForms): the view types and a small picture of each, drawn with GDI+.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.XtraCharts.Native
{
    public static class SeriesViewFactory
    {
        private static Image[] sSeriesViewImages;

        public static readonly ViewType[] ViewTypes = (ViewType[])System.Enum.GetValues(typeof(ViewType));

        /// <summary>One 32x32 picture per entry of ViewTypes, in the same order.</summary>
        public static Image[] SeriesViewImages
        {
            get { return sSeriesViewImages ?? (sSeriesViewImages = ImagesCreate()); }
        }

        private static Image[] ImagesCreate()
        {
            Image[] images = new Image[ViewTypes.Length];
            double[][] data = { new double[] { 3, 5, 2, 4 }, new double[] { 2, 2, 3, 1 } };
            for (int i = 0; i < ViewTypes.Length; i++)
            {
                ViewType viewType = ViewTypes[i];
                Bitmap bitmap = new Bitmap(32, 32);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    Color[] colors = { Palettes.PastelKit[0].Color, Palettes.PastelKit[1].Color };
                    int kind = ViewKind.Get(viewType);
                    if (kind == ViewKind.Pie)
                    {
                        using (Brush first = new SolidBrush(colors[0]), second = new SolidBrush(colors[1]))
                        {
                            graphics.FillPie(first, 3, 3, 26, 26, -90, 240);
                            graphics.FillPie(second, 3, 3, 26, 26, 150, 120);
                        }
                        if (ViewKind.Doughnut(viewType)) graphics.FillEllipse(Brushes.White, 11, 11, 10, 10);
                    }
                    else
                        for (int s = 0; s < 2; s++)
                        {
                            PointF[] points = new PointF[4];
                            for (int p = 0; p < 4; p++)
                            {
                                double value = ViewKind.Stacked(viewType) ? data[0][p] + ((s == 1) ? data[1][p] : 0) : data[s][p];
                                points[p] = new PointF(4 + p * 8, 29 - (float)value * 4);
                            }
                            using (Brush brush = new SolidBrush(colors[s]))
                            using (Pen pen = new Pen(colors[s], 2))
                                for (int p = 0; p < 4; p++)
                                {
                                    if (kind == ViewKind.Bar) graphics.FillRectangle(brush, points[p].X + (ViewKind.Stacked(viewType) ? 0 : s * 3) - 2, points[p].Y, 4, 29 - points[p].Y);
                                    else if (kind == ViewKind.Point) graphics.FillEllipse(brush, points[p].X - 2, points[p].Y - 2, 5, 5);
                                    else if (p > 0 && kind == ViewKind.Line) graphics.DrawLine(pen, points[p - 1], points[p]);
                                    else if (p == 3 && kind == ViewKind.Area) graphics.FillPolygon(brush, new[] { new PointF(4, 29), points[0], points[1], points[2], points[3], new PointF(28, 29) });
                                }
                        }
                    graphics.DrawLine(Pens.Gray, 2, 30, 30, 30);
                }
                images[i] = bitmap;
            }
            return images;
        }
    }
}
