/*
 * Builds the designer page's toolbar and Data menu, registering each bar item with the Actions
 * collection under an action name so that paired items, such as the toolbar and menu refresh
 * buttons, drive one shared action. The rest are helpers for the drag-and-drop containers: adding
 * or removing controls matched by their Item, locating a level on an OLAP data-tree path by
 * hierarchy, and moving context controls into drill-by columns. DrillthroughShow runs a series of
 * checks against calculated members, measure kinds and the MDX drillthrough context before it
 * assembles the hierarchy and caption lists passed to DrillthroughPerform. Smaller helpers update
 * the filter indicator, raise the status-bar event, collect column captions and read or remove
 * hierarchy links in configuration XML.
 */
namespace LorsaZo.Windows.Forms.ReportDesigner {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Xml;
    using LorsaZo;
    using LorsaZo.EventArguments;
    using LorsaZo.Olap;
    using LorsaZo.Olap.Designer;
    using LorsaZo.Olap.Selector;
    using DevExpress.Utils;
    using DevExpress.XtraBars;
    using DevExpress.XtraCharts;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Mask;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid.Columns;
    using FormsFramework.Common;
    using FormsFramework.Common.Actions;
    using FormsFramework.Windows.Forms;
    using FormsFramework.Windows.Forms.RepositoryItems;
    using FrameworkBase.Collections;
    using FrameworkBase.Utils;
    using OlapFormsFramework.Windows.Forms;
    using OlapFormsFramework.Windows.Forms.Grid;
    using DevExpress.XtraTreeList;
    using OlapFormsFramework.Common;
    using OlapFramework.Data;
    using OlapFramework.Olap.MDX;
    using OlapFramework.Olap.Metadata;
    using Action = FormsFramework.Common.Actions.Action;

    public partial class DesignerPage : ReportPageBase {
        #region --- Init ---

