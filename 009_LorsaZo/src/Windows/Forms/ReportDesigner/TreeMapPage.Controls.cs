/*
 * Builds and wires the tree map designer page. InitializeComponent lays out a left panel with a
 * drop container for hierarchies above the tree map parameters, a top data tab and the tree map
 * itself, and hooks their events to the page's handlers. The menu helpers create bar buttons under
 * two sub-menus and register each one with Actions under an action key. Drops into the hierarchy
 * container are turned into the control to add by _odcItems_EventDragDrop, and
 * _odcItems_EventObjectAdded then adjusts what was added. _LockControls locks five drop containers
 * together, and _StateUpdate re-initialises the tree map when IsAutoUpdate or IsActual holds.
 */
namespace LorsaZo.Windows.Forms.ReportDesigner {
    using LorsaZo;
    using LorsaZo.Windows.Forms.TreeMap;
    using LorsaZo.Windows.Forms.ReportDesigner.Interface;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraTab;
    using FormsFramework;
    using FormsFramework.Common.Actions;
    using FormsFramework.Windows.Forms;
    using OlapFormsFramework;
    using OlapFormsFramework.Common;
    using OlapFormsFramework.Common.EventArguments;
    using OlapFormsFramework.Windows.Forms;
    using OlapFormsFramework.Windows.Forms.Grid.TreeMap;
    using OlapFramework;
    using OlapFramework.Common;
    using OlapFramework.Data;
    using OlapFramework.Olap.Metadata;
    using OlapFramework.Olap.Metadata.OlapInterfaces;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class TreeMapPage : ReportPageBase, IDesignerPage, IUpdatable, IActionListener {
        /// <summary>
        /// Designer-built layout. The controls are docked in reverse order of Controls.Add, so
        /// olapTreeMap, added first with Fill, takes what is left after the top tabs, left panel
        /// and splitter. Drop rules: olapDragableContainerHierarchy accepts row/column and set controls, and metadata
        /// only if a hierarchy is found for it. tmuc_TreeMapData takes a dimension control from olapDragableContainerHierarchy
        /// only if OneLevelSelectCheck passes, and otherwise refuses hierarchies olapDragableContainerHierarchy already
        /// holds. Highlight is enabled only while the colour area has at least one item.
        /// </summary>
        private void InitializeComponent() {
            this.panelData = new AdvancedPanel();
            this.advancedGroupControl = new AdvancedGroupControl();
            this.olapDragableContainerHierarchy = new OlapDragableContainer();
            this.splitterControl = new SplitterControl();
            this.panelTreeMap = new AdvancedPanel();
            this.tmpuc_TreeMapParameters = new TreeMapParametersUC();
            this.advancedTabControl = new AdvancedTabControl();
            this.atp_TreeMapData = new AdvancedTabPage();
            this.tmuc_TreeMapData = new TreeMapDataUC();
            this.olapTreeMap = new OlapTreeMap();
            this.splitterControlPage = new SplitterControl();
            this.panelData.BeginInit();
            this.panelData.SuspendLayout();
            this.advancedGroupControl.BeginInit();
            this.advancedGroupControl.SuspendLayout();
            this.olapDragableContainerHierarchy.BeginInit();
            this.panelTreeMap.BeginInit();
            this.panelTreeMap.SuspendLayout();
            this.advancedTabControl.BeginInit();
            this.advancedTabControl.SuspendLayout();
            this.atp_TreeMapData.SuspendLayout();
            base.SuspendLayout();
            this.panelData.Controls.Add(this.advancedGroupControl);
            this.panelData.Controls.Add(this.splitterControl);
            this.panelData.Controls.Add(this.panelTreeMap);
            this.panelData.Dock = DockStyle.Left;
            this.panelData.Location = new Point(0, 90);
            this.panelData.Name = "_pnlSelectionParameters";
            this.panelData.Size = new Size(150, 510);
            this.panelData.TabIndex = 10;
            this.panelData.Text = "advancedPanel1";
            this.advancedGroupControl.Controls.Add(this.olapDragableContainerHierarchy);
            this.advancedGroupControl.Dock = DockStyle.Fill;
            this.advancedGroupControl.Location = new Point(0, 0);
            this.advancedGroupControl.Name = "_gcSelection";
            this.advancedGroupControl.ResourceID = "TreeMapPage_gcSelection_Text";
            this.advancedGroupControl.Size = new Size(0xaf, 0x116);
            this.advancedGroupControl.TabIndex = 14;
            this.olapDragableContainerHierarchy.AllowDrop = true;
            this.olapDragableContainerHierarchy.BorderStyle = AdvancedBorderStyle.NoBorder;
            this.olapDragableContainerHierarchy.Dock = DockStyle.Fill;
            this.olapDragableContainerHierarchy.Horizontal = false;
            this.olapDragableContainerHierarchy.Location = new Point(3, 0x11);
            this.olapDragableContainerHierarchy.Name = "_odcItems";
            this.olapDragableContainerHierarchy.Size = new Size(0x90, 258);
            this.olapDragableContainerHierarchy.TabIndex = 2;
            this.olapDragableContainerHierarchy.EventChangedConfiguration += new EventHandler(this.OnEventChangedConfiguration);
            this.olapDragableContainerHierarchy.EventChangedNonMDXConfiguration += new EventHandler(this.OnEventChangedNonMDXConfiguration);
            this.olapDragableContainerHierarchy.EventDragableControlAction += new EventHandler<EventArgsDragableControlAction>(this.OdcItems_EventDragableControlAction);
            this.olapDragableContainerHierarchy.EventDragDropOver += delegate (Control e, OlapDragDropObject @do) {
                if ((@do.Control is RowsColumnsDragableControl) || (@do.Control is SetDragableControl)) {
                    return true;
                }
                return ((@do.Control == null) && (@do.MetadataObject != null)) && (this.MDXBuilderLevelGet(@do.MetadataObject) != null);
            };
            this.olapDragableContainerHierarchy.EventDragDrop += new OlapFormsFramework.EventHandlerDragDrop(this._odcItems_EventDragDrop);
            this.olapDragableContainerHierarchy.EventLockControls += new EventHandlerLockControls(this._LockControls);
            this.olapDragableContainerHierarchy.EventObjectAdded += new EventHandlerObjectAdded(this._odcItems_EventObjectAdded);
            this.splitterControl.Dock = DockStyle.Bottom;
            this.splitterControl.Location = new Point(0, 100);
            this.splitterControl.MinExtra = 100;
            this.splitterControl.MinSize = 0x9d;
            this.splitterControl.Name = "_scSelectionParameters";
            this.splitterControl.Size = new Size(0xaf, 4);
            this.splitterControl.TabIndex = 13;
            this.splitterControl.TabStop = false;
            this.panelTreeMap.Controls.Add(this.tmpuc_TreeMapParameters);
            this.panelTreeMap.Dock = DockStyle.Bottom;
            this.panelTreeMap.Location = new Point(0, 0x11a);
            this.panelTreeMap.Name = "_pnlParameters";
            this.panelTreeMap.Size = new Size(0xaf, 0xc7);
            this.panelTreeMap.TabIndex = 12;
            this.tmpuc_TreeMapParameters.Dock = DockStyle.Fill;
            this.tmpuc_TreeMapParameters.Location = new Point(3, 0x11);
            this.tmpuc_TreeMapParameters.Name = "_tmpParameters";
            this.tmpuc_TreeMapParameters.Size = new Size(0xaf, 0xa4);
            this.tmpuc_TreeMapParameters.TabIndex = 6;
            this.tmpuc_TreeMapParameters.Text = "olapDragableContainer2";
            this.tmpuc_TreeMapParameters.EventAction += new EventHandlerOlapTreeMapAction(this.Olap_TreeMap_nodeMenuActionString);
            this.tmpuc_TreeMapParameters.EventChangedConfiguration += new EventHandler(this.OnEventChangedConfiguration);
            this.tmpuc_TreeMapParameters.EventColorChanged += delegate (object e, EventArgs @do) {
                this.Actions.Enable("Highlight", this.tmpuc_TreeMapParameters.OdcColor.ItemControls.Count > 0);
            };
            this.tmpuc_TreeMapParameters.EventLockControls += new EventHandlerLockControls(this._LockControls);
            this.tmpuc_TreeMapParameters.EventNonMDXConfigurationChanged += new EventHandler(this._StateUpdate);
            this.splitterControlPage.Location = new Point(150, 90);
            this.splitterControlPage.MinExtra = 200;
            this.splitterControlPage.MinSize = 140;
            this.splitterControlPage.Name = "_scGrid";
            this.splitterControlPage.Size = new Size(4, 510);
            this.splitterControlPage.TabIndex = 11;
            this.splitterControlPage.TabStop = false;
            this.advancedTabControl.BorderStyle = BorderStyles.NoBorder;
            this.advancedTabControl.Controls.Add(this.atp_TreeMapData);
            this.advancedTabControl.BorderStylePage = BorderStyles.NoBorder;
            this.advancedTabControl.Dock = DockStyle.Top;
            this.advancedTabControl.HeaderLocation = TabHeaderLocation.Bottom;
            this.advancedTabControl.Location = new Point(0, 0);
            this.advancedTabControl.Name = "_tcFunctions";
            this.advancedTabControl.SelectedTabPage = this.atp_TreeMapData;
            this.advancedTabControl.ShowTabHeader = TabHeaderShow.False;
            this.advancedTabControl.Size = new Size(600, 0x40);
            this.advancedTabControl.TabIndex = 6;
            this.advancedTabControl.TabPages.AddRange(new AdvancedTabPage[] { this.atp_TreeMapData });
            this.advancedTabControl.Text = "advancedTabControl2";
            this.advancedTabControl.EventPageCloseClick += new EventHandler(this.OnAdvancedTabControlSelectedPageChanged);
            this.atp_TreeMapData.Controls.Add(this.tmuc_TreeMapData);
            this.atp_TreeMapData.Name = "_tpData";
            this.atp_TreeMapData.Size = new Size(600, 0x41);
            this.atp_TreeMapData.ResourceID = "TreeMapPage_tpData_Text";
            this.tmuc_TreeMapData.Dock = DockStyle.Fill;
            this.tmuc_TreeMapData.Location = new Point(0, 0);
            this.tmuc_TreeMapData.Name = "_tmdData";
            this.tmuc_TreeMapData.Size = new Size(600, 0x41);
            this.tmuc_TreeMapData.TabIndex = 1;
            this.tmuc_TreeMapData.EventChangedConfiguration += new EventHandler(this.OnEventChangedConfiguration);
            this.tmuc_TreeMapData.EventChangedNonMDXConfiguration += new EventHandler(this.OnEventChangedNonMDXConfiguration);
            this.tmuc_TreeMapData.EventDragDropOver += delegate (Control e, OlapDragDropObject @do) {
                if (@do.Control is DimensionsDragableControl) {
                    OlapDragableContainer parentContainer = @do.Control.ParentContainer;
                    if (ReferenceEquals(parentContainer, this.olapDragableContainerHierarchy)) {
                        return ((DimensionsDragableControl) @do.Control).OneLevelSelectCheck();
                    }
                }
                return !ReportPageBase.ContainsHierarchyCheck(this.olapDragableContainerHierarchy, (IOlapDimension) @do.MetadataObject);
            };
            this.tmuc_TreeMapData.EventGroupCountChanged += new EventHandler(this._StateUpdate);
            this.tmuc_TreeMapData.EventLockControls += new EventHandlerLockControls(this._LockControls);
            this.tmuc_TreeMapData.OdcLevels.EventDragableControlAction += new EventHandler<EventArgsDragableControlAction>(this.OnEventDragableControlAction);
            this.olapTreeMap.Dock = DockStyle.Fill;
            this.olapTreeMap.Location = new Point(0x9a, 90);
            this.olapTreeMap.Name = "_otmTreeMap";
            this.olapTreeMap.Size = new Size(200, 200);
            this.olapTreeMap.TabIndex = 12;
            this.olapTreeMap.EventAction += new EventHandlerOlapTreeMapAction(this.Olap_TreeMap_nodeMenuActionString);
            this.olapTreeMap.EventControlRequired += delegate (object e, EventArgsControlRequired @do) {
                OlapDragableXmlControl control = ControlGet(this.tmuc_TreeMapData.OdcLevels, @do.Level);
                if (control is RowsColumnsDragableControl) {
                    @do.ControlType = ControlType.ctHierarchy;
                } else if (control is SetDragableControl) {
                    @do.ControlType = ControlType.ctSet;
                } else {
                    @do.ControlType = ControlType.ctNone;
                }
            };
            this.olapTreeMap.EventDragDropAction += delegate (LabelControl e, LabelAction @do, DragEventArgs @in) {
                LabelAction action = @do;
                if (action != LabelAction.laOver) {
                    if (action != LabelAction.laLeave) {
                        if (action != LabelAction.laDrop) {
                            return;
                        }
                        this.tmuc_TreeMapData.OdcLevels.DragDropPerform(@in);
                    } else {
                        this.tmuc_TreeMapData.OdcLevels.DragLeavePerform();
                    }
                } else {
                    this.tmuc_TreeMapData.OdcLevels.DragOverPerform(@in);
                }
            };
            base.Controls.Add(this.olapTreeMap);
            base.Controls.Add(this.splitterControlPage);
            base.Controls.Add(this.panelData);
            base.Controls.Add(this.advancedTabControl);
            base.Name = "DesignerPage";
            base.Size = new Size(600, 600);
            this.panelData.EndInit();
            this.panelData.ResumeLayout(false);
            this.advancedGroupControl.EndInit();
            this.advancedGroupControl.ResumeLayout(false);
            this.olapDragableContainerHierarchy.EndInit();
            this.panelTreeMap.EndInit();
            this.panelTreeMap.ResumeLayout(false);
            this.advancedTabControl.EndInit();
            this.advancedTabControl.ResumeLayout(false);
            this.atp_TreeMapData.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Shorthand overload that passes beginGroup as false, so the item starts no separator
        /// group.
        /// </summary>
        private void InitializeManageToolStripItemsCreateItem(string resourceId, BarSubItem subItem, object action, BarButtonStyle style, MenuImage image) {
            this.InitializeManageToolStripItemsCreateItem(resourceId, subItem, action, style, false, image);
        }

        /// <summary>
        /// Creates a bar button through BarManagerHolder, adds it to subItem and registers an
        /// Action that binds the action key to that button. Calls such as
        /// Actions.Enable("Highlight", ...) with the same key then reach this button.
        /// </summary>
        private void InitializeManageToolStripItemsCreateItem(string resourceId, BarSubItem subItem, object action, BarButtonStyle style, bool beginGroup, MenuImage image) {
            AdvancedBarButtonItem item = base.BarManagerHolder.AdvancedBarButtonItemCreate();
            item.ResourceID = resourceId;
            item.ButtonStyle = style;
            // MenuImage.None leaves the button without a glyph.
            if (image != MenuImage.None) {
                // The MenuImage value is used as an index into images, so the enum order must
                // match the image order.
                item.Glyph = images[(int) image];
            }
            // With beginGroup true, the sub-menu draws a separator above this item.
            subItem.AddItem(item).BeginGroup = beginGroup;
            this.Actions.Add(new FormsFramework.Common.Actions.Action(action, new ActionItemBarItem(item)));
        }

        /// <summary>
        /// Fills the tree map sub-menu with an empty-items check toggle, highlight, formatting, PNG
        /// export and print. Highlight, export and print each begin a separator group.
        /// </summary>
        private void InitializeManageToolStripItems() {
            this.barSubItemViewSettings = base.BarManagerHolder.AdvancedBarSubItemCreate();
            this.barSubItemViewSettings.ResourceID = "TreeMapPage_Menu_TreeMap";
            this.InitializeManageToolStripItemsCreateItem("TreeMapPage_Menu_EmptyItemsHide", this.barSubItemViewSettings, ACTION_TREEMAP_EMPTY_ITEMS_HIDE, BarButtonStyle.Check, MenuImage.None);
            // The caption depends on whether AllowedActions contains every bit of
            // daAdvancedNavigation. The action key is "Highlight" either way, and the
            // colour-change handler enables it only while OdcColor holds at least one item.
            this.InitializeManageToolStripItemsCreateItem((MideLia.AllowedActions & DesignerAction.daAdvancedNavigation) == DesignerAction.daAdvancedNavigation ? "TreeMapPage_Menu_TreeMapHighlight" : "TreeMapPage_Menu_TreeMapHighlightView", this.barSubItemViewSettings, "Highlight", BarButtonStyle.Default, true, MenuImage.Highlight);
            this.InitializeManageToolStripItemsCreateItem("TreeMapPage_Menu_TreeMapFormatting", this.barSubItemViewSettings, "Format", BarButtonStyle.Default, MenuImage.Format);
            this.InitializeManageToolStripItemsCreateItem("TreeMapPage_Menu_TreeMapExportPNG", this.barSubItemViewSettings, "ExportPNG", BarButtonStyle.Default, true, MenuImage.ExportPng);
            this.InitializeManageToolStripItemsCreateItem("TreeMapPage_Menu_TreeMapPrint", this.barSubItemViewSettings, "Print", BarButtonStyle.Default, true, MenuImage.Print);
        }

        /// <summary>
        /// Adds view items to barSubItemDesignersMeasure, which this method does not create, so it
        /// must already exist. Items, Parameters and RowsColumns are check buttons, and a separator
        /// goes before Items.
        /// </summary>
        private void InitializeViewToolStripItems() {
            string id = "TreeMapPage_Menu_ViewAllShow";
            this.InitializeManageToolStripItemsCreateItem(id, this.barSubItemDesignersMeasure, ACTION_VIEV_ALL_SHOW, BarButtonStyle.Default, MenuImage.None);
            this.InitializeManageToolStripItemsCreateItem("TreeMapPage_Menu_ViewAllHide", this.barSubItemDesignersMeasure, ACTION_VIEV_ALL_HIDE, BarButtonStyle.Default, MenuImage.None);
            this.InitializeManageToolStripItemsCreateItem("TreeMapPage_Menu_ViewItems", this.barSubItemDesignersMeasure, "Items", BarButtonStyle.Check, true, MenuImage.None);
            this.InitializeManageToolStripItemsCreateItem("TreeMapPage_Menu_ViewParameters", this.barSubItemDesignersMeasure, "Parameters", BarButtonStyle.Check, MenuImage.None);
            this.InitializeManageToolStripItemsCreateItem("TreeMapPage_Menu_ViewData", this.barSubItemDesignersMeasure, "RowsColumns", BarButtonStyle.Check, MenuImage.None);
        }

        /// <summary>
        /// Returns the control to add to olapDragableContainerHierarchy, or null to refuse the drop.
        /// </summary>
        private OlapDragableControl _odcItems_EventDragDrop(OlapDragDropObject value) {
            // A dimension control is accepted unchanged.
            if (value.Control is DimensionsDragableControl) {
                return value.Control;
            }
            // A set control is accepted as well. If it still has a parent container, each control
            // there whose item has the same Hierarchy is removed from that container first.
            if (value.Control is SetDragableControl) {
                if (value.Control.ParentContainer != null) {
                    IOlapHierarchy hierarchy = (IOlapHierarchy) value.Control.Item;
                    foreach (OlapDragableControl item in value.Control.ParentContainer.ItemControls) {
                        if (((IOlapHierarchy) item.Item).Hierarchy == hierarchy.Hierarchy) {
                            value.Control.ParentContainer.DragableControlRemove(item, false);
                        }
                    }
                    // Runs after the removals so the data control reflects the changed containers.
                    this.tmuc_TreeMapData.StateUpdate();
                }
                return value.Control;
            }
            // A rows/columns control is not moved. A new dimension control is built from its
            // PrimaryItem, and the same-hierarchy controls are removed from its old container.
            if (value.Control is RowsColumnsDragableControl) {
                RowsColumnsDragableControl control2 = (RowsColumnsDragableControl) value.Control;
                DimensionsDragableControl control = this.DimensionsDragableControlCreate(control2.PrimaryItem);
                // Copying XmlConfiguration matters here: _odcItems_EventObjectAdded calls
                // SelectionShow only for a dimension control whose XmlConfiguration is null. A
                // converted control therefore keeps its selection and does not get the selection
                // prompt.
                control.XmlConfiguration = control2.XmlConfiguration;
                IOlapHierarchy hierarchy2 = (IOlapHierarchy) control2.Item;
                foreach (OlapDragableControl control3 in control2.ParentContainer.ItemControls) {
                    if (((IOlapHierarchy) control3.Item).Hierarchy == hierarchy2.Hierarchy) {
                        control2.ParentContainer.DragableControlRemove(control3, false);
                    }
                }
                this.tmuc_TreeMapData.StateUpdate();
                return control;
            }
            // A metadata set object becomes a new set control.
            if (value.MetadataObject is OlapSetObjectBase) {
                return this.SetDragableControlCreate(value.MetadataObject);
            }
            // Any other metadata object is mapped to a level by MDXBuilderLevelGet and passed
            // through OlapMetadataObjectSink. A null result refuses the drop.
            OlapMetadataObjectBase hierarchy3 = ReportPageBase.OlapMetadataObjectSink(this.MDXBuilderLevelGet(value.MetadataObject));
            if (hierarchy3 == null) {
                return null;
            }
            return this.DimensionsDragableControlCreate(hierarchy3);
        }

        /// <summary>
        /// Registered for olapDragableContainerHierarchy, so e is a control that has just been
        /// added to that container.
        /// </summary>
        private void _odcItems_EventObjectAdded(OlapDragableContainer sender, OlapDragableControl e) {
            if (e is DimensionsDragableControl) {
                DimensionsDragableControl control = (DimensionsDragableControl) e;
                // The container's two configuration events are unhooked around SelectionShow and
                // re-attached afterwards. Any change made during the selection is therefore not
                // relayed to OnEventChangedConfiguration or OnEventChangedNonMDXConfiguration.
                if (control.XmlConfiguration == null) {
                    this.olapDragableContainerHierarchy.EventChangedConfiguration -= new EventHandler(this.OnEventChangedConfiguration);
                    this.olapDragableContainerHierarchy.EventChangedNonMDXConfiguration -= new EventHandler(this.OnEventChangedNonMDXConfiguration);
                    control.SelectionShow();
                    this.olapDragableContainerHierarchy.EventChangedConfiguration += new EventHandler(this.OnEventChangedConfiguration);
                    this.olapDragableContainerHierarchy.EventChangedNonMDXConfiguration += new EventHandler(this.OnEventChangedNonMDXConfiguration);
                }
            } else if ((e is SetDragableControl) && (e.ParentContainerOld == this.tmuc_TreeMapData.OdcLevels)) {
                SetDragableControl control2 = (SetDragableControl) e;
                control2.CanLevels = false;
                control2.Level = null;
            }
        }

        /// <summary>
        /// Returns null when no handler is registered under eventCaptionsRequired.
        /// </summary>
        private object OlapCaptionsRequired(object e, CaptionsRequest a, string u) => 
            (base.Events[eventCaptionsRequired] != null) ? ((EventHandlerCaptionsRequired) base.Events[eventCaptionsRequired])(e, a, u) : null;

        /// <summary>
        /// The sender is ignored. Whichever control raised the event, the hierarchy container and
        /// the colour, size, text and level containers are all locked (e true) or unlocked
        /// together.
        /// </summary>
        private void _LockControls(object sender, bool e) {
            this.olapDragableContainerHierarchy.Lock(e);
            this.tmpuc_TreeMapParameters.OdcColor.Lock(e);
            this.tmpuc_TreeMapParameters.OdcSize.Lock(e);
            this.tmpuc_TreeMapParameters.OdcText.Lock(e);
            this.tmuc_TreeMapData.OdcLevels.Lock(e);
        }

        /// <summary>
        /// Handles group-count changes from the data control and non-MDX parameter changes.
        /// </summary>
        private void _StateUpdate(object sender, EventArgs e) {
            // Only the gradient and group count are passed, with every other argument null and the
            // last one false. UpdateDone(false) runs whether or not the tree map was
            // re-initialised.
            if (this.IsAutoUpdate || this.IsActual) {
                this.olapTreeMap.DataInit(null, this.tmpuc_TreeMapParameters.Gradient, null, null, null, null, null, null, this.tmuc_TreeMapData.GroupCount, null, null, false);
            }
            ((IUpdatable) this).UpdateDone(false);
        }
    }
}
