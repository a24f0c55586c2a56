/*
 * Handles user actions on a report designer page and keeps its filter, sorting and chart settings
 * in line with them. When a hierarchy control on rows or columns changes, the page looks for
 * filter and sort rules that reference that hierarchy and, after the user confirms, unlinks them.
 * Actions chosen in the grid's data tree or in tooltips are routed by name to the page's
 * ActionPerform, to the sorting and filter panels, or to OlapGridTreeConfigurator. The
 * configurator rewrites a control's XmlConfiguration, after which UpdateBehavior is set to force a
 * refresh and OnEventChangedConfiguration records the change. Other handlers update the selection
 * statistics label from any thread, forward label drag events to containers, and apply per-measure
 * chart settings.
 */
using System;
using System.Diagnostics;
using FrameworkBase.Utils;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Web.UI;

using FrameworkBase.Log;

using FormsFramework;
using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FormsFramework.Windows;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;

using OlapFramework.Data;
using OlapFramework.Common;
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
using OlapFramework.Utils;
using OlapFormsFramework;
using OlapFormsFramework.Common;
using OlapFormsFramework.Common.EventArguments;
using OlapFormsFramework.Windows;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFormsFramework.Windows.Forms.Grid.Charting;




using LorsaZo.Log;
using OlapFramework.Business.CalculatedMembers;
using LorsaZo.Windows.Forms.ReportDesigner.Interface;





namespace LorsaZo.Windows.Forms.ReportDesigner {
    public partial class DesignerPage : ReportPageBase {

        /// <summary>
        /// A dimension control that has no configuration yet first lets the user pick a selection
        /// through SelectionShow, and the restriction check runs only if that returns true. Any
        /// other control, including one that is not a dimension control, goes straight to the
        /// check.
        /// </summary>
        private void RowsColumnsControl_EventDataControlChanged(OlapDragableContainer aSender, OlapDragableControl aControl) {
            // Hierarchie vergleichen und ggf. fragen, ob zutrefende Sortierungs- und/oder Filterregeln entfernt werden sollen.
            DimensionsDragableControl control = aControl as DimensionsDragableControl;
            if ((control != null) && (control.XmlConfiguration == null)) {
                // The three grcColumns handlers are detached while the selection is shown and
                // rules may be unlinked, so changes made in that span do not reach them. They are
                // attached again afterwards in reverse order.
                grcColumns.EventChangedConfiguration -= OnEventChangedConfiguration;
                grcColumns.EventChangedNonMDXConfiguration -= OnEventChangedNonMDXConfiguration;
                grcColumns.EventObjectRemoved -= grcColumns_EventObjectRemoved;
                if (control.SelectionShow()) {
                    RowsColumnsControl_RestrictionsCheckAndRemove(aControl);
                }
                grcColumns.EventObjectRemoved += grcColumns_EventObjectRemoved;
                grcColumns.EventChangedNonMDXConfiguration += OnEventChangedNonMDXConfiguration;
                grcColumns.EventChangedConfiguration += OnEventChangedConfiguration;
            }
            else {
                RowsColumnsControl_RestrictionsCheckAndRemove(aControl);
            }
        }

        private void grcColumns_EventObjectRemoved(OlapDragableContainer aSender, OlapDragableControl aItem) {
        }

