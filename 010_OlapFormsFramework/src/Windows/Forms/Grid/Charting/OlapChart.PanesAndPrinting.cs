using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Native;
using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FormsFramework.Windows.Forms;
using FrameworkBase.Utils;
using OlapFormsFramework.Business;
using OlapFormsFramework.Exceptions;
using OlapFormsFramework.Windows.Forms.Grid.Charting.Settings;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using OlapFormsFramework.Windows.Forms.Grid.Printing;
using OlapFramework;

namespace OlapFormsFramework.Windows.Forms.Grid.Charting
{
    /// <summary>
    /// OLAP chart component (extended DevExpress.XtraCharts.ChartControl).
    /// </summary>
    public partial class OlapChart : ChartControl, IActionListener, IMultiLanguage
    {
        #region constants
        /// <summary>
        /// Image indexes in Images.
        /// </summary>
        private enum ChartImage
        {
            none = -1,
            up,
            cp,
            pr,
            up1,
            cp1,
            pr1,
            print,
            pp,
            helpChart,
            helpSeries,
            seroff,
            seron
        }
        #endregion
        #region methods
        #region private methods
        /// <summary>
        /// Centers the limit message controls on the component.
        /// </summary>
        private void LimitMessageCenter()
        {
            // All three controls are positioned together, so only fInfoLabel is checked for creation.
            if (fInfoLabel == null)
            {
                return;
            }
            // Stacks fInfoLabel above the middle, fLinkLabel just above the middle and fAdditionalLinkLabel 10 pixels below it;
            // with Height 400, fLinkLabel 30 and fInfoLabel 20 the tops are 140, 170 and 210.
            fInfoLabel.Top = (Height / 2) - fInfoLabel.Height - (fLinkLabel.Height + 10);
            fLinkLabel.Top = (Height / 2) - fLinkLabel.Height;
            fAdditionalLinkLabel.Top = (Height / 2) + 10;
            fInfoLabel.Width = fLinkLabel.Width = fAdditionalLinkLabel.Width = Width;
        }
        /// <summary>
        /// Refreshes the chart.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void LinkLabel_Click(object sender, EventArgs e)
        {
            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                TooMuchDataSet(false);
                ResetSeries();
                Invalidate();
            }
            finally
            {
                // The cursor is restored even when the refresh throws.
                Cursor.Current = oldCursor;
            }
        }
        /// <summary>
        /// Normalizes the position of the legend.
        /// </summary>
        private void LegendPositionAutoSet()
        {
            // Non-XY diagrams and non-XY chart types always get the legend on the right.
            if (!(Diagram is XYDiagram) || !ChartTypeIsXYChart(Type))
            {
                LegendPositionSet(OlapChartLegendPosition.oclpRight);
                return;
            }
            // Estimated width of a legend entry; if it exceeds an eighth of the control width (100
            // pixels at 800), the legend moves to the bottom.
            var legendWidth = Legend.MarkerSize.Width + 3 * Legend.SpacingHorizontal +
                    5.5 * fMaxSeriesTitleLength;
            if (legendWidth > Width / 8.0)
            {
                LegendPositionSet(OlapChartLegendPosition.oclpBottom);
            }
            else
            {
                LegendPositionSet(OlapChartLegendPosition.oclpRight);
            }
        }
        /// <summary>
        /// Applies the legend font.
        /// </summary>
        private void LegendFontApply()
        {
            if (fSettings.LegendFont is FontClass font)
            {
                Legend.BackColor = font.ColorBack;
                Legend.TextColor = font.ColorText;
                Legend.Font = FontFromFontClass(font);
            }
        }
        /// <summary>
        /// Sets position of legend.
        /// </summary>
        private void LegendPositionUpdate()
        {
            if (fSettings.LegendPosition == OlapChartLegendPosition.oclpAuto)
            {
                LegendPositionAutoSet();
                return;
            }
            LegendPositionSet(fSettings.LegendPosition);
        }
        /// <summary>
        /// Sets position of legend.
        /// </summary>
        private void LegendPositionSet(OlapChartLegendPosition position)
        {
            switch (position)
            {
                // Unlisted positions, oclpAuto among them, leave the legend unchanged; oclpRight
                // breaks out to the settings after the switch.
                default:
                    return;
                case OlapChartLegendPosition.oclpRight:
                    break;
                case OlapChartLegendPosition.oclpBottom:
                    Legend.AlignmentHorizontal = LegendAlignmentHorizontal.Left;
                    Legend.AlignmentVertical = LegendAlignmentVertical.BottomOutside;
                    Legend.Direction = LegendDirection.LeftToRight;
                    Legend.MaxHorizontalPercentage = 100;
                    Legend.MaxVerticalPercentage = 50;
                    return;
                case OlapChartLegendPosition.oclpLeft:
                    Legend.AlignmentHorizontal = LegendAlignmentHorizontal.LeftOutside;
                    Legend.AlignmentVertical = LegendAlignmentVertical.Top;
                    Legend.Direction = LegendDirection.TopToBottom;
                    Legend.MaxHorizontalPercentage = 50;
                    Legend.MaxVerticalPercentage = 100;
                    return;
                case OlapChartLegendPosition.oclpTop:
                    Legend.AlignmentHorizontal = LegendAlignmentHorizontal.Left;
                    Legend.AlignmentVertical = LegendAlignmentVertical.TopOutside;
                    Legend.Direction = LegendDirection.LeftToRight;
                    Legend.MaxHorizontalPercentage = 100;
                    Legend.MaxVerticalPercentage = 50;
                    return;
            }
            Legend.AlignmentHorizontal = LegendAlignmentHorizontal.RightOutside;
            Legend.AlignmentVertical = LegendAlignmentVertical.Top;
            Legend.Direction = LegendDirection.TopToBottom;
            Legend.MaxHorizontalPercentage = 50;
            Legend.MaxVerticalPercentage = 100;
        }
        /// <summary>
        /// Gets a formatted value.
        /// </summary>
        /// <param name="value">Source value.</param>
        /// <param name="itemName">Measure or dimension level name.</param>
        /// <param name="defaultText">Default string.</param>
        /// <returns>Formatted value.</returns>
        private string FormattedValueGet(double value, string itemName, string defaultText)
        {
            #region find a formatting rule and representation
            // The rule and the presentation are looked up again only when itemName differs from
            // the previous call; otherwise fXAxisFormatRule and fCurrentMeasure from the cache are reused.
            if (fLabelText != itemName)
            {
                fLabelText = itemName;
                fXAxisFormatRule = null;
                FormatRuleClass defaultRule = null;
                if (MeasuresFormatRules != null)
                {
                    foreach (FormatRuleClass rule in MeasuresFormatRules.Rules)
                    {
                        // An exact ItemID match wins and ends the search; failing that, the last
                        // rule with an empty ItemID seen is the fallback.
                        if (rule.ItemID == itemName)
                        {
                            fXAxisFormatRule = rule;
                            break;
                        }
                        if (rule.ItemID.Length == 0)
                        {
                            defaultRule = rule;
                        }
                    }
                }
                fXAxisFormatRule ??= defaultRule;
                fCurrentMeasure = fMeasures.ContainsKey(itemName) ? fMeasures[itemName] : null;
            }
            #endregion
            #region use format rule
            if (fXAxisFormatRule != null)
            {
                // A rule is applied only when it sets a date or number category; otherwise
                // formatting falls through to the percentage, text and default cases.
                if (fXAxisFormatRule.Format.FormatType == FormatType.ftDate && fXAxisFormatRule.Format.DateCategory != 0 ||
                    fXAxisFormatRule.Format.FormatType == FormatType.ftNumber && fXAxisFormatRule.Format.NumberCategory != 0)
                {
                    // The decimal cast throws OverflowException for NaN, infinity or values
                    // outside the decimal range.
                    return fXAxisFormatRule.Format.Format((decimal)value);
                }
            }
            #endregion
            #region use presentation as percentage
            if (fCurrentMeasure != null && fCurrentMeasure.IsPercent())
            {
                // Two decimals as a percentage; 0.1234 becomes 12.34 % in the current culture.
                return value.ToString(string.Format("P{0}", 2), CultureInfo.CurrentCulture);
            }
            #endregion
            #region use default string
            if (!string.IsNullOrEmpty(defaultText))
            {
                return defaultText;
            }
            #endregion
            #region default formatting
            // At most two decimals, with trailing zeros dropped: 3.14159 gives "3.14" and 2.0
            // gives "2".
            return value.ToString(string.Format("0.{0}", new string('#', 2)), CultureInfo.CurrentCulture);
            #endregion
        }

