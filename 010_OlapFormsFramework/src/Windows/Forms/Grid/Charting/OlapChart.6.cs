using System;
using System.Collections.Generic;
using DevExpress.XtraCharts;
using DevExpress.Data;
using System.Drawing;
using DevExpress.XtraPrinting;
using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FrameworkBase;
using System.Windows.Forms;
using OlapFramework.Olap.Metadata;
using OlapFramework.Data;
using OlapFormsFramework.Utils;
using OlapFormsFramework.Windows.Forms.Common.Forms;
using DevExpress.XtraCharts.Printing;
using FormsFramework.Windows.Forms.Documents;
using DevExpress.XtraEditors;
using FormsFramework.Windows.Forms.Documents.Forms.Editors;
using FormsFramework.Windows.Forms.Documents.Forms.Browsers;
using FormsFramework.Windows.Forms;
using OlapFormsFramework.Data;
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
            // for the current state again is a no-op. Series without an OlapChartCell tag are
            // never touched.
            OlapChartCell olapChartCell = aSeries.Tag as OlapChartCell;
            if (olapChartCell != null && olapChartCell.IsHighlightingCell() != aHighlight)
            {
                // Un-highlighting saves each point's values into its tag and blanks the point.
                // Highlighting writes the saved values back. Points without a tag are left alone.
                foreach (SeriesPoint point in aSeries.Points)
                {
                    if (point.Tag == null)
                    {
                        continue;
                    }
                    if (aHighlight)
                    {
                        double[] oldValues = ((OlapChartTag)point.Tag).ValuesOriginal;
                        if (oldValues != null)
                        {
                            // Copies only as many values as both arrays hold, so a length mismatch
                            // leaves the extra values unchanged.
                            for (int i = 0; i < point.Values.Length && i < oldValues.Length; i++)
                            {
                                point.Values[i] = oldValues[i];
                            }
                            point.IsEmpty = false;
                        }
                    }
                    else
                    {
                        // Only points that are still visible are saved. A point that was already
                        // empty keeps any earlier saved values, and if it has none it stays empty
                        // when highlighted again.
                        if (!point.IsEmpty)
                        {
                            ((OlapChartTag)point.Tag).ValuesOriginal = new Double[point.Values.Length];
                            point.Values.CopyTo(((OlapChartTag)point.Tag).ValuesOriginal, 0);
                            point.IsEmpty = true;
                        }
                    }
                }
                // Series that are not highlighted are drawn in black.
                aSeries.View.Color = (aHighlight) ? olapChartCell.GetHighlightColor() : Color.Black;
                PointSeriesView viewPoint = aSeries.View as PointSeriesView;
                if (viewPoint != null)
                {
                    viewPoint.PointMarkerOptions.Kind = aHighlight ? MarkerKind.Circle : MarkerKind.Cross;
                }
                LineSeriesView viewLine = aSeries.View as LineSeriesView;
                if (viewLine != null)
                {
                    if (aHighlight)
                    {
                        // Only line, step line and spline get a distinct marker. Other types keep
                        // their marker, and un-highlighting never resets it.
                        switch (olapChartCell.GetChartType())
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
                        viewBar.FillStyle.FillMode = FillMode.Gradient;
                        // The gradient colour is set only when the fill options really are
                        // rectangle gradient options. Otherwise only the fill mode changes.
                        RectangleGradientFillOptions optionsBar = viewBar.FillStyle.Options as RectangleGradientFillOptions;
                        if (optionsBar != null)
                        {
                            optionsBar.GradientMode = RectangleGradientMode.RightToLeft;
                            optionsBar.Color2 = GradientUtils.LighterColorGet(olapChartCell.GetHighlightColor());
                        }
                    }
                    else
                    {
                        viewBar.FillStyle.FillMode = FillMode.Hatch;
                        HatchFillOptions HatchOptionsBar = viewBar.FillStyle.Options as HatchFillOptions;
                        if (HatchOptionsBar != null)
                        {
                            HatchOptionsBar.HatchStyle = System.Drawing.Drawing2D.HatchStyle.DiagonalCross;
                            HatchOptionsBar.Color2 = olapChartCell.GetHighlightColor();
                        }
                    }
                }
                // Uses the chart's own Type, not the cell's chart type, so the transparency flip
                // depends on the whole chart being full-stacked.
                Boolean stacked = (Type == OlapChartType.octFullStackedBar || Type == OlapChartType.octFullStackedArea || Type == OlapChartType.octFullStackedSplineArea);
                stacked = stacked || (Type == OlapChartType.octFullStackedBar3D || Type == OlapChartType.octFullStackedArea3D || Type == OlapChartType.octFullStackedSplineArea3D);

                AreaSeriesView viewArea = aSeries.View as AreaSeriesView;
                if (viewArea != null)
                {
                    viewArea.FillStyle.FillMode = aHighlight ? FillMode.Solid : FillMode.Hatch;
                    if (!stacked)
                    {
                        // Flips the transparency between t and 259 - t, wrapping modulo 256 in the
                        // default unchecked context. For example 0 becomes 3, 3 becomes 0, and 100
                        // becomes 159. Doing it twice restores the original value, so highlight
                        // and un-highlight must stay paired. Full-stacked charts skip this step.
                        viewArea.Transparency = (byte)(259 - viewArea.Transparency);
                    }
                    if (!aHighlight)
                    {
                        HatchFillOptions optionsArea = viewArea.FillStyle.Options as HatchFillOptions;
                        if (optionsArea != null)
                        {
                            optionsArea.HatchStyle = System.Drawing.Drawing2D.HatchStyle.DiagonalCross;
                            optionsArea.Color2 = olapChartCell.GetHighlightColor();
                        }
                    }
                    else
                    {
                        // Only plain and spline areas get a highlight marker. Other area types
                        // keep theirs.
                        switch (olapChartCell.GetChartType())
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
                // The guard above ensures the flag differs from aHighlight, so toggling it leaves
                // it equal to aHighlight.
                olapChartCell.SetHighlightingCell(!olapChartCell.IsHighlightingCell());
            }
        }

        /// <summary>
        /// Applies a changed chart setting to the chart
        /// </summary>

        private void OlapChartSettingsChangedEvent(OlapChartSettingsChanged aResult)
        {
            switch (aResult)
            {
                case OlapChartSettingsChanged.ocscChartTitle:
                    ChartTitleUpdate();
                    break;
                case OlapChartSettingsChanged.ocscChartBackColor:
                    SetBackColor();
                    break;
                case OlapChartSettingsChanged.ocscPaneTitle:
                    PaneTitleUpdate();
                    // The pane title is redrawn at once rather than waiting for the next paint.
                    this.Refresh();
                    break;
                case OlapChartSettingsChanged.ocscPaneBackColor:
                    SetAppearance();
                    break;
                case OlapChartSettingsChanged.ocscLegendShow:
                    // BeginInit and EndInit batch the legend and diagram changes into one layout
                    // pass.
                    BeginInit();
                    Legend.Visible = mSettings.ShowLegend;
                    if (mSettings.LegendPosition == OlapChartLegendPosition.oclpAuto)
                    {
                        SetLegendPositionAuto();
                    }
                    UpdateChartArea();
                    SetDiagramPN();
                    EndInit();
                    // The scroll range is recomputed after EndInit because showing or hiding the
                    // legend changes the plot area.
                    if (mSettings.EnableXScrolling && mSettings.AutomaticScrolling)
                    {
                        Range();
                    }
                    break;
                case OlapChartSettingsChanged.ocscLegendPosition:
                    BeginInit();
                    SetLegendPosition();
                    UpdateChartArea();
                    EndInit();
                    if (mSettings.EnableXScrolling && mSettings.AutomaticScrolling)
                    {
                        Range();
                    }
                    break;
                case OlapChartSettingsChanged.ocscLegendFont:
                    SetLegendFont();
                    break;
                case OlapChartSettingsChanged.ocscLabelsShow:
                    SetAppearance();
                    break;
                case OlapChartSettingsChanged.ocscLabelsFont:
                    BeginInit();
                    foreach (Series iSeries in Series)
                    {
                        // A null labels font leaves every series label font unchanged.
                        if (mSettings.LabelsFont != null)
                        {
                            iSeries.Label.Font = GetFontPN(mSettings.LabelsFont);
                        }
                    }
                    EndInit();
                    break;
                case OlapChartSettingsChanged.ocscXAxisScrolling:
                    XAxisScrollingUpdate();
                    break;
                case OlapChartSettingsChanged.ocscXAxisFont:
                case OlapChartSettingsChanged.ocscXAxisOrientation:
                case OlapChartSettingsChanged.ocscMeasureLabels:
                case OlapChartSettingsChanged.ocscYAxis:
                    SetAppearance();
                    break;
                // These settings need no immediate chart update here.
                case OlapChartSettingsChanged.ocscXAxisLabelsHeight:
                case OlapChartSettingsChanged.ocscMeasureDisplayPane:
                case OlapChartSettingsChanged.ocscMeasureChartType:
                case OlapChartSettingsChanged.ocscMeasureYAxis:
                    break;
                case OlapChartSettingsChanged.ocscAll:
                    // Reapplies every setting, for changes that affect the whole chart.
                    SettingsToChart();
                    break;
            }
        }

        /// <summary>
        /// Finds where the measures are placed and sums the values of all cells per measure
        /// </summary>

        private void InitMeasureSums(OlapDataGrid aGrid, OlapMeasureCollectionBase aMeasures)
        {
            mMeasureHeaderTop = false;
            OlapDataTree aTree = aGrid.HeaderTop;
            // Follows only the first child at each level. Measures are found only when they lie on
            // that first-child path, and the name must equal "[Measures]" exactly.
            while (aTree.ChildrenCount > 0)
            {
                aTree = aTree.Children[0];
                if (aTree.NameHierchy == "[Measures]")
                {
                    mMeasureHeaderTop = true;
                    break;
                }
            }
            mMeasureHeaderLeft = false;
            aTree = aGrid.HeaderLeft;
            while (aTree.ChildrenCount > 0)
            {
                aTree = aTree.Children[0];
                if (aTree.NameHierchy == "[Measures]")
                {
                    mMeasureHeaderLeft = true;
                    break;
                }
            }
            // Rebuilt from scratch on each call, so earlier sums are dropped.
            mMeasureSums = new Dictionary<string, MeasureSum>();
            mMeasureSumCount = 0;
            for (int i = 0; i < mCellSet.RowsCount; i++)
            {
                for (int j = 0; j < mCellSet.ColumnsCount; j++)
                {
                    OlapDataItem aItem = mCellSet[i, j];
                    if (aItem != null && aItem.State == OlapDataItemState.odisNumber)
                    {
                        // Counts every cell in the OK state, including cells whose measure is
                        // unknown or when aMeasures is null. The count can therefore exceed the
                        // number of values actually summed.
                        mMeasureSumCount++;
                        OlapMeasureObjectBase aMeasureObject = (aMeasures != null) ? aMeasures[aItem.MeasureID] as OlapMeasureObjectBase : null;
                        if (aMeasureObject != null)
                        {
                            // Each measure gets one MeasureSum, created from the first cell that
                            // carries that measure ID.
                            if (!mMeasureSums.ContainsKey((aMeasureObject).ID))
                            {
                                mMeasureSums.Add(aMeasureObject.ID, new MeasureSum(aMeasureObject.ID, aMeasureObject.FormatString));
                            }
                            mMeasureSums[aMeasureObject.ID].Sum((decimal)aItem.Value);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Lazily created, disabled placeholder shown when the series actions submenu has nothing
        /// else.
        /// </summary>
        private AdvancedBarButtonItem GetBarActionNoActions()
        {
            if (mBarActionNoActions == null)
            {
                mBarActionNoActions = BarManagerHolder.AdvancedBarButtonItemCreate();
                mBarActionNoActions.Name = "NoActions";
                mBarActionNoActions.Enabled = false;
                mBarActionNoActions.ResourceID = "Common_PopUpMenu_NoActions";
            }
            return mBarActionNoActions;
        }


        /// <summary>
        /// A separate placeholder instance for the points actions submenu. The series submenu uses
        /// GetBarActionNoActions.
        /// </summary>
        private AdvancedBarButtonItem GetBarActionNoActions2()
        {
            if (mBarActionNoActions2 == null)
            {
                mBarActionNoActions2 = BarManagerHolder.AdvancedBarButtonItemCreate();
                mBarActionNoActions2.Name = "NoActions";
                mBarActionNoActions2.Enabled = false;
                mBarActionNoActions2.ResourceID = "Common_PopUpMenu_NoActions";
            }
            return mBarActionNoActions2;
        }


        private AdvancedBarSubItem GetBASISeriesActions()
        {
            if (mBASISeriesActions == null)
            {
                mBASISeriesActions = BarManagerHolder.AdvancedBarSubItemCreate();
                mBASISeriesActions.ResourceID = "Common_PopUpMenu_Actions";
                mBASISeriesActions.CloseUp += new EventHandler(delegate(object sender, EventArgs e)
                {
                    // Each close makes the placeholder visible again.
                    GetBarActionNoActions().Visibility = BarItemVisibility.Always;
                });
                mBASISeriesActions.Popup += new EventHandler(BASISeriesActions_Popup);
            }
            return mBASISeriesActions;
        }


        private AdvancedBarSubItem GetBASISeriesDrillBy()
        {
            if (mBASISeriesDrillBy == null)
            {
                mBASISeriesDrillBy = BarManagerHolder.AdvancedBarSubItemCreate();
                mBASISeriesDrillBy.ResourceID = "OlapChart_PopUpMenu_DrillBy";
            }
            return mBASISeriesDrillBy;
        }


        private AdvancedBarSubItem GetBASISeriesDrillByOnNewPage()
        {
            if (mBASISeriesDrillByOnNewPage == null)
            {
                mBASISeriesDrillByOnNewPage = BarManagerHolder.AdvancedBarSubItemCreate();
                mBASISeriesDrillByOnNewPage.ResourceID = "Common_PopUpMenu_DrillByOnNewPage";
            }
            return mBASISeriesDrillByOnNewPage;
        }


        private AdvancedBarSubItem GetBASIPointsActions()
        {
            if (mBASIPointsActions == null)
            {
                mBASIPointsActions = BarManagerHolder.AdvancedBarSubItemCreate();
                mBASIPointsActions.ResourceID = "Common_PopUpMenu_Actions";
                mBASIPointsActions.CloseUp += new EventHandler(EventToDo);
                mBASIPointsActions.Popup += new EventHandler(BASIPointsActions_Popup);
            }
            return mBASIPointsActions;
        }


        private AdvancedBarSubItem GetBASIPointsDrillBy()
        {
            if (mBASIPointsDrillBy == null)
            {
                mBASIPointsDrillBy = BarManagerHolder.AdvancedBarSubItemCreate();
                mBASIPointsDrillBy.ResourceID = "OlapChart_PopUpMenu_DrillBy";
            }
            return mBASIPointsDrillBy;
        }


        private AdvancedBarSubItem GetBASIPointsDrillByOnNewPage()
        {
            if (mBASIPointsDrillByOnNewPage == null)
            {
                mBASIPointsDrillByOnNewPage = BarManagerHolder.AdvancedBarSubItemCreate();
                mBASIPointsDrillByOnNewPage.ResourceID = "Common_PopUpMenu_DrillByOnNewPage";
            }
            return mBASIPointsDrillByOnNewPage;
        }


        private Boolean IsInHeaders()
        {
            return IsColumnsArgumentGet(Type, Argument);
        }

        /// <summary>
        /// Scrolling counts as disabled when no settings are assigned.
        /// </summary>
        private Boolean IsZoomActionEnabled()
        {
            if (mSettings != null)
            {
                return mSettings.EnableXScrolling;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Built once and cached. mDisplayActionsInChart and IsViewMode are read only on this first
        /// build, so later changes to them do not affect the menu.
        /// </summary>
        private PopupMenu GetPopUpMenuChart()
        {
            if (mPopUpMenuChart == null)
            {
                mPopUpMenuChart = new PopupMenu(BarManager);
                mPopUpMenuChart.AddItem(GetBASISeriesDrillBy());
                // The drill-by submenus are filled only when actions are shown and the control is
                // not in view mode. Otherwise they stay empty.
                if (mDisplayActionsInChart && !IsViewMode)
                {
                    // The handler reads mSeriesActionsToolTip at click time, not when the menu is
                    // built.
                    ControlUtils.BSIDrillByCreate(GetBASISeriesDrillBy(), GetConnection(), (sender, e) => DrillBy(mSeriesActionsToolTip, ACTION_DRILL_BY, e.Item.Tag), BarManagerHolder);
                }
                mPopUpMenuChart.AddItem(GetBASISeriesDrillByOnNewPage());
                if (mDisplayActionsInChart && !IsViewMode)
                {
                    ControlUtils.BSIDrillByCreate(GetBASISeriesDrillByOnNewPage(), GetConnection(), (sender, e) => DrillBy(mSeriesActionsToolTip, ACTION_DRILL_BY_ON_NEW_PAGE, e.Item.Tag), BarManagerHolder);
                }
                mPopUpMenuChart.AddItem(GetBarActionDisplayHtml(ACTION_DRILL_UP,
                                                          "OlapChart_PopUpMenu_DrillUp")).BeginGroup = true;
                mPopUpMenuChart.AddItem(GetBarActionDisplayHtml(ACTION_DRILL_DOWN,
                                                          "OlapChart_PopUpMenu_DrillDown"));
                mPopUpMenuChart.AddItem(GetBarActionDrillThrough(ACTION_DRILLTHROUGH,
                                                                    "OlapChart_PopUpMenu_Drillthrough",
                                                                    ImageIndexesEnum.iieDrillthrough)).BeginGroup = true;
                mPopUpMenuChart.AddItem(GetBASISeriesActions());
                GetBASISeriesActions().AddItem(GetBarActionNoActions());
                // The hide/show series item is kept in a field so it can be reached after the menu
                // is built.
                mBarItemActionsPopUp = mPopUpMenuChart.AddItem(GetBarActionDrillThrough(ACTION_HIDE_SHOW_SERIES,
                                                                    "OlapChart_PopUpMenu_HideSeries", ImageIndexesEnum.iieNone));
                mBarItemActionsPopUp.BeginGroup = true;
                mPopUpMenuChart.AddItem(GetBarActionDrillThrough(ACTION_EXPORT_OPEN_XML_EXCEL,
                                                                    "OlapChart_PopUpMenu_ExportToOpenXmlExcel",
                                                                   ImageIndexesEnum.iieExportExcel)).BeginGroup = true;
                mPopUpMenuChart.AddItem(GetBarActionDrillThrough(ACTION_EXPORT_PNG,
                                                                    "OlapChart_PopUpMenu_ExportPNG",
                                                                    ImageIndexesEnum.iiePNGExport));
                mPopUpMenuChart.AddItem(GetBarActionDrillThrough(ACTION_PRINT,
                                                                    "OlapChart_PopUpMenu_Print",
                                                                    ImageIndexesEnum.iiePrint)).BeginGroup = true;
            }
            return mPopUpMenuChart;
        }

        private System.Drawing.Image GetViewImage()
        {
            return mImageView;
        }

        /// <summary>
        /// Takes ownership of the new image and disposes the previous one. Passing the image
        /// already held would dispose it.
        /// </summary>
        private void SetViewImage(Image aNewValue)
        {
            if (mImageView != null)
            { mImageView.Dispose(); }
            mImageView = aNewValue;
        }

        /// <summary>
        /// Menu for the headers tree. It is also built once, so the same first-build rules apply.
        /// </summary>
        private PopupMenu GetPopUpMenuTreeList()
        {
            if (mPopUpMenuTreeList == null)
            {
                mPopUpMenuTreeList = new PopupMenu(BarManager);
                mPopUpMenuTreeList.AddItem(GetBarActionDrillThrough(ACTION_EXPAND,
                                                          "OlapChart_PopUpMenu_Expand", ImageIndexesEnum.iieExpand));
                mPopUpMenuTreeList.AddItem(GetBarActionDrillThrough(ACTION_COLLAPSE,
                                                          "OlapChart_PopUpMenu_Collapse", ImageIndexesEnum.iieCollapse));
                mPopUpMenuTreeList.AddItem(GetBASIPointsDrillBy()).BeginGroup = true;
                if (mDisplayActionsInChart && !IsViewMode)
                {
                    // mHeaderActionsNode is read when the item is clicked.
                    ControlUtils.BSIDrillByCreate(GetBASIPointsDrillBy(), GetConnection(), (sender, e) => DrillBy(mHeaderActionsNode, ACTION_DRILL_BY, e.Item.Tag), BarManagerHolder);
                }
                mPopUpMenuTreeList.AddItem(GetBASIPointsDrillByOnNewPage());
                if (mDisplayActionsInChart && !IsViewMode)
                {
                    ControlUtils.BSIDrillByCreate(GetBASIPointsDrillByOnNewPage(), GetConnection(), new ItemClickEventHandler(BasiDrillby_OnNewPage_ItemClick), BarManagerHolder);
                }
                mPopUpMenuTreeList.AddItem(GetBarActionDisplayHtml(ACTION_DRILL_UP,
                                                                    "OlapChart_PopUpMenu_DrillUp")).BeginGroup = true;
                mPopUpMenuTreeList.AddItem(GetBarActionDisplayHtml(ACTION_DRILL_DOWN,
                                                                    "OlapChart_PopUpMenu_DrillDown"));
                mPopUpMenuTreeList.AddItem(GetBarActionDisplayHtml(ACTION_HIDE_ITEM,
                                                                    "OlapChart_PopUpMenu_HideItems")).BeginGroup = true;
                mPopUpMenuTreeList.AddItem(GetBarActionDisplayHtml(ACTION_HIDE_SIBLINGS,
                                                                    "OlapChart_PopUpMenu_HideSiblings"));
                mPopUpMenuTreeList.AddItem(GetBarActionDisplayHtml(ACTION_SHOW_ALL_CHILDREN,
                                                                    "OlapChart_PopUpMenu_ShowAllChildren"));
                mPopUpMenuTreeList.AddItem(GetBASIPointsActions()).BeginGroup = true;
                GetBASIPointsActions().AddItem(GetBarActionNoActions2());
                mBarItemActionsCellsPopUp = mPopUpMenuTreeList.AddItem(GetBarActionDrillThrough(ACTION_HIDE_SHOW_SERIES,
                                                                    "OlapChart_PopUpMenu_HideSeries", ImageIndexesEnum.iieNone));
                mBarItemActionsCellsPopUp.BeginGroup = true;
                mPopUpMenuTreeList.AddItem(GetBarActionDrillThrough(ACTION_EXPORT_OPEN_XML_EXCEL,
                                                                    "OlapChart_PopUpMenu_ExportToOpenXmlExcel",
                                                                   ImageIndexesEnum.iieExportExcel)).BeginGroup = true;
                mPopUpMenuTreeList.AddItem(GetBarActionDrillThrough(ACTION_EXPORT_PNG,
                                                                    "OlapChart_PopUpMenu_ExportPNG",
                                                                    ImageIndexesEnum.iiePNGExport));
                mPopUpMenuTreeList.AddItem(GetBarActionDrillThrough(ACTION_PRINT,
                                                                    "OlapChart_PopUpMenu_Print",
                                                                    ImageIndexesEnum.iiePrint)).BeginGroup = true;
            }
            return mPopUpMenuTreeList;
        }

        private SeriesTitle CreateSeriesTitle()
        {
            SeriesTitle s_title = new SeriesTitle();
            // A rotated chart places the series title on the left, otherwise at the bottom.
            s_title.Dock = (Rotate) ? ChartTitleDockStyle.Left : ChartTitleDockStyle.Bottom;
            s_title.Font = new Font(s_title.Font.FontFamily, 8f);
            // "{S}" is the XtraCharts pattern for the series name.
            s_title.Text = "{S}";
            return s_title;
        }

        protected override void Dispose(bool aDisposing)
        {
            try
            {
                // Only managed resources are released, and only on an explicit dispose.
                if (aDisposing)
                {
                    mTimer.Dispose();
                    if (mImageView != null)
                    { mImageView.Dispose(); }
                    if (mBarManagerInternal != null)
                    {
                        ((IDisposable)mBarManagerInternal).Dispose();
                    }
                    if (mPopUpMenu != null)
                    {
                        ((IDisposable)mPopUpMenu).Dispose();
                    }
                }
            }
            finally
            {
                // The base control is disposed even if releasing one of the fields throws.
                base.Dispose(aDisposing);
            }
        }

        #endregion
    }
}
