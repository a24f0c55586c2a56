/*
 * Manages where the measures control and the other axis controls sit in the report designer, and
 * builds the Table and View menus. It moves item controls between containers and works out
 * per-axis level ranges. It picks the axis for a new measures control, checks drops onto the items
 * panel, and turns chart settings on each measures control on or off. The shared state is
 * rcData.Rows, rcData.Columns, grcRows, grcColumns and ovChart, which these methods read and write
 * in place. Every menu item made through MenuButtonAdd is also added to the page's Actions under
 * its key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using DevExpress.XtraCharts;

using FrameworkBase.Utils;
using FrameworkBase.Collections;

using FormsFramework.Common.Actions;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;

using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.Metadata.OlapInterfaces;
using OlapFramework.Data;
using OlapFramework.Common;

using Application       =   System.Windows.Forms.Application;
using Font              =   System.Drawing.Font;
using Keys              =   System.Windows.Forms.Keys;
using Cursor            =   System.Windows.Forms.Cursor;
using Cursors           =   System.Windows.Forms.Cursors;
using TextAlign         =   System.Drawing.ContentAlignment;
using OlapHierarchyI    =   OlapFramework.Olap.Metadata.OlapInterfaces.IOlapHierarchy;
using Action            =   FormsFramework.Common.Actions.Action;
using MenuItem          =   FormsFramework.Windows.Forms.AdvancedBarButtonItem;
using Point             =   System.Drawing.Point;
using MsDataSet         =   System.Data.DataSet;
using TBControl         =   DevExpress.XtraTreeList.TreeList;
using OlapFormsFramework.Common;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFormsFramework.Windows.Forms.Grid.Charting;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;



namespace LorsaZo.Windows.Forms.ReportDesigner
{
    public partial class DesignerPage : ReportPageBase  
	{		
		#region Events Handling

        private static void SwapWithAllChilds(OlapFormsFramework.Windows.Forms.OlapDragableContainer first, OlapFormsFramework.Windows.Forms.OlapDragableContainer second)
        {
            // Both collections are read before either container is cleared; the two loops then
            // refill each container with the other's controls, passing false to every clear and
            // add call.
            ICollection firstItems = first.ItemControls;
            ICollection secondItems = second.ItemControls;

            first.DragableControlsClear(false);
            second.DragableControlsClear(false);

            foreach (OlapDragableControl item in firstItems)
            {
                second.DragableControlAdd(item, false);
            }

            foreach (OlapDragableControl item in secondItems)
            {
                first.DragableControlAdd(item, false);
            }
        }
        /// <summary>
        /// Builds parallel arrays with one entry per axis control. Only the first measures control
        /// counts, and controls of other types add nothing. Example: [Measures, RowsColumns with
        /// levels 0,1,2 whose TopVisibleLevel matches level 1, Measures] gives maxLevels [0,2],
        /// topLevels [MaxValue,1] and minLevels [MaxValue,MaxValue].
        /// </summary>
        private static void AxisLevelsGet(ICollection controls, out int[] minLevels, out int[] maxLevels, out int[] topLevels)
        {
            ArrayList topLevelList = new ArrayList(controls.Count);
            ArrayList maxLevelList = new ArrayList(controls.Count);
            bool measuresAdded = false;
            foreach (OlapDragableControl control in controls)
            {
                if (control is MeasuresDragableControl)
                {
                    // Later measures controls are skipped, so the arrays can be shorter than the
                    // control count.
                    if (measuresAdded) continue;
                    maxLevelList.Add(0);
                    topLevelList.Add(Int32.MaxValue);
                    measuresAdded = true;
                    continue;
                }
                if (control is RowsColumnsDragableControl)
                {
                    // topLevel keeps Int32.MaxValue unless a level's ID equals the TopVisibleLevel
                    // value read from the Selection child of the control's XML configuration.
                    int topLevel = Int32.MaxValue;
                    string topLevelId = String.Empty;
                    XmlNode selectionNode = XmlUtils.ChildNodeFind(((RowsColumnsDragableControl)control).XmlConfiguration, "Selection");
                    if (selectionNode != null)
                    {
                        foreach (XmlAttribute attribute in selectionNode.Attributes)
                        {
                            if (attribute.Name == "TopVisibleLevel")
                            {
                                topLevelId = attribute.Value;
                                break;
                            }
                        }
                    }
                    // If SetLevels returns no levels, maxLevel stays Int32.MinValue.
                    int  maxLevel   = Int32.MinValue;
                    foreach (OlapLevelObjectBase level in ((RowsColumnsDragableControl)control).SetLevels().Values)
                    {
                        if (level.ID == topLevelId) topLevel = level.LevelNumber;
                        if (maxLevel < level.LevelNumber) maxLevel = level.LevelNumber;
                    }
                                        
                    topLevelList.Add(topLevel);
                    maxLevelList.Add(maxLevel);
                    continue;
                }
                if (control is SetDragableControl)
                {
                    int maxLevel = Int32.MinValue;
                    // For a set, the levels come from the set's hierarchy, not from the set
                    // itself, and the top level is never limited.
                    foreach (OlapLevelObjectBase level in ((OlapSetObjectBase)control.Item).HierarchyObject.LevelsGet())
                    {
                        if (maxLevel < level.LevelNumber) maxLevel = level.LevelNumber;
                    }

                    topLevelList.Add(Int32.MaxValue);
                    maxLevelList.Add(maxLevel);
                }
            }
            
            maxLevels   = (int[])maxLevelList.ToArray(typeof(Int32));
            // minLevels has the same length as maxLevels and always starts at Int32.MaxValue for
            // each entry, so callers can lower it by taking minimums.
            minLevels = new int[maxLevels.Length];
            for (int i = 0; i < minLevels.Length; i++) minLevels[i] = Int32.MaxValue;
            topLevels = (int[])topLevelList.ToArray(typeof(Int32));
        }		
		private FormsFramework.Windows.Forms.AdvancedBarButtonItem MenuButtonAdd
            (string resourceId, DevExpress.XtraBars.BarSubItem parent, object actionKey, DevExpress.XtraBars.BarButtonStyle style, MenuImage glyph)
        {
            // Same as the full overload with beginGroup false, so the item joins the current
            // group.
            return MenuButtonAdd(resourceId, parent, actionKey, style, false, glyph);
        }
        /// <summary>
        /// glyph indexes MenuImages by its enum value; MenuImage.None leaves the item without a glyph. Each item
        /// is also registered in this page's actions under actionKey.
        /// </summary>
        private FormsFramework.Windows.Forms.AdvancedBarButtonItem MenuButtonAdd
            (string resourceId, DevExpress.XtraBars.BarSubItem parent, object actionKey, DevExpress.XtraBars.BarButtonStyle style,
             bool beginGroup, MenuImage glyph)
        {
            FormsFramework.Windows.Forms.AdvancedBarButtonItem item = 
                base.BarManagerHolder.AdvancedBarButtonItemCreate();
            item.ResourceID = resourceId;
            item.ButtonStyle = style;
            if (glyph != MenuImage.None) item.Glyph = MenuImages[(int)glyph];
            // AddItem returns the item's link, and setting BeginGroup on that link puts a
            // separator before the item.
            parent.AddItem(item).BeginGroup = beginGroup;
            this.Actions.Add(new Action(actionKey, new FormsFramework.Common.Actions.ActionItemBarItem(item)));
            // The item is returned so callers can set more on it, as TableMenuCreate does with the
            // search shortcut.
            return item;
        }
		private void VisualizationModesSet()
		{
            // The order is: measure properties for the current mode first, then the chart
            // settings, then the chart type with false.
            ToolbarButtonsVisibilityChange(ovChart.VisualizationMode);
            ChartPropertiesSet(ovChart.Chart.Settings);
            ChartTypeChange (ovChart.Chart.Type, false);			
		}
		/// <summary>
		/// Returns the zero-based position of the first measures control in the container, or -1 if
		/// there is none; for [Set, Measures] the result is 1.
		/// </summary>
		private static int _DragableControlGetItemIndex(OlapDragableContainer container)
		{
			int index = -1;
			foreach (OlapDragableControl control in container.ItemControls)
			{
				index++;
				if (control is MeasuresDragableControl) return index;
			}
			return -1;
		}
		private int _DragableControlGetItemPosOffsetX(OlapDragableControl control)
		{
            // Returns the zero-based position in grcRows of the first control whose Item.ID equals
            // the given control's Item.ID, or -1 when no ID matches.
            int index = -1;
            foreach (OlapDragableControl item in this.grcRows.ItemControls)
            {
                index++;
                if (item.Item.ID == control.Item.ID) return index;
            }
            return -1;
		}
		/// <summary>
		/// Only table mode sets the measure properties to None; chart and every other mode get
		/// View. Rows, columns and grcRows are treated alike.
		/// </summary>
		private void ToolbarButtonsVisibilityChange (OlapFormsFramework.Windows.Forms.Grid.OlapVisualizationMode mode)
		{
			// By the code, ovmPanel gives mpNone, and ovmChart and every other mode give mpChart.
			// Each measures control in the three containers gets the same value.
			MeasuresDragableControl measures;
            OlapDragableContainer[] containers = new OlapDragableContainer[3];
            containers[0] = this.rcData.Rows;
            containers[1] = this.rcData.Columns;
            containers[2] = grcRows;
            foreach (OlapDragableContainer container in containers)
			{
				foreach (OlapDragableControl control in container.ItemControls)
				{
                    measures = control as MeasuresDragableControl;
                    if (measures != null)
                        measures.MeasureProperties =
                            (mode == OlapVisualizationMode.ovmChart ? MeasureProperties.mpChart :
                            mode == OlapVisualizationMode.ovmPanel ? MeasureProperties.mpNone : MeasureProperties.mpChart);
                }
			}
		}
		/// <summary>
		/// Returns the measure items held in grcRows and whether a measures control sits on rows and on
		/// columns.
		/// </summary>
		private Triplet<List<OlapMetadataObjectBase>, bool, bool> toolStripDropDownButtonProperties_MeasusListRequired()
		{
			// The list capacity is set to the grcRows control count, the most measure items it can
			// hold.
			List<OlapMetadataObjectBase>	measureItems       =   new List<OlapMetadataObjectBase>(this.grcRows.ItemControls.Count);
			bool							measuresOnRows     =   false;
			bool							measuresOnColumns  =   false;
            foreach (OlapDragableControl control in this.grcRows.ItemControls)
            {
                MeasuresDragableControl measures = control as MeasuresDragableControl;
                if (measures != null) measureItems.Add(measures.Item);
            }
            // Each axis scan stops at the first measures control, because only its presence
            // matters.
            foreach (OlapDragableControl control in this.rcData.Rows.ItemControls)
            {
                if (control is MeasuresDragableControl) { measuresOnRows = true; break; }
            }
            foreach (OlapDragableControl control in this.rcData.Columns.ItemControls)
            {
                if (control is MeasuresDragableControl) { measuresOnColumns = true; break; }
            }
			return new Triplet<List<OlapMetadataObjectBase>, bool, bool>(measureItems, measuresOnRows, measuresOnColumns);

		}
		private void ChartMeasurePropertiesUpdate(bool showMessage)
		{
            // Chart properties are turned off when a measures control lies on the axis used as the
            // chart argument: Columns when the argument is ocaColumns, otherwise Rows.
            bool chartPropertiesEnabled = true;
            if (this.ovChart.Chart.Argument == OlapChartArgument.ocaColumns)
            {
                foreach (OlapDragableControl control in this.rcData.Columns.ItemControls)
                {
                    if (control is MeasuresDragableControl) { chartPropertiesEnabled = false; break; }
                }
            }
            else
            {
                foreach (OlapDragableControl control in this.rcData.Rows.ItemControls)
                {
                    if (control is MeasuresDragableControl) { chartPropertiesEnabled = false; break; }
                }
            }
            // The flag is the inverse of the enable result, so MeasuresAreOnXAxis is true exactly
            // when per-measure chart properties are off.
            ovChart.Chart.Settings.MeasuresAreOnXAxis = !chartPropertiesEnabled;
            // Drops settings for measures that are no longer in grcRows, using the First part of
            // the list method's result.
            ovChart.Chart.Settings.UnusedMeasuresRemove(toolStripDropDownButtonProperties_MeasusListRequired().First);
            ArrayList chartTypeMeasures = new ArrayList();
            ArrayList paneMeasures = new ArrayList();
            foreach (OlapDragableControl control in this.grcRows.ItemControls)
            {
                MeasuresDragableControl measures = control as MeasuresDragableControl;
                if (measures != null)
                {
                    // Captions are collected only when properties are being turned off, and only
                    // for measures whose own chart type or pane would be set aside. For example,
                    // Sales with a pane set and no chart type goes only into paneMeasures.
                    if (!chartPropertiesEnabled && measures.ChartType != null)
                        chartTypeMeasures.Add(measures.Item.Caption);
                    if (!chartPropertiesEnabled && measures.ChartPane != OlapChartPane.ocpNotShow)
                        paneMeasures.Add(measures.Item.Caption);
                    // Every measures control in grcRows is enabled or disabled here. Only enabled
                    // ones get the current chart settings pushed to them.
                    measures.ChartPropertiesEnable(chartPropertiesEnabled);
                    if (chartPropertiesEnabled) measures.ChartSettingsUpdate(ovChart.Chart.Settings);
                }
            }
            // Measures controls on rows and columns get the same enable state and settings, but
            // they never add captions to the message.
            foreach (OlapDragableContainer container in new OlapDragableContainer[2] { this.rcData.Rows, this.rcData.Columns })
            {
                foreach (OlapDragableControl control in container.ItemControls)
                {
                    MeasuresDragableControl measures = control as MeasuresDragableControl;
                    if (measures != null)
                    {
                        measures.ChartPropertiesEnable(chartPropertiesEnabled);
                        if (chartPropertiesEnabled) measures.ChartSettingsUpdate(ovChart.Chart.Settings);
                    }
                }
            }
			// MeasurePropertiesMessageSuppress holds back only the next message. It is cleared below whether or not a message
			// was shown.
			if (showMessage && !MeasurePropertiesMessageSuppress && (chartTypeMeasures.Count + paneMeasures.Count > 0))
			{
				// The details list the pane heading first and then the chart type heading, each
				// followed by its captions, one per line and each indented by a tab.
				StringBuilder details = new StringBuilder();
				if (paneMeasures.Count > 0)
				{
                    details.AppendLine(ResourceUtils.StringGet("DesignerPage_MSG_PanelsOverridenDisabled", base.ResourceAssembly));
					foreach (string caption in paneMeasures)
					{
						details.Append("\t");
						details.AppendLine(caption);
					}
				}
				if (chartTypeMeasures.Count > 0)
				{
                    details.AppendLine(ResourceUtils.StringGet("DesignerPage_MSG_ChartTypesOverridenDisabled",
                         base.ResourceAssembly));
					foreach (string caption in chartTypeMeasures)
					{
						details.Append("\t");
						details.AppendLine(caption);
					}
				}
                AdvancedMessageBox.Show(this, ResourceUtils.StringGet("DesignerPage_MSG_MeasurePropertiesDisabled",
                    ResourceAssembly),
                    null, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, details.ToString());
			}
            MeasurePropertiesMessageSuppress = false;
		}
		/// <summary>
		/// Picks the axis a measures control goes to: empty rows first, then empty columns. When
		/// both are filled, rows win only if all of these hold: the chart bit is set in the mode,
		/// ChartWisdom is on, and IsOnlyDimensionAllowsBuildAndExport holds for columns but not for rows. Otherwise columns are
		/// used. The mode is tested as a bit mask, so any mode carrying the chart bit passes.
		/// </summary>
		private OlapDragableContainer _MeasuresContainerGet()
		{
            // Rows are checked before columns, so when both axes are empty the measures control
            // goes to rows.
            bool columnsEmpty = this.rcData.Columns.ItemControls.Count == 0;
            bool rowsEmpty = this.rcData.Rows.ItemControls.Count == 0;
            if (rowsEmpty) return this.rcData.Rows; else if (columnsEmpty) return this.rcData.Columns;
            if (((int)ovChart.VisualizationMode & (int)OlapVisualizationMode.ovmChart) == (int)OlapVisualizationMode.ovmChart &&
                ovChart.Chart.Settings.ChartWisdom &&
                IsOnlyDimensionAllowsBuildAndExport(rcData.Columns.ItemControls) && !IsOnlyDimensionAllowsBuildAndExport(rcData.Rows.ItemControls))
                return this.rcData.Rows;
            return this.rcData.Columns;
		}
        private MeasuresDragableControl _MeasuresDragableControlClone(OlapDragableControl control)
        {
            // Only the source control's Item passes to the new control; no other state of the
            // source is read here.
            return MeasuresDragableControlCreate(control.Item);
        }
        /// <summary>
        /// Builds the Table menu, with the view-mode choices in a submenu inside it. Items created
        /// through MenuButtonAdd with true start a new group.
        /// </summary>
        private void TableMenuCreate()
		{
            // MnuTable must exist before any MenuButtonAdd call below, because each one uses it as
            // the parent.
            MnuTable = this.BarManagerHolder.AdvancedBarSubItemCreate();
            MnuTable.ResourceID = "DesignerPage_Menu_Table";            
            FormsFramework.Windows.Forms.AdvancedBarButtonItem swapItem = 
                MenuButtonAdd("DesignerPage_Menu_TableSwap", MnuTable, "RowColumnsSwap", DevExpress.XtraBars.BarButtonStyle.Default, MenuImage.TableSwap);
            MenuButtonAdd("DesignerPage_Menu_TableRowsHide", MnuTable, "EmptyRowsHide", DevExpress.XtraBars.BarButtonStyle.Check, MenuImage.None);
            MenuButtonAdd("DesignerPage_Menu_TableColumnsHide", MnuTable, "EmptyColumnsHide", DevExpress.XtraBars.BarButtonStyle.Check, MenuImage.None);           

            // The view-mode submenu is added after the swap and hide items, so it sits after them
            // in the Table menu.
            this.MnuViewMode = this.BarManagerHolder.AdvancedBarSubItemCreate();
            MnuViewMode.ResourceID = "DesignerPage_Menu_ViewMode";
            MnuTable.AddItem(MnuViewMode);
            // Table, Chart and TableAndChart are check items registered under those action keys.
            MenuButtonAdd("DesignerPage_Menu_ViewMode_Table", MnuViewMode, "Table", DevExpress.XtraBars.BarButtonStyle.Check, MenuImage.None);
            MenuButtonAdd("DesignerPage_Menu_ViewMode_Chart", MnuViewMode, "Chart", DevExpress.XtraBars.BarButtonStyle.Check, MenuImage.None);
            MenuButtonAdd("DesignerPage_Menu_ViewMode_TableAndChart", MnuViewMode, "TableAndChart", 
                DevExpress.XtraBars.BarButtonStyle.Check, MenuImage.None);
            
            // VisualTotals and TotalColumns each start a new group, and TotalRows joins the
            // TotalColumns group.
            MenuButtonAdd("DesignerPage_Menu_TableVisualTotals", MnuTable, "VisualTotals", DevExpress.XtraBars.BarButtonStyle.Check, true, MenuImage.None);
            MenuButtonAdd("DesignerPage_Menu_TableTotalColumns", MnuTable, "TotalColumns", DevExpress.XtraBars.BarButtonStyle.Check, true, MenuImage.None);            
            MenuButtonAdd("DesignerPage_Menu_TableTotalRows", MnuTable, "TotalRows", DevExpress.XtraBars.BarButtonStyle.Check, MenuImage.None);
            
            MnuViewSearch = this.MenuButtonAdd("DesignerPage_Menu_ViewSearch", MnuTable, "Search", DevExpress.XtraBars.BarButtonStyle.Default, MenuImage.None); 
            // Ctrl+F runs the search item through its shortcut as well as from the menu.
            MnuViewSearch.ItemShortcut = new DevExpress.XtraBars.BarShortcut(Keys.Control | Keys.F);
            
            // The caption depends on whether advanced navigation is allowed. This item is
            // registered in actDMCPanel's actions, not the page's own.
            FormsFramework.Windows.Forms.AdvancedBarButtonItem highlightItem = 
                this.CreateMenuButton((MideLia.AllowedActions & DesignerAction.daAdvancedNavigation) == DesignerAction.daAdvancedNavigation
                ? "DesignerPage_Menu_Highlight" : "DesignerPage_Menu_HighlightView", MenuImage.Highlight);
            MnuTable.AddItem(highlightItem).BeginGroup = true;
            actDMCPanel.Actions.Add(new FormsFramework.Common.Actions.Action("Highlight", 
                new FormsFramework.Common.Actions.ActionItemBarItem(highlightItem)));
            
            MenuButtonAdd("DesignerPage_Menu_TableFormatting", MnuTable, "Formatting", DevExpress.XtraBars.BarButtonStyle.Default, MenuImage.Formatting);
            // Excel starts the export group, and both Excel items use the ExportExcel glyph; Print
            // starts its own group.
            MenuButtonAdd("DesignerPage_Menu_TableExportExcel", MnuTable, "ExportToExcel", DevExpress.XtraBars.BarButtonStyle.Default, true, MenuImage.ExportExcel);
            MenuButtonAdd("DesignerPage_Menu_TableExportExcel2007", MnuTable, "ExportToExcel2007", DevExpress.XtraBars.BarButtonStyle.Default, MenuImage.ExportExcel);
            MenuButtonAdd("DesignerPage_Menu_TableExportODS", MnuTable, "ExportToODS", DevExpress.XtraBars.BarButtonStyle.Default, MenuImage.ExportODS);
            MenuButtonAdd("DesignerPage_Menu_TableExportRTF", MnuTable, "ExportToRTF", DevExpress.XtraBars.BarButtonStyle.Default, MenuImage.ExportRTF);
            MenuButtonAdd("DesignerPage_Menu_TableExportPDF", MnuTable, "ExportToPDF", DevExpress.XtraBars.BarButtonStyle.Default, MenuImage.ExportPDF);
            MenuButtonAdd("DesignerPage_Menu_TablePrint", MnuTable, "Print", DevExpress.XtraBars.BarButtonStyle.Default, true, MenuImage.Print);          
		}
		private void Localize()
		{
            string resourceId = "DesignerPage_Menu_ViewAllShow";
            // Items are added to MnuView in the order they appear, so MnuView must already exist
            // when this runs.
            MenuItem showAllItem =
            this.MenuButtonAdd(resourceId, MnuView, ACTION_VIEV_ALL_SHOW, DevExpress.XtraBars.BarButtonStyle.Default, MenuImage.None);
            this.MenuButtonAdd("DesignerPage_Menu_ViewAllHide", MnuView, ACTION_VIEV_ALL_HIDE, DevExpress.XtraBars.BarButtonStyle.Default, MenuImage.None);            
            // Items starts a new group, which separates the panel toggles from the show-all and
            // hide-all commands.
            this.MenuButtonAdd("DesignerPage_Menu_ViewItems", MnuView, "Items", DevExpress.XtraBars.BarButtonStyle.Check, true, MenuImage.None);
            this.MenuButtonAdd("DesignerPage_Menu_ViewParameters", MnuView, "Parameters", DevExpress.XtraBars.BarButtonStyle.Check, MenuImage.None);
            this.MenuButtonAdd("DesignerPage_Menu_ViewChartProperties", MnuView, "ChartProperties", DevExpress.XtraBars.BarButtonStyle.Check, MenuImage.None);
            this.MenuButtonAdd("DesignerPage_Menu_ViewRowsColumns", MnuView, "RowsColumns", DevExpress.XtraBars.BarButtonStyle.Check, MenuImage.None);
            this.MenuButtonAdd("DesignerPage_Menu_ViewFilter", MnuView, "Filter", DevExpress.XtraBars.BarButtonStyle.Check, MenuImage.None);
            this.MenuButtonAdd("DesignerPage_Menu_ViewSorting", MnuView, "Sorting", DevExpress.XtraBars.BarButtonStyle.Check, MenuImage.None);
		}
		private bool odcItems_EventDragDropOver(System.Windows.Forms.Control target, OlapDragDropObject dragObject)
		{
			// Existing row, column or set controls are always accepted, with no duplicate check.
			if ((dragObject.Control is RowsColumnsDragableControl) || (dragObject.Control is SetDragableControl))
				return true;
			// A drag with no control is judged only by its metadata object.
			if (dragObject.Control == null)
            {
                // Accepts a set or a level, a hierarchy with at least one child, or a dimension
                // whose first child has children of its own. The casts below rely on the object
                // implementing IOlapDimension.
                if (dragObject.MetadataObject != null)
                    if (dragObject.MetadataObject is OlapSetObjectBase	||
                        dragObject.MetadataObject is OlapLevelObjectBase ||
                        (dragObject.MetadataObject is OlapHierarchyObjectBase && dragObject.MetadataObject.Children.Count > 0) ||
                        (dragObject.MetadataObject is OlapDimensionObjectBase && dragObject.MetadataObject.Children.Count > 0 &&
                        ((OlapMetadataObjectBase)dragObject.MetadataObject.Children[0]).Children.Count > 0))
                    {
                        // Refuses the drop when the hierarchy is already on rows or columns, or
                        // when grcColumns already holds a match. Two hierarchies match by Hierarchy, any
                        // other pair by Dimension.
                        if (!ReportPageBase.ContainsHierarchyCheck(this.rcData.Rows, (IOlapDimension)dragObject.MetadataObject) &&
                            !ReportPageBase.ContainsHierarchyCheck(this.rcData.Columns, (IOlapDimension)dragObject.MetadataObject))
                        {
                            IOlapDimension dimension = (IOlapDimension)dragObject.MetadataObject;
                            // Each grcColumns item is compared in turn, and the first match
                            // refuses the drop.
                            foreach (IOlapDimension item in grcColumns.Items)
                            {
                                if (item is IOlapHierarchy && dimension is IOlapHierarchy)
                                {
                                    if (((IOlapHierarchy)item).Hierarchy == ((IOlapHierarchy)dimension).Hierarchy)
                                        return false;
                                    continue;
                                }
                                if (item.Dimension == dimension.Dimension)
                                    return false;
                            }
                            // The drop is accepted only when no item in grcColumns matched.
                            return true;
                        }
                    }
            }
			// Reached for controls of other types, for a drag with no control and no usable
			// metadata, and when the hierarchy is already on rows or columns.
			return false;
		}		
		#endregion
	}
}