        /// <summary>
        /// Creates every bar item and binds it to an action name. Items that share a name, such as
        /// ACTION_DATA_UPDATE, are toggled and enabled together through Actions. The initial
        /// Selected states make the page start in selection mode with drag and write modes off.
        /// </summary>
        private void ToolBarInit() {
            // Смена режима вывода данных.
            {
                MnuData = BarManagerHolder.AdvancedBarSubItemCreate();
                MnuData.ResourceID = "DesignerPage_Menu_Data";
                // "Обновить данные отчета".
                {
                    // The toolbar button and the Data menu item below are both registered under
                    // ACTION_DATA_UPDATE, so one handler serves both, and each gets the same
                    // refresh shortcut.
                    MnuToolbarRefresh = CreateMenuButton("DesignerPage_ToolBar_Refresh", MenuImage.DataRefresh);
                    RefreshItemShortcutSet(MnuToolbarRefresh);
                    MnuBar.InsertItem(null, MnuToolbarRefresh).BeginGroup = true;
                    Actions.Add(new Action(ACTION_DATA_UPDATE, new ActionItemBarItem(MnuToolbarRefresh)));
                }
                { // "Обновить данные отчета".
                    MnuDataRefresh = CreateMenuButton("DesignerPage_Menu_Refresh", MenuImage.DataRefresh);
                    RefreshItemShortcutSet(MnuDataRefresh);
                    MnuData.AddItem(MnuDataRefresh);
                    Actions.Add(new Action(ACTION_DATA_UPDATE, new ActionItemBarItem(MnuDataRefresh)));
                }
                // "Автоматическое обновление данных при любом изменении конфигурации отчета".
                {
                    MnuToolbarAutoUpdate = CreateMenuButton("DesignerPage_ToolBar_AutoUpdate", MenuImage.DataRefreshAuto);
                    // Check style lets the button show the on/off state of automatic updating; the
                    // menu twin below uses the same style and action so both stay in step.
                    MnuToolbarAutoUpdate.ButtonStyle = BarButtonStyle.Check;
                    MnuBar.InsertItem(null, MnuToolbarAutoUpdate);
                    Actions.Add(new Action(ACTION_DATA_AUTO, new ActionItemBarItem(MnuToolbarAutoUpdate)));
                }
                { // "Обновить автоматически"
                    MnuDataAutoUpdate = CreateMenuButton("DesignerPage_Menu_AutoUpdate", MenuImage.DataRefreshAuto);
                    MnuDataAutoUpdate.ButtonStyle = BarButtonStyle.Check;
                    MnuData.AddItem(MnuDataAutoUpdate);
                    Actions.Add(new Action(ACTION_DATA_AUTO, new ActionItemBarItem(MnuDataAutoUpdate)));
                }
                // "Показать MDX запрос".
                {
                    MnuDataShowMDX = CreateMenuButton("DesignerPage_Menu_ShowMDX", MenuImage.DataMDX);
                    MnuData.AddItem(MnuDataShowMDX).BeginGroup = true;
                    Actions.Add(new Action(ACTION_DATA_SHOW_MDX, new ActionItemBarItem(MnuDataShowMDX)));
                }
            }
            // Scale.
            {
                #region --- dataSource ---
                // The capacity matches the seven zoom entries. Sorted is off so the list keeps the
                // order added; as strings, "100%" would otherwise come before "50%".
                CollectionBaseEx dataSource = new CollectionBaseEx(7);
                dataSource.Sorted = false;
                // The collection is filled through its IDictionary view, with each key equal to
                // its display text.
                IDictionary d = dataSource;
                {
                    d.Add("50%", "50%");
                    d.Add("75%", "75%");
                    d.Add("100%", "100%");
                    d.Add("150%", "150%");
                    d.Add("200%", "200%");
                    d.Add("300%", "300%");
                    d.Add("400%", "400%");
                }
                #endregion
                RIAdvancedComboBoxEdit riCombo = new RIAdvancedComboBoxEdit();
                // In the simple mask, each 9 is an optional digit, so users can type up to three
                // digits followed by a literal percent sign, e.g. "125%".
                riCombo.Mask.MaskType = MaskType.Simple;
                riCombo.Mask.EditMask = "999%";
                riCombo.DataSource = dataSource;
                // DataBind runs after DataSource is assigned so the combo picks up the seven
                // entries.
                riCombo.DataBind();
                MnuViewPercentage = BarManagerHolder.AdvancedBarEditItemCreate();
                MnuViewPercentage.ResourceID = "DesignerPage_ToolBar_Scale";
                MnuViewPercentage.Width = 60;
                MnuViewPercentage.Edit = riCombo;
                MnuBar.InsertItem(null, MnuViewPercentage).BeginGroup = true;
                // "Zoom".
                Actions.Add(new Action("Scale", new ActionItemBarItem(MnuViewPercentage)));
            }
            // Смена вертикального и горизонтального меток
            {
                MnuToolbarTableSwap = CreateMenuButton("DesignerPage_Toolbar_TableSwap", MenuImage.TableSwap);
                MnuBar.AddItem(MnuToolbarTableSwap);
                Actions.Add(new Action("RowColumnsSwap", new ActionItemBarItem(MnuToolbarTableSwap)));
            }
            // Режим распечатываемого документа - упрощенный/наиполный.
            {
                // The combo is created before VisualizationModeItemsLoad is called and is then
                // attached as the editor of the view-mode bar item.
                CmbPrecision = new RIAdvancedComboBox();
                VisualizationModeItemsLoad();
                MnuViewModifyRibbon = BarManagerHolder.AdvancedBarEditItemCreate();
                MnuViewModifyRibbon.ResourceID = "DesignerPage_ToolBar_ViewMode";
                MnuViewModifyRibbon.Width = 120;
                MnuViewModifyRibbon.Edit = CmbPrecision;
                MnuBar.InsertItem(null, MnuViewModifyRibbon).BeginGroup = true;
                Actions.Add(new Action("ViewMode", new ActionItemBarItem(MnuViewModifyRibbon)));
            }
            // "Выделение".
            {
                MnuToolbarSelectionMode = CreateMenuButton("DesignerPage_ToolBar_SelectionMode", MenuImage.Select);
                MnuToolbarSelectionMode.ButtonStyle = BarButtonStyle.Check;
                MnuBar.InsertItem(null, MnuToolbarSelectionMode).BeginGroup = true;
                Actions.Add(new Action("SelectionMode", new ActionItemBarItem(MnuToolbarSelectionMode)));
                // В режиме выделения.
                Actions.Selected("SelectionMode", true);
            }
            // "Перетаскивание".
            {
                MnuToolbarDragMode = CreateMenuButton("DesignerPage_ToolBar_DragMode", MenuImage.Drag);
                MnuToolbarDragMode.ButtonStyle = BarButtonStyle.Check;
                MnuBar.InsertItem(null, MnuToolbarDragMode);
                Actions.Add(new Action("DragMode", new ActionItemBarItem(MnuToolbarDragMode)));
                // В режиме выделения.
                Actions.Selected("DragMode", false);
            }
            { // Режим записи
                MnuToolbarWriteMode = CreateMenuButton("DesignerPage_ToolBar_WriteMode", MenuImage.UnLocked);
                MnuToolbarWriteMode.ButtonStyle = BarButtonStyle.Check;
                MnuBar.InsertItem(null, MnuToolbarWriteMode);
                Actions.Add(new Action("WriteMode", new ActionItemBarItem(MnuToolbarWriteMode)));
                // Write mode starts off, matching the unlocked-icon button being unchecked.
                Actions.Selected("WriteMode", false);
            }
            { 
                // Both the icon and the initial checked state come from
                // RegSettings.WriteBackAutoUpdate. The button is then hidden until something makes
                // the action visible.
                MnuToolbarWriteModeAutoUpdate = CreateMenuButton("DesignerPage_ToolBar_WriteModeAutoUpdate", RegSettings.WriteBackAutoUpdate ? MenuImage.Refresh : MenuImage.RefreshOff);
                MnuToolbarWriteModeAutoUpdate.ButtonStyle = BarButtonStyle.Check;
                MnuBar.InsertItem(null, MnuToolbarWriteModeAutoUpdate);
                Actions.Add(new Action("WriteModeAutoUpdate", new ActionItemBarItem(MnuToolbarWriteModeAutoUpdate)));
                Actions.Selected("WriteModeAutoUpdate", RegSettings.WriteBackAutoUpdate);
                Actions.Visible("WriteModeAutoUpdate", false);
            }
        }
        #endregion

