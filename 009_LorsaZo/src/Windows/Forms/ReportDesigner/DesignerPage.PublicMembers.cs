/*
 * Lets the host drive one report designer page. It turns the page's initial parameters into a
 * chosen set of dimension controls and takes and restores page copies through the configuration
 * XML, the chart export data and a temporary file. It shows or hides page menus when the page
 * becomes active or inactive, vetoes drill-by requests, adds measures and builds a page
 * description. It also forwards subscriber events to the child controls. Initialize inserts
 * MnuData and MnuTable into the info bar and Deinitialize removes them, so the two calls are
 * expected in pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Web.UI;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraBars;
using LorsaZo.Business.Settings;
using LorsaZo.Controls;
using LorsaZo.EventArguments;
using LorsaZo.Exceptions;
using LorsaZo.Utils;
using LorsaZo.Windows.Forms.Description;
using FormsFramework.Windows.Forms;
using FrameworkBase.Log;
using FrameworkBase.Utils;
using OlapFormsFramework;
using OlapFormsFramework.Common;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFramework.Data;
using OlapFramework;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.Metadata.OlapInterfaces;


namespace LorsaZo.Windows.Forms.ReportDesigner
{
    public partial class DesignerPage: ReportPageBase
    {
        public override void InitParamsGet()
        {
            // One InitParamsInfo is built per name in InitParams. It comes from the control
            // already showing that hierarchy, or, if none does, from a default built on the
            // hierarchy's first child.
            List<InitParamsInfo> infos = new List<InitParamsInfo>();
            foreach(string value in InitParams)
            {
                string hierarchyUniqueName = value;

                // The text before the first dot is the dimension key, while the full value still
                // indexes the dimension's children. For example, "[Time].[Year]" has its first dot
                // at index 6, giving "[Time]".
                int index = value.IndexOf('.');
                if( index >= 0 )
                    hierarchyUniqueName = value.Substring(0, index);

                OlapHierarchyObjectBase hierarchy_for_current = ( OlapHierarchyObjectBase )Dimensions[hierarchyUniqueName].Children[value];
                bool found = false;
                // Rows, then columns, then the context container are searched. The first match
                // wins, and the outer loop stops once found is set.
                foreach(OlapDragableContainer container in new OlapDragableContainer[] { rcData.Rows , rcData.Columns , grcColumns })
                {
                    if( found )
                        break;
                    foreach(OlapDragableXmlControl control in container.ItemControls)
                        if( ( ( IOlapHierarchy )control.Item ).Hierarchy == value )
                        {
                            found = true;
                            // For a hierarchy found in the context container the four trailing
                            // flags are passed false; for rows or columns they are true.
                            bool flag = container == grcColumns;
                            infos.Add(new InitParamsInfo(control.Item, hierarchy_for_current, control.XmlConfiguration,
                                control is SetDragableControl, !flag, !flag, !flag, !flag));
                            break;
                        }
                }
                // With no matching control, the hierarchy serves as both item and hierarchy. Its
                // XML selects the full level of Children[0], so the hierarchy needs at least one
                // child.
                if( !found )
                    infos.Add(new InitParamsInfo(hierarchy_for_current, hierarchy_for_current,
                        OlapDragableXmlControl.FullLevelSelectXmlGet((OlapMetadataObjectBase)hierarchy_for_current.Children[0],
                        Configuration.XmlDocument.DocumentElement)));
            }
            // With no infos the dialog is skipped entirely, but InitializeParameters is still
            // cleared below.
            if( infos.Count > 0 )
            {
                using( InitParamsGetForm initParamsGetForm = new InitParamsGetForm(infos, 
                    Configuration.XmlDocument.DocumentElement,
                        CalculatedMembers, Dimensions, Measures, Properties) )
                {
                    // Without advanced-navigation rights the || short-circuits: the dialog is
                    // never shown and its Selection is applied as built. With the right, the
                    // selection is applied only after OK, and Cancel leaves every container
                    // unchanged.
                    if( ( MideLia.AllowedActions & DesignerAction.daAdvancedNavigation ) != DesignerAction.daAdvancedNavigation
                        || initParamsGetForm.ShowDialog(this) == DialogResult.OK )
                    {
                        foreach(Pair<OlapMetadataObjectBase, XmlNode> pair in initParamsGetForm.Selection)
                        {
                            string str = ( ( IOlapHierarchy )pair.First ).Hierarchy;
                            XmlNode secondary = pair.Second;
                            bool flag = false;


                            // The same rows, columns, context search as above, matched on the
                            // selected hierarchy's name.
                            foreach (OlapDragableContainer container in new OlapDragableContainer[] { rcData.Rows, rcData.Columns, grcColumns })
                            {
                                if (flag)
                                    break;
                                foreach (OlapDragableXmlControl control in container.ItemControls)
                                    if (((IOlapHierarchy)control.Item).Hierarchy == str)
                                    {
                                        flag = true;
                                        // Set controls keep their own XML configuration. The break
                                        // only leaves the inner loop, but flag is already true, so
                                        // the outer loop stops too.
                                        if (control is SetDragableControl)
                                            break;
                                        control.XmlConfiguration = secondary;
                                        break;
                                    }
                            }
                            if( !flag )
                            {
                                // A selected hierarchy absent from every container gets a new
                                // dimension control in the context container grcColumns.
                                DimensionsDragableControl item = DimensionsDragableControlCreate(OlapMetadataObjectSink(pair.First));
                                // Without structure-change rights the new control can be neither
                                // closed nor dragged.
                                if( ( MideLia.AllowedActions & DesignerAction.daStructureChange ) != DesignerAction.daStructureChange )
                                    item.CanClose = item.CanDrag = false;
                                item.XmlConfiguration = secondary;
                                grcColumns.DragableControlAdd(item, false);
                            }
                        }
                    }
                }
            }
            // Reached after every normal path, including empty InitParams and a cancelled dialog.
            InitializeParameters = false;
        }

        public void ChartWisdom()
        {
            // Runs the chart auto-view handler directly, with the default change kind and no extra
            // data.
            OlapChartAutoViewChanged(default(ChangeInfoKind), null);
        }

        public override PageCopyData CopyDataGet()
        {
            // The snapshot holds the configuration XML text, this page's temp file name, the chart
            // export data and the measure to modify, in the order CopyDataSet reads them back.
            string strConfiguration = Configuration.XmlDocument.InnerXml;
            string strTmpFileName = TmpFileName;
            return new PageCopyData(strConfiguration, strTmpFileName, ovChart.ExportDataGet(), MeasureToModify);
        }

        public void CopyDataSet(PageCopyData aCopyData)
        {
            // A null copy leaves the page as it is.
            if( aCopyData != null )
            {
                // Replacing InnerXml reparses the whole configuration document before the chart
                // data is restored against Measures.
                Configuration.XmlDocument.InnerXml = aCopyData.Configuration;
                ovChart.ExportDataSet(aCopyData.ExportData, Measures);
                if( !string.IsNullOrEmpty(aCopyData.TmpFileName) && File.Exists(aCopyData.TmpFileName) )
                {
                    // File.Copy is called without overwrite, so it throws if this page's
                    // TmpFileName already exists.
                    File.Copy(aCopyData.TmpFileName, TmpFileName);
                    // The copied file is kept open for reading and writing, and other handles may
                    // also read and write it.
                    TmpFileNameStream = new FileStream(TmpFileName, FileMode.Open, FileAccess.ReadWrite,
                        FileShare.ReadWrite);
                }
                MeasureToModify = aCopyData.Measure;
            }
        }

        public override void Deinitialize()
        {
            Tracer.EnterMethod("DesignerPage.Deinitialize");
            // The base class is deinitialized first, then the page hides its own menu items and
            // removes MnuData and MnuTable from the bar.
            base.Deinitialize();
            SuspendLayout();
            // ResumeLayout(false) in finally restores layout even if a removal throws, without
            // forcing an immediate layout pass.
            try
            {
                IsSelected = false;
                MnuView.Visibility = BarItemVisibility.Never;
                MnuDataAutoUpdate.Visibility = MnuToolbarAutoUpdate.Visibility = BarItemVisibility
                    .Never;
                MnuDataRefresh.Visibility = MnuToolbarRefresh.Visibility = BarItemVisibility
                    .Never;
                MnuViewPercentage.Visibility = BarItemVisibility.Never;
                MnuViewSearch.Visibility = BarItemVisibility.Never;
                MnuToolbarTableSwap.Visibility = BarItemVisibility.Never;
                MnuViewModifyRibbon.Visibility = BarItemVisibility.Never;
                MnuToolbarWriteModeAutoUpdate.Visibility = MnuToolbarWriteMode.Visibility = MnuToolbarDragMode.Visibility = MnuToolbarSelectionMode.Visibility = BarItemVisibility.Never;
                ShowInfo.BarInfo.ItemRemove(MnuData);
                ShowInfo.BarInfo.ItemRemove(MnuTable);
            }
            finally
            {
                ResumeLayout(false);
            }
            Tracer.ExitMethod("DesignerPage.Deinitialize");
        }

        public override bool DrillByBegin(object aState)
        {
            // Two state shapes arrive here: a Pair of tooltip item and level, or a Triplet whose
            // first item is a pivot tree and second a level. Any other type makes the Triplet cast
            // throw.
            if( aState is Pair )
            {
                ToolTipItem toolTipItem = (ToolTipItem)((Pair)aState).First;
                OlapLevelObjectBase level = (OlapLevelObjectBase)((Pair)aState).Second;
                OlapDataTree tree;
                OlapLevelObjectBase topLevel;
                // A drill-by is refused only when the target level lies below the top level of the
                // tree, and that tree can neither collapse nor expand. The top header is checked
                // before the left one. DataTreeLevelFind must succeed before topLevel is read, and && keeps that
                // order.
                if( ( ( DataTreeLevelFind(toolTipItem.ItemTreeTop, level, out tree, out topLevel) && level.LevelNumber > topLevel.LevelNumber && (
                    ( !tree.CanCollapse ) && ( !tree.CanExpand ) ) ) || (
                    DataTreeLevelFind(toolTipItem.ItemTreeLeft, level, out tree, out topLevel) && level.LevelNumber > topLevel.LevelNumber && (
                    ( !tree.CanCollapse ) && ( !tree.CanExpand ) ) ) ) )
                {
                    // Returning false after the message vetoes the drill-by; true lets it proceed.
                    AdvancedMessageBox.Show(this, StringGet(ReportPageBase_DrillBy_NotImpossible), null,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            else
            {
                Triplet<OlapDataTree, object, bool> triplet = ( Triplet<OlapDataTree, object, bool> )aState;
                OlapDataTree pivotTree = triplet.First;
                OlapLevelObjectBase level = ( OlapLevelObjectBase )triplet.Second;
                OlapDataTree tree;
                OlapLevelObjectBase topLevel;
                // For example, target level 2 under top level 1 in a tree that can neither
                // collapse nor expand is refused. A target equal to the top level, or a tree that
                // can expand, is allowed.
                if( DataTreeLevelFind(pivotTree, level, out tree, out topLevel) && level.LevelNumber > topLevel.LevelNumber &&
                    ( ( !tree.CanCollapse ) && ( !tree.CanExpand ) ) )
                {
                    AdvancedMessageBox.Show(this, StringGet(ReportPageBase_DrillBy_NotImpossible), null,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            return true;
        }

        public override void Initialize()
        {
            Tracer.EnterMethod("DesignerPage.Initialize");

            base.Initialize();
            // Mirrors Deinitialize: menus are made visible again according to the current actions,
            // and the bar items are inserted.
            SuspendLayout();
            try
            {
                IsSelected = true;
                // isActual can only be true when the chart has data.
                bool hasData = ovChart.HasData,
                    isActual = ( hasData && ovChart.IsActual );
                // Print is enabled in the designer, page and grid action sets alike, while exports
                // need data that is also actual.
                Designer.Actions.Enable("Print", hasData);
                Actions.Enable(ACTION_DATA_SHOW_MDX, hasData);
                Actions.Enable("ExportToExcel", isActual);
                Actions.Enable("ExportToExcel2007", isActual);
                Actions.Enable("ExportToODS", isActual);
                Actions.Enable("ExportToPDF", isActual);
                Actions.Enable("ExportToRTF", isActual);
                Actions.Enable("Print", hasData);
                ovChart.Panel.ActionsGrid.Enable("Print", hasData);
                MnuView.Visibility = ( Actions[ACTION_VIEV_ALL_SHOW].Visible ||
                    Actions["Items"].Visible || Actions["ChartProperties"].Visible ) ? BarItemVisibility.Always :
                    BarItemVisibility.Never;
                MnuDataAutoUpdate.Visibility = MnuToolbarAutoUpdate.Visibility =
                    Actions[ACTION_DATA_AUTO].Visible ? BarItemVisibility.Always : BarItemVisibility.Never;
                MnuDataRefresh.Visibility = MnuToolbarRefresh.Visibility =
                    Actions[ACTION_DATA_UPDATE].Visible ? BarItemVisibility.Always : BarItemVisibility.Never;
                MnuViewPercentage.Visibility = BarItemVisibility.Always;
                MnuViewSearch.Visibility = Actions["Search"].Visible ? BarItemVisibility.Always
                    : BarItemVisibility.Never;
                MnuViewModifyRibbon.Visibility = Actions["ViewMode"].Visible ? BarItemVisibility.Always
                    : BarItemVisibility.Never;
                MnuToolbarTableSwap.Visibility = Actions["RowColumnsSwap"].Visible
                    ? BarItemVisibility.Always : BarItemVisibility.Never;
                // Drag and selection modes are offered only when the visualizer is not in
                // chart-only mode.
                Actions.Visible("DragMode", ( ovChart.VisualizationMode !=
                    OlapVisualizationMode.ovmChart ));
                Actions.Visible("SelectionMode", ( ovChart.VisualizationMode !=
                    OlapVisualizationMode.ovmChart ));
                // Write mode also needs write-back permission from the settings.
                Actions.Visible("WriteMode", ( MideLia.WriteBackAllowed &&
                    ( ovChart.VisualizationMode != OlapVisualizationMode.ovmChart ) ));
                // Reads WriteMode as just set above, so this line must stay after it.
                Actions.Visible("WriteModeAutoUpdate", ( Actions["WriteMode"].Visible &&
                    Actions["WriteMode"].Selected ));
                // The toolbar items copy the action visibility computed just above, so they must
                // follow those Actions.Visible calls.
                MnuToolbarDragMode.Visibility = Actions["DragMode"].Visible
                    ? BarItemVisibility.Always : BarItemVisibility.Never;
                MnuToolbarSelectionMode.Visibility = Actions["SelectionMode"].Visible
                    ? BarItemVisibility.Always : BarItemVisibility.Never;
                MnuToolbarWriteMode.Visibility = Actions["WriteMode"].Visible
                    ? BarItemVisibility.Always : BarItemVisibility.Never;
                MnuToolbarWriteModeAutoUpdate.Visibility = Actions["WriteModeAutoUpdate"].Visible
                    ? BarItemVisibility.Always : BarItemVisibility.Never;
                ShowInfo.BarInfo.ItemInsert(MnuData);
                ShowInfo.BarInfo.ItemInsert(MnuTable);
            }
            finally
            {
                ResumeLayout(false);
            }
            Tracer.ExitMethod("DesignerPage.Initialize");
        }

        public override void MeasureAdd(OlapMeasureObjectBase aMeasure)
        {
            // A measure whose ID is already in grcRows is ignored, so repeated calls add it only
            // once.
            foreach( OlapDragableControl control in grcRows.ItemControls )
                if( control.Item.ID == aMeasure.ID )
                    return;
            grcRows.DragableControlAdd(MeasuresDragableControlCreate(aMeasure));
        }

        public override PageDescription PageDescriptionGet()
        {
            // Each DragableControlType key maps to exactly one container. Adding the same key twice would throw
            // ArgumentException.
            Dictionary<DragableControlType, OlapDragableContainer> dictionary =
                new Dictionary<DragableControlType, OlapDragableContainer>();
            dictionary.Add(DragableControlType.FormContextRow, rcData.Rows);
            dictionary.Add(DragableControlType.FormContextColumn, rcData.Columns);
            dictionary.Add(DragableControlType.FormContext, grcColumns);
            dictionary.Add(DragableControlType.FormContextMeasure, grcRows);
            dictionary.Add(DragableControlType.FormFilterColumns, flAnalisys.Columns);
            dictionary.Add(DragableControlType.FormFilterRow, flAnalisys.Rows);
            dictionary.Add(DragableControlType.FormSortingColumns, srSorting.Columns);
            dictionary.Add(DragableControlType.FormSortingRows, srSorting.Rows);
            // Current settings are saved into a fresh settings object and combined with the
            // container map and Measures to build the description.
            ReportPageSettings settings = new ReportPageSettings();
            SettingsSave(settings);
            return DescriptionPageDataPrepare(settings, dictionary, Measures);
        }

        public override void SettingsChange()
        {
            // Copies the hint settings onto the visualizer; call again whenever those settings
            // change.
            ovChart.ShowHints = MideLia.ShowHints;
            ovChart.HintDelay = MideLia.HintDelay;
        }
        public void VisiblePropertiesInfoGet(out Hashtable aVisibleProperties, out Hashtable aVisiblePropertiesCaptions)
        {
            // The captions table is derived from the visible-properties table, so the second
            // output always matches the first.
            aVisibleProperties = PropertiesToShowGet();
            aVisiblePropertiesCaptions = NRPGenerator.VisiblePropertiesCaptionsGet(aVisibleProperties, Properties);
        }

        /// <summary>
        /// Hides the base property with a typed view. The cast throws if the base configuration is
        /// not a PageConfiguration, and writes go through Configuration_set.
        /// </summary>
        public PageConfiguration Configuration
        {
            get
            {
                return ( PageConfiguration )base.Configuration;
            }
        }
        private void Configuration_set(PageConfiguration value)
        {
            base.Configuration = value;
        }

        public override bool IsActual
        {
            get
            {
                return ovChart.IsActual;
            }
            set
            {
                // The exports follow the same rule as in Initialize: enabled only when the data is
                // both actual and present.
                ovChart.IsActual = value;
                bool flag = value && ovChart.HasData;
                Actions.Enable("ExportToExcel", flag);
                Actions.Enable("ExportToExcel2007", flag);
                Actions.Enable("ExportToODS", flag);
                Actions.Enable("ExportToPDF", flag);
                Actions.Enable("ExportToRTF", flag);
            }
        }

        public OlapVisualizer OlapVisualizer
        {
            get
            {
                return ovChart;
            }
        }

        public bool ReverseData
        {
            get
            {
                return ReverseDataValue;
            }
        }

        public Triplet<bool, int, int> StatusBarRowsColumnsInfo
        {
            get
            {
                // Exposes ChangeState as is: a flag and two counts for the status bar.
                return ChangeState;
            }
        }

        public event EventHandlerCaptionsRequired EventCaptionsRequired
        {
            // One subscription is forwarded to the visualizer, the row/column container and the
            // context container. Removing needs the same delegate so all three are detached.
            add
            {
                ovChart.EventCaptionsRequired += value;
                rcData.EventCaptionsRequired += value;
                grcColumns.EventCaptionsRequired += value;
            }
            remove
            {
                ovChart.EventCaptionsRequired -= value;
                rcData.EventCaptionsRequired -= value;
                grcColumns.EventCaptionsRequired -= value;
            }
        }

        public event EventHandlerDrillByRequired EventDrillByRequired
        {
            add
            {
                // Drill-by requests from both the grid panel and the chart reach the same handler.
                ovChart.Panel.EventDrillByRequired += value;
                ovChart.Chart.EventDrillByRequired += value;
            }
            remove
            {
                ovChart.Panel.EventDrillByRequired -= value;
                ovChart.Chart.EventDrillByRequired -= value;
            }
        }

        public event EventHandler<OlapGridProperties.EventArgsOlapGridProperties> EventGridPropertyChanged
        {
            add
            {
                // Property changes from the grid body and both headers are reported to one
                // handler.
                ovChart.Panel.Grid.PropertyChanged += value;
                ovChart.Panel.HeaderTop.PropertyChanged += value;
                ovChart.Panel.HeaderLeft.PropertyChanged += value;
            }
            remove
            {
                ovChart.Panel.Grid.PropertyChanged -= value;
                ovChart.Panel.HeaderTop.PropertyChanged -= value;
                ovChart.Panel.HeaderLeft.PropertyChanged -= value;
            }
        }

        public event EventHandlerLevelsRequired EventLevelsRequired
        {
            add
            {
                // Only the grid panel is forwarded; the chart does not take part in this event.
                ovChart.Panel.EventLevelsRequired += value;
            }
            remove
            {
                ovChart.Panel.EventLevelsRequired -= value;
            }
        }

        public event EventHandler<EventArgsStatusBarChanged> EventStatusBarChanged
        {
            add
            {
                // The handler is stored in the control's Events list under the key EventStatusBarChangedKey, not in a
                // field.
                Events.AddHandler(EventStatusBarChangedKey, value);
            }
            remove
            {
                // Removes the handler only if it was added with the same delegate and key.
                Events.RemoveHandler(EventStatusBarChangedKey, value);
            }
        }
    }
}
