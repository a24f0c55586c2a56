/*
 * Manages how an OLAP chart highlights its series, reacts to settings changes, totals its measures
 * and builds its right-click menus. SeriesSetHighlight hides or restores a series' point values
 * and swaps its colours, markers and fills, keeping the hidden values in each point's
 * SeriesPointTag. OlapChartSettingsChangedEvent maps each changed setting to a resync routine,
 * wrapping layout changes in BeginInit/EndInit. InitMeasureSums fills the separate-axes flags, the
 * numeric cell count and the per-measure totals from fDataArray. The menu getters create each
 * popup menu and sub-item on first call and cache it in a field, so menu builders and event
 * handlers share the same instances.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraCharts;
using DevExpress.Data;
using System.Drawing;
using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FrameworkBase;
using System.Windows.Forms;
using OlapFramework.Olap.Metadata;
using OlapFramework.Data;
using OlapFormsFramework.Utils;
using DevExpress.XtraEditors;
using FormsFramework.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraBars;
using OlapFramework;
using OlapFormsFramework.Windows.Forms;
using OlapFramework.Olap;

namespace OlapFormsFramework.Windows.Forms.Grid.Charting
{
    public partial class OlapChart : ChartControl, IActionListener, IMultiLanguage
    {
        #region Methods

        /// <summary>
        /// Sets the highlight of the given chart part
        /// </summary>

        private void SeriesSetHighlight(Series aSeries, Boolean aHighlight)
        {
            // Only acts when the cell's highlight flag differs from the requested state, so asking
            // for the current state again is a no-op. Series without an SeriesTag tag are
            // never touched.
            SeriesTag olapChartCell = aSeries.Tag as SeriesTag;
            if (olapChartCell != null && olapChartCell.HighlightGet() != aHighlight)
            {
                foreach (SeriesPoint point in aSeries.Points)
                {
                    // Points with no tag are skipped entirely. Any non-null tag is cast to
                    // SeriesPointTag below, so other tag types would throw an
                    // InvalidCastException.
                    if (point.Tag == null)
                    {
                        continue;
                    }
                    if (aHighlight)
                    {
                        // Highlighting restores the values saved when the point was last hidden.
                        // Only the overlap of the two arrays is copied, so a saved array of 3
                        // against 2 current values restores just 2. If nothing was saved, the
                        // point keeps its current emptiness.
                        double[] oldValues = ((SeriesPointTag)point.Tag).ValuesOriginal;
                        if (oldValues != null)
                        {
                            for (int i = 0; i < point.Values.Length && i < oldValues.Length; i++)
                            {
                                point.Values[i] = oldValues[i];
                            }
                            point.IsEmpty = false;
                        }
                    }
                    else
                    {
                        // Unhighlighting saves a copy of the values before marking the point
                        // empty, so the data is hidden but can be restored. An already empty point
                        // is left alone, which keeps any earlier saved values from being
                        // overwritten.
                        if (!point.IsEmpty)
                        {
                            ((SeriesPointTag)point.Tag).ValuesOriginal = new Double[point.Values.Length];
                            point.Values.CopyTo(((SeriesPointTag)point.Tag).ValuesOriginal, 0);
                            point.IsEmpty = true;
                        }
                    }
                }
                // A highlighted series takes its cell colour; a dimmed series is drawn black.
                aSeries.View.Color = (aHighlight) ? olapChartCell.ColorGet() : Color.Black;
                PointSeriesView viewPoint = aSeries.View as PointSeriesView;
                if (viewPoint != null)
                {
                    // Point views switch between a circle when highlighted and a cross when
                    // dimmed.
                    viewPoint.PointMarkerOptions.Kind = aHighlight ? MarkerKind.Circle : MarkerKind.Cross;
                }
                LineSeriesView viewLine = aSeries.View as LineSeriesView;
                if (viewLine != null)
                {
                    // Line markers change only on highlight, picked by the cell's own chart type.
                    // Dimming leaves the line marker kind as it was, and chart types not listed
                    // keep their current marker.
                    if (aHighlight)
                    {
                        switch (olapChartCell.ChartTypeGet())
                        {
                            case OlapChartType.octLine:
                                viewLine.LineMarkerOptions.Kind = MarkerKind.Triangle;
                                break;
                            case OlapChartType.octStepLine:
                                viewLine.LineMarkerOptions.Kind = MarkerKind.Square;
                                break;
                            case OlapChartType.octSpline:
                                viewLine.LineMarkerOptions.Kind = MarkerKind.Diamond;
                                break;
                        }
                    }
                }
                BarSeriesView viewBar = aSeries.View as BarSeriesView;
                if (viewBar != null)
                {
                    if (aHighlight)
                    {
                        // Highlighted bars get a right-to-left gradient from the cell colour to a
                        // lighter shade of it.
                        viewBar.FillStyle.FillMode = FillMode.Gradient;
                        RectangleGradientFillOptions optionsBar = viewBar.FillStyle.Options as RectangleGradientFillOptions;
                        if (optionsBar != null)
                        {
                            optionsBar.GradientMode = RectangleGradientMode.RightToLeft;
                            optionsBar.Color2 = GradientUtils.LighterColorGet(olapChartCell.ColorGet());
                        }
                    }
                    else
                    {
                        // Dimmed bars switch to a diagonal-cross hatch with the cell colour as the
                        // second colour.
                        viewBar.FillStyle.FillMode = FillMode.Hatch;
                        HatchFillOptions HatchOptionsBar = viewBar.FillStyle.Options as HatchFillOptions;
                        if (HatchOptionsBar != null)
                        {
                            HatchOptionsBar.HatchStyle = System.Drawing.Drawing2D.HatchStyle.DiagonalCross;
                            HatchOptionsBar.Color2 = olapChartCell.ColorGet();
                        }
                    }
                }
                // Uses the chart's overall Type, not the cell's chart type, and covers both the 2D
                // and 3D full-stacked variants.
                Boolean stacked = (Type == OlapChartType.octFullStackedBar || Type == OlapChartType.octFullStackedArea || Type == OlapChartType.octFullStackedSplineArea);
                stacked = stacked || (Type == OlapChartType.octFullStackedBar3D || Type == OlapChartType.octFullStackedArea3D || Type == OlapChartType.octFullStackedSplineArea3D);

                AreaSeriesView viewArea = aSeries.View as AreaSeriesView;
                if (viewArea != null)
                {
                    viewArea.FillStyle.FillMode = aHighlight ? FillMode.Solid : FillMode.Hatch;
                    if (!stacked)
                    {
                        // Maps a transparency t to 259 - t, and applying it again gives back t for
                        // values 4 through 255. For example, 100 becomes 159 on one call and 100
                        // on the next. Full-stacked charts skip this step.
                        viewArea.Transparency = (byte)(259 - viewArea.Transparency);
                    }
                    if (!aHighlight)
                    {
                        HatchFillOptions optionsArea = viewArea.FillStyle.Options as HatchFillOptions;
                        if (optionsArea != null)
                        {
                            optionsArea.HatchStyle = System.Drawing.Drawing2D.HatchStyle.DiagonalCross;
                            optionsArea.Color2 = olapChartCell.ColorGet();
                        }
                    }
                    else
                    {
                        // On highlight, area series get a pentagon marker, and spline areas get a
                        // four-pointed star. Other types keep their marker.
                        switch (olapChartCell.ChartTypeGet())
                        {
                            case OlapChartType.octArea:
                                viewArea.MarkerOptions.Kind = MarkerKind.Pentagon;
                                break;
                            case OlapChartType.octSplineArea:
                                viewArea.MarkerOptions.Kind = MarkerKind.Star;
                                viewArea.MarkerOptions.StarPointCount = 4;
                                break;
                        }
                    }
                }
                // The guard above ensured the flag differed from aHighlight, so flipping it leaves
                // the flag equal to aHighlight.
                olapChartCell.HighlightSet(!olapChartCell.HighlightGet());
            }
        }

        /// <summary>
        /// Applies a changed chart setting to the chart
        /// </summary>

        private void OlapChartSettingsChangedEvent(OlapChartSettingsChanged aResult)
        {
            // Each setting triggers only the resync it needs. Several visual settings fall back to
            // a full DataSettingsInit. Values not listed do nothing.
            switch (aResult)
            {
                case OlapChartSettingsChanged.ocscChartTitle:
                    SyncTitle();
                    break;
                case OlapChartSettingsChanged.ocscChartBackColor:
                    SyncBackColor();
                    break;
                case OlapChartSettingsChanged.ocscPaneTitle:
                    // Pane titles are rebuilt, then Refresh forces a redraw so they show at once.
                    PaneTitlesPrepare();
                    this.Refresh();
                    break;
                case OlapChartSettingsChanged.ocscPaneBackColor:
                    DataSettingsInit();
                    break;
                case OlapChartSettingsChanged.ocscLegendShow:
                    // Legend visibility, automatic legend position, pane weights and pie layout
                    // are applied as one batch between BeginInit and EndInit. Auto position is
                    // re-evaluated only when the position setting is oclpAuto.
                    BeginInit();
                    Legend.Visible = fSettings.ShowLegend;
                    if (fSettings.LegendPosition == OlapChartLegendPosition.oclpAuto)
                    {
                        LegendPositionAutoSet();
                    }
                    PaneWeightsCalc();
                    PiesArrange();
                    EndInit();
                    // The scrolled diagram view is recalculated after the batch has ended, and
                    // only when both X scrolling and automatic scrolling are on.
                    if (fSettings.EnableXScrolling && fSettings.AutomaticScrolling)
                    {
                        DiagramViewRecalc();
                    }
                    break;
                case OlapChartSettingsChanged.ocscLegendPosition:
                    BeginInit();
                    LegendPositionUpdate();
                    PaneWeightsCalc();
                    EndInit();
                    if (fSettings.EnableXScrolling && fSettings.AutomaticScrolling)
                    {
                        DiagramViewRecalc();
                    }
                    break;
                case OlapChartSettingsChanged.ocscLegendFont:
                    LegendFontApply();
                    break;
                case OlapChartSettingsChanged.ocscLabelsShow:
                    DataSettingsInit();
                    break;
                case OlapChartSettingsChanged.ocscLabelsFont:
                    BeginInit();
                    foreach (Series iSeries in Series)
                    {
                        // A null LabelsFont leaves every series label font unchanged. Otherwise
                        // the font is rebuilt from the settings for each series.
                        if (fSettings.LabelsFont != null)
                        {
                            iSeries.Label.Font = FontFromFontClass(fSettings.LabelsFont);
                        }
                    }
                    EndInit();
                    break;
                case OlapChartSettingsChanged.ocscXAxisScrolling:
                    XScrollingSetup();
                    break;
                case OlapChartSettingsChanged.ocscXAxisFont:
                case OlapChartSettingsChanged.ocscXAxisOrientation:
                case OlapChartSettingsChanged.ocscMeasureLabels:
                case OlapChartSettingsChanged.ocscYAxis:
                    DataSettingsInit();
                    break;
                // These settings cause no immediate change to the chart here.
                case OlapChartSettingsChanged.ocscXAxisLabelsHeight:
                case OlapChartSettingsChanged.ocscMeasureDisplayPane:
                case OlapChartSettingsChanged.ocscMeasureChartType:
                case OlapChartSettingsChanged.ocscMeasureYAxis:
                    break;
                // ocscAll rebuilds the series through ResetSeries instead of syncing individual
                // settings.
                case OlapChartSettingsChanged.ocscAll:
                    ResetSeries();
                    break;
            }
        }

        /// <summary>
        /// Finds where the measures are placed and sums the values of all cells per measure
        /// </summary>

        private void InitMeasureSums(OlapDataGrid aGrid, OlapMeasureCollectionBase aMeasures)
        {
            // Walks only the first-child chain of the top header tree and stops at the first level
            // whose hierarchy name is "[Measures]". Measures placed on any other branch are not
            // detected. A match here sets fSeparateAxesRows.
            fSeparateAxesRows = false;
            OlapDataTree aTree = aGrid.HeaderTop;
            while (aTree.ChildrenCount > 0)
            {
                aTree = aTree.Children[0];
                if (aTree.NameHierchy == "[Measures]")
                {
                    fSeparateAxesRows = true;
                    break;
                }
            }
            // Same first-child walk over the left header tree; a "[Measures]" level there sets
            // fSeparateAxesColumns.
            fSeparateAxesColumns = false;
            aTree = aGrid.HeaderLeft;
            while (aTree.ChildrenCount > 0)
            {
                aTree = aTree.Children[0];
                if (aTree.NameHierchy == "[Measures]")
                {
                    fSeparateAxesColumns = true;
                    break;
                }
            }
            // The totals are rebuilt from scratch on each call. fDataItemsCount counts every
            // numeric cell, including cells whose measure is not found and so is not summed.
            fMeasures = new Dictionary<string, MeasureInfo>();
            fDataItemsCount = 0;
            for (int i = 0; i < fDataArray.RowsCount; i++)
            {
                for (int j = 0; j < fDataArray.ColumnsCount; j++)
                {
                    OlapDataItem aItem = fDataArray[i, j];
                    if (aItem != null && aItem.State == OlapDataItemState.odisNumber)
                    {
                        fDataItemsCount++;
                        // A null measure collection, or an ID that does not resolve to an
                        // OlapMeasureObjectBase, leaves the cell out of every total.
                        OlapMeasureObjectBase aMeasureObject = (aMeasures != null) ? aMeasures[aItem.MeasureID] as OlapMeasureObjectBase : null;
                        if (aMeasureObject != null)
                        {
                            // Each measure gets one MeasureInfo, created from the first cell that
                            // carries that measure ID.
                            if (!fMeasures.ContainsKey((aMeasureObject).ID))
                            {
                                fMeasures.Add(aMeasureObject.ID, new MeasureInfo(aMeasureObject.ID, aMeasureObject.FormatString));
                            }
                            // Each numeric value is converted to decimal and passed to its
                            // measure's Sum. Two cells of 2.5 and 4 with the same measure ID reach
                            // one MeasureInfo, for a total of 6.5.
                            fMeasures[aMeasureObject.ID].Sum((decimal)aItem.Value);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Creates a disabled "no actions" placeholder on first call and returns the same item
        /// afterwards. The chart menu's Actions sub-menu holds this instance.
        /// </summary>
        private AdvancedBarButtonItem GetBarActionNoActions()
        {
            if (fNoActionsItem == null)
            {
                fNoActionsItem = BarManagerHolder.AdvancedBarButtonItemCreate();
                fNoActionsItem.Name = "NoActions";
                fNoActionsItem.Enabled = false;
                fNoActionsItem.ResourceID = "Common_PopUpMenu_NoActions";
            }
            return fNoActionsItem;
        }


        /// <summary>
        /// A second, separate placeholder instance, held by the Actions sub-menu of the tree-list
        /// menu. The two menus do not share one item.
        /// </summary>
        private AdvancedBarButtonItem GetBarActionNoActions2()
        {
            if (fNoActionsItem2 == null)
            {
                fNoActionsItem2 = BarManagerHolder.AdvancedBarButtonItemCreate();
                fNoActionsItem2.Name = "NoActions";
                fNoActionsItem2.Enabled = false;
                fNoActionsItem2.ResourceID = "Common_PopUpMenu_NoActions";
            }
            return fNoActionsItem2;
        }


        /// <summary>
        /// Because creation is guarded, the CloseUp and Popup handlers are attached only once. Each
        /// close makes the placeholder visible again, and each popup lets ActionMgrSubMenuShow fill
        /// the sub-menu.
        /// </summary>
        private AdvancedBarSubItem GetBASISeriesActions()
        {
            if (fActionsSubItem == null)
            {
                fActionsSubItem = BarManagerHolder.AdvancedBarSubItemCreate();
                fActionsSubItem.ResourceID = "Common_PopUpMenu_Actions";
                fActionsSubItem.CloseUp += new EventHandler(delegate(object sender, EventArgs e)
                {
                    GetBarActionNoActions().Visibility = BarItemVisibility.Always;
                });
                fActionsSubItem.Popup += new EventHandler(ActionMgrSubMenuShow);
            }
            return fActionsSubItem;
        }


        /// <summary>
        /// Created empty on first call; its drill-by entries are added by the chart menu builder
        /// only when point actions are enabled outside view mode.
        /// </summary>
        private AdvancedBarSubItem GetBASISeriesDrillBy()
        {
            if (fDrillBySubItem == null)
            {
                fDrillBySubItem = BarManagerHolder.AdvancedBarSubItemCreate();
                fDrillBySubItem.ResourceID = "OlapChart_PopUpMenu_DrillBy";
            }
            return fDrillBySubItem;
        }


        /// <summary>
        /// Lazily created, empty sub-menu, filled by the chart menu builder under the same
        /// conditions as the drill-by sub-menu.
        /// </summary>
        private AdvancedBarSubItem GetBASISeriesDrillByOnNewPage()
        {
            if (fDrillByOnNewPageSubItem == null)
            {
                fDrillByOnNewPageSubItem = BarManagerHolder.AdvancedBarSubItemCreate();
                fDrillByOnNewPageSubItem.ResourceID = "Common_PopUpMenu_DrillByOnNewPage";
            }
            return fDrillByOnNewPageSubItem;
        }


        /// <summary>
        /// Points counterpart of the Actions sub-menu, with the drill show and hide handlers
        /// attached once at creation.
        /// </summary>
        private AdvancedBarSubItem GetBASIPointsActions()
        {
            if (fPointsActionsSubItem == null)
            {
                fPointsActionsSubItem = BarManagerHolder.AdvancedBarSubItemCreate();
                fPointsActionsSubItem.ResourceID = "Common_PopUpMenu_Actions";
                fPointsActionsSubItem.CloseUp += new EventHandler(ActionMgrDrillSubMenuHide);
                fPointsActionsSubItem.Popup += new EventHandler(ActionMgrDrillSubMenuShow);
            }
            return fPointsActionsSubItem;
        }


        /// <summary>
        /// Lazily created sub-menu for drill-by entries in the tree-list menu.
        /// </summary>
        private AdvancedBarSubItem GetBASIPointsDrillBy()
        {
            if (fPointsDrillBySubItem == null)
            {
                fPointsDrillBySubItem = BarManagerHolder.AdvancedBarSubItemCreate();
                fPointsDrillBySubItem.ResourceID = "OlapChart_PopUpMenu_DrillBy";
            }
            return fPointsDrillBySubItem;
        }


        /// <summary>
        /// Lazily created sub-menu for drill-by-on-new-page entries in the tree-list menu.
        /// </summary>
        private AdvancedBarSubItem GetBASIPointsDrillByOnNewPage()
        {
            if (fPointsDrillByOnNewPageSubItem == null)
            {
                fPointsDrillByOnNewPageSubItem = BarManagerHolder.AdvancedBarSubItemCreate();
                fPointsDrillByOnNewPageSubItem.ResourceID = "Common_PopUpMenu_DrillByOnNewPage";
            }
            return fPointsDrillByOnNewPageSubItem;
        }


        /// <summary>
        /// True when the chart's current Type and Argument put the argument on the columns.
        /// </summary>
        private Boolean IsInHeaders()
        {
            return IsColumnsArgumentGet(Type, Argument);
        }

        /// <summary>
        /// Zooming is enabled only when settings exist and X scrolling is on. A null fSettings
        /// gives false.
        /// </summary>
        private Boolean IsZoomActionEnabled()
        {
            if (fSettings != null)
            {
                return fSettings.EnableXScrolling;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Built once and cached. fPointActionsEnabled and IsViewMode are read only on this first
        /// build, so later changes to them do not affect the menu.
        /// </summary>
        private PopupMenu GetPopUpMenuChart()
        {
            if (fChartPopupMenu == null)
            {
                // Items are added in display order. Each BeginGroup draws a separator above that
                // item.
                fChartPopupMenu = new PopupMenu(BarManager);
                fChartPopupMenu.AddItem(GetBASISeriesDrillBy());
                // When point actions are disabled or the chart is in view mode, the drill-by
                // sub-menus are still added but stay empty.
                if (fPointActionsEnabled && !IsViewMode)
                {
                    // The handler reads fToolTipItem at click time, not when the menu is
                    // built.
                    ControlUtils.BSIDrillByCreate(GetBASISeriesDrillBy(), EventDrillByRequiredRaise(), (sender, e) => EventGridActionRaise(fToolTipItem, ACTION_DRILL_BY, e.Item.Tag), BarManagerHolder);
                }
                fChartPopupMenu.AddItem(GetBASISeriesDrillByOnNewPage());
                if (fPointActionsEnabled && !IsViewMode)
                {
                    ControlUtils.BSIDrillByCreate(GetBASISeriesDrillByOnNewPage(), EventDrillByRequiredRaise(), (sender, e) => EventGridActionRaise(fToolTipItem, ACTION_DRILL_BY_ON_NEW_PAGE, e.Item.Tag), BarManagerHolder);
                }
                fChartPopupMenu.AddItem(BarButtonItemCreate(ACTION_DRILL_UP,
                                                          "OlapChart_PopUpMenu_DrillUp")).BeginGroup = true;
                fChartPopupMenu.AddItem(BarButtonItemCreate(ACTION_DRILL_DOWN,
                                                          "OlapChart_PopUpMenu_DrillDown"));
                fChartPopupMenu.AddItem(BarButtonItemCreate(ACTION_DRILLTHROUGH,
                                                                    "OlapChart_PopUpMenu_Drillthrough",
                                                                    ChartImage.pr)).BeginGroup = true;
                // The placeholder goes into the Actions sub-menu at build time. The sub-menu's
                // CloseUp handler makes it visible again after each use.
                fChartPopupMenu.AddItem(GetBASISeriesActions());
                GetBASISeriesActions().AddItem(GetBarActionNoActions());
                // The link returned by AddItem is kept in fHideSeriesLink, so this hide/show entry
                // can be reached after the menu is built.
                fHideSeriesLink = fChartPopupMenu.AddItem(BarButtonItemCreate(ACTION_HIDE_SHOW_SERIES,
                                                                    "OlapChart_PopUpMenu_HideSeries", ChartImage.none));
                fHideSeriesLink.BeginGroup = true;
                fChartPopupMenu.AddItem(BarButtonItemCreate(ACTION_EXPORT_OPEN_XML_EXCEL,
                                                                    "OlapChart_PopUpMenu_ExportToOpenXmlExcel",
                                                                   ChartImage.up1)).BeginGroup = true;
                fChartPopupMenu.AddItem(BarButtonItemCreate(ACTION_EXPORT_PNG,
                                                                    "OlapChart_PopUpMenu_ExportPNG",
                                                                    ChartImage.pp));
                fChartPopupMenu.AddItem(BarButtonItemCreate(ACTION_PRINT,
                                                                    "OlapChart_PopUpMenu_Print",
                                                                    ChartImage.print)).BeginGroup = true;
            }
            return fChartPopupMenu;
        }

        /// <summary>
        /// Returns the cached print image, which may be null.
        /// </summary>
        private System.Drawing.Image GetViewImage()
        {
            return fPrintImage;
        }

        /// <summary>
        /// The chart takes ownership of the new image. The previous one is disposed before
        /// replacement, and the last one is disposed in Dispose.
        /// </summary>
        private void SetViewImage(Image aNewValue)
        {
            if (fPrintImage != null)
            { fPrintImage.Dispose(); }
            fPrintImage = aNewValue;
        }

        /// <summary>
        /// Built once and cached like the chart menu, so fPointActionsEnabled and IsViewMode are
        /// read only at the first build.
        /// </summary>
        private PopupMenu GetPopUpMenuTreeList()
        {
            if (fSeriesPopupMenu == null)
            {
                fSeriesPopupMenu = new PopupMenu(BarManager);
                fSeriesPopupMenu.AddItem(BarButtonItemCreate(ACTION_EXPAND,
                                                          "OlapChart_PopUpMenu_Expand", ChartImage.up));
                fSeriesPopupMenu.AddItem(BarButtonItemCreate(ACTION_COLLAPSE,
                                                          "OlapChart_PopUpMenu_Collapse", ChartImage.cp));
                fSeriesPopupMenu.AddItem(GetBASIPointsDrillBy()).BeginGroup = true;
                if (fPointActionsEnabled && !IsViewMode)
                {
                    // fActionMember is read when the item is clicked.
                    ControlUtils.BSIDrillByCreate(GetBASIPointsDrillBy(), EventDrillByRequiredRaise(), (sender, e) => EventGridTreeActionRaise(fActionMember, ACTION_DRILL_BY, e.Item.Tag), BarManagerHolder);
                }
                fSeriesPopupMenu.AddItem(GetBASIPointsDrillByOnNewPage());
                if (fPointActionsEnabled && !IsViewMode)
                {
                    // In this menu, drill-by-on-new-page clicks go to DrillthroughItemClick rather
                    // than to a lambda that raises a tree action.
                    ControlUtils.BSIDrillByCreate(GetBASIPointsDrillByOnNewPage(), EventDrillByRequiredRaise(), new ItemClickEventHandler(DrillthroughItemClick), BarManagerHolder);
                }
                fSeriesPopupMenu.AddItem(BarButtonItemCreate(ACTION_DRILL_UP,
                                                                    "OlapChart_PopUpMenu_DrillUp")).BeginGroup = true;
                fSeriesPopupMenu.AddItem(BarButtonItemCreate(ACTION_DRILL_DOWN,
                                                                    "OlapChart_PopUpMenu_DrillDown"));
                fSeriesPopupMenu.AddItem(BarButtonItemCreate(ACTION_HIDE_ITEM,
                                                                    "OlapChart_PopUpMenu_HideItems")).BeginGroup = true;
                fSeriesPopupMenu.AddItem(BarButtonItemCreate(ACTION_HIDE_SIBLINGS,
                                                                    "OlapChart_PopUpMenu_HideSiblings"));
                fSeriesPopupMenu.AddItem(BarButtonItemCreate(ACTION_SHOW_ALL_CHILDREN,
                                                                    "OlapChart_PopUpMenu_ShowAllChildren"));
                fSeriesPopupMenu.AddItem(GetBASIPointsActions()).BeginGroup = true;
                // Uses the second placeholder, so this sub-menu has its own item, separate from
                // the chart menu's.
                GetBASIPointsActions().AddItem(GetBarActionNoActions2());
                // The hide/show link for this menu is kept in fHideSeriesCellsLink, separate from
                // the chart menu's link.
                fHideSeriesCellsLink = fSeriesPopupMenu.AddItem(BarButtonItemCreate(ACTION_HIDE_SHOW_SERIES,
                                                                    "OlapChart_PopUpMenu_HideSeries", ChartImage.none));
                fHideSeriesCellsLink.BeginGroup = true;
                fSeriesPopupMenu.AddItem(BarButtonItemCreate(ACTION_EXPORT_OPEN_XML_EXCEL,
                                                                    "OlapChart_PopUpMenu_ExportToOpenXmlExcel",
                                                                   ChartImage.up1)).BeginGroup = true;
                fSeriesPopupMenu.AddItem(BarButtonItemCreate(ACTION_EXPORT_PNG,
                                                                    "OlapChart_PopUpMenu_ExportPNG",
                                                                    ChartImage.pp));
                fSeriesPopupMenu.AddItem(BarButtonItemCreate(ACTION_PRINT,
                                                                    "OlapChart_PopUpMenu_Print",
                                                                    ChartImage.print)).BeginGroup = true;
            }
            return fSeriesPopupMenu;
        }

        /// <summary>
        /// The title docks to the left when Rotate is set and to the bottom otherwise. It uses an
        /// 8-point font in the default title font's family.
        /// </summary>
        private SeriesTitle CreateSeriesTitle()
        {
            SeriesTitle s_title = new SeriesTitle();
            s_title.Dock = (Rotate) ? ChartTitleDockStyle.Left : ChartTitleDockStyle.Bottom;
            s_title.Font = new Font(s_title.Font.FontFamily, 8f);
            s_title.Text = "{S}";
            return s_title;
        }

        /// <summary>
        /// Managed resources are released only when aDisposing is true. base.Dispose sits in
        /// finally, so it runs even if one of the releases throws.
        /// </summary>
        protected override void Dispose(bool aDisposing)
        {
            try
            {
                if (aDisposing)
                {
                    // fToolTipController is disposed without a null check, unlike the fields that
                    // follow.
                    fToolTipController.Dispose();
                    if (fPrintImage != null)
                    { fPrintImage.Dispose(); }
                    if (fBarManagerHolder != null)
                    {
                        ((IDisposable)fBarManagerHolder).Dispose();
                    }
                    if (fDrillByMenu != null)
                    {
                        ((IDisposable)fDrillByMenu).Dispose();
                    }
                }
            }
            finally
            {
                base.Dispose(aDisposing);
            }
        }

        #endregion
    }
}