        #region --- Logic. ---

        /// <summary>
        /// Walks from node toward the root and stops at the first node whose NameLevel is null,
        /// which is not checked itself. The first node whose hierarchy equals control.Hierarchy
        /// wins. Its level is looked up by NameLevel among the children of control's parent object,
        /// i.e. the control's sibling levels. For example, starting at a subcategory node of the
        /// control's hierarchy returns that node and the subcategory level. With no match, both
        /// outs are null and the result is false.
        /// </summary>
        private static bool DataTreeLevelFind(OlapDataTree node, OlapLevelObjectBase control, out OlapDataTree findDataTree, out OlapLevelObjectBase findLevel) {
            for (OlapDataTree tree = node; tree.NameLevel != null; tree = tree.Parent) {
                if (tree.NameHierchy == control.Hierarchy) {
                    findDataTree = tree;
                    findLevel = (OlapLevelObjectBase)control.ParentObject.Children[tree.NameLevel];
                    return true;
                }
            }
            findDataTree = null;
            findLevel = null;
            return false;
        }

        /// <summary>
        /// Duplicates are detected by comparing Item, not the control instance, so a second control
        /// for the same item is silently ignored. A negative position appends; otherwise the
        /// control is inserted at that index. A measures control also refreshes toolbar visibility
        /// for the chart's visualization mode and copies the chart's settings and type into the
        /// control.
        /// </summary>
        private void ContainerControlAdd(OlapDragableControl control, OlapDragableContainer container, int position, bool NotifyChange) {
            // Ищем контрол среди уже вставленных.
            foreach (OlapDragableControl olapVisualizerControl in container.ItemControls) {
                if (olapVisualizerControl.Item == control.Item) {
                    return;
                }
            }
            // Если не нашли, вставляем.
            if (position < 0)
                container.DragableControlAdd(control, NotifyChange);
            else
                container.DragableControlInsert(control, position, NotifyChange);
            if (control is MeasuresDragableControl) {
                ToolbarButtonsVisibilityChange(ovChart.VisualizationMode);
                ((MeasuresDragableControl)control).ChartSettingsUpdate(ovChart.Chart.Settings);
                ((MeasuresDragableControl)control).DefaultChartTypeChange(ovChart.Chart.Type);
            }
        }

        /// <summary>
        /// Convenience overload that always notifies listeners of the change.
        /// </summary>
        private static bool ContainerControlRemove(OlapDragableControl control, OlapDragableContainer container) {
            return ContainerControlRemove(control, container, true);
        }