        /// <summary>
        /// Collects every filter and sort rule, on both axes, whose configuration references the
        /// hierarchy of aControl, and asks once whether to unlink the hierarchy from them. The path
        /// in the question joins the parent and hierarchy captions: a parent "Time" and a caption
        /// "Year" give "Time/Year". Nothing changes if no rule matches or the user answers No.
        /// </summary>
        private void RowsColumnsControl_RestrictionsCheckAndRemove(OlapDragableControl aControl) {
            OlapHierarchyObjectBase item = ControlHierarchyGet(aControl);
            string
                id = item.ID,
                path = item.ParentObject.Caption + "/" + item.Caption;

            // RemoveNecessary becomes true on the first match. AffectedRulesReferences gets one
            // line per affected rule's Text, and that list appears between the warning and the
            // question in the dialog.
            bool RemoveNecessary = false;
            StringBuilder AffectedRulesReferences = new StringBuilder();
            // The four containers are the filter panel's columns and rows and the sorting panel's
            // columns and rows, so both kinds of restriction are checked on both axes.
            foreach (OlapDragableContainer restrictionsContainer in new OlapDragableContainer[] { flAnalisys.Columns, flAnalisys.Rows, srSorting.Columns, srSorting.Rows }) {
                foreach (SortingFilterDragableControl rule in restrictionsContainer.ItemControls) {
                    // Hierarchie hat im Filter mindestens eine Bedingung
                    if ((rule.XmlConfiguration != null) && HierarchyLinked(rule.XmlConfiguration, id)) {
                        RemoveNecessary = true;
                        AffectedRulesReferences.AppendLine(rule.Text);
                    }
                }
            }
            if (RemoveNecessary) {
                // The dialog receives three text parts: the localized warning, the list of
                // affected rules, and the question formatted with the path. Only Yes leads to
                // removal.
                if (AdvancedMessageBox.Show(this, new string[] { StringGet("DesignerPage_MSG_FilterSortRuleHierarchy"), AffectedRulesReferences.ToString(), StringGet("DesignerPage_MSG_FilterSortRuleHierarchy_Question", path) }, null, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                    foreach (OlapDragableContainer restrictionsContainer in new OlapDragableContainer[] { flAnalisys.Columns, flAnalisys.Rows, srSorting.Columns, srSorting.Rows }) {
                        // On Yes, HierarchyUnlink is called with the id for every rule that has a
                        // configuration, including rules that HierarchyLinked did not report.
                        foreach (OlapDragableXmlControl rule in restrictionsContainer.ItemControls) {
                            if (rule.XmlConfiguration != null) {
                                HierarchyUnlink(rule.XmlConfiguration, id);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The arguments are stored in FMGridSelectionChangedEventArgs before the thread check, and the queued call reads FMGridSelectionChangedEventArgs
        /// only when it runs on the UI thread. If several selections arrive before it runs, every
        /// queued call shows the latest one.
        /// </summary>
        private void statEventArgsSet(EventArgsGridSelectionChanged aEventArgs) {
            FMGridSelectionChangedEventArgs = aEventArgs;
            if (InvokeRequired) {
                BeginInvoke((MethodInvoker)delegate {
                    // The queued call passes the stored field, stores it again, and then takes the
                    // UI-thread branch because InvokeRequired is false there.
                    statEventArgsSet(FMGridSelectionChangedEventArgs);
                });
            }
            else {
                // The text shows sum, count, average, min and max, with each value except the
                // count rounded to two decimals before NumberFormat. The average is Sum / Count,
                // so Sum 10 and Count 4 give 2.5. A Count of 0 clears the label, so the division
                // only happens when there is at least one value.
                _lblSelectionStatistics.Text = FMGridSelectionChangedEventArgs.Count == 0 ? string.Empty : string.Format(StringGet("DesignerPage_lblSelectionStatistics_Text"), NumberFormat(Math.Round(FMGridSelectionChangedEventArgs.Sum, 2)), FMGridSelectionChangedEventArgs.Count, NumberFormat(Math.Round(FMGridSelectionChangedEventArgs.Sum / FMGridSelectionChangedEventArgs.Count, 2)), NumberFormat(Math.Round(FMGridSelectionChangedEventArgs.Min, 2)), NumberFormat(Math.Round(FMGridSelectionChangedEventArgs.Max, 2)));
                // Left is computed from the label's width after the new text is set, which places
                // the label's right edge at the page's width.
                _lblSelectionStatistics.Left = Width - _lblSelectionStatistics.Width;
            }
        }

        /// <summary>
        /// Tells the caller what kind of control stands for a hierarchy on the given axis. The
        /// measures hierarchy is recognized by its name alone; any other hierarchy is classified by
        /// the type of the control found in rcData's column or row container.
        /// </summary>
        private void aOnEventControlRequired(object aSender, EventArgsControlRequired aEventArgs) {
            if (aEventArgs.Hierarchy == "[Measures]") {
                aEventArgs.ControlType = ControlType.ctMeasure;
            }
            else {
                OlapDragableXmlControl control = ItemControlGetByMemberName(aEventArgs.IsColumns ? rcData.Columns : rcData.Rows, aEventArgs.Hierarchy);

                if (control is RowsColumnsDragableControl) {
                    aEventArgs.ControlType = ControlType.ctHierarchy;
                }
                else if (control is SetDragableControl) {
                    aEventArgs.ControlType = ControlType.ctSet;
                }
                else {
                    // This branch is also taken when no control is found for the hierarchy,
                    // because a null reference matches neither type test.
                    aEventArgs.ControlType = ControlType.ctNone;
                }
            }
        }

        /// <summary>
        /// One state flag locks or unlocks both rcData containers together with grcColumns and
        /// grcRows, so all four always share the same lock state.
        /// </summary>
        private void OnEventDesignerPageStateChanged(object aSender, bool aState) {
            rcData.Columns.Lock(aState);
            rcData.Rows.Lock(aState);
            grcColumns.Lock(aState);
            grcRows.Lock(aState);
        }

        /// <summary>
        /// Forwards a formatting request as a Pair of an index and a value. In this file, index 2
        /// comes with a measure id from a tooltip, and 1 or 0 comes with a columns or rows item
        /// from the data tree.
        /// </summary>
        private void DoActionRequired(int idx, string value) {
            this.ActionPerform("Formatting", new Pair(idx, value));
        }

        /// <summary>
        /// Maps a tooltip action state to a page action. Most states go to this page's
        /// ActionPerform; Highlight goes to actDMCPanel, and DrillByOnNewPage goes to Designer as
        /// DrillBy. Some states are forwarded under another name, such as ExportToHTML as
        /// ExportToExcel and ExportToOpenXmlExcel as ExportToExcel2007. A state that matches no
        /// branch does nothing.
        /// </summary>
        private void tmpOnDesignerPageActionRequired(ToolTipItem aItem, object aState, object aDetails) {
            if (aState.Equals("Drillthrough")) {
                ActionPerform("Drilthrough", aItem);
            }
            else if (aState.Equals("ExportToHTML")) {
                ActionPerform("ExportToExcel", null);
            }
            else if (aState.Equals("ExportToOpenXmlExcel")) {
                ActionPerform("ExportToExcel2007", null);
            }
            else if (aState.Equals("ExportToODS")) {
                ActionPerform("ExportToODS", null);
            }
            else if (aState.Equals("ExportToPDF")) {
                ActionPerform("ExportToPDF", null);
            }
            else if (aState.Equals("ExportToRTF")) {
                ActionPerform("ExportToRTF", null);
            }
            else if (aState.Equals("Format")) {
                // Format sends index 2 together with the measure id of the item under the tooltip.
                ActionPerform("Formatting", new Pair(2, aItem.ItemData.MeasureID));
            }
            else if (aState.Equals("Print")) {
                ActionPerform("Print", null);
            }
            else if (aState.Equals("Highlight")) {
                ((IActionListener)actDMCPanel).ActionPerform("Highlight", null);
            }
            else if (aState.Equals("QuickHighlight")) {
                // QuickHighlight pairs the item's data with aDetails, while the add and remove
                // variants below pass only the item data.
                ActionPerform("QuickHighlight", new Pair(aItem.ItemData, aDetails));
            }
            else if (aState.Equals("HighlightAdd")) {
                ActionPerform("HighlightAdd", aItem.ItemData);
            }
            else if (aState.Equals("HighlightRemove")) {
                ActionPerform("HighlightRemove", aItem.ItemData);
            }
            else if (aState.Equals("HighlightRemoveAll")) {
                ActionPerform("HighlightRemoveAll", null);
            }
            else if (aState.Equals(ACTION_OLAP_ACTION)) {
                ActionPerform(ACTION_OLAP_ACTION, new Pair(aItem, aDetails));
            }
            else if (aState.Equals("DrillBy")) {
                ActionPerform("DrillBy", new Pair(aItem, aDetails));
            }
            else if (aState.Equals("DrillByOnNewPage")) {
                ((IActionListener)Designer).ActionPerform("DrillBy", new Pair(aItem, aDetails));
            }
        }

        /// <summary>
        /// Handles an action chosen on a node of the grid's data tree for the given axis. The
        /// control for the node's hierarchy is looked up in rcData's columns or rows. Structural
        /// actions such as Expand, Collapse or DrillDown need that control, while the sort, filter
        /// and Format actions work without it. Branches that return early skip the final
        /// OnEventChangedConfiguration call.
        /// </summary>
        private void UserDataTreeNodeDataTreeNodeActionRequired(OlapDataTree aData, object aAction, object aState, bool aIsColumns) {
            // ToBackup decides whether OnEventChangedConfiguration runs at the end. Branches that
            // only forward to another action, or that leave the XML unchanged, set it to false.
            bool ToBackup = true;
            OlapDragableXmlControl control = aData == null ? null : ItemControlGetByMemberName(aIsColumns ? rcData.Columns : rcData.Rows, aData.NameHierchy);

            // Rejects null data or a null action. A missing control is also rejected unless the
            // action is one of the eleven listed sort, filter and Format actions. On rejection a
            // detailed error record is written and no action is performed.
            if ((aData == null) || (aAction == null) || ((control == null) && !((aAction.Equals("SortAdd")) ||
                                                                                 (aAction.Equals("SortActivateAll")) ||
                                                                                 (aAction.Equals("SortDeactivateAll")) ||
                                                                                 (aAction.Equals("SortRemoveAll")) ||
                                                                                 (aAction.Equals("QuickSort")) ||
                                                                                 (aAction.Equals("FilterAdd")) ||
                                                                                 (aAction.Equals("FilterActivateAll")) ||
                                                                                 (aAction.Equals("FilterDeactivateAll")) ||
                                                                                 (aAction.Equals("FilterRemoveAll")) ||
                                                                                 (aAction.Equals("QuickFilter")) ||
                                                                                 (aAction.Equals("Format"))))) {
                string MethodFullName = FrameworkBase.Utils.SystemUtils.MethodFullNameGet(System.Reflection.MethodBase.GetCurrentMethod()) + "()";
                string Info = "One of necessary variables contains null.";
                // Details lists each argument's type name and ToString on tab-indented lines, plus
                // the naming properties of aData and the ID and Caption of the control's Item.
                // Absent values are shown as "null", and the current stack trace is added at the
                // end.
                StringBuilder Details = new StringBuilder();
                Details.AppendLine();
                Details.Append("aData:");
                if (aData != null) {
                    Details.AppendLine();
                    Details.Append("\tGetType().FullName == \"");
                    Details.Append(aData.GetType().FullName);
                    Details.AppendLine("\"");
                    Details.Append("\tToString() == \"");
                    Details.Append(aData.ToString());
                    Details.AppendLine("\"");
                    Details.Append("\tNameHierchy == \"");
                    Details.Append(aData.NameHierchy);
                    Details.AppendLine("\"");
                    Details.Append("\tNameLevel == \"");
                    Details.Append(aData.NameLevel);
                    Details.AppendLine("\"");
                    Details.Append("\tName == \"");
                    Details.Append(aData.Name);
                    Details.AppendLine("\"");
                    Details.Append("\tCaption == \"");
                    Details.Append(aData.Caption);
                    Details.AppendLine("\"");
                }
                else {
                    Details.AppendLine("\tnull");
                }
                Details.Append("aAction:");
                if (aAction != null) {
                    Details.AppendLine();
                    Details.Append("\tGetType().FullName == \"");
                    Details.Append(aAction.GetType().FullName);
                    Details.AppendLine("\"");
                    Details.Append("\tToString() == \"");
                    Details.Append(aAction.ToString());
                    Details.AppendLine("\"");
                }
                else {
                    Details.AppendLine("\tnull");
                }
                Details.Append("aState:");
                if (aState != null) {
                    Details.AppendLine();
                    Details.Append("\tGetType().FullName == \"");
                    Details.Append(aState.GetType().FullName);
                    Details.AppendLine("\"");
                    Details.Append("\tToString() == \"");
                    Details.Append(aState.ToString());
                    Details.AppendLine("\"");
                }
                else {
                    Details.AppendLine("\tnull");
                }
                // aIsColumns is a bool and can never be null, so it is written without a null
                // check.
                Details.AppendLine("aIsColumns:");
                Details.Append("\tGetType().FullName == \"");
                Details.Append(aIsColumns.GetType().FullName);
                Details.AppendLine("\"");
                Details.Append("\tToString() == \"");
                Details.Append(aIsColumns.ToString());
                Details.AppendLine("\"");
                Details.Append("control:");
                if (control != null) {
                    Details.AppendLine();
                    Details.Append("\tGetType().FullName == \"");
                    Details.Append(control.GetType().FullName);
                    Details.AppendLine("\"");
                    Details.Append("\tToString() == \"");
                    Details.Append(control.ToString());
                    Details.AppendLine("\"");
                    Details.Append("\tItem:");
                    if (control.Item != null) {
                        Details.AppendLine();
                        Details.Append("\t\tGetType().FullName == \"");
                        Details.Append(control.Item.GetType().FullName);
                        Details.AppendLine("\"");
                        Details.Append("\t\tToString() == \"");
                        Details.Append(control.Item.ToString());
                        Details.AppendLine("\"");
                        Details.Append("\t\tID == \"");
                        Details.Append(control.Item.ID);
                        Details.AppendLine("\"");
                        Details.Append("\t\tCaption == \"");
                        Details.Append(control.Item.Caption);
                        Details.AppendLine("\"");
                    }
                    else {
                        Details.AppendLine("\tnull");
                    }
                }
                else {
                    Details.AppendLine("\tnull");
                }
                Details.AppendLine("new StackTrace:");
                Details.AppendLine(new System.Diagnostics.StackTrace().ToString());
                // The record is written at error level and tagged with this method's full name.
                AlviRen.Instance.Write(new LogRecord(MethodFullName, LogLevel.Error, Info, Details.ToString()));
            }
            else {
                // From here on aData and aAction are non-null, and control is non-null for every
                // action outside the eleven listed ones.
                if (aAction.Equals("Expand")) {
                    // For a set control, expansion is delegated to the set action with the node
                    // name. The method then returns without recording a configuration change.
                    if (control is SetDragableControl) {
                        SetDragebleControlActionPerform((SetDragableControl)control, SetActionType.satExpand, aData.Name);
                        return;
                    }
                    else {
                        bool Success, Changed;
                        // The configurator builds a new configuration from the current one and the
                        // expanded node. It reports whether it succeeded through Success and
                        // whether anything differs through Changed.
                        XmlNode configuration = OlapGridTreeConfigurator.Expand(control.XmlConfiguration, aData, (OlapLevelObjectBase)control.Item, CalculatedMembers, out Success, out Changed);

                        if (Success) {
                            // Only a changed configuration is stored and forces a data update. An
                            // unchanged one just redraws the chart panel and returns, so nothing
                            // is recorded.
                            if (Changed) {
                                control.XmlConfiguration = configuration;
                                UpdateBehavior = UpdateBehavior.ubForce;
                            }
                            else {
                                ovChart.Panel.Redraw(true);
                                return;
                            }
                        }
                        else {
                            // On failure the member-not-in-cube warning is shown, the data is
                            // refreshed with DataUpdate(false), and nothing is recorded.
                            AdvancedMessageBox.Show(this, StringGet(ReportPageBase_MSG_MemberNotExistsInCube), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            DataUpdate(false);
                            return;
                        }
                    }
                }
                else if (aAction.Equals("DrillUp")) {
                    DrillUpDownPerform(control, aData.Name, true);
                    return;
                }
                else if (aAction.Equals("DrillDown")) {
                    DrillUpDownPerform(control, aData.Name, false);
                    return;
                }
                else if (aAction.Equals("HideItems")) {
                    // The last argument is true only when the node has children and its first
                    // child belongs to the same hierarchy. A node without children gives false.
                    HideItemPerform(control, aData.Name, aData.NameLevel, aData.ChildrenCount > 0 && aData.NameHierchy == aData.Children[0].NameHierchy);
                    return;
                }
                else if (aAction.Equals("Collapse") || aAction.Equals("HideSiblings") || aAction.Equals("ShowAllChildren")) {
                    if (control is SetDragableControl) {
                        SetActionType type;
                        object value;
                        // For a set control, Collapse passes the node name paired with its level
                        // name, while HideSiblings and ShowAllChildren pass just the name.
                        if (aAction.Equals("Collapse")) {
                            type = SetActionType.satCollapse;
                            value = new Pair<string, string>(aData.Name, aData.NameLevel);
                        }
                        else if (aAction.Equals("HideSiblings")) {
                            type = SetActionType.satHideSiblings;
                            value = aData.Name;
                        }
                        else {
                            type = SetActionType.satShowAllChildren;
                            value = aData.Name;
                        }
                        SetDragebleControlActionPerform((SetDragableControl)control, type, value);
                        return;
                    }
                    else {
                        bool Success;
                        // For other controls the action string itself selects the configurator
                        // operation. On success the new configuration is stored and an update is
                        // forced.
                        System.Xml.XmlNode configuration = OlapGridTreeConfigurator.ActionPerform((string)aAction, control.XmlConfiguration, aData, (OlapLevelObjectBase)control.Item, CalculatedMembers, out Success);

                        if (Success) {
                            control.XmlConfiguration = configuration;
                            UpdateBehavior = UpdateBehavior.ubForce;
                        }
                        else {
                            AdvancedMessageBox.Show(this, StringGet(ReportPageBase_MSG_MemberNotExistsInCube), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            DataUpdate(false);
                            return;
                        }
                    }
                }
                else if (aAction.Equals("ShowLevel")) {
                    // Updates are suppressed while LevelSelect rewrites the configuration. The
                    // InnerXml before and after is compared, so a change is recorded only if the
                    // XML differs. Updates are set back to forced afterwards, whether or not
                    // anything changed.
                    UpdateBehavior = UpdateBehavior.ubSuppress;
                    string beforeChangingLevel = control.XmlConfiguration.InnerXml;
                    ((RowsColumnsDragableControl)control).LevelSelect((string)aState);
                    ToBackup = control.XmlConfiguration.InnerXml != beforeChangingLevel;
                    UpdateBehavior = UpdateBehavior.ubForce;
                }
                else if (aAction.Equals("MemberSelector")) {
                    // Follows the same suppress, compare and force pattern as ShowLevel, this time
                    // around CustomSelect.
                    UpdateBehavior = UpdateBehavior.ubSuppress;
                    string beforeChangingLevel = control.XmlConfiguration.InnerXml;
                    ((RowsColumnsDragableControl)control).CustomSelect();
                    ToBackup = control.XmlConfiguration.InnerXml != beforeChangingLevel;
                    UpdateBehavior = UpdateBehavior.ubForce;
                }
                else {
                    if (aAction.Equals("QuickCalculationAdd")) {
                        // aState is cast to QuickCalculationType, so this action expects that kind
                        // of value in aState. The node name is passed both as the first argument
                        // and inside the pair.
                        QuickCalculationInsert(aData.Name, new Pair<string, QuickCalculationType>(aData.Name, (QuickCalculationType)aState));
                        return;
                    }
                    else if (aAction.Equals("SortAdd")) {
                        // The axis flag is passed negated to srSorting and flAnalisys in every sort and filter
                        // call, so keep it negated when adding calls. The model-changed handler
                        // runs only when ActionPerform returns true, and the early return skips
                        // OnEventChangedConfiguration.
                        if (srSorting.ActionPerform("Add", !aIsColumns, aData)) {
                            SortingItemsChanged(null, null);
                        }
                        return;
                    }
                    else if (aAction.Equals("SortActivateAll")) {
                        if (srSorting.ActionPerform("ActivateAll", !aIsColumns)) {
                            SortingItemsChanged(null, null);
                        }
                        return;
                    }
                    else if (aAction.Equals("SortDeactivateAll")) {
                        if (srSorting.ActionPerform("DeactivateAll", !aIsColumns)) {
                            SortingItemsChanged(null, null);
                        }
                        return;
                    }
                    else if (aAction.Equals("SortRemoveAll")) {
                        if (srSorting.ActionPerform("RemoveAll", !aIsColumns)) {
                            SortingItemsChanged(null, null);
                        }
                        return;
                    }
                    else if (aAction.Equals("QuickSort")) {
                        // Quick sort and quick filter also pass aState together with MeasureToModify.
                        if (srSorting.ActionPerform("QuickAdd", !aIsColumns, aData, new Pair(aState, MeasureToModify))) {
                            SortingItemsChanged(null, null);
                        }
                        return;
                    }
                    else if (aAction.Equals("FilterAdd")) {
                        // Filter actions mirror the sort branches, using flAnalisys and
                        // FilterChanged in place of srSorting and SortingItemsChanged.
                        if (flAnalisys.ActionPerform("Add", !aIsColumns, aData)) {
                            FilterChanged(null, null);
                        }
                        return;
                    }
                    else if (aAction.Equals("FilterActivateAll")) {
                        if (flAnalisys.ActionPerform("ActivateAll", !aIsColumns)) {
                            FilterChanged(null, null);
                        }
                        return;
                    }
                    else if (aAction.Equals("FilterDeactivateAll")) {
                        if (flAnalisys.ActionPerform("DeactivateAll", !aIsColumns)) {
                            FilterChanged(null, null);
                        }
                        return;
                    }
                    else if (aAction.Equals("FilterRemoveAll")) {
                        if (flAnalisys.ActionPerform("RemoveAll", !aIsColumns)) {
                            FilterChanged(null, null);
                        }
                        return;
                    }
                    else if (aAction.Equals("QuickFilter")) {
                        if (flAnalisys.ActionPerform("QuickAdd", !aIsColumns, aData, new Pair(aState, MeasureToModify))) {
                            FilterChanged(null, null);
                        }
                        return;
                    }
                    else if (aAction.Equals("Format")) {
                        ToBackup = false;
                        // Index 1 stands for columns and 0 for rows. A node of the "[Measures]"
                        // hierarchy is identified by its Name, and any other node by its level
                        // name.
                        ActionPerform("Formatting", new Pair(aIsColumns ? 1 : 0, aData.NameHierchy == "[Measures]" ? aData.Name : aData.NameLevel));
                    }
                    else if (aAction.Equals(ACTION_OLAP_ACTION)) {
                        ToBackup = false;
                        ActionPerform(ACTION_OLAP_ACTION, new Pair(aData, aState));
                    }
                    else if (aAction.Equals("DrillBy")) {
                        ToBackup = false;
                        // DrillBy passes the node, the state and the axis flag as a Triplet. The
                        // new-page variant sends the same Triplet to Designer instead of this
                        // page.
                        ActionPerform("DrillBy", new Triplet<OlapDataTree, object, bool>(aData, aState, aIsColumns));
                    }
                    else if (aAction.Equals("DrillByOnNewPage")) {
                        ToBackup = false;
                        ((IActionListener)Designer).ActionPerform("DrillBy", new Triplet<OlapDataTree, object, bool>(aData, aState, aIsColumns));
                    }
                }

                // This call is also reached by any action that matches no branch, as long as a
                // control exists. In that case the configuration is reported even though nothing
                // in this method changed it.
                if (ToBackup) {
                    OnEventChangedConfiguration(control, null);
                }
            }
        }

        /// <summary>
        /// Forwards drag events from the labels around the grid to the container each label stands
        /// for. The grid label maps to grcRows, the left label to rcData.Rows and the top label to
        /// rcData.Columns. Any other label leaves container null, and the event is ignored.
        /// </summary>
        private void RowsColumnsControl_EventLabelActionRequired(OlapFormsFramework.LabelControl aSender, OlapFormsFramework.LabelAction aAction, System.Windows.Forms.DragEventArgs aArgs) {
            OlapDragableContainer container = null;
            switch (aSender) {
                case LabelControl.lcGrid:
                    container = grcRows;
                    break;
                case LabelControl.lcLeft:
                    container = rcData.Rows;
                    break;
                case LabelControl.lcTop:
                    container = rcData.Columns;
                    break;
            }
            if (container != null) {
                // Over, leave and drop each map to the container's matching drag method; only
                // leave takes no event arguments.
                switch (aAction) {
                    case LabelAction.laOver:
                        container.DragOverPerform(aArgs);
                        break;
                    case LabelAction.laLeave:
                        container.DragLeavePerform();
                        break;
                    case LabelAction.laDrop:
                        container.DragDropPerform(aArgs);
                        break;
                }
            }
        }

        /// <summary>
        /// Applies a measure's chart pane and chart type to the chart settings. It then reapplies
        /// the settings through ChartPropertiesSet, refreshes the chart data, and reports the
        /// update as done with UpdateDone(false).
        /// </summary>
        private void statMeasureChanged(object aSender, EventArgsMeasureProperties aE) {
            OlapChartSettings settings = ovChart.Chart.Settings;
            settings.MeasureChartPaneSet(aE.MeasureID, aE.ChartPane);
            // When no chart type is given, the value -1 cast to OlapChartType is passed instead of
            // a real chart type.
            ovChart.Chart.Settings.MeasureChartTypeSet(aE.MeasureID, aE.ChartType.HasValue ? aE.ChartType.Value : (OlapChartType)(-1));
            ChartPropertiesSet(ovChart.Chart.Settings);
            ovChart.Chart.DataUpdate();
            ((IUpdatable)this).UpdateDone(false);
        }
    }
}
