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
using FrameworkBase.ADO;
using FrameworkBase.Collections;
using FrameworkBase.DAO;
using FrameworkBase.Drawing;
using FrameworkBase.Printing;
using FrameworkBase.Utils;
using FrameworkBase.Validation;
using FormsFramework.Windows.Execution;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.ADO;
using OlapFormsFramework.LocalCubes.Generation.Configuration;
using OlapFormsFramework.Utils;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFramework.Olap;
using OlapFramework.Olap.Filters;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.Placeholders;
using LorsaZo.Windows.ADO;
using LorsaZo.Windows.Forms.Charting;
using LorsaZo.Windows.ADO.Execution;
using LorsaZo.Windows.Execution;
using LorsaZo.Windows.ReportDesigner.Process.Action;
using LorsaZo.Properties;
using LorsaZo.Business.Csv;
using LorsaZo.Business.Settings;
using LorsaZo.CSV.DataPortal;
using LorsaZo.Olap.Designer;
using LorsaZo.Staging.DataPortal;
using LorsaZo.Windows.Forms.Execution;
using LorsaZo.Windows.Forms.ReportDesigner.Interface;
using LorsaZo.Windows.Forms.Validation;
using BItem = OlapFormsFramework.Windows.Forms.Grid.OlapDragableCollection<OlapFormsFramework.Windows.Forms.Grid.OlapDragableXmlControl>;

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
		/// Every element must be a FilterDragableControl, or the foreach cast throws. An empty
		/// collection yields an empty list, never null.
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
		/// Returns true when at least one loaded filter is active, and false for a null or empty
		/// list. The caller uses this to choose the toolbar image.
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
				FilterDragableControl iControl = new FilterDragableControl(Dimensions, Measures, efq, Configuration.XmlDocument.DocumentElement);
				// Closing and dragging are allowed only when the page may change structure.
				iControl.CanClose = iControl.CanDrag = CanChangeStructure;
				iControl.IsActive = iItemSettings.Active;
				iControl.IsColumns = aColumns;
				iControl.Text = iItemSettings.Name;
				// ImportNode makes a deep copy owned by this page's configuration document. A node
				// from the settings document cannot be attached here directly.
				iControl.XmlConfiguration = Configuration.XmlDocument.ImportNode(iItemSettings.XmlConfiguration, true);

				aControl.DragableControlAdd(iControl, false);

				if (iItemSettings.Active)
				{
					iResult = true;
				}
			}

			return iResult;
		}

		private bool SortingDragableControlsLoad(List<SortOrderSettings> aSettings, OlapDragableContainer aControl, bool aColumns)
		{
			if (aSettings == null)
			{
				return false;
			}

			bool iResult = false;
			foreach (SortOrderSettings iItemSettings in aSettings)
			{
				SortingDragableControl iControl = new SortingDragableControl(Dimensions, Measures, efq, Configuration.XmlDocument.DocumentElement);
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
		/// A measure whose ID is not found in Measures is skipped without an error, so stale
		/// settings simply drop that item.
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

		/// <summary>
		/// Skipped when no metadata object resolves for the saved item.
		/// </summary>
		private void DimensionDragableControlAdd(ItemSettings aSettings, OlapDragableContainer aContainer)
		{
			OlapMetadataObjectBase iMetadataObject = OlapMetadataObjectSink(OlapMetadataObjectGet(aSettings));
			if (iMetadataObject != null)
			{
				RowsColumnsDragableControl iControl = RowsColumnsDragableControlCreate(iMetadataObject);
				iControl.XmlConfiguration = Configuration.XmlDocument.ImportNode(aSettings.XmlConfiguration, true);
				aContainer.DragableControlAdd(iControl, false);
			}
		}

		/// <summary>
		/// Fills the given object, which must be a ReportPageSettings, and returns that same
		/// instance.
		/// </summary>
		protected override ReportPageSettingsBase SettingsGet(object aSettings)
		{
			ReportPageSettings iSettings = (ReportPageSettings)aSettings;

			// SettingsLoad splits this list with ListHead for the grid and ListTail for the top
			// header. The grid must stay first and the header second here, or saved heights come
			// back on the wrong panel. The same applies to the widths below.
			iSettings.CellHeight = OlapFormsFramework.Utils.ListUtils.ListJoin(efv.Panel.Grid.RowSizes, efv.Panel.HeaderTop.RowSizes);
			iSettings.CellWidth = OlapFormsFramework.Utils.ListUtils.ListJoin(efv.Panel.Grid.ColSizes, efv.Panel.HeaderLeft.ColSizes);
			iSettings.InitParams = InitParams;
			iSettings.Items = ReportPageBase.ItemsSettingsGet(efl.ItemControls);
			iSettings.Parameters = ReportPageBase.ItemsSettingsGet(efm.ItemControls);
			iSettings.Rows = ReportPageBase.ItemsSettingsGet(efq.Rows.ItemControls);
			iSettings.Columns = ReportPageBase.ItemsSettingsGet(efq.Columns.ItemControls);
			iSettings.RowFilters = FilterSettingsGet(efs.Rows.ItemControls);
			iSettings.RowFiltersJoinType = efs.RowsJoinType;
			iSettings.ColumnFilters = FilterSettingsGet(efs.Columns.ItemControls);
			iSettings.ColumnFiltersJoinType = efs.ColumnsJoinType;
			iSettings.RowSorting = SortOrderSettingsGet(efu.Rows.ItemControls);
			iSettings.ColumnSorting = SortOrderSettingsGet(efu.Columns.ItemControls);
			iSettings.HighlightRules = efv.Panel.HighlightRules;
			iSettings.DataFormatRules = efv.Panel.DataFormatRules;
			iSettings.RowFormatRules = efv.Panel.RowFormatRules;
			iSettings.ColumnFormatRules = efv.Panel.ColumnFormatRules;
			// These action names must match the ones SettingsLoad selects.
			iSettings.EmptyColumnsHide = Actions["EmptyColumnsHide"].Selected;
			iSettings.EmptyRowsHide = Actions["EmptyRowsHide"].Selected;
			iSettings.VisualTotals = Actions["VisualTotals"].Selected;
			iSettings.TotalColumns = Actions["TotalColumns"].Selected;
			iSettings.TotalRows = Actions["TotalRows"].Selected;
			iSettings.Mode = efv.VisualizationMode;
			iSettings.Layout = efv.VisualizationLayout;
			iSettings.PanelSize = efv.PanelSize;
			iSettings.ChartSettings = efv.Chart.Settings;

			return iSettings;
		}

		public override ReportPageSettingsBase SettingsGet()
		{
			return SettingsGet(new ReportPageSettings());
		}

		public override void SettingsLoad(string aSettings, bool aThreadValidate)
		{
			((IUpdatable)this).UpdateBegin();
			try
			{
				ReportPage.Settings.Load(aSettings);
				// Validation runs before any control is rebuilt from the loaded settings.
				SettingsValidate(ReportPage.Settings, aThreadValidate);

				List<ColRowSize> iCellHeight = ReportPage.Settings.CellHeight;
				List<ColRowSize> iCellWidth = ReportPage.Settings.CellWidth;

				// Header events stay off while grid and header sizes are assigned one by one, and
				// are switched back on once all four lists are in place.
				efv.Panel.HeaderLeft.RaiseEvents = efv.Panel.HeaderTop.RaiseEvents = false;

				efv.Panel.HeaderLeft.RowSizes = efv.Panel.Grid.RowSizes = OlapFormsFramework.Utils.ListUtils.ListHead(iCellHeight);
				efv.Panel.HeaderTop.ColSizes = efv.Panel.Grid.ColSizes = OlapFormsFramework.Utils.ListUtils.ListHead(iCellWidth);
				efv.Panel.HeaderTop.RowSizes = OlapFormsFramework.Utils.ListUtils.ListTail(iCellHeight);
				efv.Panel.HeaderLeft.ColSizes = OlapFormsFramework.Utils.ListUtils.ListTail(iCellWidth);
				efv.Panel.HeaderLeft.ForceRowsColsInit = efv.Panel.HeaderTop.ForceRowsColsInit = true;

				efv.Panel.HeaderLeft.RaiseEvents = efv.Panel.HeaderTop.RaiseEvents = true;

				InitParams = ReportPage.Settings.InitParams;

				// Every container is emptied before loading. Otherwise the restored controls would
				// be appended to the ones already on the page.
				efl.DragableControlsClear(false);
				efm.DragableControlsClear(false);
				efq.Rows.DragableControlsClear(false);
				efq.Columns.DragableControlsClear(false);
				efs.Rows.DragableControlsClear(false);
				efs.Columns.DragableControlsClear(false);
				efu.Rows.DragableControlsClear(false);
				efu.Columns.DragableControlsClear(false);

				foreach (ItemSettings iSettings in ReportPage.Settings.Rows)
				{
					if (iSettings.IsMeasure)
					{
						MeasureDragableControlAdd(iSettings, efq.Rows);
					}
					else if (iSettings.IsSet)
					{
						SetDragableControlAdd(iSettings, efq.Rows);
					}
					else
					{
						DimensionDragableControlAdd(iSettings, efq.Rows);
					}
				}
				foreach (ItemSettings iSettings in ReportPage.Settings.Columns)
				{
					if (iSettings.IsMeasure)
					{
						MeasureDragableControlAdd(iSettings, efq.Columns);
					}
					else if (iSettings.IsSet)
					{
						SetDragableControlAdd(iSettings, efq.Columns);
					}
					else
					{
						DimensionDragableControlAdd(iSettings, efq.Columns);
					}
				}
				// Items take only sets or dimensions, never measures. Parameters below are always
				// loaded as measures.
				foreach (ItemSettings iSettings in ReportPage.Settings.Items)
				{
					if (iSettings.IsSet)
					{
						SetDragableControlAdd(iSettings, efl);
					}
					else
					{
						DimensionDragableControlAdd(iSettings, efl);
					}
				}
				foreach (ItemSettings iSettings in ReportPage.Settings.Parameters)
				{
					MeasureDragableControlAdd(iSettings, efm);
				}

				efs.RowsJoinType = ReportPage.Settings.RowFiltersJoinType;
				efs.ColumnsJoinType = ReportPage.Settings.ColumnFiltersJoinType;
				bool iActive = FilterDragableControlsLoad(ReportPage.Settings.RowFilters, efs.Rows, false);
				// |= still calls the loader when row filters were already active; with || the
				// column filters would never be loaded.
				iActive |= FilterDragableControlsLoad(ReportPage.Settings.ColumnFilters, efs.Columns, true);
				efr.Image = iActive ? eel[17] : null;
				iActive = SortingDragableControlsLoad(ReportPage.Settings.RowSorting, efu.Rows, false);
				iActive |= SortingDragableControlsLoad(ReportPage.Settings.ColumnSorting, efu.Columns, true);
				eft.Image = iActive ? eel[18] : null;

				efv.Panel.HighlightRules = ReportPage.Settings.HighlightRules;
				// The chart and the grid panel share the same data format rules.
				efv.Chart.MeasuresFormatRules = efv.Panel.DataFormatRules = ReportPage.Settings.DataFormatRules;
				efv.Panel.RowFormatRules = ReportPage.Settings.RowFormatRules;
				efv.Panel.ColumnFormatRules = ReportPage.Settings.ColumnFormatRules;
				efv.VisualizationMode = ReportPage.Settings.Mode;
				efv.VisualizationLayout = ReportPage.Settings.Layout;
				efv.PanelSize = ReportPage.Settings.PanelSize;
				efv.Chart.Settings = ReportPage.Settings.ChartSettings;
				ChartMeasuresFill(ReportPage.Settings.ChartSettings);
				efv.TotalColumnRowSet(ReportPage.Settings.TotalColumns, ReportPage.Settings.TotalRows);

				ModeChangeUnCheck(ReportPage.Settings.Mode);
				ega.PropertiesInit(efv);
				ChartTypeWizardGroupInit(ReportPage.Settings.ChartSettings.ChartType, false);

				ChartWizardActionUnCheck(false);
				Actions.Selected("EmptyColumnsHide", ReportPage.Settings.EmptyColumnsHide);
				Actions.Selected("EmptyRowsHide", ReportPage.Settings.EmptyRowsHide);
				Actions.Selected("VisualTotals", ReportPage.Settings.VisualTotals);
				Actions.Selected("TotalColumns", ReportPage.Settings.TotalColumns);
				Actions.Selected("TotalRows", ReportPage.Settings.TotalRows);

				egc.Visible = CanChangeStructure;
				eek.EditValue = ReportPage.Settings.Mode;
				// Mode is a flag set, so chart actions apply whenever the Chart flag is present,
				// even when it is combined with other modes.
				Actions.Enable("ChartProperties", (ReportPage.Settings.Mode & VisualizationMode.Chart) == VisualizationMode.Chart);
				efz.Visible = CanChangeStructure && (ReportPage.Settings.Mode & VisualizationMode.Chart) == VisualizationMode.Chart && ((DesignerPageOptions)ReportPage.Options).ShowChartProperties;

				// Items visibility changes only when structure changes are not allowed but
				// advanced navigation is. In that case the action is hidden when no items were
				// saved.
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
			// Raised after the finally block, so it fires only when loading finished without an
			// exception. A failed load leaves the update closed but propagates before this event.
			EventTestMDXPropertyChangedRaise(TestMDXProperty.tmpConfigurationSaved);
		}

		public override String SettingsSave()
		{
			return SettingsSave(new ReportPageSettings());
		}

		protected override ReportPageSettingsValidatorBase SettingsValidatorGet(ReportPageSettingsBase aSettings)
		{
			ReportPageSettings iSettings = (ReportPageSettings)aSettings;

			return new ReportPageSettingsValidator(iSettings, Dimensions, Measures, Sets, CalculatedMembers, Properties, CalculatedMembersValidate);
		}

		private void SelectionStatisticsUpdate()
		{
			// The guard keeps the average from dividing by a zero count. All values are rounded to
			// two decimals.
			if (efc.Count > 0)
			{
				egd.Text = String.Format(StringGet("DesignerPage_lblSelectionStatistics_Text"),
												 FormatNumber(Math.Round(efc.Sum, 2)), efc.Count, FormatNumber(Math.Round(efc.Sum / efc.Count, 2)),
												 FormatNumber(Math.Round(efc.Min, 2)), FormatNumber(Math.Round(efc.Max, 2)));
			}
			else
			{
				egd.Text = String.Empty;
			}

			// Right-aligns the label, even when it is empty. For example, with a page 800 wide and
			// a label 200 wide, Left is 600.
			egd.Left = Width - egd.Width;
		}
		#endregion
	}
}