        /// <summary>
        /// Creates and initializes a button on a toolbar.
        /// </summary>
        /// <param name="actionCallersId">Action caller ID.</param>
        /// <param name="resourceId">Resource ID.</param>
        /// <returns>Button on toolbar.</returns>
        private AdvancedBarButtonItem BarButtonItemCreate(object actionCallersId, string resourceId)
        {
            return BarButtonItemCreate(actionCallersId, resourceId, ChartImage.none);
        }
        /// <summary>
        /// Creates and initializes a button on a toolbar.
        /// </summary>
        /// <param name="actionCallersId">Action caller ID.</param>
        /// <param name="resourceId">Resource ID.</param>
        /// <param name="image">Image index.</param>
        /// <returns>Button on toolbar.</returns>
        private AdvancedBarButtonItem BarButtonItemCreate(object actionCallersId, string resourceId, ChartImage image)
        {
            var button = BarManagerHolder.AdvancedBarButtonItemCreate();
            button.ResourceID = resourceId;
            // Enum values of ChartImage index the fImages image list directly, so their order must match it;
            // ChartImage.none adds no glyph.
            if (image != ChartImage.none)
            {
                button.Glyph = fImages[(int) image];
            }
            Actions.Add(new FormsFramework.Common.Actions.Action(actionCallersId, new ActionItemBarItem(button)));
            return button;
        }
        /// <summary>
        /// Retrieves the corresponding type of data visualization with native type DevExpress.XtraCharts.ChartControl.
        /// </summary>
        /// <param name="chartType">OLAP chart type.</param>
        /// <returns>Corresponding type of view in DevExpress.XtraCharts.ChartControl</returns>
        private static int ChartTypeGroupGet(OlapChartType chartType)
        {
            switch (chartType)
            {
                case OlapChartType.octBar:
                    return 0;
                case OlapChartType.octStackedBar:
                    return 0;
                case OlapChartType.octFullStackedBar:
                    return 3;
                case OlapChartType.octPoint:
                    return 0;
                case OlapChartType.octLine:
                    return 0;
                case OlapChartType.octStepLine:
                    return 0;
                case OlapChartType.octSpline:
                    return 0;
                case OlapChartType.octArea:
                    return 0;
                case OlapChartType.octStackedArea:
                    return 0;
                case OlapChartType.octFullStackedArea:
                    return 5;
                case OlapChartType.octSplineArea:
                    return 0;
                case OlapChartType.octStackedSplineArea:
                    return 0;
                case OlapChartType.octFullStackedSplineArea:
                    return 7;
                case OlapChartType.octPie:
                    return 1;
                case OlapChartType.octDoughnut:
                    return 1;
                case OlapChartType.octManhattanBar:
                    return 8;
                case OlapChartType.octBar3D:
                    return 8;
                case OlapChartType.octStackedBar3D:
                    return 10;
                case OlapChartType.octFullStackedBar3D:
                    return 11;
                case OlapChartType.octLine3D:
                    return 8;
                case OlapChartType.octStepLine3D:
                    return 8;
                case OlapChartType.octSpline3D:
                    return 8;
                case OlapChartType.octArea3D:
                    return 8;
                case OlapChartType.octStackedArea3D:
                    return 12;
                case OlapChartType.octFullStackedArea3D:
                    return 13;
                case OlapChartType.octSplineArea3D:
                    return 8;
                case OlapChartType.octStackedSplineArea3D:
                    return 14;
                case OlapChartType.octFullStackedSplineArea3D:
                    return 15;
                case OlapChartType.octPie3D:
                    return 9;
                case OlapChartType.octDoughnut3D:
                    return 9;
            }
            // Types not listed map to -1; several types share a value.
            return -1;
        }
        /// <summary>
        /// Get the boundaries of panels using reflection.
        /// </summary>
        /// <param name="pane">Pane.</param>
        /// <returns>Range.</returns>
        private Rectangle? PaneBoundsGet(XYDiagramPaneBase pane)
        {
            Rectangle? bounds = null;
            // Reads the private field "lastMappingBounds" through reflection; if the field is
            // absent, GetField returns null and GetValue throws.
            FieldInfo field = typeof(XYDiagramPaneBase).GetField("lastMappingBounds",
                    BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField);
            object value = field.GetValue(pane);
            if (value != null)
            {
                bounds = (Rectangle) value;
            }
            return bounds;
        }
        /// <summary>
        /// Draws headings.
        /// </summary>
        /// <param name="graphics">Graphics to draw on.</param>
        private void PaneTitlesDraw(Graphics graphics)
        {
            if (Diagram is not XYDiagram diagram)
            {
                return;
            }
            if (diagram.Panes.Count <= 0 || fAttributes == null)
            {
                return;
            }
            for (int i = 0; i < fAttributes.Count; i++)
            {
                // Title 0 belongs to the default pane and title i to Panes[i - 1], so fAttributes may hold
                // at most Panes.Count + 1 entries.
                XYDiagramPaneBase pane = i != 0 ? diagram.Panes[i - 1] : diagram.DefaultPane;
                Rectangle? bounds = PaneBoundsGet(pane);
                // A pane with no mapped bounds gets no title.
                if (bounds == null)
                {
                    continue;
                }
                string title = fAttributes[i];
                int width = bounds.Value.Width;
                if (graphics.MeasureString(title, fFontBold).Width > width)
                {
                    // Drops characters until the title plus "..." fits; if not even one character
                    // fits, the title becomes empty and gets no ellipsis.
                    for (; title.Length > 0 && graphics.MeasureString(title + "...", fFontBold).Width > width; title = title.Substring(0, title.Length - 1))
                    {
                    }
                    if (title.Length > 0)
                    {
                        title += "...";
                    }
                }
                graphics.DrawString(title, fFontBold, Brushes.Black, bounds.Value.Left, (float)(bounds.Value.Top - 20));
            }
        }
        /// <summary>
        /// Prepares the titles of the panes.
        /// </summary>
        private void PaneTitlesPrepare()
        {
            if (fXAxisLabelFormatting == null)
            {
                fAttributes = null;
                return;
            }
            fAttributes = new List<string>(fXAxisLabelFormatting.Count);
            for (int i = 0; i < fXAxisLabelFormatting.Count; i++)
            {
                Pair<int, List<string>> item = fXAxisLabelFormatting[i];
                var pane = OlapChartPane.ocpPane0;
                // Values outside 0 to 3 use the settings of ocpPane0, while the resource name
                // still uses item.First.
                switch (item.First)
                {
                    case 0:
                        pane = OlapChartPane.ocpPane0;
                        break;
                    case 1:
                        pane = OlapChartPane.ocpPane1;
                        break;
                    case 2:
                        pane = OlapChartPane.ocpPane2;
                        break;
                    case 3:
                        pane = OlapChartPane.ocpPane3;
                        break;
                }
                OlapChartPaneSettings paneSettings = fSettings.Appearance.ChartPaneGet(pane);
                // A custom pane title replaces the comma-joined names of the series in the pane.
                string title = paneSettings.ChangeTitle ? paneSettings.TitleName : string.Join(", ", item.Second.ToArray());
                fAttributes.Add(fSettings.Appearance.ShowPaneX ? ResourceUtils.StringGet("OlapChart_PaneName" + item.First, ResourceAssembly) + ": " + title : title);
            }
        }
        /// <summary>
        /// Calculate the weight of the pane, so that all the space chart was evenly exhausted.
        /// </summary>
        private void PaneWeightsCalc()
        {
            if (!(Diagram is XYDiagram diagram))
            {
                return;
            }
            if (diagram.Panes.Count <= 0)
            {
                return;
            }
            // Non-rotated panes are spaced 20 pixels apart, leaving room for the titles that PaneTitlesDraw
            // draws 20 pixels above each pane.
            diagram.PaneDistance = Rotate ? 0 : 20;
            // The extra weight goes to the default pane when rotated and to the last pane
            // otherwise; Math.Max keeps the weight at least 1 when the space left is smaller than
            // fPanesTextWidth.
            if (Rotate)
            {
                // The legend estimate is capped by the share of width the legend may take.
                int legendWidth =
                    (int)
                        Math.Min(Width * Legend.MaxHorizontalPercentage / 100.0,
                            Legend.MarkerSize.Width + 3 * Legend.SpacingHorizontal + 5.5 * fMaxPointTitleLength);
                ((XYDiagramPaneBase) diagram.DefaultPane).Weight =
                    1 + Math.Max(
                        fPanesTextWidth*(diagram.Panes.Count + 1)/
                        (Width - legendWidth - diagram.PaneDistance*diagram.Panes.Count - fPanesTextWidth), 0);
            }
            else
            {
                ((XYDiagramPaneBase) diagram.Panes[diagram.Panes.Count - 1]).Weight =
                    1 + Math.Max(
                        fPanesTextWidth*(diagram.Panes.Count + 1)/
                        (Height - diagram.PaneDistance*diagram.Panes.Count - fPanesTextWidth), 0);
            }
        }
        /// <summary>
        /// Arranges the pie series in a grid.
        /// </summary>
        private void PiesArrange()
        {
            var diagram3D = Diagram as SimpleDiagram3D;
            var diagram = Diagram as SimpleDiagram;
            if (diagram == null && diagram3D == null)
            {
                return;
            }
            // With fSeriesCount 0 the series and the layout are left as they are.
            if (fSeriesCount != 0)
            {
                // Series beyond fSeriesCount are dropped first, so the grid is computed for exactly fSeriesCount
                // pies.
                while (Series.Count > fSeriesCount)
                {
                    Series.RemoveAt(Series.Count - 1);
                }
                int legendWidth = (int)Math.Min(Width * Legend.MaxHorizontalPercentage / 100.0,
                            Legend.MarkerSize.Width + 3 * Legend.SpacingHorizontal + 5.5 * fMaxPointTitleLength);
                int bestDimension = 1;
                int bestSize = 0;
                // With Rotate the two spaces swap, and the legend takes width from the side that
                // holds it.
                int horizontalSpace = Rotate ? Height : Width - (ShowLegend ? legendWidth : 0);
                int verticalSpace = Rotate ? Width - (ShowLegend ? legendWidth : 0) : Height;
                for (int dimension = 1; dimension <= fSeriesCount; dimension++)
                {
                    // Tries every column count; rows are rounded up, so with fSeriesCount 5, 600 wide and
                    // 300 high, 3 columns give min(200, 150) = 150, the largest size.
                    int size = Math.Min(horizontalSpace / dimension, verticalSpace / ((fSeriesCount + dimension - 1) / dimension));
                    // Strict comparison keeps the smaller column count on ties (4 columns also
                    // give 150 above).
                    if (size > bestSize)
                    {
                        bestSize = size;
                        bestDimension = dimension;
                    }
                }
                if (diagram != null)
                {
                    diagram.Dimension = bestDimension;
                }
                else
                {
                    diagram3D.Dimension = bestDimension;
                }
                // Fills the last row with placeholder pies so that every cell has the same size;
                // with 5 series in 3 columns, one is added.
                int emptyCount = bestDimension - (fSeriesCount % bestDimension);
                if (emptyCount == bestDimension)
                {
                    emptyCount = 0;
                }
                while (emptyCount > 0)
                {
                    Series emptySeries = new Series(string.Empty, diagram != null ? ViewType.Pie : ViewType.Pie3D);
                    // A placeholder needs a point, or the pie would take no cell.
                    emptySeries.Points.Add(new SeriesPoint("temp"));
                    Series.Add(emptySeries);
                    emptyCount--;
                }
            }
        }

