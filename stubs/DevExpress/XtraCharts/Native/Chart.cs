// Stand-in for DevExpress.XtraCharts.Native.Chart (DevExpress WinForms): draws a ChartControl's titles, legend, axes and series with GDI+ and finds what lies under a point.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.XtraCharts.Native
{
    public class Chart
    {
        private class PointLook
        {
            internal Color Color;
            internal string LabelText;
            internal string LegendText;
        }

        private readonly ChartControl mControl;
        private readonly List<KeyValuePair<GraphicsPath, ChartHitInfo>> mHitAreas = new List<KeyValuePair<GraphicsPath, ChartHitInfo>>();
        private readonly Dictionary<SeriesPoint, PointLook> mLooks = new Dictionary<SeriesPoint, PointLook>();

        internal Chart(ChartControl aControl)
        {
            mControl = aControl;
        }

        /// <summary>The highlighted series or point.</summary>
        internal object Selected { get; set; }

        private Palette Palette
        {
            get { return Palettes.Get(mControl.PaletteName); }
        }

        public void DrawContent(Graphics aGraphics, Rectangle aBounds)
        {
            foreach (KeyValuePair<GraphicsPath, ChartHitInfo> hitArea in mHitAreas)
                hitArea.Key.Dispose();
            mHitAreas.Clear();
            aGraphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (Brush brush = new SolidBrush(mControl.BackColor))
                aGraphics.FillRectangle(brush, aBounds);
            LooksPrepare();
            Rectangle area = TitlesDraw(aGraphics, aBounds);
            area = LegendDraw(aGraphics, area);
            Diagram diagram = mControl.Diagram;
            if (diagram is SimpleDiagram || diagram is SimpleDiagram3D) PiesDraw(aGraphics, area, diagram);
            else if (diagram != null) XYDraw(aGraphics, area, diagram);
        }

        internal ChartHitInfo HitTest(Point aPoint)
        {
            for (int i = mHitAreas.Count - 1; i >= 0; i--)
                if (mHitAreas[i].Key.IsVisible(aPoint)) return mHitAreas[i].Value;
            return new ChartHitInfo(null, null);
        }

        /// <summary>The arguments of all XY series, in the order they first appear.</summary>
        internal List<string> ArgumentsGet()
        {
            List<string> arguments = new List<string>();
            foreach (Series series in mControl.Series)
                if (series.Visible && series.View is XYDiagramSeriesViewBase)
                    foreach (SeriesPoint point in series.Points)
                        if (!arguments.Contains(point.Argument)) arguments.Add(point.Argument);
            return arguments;
        }

        /// <summary>The values of the series on an axis, from 0; stacked series add up, full-stacked ones go to 1.</summary>
        internal void ValueRangeGet(AxisYBase aAxis, out double aMin, out double aMax)
        {
            aMin = 0;
            aMax = 0;
            bool values = false;
            Dictionary<string, double> positive = new Dictionary<string, double>(), negative = new Dictionary<string, double>();
            foreach (Series series in mControl.Series)
            {
                XYDiagramSeriesViewBase view = series.View as XYDiagramSeriesViewBase;
                if (!series.Visible || view == null || view.AxisY != aAxis) continue;
                if (ViewKind.FullStacked(view.ViewType))
                {
                    aMax = Math.Max(aMax, 1);
                    continue;
                }
                foreach (SeriesPoint point in series.Points)
                {
                    if (point.IsEmpty) continue;
                    double value = point.Value;
                    if (ViewKind.Stacked(view.ViewType))
                    {
                        Dictionary<string, double> sums = (value >= 0) ? positive : negative;
                        double sum;
                        sums.TryGetValue(point.Argument, out sum);
                        value = sums[point.Argument] = sum + value;
                    }
                    aMin = Math.Min(aMin, value);
                    aMax = Math.Max(aMax, value);
                    values = true;
                }
            }
            if (aMax <= aMin) aMax = aMin + 1;
            if (!values) return;
            double step = StepGet(aMax - aMin);
            aMin = Math.Floor(aMin / step) * step;
            aMax = Math.Ceiling(aMax * 1.05 / step) * step;
        }

        #region Looks, titles, legend

        /// <summary>Gives every point its colour and texts, then lets CustomDrawSeriesPoint change them.</summary>
        private void LooksPrepare()
        {
            mLooks.Clear();
            for (int s = 0; s < mControl.Series.Count; s++)
            {
                Series series = mControl.Series[s];
                bool pie = ViewKind.Get(series.View.ViewType) == ViewKind.Pie;
                double total = 0;
                foreach (SeriesPoint point in series.Points)
                    if (!point.IsEmpty) total += Math.Abs(point.Value);
                for (int p = 0; p < series.Points.Count; p++)
                {
                    SeriesPoint point = series.Points[p];
                    if (mLooks.ContainsKey(point)) continue;
                    Color color = !series.View.Color.IsEmpty ? series.View.Color : Palette[(pie ? p : s) % Palette.Count].Color;
                    DrawOptions options = new DrawOptions();
                    options.Color = color;
                    CustomDrawSeriesPointEventArgs args = new CustomDrawSeriesPointEventArgs(series, point, options, LabelTextGet(series, point, total), pie ? point.Argument : series.Name);
                    mControl.CustomDrawRaise(args);
                    PointLook look = new PointLook();
                    look.Color = options.Color;
                    look.LabelText = args.LabelText;
                    look.LegendText = args.LegendText;
                    mLooks.Add(point, look);
                }
            }
        }

        private static string LabelTextGet(Series aSeries, SeriesPoint aPoint, double aTotal)
        {
            if (aPoint.IsEmpty) return string.Empty;
            PiePointOptions pieOptions = aSeries.PointOptions as PiePointOptions;
            string value = (pieOptions != null && pieOptions.PercentOptions.ValueAsPercent && aTotal > 0)
                ? (Math.Abs(aPoint.Value) / aTotal).ToString("P" + Math.Max(0, pieOptions.PercentOptions.PercentageAccuracy - 2))
                : aSeries.PointOptions.ValueNumericOptions.ValueFormat(aPoint.Value);
            switch (aSeries.PointOptions.PointView)
            {
                case PointView.Argument: return aPoint.Argument;
                case PointView.ArgumentAndValues: return aPoint.Argument + ": " + value;
                case PointView.SeriesName: return aSeries.Name;
                case PointView.SeriesNameAndValues: return aSeries.Name + ": " + value;
                default: return value;
            }
        }

        private Rectangle TitlesDraw(Graphics aGraphics, Rectangle aArea)
        {
            foreach (ChartTitle title in mControl.Titles)
            {
                if (string.IsNullOrEmpty(title.Text)) continue;
                bool vertical = title.Dock == ChartTitleDockStyle.Left || title.Dock == ChartTitleDockStyle.Right;
                SizeF size = aGraphics.MeasureString(title.Text, title.Font);
                int depth = (int)Math.Ceiling(size.Height) + 4;
                Rectangle bounds;
                switch (title.Dock)
                {
                    case ChartTitleDockStyle.Bottom: bounds = new Rectangle(aArea.Left, aArea.Bottom - depth, aArea.Width, depth); aArea.Height -= depth; break;
                    case ChartTitleDockStyle.Left: bounds = new Rectangle(aArea.Left, aArea.Top, depth, aArea.Height); aArea.X += depth; aArea.Width -= depth; break;
                    case ChartTitleDockStyle.Right: bounds = new Rectangle(aArea.Right - depth, aArea.Top, depth, aArea.Height); aArea.Width -= depth; break;
                    default: bounds = new Rectangle(aArea.Left, aArea.Top, aArea.Width, depth); aArea.Y += depth; aArea.Height -= depth; break;
                }
                using (StringFormat format = new StringFormat())
                using (Brush brush = new SolidBrush(title.TextColor.IsEmpty ? Color.Black : title.TextColor))
                {
                    format.Alignment = format.LineAlignment = StringAlignment.Center;
                    if (vertical) format.FormatFlags = StringFormatFlags.DirectionVertical;
                    aGraphics.DrawString(title.Text, title.Font, brush, bounds, format);
                }
            }
            return aArea;
        }

        /// <summary>Draws the legend: pie slices for a pie chart, else series. Outside alignments take their room from the diagram.</summary>
        private Rectangle LegendDraw(Graphics aGraphics, Rectangle aArea)
        {
            Legend legend = mControl.Legend;
            List<KeyValuePair<string, Color>> items = new List<KeyValuePair<string, Color>>();
            if (mControl.Series.Count > 0 && ViewKind.Get(mControl.Series[0].View.ViewType) == ViewKind.Pie)
            {
                foreach (SeriesPoint point in mControl.Series[0].Points)
                    if (!point.IsEmpty) items.Add(new KeyValuePair<string, Color>(mLooks[point].LegendText, mLooks[point].Color));
            }
            else
                for (int s = 0; s < mControl.Series.Count; s++)
                {
                    Series series = mControl.Series[s];
                    if (!series.Visible || string.IsNullOrEmpty(series.Name)) continue;
                    Color color = !series.View.Color.IsEmpty ? series.View.Color : Palette[s % Palette.Count].Color;
                    items.Add(new KeyValuePair<string, Color>(series.Name, color));
                }
            if (!legend.Visible || items.Count == 0) return aArea;
            bool horizontal = legend.Direction == LegendDirection.LeftToRight || legend.Direction == LegendDirection.RightToLeft;
            int itemHeight = Math.Max(legend.MarkerSize.Height, legend.Font.Height) + legend.SpacingVertical;
            int textWidth = 0;
            foreach (KeyValuePair<string, Color> item in items)
                textWidth = Math.Max(textWidth, (int)Math.Ceiling(aGraphics.MeasureString(item.Key, legend.Font).Width) + 8);
            int itemWidth = legend.MarkerSize.Width + 3 * legend.SpacingHorizontal + textWidth;
            int width = Math.Min(horizontal ? itemWidth * items.Count : itemWidth, (int)(aArea.Width * legend.MaxHorizontalPercentage / 100));
            int perRow = horizontal ? Math.Max(1, width / Math.Max(1, itemWidth)) : 1;
            int height = Math.Min(itemHeight * ((items.Count + perRow - 1) / perRow) + legend.SpacingVertical, (int)(aArea.Height * legend.MaxVerticalPercentage / 100));
            Rectangle bounds = new Rectangle(0, 0, width, height);
            switch (legend.AlignmentHorizontal)
            {
                case LegendAlignmentHorizontal.LeftOutside: bounds.X = aArea.Left; break;
                case LegendAlignmentHorizontal.Left: bounds.X = aArea.Left + 4; break;
                case LegendAlignmentHorizontal.Center: bounds.X = aArea.Left + (aArea.Width - width) / 2; break;
                case LegendAlignmentHorizontal.Right: bounds.X = aArea.Right - width - 4; break;
                default: bounds.X = aArea.Right - width; break;
            }
            switch (legend.AlignmentVertical)
            {
                case LegendAlignmentVertical.TopOutside: bounds.Y = aArea.Top; break;
                case LegendAlignmentVertical.Top: bounds.Y = aArea.Top + 4; break;
                case LegendAlignmentVertical.Center: bounds.Y = aArea.Top + (aArea.Height - height) / 2; break;
                case LegendAlignmentVertical.Bottom: bounds.Y = aArea.Bottom - height - 4; break;
                default: bounds.Y = aArea.Bottom - height; break;
            }
            if (legend.AlignmentHorizontal == LegendAlignmentHorizontal.LeftOutside) { aArea.X += width + 4; aArea.Width -= width + 4; }
            else if (legend.AlignmentHorizontal == LegendAlignmentHorizontal.RightOutside) aArea.Width -= width + 4;
            else if (legend.AlignmentVertical == LegendAlignmentVertical.TopOutside) { aArea.Y += height + 4; aArea.Height -= height + 4; }
            else if (legend.AlignmentVertical == LegendAlignmentVertical.BottomOutside) aArea.Height -= height + 4;
            using (Brush back = new SolidBrush(legend.BackColor))
            using (Brush text = new SolidBrush(legend.TextColor))
            {
                aGraphics.FillRectangle(back, bounds);
                aGraphics.DrawRectangle(Pens.Gray, bounds);
                Region clip = aGraphics.Clip;
                aGraphics.SetClip(bounds);
                for (int i = 0; i < items.Count; i++)
                {
                    int x = bounds.X + legend.SpacingHorizontal + (i % perRow) * itemWidth, y = bounds.Y + legend.SpacingVertical + (i / perRow) * itemHeight;
                    using (Brush marker = new SolidBrush(items[i].Value))
                        aGraphics.FillRectangle(marker, x, y + (itemHeight - legend.SpacingVertical - legend.MarkerSize.Height) / 2, legend.MarkerSize.Width, legend.MarkerSize.Height);
                    aGraphics.DrawString(items[i].Key, legend.Font, text, x + legend.MarkerSize.Width + legend.SpacingHorizontal, y);
                }
                aGraphics.Clip = clip;
            }
            return aArea;
        }

        #endregion

        #region XY diagram

        /// <summary>Draws the panes of an XY diagram: axes, grid lines, then bars, areas, lines and points of the series in each pane.</summary>
        private void XYDraw(Graphics aGraphics, Rectangle aArea, Diagram aDiagram)
        {
            XYDiagram xy = aDiagram as XYDiagram;
            AxisX axisX = (xy != null) ? xy.AxisX : ((XYDiagram3D)aDiagram).AxisX;
            AxisY axisY = (xy != null) ? xy.AxisY : ((XYDiagram3D)aDiagram).AxisY;
            bool rotated = xy != null && xy.Rotated;
            List<string> arguments = ArgumentsGet();
            List<XYDiagramPaneBase> panes = new List<XYDiagramPaneBase>();
            // An XYDiagram3D gets a fresh default pane, and its series are drawn here as flat 2D
            // bars, areas and lines, whereas DevExpress renders an XYDiagram3D in 3D.
            panes.Add((xy != null) ? (XYDiagramPaneBase)xy.DefaultPane : new XYDiagramDefaultPane());
            if (xy != null) panes.AddRange(xy.Panes);
            List<AxisYBase> axesY = new List<AxisYBase>();
            axesY.Add(axisY);
            if (xy != null) axesY.AddRange(xy.SecondaryAxesY);
            Font font = mControl.Font;
            int labelHeight = font.Height + 6, labelWidth = 50;
            int nearAxes = 0, farAxes = 0;
            foreach (AxisYBase axis in axesY)
                if (axis.Visible) { if (axis.Alignment == AxisAlignment.Far) farAxes++; else nearAxes++; }
            Rectangle plot = aArea;
            if (xy != null) plot = Rectangle.FromLTRB(plot.Left + xy.Margins.Left, plot.Top + xy.Margins.Top, plot.Right - xy.Margins.Right, plot.Bottom - xy.Margins.Bottom);
            plot.Inflate(-6, -6);
            if (!rotated) plot = Rectangle.FromLTRB(plot.Left + nearAxes * labelWidth, plot.Top, plot.Right - farAxes * labelWidth, plot.Bottom - (axisX.Visible ? labelHeight : 0));
            else plot = Rectangle.FromLTRB(plot.Left + (axisX.Visible ? labelWidth : 0), plot.Top + farAxes * labelHeight, plot.Right, plot.Bottom - nearAxes * labelHeight);
            if (plot.Width < 10 || plot.Height < 10) return;
            double weights = 0;
            foreach (XYDiagramPaneBase pane in panes)
                weights += Math.Max(0.01, pane.Weight);
            int distance = (xy != null) ? xy.PaneDistance : 0;
            bool paneHorizontal = xy != null && xy.PaneLayoutDirection == PaneLayoutDirection.Horizontal;
            double offset = 0;
            double xMin = axisX.Range.MinValueInternal, xMax = axisX.Range.MaxValueInternal;
            for (int i = 0; i < panes.Count; i++)
            {
                double share = Math.Max(0.01, panes[i].Weight) / weights;
                int length = (paneHorizontal ? plot.Width : plot.Height) - distance * (panes.Count - 1);
                Rectangle bounds = paneHorizontal
                    ? new Rectangle(plot.Left + (int)(offset * length) + i * distance, plot.Top, (int)(share * length), plot.Height)
                    : new Rectangle(plot.Left, plot.Top + (int)(offset * length) + i * distance, plot.Width, (int)(share * length));
                offset += share;
                panes[i].lastMappingBounds = bounds;
                PaneDraw(aGraphics, bounds, panes[i], panes[0], axisX, axesY, arguments, xMin, xMax, rotated, i == panes.Count - 1 || paneHorizontal);
            }
        }

        private void PaneDraw(Graphics aGraphics, Rectangle aBounds, XYDiagramPaneBase aPane, XYDiagramPaneBase aDefaultPane, AxisX aAxisX, List<AxisYBase> aAxesY, List<string> aArguments, double aXMin, double aXMax, bool aRotated, bool aArgumentLabels)
        {
            if (!aPane.BackColor.IsEmpty)
                using (Brush brush = new SolidBrush(aPane.BackColor))
                    aGraphics.FillRectangle(brush, aBounds);
            List<Series> series = new List<Series>();
            List<AxisYBase> axes = new List<AxisYBase>();
            foreach (Series item in mControl.Series)
            {
                XYDiagramSeriesViewBase view = item.View as XYDiagramSeriesViewBase;
                if (!item.Visible || view == null || (view.Pane ?? aDefaultPane) != aPane) continue;
                series.Add(item);
                if (view.AxisY != null && !axes.Contains(view.AxisY)) axes.Add(view.AxisY);
            }
            if (axes.Count == 0) axes.Add(aAxesY[0]);
            Font font = mControl.Font;
            double xSpan = Math.Max(0.0001, aXMax - aXMin);
            Func<double, double, AxisYBase, PointF> map = (argument, value, axis) =>
            {
                double min = axis.Range.MinValueInternal, max = axis.Range.MaxValueInternal;
                double fx = (argument - aXMin) / xSpan, fy = (value - min) / Math.Max(0.0001, max - min);
                if (aAxisX.Reverse) fx = 1 - fx;
                return aRotated ? new PointF(aBounds.Left + (float)(fy * aBounds.Width), aBounds.Top + (float)(fx * aBounds.Height))
                                : new PointF(aBounds.Left + (float)(fx * aBounds.Width), aBounds.Bottom - (float)(fy * aBounds.Height));
            };
            int nearIndex = 0, farIndex = 0;
            foreach (AxisYBase axis in axes)
            {
                double min = axis.Range.MinValueInternal, max = axis.Range.MaxValueInternal;
                double step = StepGet(max - min);
                bool far = axis.Alignment == AxisAlignment.Far;
                int index = far ? farIndex++ : nearIndex++;
                using (Pen gridPen = new Pen(Color.FromArgb(220, 220, 220)))
                using (Brush labelBrush = new SolidBrush(axis.Label.TextColor.IsEmpty ? Color.Black : axis.Label.TextColor))
                    for (double value = Math.Ceiling(min / step) * step; value <= max + step / 1000; value += step)
                    {
                        PointF point = map(aXMin, value, axis);
                        if (axis.GridLines.Visible)
                        {
                            if (aRotated) aGraphics.DrawLine(gridPen, point.X, aBounds.Top, point.X, aBounds.Bottom);
                            else aGraphics.DrawLine(gridPen, aBounds.Left, point.Y, aBounds.Right, point.Y);
                        }
                        if (!axis.VisibleInPane(aPane)) continue;
                        string text = axis.NumericOptions.ValueFormat(value);
                        SizeF size = aGraphics.MeasureString(text, axis.Label.Font ?? font);
                        PointF at = aRotated ? new PointF(point.X - size.Width / 2, far ? aBounds.Top - (index + 1) * (font.Height + 6) : aBounds.Bottom + 3 + index * (font.Height + 6))
                                             : new PointF(far ? aBounds.Right + 3 + index * 50 : aBounds.Left - 3 - size.Width - index * 50, point.Y - size.Height / 2);
                        aGraphics.DrawString(text, axis.Label.Font ?? font, labelBrush, at);
                    }
                if (axis.VisibleInPane(aPane))
                    using (Pen axisPen = new Pen(axis.Color))
                    {
                        if (aRotated) aGraphics.DrawLine(axisPen, aBounds.Left, far ? aBounds.Top : aBounds.Bottom, aBounds.Right, far ? aBounds.Top : aBounds.Bottom);
                        else aGraphics.DrawLine(axisPen, far ? aBounds.Right : aBounds.Left, aBounds.Top, far ? aBounds.Right : aBounds.Left, aBounds.Bottom);
                    }
            }
            if (aAxisX.VisibleInPane(aPane))
                using (Pen axisPen = new Pen(aAxisX.Color))
                using (Brush labelBrush = new SolidBrush(aAxisX.Label.TextColor.IsEmpty ? Color.Black : aAxisX.Label.TextColor))
                {
                    if (aRotated) aGraphics.DrawLine(axisPen, aBounds.Left, aBounds.Top, aBounds.Left, aBounds.Bottom);
                    else aGraphics.DrawLine(axisPen, aBounds.Left, aBounds.Bottom, aBounds.Right, aBounds.Bottom);
                    for (int a = 0; aArgumentLabels && a < aArguments.Count; a++)
                    {
                        if (a < aXMin || a > aXMax) continue;
                        string text = aArguments[a];
                        foreach (CustomAxisLabel label in aAxisX.CustomLabels)
                            if (Equals(Convert.ToString(label.AxisValue), aArguments[a])) text = label.Name;
                        PointF point = map(a, axes[0].Range.MinValueInternal, axes[0]);
                        Font labelFont = aAxisX.Label.Font ?? mControl.Font;
                        SizeF size = aGraphics.MeasureString(text, labelFont);
                        GraphicsState state = aGraphics.Save();
                        if (aRotated) aGraphics.TranslateTransform(aBounds.Left - 3 - size.Width, point.Y - size.Height / 2);
                        else aGraphics.TranslateTransform(point.X - ((aAxisX.Label.Angle == 0) ? size.Width / 2 : 0), aBounds.Bottom + 3);
                        aGraphics.RotateTransform(aAxisX.Label.Angle);
                        aGraphics.DrawString(text, labelFont, labelBrush, 0, 0);
                        aGraphics.Restore(state);
                    }
                }
            GraphicsState clipState = aGraphics.Save();
            aGraphics.SetClip(aBounds);
            SeriesDraw(aGraphics, series, aArguments, map, xSpan / Math.Max(1, aRotated ? aBounds.Height : aBounds.Width));
            aGraphics.Restore(clipState);
        }

        private void SeriesDraw(Graphics aGraphics, List<Series> aSeries, List<string> aArguments, Func<double, double, AxisYBase, PointF> aMap, double aUnitsPerPixel)
        {
            List<Series> sideBySide = aSeries.FindAll(s => ViewKind.Get(s.View.ViewType) == ViewKind.Bar && !ViewKind.Stacked(s.View.ViewType));
            bool stackedBars = aSeries.Exists(s => ViewKind.Get(s.View.ViewType) == ViewKind.Bar && ViewKind.Stacked(s.View.ViewType));
            int slots = sideBySide.Count + (stackedBars ? 1 : 0);
            Dictionary<string, double> totals = new Dictionary<string, double>();
            foreach (Series series in aSeries)
                if (ViewKind.FullStacked(series.View.ViewType))
                    foreach (SeriesPoint point in series.Points)
                        if (!point.IsEmpty)
                        {
                            double total;
                            totals.TryGetValue(series.View.ViewType + point.Argument, out total);
                            totals[series.View.ViewType + point.Argument] = total + Math.Abs(point.Value);
                        }
            Dictionary<string, double> stackTops = new Dictionary<string, double>();
            foreach (int kind in new[] { ViewKind.Area, ViewKind.Bar, ViewKind.Line, ViewKind.Point })
                foreach (Series series in aSeries)
                {
                    XYDiagramSeriesViewBase view = (XYDiagramSeriesViewBase)series.View;
                    if (ViewKind.Get(view.ViewType) != kind) continue;
                    bool stacked = ViewKind.Stacked(view.ViewType), selected = Selected == series;
                    List<PointF> tops = new List<PointF>(), bottoms = new List<PointF>();
                    List<SeriesPoint> drawn = new List<SeriesPoint>();
                    foreach (SeriesPoint point in series.Points)
                    {
                        int argument = aArguments.IndexOf(point.Argument);
                        if (point.IsEmpty || argument < 0) continue;
                        double value = point.Value, bottom = 0;
                        double total;
                        if (ViewKind.FullStacked(view.ViewType) && totals.TryGetValue(view.ViewType + point.Argument, out total) && total > 0) value /= total;
                        if (stacked)
                        {
                            string key = (kind == ViewKind.Bar ? "bar" : view.ViewType.ToString()) + (view.AxisY == null ? 0 : view.AxisY.GetHashCode()) + (value >= 0 ? "+" : "-") + point.Argument;
                            stackTops.TryGetValue(key, out bottom);
                            value += bottom;
                            stackTops[key] = value;
                        }
                        PointLook look = mLooks.ContainsKey(point) ? mLooks[point] : new PointLook { Color = Palette[0].Color, LabelText = string.Empty };
                        if (kind == ViewKind.Bar)
                        {
                            int slot = stacked ? sideBySide.Count : sideBySide.IndexOf(series);
                            double width = 0.7 / Math.Max(1, slots), start = argument - 0.35 + slot * width;
                            PointF p1 = aMap(start, bottom, view.AxisY), p2 = aMap(start + width, value, view.AxisY);
                            RectangleF bar = RectangleF.FromLTRB(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y));
                            using (Brush brush = FillBrushGet(((BarSeriesView)view).FillStyle.FillMode, ((BarSeriesView)view).FillStyle.Options, look.Color, bar))
                                aGraphics.FillRectangle(brush, bar);
                            aGraphics.DrawRectangle((selected || Selected == point) ? Pens.Black : Pens.DimGray, bar.X, bar.Y, bar.Width, bar.Height);
                            HitAdd(bar, series, point);
                        }
                        tops.Add(aMap(argument, value, view.AxisY));
                        bottoms.Add(aMap(argument, bottom, view.AxisY));
                        drawn.Add(point);
                    }
                    if (tops.Count == 0) continue;
                    Color color = mLooks.ContainsKey(drawn[0]) ? mLooks[drawn[0]].Color : Palette[0].Color;
                    if (kind == ViewKind.Area)
                    {
                        AreaSeriesView area = (AreaSeriesView)view;
                        List<PointF> polygon = new List<PointF>(tops);
                        bottoms.Reverse();
                        polygon.AddRange(bottoms);
                        RectangleF bounds = BoundsGet(polygon);
                        using (Brush brush = FillBrushGet(area.FillStyle.FillMode, area.FillStyle.Options, Color.FromArgb(255 - area.Transparency, color), bounds))
                            aGraphics.FillPolygon(brush, polygon.ToArray());
                        if (selected) aGraphics.DrawPolygon(Pens.Black, polygon.ToArray());
                        GraphicsPath path = new GraphicsPath();
                        path.AddPolygon(polygon.ToArray());
                        mHitAreas.Add(new KeyValuePair<GraphicsPath, ChartHitInfo>(path, new ChartHitInfo(series, null)));
                    }
                    if (kind == ViewKind.Line && tops.Count > 1)
                        using (Pen pen = new Pen(color, selected ? 4 : 2))
                        {
                            if (ViewKind.Spline(view.ViewType)) aGraphics.DrawCurve(pen, tops.ToArray());
                            else if (view.ViewType == ViewType.StepLine || view.ViewType == ViewType.StepLine3D)
                                for (int i = 1; i < tops.Count; i++)
                                    aGraphics.DrawLines(pen, new[] { tops[i - 1], new PointF(tops[i].X, tops[i - 1].Y), tops[i] });
                            else aGraphics.DrawLines(pen, tops.ToArray());
                        }
                    MarkerOptions markers = (view is PointSeriesView) ? ((PointSeriesView)view).PointMarkerOptions : (view is AreaSeriesView) ? ((AreaSeriesView)view).MarkerOptions : null;
                    for (int i = 0; i < tops.Count; i++)
                    {
                        PointLook look = mLooks.ContainsKey(drawn[i]) ? mLooks[drawn[i]] : null;
                        if (markers != null && (markers.Visible || kind == ViewKind.Point)) MarkerDraw(aGraphics, markers, tops[i], (look != null) ? look.Color : color, selected || Selected == drawn[i]);
                        if (kind != ViewKind.Bar) HitAdd(new RectangleF(tops[i].X - 5, tops[i].Y - 5, 10, 10), series, drawn[i]);
                        if (series.Label.Visible && look != null && !string.IsNullOrEmpty(look.LabelText))
                            using (Brush brush = new SolidBrush(series.Label.TextColor))
                            {
                                SizeF size = aGraphics.MeasureString(look.LabelText, series.Label.Font);
                                aGraphics.DrawString(look.LabelText, series.Label.Font, brush, tops[i].X - size.Width / 2, tops[i].Y - size.Height - 2 - series.Label.OverlappingOptions.Indent);
                            }
                    }
                }
        }

        private static void MarkerDraw(Graphics aGraphics, MarkerOptions aOptions, PointF aCenter, Color aColor, bool aSelected)
        {
            float r = Math.Max(2, aOptions.Size / 2f);
            PointF[] shape;
            switch (aOptions.Kind)
            {
                case MarkerKind.Circle:
                    using (Brush brush = new SolidBrush(aColor))
                        aGraphics.FillEllipse(brush, aCenter.X - r, aCenter.Y - r, 2 * r, 2 * r);
                    aGraphics.DrawEllipse(aSelected ? Pens.Black : Pens.DimGray, aCenter.X - r, aCenter.Y - r, 2 * r, 2 * r);
                    return;
                case MarkerKind.Diamond: shape = PolygonGet(aCenter, r, 4, 0, 1); break;
                case MarkerKind.Triangle: shape = PolygonGet(aCenter, r, 3, 0, 1); break;
                case MarkerKind.InvertedTriangle: shape = PolygonGet(aCenter, r, 3, Math.PI, 1); break;
                case MarkerKind.Pentagon: shape = PolygonGet(aCenter, r, 5, 0, 1); break;
                case MarkerKind.Hexagon: shape = PolygonGet(aCenter, r, 6, 0, 1); break;
                case MarkerKind.Star: shape = PolygonGet(aCenter, r, Math.Max(3, aOptions.StarPointCount), 0, 0.45f); break;
                case MarkerKind.Cross: case MarkerKind.Plus: shape = PolygonGet(aCenter, r, 4, (aOptions.Kind == MarkerKind.Cross) ? Math.PI / 4 : 0, 0.35f); break;
                default: shape = PolygonGet(aCenter, r * 1.2f, 4, Math.PI / 4, 1); break;
            }
            using (Brush brush = new SolidBrush(aColor))
                aGraphics.FillPolygon(brush, shape);
            aGraphics.DrawPolygon(aSelected ? Pens.Black : Pens.DimGray, shape);
        }

        /// <summary>A regular polygon, or a star when aInner is below 1 (every second corner at aInner of the radius).</summary>
        private static PointF[] PolygonGet(PointF aCenter, float aRadius, int aCorners, double aAngle, float aInner)
        {
            int count = (aInner < 1) ? aCorners * 2 : aCorners;
            PointF[] points = new PointF[count];
            for (int i = 0; i < count; i++)
            {
                double angle = aAngle - Math.PI / 2 + 2 * Math.PI * i / count;
                float radius = (aInner < 1 && i % 2 == 1) ? aRadius * aInner : aRadius;
                points[i] = new PointF(aCenter.X + (float)(radius * Math.Cos(angle)), aCenter.Y + (float)(radius * Math.Sin(angle)));
            }
            return points;
        }

        private static Brush FillBrushGet(FillMode aMode, FillOptionsBase aOptions, Color aColor, RectangleF aBounds)
        {
            Color color2 = aOptions.Color2.IsEmpty ? Color.White : aOptions.Color2;
            if (aMode == FillMode.Hatch) return new HatchBrush(((HatchFillOptions)aOptions).HatchStyle, aColor, color2);
            if (aMode != FillMode.Gradient || aBounds.Width < 1 || aBounds.Height < 1) return new SolidBrush(aColor);
            string mode = (aOptions is RectangleGradientFillOptions) ? ((RectangleGradientFillOptions)aOptions).GradientMode.ToString() : ((PolygonGradientFillOptions)aOptions).GradientMode.ToString();
            float angle = mode.StartsWith("TopToBottom") ? 90 : mode.StartsWith("BottomToTop") ? 270 : mode.StartsWith("RightToLeft") ? 180 : 0;
            return new LinearGradientBrush(aBounds, aColor, color2, angle);
        }

        private static double StepGet(double aSpan)
        {
            double raw = Math.Max(aSpan, 1e-9) / 5, magnitude = Math.Pow(10, Math.Floor(Math.Log10(raw))), norm = raw / magnitude;
            return ((norm < 1.5) ? 1 : (norm < 3) ? 2 : (norm < 7) ? 5 : 10) * magnitude;
        }

        private static RectangleF BoundsGet(List<PointF> aPoints)
        {
            float left = float.MaxValue, top = float.MaxValue, right = float.MinValue, bottom = float.MinValue;
            foreach (PointF point in aPoints)
            {
                left = Math.Min(left, point.X); top = Math.Min(top, point.Y); right = Math.Max(right, point.X); bottom = Math.Max(bottom, point.Y);
            }
            return RectangleF.FromLTRB(left, top, right, bottom);
        }

        private void HitAdd(RectangleF aBounds, Series aSeries, SeriesPoint aPoint)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(aBounds);
            mHitAreas.Add(new KeyValuePair<GraphicsPath, ChartHitInfo>(path, new ChartHitInfo(aSeries, aPoint)));
        }

        #endregion

        #region Pies

        /// <summary>Draws one pie (or doughnut) per series in a grid of Dimension columns (or rows), each with its series titles.</summary>
        private void PiesDraw(Graphics aGraphics, Rectangle aArea, Diagram aDiagram)
        {
            List<Series> pies = new List<Series>();
            foreach (Series series in mControl.Series)
                if (series.Visible && ViewKind.Get(series.View.ViewType) == ViewKind.Pie) pies.Add(series);
            if (pies.Count == 0) return;
            SimpleDiagram simple = aDiagram as SimpleDiagram;
            SimpleDiagram3D simple3D = aDiagram as SimpleDiagram3D;
            // SimpleDiagram3D pies take the same flat drawing as SimpleDiagram ones in this stub,
            // while DevExpress draws them in 3D.
            int dimension = Math.Max(1, (simple != null) ? simple.Dimension : simple3D.Dimension);
            bool vertical = ((simple != null) ? simple.LayoutDirection : simple3D.LayoutDirection) == LayoutDirection.Vertical;
            int other = (pies.Count + dimension - 1) / dimension;
            int columns = vertical ? other : Math.Min(dimension, pies.Count), rows = vertical ? Math.Min(dimension, pies.Count) : other;
            Size cell = new Size(aArea.Width / Math.Max(1, columns), aArea.Height / Math.Max(1, rows));
            for (int i = 0; i < pies.Count; i++)
            {
                int column = vertical ? i / dimension : i % dimension, row = vertical ? i % dimension : i / dimension;
                Rectangle bounds = new Rectangle(aArea.Left + column * cell.Width, aArea.Top + row * cell.Height, cell.Width, cell.Height);
                SeriesTitleCollection titles = (pies[i].View is PieSeriesView) ? ((PieSeriesView)pies[i].View).Titles : ((Pie3DSeriesView)pies[i].View).Titles;
                foreach (SeriesTitle title in titles)
                {
                    if (string.IsNullOrEmpty(title.Text)) continue;
                    int height = title.Font.Height + 4;
                    Rectangle titleBounds = (title.Dock == ChartTitleDockStyle.Bottom) ? new Rectangle(bounds.Left, bounds.Bottom - height, bounds.Width, height) : new Rectangle(bounds.Left, bounds.Top, bounds.Width, height);
                    if (title.Dock == ChartTitleDockStyle.Bottom) bounds.Height -= height;
                    else { bounds.Y += height; bounds.Height -= height; }
                    using (StringFormat format = new StringFormat())
                    {
                        format.Alignment = format.LineAlignment = StringAlignment.Center;
                        aGraphics.DrawString(title.Text, title.Font, Brushes.Black, titleBounds, format);
                    }
                }
                PieDraw(aGraphics, bounds, pies[i]);
            }
        }

        private void PieDraw(Graphics aGraphics, Rectangle aBounds, Series aSeries)
        {
            PieSeriesLabel label = aSeries.Label as PieSeriesLabel;
            bool outside = aSeries.Label.Visible && label != null && label.Position != PieSeriesLabelPosition.Inside;
            int size = Math.Min(aBounds.Width, aBounds.Height) - (outside ? 60 : 10);
            if (size < 4) return;
            RectangleF circle = new RectangleF(aBounds.Left + (aBounds.Width - size) / 2f, aBounds.Top + (aBounds.Height - size) / 2f, size, size);
            double total = 0;
            foreach (SeriesPoint point in aSeries.Points)
                if (!point.IsEmpty) total += Math.Abs(point.Value);
            if (total <= 0) return;
            float start = -90;
            foreach (SeriesPoint point in aSeries.Points)
            {
                if (point.IsEmpty) continue;
                float sweep = (float)(360 * Math.Abs(point.Value) / total);
                PointLook look = mLooks[point];
                GraphicsPath path = new GraphicsPath();
                path.AddPie(circle.X, circle.Y, circle.Width, circle.Height, start, Math.Max(sweep, 0.01f));
                using (Brush brush = new SolidBrush(look.Color))
                    aGraphics.FillPath(brush, path);
                aGraphics.DrawPath((Selected == aSeries || Selected == point) ? Pens.Black : Pens.White, path);
                mHitAreas.Add(new KeyValuePair<GraphicsPath, ChartHitInfo>(path, new ChartHitInfo(aSeries, point)));
                if (aSeries.Label.Visible && !string.IsNullOrEmpty(look.LabelText))
                {
                    double angle = (start + sweep / 2) * Math.PI / 180, radius = size / 2.0 * (outside ? 1.15 : (ViewKind.Doughnut(aSeries.View.ViewType) ? 0.75 : 0.6));
                    SizeF text = aGraphics.MeasureString(look.LabelText, aSeries.Label.Font);
                    float x = circle.X + size / 2f + (float)(radius * Math.Cos(angle)), y = circle.Y + size / 2f + (float)(radius * Math.Sin(angle));
                    if (outside && Math.Cos(angle) < 0) x -= text.Width;
                    else if (!outside) x -= text.Width / 2;
                    using (Brush brush = new SolidBrush(aSeries.Label.TextColor))
                        aGraphics.DrawString(look.LabelText, aSeries.Label.Font, brush, x, y - text.Height / 2);
                }
                start += sweep;
            }
            // The doughnut hole is painted over full wedges with the control's BackColor, so the
            // wedge hit areas added above still cover the hole; DevExpress draws doughnut slices
            // as ring segments.
            if (ViewKind.Doughnut(aSeries.View.ViewType))
                using (Brush brush = new SolidBrush(mControl.BackColor))
                    aGraphics.FillEllipse(brush, circle.X + size / 4f, circle.Y + size / 4f, size / 2f, size / 2f);
        }

        #endregion
    }
}
