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
		/// The bar manager holder is relabelled first, then the bar items and chart texts, so
		/// everything shown picks up the current language.
		/// </summary>
		protected virtual void LanguageUpdate()
		{
			if (_barManagerHolder != null)
				((IMultiLanguage)_barManagerHolder).LanguageUpdate();

			BarItemsLanguageUpdate();
			ChartTextsUpdate();
		}
#endregion

		protected override void OnCustomDrawSeriesPoint(CustomDrawSeriesPointEventArgs aEventArgs)
		{		
			base.OnCustomDrawSeriesPoint(aEventArgs);

			//поддержка работы с цветами историй
			if (aEventArgs.SeriesPoint.Tag != null)
			{
				// Story colours from the point tag are applied only to pie and doughnut charts.
				// Other chart types keep the colour of their series.
				if (Type == OlapChartType.octPie || Type == OlapChartType.octDoughnut || Type == OlapChartType.octPie3D || Type == OlapChartType.octDoughnut3D)
				{
					aEventArgs.SeriesDrawOptions.Color = ((SeriesPointTag)aEventArgs.SeriesPoint.Tag).ColorGet();
				}
			}

			//поддержка работы с alternate captiопами историй
			if (aEventArgs.Series.Label.Visible)
			{
				// The alternate caption replaces the label only when the series label is visible
				// and the caption is non-empty.
				if (aEventArgs.SeriesPoint.Tag != null)
				{
					if (!string.IsNullOrEmpty(((SeriesPointTag)aEventArgs.SeriesPoint.Tag).AlternateCaptionGet()))
						aEventArgs.LabelText = ((SeriesPointTag)aEventArgs.SeriesPoint.Tag).AlternateCaptionGet();
				}
			}
			
            // Each legend text is claimed by the first non-empty point drawn with it. Later points
            // with the same text get no legend entry unless they are already recorded in
            // m_drawSeriesList. OnPaint clears the claimed texts, so the claiming starts over on
            // every paint.
            if (m_drawSeriesLegenda.Contains(aEventArgs.LegendText))
            {
                if (!m_drawSeriesList.Exists(delegate(SeriesPoint seriesPoint) { return ReferenceEquals(seriesPoint, aEventArgs.SeriesPoint); }))
                    aEventArgs.LegendText = null;
            }
            else if(!aEventArgs.SeriesPoint.IsEmpty)
            {
                m_drawSeriesLegenda.Add(aEventArgs.LegendText);
                if (!m_drawSeriesList.Exists(delegate(SeriesPoint seriesPoint) { return ReferenceEquals(seriesPoint, aEventArgs.SeriesPoint); }))
                {
                    m_drawSeriesList.Add(aEventArgs.SeriesPoint);
                }
            }
		}

		protected override void OnMouseDown(MouseEventArgs aEventArgs)
		{
			// The cursor is hidden around the base handler and then reset to the default arrow.
			// Cursor.Hide and Cursor.Show must stay paired, because Windows keeps a display
			// counter for them.
			bool isCursorRequired = ChartTypeIsXYChart(Type) && IsCursorRequired();
			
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

		protected override void OnMouseMove(MouseEventArgs aEventArgs)
		{
			bool isCursorRequired = ChartTypeIsXYChart(Type) && IsCursorRequired();
			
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

		protected override void OnMouseUp(MouseEventArgs aEventArgs)
		{
			bool isCursorRequired = ChartTypeIsXYChart(Type) && IsCursorRequired();
			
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

			// The context menu opens only on a right click, and never while the chart is blanked
			// for holding too much data.
			if (aEventArgs.Button != MouseButtons.Right)
				return;
			if (TooMuchData)
				return;

			m_toolTipController.HideHint();

			enSeriesType seriesType = m_hitSeriesPoint != null
				? enSeriesType.stSeriesPoint
				: m_hitSeries != null
					? enSeriesType.stSeries
					: enSeriesType.stOutOfDiagram;

			bool isXYChart = ChartTypeIsXYDiagram(Type);
			bool isTop = ArgumentsOnTopGet();
			
			SeriesPointTag seriesPointTag;
			// The point tag is taken to be a SeriesPointTag. Its measure index selects the row of
			// m_data and of the left leafs, and its item index selects the column and the top
			// leafs.
			if (isXYChart && m_hitSeriesPoint != null)
			{
				seriesPointTag = (SeriesPointTag)m_hitSeriesPoint.Tag;
	            m_toolTipItem = new OlapFormsFramework.Common.ToolTipItem(new RectangleF(), m_data[seriesPointTag.MeasureIndexGet(), seriesPointTag.ItemIndexGet()], m_headerLeftLeafs[seriesPointTag.MeasureIndexGet()], m_headerTopLeafs[seriesPointTag.ItemIndexGet()], seriesPointTag.MeasureIndexGet(), seriesPointTag.ItemIndexGet(), null);
			}
			else
			{
				m_toolTipItem = null;
			}

			SeriesTag seriesTag;

			if (seriesType == enSeriesType.stSeries && isXYChart && m_hitSeries != null)
			{
				seriesTag = (SeriesTag)((Series)m_hitSeries).Tag;
				// With arguments on top, a series maps to a left-header leaf. Otherwise it maps to
				// a top-header leaf.
				m_measuresOrDimensionsItemTree = isTop ? m_headerLeftLeafs[seriesTag.MeasureIndexGet()] : m_headerTopLeafs[seriesTag.MeasureIndexGet()];
			}
			else
			{
				m_measuresOrDimensionsItemTree = null;
			}

            // The Open XML Excel export is shown only when allowed and the data is current. It is
            // enabled only if the chart also has at least one series.
            Actions.Visible(ACTION_EXPORT_OPEN_XML_EXCEL, m_exportSettings.Excel2007Allowed && IsActual);
            Actions.Enable(ACTION_EXPORT_OPEN_XML_EXCEL, m_exportSettings.Excel2007Allowed && IsActual && Series.Count > 0);

            Actions.Enable(ACTION_EXPORT_PNG, (Series.Count > 0));
            Actions.Enable(ACTION_PRINT, (Series.Count > 0));
            
            Actions.Visible(ACTION_HIDE_SHOW_SERIES, ChartTypeIsSeriesHidingAllowed(Type));
			Actions.Enable(ACTION_HIDE_SHOW_SERIES, ChartTypeIsSeriesHidingAllowed(Type) && m_hitSeries != null);
			
            // True when the series under the cursor is currently hidden, so the menu item reads
            // "Show" instead of "Hide".
            bool showSeries = ChartTypeIsSeriesHidingAllowed(Type) && m_hitSeries != null && !((SeriesTag)((Series)m_hitSeries).Tag).VisibleGet();

            if (seriesType == enSeriesType.stSeries)
			{
                bool expandCollapseVisible = !IsViewMode && IsActual && m_measuresOrDimensionsItemTree != null && m_measuresOrDimensionsItemTree.Visible;
                // A null exclusion list excludes nothing. A hierarchy named in the list for its
                // axis blocks expand and collapse even when the axis allows them.
                bool expandCollapseEnabled = expandCollapseVisible && (isTop ? (m_canCollapseExpandLeft && (m_canCollapseExpandDimensionUnique == null || !m_canCollapseExpandDimensionUnique.Contains(m_measuresOrDimensionsItemTree.NameHierchy))) : (m_canCollapseExpandTop && (m_canCollapseExpandMeasureUnique == null || !m_canCollapseExpandMeasureUnique.Contains(m_measuresOrDimensionsItemTree.NameHierchy))));

                bool expandVisible = expandCollapseEnabled;
                bool collapseVisible = expandCollapseEnabled;
                
                if (expandCollapseEnabled)
                {
                    // A "[Measures]" node takes its expand and collapse state from its parent. A
                    // root measures node offers neither.
                    if (m_measuresOrDimensionsItemTree.NameHierchy != "[Measures]")
                    {
                        expandVisible = m_measuresOrDimensionsItemTree.CanExpand;
                        collapseVisible = m_measuresOrDimensionsItemTree.CanCollapse;
                    }
                    else
                    {
                        if (m_measuresOrDimensionsItemTree.Parent != null)
                        {
                            expandVisible = m_measuresOrDimensionsItemTree.Parent.CanExpand;
                            collapseVisible = m_measuresOrDimensionsItemTree.Parent.CanCollapse;
                        }
                        else
                        {
                            expandVisible = collapseVisible = false;
                        }
                    }
                }
                
				Actions.Visible(ACTION_EXPAND, expandVisible);
				Actions.Visible(ACTION_COLLAPSE, collapseVisible);

                bool drillByEnabled = expandCollapseVisible && DrillByEnable;
                
                Actions.Visible(ACTION_DRILL_BY, drillByEnabled);
                Actions.Enable(ACTION_DRILL_BY, drillByEnabled);
                Actions.Visible(ACTION_DRILL_BY_ON_NEW_PAGE, drillByEnabled);
                Actions.Enable(ACTION_DRILL_BY_ON_NEW_PAGE, drillByEnabled);

				SeriesDrillByBarSubItemGet().Visibility = SeriesDrillByOnNewPageBarSubItemGet().Visibility = drillByEnabled ? BarItemVisibility.Always : BarItemVisibility.Never;
				SeriesDrillByBarSubItemGet().Enabled = SeriesDrillByOnNewPageBarSubItemGet().Enabled = drillByEnabled;

				bool isLevelsDrillUpDownVisible =  expandCollapseVisible && DrillUpDownEnable;
                
				if (isLevelsDrillUpDownVisible)
				{
					// Level drilling acts on the parent of a measures node only when that parent
					// is not the root.
					OlapDataTree dataTree = (m_measuresOrDimensionsItemTree.NameHierchy == "[Measures]" && m_measuresOrDimensionsItemTree.Parent != null && m_measuresOrDimensionsItemTree.Parent.Parent != null) ? m_measuresOrDimensionsItemTree.Parent : m_measuresOrDimensionsItemTree;

					Actions.Enable(ACTION_DRILL_DOWN, (dataTree.CanCollapse || dataTree.CanExpand));
					Actions.Enable(ACTION_DRILL_UP, (dataTree.NumberLevel > 0));

					// Measures can never be hidden or selected. Otherwise a subscribed handler can
					// veto selection for the hierarchy.
					bool isSelectionAllowed = dataTree.NameHierchy != "[Measures]";
					if (isSelectionAllowed && Events[EVENT_HIERARCHY_SELECTION_NOTIFY] != null)
					{
						isSelectionAllowed = ((EventHandlerHierarchySelectionNotify)Events[EVENT_HIERARCHY_SELECTION_NOTIFY])(dataTree.NameHierchy);
					}
					Actions.Enable(ACTION_HIDE_ITEM, isSelectionAllowed && ExistUnselectableParent(dataTree) && ExistSelectableChild(dataTree));
					Actions.Enable(ACTION_HIDE_SIBLINGS, isSelectionAllowed && ExistUnselectableSibling(dataTree));
					// Show all children is allowed when the first child belongs to the same
					// hierarchy or the node can collapse.
					bool showAllChildrenEnable = (dataTree.ChildrenCount > 0 && dataTree.Children[0].NameHierchy == dataTree.NameHierchy) || dataTree.CanCollapse;
					Actions.Enable(ACTION_SHOW_ALL_CHILDREN, isSelectionAllowed && showAllChildrenEnable);
				}
				
				Actions.Visible(ACTION_DRILL_DOWN, isLevelsDrillUpDownVisible);
				Actions.Visible(ACTION_DRILL_UP, isLevelsDrillUpDownVisible);
				Actions.Visible(ACTION_HIDE_ITEM, isLevelsDrillUpDownVisible);
				Actions.Visible(ACTION_HIDE_SIBLINGS, isLevelsDrillUpDownVisible);
				Actions.Visible(ACTION_SHOW_ALL_CHILDREN, isLevelsDrillUpDownVisible);

				bool isOlapActionVisible = expandCollapseVisible && OlapActionEnable;
				Actions.Visible(ACTION_OLAP_ACTION, isOlapActionVisible);
				Actions.Enable(ACTION_OLAP_ACTION, isOlapActionVisible && m_measuresOrDimensionsItemTree.NameHierchy != "[Measures]");
				SeriesOlapActionBarSubItemGet().Visibility = isOlapActionVisible ? BarItemVisibility.Always : BarItemVisibility.Never;

				m_seriesPopupMenu = GetSeriesPopupMenu();

				m_barButtonItemSeries.Caption = ResourceUtils.StringGet(showSeries ? "OlapChart_PopUpMenu_ShowSeries" : "OlapChart_PopUpMenu_HideSeries", ResourceAssembly);
				GetSeriesPopupMenu().ShowPopup(BarManager, PointToScreen(new Point(aEventArgs.X, aEventArgs.Y)));
            }
            else
            {
                // m_toolTipItem is set only for XY diagrams with a hit point, so for other chart
                // types this menu offers no drill items.
                bool isVisibleItem = !m_suppressSelection && IsActual && m_toolTipItem != null;

				LegendDrillByBarSubItemGet().Enabled = LegendDrillByOnNewPageBarSubItemGet().Enabled = isVisibleItem && DrillByEnable;
				LegendDrillByBarSubItemGet().Visibility = LegendDrillByOnNewPageBarSubItemGet().Visibility = isVisibleItem && DrillByEnable ? BarItemVisibility.Always : BarItemVisibility.Never;

				bool isLevelsDrillUpDownVisible = isVisibleItem && DrillUpDownEnable;
                
                if (isLevelsDrillUpDownVisible)
                {
                    m_measuresOrDimensionsItemTree = isTop ? m_toolTipItem.ItemTreeLeft : m_toolTipItem.ItemTreeTop;
					
                    m_measure_oppositeAxis_ItemTree = isTop ? m_toolTipItem.ItemTreeTop : m_toolTipItem.ItemTreeLeft;

                    OlapDataTree itemTree = m_measuresOrDimensionsItemTree;
                    if (itemTree != null && itemTree.Visible)
                    {
                        // For a measures node whose parent is the root, drill up and down are
                        // enabled from the opposite axis item. m_measuresOrDimensionsItemTree
                        // itself stays on the measures node.
                        if (itemTree.NameHierchy == "[Measures]" && itemTree.Parent != null)
                        {
                            if (itemTree.Parent.Parent != null)
                            {
                                m_measuresOrDimensionsItemTree = itemTree = itemTree.Parent;
                            }
                            else if (m_measure_oppositeAxis_ItemTree != null && m_measure_oppositeAxis_ItemTree.Visible)
                            {
                                itemTree = m_measure_oppositeAxis_ItemTree;
                            }
                        }

                        Actions.Enable(ACTION_DRILL_DOWN, (itemTree.CanCollapse || itemTree.CanExpand));
                        Actions.Enable(ACTION_DRILL_UP, (itemTree.NumberLevel > 0));
                    }
                    else
                    {
                        isLevelsDrillUpDownVisible = false;
                    }
                }

                Actions.Visible(ACTION_DRILL_DOWN, isLevelsDrillUpDownVisible);
                Actions.Visible(ACTION_DRILL_UP, isLevelsDrillUpDownVisible);

				Actions.Enable(ACTION_DRILLTHROUGH, isVisibleItem && DrillThroughEnable);
				Actions.Visible(ACTION_DRILLTHROUGH, isVisibleItem && DrillThroughEnable);

				Actions.Enable(ACTION_OLAP_ACTION, isVisibleItem && OlapActionEnable);
				Actions.Visible(ACTION_OLAP_ACTION, isVisibleItem && OlapActionEnable);
				LegendOlapActionBarSubItemGet().Visibility = isVisibleItem && OlapActionEnable ? BarItemVisibility.Always : BarItemVisibility.Never;
            
				m_legendPopupMenu = GetLegendPopupMenu();
				
				m_barButtonItemLegend.Caption = ResourceUtils.StringGet(showSeries ? "OlapChart_PopUpMenu_ShowSeries" : "OlapChart_PopUpMenu_HideSeries", ResourceAssembly);
				GetLegendPopupMenu().ShowPopup(BarManager, PointToScreen(new Point(aEventArgs.X, aEventArgs.Y)));
            }
        }

		protected override void OnObjectHotTracked(HotTrackEventArgs aEventArgs)
		{
			// line records how far the handler got. Its value goes into the wrapped exception
			// message.
			int line = 1000;

			try
			{
				// Hot tracking is ignored while either popup is open, so the hit series and point
				// stay as they were when the menu was opened.
				if (!GetLegendPopupMenu().Visible && !GetSeriesPopupMenu().Visible && !TooMuchData && aEventArgs.HitInfo != null)
				{
					line = 1001;
					if (m_needHideSeriesCursor)
					{
						line = 1002;
						bool isHitSeriesChanged = aEventArgs.HitInfo.InSeries
							? !object.ReferenceEquals(m_hitSeries, aEventArgs.HitInfo.Series)
							: m_hitSeries != null;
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
									// Axis highlighting applies only when the diagram has more
									// than one Y axis.
									if (view != null && view.AxisY != null && m_axesY != null && this.m_axesY.Count > 1)
										view.AxisY.Color = m_axisHiglightColor;
								}
							}
							else
							{
								line = 1006;
								if (this.m_axesY != null && this.m_axesY.Count > 1)
								{
									foreach (AxisYBase axisY in this.m_axesY.Values)
										if (axisY != null)
											axisY.Color = m_axisColor;
								}

								line = 1007;
								ClearSelection();
							}
						}
					}

					line = 1008;
					if (aEventArgs.HitInfo.InSeries)
						m_hitSeries = aEventArgs.HitInfo.Series;
					else
						m_hitSeries = null;

					line = 1009;
					if (m_allowMultipoints && m_allowMultipointsToolTips)
					{
						line = 1010;
						if (aEventArgs.HitInfo.SeriesPoint != null)
						{
							line = 1011;
							// The hint is shown again only after the mouse has moved since the
							// last hint. Repeated hot-track events at the same spot therefore do
							// not re-show it.
							if (this.m_hintMousePosition != Control.MousePosition)
							{
								if (m_multipointsToolTipDelay == 0)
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
									m_toolTipController.ShowHint(toolTipControllerShowEventArgs, m_hintMousePosition = Control.MousePosition);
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
									toolTipControlInfo.ToolTipPosition = m_hintMousePosition = Control.MousePosition;
									// The delay is held in seconds and the interval in
									// milliseconds, so 2 becomes 2000.
									toolTipControlInfo.Interval = m_multipointsToolTipDelay * 1000;
									line = 1020;
									m_toolTipController.ShowHint(toolTipControlInfo);
								}
							}
						}
						else
						{
							line = 1021;
							m_toolTipController.HideHint();
						}
					}

					line = 1022;
					m_hitSeriesPoint = aEventArgs.HitInfo.SeriesPoint;
				}
			}
			catch (Exception exception)
			{
				// The exception is wrapped and rethrown, so the base handler is skipped when it
				// fails.
				throw new ExceptionFramework(string.Format("OnObjectHotTracked exception, line = {0}, aEventArgs.HitInfo = {1}", line, aEventArgs.HitInfo), exception, ExceptionKind.Unknown);
			}

			base.OnObjectHotTracked(aEventArgs);
		}

		protected override void OnPaint(PaintEventArgs aEventArgs)
		{
			// The cursor is saved so the wait cursor set during a resize paint can be restored in
			// finally. m_onResize is cleared after every paint.
			Cursor cursor = Cursor.Current;

			if (m_onResize)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				m_drawSeriesLegenda.Clear();

				// With too much data, the chart is replaced by plain background.
				if (TooMuchData)
				{
					Rectangle clipper = new Rectangle(0, 0, Width, Height);
					aEventArgs.Graphics.FillRectangle(new SolidBrush(BackColor), clipper);
				}
				else
				{
					base.OnPaint(aEventArgs);
					OnChartPaint(aEventArgs.Graphics);
				}
				
				// Stale data is shaded over the chart. The trial notice is drawn last and covers
				// everything.
				if (!IsActual)
				{
					aEventArgs.Graphics.FillRectangle(OlapFormsFrameworkDefs.NotActualBrushGet(), aEventArgs.ClipRectangle);
				}
				
				if (m_trialExpired)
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
				if (m_onResize)
					Cursor.Current = cursor;
				m_onResize = false;
			}
		}

		protected override void OnSizeChanged(EventArgs aEventArgs)
		{
			// BeginInit and EndInit batch the legend, axis and scroll adjustments into one update.
			// Auto scrolling starts only after EndInit.
			base.BeginInit();

			if (Settings.LegendPosition != OlapChartLegendPosition.oclpAuto)
				LegendPositionAdjust();

			ChartSettingsApply();
			XAxisAdjust();
			AxisLabelsAdjust();
			ScrollBarsAdjust();

			base.EndInit();
			
			if (Settings.EnableXScrolling && Settings.AutomaticScrolling)
				StartAutoScroling();
			
			base.OnSizeChanged(aEventArgs);
		}

		protected FormsFramework.Windows.Forms.BarManagerHolder BarManagerHolder
		{
			get 
			{ 
				// The holder is created on first use and reused after that.
				FormsFramework.Windows.Forms.BarManagerHolder result = _barManagerHolder;
				if (result == null)
				{
					result = _barManagerHolder = new FormsFramework.Windows.Forms.BarManagerHolder(BarManager, ResourceAssembly);
				}
				return result;
			}
		}

		protected Assembly ResourceAssembly
		{
			get { return _resourceAssembly; }
		}

