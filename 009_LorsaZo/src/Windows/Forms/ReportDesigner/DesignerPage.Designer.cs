using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraTab;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FormsFramework.Common.Actions;
using OlapFormsFramework;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Common;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.Metadata.OlapInterfaces;
using OlapFormsFramework.Common.EventArguments;
using OlapFormsFramework.Windows.Forms.Grid;
using LorsaZo.Olap.Designer;
using LorsaZo.Windows.Forms.Charting;
using LorsaZo.Windows.Forms.ReportDesigner.Interface;
using LorsaZo.EventArguments;
using FormsFramework.Common.EventArguments;
using OlapFramework;

namespace LorsaZo.Windows.Forms.ReportDesigner
{
	/// <summary>Stránka především pro návrh reportu.</summary>
	public partial class DesignerPage : ReportPageBase
	{
		private void InitializeComponent()
		{
			_pnlSelectionParametersProperties = new AdvancedPanel();
			grcTop = new AdvancedGroupControl();
			grcColumns = new OlapDragableContainer();
			splTopSplitter = new DevExpress.XtraEditors.SplitterControl();
			grcDMCPanel = new AdvancedGroupControl();
			grcRows = new OlapDragableContainer();
			actDMCPanel = new FormsFramework.Windows.Forms.DMC.ActionPanel();
			splGridProperties = new DevExpress.XtraEditors.SplitterControl();
			grcGridProperties = new AdvancedGroupControl();
			OlapChartPropertiesUC1 = new OlapChartPropertiesUC();
			tabSplitter = new AdvancedTabControl();
			grpData = new AdvancedTabPage();
			rcData = new RowsColumns();
			grpAnalisys = new AdvancedTabPage();
			flAnalisys = new Filter();
			grpSorting = new AdvancedTabPage();
			srSorting = new Sorting();
			ovChart = new OlapVisualizer();
			splBottomSplitter = new DevExpress.XtraEditors.SplitterControl();
			_lblSelectionStatistics = new AdvancedLabel();
			((System.ComponentModel.ISupportInitialize)(_pnlSelectionParametersProperties)).BeginInit();
			_pnlSelectionParametersProperties.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(grcTop)).BeginInit();
			grcTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(grcColumns)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(grcDMCPanel)).BeginInit();
			grcDMCPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(grcRows)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(actDMCPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(grcGridProperties)).BeginInit();
			grcGridProperties.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(tabSplitter)).BeginInit();
			tabSplitter.SuspendLayout();
			grpData.SuspendLayout();
			grpAnalisys.SuspendLayout();
			grpSorting.SuspendLayout();
			SuspendLayout();
			// 
			// _pnlSelectionParametersProperties
			// 
			_pnlSelectionParametersProperties.Controls.Add(grcTop);
			_pnlSelectionParametersProperties.Controls.Add(splTopSplitter);
			_pnlSelectionParametersProperties.Controls.Add(grcDMCPanel);
			_pnlSelectionParametersProperties.Controls.Add(splGridProperties);
			_pnlSelectionParametersProperties.Controls.Add(grcGridProperties);
			_pnlSelectionParametersProperties.Dock = System.Windows.Forms.DockStyle.Left;
			_pnlSelectionParametersProperties.Location = new System.Drawing.Point(0, 90);
			_pnlSelectionParametersProperties.Name = "_pnlSelectionParametersProperties";
			_pnlSelectionParametersProperties.Size = new System.Drawing.Size(150, 510);
			_pnlSelectionParametersProperties.TabIndex = 10;
			_pnlSelectionParametersProperties.Text = "advancedPanel1";
			_pnlSelectionParametersProperties.SizeChanged += (e, args) => PanelsHeightAdjust();
			// 
			// grcTop
			// 
			grcTop.Controls.Add(grcColumns);
			grcTop.Dock = DockStyle.Fill;
			grcTop.Location = new System.Drawing.Point(0, 0);
			grcTop.Name = "_gcSelection";
			grcTop.ResourceID = "DesignerPage_gcSelection_Text";
			grcTop.Size = new System.Drawing.Size(150, 278);
			grcTop.TabIndex = 14;
			// 
			// grcColumns
			// 
			grcColumns.AllowDrop = true;
			grcColumns.BorderStyle = FormsFramework.AdvancedBorderStyle.NoBorder;
			grcColumns.Dock = DockStyle.Fill;
			grcColumns.Horizontal = false;
			grcColumns.Location = new System.Drawing.Point(3, 17);
			grcColumns.Name = "_odcItems";
			grcColumns.Size = new System.Drawing.Size(144, 258);
			grcColumns.TabIndex = 2;
			grcColumns.EventChangedConfiguration += OnEventChangedConfiguration;
			grcColumns.EventChangedNonMDXConfiguration += OnEventChangedNonMDXConfiguration;
			grcColumns.EventDragableControlAction += OdcItems_EventDragableControlAction;
			grcColumns.EventDragDropOver += odcItems_EventDragDropOver;
			grcColumns.EventDragDrop += e => 
				{
					if (e.Control is DimensionsDragableControl || e.Control is SetDragableControl) return e.Control;
					if (e.Control is RowsColumnsDragableControl)
					{
						var cu = ((RowsColumnsDragableControl)e.Control);
						var result = DimensionsDragableControlCreate(cu.PrimaryItem);
						result.CanClose = result.CanDrag = result.CanUseSlice = CanChangeStructure;
						result.XmlConfiguration = cu.XmlConfiguration;
						cu.ParentContainer.DragableControlRemove(e.Control, false);
						return result;
					}
					if (e.MetadataObject is OlapSetObjectBase) return SetDragableControlCreate(e.MetadataObject);
					OlapMetadataObjectBase dim = OlapMetadataObjectSink(e.MetadataObject);
					if (dim == null) return null;
					return DimensionsDragableControlCreate(dim);
				};
			grcColumns.EventLockControls += OnEventDesignerPageStateChanged;
			grcColumns.EventObjectAdded += RowsColumnsControl_EventDataControlChanged;
			grcColumns.EventObjectRemoved += grcColumns_EventObjectRemoved;
			// 
			// splTopSplitter
			// 
			splTopSplitter.Dock = DockStyle.Bottom;
			splTopSplitter.Location = new System.Drawing.Point(0, 278);
			splTopSplitter.MinExtra = 65;
			splTopSplitter.MinSize = 90;
			splTopSplitter.Name = "_scSelectionParameters";
			splTopSplitter.Size = new System.Drawing.Size(150, 4);
			splTopSplitter.TabIndex = 13;
			splTopSplitter.TabStop = false;
			// 
			// grcDMCPanel
			// 
			grcDMCPanel.Controls.Add(grcRows);
			grcDMCPanel.Controls.Add(actDMCPanel);
			grcDMCPanel.Dock = DockStyle.Bottom;
			grcDMCPanel.Location = new System.Drawing.Point(0, 282);
			grcDMCPanel.Name = "_gcParameters";
			grcDMCPanel.ResourceID = "DesignerPage_gcParameters_Text";
			grcDMCPanel.Size = new System.Drawing.Size(150, 228);
			grcDMCPanel.TabIndex = 12;
			// 
			// grcRows
			// 
			grcRows.BorderStyle = FormsFramework.AdvancedBorderStyle.NoBorder;
			grcRows.Dock = DockStyle.Fill;
			grcRows.Horizontal = false;
			grcRows.Location = new System.Drawing.Point(3, 17);
			grcRows.Name = "_odcParameters";
			grcRows.Size = new System.Drawing.Size(144, 164);
			grcRows.TabIndex = 6;
			grcRows.Text = "olapDragableContainer2";
			grcRows.EventChangedConfiguration += OnEventChangedConfiguration;
			grcRows.EventObjectRemoved += (e, args) =>
				{
					if (_DragableControlIsInContainer(args, rcData.Rows) || _DragableControlIsInContainer(args, rcData.Columns))
					{ UpdateBehavior = UpdateBehavior.ubSuppress; return; }
					_Refresh(RefreshFlag.rfMeasures);
				};
			grcRows.EventDragDropOver += (Control e, OlapDragDropObject args) =>
				{
					if (args.MetadataObject == null || !(args.MetadataObject is DesignerMeasureObject)) return false;
					foreach (MeasuresDragableControl i in grcRows.ItemControls)
						if (i.Item.ID == args.MetadataObject.ID)
							if (args.Control == null || !ReferenceEquals(args.Control.ParentContainer, grcRows)) return false;
					return true;
				};
			grcRows.EventDragDrop += e => MeasuresDragableControlCreate(e.MetadataObject);

			grcRows.EventLockControls += OnEventDesignerPageStateChanged;
			grcRows.EventObjectAdded += (e, args) =>
				{
					var container = _MeasuresContainerGet();
					if (grcRows.ItemControls.Count == 1)
					{
						if (rcData.Columns.ItemControls.Count == 0 ^ rcData.Rows.ItemControls.Count == 0)
						{
							container.DragableControlAdd(_MeasuresDragableControlClone(args), false);
							_UpdateMeasurePositions(args, container.Name == "_odcColumns");
						}
					}
					else
					{
						bool onColumns = container.Name == "_odcColumns";
						int index = _DragableControlGetItemIndex(rcData.Rows);
						if (index != -1)
						{
							ContainerControlAdd(_MeasuresDragableControlClone(args), rcData.Rows, index + _DragableControlGetItemPosOffsetX(args), false);
							onColumns = false;
						}
						else
						{
							index = _DragableControlGetItemIndex(rcData.Columns);
							if (index != -1)
							{
								ContainerControlAdd(_MeasuresDragableControlClone(args), rcData.Columns, index + _DragableControlGetItemPosOffsetX(args), false);
								onColumns = true;
							}
							else foreach (MeasuresDragableControl i in grcRows.ItemControls)
									container.DragableControlAdd(_MeasuresDragableControlClone(i), false);
						}
						_UpdateMeasurePositions(args, onColumns);
					}
					_Refresh(RefreshFlag.rfMeasures, args.Item);
				};
			grcRows.EventObjectIndexChanged += (e, args) =>
			{
				int index;
				index = _DragableControlGetItemIndex(rcData.Rows);
				if (index != -1)
				{
					foreach (OlapDragableControl i in rcData.Rows.ItemControls)
						if (i.Item.ID == args.Item.ID)
						{
							rcData.Rows.DragableControlRemove(i, false);
							ContainerControlAdd(i, rcData.Rows, index + _DragableControlGetItemPosOffsetX(args), false);
						}
				}
				else
				{
					index = _DragableControlGetItemIndex(rcData.Columns);
					if (index != -1)
						foreach (OlapDragableControl i in rcData.Columns.ItemControls)
							if (i.Item.ID == args.Item.ID)
							{
								rcData.Columns.DragableControlRemove(i, false);
								ContainerControlAdd(i, rcData.Columns, index + _DragableControlGetItemPosOffsetX(args), false);
							}
				}
				if (ovChart.Chart.Settings.ChartWisdom) _Refresh(RefreshFlag.rfMeasures); else OnEventChangedConfiguration(null, EventArgs.Empty);
			};
			grcRows.EventMembersFormattingChange += FormattingChanged;
			grcRows.EventMeasurePropertiesChanged += new EventHandlerMeasurePropertiesChanged(statMeasureChanged);
			// 
			// actDMCPanel
			// 
			actDMCPanel.Align = HorizontalAlignment.Center;
			actDMCPanel.ConfigurationFile = "Windows.Forms.ReportDesigner.Config.DesignerPage.xml";
			actDMCPanel.Dock = DockStyle.Bottom;
			actDMCPanel.Location = new System.Drawing.Point(3, 181);
			actDMCPanel.Name = "_pnlHighlight";
			actDMCPanel.Size = new System.Drawing.Size(144, 44);
			actDMCPanel.TabIndex = 5;
			actDMCPanel.EventButtonClick += e => 
				{
					switch (e.CommandName)
					{
						case "Highlight": HighlightRulesShow(new List<OlapFormsFramework.Windows.Forms.Grid.HighlightRules.HighlightRuleClass>()); break;
					}
					return null;
				};
			// 
			// splGridProperties
			// 
			splGridProperties.Dock = DockStyle.Bottom;
			splGridProperties.Enabled = false;
			splGridProperties.Location = new System.Drawing.Point(0, 278);
			splGridProperties.MinSize = 237;
			splGridProperties.Name = "_scParametersProperties";
			splGridProperties.Size = new System.Drawing.Size(150, 4);
			splGridProperties.TabIndex = 13;
			splGridProperties.TabStop = false;
			// 
			// grcGridProperties
			// 
			grcGridProperties.Controls.Add(OlapChartPropertiesUC1);
			grcGridProperties.Dock = DockStyle.Bottom;
			grcGridProperties.Location = new System.Drawing.Point(0, 282);
			grcGridProperties.Name = "_gcProperties";
			grcGridProperties.ResourceID = "DesignerPage_gcProperties_Text";
			grcGridProperties.Size = new System.Drawing.Size(150, 237);
			grcGridProperties.TabIndex = 12;
			// 
			// OlapChartPropertiesUC1
			// 
			OlapChartPropertiesUC1.Dock = DockStyle.Fill;
			OlapChartPropertiesUC1.Location = new System.Drawing.Point(3, 17);
			OlapChartPropertiesUC1.Name = "_cpProperties";
			OlapChartPropertiesUC1.Size = new System.Drawing.Size(144, 217);
			OlapChartPropertiesUC1.TabIndex = 6;
			OlapChartPropertiesUC1.EventMeasuresListRequired += new EventHandlerMeasuresListRequired(toolStripDropDownButtonProperties_MeasusListRequired);
			OlapChartPropertiesUC1.EventPropertiesChanging += new EventHandlerPropertiesChanging(OlapVisualizerGet);
			OlapChartPropertiesUC1.EventPropertiesChanged += new EventHandler<EventArgsOlapChartPropertiesChanged>(ChartPropertiesChanged);
			// 
			// tabSplitter
			// 
			tabSplitter.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			tabSplitter.BorderStylePage = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			tabSplitter.Controls.Add(grpData);
			tabSplitter.Controls.Add(grpAnalisys);
			tabSplitter.Controls.Add(grpSorting);
			tabSplitter.Dock = DockStyle.Top;
			tabSplitter.HeaderLocation = TabHeaderLocation.Right;
			tabSplitter.Location = new System.Drawing.Point(0, 0);
			tabSplitter.Name = "_tcFunctions";
			tabSplitter.SelectedTabPage = grpData;
			tabSplitter.ShowTabHeader = FormsFramework.TabHeaderShow.Default;
			tabSplitter.Size = new System.Drawing.Size(600, 97);
			tabSplitter.TabIndex = 6;
			tabSplitter.TabPages.AddRange(new AdvancedTabPage[] { grpData, grpAnalisys, grpSorting });
			tabSplitter.Text = "advancedTabControl2";
			tabSplitter.EventPageCloseClick += (e, args) =>
				{
					if (tabSplitter.SelectedTabPage == null) return;
					tabSplitter.SelectedTabPage.PageVisible = false;
					_lblSelectionStatistics.Visible = grpData.PageVisible || grpAnalisys.PageVisible || grpSorting.PageVisible;
				};
			// 
			// grpData
			// 
			grpData.Controls.Add(rcData);
			grpData.Name = "_tpRowsColumns";
			grpData.Size = new System.Drawing.Size(600, 75);
			grpData.ResourceID = "DesignerPage_tpRowsColumns_Text";
			// 
			// rcData
			// 
			rcData.Dock = System.Windows.Forms.DockStyle.Fill;
			rcData.Location = new System.Drawing.Point(0, 0);
			rcData.Name = "_rcRowsColumns";
			rcData.Size = new System.Drawing.Size(600, 75);
			rcData.TabIndex = 1;
			rcData.XmlDocument = null;
			rcData.EventChangedConfiguration += OnEventChangedConfiguration;
			rcData.EventChangedNonMDXConfiguration += OnEventChangedNonMDXConfiguration;
			rcData.EventDragableControlAction += OnEventDragableControlAction;
			rcData.EventDragDropOver += (Control e, OlapDragDropObject args) => { return !ContainsHierarchyCheck(grcColumns, (IOlapDimension)args.MetadataObject); };
			rcData.EventFormattingChange += DoActionRequired;
			rcData.EventLockControls += OnEventDesignerPageStateChanged;
			rcData.EventMeasurePropertiesChanged += statMeasureChanged;
			rcData.EventObjectIndexChanged += rowsColumns_EventObjectIndexChanged;
			rcData.EventObjectRemoved += (e, args) =>
				{
					if (args is RowsColumnsDragableControl || args is SetDragableControl) _Refresh(RefreshFlag.rfGrid);
					else if (args is MeasuresDragableControl)
					{
						if (grcRows.ItemControls.Count > 1)
							ContainerControlRemove(args, grcRows, false);
						_Refresh(RefreshFlag.rfMeasures);
					}
				};
			rcData.EventObjectAdded += ControlDropped;
			// 
			// grpAnalisys
			// 
			grpAnalisys.Controls.Add(flAnalisys);
			grpAnalisys.Name = "_tpFilter";
			grpAnalisys.Size = new System.Drawing.Size(600, 75);
			grpAnalisys.ResourceID = "DesignerPage_tpFilter_Text";
			// 
			// flAnalisys
			// 
			flAnalisys.BarManager = null;
			flAnalisys.Dock = DockStyle.Fill;
			flAnalisys.Location = new System.Drawing.Point(0, 0);
			flAnalisys.Name = "_filter";
			flAnalisys.Size = new System.Drawing.Size(600, 75);
			flAnalisys.TabIndex = 1;
			flAnalisys.EventChangedConfiguration += FilterChanged;
			flAnalisys.EventChangedNonMDXConfiguration += OnEventChangedNonMDXConfiguration;
			flAnalisys.EventControlAdd += e =>
				{
					FilterDragableControl fdc = new FilterDragableControl(Dimensions, Measures,rcData, Configuration.XmlDocument.DocumentElement);
					fdc.CanDrag = fdc.CanClose = CanChangeStructure;
					return fdc;
				};
			// 
			// grpSorting
			// 
			grpSorting.Controls.Add(srSorting);
			grpSorting.Name = "_tpSorting";
			grpSorting.Size = new System.Drawing.Size(600, 75);
			grpSorting.ResourceID = "DesignerPage_tpSorting_Text";
			// 
			// srSorting
			// 
			srSorting.BarManager = null;
			srSorting.Dock = DockStyle.Fill;
			srSorting.Location = new System.Drawing.Point(0, 0);
			srSorting.Name = "_sorting";
			srSorting.Size = new System.Drawing.Size(600, 75);
			srSorting.TabIndex = 1;
			srSorting.EventChangedConfiguration += SortingItemsChanged;
			srSorting.EventChangedNonMDXConfiguration += OnEventChangedNonMDXConfiguration;
			srSorting.EventControlAdd += e =>
				{
					SortingDragableControl sdc = new SortingDragableControl(Dimensions, Measures, rcData, Configuration.XmlDocument.DocumentElement);
					sdc.CanClose = sdc.CanDrag = CanChangeStructure;
					return sdc;
				};
			// 
			// ovChart
			// 
			ovChart.Dock = DockStyle.Fill;
			ovChart.Location = new System.Drawing.Point(154, 90);
			ovChart.Name = "_ovGrid";
			ovChart.Size = new System.Drawing.Size(200, 200);
			ovChart.TabIndex = 12;
			ovChart.EventControlRequired += aOnEventControlRequired;
			ovChart.EventPanelSizeChanged += (e, args) => ((IUpdatable)this).UpdateDone(false);
			ovChart.EventMeasuresListRequired += new EventHandlerMeasuresListRequired(toolStripDropDownButtonProperties_MeasusListRequired);
			ovChart.Panel.EventActionGrid += tmpOnDesignerPageActionRequired;
			ovChart.Panel.EventAction += UserDataTreeNodeDataTreeNodeActionRequired;
			ovChart.Panel.EventGridSelectionChanged += new EventHandlerGridSelectionChanged(statEventArgsSet);
			ovChart.Panel.EventLabelAction += new EventHandlerLabelAction(RowsColumnsControl_EventLabelActionRequired);
			ovChart.Panel.EventWriteBack += (e, args) =>
				{
					if (args.Item == null) return;
					if (DefineCellValue(args.Item, args.Value))
					{
						if (Actions["WriteModeAutoUpdate"].Selected)
						{
							((IActionListener)this).ActionPerform(ACTION_DATA_UPDATE, null);
							args.DataUpdated = true;
						}
					}
					else args.Cancel = true;
				};
			ovChart.Chart.EventAction += (e, args) =>
				{
					if (e.Equals("ExportToOpenXmlExcel"))
						((IActionListener)this).ActionPerform("ExportToExcel2007", null);
					else if (e.Equals("ExportPNG"))
						((IActionListener)this).ActionPerform("ChartExportPNG", args);
					else if (e.Equals("Print"))
						((IActionListener)this).ActionPerform("ChartPrint", args);
					else if (e.Equals("UpdateConfig"))
						((IActionListener)this).ActionPerform("UpdateConfig", args);
					else if (e.Equals("UpdateProperties"))
						((IActionListener)this).ActionPerform("UpdateProperties", args);
				};
			ovChart.Chart.EventGridAction += tmpOnDesignerPageActionRequired;
			ovChart.Chart.EventGridTreeAction += UserDataTreeNodeDataTreeNodeActionRequired;
			// 
			// splBottomSplitter
			// 
			splBottomSplitter.Location = new System.Drawing.Point(150, 90);
			splBottomSplitter.MinExtra = 200;
			splBottomSplitter.MinSize = 140;
			splBottomSplitter.Name = "_scGrid";
			splBottomSplitter.Size = new System.Drawing.Size(4, 510);
			splBottomSplitter.TabIndex = 11;
			splBottomSplitter.TabStop = false;
			// 
			// _lblSelectionStatistics
			// 
			_lblSelectionStatistics.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
			_lblSelectionStatistics.AutoSize = true;
			_lblSelectionStatistics.Location = new System.Drawing.Point(430, 77);
			_lblSelectionStatistics.MaximumSize = new System.Drawing.Size(550, 13);
			_lblSelectionStatistics.Name = "_lblSelectionStatistics";
			_lblSelectionStatistics.ResourceID = null;
			_lblSelectionStatistics.TabIndex = 13;
			// 
			// DesignerPage
			// 
			Controls.Add(_lblSelectionStatistics);
			Controls.Add(ovChart);
			Controls.Add(splBottomSplitter);
			Controls.Add(_pnlSelectionParametersProperties);
			Controls.Add(tabSplitter);
			Name = "DesignerPage";
			Size = new System.Drawing.Size(600, 600);
			((System.ComponentModel.ISupportInitialize)(_pnlSelectionParametersProperties)).EndInit();
			_pnlSelectionParametersProperties.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(grcTop)).EndInit();
			grcTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(grcColumns)).EndInit();
			((System.ComponentModel.ISupportInitialize)(grcDMCPanel)).EndInit();
			grcDMCPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(grcRows)).EndInit();
			((System.ComponentModel.ISupportInitialize)(actDMCPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(grcGridProperties)).EndInit();
			grcGridProperties.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(tabSplitter)).EndInit();
			tabSplitter.ResumeLayout(false);
			grpData.ResumeLayout(false);
			grpAnalisys.ResumeLayout(false);
			grpSorting.ResumeLayout(false);
			ResumeLayout(false);
		}

		#region Container helpers
		/// <summary>What a change in the containers touches: the grid axes or the measures.</summary>
		private enum RefreshFlag { rfGrid, rfMeasures }

		private void _Refresh(RefreshFlag aFlag)
		{
			_Refresh(aFlag, null);
		}

		/// <summary>Brings the automatic chart view up to date after a container change.</summary>
		private void _Refresh(RefreshFlag aFlag, OlapMetadataObjectBase aItem)
		{
			OlapChartAutoViewChanged(aFlag == RefreshFlag.rfMeasures ? ChangeInfoKind.Measures : ChangeInfoKind.Hierarchy, aItem);
		}

		/// <summary>True when the container holds a control for the same item (matched by ID).</summary>
		private static bool _DragableControlIsInContainer(OlapDragableControl aControl, OlapDragableContainer aContainer)
		{
			foreach (OlapDragableControl lControl in aContainer.ItemControls)
				if (lControl.Item.ID == aControl.Item.ID) return true;
			return false;
		}

		/// <summary>
		/// After measures were placed on an axis: measure properties follow the view mode, and the
		/// per-measure chart settings follow the axis the measures are on.
		/// </summary>
		private void _UpdateMeasurePositions(OlapDragableControl aControl, bool aOnColumns)
		{
			ToolbarButtonsVisibilityChange(ovChart.VisualizationMode);
			ChartMeasurePropertiesUpdate(true);
		}

		/// <summary>A measure moved within an axis is regrouped like a dropped one.</summary>
		private void rowsColumns_EventObjectIndexChanged(OlapDragableContainer aSender, OlapDragableControl aControl)
		{
			if (aControl is MeasuresDragableControl) ControlDropped(aSender, aControl);
		}
		#endregion

		#region Fields
		private AdvancedPanel _pnlSelectionParametersProperties;
		private AdvancedLabel _lblSelectionStatistics;
		private AdvancedBarSubItem MnuData, MnuTable, MnuViewMode;
		private AdvancedBarButtonItem MnuDataRefresh, MnuDataAutoUpdate, MnuDataShowMDX, MnuViewSearch;
		private AdvancedBarButtonItem MnuToolbarRefresh, MnuToolbarAutoUpdate, MnuToolbarTableSwap, MnuToolbarSelectionMode, MnuToolbarDragMode, MnuToolbarWriteMode, MnuToolbarWriteModeAutoUpdate;
		private static readonly object EventStatusBarChangedKey = new object();
		private bool ReverseDataValue;
		private bool MeasurePropertiesMessageSuppress;
		private bool HighlightRulesReadOnly;
		/// <summary>What changed in the page, for the automatic chart view.</summary>
		private enum ChangeInfoKind { Any, Columns, Measures, Hierarchy }
		private int[] RowsLevelsMin, RowsLevelsMax, RowsLevelsTop, ColumnsLevelsMin, ColumnsLevelsMax, ColumnsLevelsTop;
		/// <summary>Highlight grids of the last result by rule ID (DataGridGet's ref argument).</summary>
		private System.Collections.Hashtable DataGridResult;
		private object _cachedColumnsInfo, _cachedRowsInfo, _cachedFilterInfo, _cachedMeasuresInfo, _cachedColumnsMembers, _cachedRowsMembers;
		#endregion
	}
}