        /// <summary>
        /// Removes the container's own control whose Item matches, which may be a different
        /// instance from the one passed in. It returns right after the removal, so enumeration does
        /// not continue over the changed collection. Only the first match is removed. Returns false
        /// when none matches.
        /// </summary>
        private static bool ContainerControlRemove(OlapDragableControl control, OlapDragableContainer container, bool NotifyChange) {
            foreach (OlapDragableControl olapVisualizerControl in container.ItemControls) {
                if (olapVisualizerControl.Item == control.Item) {
                    container.DragableControlRemove(olapVisualizerControl, NotifyChange);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// If the control's hierarchy appears on the path of treeFind, builds drill-by XML for the
        /// level found there. It also passes that node's name, whether the name is a calculated
        /// member and whether the node can expand or collapse. Otherwise xmlConfiguration is
        /// returned unchanged.
        /// </summary>
        private XmlNode DrillByConfigurationCreate(OlapLevelObjectBase control, OlapDataTree treeFind, XmlNode xmlConfiguration) {
            OlapDataTree find;
            OlapLevelObjectBase level;
            if (DataTreeLevelFind(treeFind, control, out find, out level)) {
                return ReportPageDrillByConfigurator.DrillByControlConfigurationCreate(control, xmlConfiguration,
                                                                                       level, find.Name,
                                                                                       CalculatedMembers.Contains(find.Name), find.CanExpand || find.CanCollapse);
            }
            return xmlConfiguration;
        }

        /// <summary>
        /// Takes every level and set control out of the container without notifying. Those on the
        /// same hierarchy as ctrl are dropped and set drill. Others are re-added to grcColumns as drill-by
        /// context only if their hierarchy occurs on the path of initialTree. Any other item, such
        /// as a measure, stays in place and sets slice.
        /// </summary>
        private void ContextControlsMove(OlapLevelObjectBase ctrl, OlapDataTree initialTree, OlapDragableContainer containet, ref bool drill, ref bool slice) {
            foreach (OlapDragableXmlControl contextControl in containet.ItemControls) {
                if (contextControl.Item is OlapLevelObjectBase || contextControl.Item is OlapSetObjectBase) {
                    containet.DragableControlRemove(contextControl, false);
                    // The control is already out of the container before its level is examined, so
                    // same-hierarchy controls are effectively dropped.
                    OlapLevelObjectBase level = ControlLevelGet(contextControl);
                    if (level.Hierarchy == ctrl.Hierarchy) {
                        drill = true;
                        continue;
                    }
                    // Надо проверить, общий ли уровень для разных иерархий контрола и для процедуры добавления Дрилл баттон.
                    OlapDataTree node;
                    OlapLevelObjectBase newLevel;
                    if (DataTreeLevelFind(initialTree, level, out node, out newLevel)) {
                        // The re-added control uses the level where the path actually sits, which
                        // can differ from the original level, plus the node name and whether it
                        // can expand or collapse.
                        DrillByContextControlAdd(grcColumns, contextControl.XmlConfiguration, newLevel, node.Name, node.CanCollapse || node.CanExpand);
                    }
                    continue;
                }
                // Reached only by items that are neither levels nor sets, e.g. measures, which
                // stay in the container.
                slice = true;
            }
        }

        /// <summary>
        /// Unlike DataTreeLevelFind, this walk includes the root, so the node and every ancestor up
        /// to a null Parent are checked against CalculatedMembers by name.
        /// </summary>
        private bool CalculatedMemberContains(OlapDataTree tree) {
            for (OlapDataTree treeMember = tree; treeMember != null; treeMember = treeMember.Parent) {
                SelectorCalculatedMemberCollection calculatedMembers = CalculatedMembers;
                if (calculatedMembers.Contains(treeMember.Name)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stops with a warning at the first failed check, in this order: a calculated member on
        /// either cell path, then a calculated measure, KPI or calculation measure, and finally a
        /// calculated member in any drillthrough context hierarchy. Only if all checks pass does it
        /// collect drillthrough targets.
        /// </summary>
        private void DrillthroughShow(OlapFormsFramework.Common.ToolTipItem item) {
            if (CalculatedMemberContains(item.ItemTreeLeft) || CalculatedMemberContains(item.ItemTreeTop)) {
                FormsFramework.Windows.Forms.AdvancedMessageBox.Show(
                    this,
                    ResourceUtils.StringGet(ReportPageBase_Drillthrough_CalculatedMember, ResourceAssembly), null,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }
            // Проверяем, какая мера выбрана.
            DesignerMeasureObject measure = (DesignerMeasureObject)Measures[item.ItemData.MeasureID];
            if (measure.IsCalculated) {
                FormsFramework.Windows.Forms.AdvancedMessageBox.Show(
                    this,
                    ResourceUtils.StringGet("DesignerPage_Drillthrough_CalculatedMeasure", ResourceAssembly), null,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }
            if (measure.IsKPI) {
                FormsFramework.Windows.Forms.AdvancedMessageBox.Show(
                    this,
                    ResourceUtils.StringGet("DesignerPage_Drillthrough_KPI", ResourceAssembly), null,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }
            if (measure.IsCalculation) {
                FormsFramework.Windows.Forms.AdvancedMessageBox.Show(
                    this,
                    ResourceUtils.StringGet("DesignerPage_Drillthrough_Calculation", ResourceAssembly), null,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }
            // Если есть другие фильтры
            bool constrainedToVisibleMembers;
            // The MDX builder works from the current configuration XML and server version. It
            // returns the hierarchies forming the drillthrough slice and whether the result is
            // limited to visible members.
            MDXBuilder mdxBuilder = new MDXBuilder(Configuration.XmlDocument.DocumentElement.OuterXml, Measures.ConnectionInfo.ServerVersion);
            mdxBuilder.KeyRangeInfos = KeyRangeInfos;
            IList<string> drillthroughSlice = mdxBuilder.DrillthroughContextGet(out constrainedToVisibleMembers);
            foreach (string nameHierchy in drillthroughSlice) {
                if (CalculatedMembersExists(nameHierchy)) {
                    FormsFramework.Windows.Forms.AdvancedMessageBox.Show(
                        this,
                        ResourceUtils.StringGet(ReportPageBase_Drillthrough_CalculatedMember, ResourceAssembly), null,
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return;
                }
            }
            // Если включены дополнительные сечения
            List<string> nameHierchies = new List<string>();
            List<string> nameCaptions = new List<string>();
            List<string> nameHierchyDimensions = new List<string>();
            // The left tree is processed first and the top tree second. Because entries are
            // inserted at index 0, the top tree's entries end up before the left tree's.
            foreach (OlapDataTree treeXXX in new[] { item.ItemTreeLeft, item.ItemTreeTop }) {
                if (treeXXX.Visible) {
                    // The walk stops before the root. Measures and non-regular nodes are skipped,
                    // and each hierarchy is taken once. Walking upward from a subcategory node
                    // whose parent category is in the same hierarchy keeps the subcategory and
                    // skips the category, so each hierarchy contributes its deepest visible node.
                    for (OlapDataTree tree = treeXXX; tree.Parent != null; tree = tree.Parent) {
                        if (tree.IsRegularNode && tree.NameHierchy != "[Measures]" && !nameHierchyDimensions.Contains(tree.NameHierchy)) {
                            nameHierchies.Insert(0, tree.Name);
                            nameHierchyDimensions.Insert(0, tree.NameHierchy);
                            nameCaptions.Insert(0, tree.Caption);
                        }
                    }
                }
            }
            // The measure caption goes first in the caption list only, so captions hold one more
            // entry than the tree names collected above.
            nameCaptions.Insert(0, measure.Caption);
            // The slice hierarchies from the MDX context are appended after the cell's own
            // members.
            nameHierchies.AddRange(drillthroughSlice);
            DrillthroughPerform(nameHierchies, measure.ID, nameCaptions, constrainedToVisibleMembers);
        }

        /// <summary>
        /// Routes a formatting property change through the page's own IActionListener under the
        /// "Formatting" action, with 2 and the property name as the payload.
        /// </summary>
        private void FormattingChanged(object sender, string propertyName) {
            ((IActionListener)this).ActionPerform("Formatting", new System.Web.UI.Pair(2, propertyName));
        }

        /// <summary>
        /// Does nothing when no handler is registered. Reads and volume are passed only when a
        /// configuration was created; otherwise the arguments are built without them.
        /// </summary>
        private void StatusBarChangedRaise(bool configurationCreated, int reads, int volume) {
            if (Events[EventStatusBarChangedKey] != null) {
                ((EventHandler<EventArgsStatusBarChanged>)Events[EventStatusBarChangedKey])(this,
                    configurationCreated ? new EventArgsStatusBarChanged(reads, volume) : new EventArgsStatusBarChanged());
            }
        }

        /// <summary>
        /// Keys are display captions and values are optional details. Dictionary.Add throws if a
        /// key repeats, e.g. two levels with the same ParentCaption.
        /// </summary>
        private void ColumnNamesFill(Dictionary<string, string> columnNames, ICollection dragableControls, bool addValue) {
            bool containMeasures = false;
            foreach (OlapDragableXmlControl dragableControl in dragableControls) {
                if (dragableControl.Item is OlapLevelObjectBase) {
                    string value = null;
                    if (addValue) {
                        // Берем значение из тултипа текущего элемента отчета.
                        string caption = dragableControl.ToolTipGet();
                        // Prefers the tooltip text with line breaks joined by "; ". Otherwise it
                        // keeps what follows ": " in ToolTipCaption, so "Region: West" yields
                        // "West".
                        value = !string.IsNullOrEmpty(caption)
                                    ? caption.Replace(Environment.NewLine, "; ")
                                    : dragableControl.ToolTipCaption.Substring(dragableControl.ToolTipCaption.IndexOf(':') + 2);
                    }
                    columnNames.Add(dragableControl.ParentCaption, value);
                    continue;
                }
                if (dragableControl.Item is OlapSetObjectBase) {
                    OlapSetObjectBase setObjectBase = (OlapSetObjectBase)dragableControl.Item;
                    // A set is listed as its ID followed by its hierarchy caption in brackets,
                    // with no value.
                    columnNames.Add(setObjectBase.ID + " (" + setObjectBase.HierarchyObject.Caption + ")", null);
                    continue;
                }
                // All measures collapse into one localized "Measures" entry, added at the first
                // measure met.
                if (dragableControl.Item is OlapMeasureObjectBase && !containMeasures) {
                    columnNames.Add(StringGet("DesignerPage_PageDescription_Measures"), null);
                    containMeasures = true;
                }
            }
        }

        /// <summary>
        /// Scans the rows container and then the columns container, leaving both loops at the first
        /// active control. The group header shows the filter image only when some control is
        /// active. The change is then always forwarded to OnEventChangedConfiguration.
        /// </summary>
        private void FilterChanged(object sender, EventArgs e) {
            bool FilterActive = false;
            // Ищем ли контрол активен и имеет смысл добавлять кнопку сброса фильтра.
            OlapDragableContainer[] olapDragableContainers = new OlapDragableContainer[2];
            olapDragableContainers[0] = flAnalisys.Rows;
            olapDragableContainers[1] = flAnalisys.Columns;
            foreach (OlapDragableContainer container in olapDragableContainers) {
                foreach (OlapDragableControl control in container.ItemControls) {
                    if (control.IsActive) {
                        FilterActive = true;
                        break;
                    }
                }
                if (FilterActive) {
                    break;
                }
            }
            // Проставляем состояние
            grpAnalisys.Image = FilterActive ? MenuImages[17] : null;
            OnEventChangedConfiguration(sender, e);
        }

        /// <summary>
        /// True when the "Hierarchies" child of nodeParent has an element whose ID attribute equals
        /// nameHierchy. A missing list or a missing ID gives no match.
        /// </summary>
        private static bool HierarchyLinked(XmlNode nodeParent, string nameHierchy) {
            XmlNode hierarchies = XmlUtils.ChildNodeFind(nodeParent, "Hierarchies");
            if (hierarchies != null) {
                foreach (XmlNode node in hierarchies.ChildNodes) {
                    string name = XmlUtils.AttributeStringGet(node, "ID", null);
                    if (name != null && name == nameHierchy) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Walks the "Hierarchies" children backward and removes only the last element whose ID
        /// matches, then returns. Nothing happens when the list or a match is absent.
        /// </summary>
        private static void HierarchyUnlink(XmlNode nodeParent, string nameHierchy) {
            // Отвязываем.
            XmlNode hierarchies = XmlUtils.ChildNodeFind(nodeParent, "Hierarchies");
            if (hierarchies != null) {
                for (int i = hierarchies.ChildNodes.Count - 1; i >= 0; i--) {
                    XmlNode xmlNode = hierarchies.ChildNodes[i];
                    string name = XmlUtils.AttributeStringGet(xmlNode, "ID", null);
                    if (name != null && name == nameHierchy) {
                        hierarchies.RemoveChild(xmlNode);
                        return;
                    }
                }
            }
        }
        #endregion
    }
}
