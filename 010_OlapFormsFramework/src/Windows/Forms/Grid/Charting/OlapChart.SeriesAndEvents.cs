/*
 * Rebuilds the chart's series, panes and axes from the loaded data array, and raises the chart's
 * events to ask the host for actions, controls, drill-by lists, measures and captions.
 * DataSettingsInit first works out each series' measure, chart type and pane, then compacts pane
 * numbers, and then styles the existing base.Series entries in drawing order before setting up
 * axes and pie layout. LeafTitlesGet flattens an OlapDataTree into one multi-line title per leaf,
 * with null for hidden or total leaves. LabelsCreate builds three overlay labels, and one of them
 * opens a settings dialog that previews changes live and restores the old settings on cancel.
 */
namespace OlapFormsFramework.Windows.Forms.Grid.Charting {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Text;
	using System.Windows.Forms;
	using DevExpress.XtraCharts;
	using FrameworkBase.Utils;
	using FrameworkBase.Exceptions;
	using Grid;
	using FormsFramework.Common.Actions;
	using OlapFramework.Data;
	using OlapFramework.Utils;
	using OlapFramework.Olap.Metadata;
	using OlapFormsFramework.Business;
	using OlapFormsFramework.Common;
	using OlapFormsFramework.Common.EventArguments;
	using OlapFormsFramework.Windows.Forms.Grid.Charting.Settings;

