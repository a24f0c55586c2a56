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
			_gcSelection = new AdvancedGroupControl();
			_odcItems = new OlapDragableContainer();
			_scSelectionParameters = new DevExpress.XtraEditors.SplitterControl();
			_gcParameters = new AdvancedGroupControl();
			_odcParameters = new OlapDragableContainer();
			_pnlHighlight = new FormsFramework.Windows.Forms.DMC.ActionPanel();
			_scParametersProperties = new DevExpress.XtraEditors.SplitterControl();
			_gcProperties = new AdvancedGroupControl();
			_cpProperties = new OlapChartPropertiesUC();
			_tcFunctions = new AdvancedTabControl();
			_tpRowsColumns = new AdvancedTabPage();
			_rcRowsColumns = new RowsColumns();
			_tpFilter = new AdvancedTabPage();
			_filter = new Filter();
			_tpSorting = new AdvancedTabPage();
			_sorting = new Sorting();
			_ovGrid = new OlapVisualizer();
			_scGrid = new DevExpress.XtraEditors.SplitterControl();
			_lblSelectionStatistics = new AdvancedLabel();
			((System.ComponentModel.ISupportInitialize)(_pnlSelectionParametersProperties)).BeginInit();
			_pnlSelectionParametersProperties.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(_gcSelection)).BeginInit();
			_gcSelection.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(_odcItems)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_gcParameters)).BeginInit();
			_gcParameters.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(_odcParameters)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_pnlHighlight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_gcProperties)).BeginInit();
			_gcProperties.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(_tcFunctions)).BeginInit();
			_tcFunctions.SuspendLayout();
			_tpRowsColumns.SuspendLayout();
			_tpFilter.SuspendLayout();
			_tpSorting.SuspendLayout();
			SuspendLayout();
			// 
			// _pnlSelectionParametersProperties
			// 
			_pnlSelectionParametersProperties.Controls.Add(_gcSelection);
			_pnlSelectionParametersProperties.Controls.Add(_scSelectionParameters);
			_pnlSelectionParametersProperties.Controls.Add(_gcParameters);
			_pnlSelectionParametersProperties.Controls.Add(_scParametersProperties);
			_pnlSelectionParametersProperties.Controls.Add(_gcProperties);
			_pnlSelectionParametersProperties.Dock = System.Windows.Forms.DockStyle.Left;
			_pnlSelectionParametersProperties.Location = new System.Drawing.Point(0, 90);
			_pnlSelectionParametersProperties.Name = "_pnlSelectionParametersProperties";
			_pnlSelectionParametersProperties.Size = new System.Drawing.Size(150, 510);
			_pnlSelectionParametersProperties.TabIndex = 10;
			_pnlSelectionParametersProperties.Text = "advancedPanel1";
			_pnlSelectionParametersProperties.SizeChanged += (e, args) => BalanceControlsInPanel_v_2();
			// 
			// _gcSelection
			// 
			_gcSelection.Controls.Add(_odcItems);
			_gcSelection.Dock = DockStyle.Fill;
			_gcSelection.Location = new System.Drawing.Point(0, 0);
			_gcSelection.Name = "_gcSelection";
			_gcSelection.ResourceID = "DesignerPage_gcSelection_Text";
			_gcSelection.Size = new System.Drawing.Size(150, 278);
			_gcSelection.TabIndex = 14;
			// 
			// _odcItems
			// 
			_odcItems.AllowDrop = true;
			_odcItems.BorderStyle = FormsFramework.AdvancedBorderStyle.None;
			_odcItems.Dock = DockStyle.Fill;
			_odcItems.Horizontal = false;
			_odcItems.Location = new System.Drawing.Point(3, 17);
			_odcItems.Name = "_odcItems";
			_odcItems.Size = new System.Drawing.Size(144, 258);
			_odcItems.TabIndex = 2;
			_odcItems.EventChangedConfiguration += OnEventChangedConfiguration;
			_odcItems.EventChangedNonMDXConfiguration += OnEventChangedNonMDXConfiguration;
			_odcItems.EventDragableControlAction += OdcItems_EventDragableControlAction;
			_odcItems.EventDragDropOver += odcItems_EventDragDropOver;
			_odcItems.EventDragDrop += e => 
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
			_odcItems.EventLockControls += LockControl;
			_odcItems.EventObjectAdded += odcItems_EventObjectAdded;
			_odcItems.EventObjectRemoved += odcItems_EventObjectRemoved;
			// 
			// _scSelectionParameters
			// 
			_scSelectionParameters.Dock = DockStyle.Bottom;
			_scSelectionParameters.Location = new System.Drawing.Point(0, 278);
			_scSelectionParameters.MinExtra = 65;
			_scSelectionParameters.MinSize = 90;
			_scSelectionParameters.Name = "_scSelectionParameters";
			_scSelectionParameters.Size = new System.Drawing.Size(150, 4);
			_scSelectionParameters.TabIndex = 13;
			_scSelectionParameters.TabStop = false;
			// 
			// _gcParameters
			// 
			_gcParameters.Controls.Add(_odcParameters);
			_gcParameters.Controls.Add(_pnlHighlight);
			_gcParameters.Dock = DockStyle.Bottom;
			_gcParameters.Location = new System.Drawing.Point(0, 282);
			_gcParameters.Name = "_gcParameters";
			_gcParameters.ResourceID = "DesignerPage_gcParameters_Text";
			_gcParameters.Size = new System.Drawing.Size(150, 228);
			_gcParameters.TabIndex = 12;
			// 
			// _odcParameters
			// 
			_odcParameters.BorderStyle = FormsFramework.AdvancedBorderStyle.None;
			_odcParameters.Dock = DockStyle.Fill;
			_odcParameters.Horizontal = false;
			_odcParameters.Location = new System.Drawing.Point(3, 17);
			_odcParameters.Name = "_odcParameters";
			_odcParameters.Size = new System.Drawing.Size(144, 164);
			_odcParameters.TabIndex = 6;
			_odcParameters.Text = "olapDragableContainer2";
			_odcParameters.EventChangedConfiguration += OnEventChangedConfiguration;
			_odcParameters.EventObjectRemoved += (e, args) =>
				{
					if (_DragableControlIsInContainer(args, _rcRowsColumns.Rows) || _DragableControlIsInContainer(args, _rcRowsColumns.Columns))
					{ UpdateBehavior = UpdateBehavior.ubSuppress; return; }
					_Refresh(RefreshFlag.rfMeasures);
				};
			_odcParameters.EventDragDropOver += (Control e, OlapDragDropObject args) =>
				{
					if (args.MetadataObject == null || !(args.MetadataObject is DesignerMeasureObject)) return false;
					foreach (MeasuresDragableControl i in _odcParameters.ItemControls)
						if (i.Item.ID == args.MetadataObject.ID)
							if (args.Control == null || !ReferenceEquals(args.Control.ParentContainer, _odcParameters)) return false;
					return true;
				};
			_odcParameters.EventDragDrop += e => MeasuresDragableControlCreate(e.MetadataObject);

			_odcParameters.EventLockControls += LockControl;
			_odcParameters.EventObjectAdded += (e, args) =>
				{
					var container = _MeasuresContainerGet();
					if (_odcParameters.ItemControls.Count == 1)
					{
						if (_rcRowsColumns.Columns.ItemControls.Count == 0 ^ _rcRowsColumns.Rows.ItemControls.Count == 0)
						{
							container.DragableControlAdd(_MeasuresDragableControlClone(args), false);
							_UpdateMeasurePositions(args, container.Name == "_odcColumns");
						}
					}
					else
					{
						bool onColumns = container.Name == "_odcColumns";
						int index = _DragableControlGetItemIndex(_rcRowsColumns.Rows);
						if (index != -1)
						{
							_DragableControlInsertToContainer(_MeasuresDragableControlClone(args), _rcRowsColumns.Rows, index + _DragableControlGetItemPosOffsetX(args), false);
							onColumns = false;
						}
						else
						{
							index = _DragableControlGetItemIndex(_rcRowsColumns.Columns);
							if (index != -1)
							{
								_DragableControlInsertToContainer(_MeasuresDragableControlClone(args), _rcRowsColumns.Columns, index + _DragableControlGetItemPosOffsetX(args), false);
								onColumns = true;
							}
							else foreach (MeasuresDragableControl i in _odcParameters.ItemControls)
									container.DragableControlAdd(_MeasuresDragableControlClone(i), false);
						}
						_UpdateMeasurePositions(args, onColumns);
					}
					_Refresh(RefreshFlag.rfMeasures, args.Item);
				};
			_odcParameters.EventObjectIndexChanged += (e, args) =>
			{
				int index;
				index = _DragableControlGetItemIndex(_rcRowsColumns.Rows);
				if (index != -1)
				{
					foreach (OlapDragableControl i in _rcRowsColumns.Rows.ItemControls)
						if (i.Item.ID == args.Item.ID)
						{
							_rcRowsColumns.Rows.DragableControlRemove(i, false);
							_DragableControlInsertToContainer(i, _rcRowsColumns.Rows, index + _DragableControlGetItemPosOffsetX(args), false);
						}
				}
				else
				{
					index = _DragableControlGetItemIndex(_rcRowsColumns.Columns);
					if (index != -1)
						foreach (OlapDragableControl i in _rcRowsColumns.Columns.ItemControls)
							if (i.Item.ID == args.Item.ID)
							{
								_rcRowsColumns.Columns.DragableControlRemove(i, false);
								_DragableControlInsertToContainer(i, _rcRowsColumns.Columns, index + _DragableControlGetItemPosOffsetX(args), false);
							}
				}
				if (_ovGrid.Chart.Settings.ChartWisdom) _Refresh(RefreshFlag.rfMeasures); else _GridUpdate();
			};
			_odcParameters.EventMembersFormattingChange += _DimensionFormattingChange;
			_odcParameters.EventMeasurePropertiesChanged += new EventHandlerMeasurePropertiesChanged(_MeasurePropertiesChanged);
			// 
			// _pnlHighlight
			// 
			_pnlHighlight.Align = HorizontalAlignment.Center;
			_pnlHighlight.ConfigurationFile = "Windows.Forms.ReportDesigner.Config.DesignerPage.xml";
			_pnlHighlight.Dock = DockStyle.Bottom;
			_pnlHighlight.Location = new System.Drawing.Point(3, 181);
			_pnlHighlight.Name = "_pnlHighlight";
			_pnlHighlight.Size = new System.Drawing.Size(144, 44);
			_pnlHighlight.TabIndex = 5;
			_pnlHighlight.EventButtonClick += e => 
				{
					switch (e.CommandName)
					{
						case "Highlight": ManageHighlightRules(new List<OlapFormsFramework.Windows.Forms.Grid.HighlightRules.HighlightRuleClass>()); break;
					}
					return null;
				};
			// 
			// _scParametersProperties
			// 
			_scParametersProperties.Dock = DockStyle.Bottom;
			_scParametersProperties.Enabled = false;
			_scParametersProperties.Location = new System.Drawing.Point(0, 278);
			_scParametersProperties.MinSize = 237;
			_scParametersProperties.Name = "_scParametersProperties";
			_scParametersProperties.Size = new System.Drawing.Size(150, 4);
			_scParametersProperties.TabIndex = 13;
			_scParametersProperties.TabStop = false;
			// 
			// _gcProperties
			// 
			_gcProperties.Controls.Add(_cpProperties);
			_gcProperties.Dock = DockStyle.Bottom;
			_gcProperties.Location = new System.Drawing.Point(0, 282);
			_gcProperties.Name = "_gcProperties";
			_gcProperties.ResourceID = "DesignerPage_gcProperties_Text";
			_gcProperties.Size = new System.Drawing.Size(150, 237);
			_gcProperties.TabIndex = 12;
			// 
			// _cpProperties
			// 
			_cpProperties.Dock = DockStyle.Fill;
			_cpProperties.Location = new System.Drawing.Point(3, 17);
			_cpProperties.Name = "_cpProperties";
			_cpProperties.Size = new System.Drawing.Size(144, 217);
			_cpProperties.TabIndex = 6;
			_cpProperties.EventMeasuresListRequired += new EventHandlerMeasuresListRequired(toolStripDropDownButtonProperties_MeasusListRequired);
			_cpProperties.EventPropertiesChanging += new EventHandlerPropertiesChanging(_cpProperties_EventPropertiesChanging);
			_cpProperties.EventPropertiesChanged += new EventHandler<EventArgsOlapChartPropertiesChanged>(_cpProperties_EventPropertiesChanged);
			// 
			// _tcFunctions
			// 
			_tcFunctions.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			_tcFunctions.BorderStylePage = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			_tcFunctions.Controls.Add(_tpRowsColumns);
			_tcFunctions.Controls.Add(_tpFilter);
			_tcFunctions.Controls.Add(_tpSorting);
			_tcFunctions.Dock = DockStyle.Top;
			_tcFunctions.HeaderLocation = TabHeaderLocation.Right;
			_tcFunctions.Location = new System.Drawing.Point(0, 0);
			_tcFunctions.Name = "_tcFunctions";
			_tcFunctions.SelectedTabPage = _tpRowsColumns;
			_tcFunctions.ShowTabHeader = FormsFramework.TabHeaderShow.OnMouseHover;
			_tcFunctions.Size = new System.Drawing.Size(600, 97);
			_tcFunctions.TabIndex = 6;
			_tcFunctions.TabPages.AddRange(new AdvancedTabPage[] { _tpRowsColumns, _tpFilter, _tpSorting });
			_tcFunctions.Text = "advancedTabControl2";
			_tcFunctions.CloseButtonClick += (e, args) =>
				{
					if (_tcFunctions.SelectedTabPage == null) return;
					_tcFunctions.SelectedTabPage.PageVisible = false;
					_lblSelectionStatistics.Visible = _tpRowsColumns.PageVisible || _tpFilter.PageVisible || _tpSorting.PageVisible;
				};
			// 
			// _tpRowsColumns
			// 
			_tpRowsColumns.Controls.Add(_rcRowsColumns);
			_tpRowsColumns.Name = "_tpRowsColumns";
			_tpRowsColumns.Size = new System.Drawing.Size(600, 75);
			_tpRowsColumns.ResourceID = "DesignerPage_tpRowsColumns_Text";
			// 
			// _rcRowsColumns
			// 
			_rcRowsColumns.Dock = System.Windows.Forms.DockStyle.Fill;
			_rcRowsColumns.Location = new System.Drawing.Point(0, 0);
			_rcRowsColumns.Name = "_rcRowsColumns";
			_rcRowsColumns.Size = new System.Drawing.Size(600, 75);
			_rcRowsColumns.TabIndex = 1;
			_rcRowsColumns.XmlDocument = null;
			_rcRowsColumns.EventChangedConfiguration += OnEventChangedConfiguration;
			_rcRowsColumns.EventChangedNonMDXConfiguration += OnEventChangedNonMDXConfiguration;
			_rcRowsColumns.EventDragableControlAction += OnEventDragableControlAction;
			_rcRowsColumns.EventDragDropOver += (Control e, OlapDragDropObject args) => { return !ContainsHierarchyCheck(_odcItems, (IOlapDimension)args.MetadataObject); };
			_rcRowsColumns.EventFormattingChange += rowsColumns_EventFormattingChange;
			_rcRowsColumns.EventLockControls += LockControl;
			_rcRowsColumns.EventMeasurePropertiesChanged += _MeasurePropertiesChanged;
			_rcRowsColumns.EventObjectIndexChanged += rowsColumns_EventObjectIndexChanged;
			_rcRowsColumns.EventObjectRemoved += (e, args) =>
				{
					if (args is RowsColumnsDragableControl || args is SetDragableControl) _Refresh(RefreshFlag.rfGrid);
					else if (args is MeasuresDragableControl)
					{
						if (_odcParameters.ItemControls.Count > 1)
							_DragableControlRemove(args, _odcParameters, false);
						_Refresh(RefreshFlag.rfMeasures);
					}
				};
			_rcRowsColumns.EventObjectAdded += rowsColumns_EventObjectAdded;
			// 
			// _tpFilter
			// 
			_tpFilter.Controls.Add(_filter);
			_tpFilter.Name = "_tpFilter";
			_tpFilter.Size = new System.Drawing.Size(600, 75);
			_tpFilter.ResourceID = "DesignerPage_tpFilter_Text";
			// 
			// _filter
			// 
			_filter.BarManager = null;
			_filter.Dock = DockStyle.Fill;
			_filter.Location = new System.Drawing.Point(0, 0);
			_filter.Name = "_filter";
			_filter.Size = new System.Drawing.Size(600, 75);
			_filter.TabIndex = 1;
			_filter.EventChangedConfiguration += _filter_ConfigurationChanged;
			_filter.EventChangedNonMDXConfiguration += OnEventChangedNonMDXConfiguration;
			_filter.EventControlAdd += e =>
				{
					FilterDragableControl fdc = new FilterDragableControl(Dimensions, Measures,_rcRowsColumns, Configuration.XmlDocument.DocumentElement);
					fdc.CanDrag = fdc.CanClose = CanChangeStructure;
					return fdc;
				};
			// 
			// _tpSorting
			// 
			_tpSorting.Controls.Add(_sorting);
			_tpSorting.Name = "_tpSorting";
			_tpSorting.Size = new System.Drawing.Size(600, 75);
			_tpSorting.ResourceID = "DesignerPage_tpSorting_Text";
			// 
			// _sorting
			// 
			_sorting.BarManager = null;
			_sorting.Dock = DockStyle.Fill;
			_sorting.Location = new System.Drawing.Point(0, 0);
			_sorting.Name = "_sorting";
			_sorting.Size = new System.Drawing.Size(600, 75);
			_sorting.TabIndex = 1;
			_sorting.EventChangedConfiguration += _sorting_ConfigurationChanged;
			_sorting.EventChangedNonMDXConfiguration += OnEventChangedNonMDXConfiguration;
			_sorting.EventControlAdd += e =>
				{
					SortingDragableControl sdc = new SortingDragableControl(Dimensions, Measures, _rcRowsColumns, Configuration.XmlDocument.DocumentElement);
					sdc.CanClose = sdc.CanDrag = CanChangeStructure;
					return sdc;
				};
			// 
			// _ovGrid
			// 
			_ovGrid.Dock = DockStyle.Fill;
			_ovGrid.Location = new System.Drawing.Point(154, 90);
			_ovGrid.Name = "_ovGrid";
			_ovGrid.Size = new System.Drawing.Size(200, 200);
			_ovGrid.TabIndex = 12;
			_ovGrid.EventControlRequired += _ovGrid_EventControlRequired;
			_ovGrid.EventPanelSizeChanged += (e, args) => ((IUpdatable)this).UpdateDone(false);
			_ovGrid.EventMeasuresListRequired += new EventHandlerMeasuresListRequired(toolStripDropDownButtonProperties_MeasusListRequired);
			_ovGrid.Panel.EventActionGrid += OnEventActionGrid;
			_ovGrid.Panel.EventAction += OnEventGridTreeAction;
			_ovGrid.Panel.EventGridSelectionChanged += new EventHandlerGridSelectionChanged(_ovGrid_EventGridSelectionChanged);
			_ovGrid.Panel.EventLabelAction += new EventHandlerLabelAction(_ovGrid_EventLabelAction);
			_ovGrid.Panel.EventWriteBack += (e, args) =>
				{
					if (args.Item == null) return;
					if (_GridSave(args.Item, args.Value))
					{
						if (Actions["WriteModeAutoUpdate"].Selected)
						{
							((IActionListener)this).ActionPerform(ACTION_DATA_UPDATE, null);
							args.DataUpdated = true;
						}
					}
					else args.Cancel = true;
				};
			_ovGrid.Chart.EventAction += (e, args) =>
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
			_ovGrid.Chart.EventGridAction += OnEventActionGrid;
			_ovGrid.Chart.EventGridTreeAction += OnEventGridTreeAction;
			// 
			// _scGrid
			// 
			_scGrid.Location = new System.Drawing.Point(150, 90);
			_scGrid.MinExtra = 200;
			_scGrid.MinSize = 140;
			_scGrid.Name = "_scGrid";
			_scGrid.Size = new System.Drawing.Size(4, 510);
			_scGrid.TabIndex = 11;
			_scGrid.TabStop = false;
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
			Controls.Add(_ovGrid);
			Controls.Add(_scGrid);
			Controls.Add(_pnlSelectionParametersProperties);
			Controls.Add(_tcFunctions);
			Name = "DesignerPage";
			Size = new System.Drawing.Size(600, 600);
			((System.ComponentModel.ISupportInitialize)(_pnlSelectionParametersProperties)).EndInit();
			_pnlSelectionParametersProperties.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(_gcSelection)).EndInit();
			_gcSelection.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(_odcItems)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_gcParameters)).EndInit();
			_gcParameters.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(_odcParameters)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_pnlHighlight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_gcProperties)).EndInit();
			_gcProperties.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(_tcFunctions)).EndInit();
			_tcFunctions.ResumeLayout(false);
			_tpRowsColumns.ResumeLayout(false);
			_tpFilter.ResumeLayout(false);
			_tpSorting.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
