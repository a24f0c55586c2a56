/*
 * Partial class that extends a DevExpress ChartControl for OLAP data, with overrides for drawing,
 * painting, resizing, mouse input and hot-tracking, plus methods that load and refresh grid data.
 * OnObjectHotTracked records the hovered series in fSelectedSeriesBase and the hovered point in
 * fClickedPoint. On a right click, OnMouseUp reads those fields to decide which context menu to
 * show and which actions to enable. OnPaint clears fSelectedItems before the base paint, and
 * OnCustomDrawSeriesPoint refills it, so legend entries are rebuilt on every paint. DataInit must
 * run first, since the DataUpdate overloads do nothing while fDataArray is null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.Utils;

using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FormsFramework.Utils;
using FormsFramework.Windows.Forms;

using FrameworkBase.Exceptions;
using FrameworkBase.Utils;

using OlapFramework.Data;
using OlapFramework.Olap.Metadata;

namespace OlapFormsFramework.Windows.Forms.Grid.Charting
{
	public partial class OlapChart : ChartControl, IActionListener, IMultiLanguage
	{
#region IMultiLanguage
		/// <summary>
		/// Refreshes the bar manager holder's texts only if it already exists; the BarManagerHolder
		/// property creates it lazily, and this method does not force that. Pane titles and labels
		/// are refreshed afterwards.
		/// </summary>
		public virtual void LanguageUpdate()
		{
			if (fBarManagerHolder != null)
				((IMultiLanguage)fBarManagerHolder).LanguageUpdate();

			PaneTitlesPrepare();
			LabelsTextUpdate();
		}
#endregion

		/// <summary>
		/// Runs once per point while DevExpress draws the chart. The base handler runs first, so
		/// the color and label text set below replace its values.
		/// </summary>
		protected override void OnCustomDrawSeriesPoint(CustomDrawSeriesPointEventArgs aEventArgs)
		{		
			base.OnCustomDrawSeriesPoint(aEventArgs);

			//поддержка работы с цветами историй
			if (aEventArgs.SeriesPoint.Tag != null)
			{
				// Only the pie and doughnut types, 2D or 3D, take their color from the point tag;
				// all other types keep the color DevExpress chose.
				if (Type == OlapChartType.octPie || Type == OlapChartType.octDoughnut || Type == OlapChartType.octPie3D || Type == OlapChartType.octDoughnut3D)
				{
					aEventArgs.SeriesDrawOptions.Color = ((SeriesPointTag)aEventArgs.SeriesPoint.Tag).ColorGet();
				}
			}

			//поддержка работы с alternate captiопами историй
			if (aEventArgs.Series.Label.Visible)
			{
				if (aEventArgs.SeriesPoint.Tag != null)
				{
					// A null or empty alternate caption leaves the label text DevExpress computed.
					if (!string.IsNullOrEmpty(((SeriesPointTag)aEventArgs.SeriesPoint.Tag).AlternateCaptionGet()))
						aEventArgs.LabelText = ((SeriesPointTag)aEventArgs.SeriesPoint.Tag).AlternateCaptionGet();
				}
			}
			
            // Each legend text is claimed by the first non-empty point drawn with it. Later points
            // with the same text get no legend entry unless they are already recorded in
            // fClickedPoints. OnPaint clears the claimed texts, so the claiming starts over on
            // every paint.
            if (fSelectedItems.Contains(aEventArgs.LegendText))
            {
                // Points are matched by reference, so two different points with equal values are
                // never taken for each other.
                if (!fClickedPoints.Exists(delegate(SeriesPoint seriesPoint) { return ReferenceEquals(seriesPoint, aEventArgs.SeriesPoint); }))
                    aEventArgs.LegendText = null;
            }
            else if(!aEventArgs.SeriesPoint.IsEmpty)
            {
                // Empty points neither claim a legend text nor join fClickedPoints.
                fSelectedItems.Add(aEventArgs.LegendText);
                if (!fClickedPoints.Exists(delegate(SeriesPoint seriesPoint) { return ReferenceEquals(seriesPoint, aEventArgs.SeriesPoint); }))
                {
                    fClickedPoints.Add(aEventArgs.SeriesPoint);
                }
            }
		}

		protected override void OnMouseDown(MouseEventArgs aEventArgs)
		{
			// The condition is evaluated once, before the base call, so Show below runs exactly
			// when Hide ran.
			bool isCursorRequired = ChartTypeIsXYChart(Type) && fCursorRequired;
			
			if (isCursorRequired)
				Cursor.Hide();
			
			base.OnMouseDown(aEventArgs);

			//Без принудительной установки курсора в данном месте курсор часто
			//указывает не туда, куда надо.
			if (isCursorRequired)
			{
				Cursor = Cursors.Default;
				Cursor.Show();
			}
		}

		/// <summary>
		/// Uses the same hide, base call, reset and show pattern as OnMouseDown.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs aEventArgs)
		{
			bool isCursorRequired = ChartTypeIsXYChart(Type) && fCursorRequired;
			
			if (isCursorRequired)
				Cursor.Hide();
			
			base.OnMouseMove(aEventArgs);

			//Без принудительной установки курсора в данном месте курсор часто
			//указывает не туда, куда надо.
			if (isCursorRequired)
			{
				Cursor = Cursors.Default;
				Cursor.Show();
			}
		}

		/// <summary>
		/// Applies the cursor handling of OnMouseDown, then on a right button release builds and
		/// shows a context menu from the hover state left by OnObjectHotTracked.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs aEventArgs)
		{
			bool isCursorRequired = ChartTypeIsXYChart(Type) && fCursorRequired;
			
			if (isCursorRequired)
				Cursor.Hide();
			
			base.OnMouseUp(aEventArgs);

			//Без принудительной установки курсора в данном месте курсор часто
			//указывает не туда, куда надо.
			if (isCursorRequired)
			{
				Cursor = Cursors.Default;
				Cursor.Show();
			}

			// Only the right button opens a menu, and no menu opens while TooMuchData is set.
			if (aEventArgs.Button != MouseButtons.Right)
				return;
			if (TooMuchData)
				return;

			fToolTipController.HideHint();

			// A hovered point gives stSeriesPoint, a hovered series without a point gives
			// stSeries, and anything else gives stOutOfDiagram.
			enSeriesType seriesType = fClickedPoint != null
				? enSeriesType.stSeriesPoint
				: fSelectedSeriesBase != null
					? enSeriesType.stSeries
					: enSeriesType.stOutOfDiagram;

			bool isXYChart = ThisIsXYDiagramChart(Type);
			bool isTop = IsInHeaders();
			
			SeriesPointTag seriesPointTag;
			// The point tag is taken to be a SeriesPointTag. Its measure index selects the row of
			// fDataArray and of the left leafs, and its item index selects the column and the top
			// leafs.
			if (isXYChart && fClickedPoint != null)
			{
				seriesPointTag = (SeriesPointTag)fClickedPoint.Tag;
	            // Builds the item from the clicked cell value and the row and column leaf trees at
	            // the tag's indexes, with an empty rectangle and a null last argument.
	            fToolTipItem = new OlapFormsFramework.Common.ToolTipItem(new RectangleF(), fDataArray[seriesPointTag.MeasureIndexGet(), seriesPointTag.ItemIndexGet()], fRowTrees[seriesPointTag.MeasureIndexGet()], fColumnTrees[seriesPointTag.ItemIndexGet()], seriesPointTag.MeasureIndexGet(), seriesPointTag.ItemIndexGet(), null);
			}
			else
			{
				fToolTipItem = null;
			}

			SeriesTag seriesTag;

			if (seriesType == enSeriesType.stSeries && isXYChart && fSelectedSeriesBase != null)
			{
				seriesTag = (SeriesTag)((Series)fSelectedSeriesBase).Tag;
				// For a hovered series, the tag's measure index picks a row leaf when isTop is
				// true and a column leaf otherwise.
				fActionMember = isTop ? fRowTrees[seriesTag.MeasureIndexGet()] : fColumnTrees[seriesTag.MeasureIndexGet()];
			}
			else
			{
				fActionMember = null;
			}

            // The Excel export item is shown when that export is allowed and the chart is actual,
            // and is enabled only if at least one series exists.
            Actions.Visible(ACTION_EXPORT_OPEN_XML_EXCEL, fExportsAllowed.Excel2007Allowed && IsActual);
            Actions.Enable(ACTION_EXPORT_OPEN_XML_EXCEL, fExportsAllowed.Excel2007Allowed && IsActual && Series.Count > 0);

            Actions.Enable(ACTION_EXPORT_PNG, (Series.Count > 0));
            Actions.Enable(ACTION_PRINT, (Series.Count > 0));
            
            Actions.Visible(ACTION_HIDE_SHOW_SERIES, ChartTypeIsXYChart(Type));
			Actions.Enable(ACTION_HIDE_SHOW_SERIES, ChartTypeIsXYChart(Type) && fSelectedSeriesBase != null);
			
            // True when the selected series is currently hidden, so the hide/show menu item is
            // captioned "show" instead of "hide".
            bool showSeries = ChartTypeIsXYChart(Type) && fSelectedSeriesBase != null && !((SeriesTag)((Series)fSelectedSeriesBase).Tag).VisibleGet();

            if (seriesType == enSeriesType.stSeries)
			{
                bool expandCollapseVisible = !IsViewMode && IsActual && fActionMember != null && fActionMember.Visible;
                // When isTop is true, the left flag and the dimensions list apply; otherwise the
                // top flag and the measures list apply. A null list blocks nothing. Example: isTop
                // true, fCanCollapseExpandLeft true, list holding "[Time]", member hierarchy
                // "[Time]" gives false.
                bool expandCollapseEnabled = expandCollapseVisible && (isTop ? (fCanCollapseExpandLeft && (fCanCollapseExpandDimensions == null || !fCanCollapseExpandDimensions.Contains(fActionMember.NameHierchy))) : (fCanCollapseExpandTop && (fCanCollapseExpandMeasures == null || !fCanCollapseExpandMeasures.Contains(fActionMember.NameHierchy))));

                bool expandVisible = expandCollapseEnabled;
                bool collapseVisible = expandCollapseEnabled;
                
                if (expandCollapseEnabled)
                {
                    // A measures node takes expand and collapse from its parent; with no parent,
                    // both items are hidden.
                    if (fActionMember.NameHierchy != "[Measures]")
                    {
                        expandVisible = fActionMember.CanExpand;
                        collapseVisible = fActionMember.CanCollapse;
                    }
                    else
                    {
                        if (fActionMember.Parent != null)
                        {
                            expandVisible = fActionMember.Parent.CanExpand;
                            collapseVisible = fActionMember.Parent.CanCollapse;
                        }
                        else
                        {
                            expandVisible = collapseVisible = false;
                        }
                    }
                }
                
				Actions.Visible(ACTION_EXPAND, expandVisible);
				Actions.Visible(ACTION_COLLAPSE, collapseVisible);

                bool drillByEnabled = expandCollapseVisible && CanDrillBy;
                
                Actions.Visible(ACTION_DRILL_BY, drillByEnabled);
                Actions.Enable(ACTION_DRILL_BY, drillByEnabled);
                Actions.Visible(ACTION_DRILL_BY_ON_NEW_PAGE, drillByEnabled);
                Actions.Enable(ACTION_DRILL_BY_ON_NEW_PAGE, drillByEnabled);

				// The drill-by bar items mirror the drill-by actions, so menu and actions stay in
				// step.
				GetBASIPointsDrillBy().Visibility = GetBASIPointsDrillByOnNewPage().Visibility = drillByEnabled ? BarItemVisibility.Always : BarItemVisibility.Never;
				GetBASIPointsDrillBy().Enabled = GetBASIPointsDrillByOnNewPage().Enabled = drillByEnabled;

				bool isLevelsDrillUpDownVisible =  expandCollapseVisible && CanNavigate;
                
				if (isLevelsDrillUpDownVisible)
				{
					// A measures node with a grandparent is replaced by its parent; any other
					// member is used as it is.
					OlapDataTree dataTree = (fActionMember.NameHierchy == "[Measures]" && fActionMember.Parent != null && fActionMember.Parent.Parent != null) ? fActionMember.Parent : fActionMember;

					Actions.Enable(ACTION_DRILL_DOWN, (dataTree.CanCollapse || dataTree.CanExpand));
					Actions.Enable(ACTION_DRILL_UP, (dataTree.NumberLevel > 0));

					bool isSelectionAllowed = dataTree.NameHierchy != "[Measures]";
					// The measures hierarchy is never selectable. For other hierarchies, a
					// subscribed handler under EventKey9 can refuse selection by hierarchy name.
					if (isSelectionAllowed && Events[EventKey9] != null)
					{
						isSelectionAllowed = ((EventHandlerHierarchySelectionNotify)Events[EventKey9])(dataTree.NameHierchy);
					}
					Actions.Enable(ACTION_HIDE_ITEM, isSelectionAllowed && HasOtherChild(dataTree) && HasOtherChildHierchy(dataTree));
					Actions.Enable(ACTION_HIDE_SIBLINGS, isSelectionAllowed && HasOtherChildHierchy(dataTree));
					// "Show all children" is enabled when the first child belongs to the same
					// hierarchy or when the node can collapse.
					bool showAllChildrenEnable = (dataTree.ChildrenCount > 0 && dataTree.Children[0].NameHierchy == dataTree.NameHierchy) || dataTree.CanCollapse;
					Actions.Enable(ACTION_SHOW_ALL_CHILDREN, isSelectionAllowed && showAllChildrenEnable);
				}
				
				Actions.Visible(ACTION_DRILL_DOWN, isLevelsDrillUpDownVisible);
				Actions.Visible(ACTION_DRILL_UP, isLevelsDrillUpDownVisible);
				Actions.Visible(ACTION_HIDE_ITEM, isLevelsDrillUpDownVisible);
				Actions.Visible(ACTION_HIDE_SIBLINGS, isLevelsDrillUpDownVisible);
				Actions.Visible(ACTION_SHOW_ALL_CHILDREN, isLevelsDrillUpDownVisible);

				bool isOlapActionVisible = expandCollapseVisible && CanOlapActions;
				Actions.Visible(ACTION_OLAP_ACTION, isOlapActionVisible);
				// The OLAP action item can be visible but disabled, which happens on the measures
				// hierarchy.
				Actions.Enable(ACTION_OLAP_ACTION, isOlapActionVisible && fActionMember.NameHierchy != "[Measures]");
				GetBASIPointsActions().Visibility = isOlapActionVisible ? BarItemVisibility.Always : BarItemVisibility.Never;

				fSeriesPopupMenu = GetPopUpMenuTreeList();

				// The caption is set on the series-menu link before the menu opens at the click
				// point, converted to screen coordinates.
				fHideSeriesCellsLink.Item.Caption = ResourceUtils.StringGet(showSeries ? "OlapChart_PopUpMenu_ShowSeries" : "OlapChart_PopUpMenu_HideSeries", ResourceAssembly);
				GetPopUpMenuTreeList().ShowPopup(BarManager, PointToScreen(new Point(aEventArgs.X, aEventArgs.Y)));
            }
            else
            {
                // fToolTipItem is set only for XY diagrams with a hit point, so for other chart
                // types this menu offers no drill items.
                bool isVisibleItem = !fPrintScreenMode && IsActual && fToolTipItem != null;

				GetBASISeriesDrillBy().Enabled = GetBASISeriesDrillByOnNewPage().Enabled = isVisibleItem && CanDrillBy;
				GetBASISeriesDrillBy().Visibility = GetBASISeriesDrillByOnNewPage().Visibility = isVisibleItem && CanDrillBy ? BarItemVisibility.Always : BarItemVisibility.Never;

				bool isLevelsDrillUpDownVisible = isVisibleItem && CanNavigate;
                
                if (isLevelsDrillUpDownVisible)
                {
                    // isTop picks the left tree as the action member and the top tree as the
                    // drillthrough node; otherwise the two are swapped.
                    fActionMember = isTop ? fToolTipItem.ItemTreeLeft : fToolTipItem.ItemTreeTop;
					
                    fDrillthroughNode = isTop ? fToolTipItem.ItemTreeTop : fToolTipItem.ItemTreeLeft;

                    OlapDataTree itemTree = fActionMember;
                    if (itemTree != null && itemTree.Visible)
                    {
                        // For a measures node whose parent is the root, drill up and down are
                        // enabled from the opposite axis item. fActionMember
                        // itself stays on the measures node.
                        if (itemTree.NameHierchy == "[Measures]" && itemTree.Parent != null)
                        {
                            if (itemTree.Parent.Parent != null)
                            {
                                fActionMember = itemTree = itemTree.Parent;
                            }
                            else if (fDrillthroughNode != null && fDrillthroughNode.Visible)
                            {
                                itemTree = fDrillthroughNode;
                            }
                        }

                        Actions.Enable(ACTION_DRILL_DOWN, (itemTree.CanCollapse || itemTree.CanExpand));
                        Actions.Enable(ACTION_DRILL_UP, (itemTree.NumberLevel > 0));
                    }
                    else
                    {
                        // A missing or hidden member hides drill up and drill down, so their
                        // enabled state set earlier does not matter.
                        isLevelsDrillUpDownVisible = false;
                    }
                }

                Actions.Visible(ACTION_DRILL_DOWN, isLevelsDrillUpDownVisible);
                Actions.Visible(ACTION_DRILL_UP, isLevelsDrillUpDownVisible);

				Actions.Enable(ACTION_DRILLTHROUGH, isVisibleItem && CanDrillthrough);
				Actions.Visible(ACTION_DRILLTHROUGH, isVisibleItem && CanDrillthrough);

				Actions.Enable(ACTION_OLAP_ACTION, isVisibleItem && CanOlapActions);
				Actions.Visible(ACTION_OLAP_ACTION, isVisibleItem && CanOlapActions);
				GetBASISeriesActions().Visibility = isVisibleItem && CanOlapActions ? BarItemVisibility.Always : BarItemVisibility.Never;
            
				fChartPopupMenu = GetPopUpMenuChart();
				
				// Same caption logic as the series menu, applied to the chart menu's link.
				fHideSeriesLink.Item.Caption = ResourceUtils.StringGet(showSeries ? "OlapChart_PopUpMenu_ShowSeries" : "OlapChart_PopUpMenu_HideSeries", ResourceAssembly);
				GetPopUpMenuChart().ShowPopup(BarManager, PointToScreen(new Point(aEventArgs.X, aEventArgs.Y)));
            }
        }

		/// <summary>
		/// Nothing is tracked while either popup menu is open, while TooMuchData is set, or when
		/// there is no hit info. line records the last step reached, and any exception is rethrown
		/// as ExceptionFramework with that step number and the hit info. The base handler runs only
		/// if no exception occurred.
		/// </summary>
		protected override void OnObjectHotTracked(HotTrackEventArgs aEventArgs)
		{
			int line = 1000;

			try
			{
				if (!GetPopUpMenuChart().Visible && !GetPopUpMenuTreeList().Visible && !TooMuchData && aEventArgs.HitInfo != null)
				{
					line = 1001;
					if (fHotTrackSeries)
					{
						line = 1002;
						// Inside a series, a change means a different series object by reference;
						// outside all series, a change means one was selected before. Example:
						// moving from series A to empty space with A selected gives true.
						bool isHitSeriesChanged = aEventArgs.HitInfo.InSeries
							? !object.ReferenceEquals(fSelectedSeriesBase, aEventArgs.HitInfo.Series)
							: fSelectedSeriesBase != null;
						if (isHitSeriesChanged)
						{
							line = 1003;
							if (aEventArgs.HitInfo.InSeries)
							{
								line = 1004;
								SetObjectSelection(aEventArgs.HitInfo.Series);

								line = 1005;
								if (aEventArgs.HitInfo.Series != null)
								{
									XYDiagramSeriesViewBase view = aEventArgs.HitInfo.Series.View as XYDiagramSeriesViewBase;
									// When more than one measure axis is mapped, the hovered
									// series' Y axis turns fColorRed. Leaving every series resets
									// all mapped axes to fColorBrown.
									if (view != null && view.AxisY != null && fMeasureAxesMapping != null && this.fMeasureAxesMapping.Count > 1)
										view.AxisY.Color = fColorRed;
								}
							}
							else
							{
								line = 1006;
								if (this.fMeasureAxesMapping != null && this.fMeasureAxesMapping.Count > 1)
								{
									foreach (AxisYBase axisY in this.fMeasureAxesMapping.Values)
										if (axisY != null)
											axisY.Color = fColorBrown;
								}

								line = 1007;
								ClearSelection();
							}
						}
					}

					line = 1008;
					// The hovered series is stored even when fHotTrackSeries is off; only the
					// highlighting above depends on that flag.
					if (aEventArgs.HitInfo.InSeries)
						fSelectedSeriesBase = aEventArgs.HitInfo.Series;
					else
						fSelectedSeriesBase = null;

					line = 1009;
					if (fShowHints && fToolTipsShow)
					{
						line = 1010;
						if (aEventArgs.HitInfo.SeriesPoint != null)
						{
							line = 1011;
							// A hint is shown again only after the mouse moves. fMousePosition is
							// updated inside each ShowHint call below.
							if (this.fMousePosition != Control.MousePosition)
							{
								// A delay of zero shows a super tip at once. Otherwise
								// fToolTipDelay is in seconds and becomes milliseconds, so 2 gives
								// an Interval of 2000.
								if (fToolTipDelay == 0)
								{
									line = 1012;
									ToolTipControllerShowEventArgs toolTipControllerShowEventArgs = new ToolTipControllerShowEventArgs();
									SuperToolTip superTip = new SuperToolTip();
									ToolTipItem toolTipItem = new ToolTipItem();
									line = 1013;
									SeriesPointTag tag = aEventArgs.HitInfo.SeriesPoint.Tag as SeriesPointTag;
									toolTipItem.Text = tag != null ? tag.ToolTipGet() : string.Empty;
									line = 1014;
									superTip.Items.Add(toolTipItem);
									line = 1015;
									toolTipControllerShowEventArgs.SuperTip = superTip;
									toolTipControllerShowEventArgs.ToolTipType = ToolTipType.SuperTip;
									line = 1016;
									fToolTipController.ShowHint(toolTipControllerShowEventArgs, fMousePosition = Control.MousePosition);
								}
								else
								{
									line = 1017;
									ToolTipItem toolTipItem = new ToolTipItem();
									line = 1018;
									SeriesPointTag tag = aEventArgs.HitInfo.SeriesPoint.Tag as SeriesPointTag;
									toolTipItem.Text = tag != null ? tag.ToolTipGet() : string.Empty;
									line = 1019;
									ToolTipControlInfo toolTipControlInfo = new ToolTipControlInfo(toolTipItem, toolTipItem.Text);
									toolTipControlInfo.ToolTipPosition = fMousePosition = Control.MousePosition;
									toolTipControlInfo.Interval = fToolTipDelay * 1000;
									line = 1020;
									fToolTipController.ShowHint(toolTipControlInfo);
								}
							}
						}
						else
						{
							line = 1021;
							fToolTipController.HideHint();
						}
					}

					line = 1022;
					// Set to null when the cursor is off every point; OnMouseUp reads it to choose
					// the menu.
					fClickedPoint = aEventArgs.HitInfo.SeriesPoint;
				}
			}
			catch (Exception exception)
			{
				throw new ExceptionFramework(string.Format("OnObjectHotTracked exception, line = {0}, aEventArgs.HitInfo = {1}", line, aEventArgs.HitInfo), exception, ExceptionKind.Unknown);
			}

			base.OnObjectHotTracked(aEventArgs);
		}

		protected override void OnPaint(PaintEventArgs aEventArgs)
		{
			// The cursor is saved so the wait cursor set during a resize paint can be restored in
			// finally. fUpdateOnResize is cleared after every paint.
			Cursor cursor = Cursor.Current;

			if (fUpdateOnResize)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				// Clears the legend claims that OnCustomDrawSeriesPoint fills during base.OnPaint
				// below.
				fSelectedItems.Clear();

				// With too much data, the chart is not drawn at all; only the background is
				// filled.
				if (TooMuchData)
				{
					Rectangle clipper = new Rectangle(0, 0, Width, Height);
					aEventArgs.Graphics.FillRectangle(new SolidBrush(BackColor), clipper);
				}
				else
				{
					base.OnPaint(aEventArgs);
					PaneTitlesDraw(aEventArgs.Graphics);
				}
				
				if (!IsActual)
				{
					// The not-actual overlay covers only the clip rectangle and is drawn on top of
					// the chart.
					aEventArgs.Graphics.FillRectangle(OlapFormsFrameworkDefs.NotActualBrushGet(), aEventArgs.ClipRectangle);
				}
				
				// When fTrialEnd is set, everything drawn above is covered with the background
				// color and a centered red message.
				if (fTrialEnd)
				{
					Rectangle clipper = new Rectangle(0, 0, Width, Height);
					aEventArgs.Graphics.FillRectangle(new SolidBrush(BackColor), clipper);
					using (StringFormat sf = new StringFormat())
					{
						sf.LineAlignment = StringAlignment.Center;
						sf.Alignment = StringAlignment.Center;
						aEventArgs.Graphics.DrawString("Trial expired", FontUtils.FontCreate("Verdana", 16), Brushes.Red, clipper, sf);
					}
				}
			}
			finally
			{
				if (fUpdateOnResize)
					Cursor.Current = cursor;
				fUpdateOnResize = false;
			}
		}

		/// <summary>
		/// Layout steps run between BeginInit and EndInit so they are applied together. The legend
		/// is repositioned only when its position is not automatic. The diagram view is
		/// recalculated after EndInit, only when X scrolling and automatic scrolling are both on.
		/// </summary>
		protected override void OnSizeChanged(EventArgs aEventArgs)
		{
			base.BeginInit();

			if (Settings.LegendPosition != OlapChartLegendPosition.oclpAuto)
				LegendPositionUpdate();

			LimitMessageCenter();
			SyncXAxisLabels();
			PaneWeightsCalc();
			XScrollingSetup();

			base.EndInit();
			
			if (Settings.EnableXScrolling && Settings.AutomaticScrolling)
				DiagramViewRecalc();
			
			base.OnSizeChanged(aEventArgs);
		}

		protected FormsFramework.Windows.Forms.BarManagerHolder BarManagerHolder
		{
			get 
			{ 
				// Created on first access and cached in fBarManagerHolder; later accesses return
				// the same instance.
				FormsFramework.Windows.Forms.BarManagerHolder result = fBarManagerHolder;
				if (result == null)
				{
					result = fBarManagerHolder = new FormsFramework.Windows.Forms.BarManagerHolder(BarManager, ResourceAssembly);
				}
				return result;
			}
		}

		public Assembly ResourceAssembly
		{
			get { return fResourceAssembly; }
		}

#region внутренние переменные и методы
		private void ResoureAssemblySet(Assembly aValue)
		{
			fResourceAssembly = aValue;
		}
#endregion

#region методы
		/// <summary>
		/// These flags switch collapse and expand on or off for a whole axis; OnMouseUp reads them
		/// when it builds the series menu.
		/// </summary>
		public void CanCollapseExpandSet(Boolean aTop, Boolean aLeft)
		{
			fCanCollapseExpandTop = aTop;
			fCanCollapseExpandLeft = aLeft;
		}

		/// <summary>
		/// The lists name hierarchies whose collapse and expand are blocked. aTop fills the
		/// measures list, which OnMouseUp checks when isTop is false; aLeft fills the dimensions
		/// list, checked when isTop is true.
		/// </summary>
		public void CanCollapseExpandSet(List<string> aTop, List<string> aLeft)
		{
			fCanCollapseExpandMeasures = aTop;
			fCanCollapseExpandDimensions= aLeft;
		}

		/// <summary>
		/// True only for the bar, point, line, step line, spline, area, spline area and
		/// pie/doughnut types listed; every other type gives false.
		/// </summary>
		public static Boolean CanRotateGet(OlapChartType aType)
		{
			return
				aType == OlapChartType.octBar ||
				aType == OlapChartType.octStackedBar ||
				aType == OlapChartType.octFullStackedBar ||
				aType == OlapChartType.octPoint ||
				aType == OlapChartType.octLine ||
				aType == OlapChartType.octStepLine ||
				aType == OlapChartType.octSpline ||
				aType == OlapChartType.octArea ||
				aType == OlapChartType.octStackedArea ||
				aType == OlapChartType.octFullStackedArea ||
                aType == OlapChartType.octSplineArea||
                aType == OlapChartType.octStackedSplineArea ||
                aType == OlapChartType.octFullStackedSplineArea ||
				aType == OlapChartType.octPie ||
				aType == OlapChartType.octDoughnut ||
                aType == OlapChartType.octPie3D ||
                aType == OlapChartType.octDoughnut3D;
		}

		public ChartProperties ChartPropertiesGet()
		{
			// Set only from whether a diagram currently exists.
			Boolean maintainXYAxisEqually = Diagram != null;
			OlapChartArgument argument = Argument;

			return new ChartProperties(maintainXYAxisEqually, argument, Rotate, ShowLabels, ShowLegend, Type);
		}

		/// <summary>
		/// Stores the grid, leaf titles, category and measure hierarchies, and the top and left
		/// leaf trees. It then rebuilds the measure axis mapping. If fDataItemsCount exceeds
		/// Settings.MaxDataItems, TooMuchData is set and series are not rebuilt. A null Settings
		/// counts as within the limit.
		/// </summary>
		public void DataInit(OlapDataGrid aData, OlapMeasureCollectionBase aMeasures)
        {
            if (!ReferenceEquals(fDataArray, aData))
                fDataChanged = true;
            fDataArray = aData.Grid;

			InitMeasureSums(aData, aMeasures);

			fColumnTitles = LeafTitlesGet(aData.HeaderTop);
			fRowTitles = LeafTitlesGet(aData.HeaderLeft);
            fChartColumnHierchies = GetCategoriesOneliner(aData.HeaderTop);
            fChartRowHierchies = GetCategoriesOneliner(aData.HeaderLeft);
            fSourceColumnHierchies = GetMeasureDimensionTree(aData.HeaderTop);
            fSourceRowHierchies = GetMeasureDimensionTree(aData.HeaderLeft);
            fColumnTrees = aData.HeaderTop.Leafs;
			fRowTrees = aData.HeaderLeft.Leafs;
			
            fMeasureAxesMapping = CreateMeasureAxesMapping();

			bool newAutoScaleNeeded = Settings != null && fDataItemsCount > Settings.MaxDataItems;
			TooMuchDataSet(newAutoScaleNeeded);
			if (!newAutoScaleNeeded)
				ResetSeries();

            LabelsTextUpdate();
		}

		public void DataUpdate()
		{
			// Does nothing until DataInit has stored data. Over the limit, series are cleared
			// instead of rebuilt.
			if (fDataArray != null)
			{
				fMeasureAxesMapping = CreateMeasureAxesMapping();
				bool autoScaleNeeded = (fDataItemsCount > Settings.MaxDataItems);
				TooMuchDataSet(autoScaleNeeded);
				
				if (!autoScaleNeeded)
				{
					ResetSeries();
				}
				else
				{
					Series.Clear();
				}
				
				LabelsTextUpdate();
			}
		}

        /// <summary>
        /// A change to MaxDataItems is handled on its own branch and returns early when nothing
        /// changes. For other settings, ocscAll also rebuilds the axis mapping, and the change is
        /// applied only if the data fits. Example: 300 items with the limit lowered from 500 to 100
        /// leads to TooMuchDataSet(true).
        /// </summary>
        public void DataUpdate(OlapChartSettingsChanged aSettingsChanged)
		{
			if (fDataArray == null)
				return;

			if (aSettingsChanged == OlapChartSettingsChanged.ocscMaxDataItems)
			{
				if (!TooMuchData && fDataItemsCount <= Settings.MaxDataItems)
					return;
				
				if (TooMuchData)
				{
					fMeasureAxesMapping = CreateMeasureAxesMapping();

					// Over the limit before this change, the flag clears once the data fits;
					// otherwise series are cleared.
					if (fDataItemsCount <= Settings.MaxDataItems)
					{
						TooMuchDataSet(false);
					}
					else
					{
						Series.Clear();
					}
				}
				else
				{
					TooMuchDataSet(true);
				}

				LabelsTextUpdate();
				return;
			}

			if (aSettingsChanged == OlapChartSettingsChanged.ocscAll)
				fMeasureAxesMapping = CreateMeasureAxesMapping();

			bool newAutoScaleNeeded = fDataItemsCount > Settings.MaxDataItems;
			TooMuchDataSet(newAutoScaleNeeded);
			if (!newAutoScaleNeeded)
				OlapChartSettingsChangedEvent(aSettingsChanged);
			else
			{
				Series.Clear();
			}
			
			LabelsTextUpdate();
		}

		public void DataUpdateResume()
		{
			// Decrements the counter that DataUpdateSuspend increments; calls must be paired so it
			// returns to its starting value.
			fUpdateDataSuspended--;
		}

		public void DataUpdateSuspend()
		{
			fUpdateDataSuspended++;
		}

#endregion

    }
}