#region внутренние переменные и методы
		private void ResoureAssemblySet(Assembly aValue)
		{
			_resourceAssembly = aValue;
		}
#endregion

#region методы
		public void CanCollapseExpandSet(Boolean aTop, Boolean aLeft)
		{
			m_canCollapseExpandTop = aTop;
			m_canCollapseExpandLeft = aLeft;
		}

		/// <summary>
		/// aTop is checked against trees from the top header and aLeft against trees from the left
		/// header. Pass null to exclude nothing.
		/// </summary>
		public void CanCollapseExpandSet(List<string> aTop, List<string> aLeft)
		{
			m_canCollapseExpandMeasureUnique = aTop;
			m_canCollapseExpandDimensionUnique= aLeft;
		}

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
			// True whenever a diagram exists.
			Boolean maintainXYAxisEqually = Diagram != null;
			OlapChartArgument argument = Argument;

			return new ChartProperties(maintainXYAxisEqually, argument, Rotate, ShowLabels, ShowLegend, Type);
		}

		public void DataInit(OlapDataGrid aData, OlapMeasureCollectionBase aMeasures)
        {
            if (!ReferenceEquals(m_data, aData))
                m_dataMeasureDimensionUnique = true;
            m_data = aData.Grid;

			CalculateMaxMeasureValue(aData, aMeasures);

			m_drawing_headerTop_DrawingItems = DataTreeDrawingItemGet(aData.HeaderTop);
			m_drawing_headerLeft_DrawingItems = DataTreeDrawingItemGet(aData.HeaderLeft);
            m_measureNames = GetMeasuresNames(aData.HeaderTop, false);
            m_dimensionNames = GetMeasuresNames(aData.HeaderLeft, false);
            m_headerTop_DrawingItems = GetMeasureDimensionTree(aData.HeaderTop);
            m_headerLeft_DrawingItems = GetMeasureDimensionTree(aData.HeaderLeft);
            m_headerTopLeafs = aData.HeaderTop.Leafs;
			m_headerLeftLeafs = aData.HeaderLeft.Leafs;
			
            m_axesY = GetYAxes();

			// Past Settings.MaxDataItems the series are not rebuilt. The chart is then painted as
			// too much data.
			bool newAutoScaleNeeded = Settings != null && m_dataCellsCount > Settings.MaxDataItems;
			DataTooMuchProcess(newAutoScaleNeeded);
			if (!newAutoScaleNeeded)
				ResetSeries();

            ChartTextsUpdate();
		}

		public void DataUpdate()
		{
			// This does nothing until DataInit has supplied data.
			if (m_data != null)
			{
				m_axesY = GetYAxes();
				bool autoScaleNeeded = (m_dataCellsCount > Settings.MaxDataItems);
				DataTooMuchProcess(autoScaleNeeded);
				
				if (!autoScaleNeeded)
				{
					ResetSeries();
				}
				else
				{
					Series.Clear();
				}
				
				ChartTextsUpdate();
			}
		}

        public void DataUpdate(OlapChartSettingsChanged aSettingsChanged)
		{
			if (m_data == null)
				return;

			// A new MaxDataItems value matters only if it moves the cell count across the limit.
			// While the limit is still exceeded, the series stay cleared.
			if (aSettingsChanged == OlapChartSettingsChanged.ocscMaxDataItems)
			{
				if (!TooMuchData && m_dataCellsCount <= Settings.MaxDataItems)
					return;
				
				if (TooMuchData)
				{
					m_axesY = GetYAxes();

					if (m_dataCellsCount <= Settings.MaxDataItems)
					{
						DataTooMuchProcess(false);
					}
					else
					{
						Series.Clear();
					}
				}

				ChartTextsUpdate();
				return;
			}

			// Y axes are rebuilt only when all settings changed.
			if (aSettingsChanged == OlapChartSettingsChanged.ocscAll)
				m_axesY = GetYAxes();

			bool newAutoScaleNeeded = m_dataCellsCount > Settings.MaxDataItems;
			DataTooMuchProcess(newAutoScaleNeeded);
			if (!newAutoScaleNeeded)
				SettingsApply(aSettingsChanged);
			else
			{
				Series.Clear();
			}
			
			ChartTextsUpdate();
		}

		public void DataUpdateResume()
		{
			// This is a counter, so nested suspends need the same number of resumes. Nothing stops
			// the count from going below zero.
			m_updateDataSuspended--;
		}

		public void DataUpdateSuspend()
		{
			m_updateDataSuspended++;
		}

#endregion

    }
}
