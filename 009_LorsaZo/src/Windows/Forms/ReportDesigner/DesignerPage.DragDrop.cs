/*
 * Keeps the designer's panels, measure lists, filter and sorting rules and page options consistent
 * with each other when the user drags, drops or removes items or changes which panels are shown. A
 * drop on an axis goes through ControlDropped: a hierarchy drop removes its links from the filter
 * and sorting rules, and a measure drop regroups the measures and rebuilds grcRows from the axis.
 * PanelsVisibilityUpdate turns the action states into panel visibility and docking, then calls
 * PanelsHeightAdjust, copies the states into DesignerPageOptions and raises a single
 * options-changed event. The remaining helpers build a page description segment, format numbers
 * with a culture captured once, and mark the sorting tab when a sort rule is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

using OlapFramework.Olap.Metadata;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid;
using LorsaZo.Windows.Forms.Description;

namespace LorsaZo.Windows.Forms.ReportDesigner
{
    /// <summary>
    /// <para ixmera="es">Página de diseño por defecto para los informes y canales online.</para>
    /// </summary>
    public partial class DesignerPage : ReportPageBase
    {
        #region Private Methods
        /// <summary>
        /// Adds one segment to the description when controls is non-empty and returns true only if
        /// at least one measure was found. Levels use their parent's caption as the name. Their
        /// value is the tooltip with line breaks turned into "; ", or else the ToolTipCaption after
        /// its ": ", so "Region: North" gives "North". Sets use their own caption, and other items
        /// use the tooltip or the caption as both name and value. All measures are joined into a
        /// single item: with controls level B, measure A and measure C, the segment holds B and
        /// then a measures item whose value is "A, C".
        /// </summary>
        private static bool DescriptionSegmentAdd(LorsaZo.Windows.Forms.Description.PageDescription description, LorsaZo.Windows.Forms.Description.DescriptionSegmentName segmentName, System.Collections.ICollection controls)
        {
            // Set by the first measure and never cleared, so it also serves as the return value.
            bool flag = false;
            // With an empty collection no segment is added and the method returns false.
            if (controls.Count > 0)
            {
                LorsaZo.Windows.Forms.Description.DescriptionSegment segment = new LorsaZo.Windows.Forms.Description.DescriptionSegment(segmentName);
                LorsaZo.Windows.Forms.Description.SegmentItem item = null;
                System.Text.StringBuilder builder = null;
                // One-based position of the current control. It reaches controls.Count only on the
                // last control, which is where the measures item gets appended.
                int num = 1;
                foreach (OlapDragableControl control in controls)
                {
                    string text = control.ToolTipGet();
                    if (control.Item is OlapLevelObjectBase)
                    {
                        // If the caption has no colon, IndexOf gives -1 and the substring starts
                        // at index 1.
                        segment.Items.Add(new LorsaZo.Windows.Forms.Description.SegmentItem(control.Item.ParentObject.Caption, !string.IsNullOrEmpty(text) ? text.Replace(System.Environment.NewLine, "; ") : control.ToolTipCaption.Substring(control.ToolTipCaption.IndexOf(':')+2)));
                    }
                    else if (control.Item is OlapSetObjectBase)
                    {
                        segment.Items.Add(new LorsaZo.Windows.Forms.Description.SegmentItem(control.Item.Caption, !string.IsNullOrEmpty(text) ? text : control.Item.Caption));
                    }
                    else if (control.Item is OlapMeasureObjectBase)
                    {
                        // The first measure creates the shared item and its builder, and every
                        // later measure adds a ", " separator before its caption.
                        if (flag == false)
                        {
                            item = new LorsaZo.Windows.Forms.Description.SegmentItem();
                            // The name is a resource key, marked through ltName as localizable,
                            // not a caption to show as it is.
                            item.Name = "DesignerPage_PageDescription_Measures";
                            item.LocalizableType = LorsaZo.Windows.Forms.Description.LocalizableType.ltName;
                            builder = new System.Text.StringBuilder();
                            flag = true;
                        }
                        else
                        {
                            builder.Append(", ");
                        }
                        builder.Append(control.Item.Caption);
                    }
                    else
                    {
                        string objectName = !string.IsNullOrEmpty(text) ? text.Replace(System.Environment.NewLine, "; ") : control.ToolTipCaption;
                        segment.Items.Add(new LorsaZo.Windows.Forms.Description.SegmentItem(objectName, objectName));
                    }
                    // The measures item is added only once, after the last control, so it always
                    // comes after the other items of the segment.
                    if (flag == true && num == controls.Count)
                    {
                        item.Value = builder.ToString();
                        segment.Items.Add(item);
                    }
                    num++;
                }
                description.Segments.Add(segment);
            }
            return flag;
        }

        // Gestionar los redimensionamientos de las partes del Diseñador
        private void PanelsHeightAdjust()
        {
            // Heights are only rebalanced when the panel column and both of its upper panels are
            // visible at the same time.
            if (this._pnlSelectionParametersProperties.Visible && this.grcTop.Visible && this.grcDMCPanel.Visible)
            {
                // Each pass sets grcDMCPanel to grcTop + grcDMCPanel - MinExtra, but never below MinSize. For
                // example, grcTop 50, grcDMCPanel 300, MinExtra 120 and MinSize 80 give 230. The loop depends
                // on grcTop growing as grcDMCPanel shrinks. The equality check ends it once grcDMCPanel stops
                // changing, which happens at MinSize at the latest.
                while (this.grcTop.Height < this.splTopSplitter.MinExtra)
                {
                    int num = Math.Max(this.grcTop.Height + this.grcDMCPanel.Height - this.splTopSplitter.MinExtra, this.splTopSplitter.MinSize);
                    if (this.grcDMCPanel.Height == num)
                    {
                        break;
                    }
                    this.grcDMCPanel.Height = num;
                }
            }
        }

        // Gestionar las funciones
        private void PanelsVisibilityUpdate()
        {
            // Each panel is visible only when its action is visible and its own VisibleInternal
            // flag is set, so hiding an action hides the panel without clearing that flag.
            this.grcTop.Visible = (((this.Actions["Items"].Visible == true) && (this.grcTop.VisibleInternal == true)));
            this.grcDMCPanel.Visible = (((this.Actions["Parameters"].Visible == true) && (this.grcDMCPanel.VisibleInternal == true)));
            this.grcGridProperties.Visible = (((this.Actions["ChartProperties"].Visible == true) && (this.grcGridProperties.VisibleInternal == true)));
            // The tab page flags can only be cleared by this AND and are never set back to true
            // here, so turning an action visible again does not reopen its page.
            this.grpData.PageVisible = this.grpData.PageVisible && this.Actions["RowsColumns"].Visible;
            this.grpAnalisys.PageVisible = this.grpAnalisys.PageVisible && this.Actions["Filter"].Visible;
            this.grpSorting.PageVisible = this.grpSorting.PageVisible && this.Actions["Sorting"].Visible;
            // The splitter between the two upper panels is needed only when both are wanted.
            this.splTopSplitter.Visible = this.grcTop.VisibleInternal && this.grcDMCPanel.VisibleInternal;
            this.splGridProperties.Visible = ((this.grcTop.VisibleInternal || this.grcDMCPanel.VisibleInternal) && this.grcGridProperties.VisibleInternal);
            // grcDMCPanel fills the area when grcTop is not wanted and docks to the top otherwise. grcGridProperties docks
            // nowhere when it is not wanted.
            this.grcDMCPanel.Dock = ((this.grcTop.VisibleInternal == true))? System.Windows.Forms.DockStyle.Top : System.Windows.Forms.DockStyle.Fill;
            // grcGridProperties fills the column only when it is the one wanted panel. When either
            // upper panel is wanted it docks to the top instead.
            this.grcGridProperties.Dock = ((this.grcGridProperties.VisibleInternal == true))? (this.grcTop.VisibleInternal || this.grcDMCPanel.VisibleInternal ? System.Windows.Forms.DockStyle.Top : System.Windows.Forms.DockStyle.Fill) : System.Windows.Forms.DockStyle.None;
            // The chained assignment shows the whole panel column and its splitter together
            // whenever any of the three panels is wanted.
            this._pnlSelectionParametersProperties.Visible = (this.splBottomSplitter.Visible = (this.grcTop.VisibleInternal || this.grcDMCPanel.VisibleInternal || this.grcGridProperties.VisibleInternal));
            // The statistics label and the tab splitter follow the three tab pages in the same
            // way.
            this._lblSelectionStatistics.Visible = (this.tabSplitter.Visible = (this.grpAnalisys.PageVisible || this.grpData.PageVisible || this.grpSorting.PageVisible));
            // This runs after visibility is set because it only acts when _pnlSelectionParametersProperties, grcTop and grcDMCPanel are all
            // visible.
            this.PanelsHeightAdjust();
            // Hide-all stays enabled while at least one panel or tab page is still shown.
            this.Actions.Enable(ACTION_VIEV_ALL_HIDE, (((this.grcDMCPanel.VisibleInternal || this.grcTop.VisibleInternal) || (this.grpAnalisys.PageVisible || this.grpData.PageVisible || this.grpSorting.PageVisible)))); 
            // Show-all is enabled when some panel or page is hidden but its action is available.
            // For chart properties the availability comes from IsAllowed rather than from Visible.
            this.Actions.Enable(ACTION_VIEV_ALL_SHOW, ((!this.grcTop.VisibleInternal && this.Actions["Items"].Visible) || (!this.grcDMCPanel.VisibleInternal && this.Actions["Parameters"].Visible) || (!this.grcGridProperties.VisibleInternal && this.Actions.IsAllowed("ChartProperties")) || (!this.grpData.PageVisible && this.Actions["RowsColumns"].Visible) || (!this.grpAnalisys.PageVisible && this.Actions["Filter"].Visible) || (!this.grpSorting.PageVisible && this.Actions["Sorting"].Visible)));
            // The toggle states of five actions mirror what is now shown. ChartProperties is not
            // updated here, so the option copied from it below keeps whatever Selected state it
            // already had.
            this.Actions.Selected("Items", this.grcTop.VisibleInternal);
            this.Actions.Selected("Parameters", this.grcDMCPanel.VisibleInternal);
            this.Actions.Selected("RowsColumns", this.grpData.PageVisible);
            this.Actions.Selected("Filter", this.grpAnalisys.PageVisible);
            this.Actions.Selected("Sorting", this.grpSorting.PageVisible);
            // The cast assumes the page options are DesignerPageOptions, and any other options
            // type throws InvalidCastException.
            LorsaZo.Business.Settings.DesignerPageOptions dashb = (LorsaZo.Business.Settings.DesignerPageOptions)this.ReportPage.Options;
            bool flag = false;
            // An option is copied only when its action is visible and its value differs, so hidden
            // actions leave their stored setting untouched.
            if (this.Actions["Items"].Visible == true && dashb.ShowContext != this.Actions["Items"].Selected)
            {
                dashb.ShowContext = this.Actions["Items"].Selected;
                flag = true;
            }
            if (this.Actions["Parameters"].Visible == true && dashb.ShowMeasures != this.Actions["Parameters"].Selected)
            {
                dashb.ShowMeasures = this.Actions["Parameters"].Selected;
                flag = true;
            }
            if (this.Actions["ChartProperties"].Visible == true && dashb.ShowChartProperties != this.Actions["ChartProperties"].Selected)
            {
                dashb.ShowChartProperties = this.Actions["ChartProperties"].Selected;
                flag = true;
            }
            if (this.Actions["RowsColumns"].Visible == true && dashb.ShowRowsColumns != this.Actions["RowsColumns"].Selected)
            {
                dashb.ShowRowsColumns = this.Actions["RowsColumns"].Selected;
                flag = true;
            }
            if (this.Actions["Filter"].Visible == true && dashb.ShowFilters != this.Actions["Filter"].Selected)
            {
                dashb.ShowFilters = this.Actions["Filter"].Selected;
                flag = true;
            }
            if (this.Actions["Sorting"].Visible == true && dashb.ShowSorting != this.Actions["Sorting"].Selected)
            {
                dashb.ShowSorting = this.Actions["Sorting"].Selected;
                flag = true;
            }
            // The event fires once however many options changed, and not at all when none did.
            if (flag == true)
            {
                this.EventOptionsChangedRaise();
            }
        }

        /// <summary>
        /// Ignores both arguments and always hands back ovChart.
        /// </summary>
        private OlapFormsFramework.Windows.Forms.Grid.OlapVisualizer OlapVisualizerGet(object sender, System.EventArgs e)
        {
            return (this.ovChart);
        }

        #region Event Methods
        /// <summary>
        /// Reapplies the chart's current type and the measure properties, and reloads chart data
        /// only when the arguments ask for it. UpdateDone is then called through the explicit
        /// IUpdatable interface, so the interface implementation runs.
        /// </summary>
        private void ChartPropertiesChanged(object sender, LorsaZo.EventArguments.EventArgsOlapChartPropertiesChanged e)
        {
            this.ChartTypeChange(this.ovChart.Chart.Type, true);
            this.ChartMeasurePropertiesUpdate(true);
            if (e.DataUpdate == true)
            {
                this.ovChart.Chart.DataUpdate();
            }
            ((LorsaZo.Windows.Forms.ReportDesigner.Interface.IUpdatable)this).UpdateDone(false);
        }

        /// <summary>
        /// Registers the calculation with the designer and inserts a measure control for it right
        /// after the measure whose ID matches measureId.
        /// </summary>
        private void QuickCalculationInsert(string measureId, object calculation)
        {
            LorsaZo.Olap.Designer.DesignerCalculationObject designerCalculationObject = this.Designer.QuickCalculationAdd(calculation);
            MeasuresDragableControl control = this.MeasuresDragableControlCreate(designerCalculationObject);
            // The counter goes up before the comparison, so it ends one past the match. With
            // grcRows items M1, M2 and M3 and measureId M2 it gives 2, which inserts the new
            // control after M2. If nothing matches it equals the item count and the control goes
            // at the end, and an empty list gives 0.
            int num = 0;
            foreach (OlapMetadataObjectBase current in this.grcRows.Items)
            {
                num++;
                if (current.ID == measureId)
                {
                    break;
                }
            }
            this.grcRows.DragableControlInsert(control, num);
        }
        #endregion

        #region Drag And Drop
        /// <summary>
        /// Refills CmbPrecision with the three visualization modes in a fixed order: panel and
        /// chart, chart, then panel. Each label is the resource string looked up by the enum value,
        /// and the enum value is stored as the item value.
        /// </summary>
        private void VisualizationModeItemsLoad()
        {
            this.CmbPrecision.Items.Clear();
            DevExpress.XtraEditors.Controls.ImageComboBoxItemCollection items = this.CmbPrecision.Items;
            DevExpress.XtraEditors.Controls.ImageComboBoxItem[] items2 = new DevExpress.XtraEditors.Controls.ImageComboBoxItem[]{new DevExpress.XtraEditors.Controls.ImageComboBoxItem(FrameworkBase.Utils.ResourceUtils.StringGet(OlapVisualizationMode.ovmPanelAndChart, this.ResourceAssembly), OlapVisualizationMode.ovmPanelAndChart), new DevExpress.XtraEditors.Controls.ImageComboBoxItem(FrameworkBase.Utils.ResourceUtils.StringGet(OlapVisualizationMode.ovmChart, this.ResourceAssembly), OlapVisualizationMode.ovmChart), new DevExpress.XtraEditors.Controls.ImageComboBoxItem(FrameworkBase.Utils.ResourceUtils.StringGet(OlapVisualizationMode.ovmPanel, this.ResourceAssembly), OlapVisualizationMode.ovmPanel)};
            items.AddRange(items2);
        }

        // Tratar el Drag And Drop para las Medidas
        private void ControlDropped(OlapFormsFramework.Windows.Forms.OlapDragableContainer container, OlapFormsFramework.Windows.Forms.OlapDragableControl droppedControl)
        {
            // Hierarchy drops are handled here. Measure drops go to the else branch, and any other
            // control type only triggers the base behaviour.
            if (droppedControl is RowsColumnsDragableControl || droppedControl is SetDragableControl)
            {
                string str = string.Empty;
                string orderDsc = string.Empty;
                OlapHierarchyObjectBase parentObject = ReportPageBase.ControlHierarchyGet(droppedControl);
                str = parentObject.ID;
                // Builds the "dimension/hierarchy" label that the removal message shows.
                orderDsc = parentObject.ParentObject.Caption + "/" + parentObject.Caption;
                bool flag = false;
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                string msg = "";
                OlapFormsFramework.Windows.Forms.OlapDragableContainer filterContainer;
                OlapFormsFramework.Windows.Forms.OlapDragableContainer sortingContainer;
                // Only a container named "_odcColumns" maps to the column rules, and every other
                // target uses the row rules.
                if (container.Name == "_odcColumns")
                {
                    filterContainer = this.flAnalisys.Columns;
                    sortingContainer = this.srSorting.Columns;
                    msg = base.StringGet("DesignerPage_MSG_FilterSortRule_Columns");
                }
                else
                {
                    filterContainer = this.flAnalisys.Rows;
                    sortingContainer = this.srSorting.Rows;
                    msg = base.StringGet("DesignerPage_MSG_FilterSortRule_Rows");
                }
                OlapFormsFramework.Windows.Forms.OlapDragableContainer[] containerArray = new OlapFormsFramework.Windows.Forms.OlapDragableContainer[] { filterContainer, sortingContainer };
                // Collects the text of every filter or sort rule whose configuration is linked to
                // the dropped hierarchy, one line per rule, for the message.
                foreach (OlapFormsFramework.Windows.Forms.OlapDragableContainer container1 in containerArray)
                {
                    foreach (SortingFilterDragableControl control in container1.ItemControls)
                    {
                        if (control.XmlConfiguration != null && HierarchyLinked(control.XmlConfiguration, str) == true)
                        {
                            flag = true;
                            builder.AppendLine(control.Text);
                        }
                    }
                }
                if (flag == true)
                {
                    // The message is shown before any rule is passed to HierarchyUnlink.
                    FormsFramework.Windows.Forms.AdvancedMessageBox.Show(this, new System.String[] { base.StringGet("DesignerPage_MSG_FilterSortRuleHierarchy"), builder.ToString(), base.StringGet("DesignerPage_MSG_FilterSortRuleHierarchy_Remove", orderDsc, msg) }, null, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    OlapFormsFramework.Windows.Forms.OlapDragableContainer[] containerArray2 = new OlapFormsFramework.Windows.Forms.OlapDragableContainer[] { filterContainer, sortingContainer };
                    foreach (OlapFormsFramework.Windows.Forms.OlapDragableContainer container2 in containerArray2)
                    {
                        // HierarchyUnlink is called on every rule with a configuration, not only on the rules
                        // listed in the message.
                        foreach (OlapDragableXmlControl control2 in container2.ItemControls)
                        {
                            if (control2.XmlConfiguration != null)
                            {
                                HierarchyUnlink(control2.XmlConfiguration, str);
                            }
                        }
                    }
                }
                // Runs on every hierarchy drop, whether or not any rules were unlinked.
                this.OlapChartAutoViewChanged(DesignerPage.ChangeInfoKind.Hierarchy);
            }
            else
            {
                if (droppedControl is MeasuresDragableControl)
                {
                    // Only a measure leaving rcData.Rows or rcData.Columns takes the rest of that
                    // container's measures with it. Other drops regroup within the target
                    // container and add the missing measures.
                    if ((droppedControl.ParentContainerOld == this.rcData.Rows) || (droppedControl.ParentContainerOld == this.rcData.Columns))
                    {
                        OlapFormsFramework.Windows.Forms.OlapDragableContainer parentContainerOld1 = droppedControl.ParentContainerOld;
                        // The control's item is cast to IOlapDimension for the check, so a measure
                        // item that does not implement it throws InvalidCastException.
                        if (ReportPageBase.ContainsHierarchyCheck(parentContainerOld1, (OlapFramework.Olap.Metadata.OlapInterfaces.IOlapDimension)droppedControl.Item))
                        {
                            // Snapshot of the measures still in the old axis, taken before any of
                            // them are moved.
                            ArrayList list1 = new ArrayList();
                            foreach (OlapFormsFramework.Windows.Forms.OlapDragableControl control3 in parentContainerOld1.ItemControls)
                            {
                                if (control3 is MeasuresDragableControl)
                                {
                                    list1.Add(control3);
                                }
                            }
                            // Finds the dropped control's index in the target. If it is not there
                            // the index stays -1, and the moved measures start at index 0.
                            int num = -1;
                            int num2 = 0;
                            foreach (OlapFormsFramework.Windows.Forms.OlapDragableControl control4 in container.ItemControls)
                            {
                                if (control4 == droppedControl)
                                {
                                    num = num2;
                                    break;
                                }
                                num2++;
                            }
                            // Each measure leaves the old axis and a clone goes in right after the
                            // previous one, which keeps their original order behind the dropped
                            // control.
                            foreach (OlapFormsFramework.Windows.Forms.OlapDragableControl control5 in list1)
                            {
                                parentContainerOld1.DragableControlRemove(control5, false);
                                container.DragableControlInsert(this._MeasuresDragableControlClone(control5), ++num, false);
                            }
                        }
                    }
                    else
                    {
                        // Passing true also brings in measures that are in grcRows but missing
                        // from the container.
                        this.MeasuresGroup(container, droppedControl, true);
                    }
                    // grcRows is rebuilt from the axis so that its measures keep the same order as on
                    // the axis.
                    this.grcRows.DragableControlsClear(false);
                    foreach (OlapFormsFramework.Windows.Forms.OlapDragableControl control6 in container.ItemControls)
                    {
                        if (control6 is MeasuresDragableControl)
                        {
                            this.grcRows.DragableControlAdd(this._MeasuresDragableControlClone(control6), false);
                        }
                    }
                    // The flag is true only when the drop target is the container named
                    // "_odcColumns".
                    this._UpdateMeasurePositions(droppedControl, (container.Name == "_odcColumns" ? true : false));
                    this.OlapChartAutoViewChanged(DesignerPage.ChangeInfoKind.Measures, droppedControl.Item);
                }
            }
        }

        // Tratar la eliminación de Medidas
        private void MeasureRemoved(OlapFormsFramework.Windows.Forms.OlapDragableContainer container, OlapFormsFramework.Windows.Forms.OlapDragableControl removedControl)
        {
            if (removedControl is MeasuresDragableControl)
            {
                // Regroups without adding measures from grcRows, then rebuilds grcRows from what remains
                // on the axis.
                this.MeasuresGroup(container, removedControl, false);
                this.grcRows.DragableControlsClear(false);
                foreach (OlapFormsFramework.Windows.Forms.OlapDragableControl control in container.ItemControls)
                {
                    if (control is MeasuresDragableControl)
                    {
                        this.grcRows.DragableControlAdd(this._MeasuresDragableControlClone(control), false);
                    }
                }
                // With ChartWisdom on, the chart view is chosen again automatically. Otherwise
                // only the visualization modes are refreshed.
                if (this.ovChart.Chart.Settings.ChartWisdom == true)
                {
                    this.OlapChartAutoViewChanged(DesignerPage.ChangeInfoKind.Measures);
                }
                else
                {
                    this.VisualizationModesSet();
                }
            }
        }

        //Tratamiento de jararquías especiales selección
        private static List<string> MultipleSelectionHierarchiesGet(System.Collections.ICollection controls)
        {
            List<string> list = new List<string>();
            // Every element is cast to OlapDragableXmlControl, so the collection must hold only
            // that type.
            foreach (OlapDragableXmlControl control in controls)
            {
                if (control.XmlConfiguration != null && (OlapFramework.Olap.MDX.Configuration.HierarchySelectionKindEnum)FrameworkBase.Utils.XmlUtils.AttributeEnumGet(control.XmlConfiguration, "SelectionKind", typeof(OlapFramework.Olap.MDX.Configuration.HierarchySelectionKindEnum), OlapFramework.Olap.MDX.Configuration.HierarchySelectionKindEnum.skTreeBranch) == OlapFramework.Olap.MDX.Configuration.HierarchySelectionKindEnum.skTree)
                {
                    list.Add(((OlapFramework.Olap.Metadata.OlapInterfaces.IOlapHierarchy)control.Item).Hierarchy);
                }
            }
            return list;
        }

        // Tratamiento de la Gestión de la jerarquía compartida
        private void MeasuresGroup(OlapFormsFramework.Windows.Forms.OlapDragableContainer container, OlapFormsFramework.Windows.Forms.OlapDragableControl movedControl, bool addMissing)
        {
            ArrayList list = new ArrayList();
            bool flag = false;
            // Flags used while scanning: flag2 means a measure has been seen, flag3 means a
            // non-measure followed a measure, flag means a measure appeared after such a gap, and
            // flag4 means movedControl was the first measure.
            bool flag2 = false;
            bool flag3 = false;
            bool flag4 = false;
            // Index of movedControl in the container. It stays -1 when movedControl is not a
            // measure there.
            int num = -1;
            int num2 = 0;
            foreach (OlapFormsFramework.Windows.Forms.OlapDragableControl control in container.ItemControls)
            {
                if (!(control is MeasuresDragableControl))
                {
                    if (flag2 == true)
                    {
                        flag3 = true;
                    }
                }
                else
                {
                    list.Add(control);
                    if (flag2 == true)
                    {
                        if (flag3 == true)
                        {
                            flag = true;
                        }
                    }
                    if (control == movedControl)
                    {
                        num = num2;
                        if (flag2 == false)
                        {
                            flag4 = true;
                        }
                    }
                    flag2 = true;
                }
                num2++;
            }
            // Regrouping only happens when the measures are split by another control. If they are
            // already contiguous the order is left as it is.
            if (flag == true)
            {
                foreach (OlapFormsFramework.Windows.Forms.OlapDragableControl control2 in list)
                {
                    if (control2 != movedControl)
                    {
                        container.DragableControlRemove(control2, false);
                        // With insertion at the given index, items M1, D and M2 with M1 moved
                        // (flag4 set) go like this. M2 is removed, which leaves M1 and D, and its
                        // clone goes to index 1, giving M1, M2 and D. When movedControl was not
                        // the first measure, every clone is inserted at num without advancing it.
                        container.DragableControlInsert(this._MeasuresDragableControlClone(control2), (flag4 == true ? ++num : num), false);
                    }
                }
            }
            // Measures listed in grcRows but absent from the container are inserted after num. When
            // num is -1 they start at index 0.
            if (addMissing == true)
            {
                foreach (OlapFormsFramework.Windows.Forms.OlapDragableControl control3 in this.grcRows.ItemControls)
                {
                    if (control3 is MeasuresDragableControl && container.Items.Contains(control3.Item) == false)
                    {
                        container.DragableControlInsert(this._MeasuresDragableControlClone(control3), ++num, false);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false as soon as an active sort rule fails SaveHierarchyCheck. Inactive rules
        /// are skipped, and an empty collection returns true.
        /// </summary>
        private static bool SortingHierarchiesCheck(System.Collections.ICollection controls)
        {
            foreach (SortingDragableControl control in controls)
            {
                if ((control.IsActive) && (control.SaveHierarchyCheck() == false))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
        #endregion

        #region Private Instance Methods
        /// <summary>
        /// Formats with the "N" pattern using a number format that is captured on the first call
        /// and kept in a static field.
        /// </summary>
        private static string NumberFormat(double value)
        {
            // Lazy initialization: the culture of whichever thread calls first is used from then
            // on, and later culture changes are not picked up.
            if (CurrentCulture == null)
            {
                NumberFormatInit();
            }
            return (value.ToString("N", CurrentCulture));
        }

        private static void NumberFormatInit()
        {
            // Clone gives a writable copy, so setting CurrencyDecimalDigits does not change the
            // thread's own culture.
            CurrentCulture = (NumberFormatInfo)Thread.CurrentThread.CurrentCulture.NumberFormat.Clone();
            CurrentCulture.CurrencyDecimalDigits = 2;
        }

        /// <summary>
        /// Shows the sorting tab image while any sort rule on rows or columns is active and clears
        /// it otherwise, then passes the event on as a configuration change.
        /// </summary>
        private void SortingItemsChanged(object sender, System.EventArgs e)
        {
            OlapFormsFramework.Windows.Forms.OlapDragableContainer[] containerArray = new OlapFormsFramework.Windows.Forms.OlapDragableContainer[] { this.srSorting.Rows, this.srSorting.Columns };
            bool flag = false;
            foreach (OlapFormsFramework.Windows.Forms.OlapDragableContainer container in containerArray)
            {
                foreach (OlapFormsFramework.Windows.Forms.OlapDragableControl control in container.ItemControls)
                {
                    if (control.IsActive == true)
                    {
                        flag = true;
                        // The inner break only leaves the current container. The check after the
                        // inner loop stops the outer loop as well.
                        break;
                    }
                }
                if (flag == true)
                {
                    break;
                }
            }
            this.grpSorting.Image = (flag) ? MenuImages[18] : null;
            this.OnEventChangedConfiguration(sender, e);
        }
        #endregion
    }
}
