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
using LorsaZo.Design.Actions;
using LorsaZo.EventArguments;
using LorsaZo.Exceptions;
using LorsaZo.Interfaces;
using LorsaZo.Managers;
using LorsaZo.Properties;
using LorsaZo.Utils;
using LorsaZo.Windows.Forms.Description;
using FormsFramework.Windows.Forms;
using FrameworkBase.Log;
using FrameworkBase.Utils;
using OlapFormsFramework;
using OlapFormsFramework.Common;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFormsFramework.Resources;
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
            List<InitParamsInfo> infos = new List<InitParamsInfo>();
            foreach(string value in InitParams)
            {
                string hierarchyUniqueName = value;

                // An init parameter names a hierarchy member. The dimension key is the text before
                // the first dot, or the whole value if there is no dot.
                int index = value.IndexOf('.');
                if( index >= 0 )
                    hierarchyUniqueName = value.Substring(0, index);

                OlapHierarchyObjectBase hierarchy_for_current = ( OlapHierarchyObjectBase )Dimensions[hierarchyUniqueName].Children[value];
                bool found = false;
                // Rows are searched first, then columns, then the filter area. The first control
                // whose hierarchy matches wins, and later containers are skipped.
                foreach(OlapDragableContainer container in new OlapDragableContainer[] { efq.Rows , efq.Columns , efl })
                {
                    if( found )
                        break;
                    foreach(OlapDragableXmlControl control in container.ItemControls)
                        if( ( ( IOlapHierarchy )control.Item ).Hierarchy == value )
                        {
                            found = true;
                            // A hierarchy found in the filter area gets false for the last four
                            // flags. One found on rows or columns gets true.
                            bool flag = container == efl;
                            infos.Add(new InitParamsInfo(control.Item, hierarchy_for_current, control.XmlConfiguration,
                                control is SetDragableControl, !flag, !flag, !flag, !flag));
                            break;
                        }
                }
                // If no control holds the hierarchy, the default selection is a full-level select
                // of its first child level.
                if( !found )
                    infos.Add(new InitParamsInfo(hierarchy_for_current, hierarchy_for_current,
                        OlapDragableXmlControl.FullLevelSelectXmlGet(hierarchy_for_current.Children[0],
                        Configuration.XmlDocument.DocumentElement)));
            }
            if( infos.Count > 0 )
            {
                using( InitParamsGetForm initParamsGetForm = new InitParamsGetForm(infos, 
                    Configuration.XmlDocument.DocumentElement,
                        CalculatedMembers, Dimensions, Measures, Properties) )
                {
                    // Without the advanced navigation right the dialog is never shown, because ||
                    // stops before ShowDialog, and the form's Selection is applied directly. With
                    // the right, Cancel applies nothing.
                    if( ( MideLia.AllowedActions & DesignerAction.daAdvancedNavigation ) != DesignerAction.daAdvancedNavigation
                        || initParamsGetForm.ShowDialog(this) == DialogResult.OK )
                    {
                        foreach(Pair<OlapMetadataObjectBase, XmlNode> pair in initParamsGetForm.Selection)
                        {
                            string str = ( ( IOlapHierarchy )pair.First ).Hierarchy;
                            XmlNode secondary = pair.Second;
                            bool flag = false;


                            foreach (OlapDragableContainer container in new OlapDragableContainer[] { efq.Rows, efq.Columns, efl })
                            {
                                if (flag)
                                    break;
                                foreach (OlapDragableXmlControl control in container.ItemControls)
                                    if (((IOlapHierarchy)control.Item).Hierarchy == str)
                                    {
                                        flag = true;
                                        // Set controls keep their own configuration, and the
                                        // dialog's XML is not applied to them. They still count as
                                        // found, so no filter control is added.
                                        if (control is SetDragableControl)
                                            break;
                                        control.XmlConfiguration = secondary;
                                        break;
                                    }
                            }
                            // A selected hierarchy with no existing control is added to the filter
                            // area. Without the structure change right it is pinned, so it cannot
                            // be closed or dragged away.
                            if( !flag )
                            {
                                DimensionsDragableControl item = DimensionsDragableControlCreate(OlapMetadataObjectSink(pair.First));
                                if( ( MideLia.AllowedActions & DesignerAction.daStructureChange ) != DesignerAction.daStructureChange )
                                    item.CanClose = item.CanDrag = false;
                                item.XmlConfiguration = secondary;
                                efl.DragableControlAdd(item, false);
                            }
                        }
                    }
                }
            }
            // This is cleared on every path, including when the dialog was cancelled or no
            // parameters were given, so the parameters are asked for only once.
            InitializeParameters = false;
        }

        public void ChartWisdom()
        {
            egm(default(ba), null);
        }

        public override PageCopyData CopyDataGet()
        {
            string strConfiguration = Configuration.XmlDocument.InnerXml;
            string strTmpFileName = TmpFileName;
            return new PageCopyData(strConfiguration, strTmpFileName, efv.ExportDataGet(), egf);
        }

        public void CopyDataSet(PageCopyData aCopyData)
        {
            // A null copy leaves the page unchanged.
            if( aCopyData != null )
            {
                // The configuration XML is replaced before the export data is restored against
                // Measures.
                Configuration.XmlDocument.InnerXml = aCopyData.Configuration;
                efv.ExportDataSet(aCopyData.ExportData, Measures);
                if( !string.IsNullOrEmpty(aCopyData.TmpFileName) && File.Exists(aCopyData.TmpFileName) )
                {
                    // File.Copy without overwrite throws IOException if this page's temp file
                    // already exists. The copy happens only when the source name is set and the
                    // file exists.
                    File.Copy(aCopyData.TmpFileName, TmpFileName);
                    // The stream is opened with shared read and write access, so other handles to
                    // the same file can still use it.
                    TmpFileNameStream = new FileStream(TmpFileName, FileMode.Open, FileAccess.ReadWrite,
                        FileShare.ReadWrite);
                }
                egf = aCopyData.Measure;
            }
        }

        public override void Deinitialize()
        {
            Tracer.EnterMethod("DesignerPage.Deinitialize");
            // Bar items are hidden and removed in the reverse of Initialize. Any item shown there
            // must be hidden here too.
            base.Deinitialize();
            SuspendLayout();
            try
            {
                IsSelected = false;
                een.Visibility = BarItemVisibility.Never;
                eea.Visibility = edy.Visibility = BarItemVisibility
                    .Never;
                eeb.Visibility = edz.Visibility = BarItemVisibility
                    .Never;
                eed.Visibility = BarItemVisibility.Never;
                eee.Visibility = BarItemVisibility.Never;
                eej.Visibility = BarItemVisibility.Never;
                eek.Visibility = BarItemVisibility.Never;
                eei.Visibility = eeh.Visibility = eeg.Visibility = eef.Visibility = BarItemVisibility.Never;
                ShowInfo.BarInfo.ItemRemove(eem);
                ShowInfo.BarInfo.ItemRemove(eeo);
            }
            finally
            {
                // This runs in finally so layout is never left suspended if hiding an item throws.
                // The false argument skips an immediate layout pass.
                ResumeLayout(false);
            }
            Tracer.ExitMethod("DesignerPage.Deinitialize");
        }

        public override bool DrillByBegin(object aState)
        {
            if( aState is Pair )
            {
                ToolTipItem toolTipItem = (ToolTipItem)((Pair)aState).First;
                OlapLevelObjectBase level = (OlapLevelObjectBase)((Pair)aState).Second;
                OlapDataTree tree;
                OlapLevelObjectBase topLevel;
                // A drill-by is refused only when the target level lies below the top level of the
                // tree, and that tree can neither collapse nor expand. The top header is checked
                // before the left one. egu must succeed before topLevel is read, and && keeps that
                // order.
                if( ( ( egu(toolTipItem.ItemTreeTop, level, out tree, out topLevel) && level.LevelNumber > topLevel.LevelNumber && (
                    ( !tree.CanCollapse ) && ( !tree.CanExpand ) ) ) || (
                    egu(toolTipItem.ItemTreeLeft, level, out tree, out topLevel) && level.LevelNumber > topLevel.LevelNumber && (
                    ( !tree.CanCollapse ) && ( !tree.CanExpand ) ) ) ) )
                {
                    AdvancedMessageBox.Show(this, StringGet(ReportPageBase_DrillBy_NotImpossible), null,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            else
            {
                // Any state that is not a Pair must be this Triplet, or the cast throws
                // InvalidCastException.
                Triplet<OlapDataTree, object, bool> triplet = ( Triplet<OlapDataTree, object, bool> )aState;
                OlapDataTree pivotTree = triplet.First;
                OlapLevelObjectBase level = ( OlapLevelObjectBase )triplet.Second;
                OlapDataTree tree;
                OlapLevelObjectBase topLevel;
                if( egu(pivotTree, level, out tree, out topLevel) && level.LevelNumber > topLevel.LevelNumber &&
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
            SuspendLayout();
            try
            {
                IsSelected = true;
                bool hasData = efv.HasData,
                    isActual = ( hasData && efv.IsActual );
                // Print needs only data. The export commands also need the data to be actual. The
                // IsActual setter applies the same rule to exports, so keep the two in step.
                Designer.Actions.Enable("Print", hasData);
                Actions.Enable(ACTION_DATA_SHOW_MDX, hasData);
                Actions.Enable("ExportToExcel", isActual);
                Actions.Enable("ExportToExcel2007", isActual);
                Actions.Enable("ExportToODS", isActual);
                Actions.Enable("ExportToPDF", isActual);
                Actions.Enable("ExportToRTF", isActual);
                Actions.Enable("Print", hasData);
                efv.Panel.ActionsGrid.Enable("Print", hasData);
                een.Visibility = ( Actions[ACTION_VIEV_ALL_SHOW].Visible ||
                    Actions["Items"].Visible || Actions["ChartProperties"].Visible ) ? BarItemVisibility.Always :
                    BarItemVisibility.Never;
                eea.Visibility = edy.Visibility =
                    Actions[ACTION_DATA_AUTO].Visible ? BarItemVisibility.Always : BarItemVisibility.Never;
                eeb.Visibility = edz.Visibility =
                    Actions[ACTION_DATA_UPDATE].Visible ? BarItemVisibility.Always : BarItemVisibility.Never;
                eed.Visibility = BarItemVisibility.Always;
                eee.Visibility = Actions["Search"].Visible ? BarItemVisibility.Always
                    : BarItemVisibility.Never;
                eek.Visibility = Actions["ViewMode"].Visible ? BarItemVisibility.Always
                    : BarItemVisibility.Never;
                eej.Visibility = Actions["RowColumnsSwap"].Visible
                    ? BarItemVisibility.Always : BarItemVisibility.Never;
                Actions.Visible("DragMode", ( efv.VisualizationMode !=
                    OlapVisualizationMode.vmChart ));
                Actions.Visible("SelectionMode", ( efv.VisualizationMode !=
                    OlapVisualizationMode.vmChart ));
                Actions.Visible("WriteMode", ( MideLia.WriteBackAllowed &&
                    ( efv.VisualizationMode != OlapVisualizationMode.vmChart ) ));
                // WriteMode's visibility must be set before this line, because auto update depends
                // on it being both visible and selected.
                Actions.Visible("WriteModeAutoUpdate", ( Actions["WriteMode"].Visible &&
                    Actions["WriteMode"].Selected ));
                // These bar items read action visibility, so they must come after the
                // Actions.Visible calls above.
                eeg.Visibility = Actions["DragMode"].Visible
                    ? BarItemVisibility.Always : BarItemVisibility.Never;
                eef.Visibility = Actions["SelectionMode"].Visible
                    ? BarItemVisibility.Always : BarItemVisibility.Never;
                eeh.Visibility = Actions["WriteMode"].Visible
                    ? BarItemVisibility.Always : BarItemVisibility.Never;
                eei.Visibility = Actions["WriteModeAutoUpdate"].Visible
                    ? BarItemVisibility.Always : BarItemVisibility.Never;
                // Deinitialize removes these two items again, so each insert must have a matching
                // remove there.
                ShowInfo.BarInfo.ItemInsert(eem);
                ShowInfo.BarInfo.ItemInsert(eeo);
            }
            finally
            {
                ResumeLayout(false);
            }
            Tracer.ExitMethod("DesignerPage.Initialize");
        }

        public override void MeasureAdd(OlapMeasureObjectBase aMeasure)
        {
            // Measures are matched by ID, so adding one that is already present does nothing.
            foreach( OlapDragableControl control in efm.ItemControls )
                if( control.Item.ID == aMeasure.ID )
                    return;
            efm.DragableControlAdd(MeasuresDragableControlCreate(aMeasure));
        }

        public override PageDescription PageDescriptionGet()
        {
            // Each bd key maps to exactly one container. Adding the same key twice would throw
            // ArgumentException.
            Dictionary<bd, OlapDragableContainer> dictionary =
                new Dictionary<bd, OlapDragableContainer>();
            dictionary.Add(bd.Row, efq.Rows);
            dictionary.Add(bd.Col, efq.Columns);
            dictionary.Add(bd.Fil, efl);
            dictionary.Add(bd.Mea, efm);
            dictionary.Add(bd.fcl, efs.Columns);
            dictionary.Add(bd.flr, efs.Rows);
            dictionary.Add(bd.sca, efu.Columns);
            dictionary.Add(bd.sta, efu.Rows);
            ReportPageSettings settings = new ReportPageSettings();
            // Settings are saved into a fresh object before the description is built from them.
            SettingsSave(settings);
            return ekf(settings, dictionary, Measures);
        }

        public override void SettingsChange()
        {
            efv.ShowHints = MideLia.ShowHints;
            efv.HintDelay = MideLia.HintDelay;
        }
        public void VisiblePropertiesInfoGet(out Hashtable aVisibleProperties, out Hashtable aVisiblePropertiesCaptions)
        {
            aVisibleProperties = eke();
            aVisiblePropertiesCaptions = NRPGenerator.VisiblePropertiesCaptionsGet(aVisibleProperties, Properties);
        }

        public PageConfiguration Configuration
        {
            get
            {
                // This throws InvalidCastException if the base configuration is not a
                // PageConfiguration.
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
                return efv.IsActual;
            }
            set
            {
                efv.IsActual = value;
                // Exports are enabled only while the data is both actual and present.
                bool flag = value && efv.HasData;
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
                return efv;
            }
        }

        public bool ReverseData
        {
            get
            {
                return egh;
            }
        }

        public Triplet<bool, int, int> StatusBarRowsColumnsInfo
        {
            get
            {
                return egj;
            }
        }

        public event EventHandlerCaptionsRequired EventCaptionsRequired
        {
            // The handler is forwarded to the visualizer, the query area and the filter area. The
            // remove accessor must list the same sources.
            add
            {
                efv.EventCaptionsRequired += value;
                efq.EventCaptionsRequired += value;
                efl.EventCaptionsRequired += value;
            }
            remove
            {
                efv.EventCaptionsRequired -= value;
                efq.EventCaptionsRequired -= value;
                efl.EventCaptionsRequired -= value;
            }
        }

        public event EventHandlerDrillByRequired EventDrillByRequired
        {
            add
            {
                // Drill-by requests come from both the grid panel and the chart, so one handler
                // receives both.
                efv.Panel.EventDrillByRequired += value;
                efv.Chart.EventDrillByRequired += value;
            }
            remove
            {
                efv.Panel.EventDrillByRequired -= value;
                efv.Chart.EventDrillByRequired -= value;
            }
        }

        public event EventHandler<OlapGridProperties.EventArgsOlapGridProperties> EventGridPropertyChanged
        {
            add
            {
                // Property changes from the grid and from both headers go to the same handler.
                efv.Panel.Grid.PropertyChanged += value;
                efv.Panel.HeaderTop.PropertyChanged += value;
                efv.Panel.HeaderLeft.PropertyChanged += value;
            }
            remove
            {
                efv.Panel.Grid.PropertyChanged -= value;
                efv.Panel.HeaderTop.PropertyChanged -= value;
                efv.Panel.HeaderLeft.PropertyChanged -= value;
            }
        }

        public event EventHandlerLevelsRequired EventLevelsRequired
        {
            add
            {
                efv.Panel.EventLevelsRequired += value;
            }
            remove
            {
                efv.Panel.EventLevelsRequired -= value;
            }
        }

        public event EventHandler<EventArgsStatusBarChanged> EventStatusBarChanged
        {
            add
            {
                // The handler is stored in the control's Events list under the key egk, not in a
                // field.
                Events.AddHandler(egk, value);
            }
            remove
            {
                Events.RemoveHandler(egk, value);
            }
        }
    }
}
