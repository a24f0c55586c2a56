#if OLAPCHART_DUPLICATE
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using FrameworkBase.Exceptions;
using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FormsFramework.Common.Captions;
using OlapFormsFramework.Utils;
using OlapFormsFramework.Windows.Forms.Grid.Charting.Settings;
using OlapFormsFramework.Windows.Printing;
using OlapFramework;
using FrameworkBase.Utils;
using OlapFramework.Data;
using OlapFramework.Olap.Metadata;
using System.Drawing;
using System.Linq;
using OlapFramework.Olap.Metadata.Measures;
using OlapFramework.Olap.Metadata.Dimensions;
using DevExpress.XtraBars;
using System.Resources;

namespace OlapFormsFramework.Windows.Forms.Grid.Charting
{
    /// <summary>
    ///  Компонент для отображения OLAP-данных в виде диаграмм
    /// </summary>
    public partial class OlapChart : ChartControl, IActionListener, IMultiLanguage
    {
    	#region Методы
    	/// <summary> Метод заполнения диаграммы данными </summary>
        private void DataInit()
        {
        	// Stage marker reported in the exception message, so a failure can be placed within
        	// this method.
        	int lineNumber = 0;

        	// Returns before the cursor or layout are touched, so nothing needs restoring.
        	if(exportingToImageCounter > 0)
        		return;
        		
			exportingToImage = true;
			Cursor oldCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
        	
			base.SuspendLayout();
			try
			{
				int dataRowsCount, dataColumnsCount;

                BeginInit();
                seriesPointsNumbers.Clear();

				// если выбрано вращение, меняем строки и столбцы местами
				bool rotate = Argument == OlapChartArgument.ocaColumns;

				// The series count comes from the columns, or from the rows when rotated. Both
				// name arrays and the grid indexing below swap with it.
				dataRowsCount = rotate ? dataGrid.RowsCount : dataGrid.ColumnsCount;
				maxColumnsCount = dataRowsCount;
   				dataColumnsCount = rotate ? dataGrid.ColumnsCount : dataGrid.RowsCount;
				lineNumber = 1;
				
				// Определяем, были ли такие серии, в которых оба значения (ось и легенда)
				// - не пустые
				bool[] tFullValue = null;		
				// Empty-point flags from the previous build are reused only for XY charts, when
				// the last update was not a full one and the argument orientation is unchanged,
				// because only then do the stored point numbers still refer to the same rows. They
				// must be read before the series are cleared below.
				if((IsChartWithXY(Type))&&(lastUpdateAll == false)&&(Argument == lastArgument))
				{
					// изначально создаем массив со значениями true
					tFullValue = new bool[dataRowsCount];
					for (int i = 0; i < dataRowsCount; i++)
						tFullValue[i] = true;
					
					// схлопываем значения в массиве до false для тех точек, значения которых не входят в серию
					for (int i = 0; i < base.Series.Count; i++)
					{
						if (base.Series[i].Tag != null)
						{
							if (((OlapChartAdditionalSeriesParameters)base.Series[i].Tag).IsNotEmpty()==false)
							{
								if (((OlapChartAdditionalSeriesParameters)base.Series[i].Tag).GetData_PointNumber() < dataRowsCount)
									tFullValue[((OlapChartAdditionalSeriesParameters)base.Series[i].Tag).GetData_PointNumber()] = false;
							}		
						}
					}
				}
				lineNumber = 2;
				
				lastUpdateAll = false;
				lastArgument = Argument;
				base.Series.Clear();

				string[] dataColumnsNames = rotate ? dataDimension : dataMeasure;
				string[] dataRowsNames = rotate ? dataMeasure : dataDimension;
				string[] dataColor = rotate ? dataDimensionCaptions : dataMeasureCaptions;

				lineNumber = 3;
				string[] dataParentColumnsNames = rotate ? dataParentDimension : dataParentMeasure;
				string[] dataParentRowsNames = rotate ? dataParentMeasure : dataParentDimension;

				lineNumber = 4;

				bool isPie = IsPieChart(Type);

				// The cached label sizes depend on the names, which are rebuilt here.
				labelSizesCache = null;
				maxColumnNameLength = 0;
				
				List<SeriesPoint>[] seriesPoints = new List<SeriesPoint>[dataRowsCount];
				string[] seriesMeasureIDs = new string[dataRowsCount];
				string[] seriesMeasuresCaptions = new string[dataRowsCount];
				OlapChartType[] seriesTypes = new OlapChartType[dataRowsCount];
				int[] seriesPanes = new int[dataRowsCount];
				bool[] seriesItemsExists = new bool[dataRowsCount];
				
				lineNumber = 5;

				// Per-measure chart types and panes apply only when measure settings are allowed.
				bool separateMeasures = Settings.MeasureSettingsAllowed;
				bool allowPanes = this.Settings.MeasureSettingsAllowed;
				
				lineNumber = 6;

				int dataCount = 0;
				for (int i = 0; i < dataRowsCount; i++)
				{
					if (string.IsNullOrEmpty(dataColumnsNames[i]))
					{
						// Counts down for each unnamed series here and each hidden-pane series
						// below. A result of 0 skips the pane layout.
						maxColumnsCount--;
						seriesPanes[i] = -1;
						seriesItemsExists[i] = false;
						continue;
					}

					lineNumber = 7;
					
					seriesMeasureIDs[i] = null;
					
           			seriesPoints[i] = new List<SeriesPoint>();
           			seriesItemsExists[i] = false;
           			
           			lineNumber = 8;
           			
					for (int j = 0; j < dataColumnsCount; j++)
					{
						if (!string.IsNullOrEmpty(dataRowsNames[j]))
	               		{
	               			lineNumber = 9;
	               			
	               			OlapDataItem dataItem = (rotate ? dataGrid[i, j] : dataGrid[j, i]);

	               			lineNumber = 10;
	               			
               				// A missing or non-Normal item still gives an argument-only point, so
               				// every series keeps the same arguments in the same order.
               				SeriesPoint point = (dataItem != null && dataItem.State == OlapDataItemState.odisNumber ?
               								new SeriesPoint(dataRowsNames[j], new double[] { Decimal.ToDouble((decimal)dataItem.Value) }) :
               								new SeriesPoint(dataRowsNames[j]));
               				
			               	lineNumber = 11;
			               	
			               	OlapChartAdditionalPointParameters olapChartPoint = new OlapChartAdditionalPointParameters();
			               	point.Tag = olapChartPoint;
		               		// The point number is always the grid's second index and the series
		               		// number the first, whatever the rotation.
		               		olapChartPoint.SetData_PointNumber((rotate ? j : i));
		               		olapChartPoint.SetData_SeriesNumber((rotate ? i : j));
		               		olapChartPoint.SetData_Color(GradientUtils.DifferentColorGet(j));
		               		
		               		
               				if (dataItem != null && dataItem.State == OlapDataItemState.odisNumber)
               				{
               					lineNumber = 12;
               					
               					// Label is the parent names, then a line break if they are
               					// non-empty, then "caption: " and the formatted value. Pie charts
               					// also keep the value part separately.
               					string tLabel = dataParentColumnsNames[i] + dataParentRowsNames[j];
               					if (!string.IsNullOrEmpty(tLabel))
               						tLabel += Environment.NewLine;
               					tLabel += dataItem.MeasureCaption + @": ";
               					olapChartPoint.SetLabel_PartTotal(tLabel);
               					
               					lineNumber = 13;
               					
               					if (isPie)
               					{
               						string tLabelPart1 = olapChartPoint.GetLabel_PartTotal();
               						string tLabelPart2 = GetFormattedValue((double)(decimal)dataItem.Value,dataItem.MeasureID,dataItem.Text);
               						olapChartPoint.SetLabel_Part2(tLabelPart2);
               						olapChartPoint.SetLabel_PartTotal(tLabelPart1+tLabelPart2);
               					}
               					else
               					{
               						olapChartPoint.SetLabel_PartTotal(olapChartPoint.GetLabel_PartTotal()+GetFormattedValue((double)(decimal)dataItem.Value,dataItem.MeasureID,dataItem.Text));
								}
               					
               					lineNumber = 14;
               					
               					seriesMeasureIDs[i] = dataItem.MeasureID;
               					seriesMeasuresCaptions[i]=dataItem.MeasureCaption;

               					if (dataRowsNames[j].Length > maxColumnNameLength)
               						maxColumnNameLength = dataRowsNames[j].Length;
               					
               					dataCount++;
               					
               					seriesItemsExists[i] = true;
               				}

               				lineNumber = 15;

		               		seriesPoints[i].Add(point);
	               		}
					}
           			
					lineNumber = 16;

					// The per-measure type applies only when measure settings are allowed and it
					// is not octNone. A series with no Normal item has no measure ID, so it gets
					// the chart type and pane ocpNotShow.
					seriesTypes[i] = ((separateMeasures)&&(seriesMeasureIDs[i] != null)&&(this.Settings.MeasureChartTypeGet(seriesMeasureIDs[i]) != OlapChartType.octNone) ?
						this.Settings.MeasureChartTypeGet(seriesMeasureIDs[i]) : Type);
					
					lineNumber = 17;
					if (allowPanes)
					  	seriesPanes[i] = (int)(seriesMeasureIDs[i] == null ? OlapChartPane.ocpNotShow : this.Settings.MeasureChartPaneGet(seriesMeasureIDs[i]));
				}
				
				lineNumber = 18;
				
				myPaneGroups = null;
				if (allowPanes)
				{
					lineNumber = 19;
					myPaneGroups = new List<Pair<int, List<string>>>();
					
					int measuresSeparatedCount = 0;
					int measuresSeparatedParentNumber = -1;
					int measuresSeparatedPieceCount = -1;
					
					// Renumbers the pane values in place into a dense sequence. Parent numbers are
					// walked upward from -1. Series still at -1 stay -1, and each later number
					// that has at least one series gets the next index from 0, so empty numbers
					// take no index. Example: {-1, 2, 2, 5} becomes {-1, 0, 0, 1}. A new index
					// never exceeds the current parent number, so no series is matched twice. The
					// loop ends only once every series has been counted, so each pane value must
					// be -1 or more.
					while(measuresSeparatedCount < dataRowsCount)
					{
						
						lineNumber = 20;
						
						int measuresSeparatedCurrentCount = 0;
						Pair<int, List<string>> currentMeasureSeparatedParent = new Pair<int, List<string>>(-1, new List<string>());
						for (int i = 0; i < dataRowsCount; i++)
						{
							if (seriesPanes[i] == measuresSeparatedParentNumber)
							{
								seriesPanes[i] = measuresSeparatedPieceCount;
								measuresSeparatedCount++;
								measuresSeparatedCurrentCount++;
								
								if(!currentMeasureSeparatedParent.Second.Contains(seriesMeasuresCaptions[i]))
									currentMeasureSeparatedParent.Second.Add(seriesMeasuresCaptions[i]);
							}
						}
						
						lineNumber = 21;
						// The first pass (parent -1) always moves the index from -1 to 0 and
						// records no group. Every later non-empty parent adds one group holding
						// its original pane number and its distinct measure captions.
						if ((measuresSeparatedCurrentCount>0)||(measuresSeparatedPieceCount==-1))
						{
							if (measuresSeparatedPieceCount != -1)
							{
								currentMeasureSeparatedParent.First = measuresSeparatedParentNumber;
								myPaneGroups.Add(currentMeasureSeparatedParent);
							}
							
							measuresSeparatedPieceCount++;
						}
						
						measuresSeparatedParentNumber++;
					}
				}
				
				lineNumber = 22;
				
				// найдем максимальную длину значений из параметра строк
				maxParentRowNameLength = 0;
				for (int i = 0; i < dataRowsCount; i++)
				{
					if(string.IsNullOrEmpty(dataColumnsNames[i])) continue;
					// Only series that are shown count toward the longest row name.
					if (seriesPanes[i] == -1) continue;
					if (dataColumnsNames[i].Length > maxParentRowNameLength)
						maxParentRowNameLength = dataColumnsNames[i].Length;
				}					

				lineNumber = 23;
				
				// найдем максимальную длину значений из параметра столбцов
				maxParentColumnNameLength = 0;
				for (int i = 0; i < dataColumnsCount; i++)
				{
					if(string.IsNullOrEmpty(dataRowsNames[i])) continue;
					if (dataRowsNames[i].Length > maxParentColumnNameLength)
						maxParentColumnNameLength = dataRowsNames[i].Length;
				}					
				
				lineNumber = 24;
				int color_counter = 0;
				Color[] seriesColors = new Color[dataRowsCount];
				bool colorsNotSet = true;
				foreach(string color in dataColor)
				{
					if(!string.IsNullOrEmpty(color))
					{
						colorsNotSet = false;
						break;
					}
				}

				
				// Without any caption, each visible series gets the next distinct colour. Hidden
				// or empty series get Transparent and use up no colour.
				if (colorsNotSet)
				{
					for(int i = 0; i < dataRowsCount; i++)
					{
						if((string.IsNullOrEmpty(dataColumnsNames[i]))||(seriesItemsExists[i] == false)||((allowPanes)&&(seriesPanes[i] == -1)))
							seriesColors[i] = Color.Transparent;
						else
							seriesColors[i] = GradientUtils.DifferentColorGet(color_counter++);
					}
				}
				else
				{
					for(int i = 0; i < dataRowsCount; i++)
					{
						if((string.IsNullOrEmpty(dataColumnsNames[i]))||(seriesItemsExists[i] == false)||((allowPanes)&&(seriesPanes[i] == -1)))
							seriesColors[i] = Color.Transparent;
						else
						{
							// With captions present, a series takes over the colour of an earlier
							// series with the same caption but a different type or pane, unless a
							// same-caption, same-type, same-pane series already uses it. Example:
							// "A" bar gets red and "A" line reuses red. A second "A" bar gets a
							// new colour, because red already belongs to a bar in that pane.
							List<Color> selectedColors = new List<Color>();
							for(int k = 0; k < i; k++)
							{
								if(seriesColors[k] != Color.Transparent)
								{
									if((dataColor[k] == dataColor[i])&&(seriesTypes[k] == seriesTypes[i])&&(seriesPanes[k] == seriesPanes[i]))
										selectedColors.Add(seriesColors[k]);
								}
							}
							
							bool needToFind = false;
							for(int k = 0; k < i; k++)
							{
								if(seriesColors[k] != Color.Transparent)
								{
									if((dataColor[k] == dataColor[i])&&((seriesTypes[k] != seriesTypes[i])||(seriesPanes[k] != seriesPanes[i]))&&(!selectedColors.Contains(seriesColors[k])))
									{
										needToFind = true;
										break;
									}
								}
							}
															
							if (needToFind)
							{
								for(int k = 0; k < i; k++)
								{
									if(seriesColors[k] != Color.Transparent)
									{
										if((dataColor[k] == dataColor[i])&&((seriesTypes[k] != seriesTypes[i])||(seriesPanes[k] != seriesPanes[i]))&&(!selectedColors.Contains(seriesColors[k])))
										{
											seriesColors[i] = seriesColors[k];
											break;
										}
									}
								}									
							}
							else
								seriesColors[i] = GradientUtils.DifferentColorGet(color_counter++);
						}
					}
				}

           		lineNumber = 241;
           		
           		RecalculateInitialSizeParams();
           		InitializeLegendPositions();
				InitializeColorPalette();

				lineNumber = 242;
           		
				base.Legend.Visible = this.dataParams.ShowLegend;

				InitializeChartView();
				InitializeXYProperties();

				base.EndInit();
				lineNumber = 243;					

				// Создание серий данных				
				
				bool isFullValues = (Type == OlapChartType.octFullStackedBar) || (Type == OlapChartType.octFullStackedArea) || (Type == OlapChartType.octFullStackedSplineArea)
					||(Type == OlapChartType.octFullStackedBar3D) || (Type == OlapChartType.octFullStackedArea3D) || (Type == OlapChartType.octFullStackedSplineArea3D);
				bool seriesAdded = true;
				bool acceptAxisY = true;
				bool needBeginInit = false;
				// Series are added in five passes ordered by GetPaneMember of their type. A series
				// whose value falls outside 0..4 is never added.
				for (int k = 0; k < 5; k++)
				{
					for (int i = 0; i < dataRowsCount; i++)
					{
						if(( !string.IsNullOrEmpty(dataColumnsNames[i]))&&(seriesItemsExists[i]))
           				{
           					if(k == GetPaneMember(seriesTypes[i]))
           					{
           						if((allowPanes)&&(seriesPanes[i] == -1))
								{
									// Each series is seen in only one pass, so this subtracts at
									// most once per series.
									maxColumnsCount--;
           							continue;
           						}
           						
           						lineNumber = 25;
           						
           						// The first added series runs outside an init block because it
           						// sets up the axis and clears the panes below. All later series
           						// are added inside one BeginInit, which is closed after the loop.
           						if((acceptAxisY == false)&&(seriesAdded))
               					{
               						BeginInit();
               						seriesAdded = false;
               						needBeginInit = true;
               					}
           						
								Series s = new Series(dataColumnsNames[i], seriesTypes[i]);
               					s.View.Color = seriesColors[i];
           						
           						s.Points.AddRange(seriesPoints[i].ToArray());
           						// A per-measure label setting wins unless measures are on the X
           						// axis or the setting is NotSet. Otherwise the global ShowLabels
           						// applies.
           						s.Label.Visible = (seriesMeasureIDs[i]!=null)&&(!this.Settings.MeasuresAreOnXAxis)
           							&&(this.Settings.MeasureChartShowLabelsGet(seriesMeasureIDs[i]) != OlapChartShowLabels.ocslDefault) ?
									this.Settings.MeasureChartShowLabelsGet(seriesMeasureIDs[i]) == OlapChartShowLabels.ocslShowAlways :
									dataParams.ShowLabels;
								if (dataParams.LabelsFont != null)
        							s.Label.Font = GetFont(dataParams.LabelsFont);
        							
        						OlapChartAdditionalSeriesParameters seriesInfo = new OlapChartAdditionalSeriesParameters();
               					s.Tag = seriesInfo;

               					seriesInfo.SetData_PointNumber(i);

               					// для столбцовых диаграмм надо сделать так, чтобы зачеркивались пустые столбцы
               					if((tFullValue != null)&&(i < tFullValue.Length))
	               					if (tFullValue[i] == false)
	               						seriesInfo.SetIsNotEmpty(false);
               					
               					seriesInfo.SetData_Color(seriesColors[i]);
               					seriesInfo.SetType(seriesTypes[i]);

               					lineNumber = 26;

           						// Overlap resolving applies only when there are 50 or fewer valued
           						// points across all series.
           						if (dataCount <= 50)
               					{
									if ((seriesTypes[i] == OlapChartType.octPie3D) || (seriesTypes[i] == OlapChartType.octDoughnut3D))
									{
										if(s.Label is PieSeriesLabel)
											((PieSeriesLabel)s.Label).Position = PieSeriesLabelPosition.TwoColumns;
									}
									s.Label.OverlappingOptions.Indent = 1;
									s.Label.OverlappingOptions.ResolveOverlapping = true;
               					}

								lineNumber = 27;

           						s.PointOptions.PointView = PointView.Values;
           						s.LegendPointOptions.PointView = PointView.Argument;
           						
           						if (IsNormalized)
           							s.PointOptions.ValueNumericOptions.Format = NumericFormat.Percent;
           						
           						if(s.PointOptions is FullStackedPointOptions)
           							((FullStackedPointOptions)s.PointOptions).PercentOptions.PercentageAccuracy = 4;
           						if(s.PointOptions is PiePointOptions)
           						{
           							((PiePointOptions)s.PointOptions).PercentOptions.PercentageAccuracy = 4;
           							((PiePointOptions)s.PointOptions).PercentOptions.ValueAsPercent = this.Settings.PieLabelValueAsPercent;
           							s.PointOptions.ValueNumericOptions.Format = (this.Settings.PieLabelValueAsPercent ? NumericFormat.Percent : NumericFormat.General);
           						}
           						
               					if (s.View is LineSeriesView)
               					{
               						((LineSeriesView)s.View).LineMarkerOptions.FillStyle.FillMode = FillMode.Gradient;
               						if (((LineSeriesView)s.View).LineMarkerOptions.FillStyle.Options is PolygonGradientFillOptions)
               						{
               							((PolygonGradientFillOptions)((LineSeriesView)s.View).LineMarkerOptions.FillStyle.Options).GradientMode = PolygonGradientMode.RightToLeft;
               							((PolygonGradientFillOptions)((LineSeriesView)s.View).LineMarkerOptions.FillStyle.Options).Color2 = GradientUtils.LighterColorGet(seriesColors[i]);
									}

               						((LineSeriesView)s.View).LineMarkerOptions.Visible = true;
               						((LineSeriesView)s.View).LineMarkerOptions.Size = 8;
               						
               						if (seriesTypes[i] == OlapChartType.octLine)
               							((LineSeriesView)s.View).LineMarkerOptions.Kind = MarkerKind.Triangle;

               						if (seriesTypes[i] == OlapChartType.octStepLine)
               							((LineSeriesView)s.View).LineMarkerOptions.Kind = MarkerKind.Square;
               							
               						if (seriesTypes[i] == OlapChartType.octSpline)
               							((LineSeriesView)s.View).LineMarkerOptions.Kind = MarkerKind.Diamond;
               					}

               					lineNumber = 28;

               					if (s.View is PointSeriesView)
               					{
               						((PointSeriesView)s.View).PointMarkerOptions.FillStyle.FillMode = FillMode.Gradient;
               						if (((PointSeriesView)s.View).PointMarkerOptions.FillStyle.Options is PolygonGradientFillOptions)
               						{
               							((PolygonGradientFillOptions)((PointSeriesView)s.View).PointMarkerOptions.FillStyle.Options).GradientMode = PolygonGradientMode.RightToLeft;
               							((PolygonGradientFillOptions)((PointSeriesView)s.View).PointMarkerOptions.FillStyle.Options).Color2 = GradientUtils.LighterColorGet(seriesColors[i]);
									}
               					}

               					if (s.View is BarSeriesView)
               					{
               						((BarSeriesView)s.View).FillStyle.FillMode = FillMode.Gradient;
               						if (((BarSeriesView)s.View).FillStyle.Options is RectangleGradientFillOptions)
               						{
               							((RectangleGradientFillOptions)((BarSeriesView)s.View).FillStyle.Options).GradientMode = RectangleGradientMode.RightToLeft;
               							((RectangleGradientFillOptions)((BarSeriesView)s.View).FillStyle.Options).Color2 = GradientUtils.LighterColorGet(seriesColors[i]);
									}
               					}

               					if (s.View is AreaSeriesView)
               					{
               						((AreaSeriesView)s.View).FillStyle.FillMode = FillMode.Solid;
               						
               						// Full-stacked areas stay opaque. The others get partial
               						// transparency so overlapping areas stay visible.
               						if (!isFullValues)
	               						((AreaSeriesView)s.View).Transparency = 130;
               						
               						((AreaSeriesView)s.View).MarkerOptions.Visible = true;
               						((AreaSeriesView)s.View).MarkerOptions.Size = 8;

               						if (seriesTypes[i] == OlapChartType.octArea)
               						{
               							((AreaSeriesView)s.View).MarkerOptions.Kind = MarkerKind.Pentagon;
               						}
               							
               						if (seriesTypes[i] == OlapChartType.octSplineArea)
               						{
               							((AreaSeriesView)s.View).MarkerOptions.Kind = MarkerKind.Star;
               							((AreaSeriesView)s.View).MarkerOptions.StarPointCount = 4;
               						}
               					}

           						if (s.View is PieSeriesView)
           						{
           							((PieSeriesView)s.View).Titles.Add(GetPieTextTitle());
           							((PieSeriesView)s.View).RuntimeExploding = true;
           						}
           							
           						if (s.View is Pie3DSeriesView)
									((Pie3DSeriesView)s.View).Titles.Add(GetPieTextTitle());
           						
								base.Series.Add(s);
								
           						// A series flagged as empty from the previous build has its points
           						// disabled once it is in the collection. The flag is then set back
           						// to true.
           						if (!seriesInfo.IsNotEmpty())
           						{
           							seriesInfo.SetIsNotEmpty(true);
									EnableSeriesAtPoints(s,false);
           						}

								lineNumber = 29;

           						// Clearing secondary axes and panes must happen before any series
           						// is assigned a pane. That is why it runs only once, right after
           						// the first series is added.
           						if (acceptAxisY)
								{
               						XYDiagram d = base.Diagram as XYDiagram;
               						if (d != null) 
               						{
										d.SecondaryAxesY.Clear();
               							d.AxisY.Visible = paneExternalAxisY == null;
										d.Panes.Clear();

										d.AxisY.NumericOptions.Format = (isFullValues ? NumericFormat.Percent : NumericFormat.General);
										d.AxisY.NumericOptions.Precision = (isFullValues ? 2 : 0);
               						}
               						acceptAxisY = false;
           						}

								lineNumber = 30;

           						if (allowPanes)
								{
									if ((base.Diagram is XYDiagram))
									{
										
										XYDiagram d = (XYDiagram)base.Diagram;

										while (d.Panes.Count < seriesPanes[i])
											d.Panes.Add(new XYDiagramPane());
										
										// Index 0 is the default pane and index n is Panes[n-1].
										// The loop above creates panes up to that index, which the
										// dense renumbering keeps small.
										XYDiagramPaneBase p = (seriesPanes[i] != 0 ? d.Panes[seriesPanes[i]-1] : d.DefaultPane);
										OlapChartPane pn = (seriesMeasureIDs[i] == null ? OlapChartPane.ocpNotShow : this.Settings.MeasureChartPaneGet(seriesMeasureIDs[i]));
										// The back colour comes from the measure's pane setting,
										// not from the renumbered index.
										p.BackColor = dataParams.Appearance.ChartPaneGet(pn).ColorBack;
										
										((XYDiagramSeriesViewBase)s.View).Pane = p;
									}
								}
								
								lineNumber = 31;
								
								if (paneExternalAxisY != null)
               					if (seriesMeasureIDs[i] != null)
               						if (Diagram != null)
               						{
               							SecondaryAxisY paneSecondaryAxis = null;
               							// The first axis whose measure list holds this series'
               							// measure is used.
               							foreach(KeyValuePair<List<string>, AxisYBase> pair in paneExternalAxisY)
               							{
               								if(pair.Key.Contains(seriesMeasureIDs[i]))
               								{
               									paneSecondaryAxis = (SecondaryAxisY)pair.Value;
               									break;
               								}
               							}
										if(!((XYDiagram)Diagram).SecondaryAxesY.Contains(paneSecondaryAxis))
               								((XYDiagram)Diagram).SecondaryAxesY.Add(paneSecondaryAxis);
               							((XYDiagramSeriesViewBase)s.View).AxisY = paneSecondaryAxis;
               							
               							if(isFullValues)
               							{
		               						paneSecondaryAxis.NumericOptions.Format = NumericFormat.Percent;
											paneSecondaryAxis.NumericOptions.Precision = 2;
               							}
               						}
            				}
           				}
               		}
           		}
				if(needBeginInit == true)
					base.EndInit();
				
				lineNumber = 32;					
					
                XYDiagram xyDiagram = base.Diagram as XYDiagram;
                if (xyDiagram != null)
                {
					lineNumber = 33;
					lineNumber = 34;						
					
					BeginInit();
					
					xyDiagram.Rotated = Rotate;
					xyDiagram.AxisX.Reverse = Rotate;
					
					OlapChartXAxisSettings xAxisSettings = dataParams.XAxis;
					// On a rotated diagram the label angle is shifted by -90, so 45 becomes -45.
					// Antialiasing is used only for angles that are not a multiple of 90.
					xyDiagram.AxisX.Label.Angle = (!Rotate) ? xAxisSettings.Orientation : (xAxisSettings.Orientation - 90);
					xyDiagram.AxisX.Label.Antialiasing = !(xAxisSettings.Orientation % 90 == 0);
					
					if (xAxisSettings.Font != null)
					{
						xyDiagram.AxisX.Label.TextColor = xAxisSettings.Font.ColorText;
						xyDiagram.AxisX.Label.Font = GetFont(xAxisSettings.Font);
					}

					xyDiagram.AxisX.GridLines.Visible = true;
					xyDiagram.AxisY.GridLines.Visible = false;
					xyDiagram.AxisY.GridLines.MinorVisible = false;
					
					xyDiagram.Margins.Right = 0;
					xyDiagram.Margins.Top = 0;
					
					xyDiagram.AxisX.CustomLabels.Clear();
					InitializeLabelsForAxisX();

					lineNumber = 35;					

					if (paneExternalAxisY != null)
					{
						foreach(KeyValuePair<List<string>, AxisYBase> pair in paneExternalAxisY)
						{
							
							pair.Value.GridLines.Visible = true;
							pair.Value.GridLines.MinorVisible = true;

							// An axis with an empty measure list uses Y axis setting 0.
							int chartYAxis = (pair.Key.Count == 0 ? 0 : Settings.MeasureChartYAxisGet(pair.Key[0]));
							InitPaneExternalAxisY(pair.Value, chartYAxis, pair.Key);
						}
					}
					else
					{
						List<OlapMetadataObjectBase> mdObjList = GetAxisMeasureList().First;
						List<String> measureList = new List<string>();
						foreach(OlapMetadataObjectBase obj in mdObjList)
							measureList.Add(obj.ID);
						
						InitPaneExternalAxisY(xyDiagram.AxisY, 0, measureList);
					}
						
					lineNumber = 36;					

					if (maxColumnsCount > 0)
					{
						if (xyDiagram.Panes.Count > 0)
						{
							lineNumber = 37;
							
							xyDiagram.PaneLayoutDirection = (Rotate ? PaneLayoutDirection.Horizontal : PaneLayoutDirection.Vertical);
							xyDiagram.Margins.Top = 20;
							xyDiagram.DefaultPane.Weight = 1;
							
							xyDiagram.AxisX.SetVisibilityInPanes(false, xyDiagram.DefaultPane);
							foreach(XYDiagramPane pane in xyDiagram.Panes)
							{
								xyDiagram.AxisX.SetVisibilityInPanes(false, pane);
								
								pane.Weight = 1;
							}
							lineNumber = 38;					

							// The X axis labels appear in one pane only: the default pane when
							// rotated, otherwise the last pane.
							xyDiagram.AxisX.SetVisibilityInPanes(true, (Rotate ? (XYDiagramPaneBase)xyDiagram.DefaultPane : (XYDiagramPaneBase)xyDiagram.Panes[xyDiagram.Panes.Count - 1]));
							
							// Width estimate per character, e.g. 10 characters unrotated gives 42.
							double fontSizeVariation = Rotate ? 5.6 : 4.2; 
							
							textPanesTotalWidth = maxParentColumnNameLength * fontSizeVariation;
							SetMultiPaneXAxisLabelVisibility();
						}
						else
						{
							xyDiagram.AxisX.SetVisibilityInPanes(true, xyDiagram.DefaultPane);
						}	
					}
                    
					EndInit();
					lineNumber = 381;					

					OnChartChanged();
                }
				
				lineNumber = 39;					
                
                SimpleDiagram simpleDiagram = Diagram as SimpleDiagram;
                if (simpleDiagram != null)
                {
					simpleDiagram.LayoutDirection = (Rotate ? LayoutDirection.Vertical : LayoutDirection.Horizontal);
					EnableExploding();
                }

                Diagram3D diagram3D = base.Diagram as Diagram3D;
                if (diagram3D != null)
                {
					diagram3D.RuntimeRotation = true;
					diagram3D.RuntimeZooming = true;
                }

                SimpleDiagram3D simpleDiagram3D = base.Diagram as SimpleDiagram3D;
                if (simpleDiagram3D != null)
                {
					simpleDiagram3D.LayoutDirection = (Rotate ? LayoutDirection.Vertical : LayoutDirection.Horizontal);
					EnableExploding();
                }
                
                XYDiagram3D xyDiagram3D = base.Diagram as XYDiagram3D;
                if (xyDiagram3D != null)
                {
					xyDiagram3D.AxisY.NumericOptions.Format = (isFullValues ? NumericFormat.Percent : NumericFormat.General);
					xyDiagram3D.AxisY.NumericOptions.Precision = (isFullValues ? 2 : 0);
                }
				
				
				specialStateVerticalLinesActivity = IfSpecialStateVerticalLinesActive(Type);
				ClearSelection();
			}
    		catch (Exception ex)
    		{
    			throw new ExceptionFramework(String.Format( "Exception in OlapChart.DataInit()\n\tlineNumber = {0}\n",lineNumber),ex);
    		}
            finally
            {
				// Runs even on failure, so layout and cursor are always restored.
				base.ResumeLayout(false);

				Cursor.Current = oldCursor;
			}
        }
    	#endregion
    }
}
#endif