	public partial class OlapChart : ChartControl, IActionListener, FormsFramework.Common.IMultiLanguage {
		/// <summary>
		/// Configures series that already exist in base.Series and never adds any, so base.Series
		/// must hold at least as many entries as the series drawn here. The title arrays must be at
		/// least as long as the series and point counts. Layout stays suspended and a wait cursor
		/// shows for the whole run.
		/// </summary>
		private void DataSettingsInit() {
			fHasData = true;
			Cursor cursorOld = Cursor.Current; Cursor.Current = Cursors.WaitCursor;
			// lineNumber is only a progress marker. It goes into the message of the wrapped
			// exception so that a failure can be placed within this method.
			int lineNumber = 0;
			base.SuspendLayout();
			try {
				// The inner catch wraps any failure, and the outer finally resumes layout and
				// restores the cursor even when that wrapped exception is thrown.
				try {
					base.BeginInit();
					fClickedPoints.Clear();
					// When the argument is columns, each row becomes a series and each column a
					// point, and the reverse otherwise. fSeriesCount starts as the series count and is
					// decremented for every series that is skipped.
					bool isColumns = Argument == OlapChartArgument.ocaColumns;
					fSeriesCount = isColumns ? fDataArray.RowsCount : fDataArray.ColumnsCount;
					int seriesCount = fSeriesCount;
					int pointsCount = isColumns ? fDataArray.ColumnsCount : fDataArray.RowsCount;
					lineNumber = 1;
					fArgument = Argument;
					// A null or empty title marks a hidden entry. LeafTitleAdd produces null for
					// hidden or total leaves, and such series or points are skipped throughout
					// this method.
					string[] seriesTitles = isColumns ? fChartRowHierchies : fChartColumnHierchies;
					string[] pointTitles = isColumns ? fChartColumnHierchies : fChartRowHierchies;
					lineNumber = 3;
					fLabelText = null;
					fMaxPointTitleLength = 0;
					string[] measureIDs = new string[seriesCount];
					string[] measureCaptions = new string[seriesCount];
					OlapChartType[] chartTypes = new OlapChartType[seriesCount];
					int[] panes = new int[seriesCount];
					bool[] hasData = new bool[seriesCount];
					lineNumber = 5;
					bool typesAllowed = Settings.MeasureSettingsAllowed;
					bool panesAllowed = Settings.MeasureSettingsAllowed;
					lineNumber = 6;
					// For each shown series, the last numeric cell across the shown points sets
					// its measure ID and caption. For example, if points 0 and 2 hold numbers of
					// measures A and B, the series takes B.
					for (int seriesIndex = 0; seriesIndex < seriesCount; ++seriesIndex) {
						if (!String.IsNullOrEmpty(seriesTitles[seriesIndex])) {
							lineNumber = 7;
							measureIDs[seriesIndex] = null;
							hasData[seriesIndex] = false;
							for (int pointIndex = 0; pointIndex < pointsCount; ++pointIndex) {
								if (!String.IsNullOrEmpty(pointTitles[pointIndex])) {
									lineNumber = 9;
									OlapDataItem item = isColumns ? fDataArray[seriesIndex, pointIndex] : fDataArray[pointIndex, seriesIndex];
									lineNumber = 10;
									// Cells that are null or not in state odisNumber are ignored.
									// A series with no numeric cell keeps hasData false and is
									// never drawn.
									if (item != null && item.State == OlapDataItemState.odisNumber) {
										lineNumber = 12;
										measureIDs[seriesIndex] = item.MeasureID;
										measureCaptions[seriesIndex] = item.MeasureCaption;
										// fMaxPointTitleLength counts only point titles that have a valid cell;
										// fMaxArgumentLength, below, counts every non-empty point title.
										if (pointTitles[pointIndex].Length > fMaxPointTitleLength) {
											fMaxPointTitleLength = pointTitles[pointIndex].Length;
										}
										hasData[seriesIndex] = true;
									}
								}
							}
							lineNumber = 16;
							// A measure's own chart type wins when measure settings are allowed
							// and it is not octNone. Otherwise, and for a series with no measure,
							// the chart-wide Type is used.
							chartTypes[seriesIndex] = typesAllowed && measureIDs[seriesIndex] != null && Settings.MeasureChartTypeGet(measureIDs[seriesIndex]) != OlapChartType.octNone ? Settings.MeasureChartTypeGet(measureIDs[seriesIndex]) : Type;
							lineNumber = 17;
							if (panesAllowed) {
								// When panes are not allowed, shown series keep the default 0 in
								// panes.
								panes[seriesIndex] = measureIDs[seriesIndex] == null ? (int) OlapChartPane.ocpNotShow : (int) Settings.MeasureChartPaneGet(measureIDs[seriesIndex]);
							}
						}
						else {
							fSeriesCount -= 1;
							// Pane -1 marks a series that is not shown, and the compaction below
							// keeps it at -1.
							panes[seriesIndex] = -1;
							hasData[seriesIndex] = false;
						}
					}
					lineNumber = 18;
					fXAxisLabelFormatting = null;
					if (panesAllowed) {
						lineNumber = 19;
						// This renumbers panes in place so they run 0, 1, 2... with no gaps, while
						// -1 stays -1. For example, panes {-1, 0, 3, 3} become {-1, 0, 1, 1}, and
						// fXAxisLabelFormatting gets (0, captions) and (3, captions). fXAxisLabelFormatting[k] describes compacted
						// pane k and keeps its original number in First. Every entry must be -1 or
						// greater, or it is never matched and assignedCount never reaches
						// seriesCount.
						fXAxisLabelFormatting = new List<Pair<int, List<string>>>();
						{
							int assignedCount = 0;
							int paneOld = -1;
							int paneNew = -1;
							// The first pass always handles paneOld -1, maps it to -1 and adds no
							// formatting entry, and afterwards paneNew is 0 whether or not any
							// series sat at -1.
							while (assignedCount < seriesCount) {
								lineNumber = 20;
								int paneSeriesCount = 0;
								Pair<int, List<string>> paneInfo = new Pair<int, List<string>>(-1, new List<string>());
								for (int seriesIndex = 0; seriesIndex < seriesCount; ++seriesIndex) {
									if (panes[seriesIndex] == paneOld) {
										panes[seriesIndex] = paneNew;
										assignedCount += 1;
										paneSeriesCount += 1;
										if (!paneInfo.Second.Contains(measureCaptions[seriesIndex])) {
											paneInfo.Second.Add(measureCaptions[seriesIndex]);
										}
									}
								}
								lineNumber = 21;
								if (paneSeriesCount > 0 || paneNew == -1) {
									if (paneNew != -1) {
										paneInfo.First = paneOld;
										fXAxisLabelFormatting.Add(paneInfo);
									}
									paneNew += 1;
								}
								paneOld += 1;
							}
						}
					}
					lineNumber = 22;
					fMaxSeriesTitleLength = 0;
					for (int seriesIndex = 0; seriesIndex < seriesCount; ++seriesIndex) {
						if (!String.IsNullOrEmpty(seriesTitles[seriesIndex])) {
							// fMaxSeriesTitleLength counts only series that are shown.
							if (!panesAllowed || panes[seriesIndex] != -1) {
								if (seriesTitles[seriesIndex].Length > fMaxSeriesTitleLength) {
									fMaxSeriesTitleLength = seriesTitles[seriesIndex].Length;
								}
							}
						}
					}
					lineNumber = 23;
					fMaxArgumentLength = 0;
					for (int pointIndex = 0; pointIndex < pointsCount; ++pointIndex) {
						if (!String.IsNullOrEmpty(pointTitles[pointIndex])) {
							if (pointTitles[pointIndex].Length > fMaxArgumentLength) {
								fMaxArgumentLength = pointTitles[pointIndex].Length;
							}
						}
					}
					lineNumber = 24;
					PaneTitlesPrepare();
					lineNumber = 242;
					int chartSeriesIndex = 0;
					// Series are taken by SeriesOrderGet rank 0 to 4, then by source index. chartSeriesIndex
					// advances only for drawn series, so base.Series is read in that order. A
					// series whose rank falls outside 0 to 4 is never drawn and never counted off
					// fSeriesCount.
					for (int typeOrder = 0; typeOrder < 5; ++typeOrder) {
						for (int seriesIndex = 0; seriesIndex < seriesCount; ++seriesIndex) {
							if (!String.IsNullOrEmpty(seriesTitles[seriesIndex]) && hasData[seriesIndex] && typeOrder == SeriesOrderGet(chartTypes[seriesIndex])) {
								// A drawable series in pane -1 is counted off fSeriesCount but
								// takes no slot in base.Series.
								if (panesAllowed && panes[seriesIndex] == -1) {
									fSeriesCount -= 1;
								}
								else {
									lineNumber = 25;
									Series series = base.Series[chartSeriesIndex];
									// The label setting is inherited from fSettings.ShowLabels when
									// there is no measure, when measures are on the X axis, or
									// when the measure says ocslInherit. Otherwise labels show
									// only for ocslShowAlways.
									series.Label.Visible = measureIDs[seriesIndex] == null || Settings.MeasuresAreOnXAxis || Settings.MeasureChartShowLabelsGet(measureIDs[seriesIndex]) == OlapChartShowLabels.ocslDefault ? fSettings.ShowLabels : Settings.MeasureChartShowLabelsGet(measureIDs[seriesIndex]) == OlapChartShowLabels.ocslShowAlways;
									// When no labels font is set, the series keeps whatever label
									// font it already has.
									if (fSettings.LabelsFont != null) {
										series.Label.Font = FontFromFontClass(fSettings.LabelsFont);
									}
									chartSeriesIndex += 1;
									lineNumber = 29;
									if (panesAllowed && base.Diagram is XYDiagram) {
										XYDiagram diagram = base.Diagram as XYDiagram;
										// Compacted pane 0 is the diagram's default pane and pane
										// k is Panes[k - 1]. For example, pane 2 uses Panes[1], so
										// Panes must hold at least as many entries as the highest
										// compacted pane number.
										XYDiagramPaneBase pane = panes[seriesIndex] == 0 ? (XYDiagramPaneBase) diagram.DefaultPane : diagram.Panes[panes[seriesIndex] - 1];
										// The back color is looked up by the measure's configured
										// pane setting, not by the compacted pane number, and
										// ocpNotShow is used when there is no measure.
										pane.BackColor = fSettings.Appearance.ChartPaneGet(measureIDs[seriesIndex] == null ? OlapChartPane.ocpNotShow : Settings.MeasureChartPaneGet(measureIDs[seriesIndex])).ColorBack;
									}
								}
							}
						}
					}
					lineNumber = 32;
					XYDiagram xyDiagram = base.Diagram as XYDiagram;
					if (xyDiagram != null) {
						lineNumber = 33;
						OlapChartXAxisSettings xAxis = fSettings.XAxis;
						// A rotated chart turns the label angle back by 90, so orientation 90
						// gives angle 0. Antialiasing is on only for angles that are not multiples
						// of 90, so 45 is on and 90 is off.
						xyDiagram.AxisX.Label.Angle = !Rotate ? xAxis.Orientation : xAxis.Orientation - 90;
						xyDiagram.AxisX.Label.Antialiasing = xAxis.Orientation % 90 != 0;
						if (xAxis.Font != null) {
							xyDiagram.AxisX.Label.TextColor = xAxis.Font.ColorText;
							xyDiagram.AxisX.Label.Font = FontFromFontClass(xAxis.Font);
						}
						// Old custom labels are cleared before SyncXAxisLabels is called, so
						// labels from the previous data do not remain.
						xyDiagram.AxisX.CustomLabels.Clear();
						SyncXAxisLabels();
						lineNumber = 35;
						// With a measure-to-axis mapping, each Y axis gets grid lines and a range
						// over its own measures. Its axis index comes from the first measure's
						// Y-axis setting, or 0 for an empty list. Otherwise only the primary AxisY
						// is ranged over every measure the host reports, which is an empty list
						// when no handler is attached.
						if (fMeasureAxesMapping != null) {
							foreach (KeyValuePair<List<string>, AxisYBase> axis in fMeasureAxesMapping) {
								axis.Value.GridLines.Visible = true;
								axis.Value.GridLines.MinorVisible = true;
								int axisIndex = axis.Key.Count == 0 ? 0 : Settings.MeasureChartYAxisGet(axis.Key[0]);
								RecalcAxisRange(axis.Value, axisIndex, axis.Key);
							}
						}
						else {
							Triplet<List<OlapMetadataObjectBase>, bool, bool> measuresInfo = EventMeasuresListRequiredRaise();
							List<OlapMetadataObjectBase> measures = measuresInfo.First;
							List<string> measureIDsAll = new List<string>();
							foreach (OlapMetadataObjectBase measure in measures) {
								measureIDsAll.Add(measure.ID);
							}
							RecalcAxisRange(xyDiagram.AxisY, 0, measureIDsAll);
						}
						lineNumber = 36;
						// Pane weights are recalculated only when at least one series is drawn and
						// the diagram has extra panes.
						if (fSeriesCount > 0 && xyDiagram.Panes.Count > 0) {
							// Approximate label width per character: fMaxArgumentLength = 10 gives 42, or 56 when
							// rotated.
							double labelWidthFactor = Rotate ? 5.6 : 4.2;
							fPanesTextWidth = fMaxArgumentLength * labelWidthFactor;
							PaneWeightsCalc();
						}
					}
					lineNumber = 39;
					SimpleDiagram simpleDiagram = base.Diagram as SimpleDiagram;
					if (simpleDiagram != null) {
						// Pies are laid out vertically when the chart is rotated and horizontally
						// otherwise, for both 2D and 3D simple diagrams.
						simpleDiagram.LayoutDirection = Rotate ? LayoutDirection.Vertical : LayoutDirection.Horizontal;
						PiesArrange();
					}
					SimpleDiagram3D simpleDiagram3D = base.Diagram as SimpleDiagram3D;
					if (simpleDiagram3D != null) {
						simpleDiagram3D.LayoutDirection = Rotate ? LayoutDirection.Vertical : LayoutDirection.Horizontal;
						PiesArrange();
					}
					base.EndInit();
					// The cursor is required only for XY chart types. The selection is cleared
					// after EndInit, once the new series are in place.
					fCursorRequired = ChartTypeIsXYChart(Type);
					base.ClearSelection();
				}
				catch (Exception exception) {
					throw new ExceptionFramework("Exception in OlapChart.DataSettingsInit()\n\t" + "lineNumber = " + lineNumber + "\n", exception);
				}
			}
			finally {
				base.ResumeLayout(false);
				Cursor.Current = cursorOld;
			}
		}
		/// <summary>
		/// Returns the Actions that the handler filled into the event args, or null when no handler
		/// is attached.
		/// </summary>
		private OlapActionCollectionBase EventActionsRequiredRaise(OlapActionType aActionType, OlapCoordinateType aCoordinateType, String aCoordinate) {
			if (Events[EventKey2] != null) {
				EventArgsActionsRequired args = new EventArgsActionsRequired(aActionType, aCoordinateType, aCoordinate);
				((EventHandlerActionsRequired) Events[EventKey2])(this, args);
				return args.Actions;
			}
			return null;
		}
		/// <summary>
		/// Returns ctHierarchy when no handler is attached. Otherwise it returns whatever control
		/// type the handler set.
		/// </summary>
		private ControlType EventControlRequiredRaise(String aName, bool aIsColumns) {
			if (Events[EventKey4] != null) {
				EventArgsControlRequired args = new EventArgsControlRequired(aName);
				args.IsColumns = aIsColumns;
				((EventHandler<EventArgsControlRequired>) Events[EventKey4])(this, args);
				return args.ControlType;
			}
			return ControlType.ctHierarchy;
		}
		/// <summary>
		/// The tooltip item is passed as the sender. Nothing happens when no handler is attached.
		/// </summary>
		private void EventGridActionRaise(ToolTipItem aItem, Object aAction, Object aState) {
			if (Events[EventKey6] != null) {
				EventHandlerOlapGridAction handler = (EventHandlerOlapGridAction) Events[EventKey6];
				handler(aItem, aAction, aState);
			}
		}
		private void EventGridTreeActionRaise(OlapDataTree aData, Object aAction, Object aState) {
			// Takes the columns flag from IsInHeaders().
			EventGridTreeActionRaise(aData, aAction, aState, IsInHeaders());
		}
		/// <summary>
		/// The handler receives the negated columns flag. Any exception it throws is rethrown as a
		/// Critical ExceptionFramework that carries a dump of every argument.
		/// </summary>
		private void EventGridTreeActionRaise(OlapDataTree aData, Object aAction, Object aState, bool aIsColumnsArgument) {
			try {
				if (Events[EventKey7] != null) {
					EventHandlerOlapGridTreeAction handler = (EventHandlerOlapGridTreeAction) Events[EventKey7];
					handler(aData, aAction, aState, !aIsColumnsArgument);
				}
			}
			catch (Exception exception) {
				// The dump lists each argument's type name and ToString text, and for a tree node
				// also its hierarchy, level, name and caption. A null argument is written as a tab
				// followed by "null".
				StringBuilder message = new StringBuilder();
				message.AppendLine();
				message.AppendLine("Exception in OlapChart.EventGridTreeActionRaise(OlapDataTree aData, object aAction, object aState)");
				message.Append("aData:");
				if (aData != null) {
					message.AppendLine();
					message.Append("\tGetType().FullName == \"");
					message.Append(aData.GetType().FullName);
					message.AppendLine("\"");
					message.Append("\tToString() == \"");
					message.Append(aData.ToString());
					message.AppendLine("\"");
					message.Append("\tNameHierchy == \"");
					message.Append(aData.NameHierchy);
					message.AppendLine("\"");
					message.Append("\tNameLevel == \"");
					message.Append(aData.NameLevel);
					message.AppendLine("\"");
					message.Append("\tName == \"");
					message.Append(aData.Name);
					message.AppendLine("\"");
					message.Append("\tCaption == \"");
					message.Append(aData.Caption);
					message.AppendLine("\"");
				}
				else {
					message.AppendLine("\tnull");
				}
				message.Append("aAction:");
				if (aAction != null) {
					message.AppendLine();
					message.Append("\tGetType().FullName == \"");
					message.Append(aAction.GetType().FullName);
					message.AppendLine("\"");
					message.Append("\tToString() == \"");
					message.Append(aAction.ToString());
					message.AppendLine("\"");
				}
				else {
					message.AppendLine("\tnull");
				}
				message.Append("aState:");
				if (aState != null) {
					message.AppendLine();
					message.Append("\tGetType().FullName == \"");
					message.Append(aState.GetType().FullName);
					message.AppendLine("\"");
					message.Append("\tToString() == \"");
					message.Append(aState.ToString());
					message.AppendLine("\"");
				}
				else {
					message.AppendLine("\tnull");
				}
				message.AppendLine("IsColumnsArgument:");
				message.Append("\tGetType().FullName == \"");
				message.Append(aIsColumnsArgument.GetType().FullName);
				message.AppendLine("\"");
				message.Append("\tToString() == \"");
				message.Append(aIsColumnsArgument.ToString());
				message.AppendLine("\"");
				throw new ExceptionFramework(message.ToString(), exception, ExceptionKind.Critical);
			}
		}
		/// <summary>
		/// Returns the drill-by list the handler filled in, or null when no handler is attached.
		/// </summary>
		private List<Pair<String, List<Pair<String, Object>>>> EventDrillByRequiredRaise() {
			if (Events[EventKey5] != null) {
				EventArgsDrillByRequired args = new EventArgsDrillByRequired();
				EventHandlerDrillByRequired handler = (EventHandlerDrillByRequired) Events[EventKey5];
				handler(this, args);
				return args.DrillByList;
			}
			return null;
		}
		private Triplet<List<OlapMetadataObjectBase>, bool, bool> EventMeasuresListRequiredRaise() {
			if (Events[EventKey8] != null) {
				return ((EventHandlerMeasuresListRequired) Events[EventKey8])();
			}
			// Without a handler this returns an empty measure list and two false flags, so callers
			// can iterate over the list without a null check.
			return new Triplet<List<OlapMetadataObjectBase>, bool, bool>(new List<OlapMetadataObjectBase>(), false, false);
		}
		/// <summary>
		/// Each true flag adds its FontStyle bit to Regular, so bold plus underline gives Bold |
		/// Underline. The size is converted to float for FontCreate.
		/// </summary>
		private static Font FontFromFontClass(FontClass aFont) {
			FontStyle style = FontStyle.Regular;
			if (aFont.IsBold) {
				style |= FontStyle.Bold;
			}
			if (aFont.IsItalic) {
				style |= FontStyle.Italic;
			}
			if (aFont.IsStrikeout) {
				style |= FontStyle.Strikeout;
			}
			if (aFont.IsUnderline) {
				style |= FontStyle.Underline;
			}
			return FormsFramework.Utils.FontUtils.FontCreate(aFont.FontName, (float) aFont.FontSize, style);
		}
		/// <summary>
		/// Asks the host for the short caption of a hierarchy. It falls back to the hierarchy name
		/// itself when no handler is attached, when the result is null or empty, or when the call
		/// or the string cast throws, because those exceptions are swallowed.
		/// </summary>
		private String CaptionDiminutiveGet(String aHierarchy) {
			if (Events[EventKey3] != null) {
				try {
					String caption = (String) ((OlapFramework.EventHandlerCaptionsRequired) Events[EventKey3]).Invoke(this, OlapFramework.CaptionsRequest.Diminutive, aHierarchy);
					if (!String.IsNullOrEmpty(caption)) {
						return caption;
					}
				}
				catch {
				}
			}
			return aHierarchy;
		}
		/// <summary>
		/// A property node is swapped for its parent and adds no line of its own. The visible and
		/// total checks then apply to that parent.
		/// </summary>
		private void LeafTitleAdd(OlapDataTree aNode, string aPrefix, List<string> aTitles) {
			String title = aPrefix;
			if (aNode.IsPropertyNode) {
				aNode = aNode.Parent;
			}
			else if (aNode.Visible && aNode.NameHierchy != "[Measures]") {
				title += CaptionDiminutiveGet(aNode.NameHierchy) + ": " + aNode.Caption + Environment.NewLine;
			}
			// Hidden or total leaves give null, so DataSettingsInit skips them. A visible leaf
			// with no text gives a single space, so it still counts as shown.
			if (!aNode.Visible || aNode.IsTotal) {
				title = null;
			}
			else if (String.IsNullOrEmpty(title)) {
				title = " ";
			}
			aTitles.Add(title);
		}
		/// <summary>
		/// Walks the tree depth first and adds exactly one entry per leaf. A regular node adds a
		/// "caption: member" line to the prefix only when its first child is in another hierarchy
		/// and the node is not in [Measures]. Deeper levels of the same hierarchy contribute only
		/// through the leaf's own line.
		/// </summary>
		private void LeafTitlesCollect(IList<OlapDataTree> aNodes, string aPrefix, List<string> aTitles) {
			foreach (OlapDataTree node in aNodes) {
				if (node.ChildrenCount == 0) {
					LeafTitleAdd(node, aPrefix, aTitles);
				}
				else if (node.IsRegularNode && node.NameHierchy != node.Children[0].NameHierchy && node.NameHierchy != "[Measures]") {
					LeafTitlesCollect(node.Children, aPrefix + CaptionDiminutiveGet(node.NameHierchy) + ": " + node.Caption + Environment.NewLine, aTitles);
				}
				else {
					LeafTitlesCollect(node.Children, aPrefix, aTitles);
				}
			}
		}
		/// <summary>
		/// The root's own caption is never included, and entries follow leaf order from left to
		/// right.
		/// </summary>
		private String[] LeafTitlesGet(OlapDataTree aTree) {
			List<String> titles = new List<String>(aTree.LeafsCount);
			LeafTitlesCollect(aTree.Children, String.Empty, titles);
			return titles.ToArray();
		}
		/// <summary>
		/// All three labels sit at the top-left corner, hidden, with their width taken from
		/// base.Width at the time of this call. The info label is 30 pixels high and the link
		/// labels are 20.
		/// </summary>
		private void LabelsCreate() {
			fInfoLabel = new FormsFramework.Windows.Forms.AdvancedLabel();
			fInfoLabel.AutoSize = false;
			fInfoLabel.BackColor = Color.Transparent;
			fInfoLabel.Font = FormsFramework.Utils.FontUtils.FontCreate("Verdana", 14);
			fInfoLabel.ForeColor = Color.Red;
			fInfoLabel.Location = new Point(0, 0);
			fInfoLabel.Size = new Size(base.Width, 30);
			fInfoLabel.TextAlign = ContentAlignment.TopCenter;
			fInfoLabel.Visible = false;
			fLinkLabel = new LinkLabel();
			fLinkLabel.AutoSize = false;
			fLinkLabel.BackColor = Color.Transparent;
			fLinkLabel.Font = FormsFramework.Utils.FontUtils.FontCreate("Verdana", 10);
			fLinkLabel.Location = new Point(0, 0);
			fLinkLabel.Size = new Size(base.Width, 20);
			fLinkLabel.TextAlign = ContentAlignment.TopCenter;
			fLinkLabel.Visible = false;
			fLinkLabel.Click += new EventHandler(LinkLabel_Click);
			fAdditionalLinkLabel = new LinkLabel();
			fAdditionalLinkLabel.AutoSize = false;
			fAdditionalLinkLabel.BackColor = Color.Transparent;
			fAdditionalLinkLabel.Font = FormsFramework.Utils.FontUtils.FontCreate("Verdana", 10);
			fAdditionalLinkLabel.Location = new Point(0, 0);
			fAdditionalLinkLabel.Size = new Size(base.Width, 20);
			fAdditionalLinkLabel.TextAlign = ContentAlignment.TopCenter;
			fAdditionalLinkLabel.Visible = false;
			// The callback given to the dialog previews each change. It applies the layout and,
			// when something changed, sets Settings and redraws with DataUpdate(aChanged). On OK
			// the dialog's settings are kept and the chart action handler is invoked twice, for
			// properties and then for configuration. On cancel, the saved layout and settings are
			// restored only if a preview actually happened.
			fAdditionalLinkLabel.Click += new EventHandler((sender, e) => {
				bool accepted = false;
				// fDisplayPending records whether the dialog has already previewed settings on the chart. It
				// decides whether a cancel must undo them.
				fDisplayPending = false;
				OlapChartSettings settingsOld = Settings;
				OlapVisualizationLayout layoutOld = fVisualizer.VisualizationLayout;
				using (OlapChartSettingsForm form = new OlapChartSettingsForm(Settings, OlapChartSettingsForm.SettingsPage.ocspGeneral, ChartTypeIsXYChart(Type) ? OlapChartSettingsForm.SettingsPage.ocspXAxis : OlapChartSettingsForm.SettingsPage.ocspAll, delegate (OlapChartSettings aSettings, OlapChartSettingsChanged aChanged) {
					fDisplayPending = true;
					if (fVisualizer != null) {
						fVisualizer.VisualizationLayout = aSettings.Layout;
					}
					if (aChanged != OlapChartSettingsChanged.ocscNone) {
						Settings = aSettings;
						DataUpdate(aChanged);
					}
				}, EventMeasuresListRequiredRaise(), RibbonControl, base.PointToScreen(new Point(0, 0)), Rotate, fVisualizer.VisualizationMode)) {
					if (form.ShowDialog(this) == DialogResult.OK) {
						Settings = form.Settings;
						accepted = true;
					}
				}
				if (accepted) {
					if (Events[EventKey1] != null) {
						((EventHandlerOlapChartAction) Events[EventKey1]).Invoke(OlapChart.ACTION_UPDATE_PROPERTIES, null);
					}
					if (Events[EventKey1] != null) {
						((EventHandlerOlapChartAction) Events[EventKey1]).Invoke(OlapChart.ACTION_UPDATE_CONFIGURATION, null);
					}
				}
				else if (fDisplayPending) {
					fVisualizer.VisualizationLayout = layoutOld;
					Settings = settingsOld;
					DataUpdate();
				}
			});
			// The labels become child controls of the chart, so they draw over the chart area.
			base.Controls.Add(fInfoLabel);
			base.Controls.Add(fLinkLabel);
			base.Controls.Add(fAdditionalLinkLabel);
			LimitMessageCenter();
		}
		private void LabelsTextUpdate() {
			// All three labels are created together, so checking fInfoLabel covers all of them and allows
			// a call before LabelsCreate.
			if (fInfoLabel != null) {
				// The info text formats fDataItemsCount into the resource string, and the two link
				// texts are plain resource strings.
				fInfoLabel.Text = ResourceUtils.StringFormat(ResourceAssembly, "OlapChart_lblTooMuchData_Text", fDataItemsCount);
				fLinkLabel.Text = ResourceUtils.StringGet("OlapChart_lblDrawChart_Text", ResourceAssembly);
				fAdditionalLinkLabel.Text = ResourceUtils.StringGet("OlapChart_lblChangeSettings_Text", ResourceAssembly);
			}
		}
	}
}