        /// <summary>
        /// Prepares the component for printing.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void PrintData_BeginPrint(object sender, PrintEventArgs e)
        {
            try
            {
                // fPrintData.InitPrint returns the cancel flag for the whole print job.
                e.Cancel = fPrintData.InitPrint(Width, Height);
                if (IsChart3D)
                {
                    // 3D charts are snapshotted once as a bitmap through SetViewImage, and each page draws
                    // it back through GetViewImage. The snapshot is a copy, as the stream is disposed here.
                    using (Stream ms = new MemoryStream())
                    {
                        ExportToImage(ms, ImageFormat.Bmp);
                        ms.Position = 0;
                        using (Bitmap bitmap = new Bitmap(ms))
                            SetViewImage(new Bitmap(bitmap));
                    }
                }
            }
            catch (Exception ex)
            {
                // Cancels the job before wrapping the error, so no further pages are requested.
                e.Cancel = true;
                throw (new ExceptionPagePrint("Exception in OlapChart.PrintData_BeginPrint", ex));
            }
        }
        /// <summary>
        /// Prints printing of the next page of printed document,
        /// print for a particular page.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void PrintData_PrintPage(object sender, PrintPageEventArgs e)
        {
            // When fTrialEnd is set the page is left blank; HasMorePages stays false, so printing stops
            // after this page.
            if (fTrialEnd)
            {
                return;
            }
            try
            {
                // The Graphics origin sits at the printable area's corner, not the paper's, so the
                // hard margins are subtracted to place the margin box in drawing coordinates.
                var pageBounds = new Rectangle(e.MarginBounds.Left - (int)e.PageSettings.HardMarginX,
                    e.MarginBounds.Top - (int)e.PageSettings.HardMarginY, e.MarginBounds.Width, e.MarginBounds.Height);
                var boundsFolio = new Rectangle(pageBounds.Left, pageBounds.Bottom, pageBounds.Width, fPrintData.FolioFont.Height);
                Graphics gr = e.Graphics;
                Region oldClipRegion = gr.Clip;
                Matrix oldTransMatrix = gr.Transform;
                gr.Clip = new Region(pageBounds);

                // Header, chart and signature are laid out on one document surface of fPrintData.Size;
                // fPrintData.PageRectangle is the part of it shown on the current page, and only sections
                // that intersect it are drawn.
                var pageHeaderBounds = new Rectangle(0, 0, fPrintData.HeaderWidth, fPrintData.HeaderHeight);
                if (pageHeaderBounds.IntersectsWith(fPrintData.PageRectangle))
                {
                    pageHeaderBounds.Intersect(fPrintData.PageRectangle);
                    // Shifts the document so that PageRectangle's corner lands on the margin box's
                    // corner.
                    gr.TranslateTransform(pageBounds.Left - fPrintData.PageRectangle.Left, pageBounds.Top - fPrintData.PageRectangle.Top);
                    fPrintData.PrintHeader(gr, pageHeaderBounds);
                    gr.Transform = oldTransMatrix;
                }

                var pageMainBounds = new Rectangle(0, fPrintData.HeaderHeight, fPrintData.Size.Width, 
                    fPrintData.Size.Height - fPrintData.HeaderHeight - fPrintData.SignatureHeight);
                if (pageMainBounds.IntersectsWith(fPrintData.PageRectangle))
                {
                    // The inner Chart object is reached through reflection to draw the 2D chart
                    // onto the printer Graphics; the lookup throws if the property is absent.
                    var internalChart =
                        (Chart)
                            typeof(ChartControl).GetProperty("Chart",
                                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic)
                                .GetValue(this, null);
                    // The chart is drawn at control size and then scaled by fPrintData.Scale, below the
                    // header band.
                    pageMainBounds = new Rectangle(0, 0, Width, Height);
                    gr.TranslateTransform(pageBounds.Left - fPrintData.PageRectangle.Left,
                        pageBounds.Top + (fPrintData.HeaderHeight - fPrintData.PageRectangle.Top));
                    gr.ScaleTransform(fPrintData.Scale, fPrintData.Scale);
                    // 3D charts are drawn from the bitmap taken in BeginPrint; other charts are
                    // drawn as vectors and get their pane titles drawn again.
                    if (IsChart3D)
                    {
                        gr.DrawImage(GetViewImage(), pageMainBounds);
                    }
                    else
                    {
                        internalChart.DrawContent(gr, pageMainBounds);
                        PaneTitlesDraw(gr);
                    }
                    gr.Transform = oldTransMatrix;
                }

                // The signature band starts 10 pixels above the bottom of the main area.
                var pageSignatureBounds = new Rectangle(0, fPrintData.Size.Height - (fPrintData.SignatureHeight - 10), fPrintData.SignatureWidth,
                    fPrintData.SignatureHeight);
                if (pageSignatureBounds.IntersectsWith(fPrintData.PageRectangle))
                {
                    pageSignatureBounds.Intersect(fPrintData.PageRectangle);
                    gr.TranslateTransform(pageBounds.Left - fPrintData.PageRectangle.Left,
                        pageBounds.Top + (pageSignatureBounds.Top - fPrintData.PageRectangle.Top));
                    // Moves the clipped bounds back into the signature's own coordinates after the
                    // translate.
                    pageSignatureBounds.Offset(0, -(fPrintData.Size.Height - (fPrintData.SignatureHeight - 10)));
                    fPrintData.PrintSignature(gr, pageSignatureBounds);
                    gr.Transform = oldTransMatrix;
                }
                // The clip is restored before the fill so the white covers the whole page outside
                // the margin box.
                gr.Clip = oldClipRegion;

                #region draw white
                gr.FillRectangles(Brushes.White, new[]
                {
                    Rectangle.FromLTRB(e.PageBounds.Left, e.PageBounds.Top, pageBounds.Right, pageBounds.Top),
                    Rectangle.FromLTRB(pageBounds.Right, e.PageBounds.Top, e.PageBounds.Right, pageBounds.Bottom),
                    Rectangle.FromLTRB(pageBounds.Left, pageBounds.Bottom, e.PageBounds.Right, e.PageBounds.Bottom),
                    Rectangle.FromLTRB(e.PageBounds.Left, pageBounds.Top, pageBounds.Left, e.PageBounds.Bottom)
                });
                #endregion
                // Format item {0} gets Page.Y and {1} gets Page.X.
                gr.DrawString(string.Format(fPrintData.FolioText, fPrintData.Page.Y, fPrintData.Page.X), fPrintData.FolioFont, fPrintData.FolioBrush, boundsFolio,
                    fPrintData.FolioFormat);
                // fPrintData.InitPage decides whether another page follows.
                e.HasMorePages = fPrintData.InitPage();
            }
            catch (Exception ex)
            {
                e.Cancel = true;
                throw (new ExceptionPagePrint("Exception in OlapChart.PrintData_PrintPage()", ex));
            }
        }
        /// <summary>
        /// Sets up scrolling along the X axis.
        /// </summary>
        private void XScrollingSetup()
        {
            if (!(Diagram is XYDiagram diagram))
            {
                return;
            }
            if (Settings.EnableXScrolling)
            {
                if (Settings.AutomaticScrolling)
                {
                    DiagramViewRecalc();
                    return;
                }
                diagram.EnableScrolling = true;
                // The current start is read before Auto resets the range, so the scroll position
                // survives a refresh.
                double oldMinValue = diagram.AxisX.Range.MinValueInternal;
                diagram.AxisX.Range.Auto = true;
                // X arguments are indexes 0 to Max, so Max + 0.5 shows every item; the window
                // never shows more than MaxXItems.
                double visibleRange = Math.Min(diagram.AxisX.Range.MaxValueInternal + 0.5, Settings.MaxXItems);
                double lastMinValue = Math.Max(-0.5, diagram.AxisX.Range.MaxValueInternal - visibleRange);
                // Keeps the old start unless it would scroll past the end: with Max 19 and
                // MaxXItems 10 the last start is 9, so an old start of 3 gives 3 to 13 and 15
                // gives 9 to 19.
                diagram.AxisX.Range.MinValueInternal = Math.Min(oldMinValue, lastMinValue);
                diagram.AxisX.Range.MaxValueInternal = diagram.AxisX.Range.MinValueInternal + visibleRange;
                return;
            }
            // Without scrolling the axis returns to an automatic full range.
            diagram.EnableScrolling = false;
            diagram.AxisX.Range.Auto = true;
        }
        #endregion
        #endregion
    }
}
