/*
 * Saves and restores the designer page's layout as a ReportPageSettings object, and keeps the
 * selection statistics label up to date. SettingsGet reads the current state into the settings
 * object: item, row and column lists, filters, sorting, cell sizes, format rules, toggle actions
 * and chart settings. SettingsLoad goes the other way. It parses and validates the settings
 * string, clears every drag-and-drop container and rebuilds its controls from the settings. It
 * then pushes the chart, toolbar and visibility state back, all inside one
 * UpdateBegin/UpdateCancel bracket. The private helpers turn each kind of saved item into a
 * dragable control and turn controls back into settings lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Security;
using System.Xml;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using FrameworkBase.Collections;
using FrameworkBase.Utils;
using FormsFramework.Windows.Forms;
using OlapFormsFramework.Utils;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.MDX;
using LorsaZo.Windows.Forms.Charting;
using LorsaZo.Business.Settings;
using LorsaZo.Olap.Designer;
using LorsaZo.Windows.Forms.ReportDesigner.Interface;
using LorsaZo.Windows.Forms.Validation;

namespace LorsaZo.Windows.Forms.ReportDesigner
{
	public partial class DesignerPage : ReportPageBase
	{
		#region Properties
		#endregion

		#region Internal Classes
		#endregion

		#region Constructors and Destructors
		#endregion

		#region Public Methods
		#endregion

		#region Private Methods
		/// <summary>
		/// Every element of aCollection must be a FilterDragableControl, because foreach casts each
		/// one and a different type throws. An empty collection yields an empty list.
		/// </summary>
		private static List<FilterSettings> FilterSettingsGet(ICollection aCollection)
		{
			List<FilterSettings> aResult = new List<FilterSettings>();
			foreach (FilterDragableControl aControl in aCollection)
			{
				aResult.Add(new FilterSettings(aControl.IsActive, aControl.Text, aControl.XmlConfiguration));
			}

			return aResult;
		}

		/// <summary>
		/// Rebuilds one filter side from saved settings and reports whether at least one filter is
		/// active; the caller uses this to show the group's image. A null or empty list adds
		/// nothing and returns false.
		/// </summary>
		private bool FilterDragableControlsLoad(List<FilterSettings> aSettings, OlapDragableContainer aControl, bool aColumns)
		{
			if (aSettings == null)
			{
				return false;
			}

			bool iResult = false;
			foreach (FilterSettings iItemSettings in aSettings)
			{
				// Each control can close and drag only when the page allows structure changes.
				FilterDragableControl iControl = new FilterDragableControl(Dimensions, Measures, rcData, Configuration.XmlDocument.DocumentElement);
				iControl.CanClose = iControl.CanDrag = CanChangeStructure;
				iControl.IsActive = iItemSettings.Active;
				iControl.IsColumns = aColumns;
				iControl.Text = iItemSettings.Name;
				// The saved XML is deep-copied into the page's configuration document so the
				// control's XML belongs to that document.
				iControl.XmlConfiguration = Configuration.XmlDocument.ImportNode(iItemSettings.XmlConfiguration, true);

				aControl.DragableControlAdd(iControl, false);

				if (iItemSettings.Active)
				{
					iResult = true;
				}
			}

			return iResult;
		}

		/// <summary>
		/// Sorting counterpart of FilterDragableControlsLoad: the same null handling, and the same
		/// true result only when some sort order is active.
		/// </summary>
		private bool SortingDragableControlsLoad(List<SortOrderSettings> aSettings, OlapDragableContainer aControl, bool aColumns)
		{
			if (aSettings == null)
			{
				return false;
			}

			bool iResult = false;
			foreach (SortOrderSettings iItemSettings in aSettings)
			{
				SortingDragableControl iControl = new SortingDragableControl(Dimensions, Measures, rcData, Configuration.XmlDocument.DocumentElement);
				iControl.CanClose = iControl.CanDrag = CanChangeStructure;
				iControl.IsActive = iItemSettings.Active;
				iControl.IsColumns = aColumns;
				iControl.Text = iItemSettings.Name;
				iControl.XmlConfiguration = Configuration.XmlDocument.ImportNode(iItemSettings.XmlConfiguration, true);

				aControl.DragableControlAdd(iControl, false);

				if (iItemSettings.Active)
				{
					iResult = true;
				}
			}

			return iResult;
		}

		/// <summary>
		/// As with FilterSettingsGet, a non-SortingDragableControl element makes the cast in
		/// foreach throw.
		/// </summary>
		private static List<SortOrderSettings> SortOrderSettingsGet(ICollection aCollection)
		{
			List<SortOrderSettings> aResult = new List<SortOrderSettings>();
			foreach (SortingDragableControl aControl in aCollection)
			{
				aResult.Add(new SortOrderSettings(aControl.IsActive, aControl.Text, aControl.XmlConfiguration));
			}

			return aResult;
		}

		/// <summary>
		/// A measure whose ID is not found in Measures is dropped without error, so a settings list
		/// can load with fewer controls than it lists.
		/// </summary>
		private void MeasureDragableControlAdd(ItemSettings aSettings, OlapDragableContainer aContainer)
		{
			object iMetadataObject;
			if (Measures.Find(aSettings.ID, out iMetadataObject))
			{
				OlapDragableXmlControl iControl = MeasuresDragableControlCreate((OlapMetadataObjectBase)iMetadataObject);

				iControl.XmlConfiguration = Configuration.XmlDocument.ImportNode(aSettings.XmlConfiguration, true);

				aContainer.DragableControlAdd(iControl, false);
			}
		}

		private void DimensionDragableControlAdd(ItemSettings aSettings, OlapDragableContainer aContainer)
		{
			// When the metadata lookup yields null the item is skipped and nothing is added.
			OlapMetadataObjectBase iMetadataObject = OlapMetadataObjectSink(OlapMetadataObjectGet(aSettings));
			if (iMetadataObject != null)
			{
				RowsColumnsDragableControl iControl = RowsColumnsDragableControlCreate(iMetadataObject);
				iControl.XmlConfiguration = Configuration.XmlDocument.ImportNode(aSettings.XmlConfiguration, true);
				aContainer.DragableControlAdd(iControl, false);
			}
		}

		/// <summary>
		/// Fills and returns the same instance it was given, so aSettings must be a
		/// ReportPageSettings or the cast throws.
		/// </summary>
		protected override ReportPageSettingsBase SettingsGet(object aSettings)
		{
			ReportPageSettings iSettings = (ReportPageSettings)aSettings;

			// Row sizes join the grid part with the top header part, and column sizes join the
			// grid part with the left header part; SettingsLoad splits these joined lists with
			// ListHead and ListTail, so both sides must agree on the split.
			iSettings.CellHeight = OlapFormsFramework.Utils.ListUtils.ListJoin(ovChart.Panel.Grid.RowSizes, ovChart.Panel.HeaderTop.RowSizes);
			iSettings.CellWidth = OlapFormsFramework.Utils.ListUtils.ListJoin(ovChart.Panel.Grid.ColSizes, ovChart.Panel.HeaderLeft.ColSizes);
			iSettings.InitParams = InitParams;
			// Items come from grcColumns and Parameters from grcRows; SettingsLoad restores them
			// into the same containers.
			iSettings.Items = ReportPageBase.ItemsSettingsGet(grcColumns.ItemControls);
			iSettings.Parameters = ReportPageBase.ItemsSettingsGet(grcRows.ItemControls);
			iSettings.Rows = ReportPageBase.ItemsSettingsGet(rcData.Rows.ItemControls);
			iSettings.Columns = ReportPageBase.ItemsSettingsGet(rcData.Columns.ItemControls);
			iSettings.RowFilters = FilterSettingsGet(flAnalisys.Rows.ItemControls);
			iSettings.RowFiltersJoinType = flAnalisys.RowsJoinType;
			iSettings.ColumnFilters = FilterSettingsGet(flAnalisys.Columns.ItemControls);
			iSettings.ColumnFiltersJoinType = flAnalisys.ColumnsJoinType;
			iSettings.RowSorting = SortOrderSettingsGet(srSorting.Rows.ItemControls);
			iSettings.ColumnSorting = SortOrderSettingsGet(srSorting.Columns.ItemControls);
			iSettings.HighlightRules = ovChart.Panel.HighlightRules;
			iSettings.DataFormatRules = ovChart.Panel.DataFormatRules;
			iSettings.RowFormatRules = ovChart.Panel.RowFormatRules;
			iSettings.ColumnFormatRules = ovChart.Panel.ColumnFormatRules;
			iSettings.EmptyColumnsHide = Actions["EmptyColumnsHide"].Selected;
			iSettings.EmptyRowsHide = Actions["EmptyRowsHide"].Selected;
			iSettings.VisualTotals = Actions["VisualTotals"].Selected;
			iSettings.TotalColumns = Actions["TotalColumns"].Selected;
			iSettings.TotalRows = Actions["TotalRows"].Selected;
			iSettings.Mode = ovChart.VisualizationMode;
			iSettings.Layout = ovChart.VisualizationLayout;
			iSettings.PanelSize = ovChart.PanelSize;
			iSettings.ChartSettings = ovChart.Chart.Settings;

			return iSettings;
		}

		public override ReportPageSettingsBase SettingsGet()
		{
			return SettingsGet(new ReportPageSettings());
		}

		/// <summary>
		/// Only the update bracket's finally block is guaranteed to run; if loading throws, the
		/// changed-configuration event is not raised.
		/// </summary>
		public override void SettingsLoad(string aSettings, bool aThreadValidate)
		{
			((IUpdatable)this).UpdateBegin();
			try
			{
				ReportPage.Settings.Load(aSettings);
				SettingsValidate(ReportPage.Settings, aThreadValidate);

				List<ColRowSize> iCellHeight = ReportPage.Settings.CellHeight;
				List<ColRowSize> iCellWidth = ReportPage.Settings.CellWidth;

				// Header events are off while sizes are assigned and are turned back on
				// afterwards, with ForceRowsColsInit set so the headers rebuild rows and columns.
				ovChart.Panel.HeaderLeft.RaiseEvents = ovChart.Panel.HeaderTop.RaiseEvents = false;

				// The head of each joined list is shared by the grid and one header, and the tail
				// goes to the other header, mirroring the join in SettingsGet.
				ovChart.Panel.HeaderLeft.RowSizes = ovChart.Panel.Grid.RowSizes = OlapFormsFramework.Utils.ListUtils.ListHead(iCellHeight);
				ovChart.Panel.HeaderTop.ColSizes = ovChart.Panel.Grid.ColSizes = OlapFormsFramework.Utils.ListUtils.ListHead(iCellWidth);
				ovChart.Panel.HeaderTop.RowSizes = OlapFormsFramework.Utils.ListUtils.ListTail(iCellHeight);
				ovChart.Panel.HeaderLeft.ColSizes = OlapFormsFramework.Utils.ListUtils.ListTail(iCellWidth);
				ovChart.Panel.HeaderLeft.ForceRowsColsInit = ovChart.Panel.HeaderTop.ForceRowsColsInit = true;

				ovChart.Panel.HeaderLeft.RaiseEvents = ovChart.Panel.HeaderTop.RaiseEvents = true;

				InitParams = ReportPage.Settings.InitParams;

				// All eight containers are emptied first so the loaded controls replace the
				// previous layout instead of being appended to it.
				grcColumns.DragableControlsClear(false);
				grcRows.DragableControlsClear(false);
				rcData.Rows.DragableControlsClear(false);
				rcData.Columns.DragableControlsClear(false);
				flAnalisys.Rows.DragableControlsClear(false);
				flAnalisys.Columns.DragableControlsClear(false);
				srSorting.Rows.DragableControlsClear(false);
				srSorting.Columns.DragableControlsClear(false);

				// Each row item is checked as a measure first, then as a set, and otherwise
				// treated as a dimension.
				foreach (ItemSettings iSettings in ReportPage.Settings.Rows)
				{
					if (iSettings.IsMeasure)
					{
						MeasureDragableControlAdd(iSettings, rcData.Rows);
					}
					else if (iSettings.IsSet)
					{
						SetDragableControlAdd(iSettings, rcData.Rows);
					}
					else
					{
						DimensionDragableControlAdd(iSettings, rcData.Rows);
					}
				}
				foreach (ItemSettings iSettings in ReportPage.Settings.Columns)
				{
					if (iSettings.IsMeasure)
					{
						MeasureDragableControlAdd(iSettings, rcData.Columns);
					}
					else if (iSettings.IsSet)
					{
						SetDragableControlAdd(iSettings, rcData.Columns);
					}
					else
					{
						DimensionDragableControlAdd(iSettings, rcData.Columns);
					}
				}
				// Items never become measures here, only sets or dimensions.
				foreach (ItemSettings iSettings in ReportPage.Settings.Items)
				{
					if (iSettings.IsSet)
					{
						SetDragableControlAdd(iSettings, grcColumns);
					}
					else
					{
						DimensionsDragableControlAdd(iSettings, grcColumns);
					}
				}
				// Every Parameters entry is loaded as a measure into grcRows.
				foreach (ItemSettings iSettings in ReportPage.Settings.Parameters)
				{
					MeasureDragableControlAdd(iSettings, grcRows);
				}

				// Join types are restored before the filter controls are added.
				flAnalisys.RowsJoinType = ReportPage.Settings.RowFiltersJoinType;
				flAnalisys.ColumnsJoinType = ReportPage.Settings.ColumnFiltersJoinType;
				bool iActive = FilterDragableControlsLoad(ReportPage.Settings.RowFilters, flAnalisys.Rows, false);
				// The non-short-circuit |= still loads the column filters when a row filter is
				// already active; the image appears if either side has an active filter.
				iActive |= FilterDragableControlsLoad(ReportPage.Settings.ColumnFilters, flAnalisys.Columns, true);
				grpAnalisys.Image = iActive ? MenuImages[17] : null;
				iActive = SortingDragableControlsLoad(ReportPage.Settings.RowSorting, srSorting.Rows, false);
				iActive |= SortingDragableControlsLoad(ReportPage.Settings.ColumnSorting, srSorting.Columns, true);
				grpSorting.Image = iActive ? MenuImages[18] : null;

				ovChart.Panel.HighlightRules = ReportPage.Settings.HighlightRules;
				// One list of data format rules is shared by the chart's measure formatting and
				// the grid panel.
				ovChart.Chart.MeasuresFormatRules = ovChart.Panel.DataFormatRules = ReportPage.Settings.DataFormatRules;
				ovChart.Panel.RowFormatRules = ReportPage.Settings.RowFormatRules;
				ovChart.Panel.ColumnFormatRules = ReportPage.Settings.ColumnFormatRules;
				ovChart.VisualizationMode = ReportPage.Settings.Mode;
				ovChart.VisualizationLayout = ReportPage.Settings.Layout;
				ovChart.PanelSize = ReportPage.Settings.PanelSize;
				ovChart.Chart.Settings = ReportPage.Settings.ChartSettings;
				ChartPropertiesSet(ReportPage.Settings.ChartSettings);
				ovChart.TotalColumnRowSet(ReportPage.Settings.TotalColumns, ReportPage.Settings.TotalRows);

				ToolbarButtonsVisibilityChange(ReportPage.Settings.Mode);
				OlapChartPropertiesUC1.PropertiesInit(ovChart);
				// The chart type is applied after the panel properties are initialised from
				// ovChart.
				ChartTypeChange(ReportPage.Settings.ChartSettings.ChartType, false);

				ChartMeasurePropertiesUpdate(false);
				Actions.Selected("EmptyColumnsHide", ReportPage.Settings.EmptyColumnsHide);
				Actions.Selected("EmptyRowsHide", ReportPage.Settings.EmptyRowsHide);
				Actions.Selected("VisualTotals", ReportPage.Settings.VisualTotals);
				Actions.Selected("TotalColumns", ReportPage.Settings.TotalColumns);
				Actions.Selected("TotalRows", ReportPage.Settings.TotalRows);

				_pnlSelectionParametersProperties.Visible = CanChangeStructure;
				MnuViewModifyRibbon.EditValue = ReportPage.Settings.Mode;
				// Mode is a flag set. Chart properties are enabled only when the ovmChart bit is
				// present, and the grid properties panel also needs structure changes allowed and
				// the ShowChartProperties option.
				Actions.Enable("ChartProperties", (ReportPage.Settings.Mode & OlapVisualizationMode.ovmChart) == OlapVisualizationMode.ovmChart);
				grcGridProperties.Visible = CanChangeStructure && (ReportPage.Settings.Mode & OlapVisualizationMode.ovmChart) == OlapVisualizationMode.ovmChart && ((DesignerPageOptions)ReportPage.Options).ShowChartProperties;

				// The Items action's visibility is changed only when structure changes are not
				// allowed but advanced navigation is; it is then shown only if at least one item
				// was loaded.
				if ((MideLia.AllowedActions & DesignerAction.daStructureChange) != DesignerAction.daStructureChange &&
					 (MideLia.AllowedActions & DesignerAction.daAdvancedNavigation) == DesignerAction.daAdvancedNavigation)
				{
					Actions.Visible("Items", ReportPage.Settings.Items.Count > 0);
				}

				PanelsVisibleUpdate();
			}
			finally
			{
				((IUpdatable)this).UpdateCancel();
			}
			// Raised after the update bracket closes, and only when loading finished without an
			// exception.
			EventTestMDXPropertyChangedRaise(TestMDXProperty.tmpConfigurationSaved);
		}

		public override String SettingsSave()
		{
			// Starts from a fresh ReportPageSettings so the base overload serialises this page's
			// settings type.
			return SettingsSave(new ReportPageSettings());
		}

		/// <summary>
		/// aSettings must be a ReportPageSettings. The validator checks it against the page's
		/// current dimensions, measures, sets, calculated members and properties.
		/// </summary>
		protected override ReportPageSettingsValidatorBase SettingsValidatorGet(ReportPageSettingsBase aSettings)
		{
			ReportPageSettings iSettings = (ReportPageSettings)aSettings;

			return new ReportPageSettingsValidator(iSettings, Dimensions, Measures, Sets, CalculatedMembers, Properties, CalculatedMembersValidate);
		}

		private void SelectionStatisticsUpdate()
		{
			// The Count check keeps the average from dividing by zero.
			if (FMGridSelectionChangedEventArgs.Count > 0)
			{
				// The arguments are sum, count, average, minimum and maximum, each value rounded
				// to two decimals before formatting; for example, Sum 10 and Count 4 give an
				// average of 2.5.
				_lblSelectionStatistics.Text = String.Format(StringGet("DesignerPage_lblSelectionStatistics_Text"),
												 NumberFormat(Math.Round(FMGridSelectionChangedEventArgs.Sum, 2)), FMGridSelectionChangedEventArgs.Count, NumberFormat(Math.Round(FMGridSelectionChangedEventArgs.Sum / FMGridSelectionChangedEventArgs.Count, 2)),
												 NumberFormat(Math.Round(FMGridSelectionChangedEventArgs.Min, 2)), NumberFormat(Math.Round(FMGridSelectionChangedEventArgs.Max, 2)));
			}
			else
			{
				_lblSelectionStatistics.Text = String.Empty;
			}

			// Right-aligns the label against the page's width after its text has been set.
			_lblSelectionStatistics.Left = Width - _lblSelectionStatistics.Width;
		}
		#endregion
	}
}
