namespace LorsaZo.Windows.Forms.ReportDesigner {
    using LorsaZo;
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
        /// _otmTreeMap, added first with Fill, takes what is left after the top tabs, left panel
        /// and splitter. Drop rules: _odcItems accepts row/column and set controls, and metadata
        /// only if a hierarchy is found for it. _tmdData takes a dimension control from _odcItems
        /// only if OneLevelSelectCheck passes, and otherwise refuses hierarchies _odcItems already
        /// holds. Highlight is enabled only while the colour area has at least one item.
        /// </summary>
        private void InitializeComponent() {
            this._pnlSelectionParameters = new AdvancedPanel();
            this._gcSelection = new AdvancedGroupControl();
            this._odcItems = new OlapDragableContainer();
            this._scSelectionParameters = new SplitterControl();
            this._pnlParameters = new AdvancedPanel();
            this._tmpParameters = new TreeMapParametersUC();
            this._tcFunctions = new AdvancedTabControl();
            this._tpData = new AdvancedTabPage();
            this._tmdData = new TreeMapDataUC();
            this._otmTreeMap = new OlapTreeMap();
            this._scGrid = new SplitterControl();
            this._pnlSelectionParameters.BeginInit();
            this._pnlSelectionParameters.SuspendLayout();
            this._gcSelection.BeginInit();
            this._gcSelection.SuspendLayout();
            this._odcItems.BeginInit();
            this._pnlParameters.BeginInit();
            this._pnlParameters.SuspendLayout();
            this._tcFunctions.BeginInit();
            this._tcFunctions.SuspendLayout();
            this._tpData.SuspendLayout();
            base.SuspendLayout();
            this._pnlSelectionParameters.Controls.Add(this._gcSelection);
            this._pnlSelectionParameters.Controls.Add(this._scSelectionParameters);
            this._pnlSelectionParameters.Controls.Add(this._pnlParameters);
            this._pnlSelectionParameters.Dock = DockStyle.Left;
            this._pnlSelectionParameters.Location = new Point(0, 90);
            this._pnlSelectionParameters.Name = "_pnlSelectionParameters";
            this._pnlSelectionParameters.Size = new Size(150, 510);
            this._pnlSelectionParameters.TabIndex = 10;
            this._pnlSelectionParameters.Text = "advancedPanel1";
            this._gcSelection.Controls.Add(this._odcItems);
            this._gcSelection.Dock = DockStyle.Fill;
            this._gcSelection.Location = new Point(0, 0);
            this._gcSelection.Name = "_gcSelection";
            this._gcSelection.ResourceID = "TreeMapPage_gcSelection_Text";
            this._gcSelection.Size = new Size(0xaf, 0x116);
            this._gcSelection.TabIndex = 14;
            this._odcItems.AllowDrop = true;
            this._odcItems.BorderStyle = AdvancedBorderStyle.None;
            this._odcItems.Dock = DockStyle.Fill;
            this._odcItems.Horizontal = false;
            this._odcItems.Location = new Point(3, 0x11);
            this._odcItems.Name = "_odcItems";
            this._odcItems.Size = new Size(0x90, 258);
            this._odcItems.TabIndex = 2;
            this._odcItems.EventChangedConfiguration += new EventHandler(this.OnEventChangedConfiguration);
            this._odcItems.EventChangedNonMDXConfiguration += new EventHandler(this.OnEventChangedNonMDXConfiguration);
            this._odcItems.EventDragableControlAction += new EventHandler<EventArgsDragableControlAction>(this.OdcItems_EventDragableControlAction);
            this._odcItems.EventDragDropOver += delegate (Control e, OlapDragDropObject @do) {
                if ((@do.Control is RowsColumnsDragableControl) || (@do.Control is SetDragableControl)) {
                    return true;
                }
                return ((@do.Control == null) && (@do.MetadataObject != null)) && (this.OlapHierarchyFindAny(@do.MetadataObject) != null);
            };
            this._odcItems.EventDragDrop += new EventHandlerDragDrop(this._odcItems_EventDragDrop);
            this._odcItems.EventLockControls += new EventHandlerLockControls(this._LockControls);
            this._odcItems.EventObjectAdded += new EventHandlerObjectAdded(this._odcItems_EventObjectAdded);
            this._scSelectionParameters.Dock = DockStyle.Bottom;
            this._scSelectionParameters.Location = new Point(0, 100);
            this._scSelectionParameters.MinExtra = 100;
            this._scSelectionParameters.MinSize = 0x9d;
            this._scSelectionParameters.Name = "_scSelectionParameters";
            this._scSelectionParameters.Size = new Size(0xaf, 4);
            this._scSelectionParameters.TabIndex = 13;
            this._scSelectionParameters.TabStop = false;
            this._pnlParameters.Controls.Add(this._tmpParameters);
            this._pnlParameters.Dock = DockStyle.Bottom;
            this._pnlParameters.Location = new Point(0, 0x11a);
            this._pnlParameters.Name = "_pnlParameters";
            this._pnlParameters.Size = new Size(0xaf, 0xc7);
            this._pnlParameters.TabIndex = 12;
            this._tmpParameters.Dock = DockStyle.Fill;
            this._tmpParameters.Location = new Point(3, 0x11);
            this._tmpParameters.Name = "_tmpParameters";
            this._tmpParameters.Size = new Size(0xaf, 0xa4);
            this._tmpParameters.TabIndex = 6;
            this._tmpParameters.Text = "olapDragableContainer2";
            this._tmpParameters.EventAction += new EventHandlerOlapTreeMapAction(this.AdvancedTreeMap_EventAction);
            this._tmpParameters.EventChangedConfiguration += new EventHandler(this.OnEventChangedConfiguration);
            this._tmpParameters.EventColorChanged += delegate (object e, EventArgs @do) {
                this.Actions.Enable("Highlight", this._tmpParameters.OdcColor.ItemControls.Count > 0);
            };
            this._tmpParameters.EventLockControls += new EventHandlerLockControls(this._LockControls);
            this._tmpParameters.EventNonMDXConfigurationChanged += new EventHandler(this._StateUpdate);
            this._scGrid.Location = new Point(150, 90);
            this._scGrid.MinExtra = 200;
            this._scGrid.MinSize = 140;
            this._scGrid.Name = "_scGrid";
            this._scGrid.Size = new Size(4, 510);
            this._scGrid.TabIndex = 11;
            this._scGrid.TabStop = false;
            this._tcFunctions.BorderStyle = BorderStyles.NoBorder;
            this._tcFunctions.Controls.Add(this._tpData);
            this._tcFunctions.BorderStylePage = BorderStyles.NoBorder;
            this._tcFunctions.Dock = DockStyle.Top;
            this._tcFunctions.HeaderLocation = TabHeaderLocation.Bottom;
            this._tcFunctions.Location = new Point(0, 0);
            this._tcFunctions.Name = "_tcFunctions";
            this._tcFunctions.SelectedTabPage = this._tpData;
            this._tcFunctions.ShowTabHeader = TabHeaderShow.Never;
            this._tcFunctions.Size = new Size(600, 0x40);
            this._tcFunctions.TabIndex = 6;
            this._tcFunctions.TabPages.AddRange(new AdvancedTabPage[] { this._tpData });
            this._tcFunctions.Text = "advancedTabControl2";
            this._tcFunctions.CloseButtonClick += new EventHandler(this._tcFunctions_CloseButtonClick);
            this._tpData.Controls.Add(this._tmdData);
            this._tpData.Name = "_tpData";
            this._tpData.Size = new Size(600, 0x41);
            this._tpData.ResourceID = "TreeMapPage_tpData_Text";
            this._tmdData.Dock = DockStyle.Fill;
            this._tmdData.Location = new Point(0, 0);
            this._tmdData.Name = "_tmdData";
            this._tmdData.Size = new Size(600, 0x41);
            this._tmdData.TabIndex = 1;
            this._tmdData.EventChangedConfiguration += new EventHandler(this.OnEventChangedConfiguration);
            this._tmdData.EventChangedNonMDXConfiguration += new EventHandler(this.OnEventChangedNonMDXConfiguration);
            this._tmdData.EventDragDropOver += delegate (Control e, OlapDragDropObject @do) {
                if (@do.Control is DimensionsDragableControl) {
                    OlapDragableContainer parentContainer = @do.Control.ParentContainer;
                    if (ReferenceEquals(parentContainer, this._odcItems)) {
                        return ((DimensionsDragableControl) @do.Control).OneLevelSelectCheck();
                    }
                }
                return !ReportPageBase.ContainsHierarchyCheck(this._odcItems, (IOlapDimension) @do.MetadataObject);
            };
            this._tmdData.EventGroupCountChanged += new EventHandler(this._StateUpdate);
            this._tmdData.EventLockControls += new EventHandlerLockControls(this._LockControls);
            this._tmdData.OdcLevels.EventDragableControlAction += new EventHandler<EventArgsDragableControlAction>(this.OnEventDragableControlAction);
            this._otmTreeMap.Dock = DockStyle.Fill;
            this._otmTreeMap.Location = new Point(0x9a, 90);
            this._otmTreeMap.Name = "_otmTreeMap";
            this._otmTreeMap.Size = new Size(200, 200);
            this._otmTreeMap.TabIndex = 12;
            this._otmTreeMap.EventAction += new EventHandlerOlapTreeMapAction(this.AdvancedTreeMap_EventAction);
            this._otmTreeMap.EventControlRequired += delegate (object e, EventArgsControlRequired @do) {
                OlapDragableXmlControl control = this.DragableControlFindByLevel(this._tmdData.OdcLevels, @do.Level);
                if (control is RowsColumnsDragableControl) {
                    @do.ControlType = ControlType.Function;
                } else if (control is SetDragableControl) {
                    @do.ControlType = ControlType.Sets;
                } else {
                    @do.ControlType = ControlType.Unknown;
                }
            };
            this._otmTreeMap.EventDragDropAction += delegate (LabelControl e, LabelAction @do, DragEventArgs @in) {
                LabelAction action = @do;
                if (action != LabelAction.Over) {
                    if (action != LabelAction.Leave) {
                        if (action != LabelAction.Drop) {
                            return;
                        }
                        this._tmdData.OdcLevels.DragDropPerform(@in);
                    } else {
                        this._tmdData.OdcLevels.DragLeavePerform();
                    }
                } else {
                    this._tmdData.OdcLevels.DragOverPerform(@in);
                }
            };
            base.Controls.Add(this._otmTreeMap);
            base.Controls.Add(this._scGrid);
            base.Controls.Add(this._pnlSelectionParameters);
            base.Controls.Add(this._tcFunctions);
            base.Name = "DesignerPage";
            base.Size = new Size(600, 600);
            this._pnlSelectionParameters.EndInit();
            this._pnlSelectionParameters.ResumeLayout(false);
            this._gcSelection.EndInit();
            this._gcSelection.ResumeLayout(false);
            this._odcItems.EndInit();
            this._pnlParameters.EndInit();
            this._pnlParameters.ResumeLayout(false);
            this._tcFunctions.EndInit();
            this._tcFunctions.ResumeLayout(false);
            this._tpData.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        private void InitializeManageToolStripItemsCreateItem(string resourceId, BarSubItem subItem, object action, BarButtonStyle style, MenuImage image) {
            this.InitializeManageToolStripItemsCreateItem(resourceId, subItem, action, style, false, image);
        }

        private void InitializeManageToolStripItemsCreateItem(string resourceId, BarSubItem subItem, object action, BarButtonStyle style, bool beginGroup, MenuImage image) {
            AdvancedBarButtonItem item = base.BarManagerHolder.AdvancedBarButtonItemCreate();
            item.ResourceID = resourceId;
            item.ButtonStyle = style;
            if (image != MenuImage.None) {
                // The MenuImage value is used as an index into _images, so the enum order must
                // match the image order.
                item.Glyph = _images[(int) image];
            }
            subItem.AddItem(item).BeginGroup = beginGroup;
            // The action key links the menu item to Actions, so calls such as
            // Actions.Enable("Highlight") reach it.
            this.Actions.Add(new FormsFramework.Common.Actions.Action(action, new ActionItemBarItem(item)));
        }

        private void InitializeManageToolStripItems() {
            this._lmi = base.BarManagerHolder.AdvancedBarSubItemCreate();
            this._lmi.ResourceID = "TreeMapPage_Menu_TreeMap";
            this.InitializeManageToolStripItemsCreateItem("TreeMapPage_Menu_EmptyItemsHide", this._lmi, ACTION_TREEMAP_EMPTY_ITEMS_HIDE, BarButtonStyle.Check, MenuImage.None);
            // Only the label depends on daAdvancedNavigation; both labels share the "Highlight"
            // action.
            this.InitializeManageToolStripItemsCreateItem((base.MideLia.AllowedActions & DesignerAction.daAdvancedNavigation) == DesignerAction.daAdvancedNavigation ? "TreeMapPage_Menu_TreeMapHighlight" : "TreeMapPage_Menu_TreeMapHighlightView", this._lmi, "Highlight", BarButtonStyle.Default, true, MenuImage.Highlight);
            this.InitializeManageToolStripItemsCreateItem("TreeMapPage_Menu_TreeMapFormatting", this._lmi, "Format", BarButtonStyle.Default, MenuImage.Format);
            this.InitializeManageToolStripItemsCreateItem("TreeMapPage_Menu_TreeMapExportPNG", this._lmi, "ExportPNG", BarButtonStyle.Default, true, MenuImage.ExportPng);
            this.InitializeManageToolStripItemsCreateItem("TreeMapPage_Menu_TreeMapPrint", this._lmi, "Print", BarButtonStyle.Default, true, MenuImage.Print);
        }

        private void InitializeViewToolStripItems() {
            string id = "TreeMapPage_Menu_ViewAllShow";
            this.InitializeManageToolStripItemsCreateItem(id, this._lmiView, ACTION_VIEV_ALL_SHOW, BarButtonStyle.Default, MenuImage.None);
            this.InitializeManageToolStripItemsCreateItem("TreeMapPage_Menu_ViewAllHide", this._lmiView, ACTION_VIEV_ALL_HIDE, BarButtonStyle.Default, MenuImage.None);
            this.InitializeManageToolStripItemsCreateItem("TreeMapPage_Menu_ViewItems", this._lmiView, "Items", BarButtonStyle.Check, true, MenuImage.None);
            this.InitializeManageToolStripItemsCreateItem("TreeMapPage_Menu_ViewParameters", this._lmiView, "Parameters", BarButtonStyle.Check, MenuImage.None);
            this.InitializeManageToolStripItemsCreateItem("TreeMapPage_Menu_ViewData", this._lmiView, "RowsColumns", BarButtonStyle.Check, MenuImage.None);
        }

        /// <summary>
        /// Returns the control to add to _odcItems, or null to refuse the drop.
        /// </summary>
        private OlapDragableControl _odcItems_EventDragDrop(OlapDragDropObject value) {
            if (value.Control is DimensionsDragableControl) {
                return value.Control;
            }
            if (value.Control is SetDragableControl) {
                // Every control of the set's hierarchy, the set's own control included, leaves its
                // current container before the set is returned.
                if (value.Control.ParentContainer != null) {
                    IOlapHierarchy hierarchy = (IOlapHierarchy) value.Control.Item;
                    foreach (OlapDragableControl item in value.Control.ParentContainer.ItemControls) {
                        if (((IOlapHierarchy) item.Item).Hierarchy == hierarchy.Hierarchy) {
                            value.Control.ParentContainer.DragableControlRemove(item, false);
                        }
                    }
                    this._tmdData.StateUpdate();
                }
                return value.Control;
            }
            if (value.Control is RowsColumnsDragableControl) {
                // A row/column control is not moved. A new dimensions control takes its primary
                // item and XmlConfiguration, and the controls of that hierarchy are cleared from
                // the source container.
                RowsColumnsDragableControl control2 = (RowsColumnsDragableControl) value.Control;
                DimensionsDragableControl control = this.DimensionsDragableControlCreate(control2.PrimaryItem);
                control.XmlConfiguration = control2.XmlConfiguration;
                IOlapHierarchy hierarchy2 = (IOlapHierarchy) control2.Item;
                foreach (OlapDragableControl control3 in control2.ParentContainer.ItemControls) {
                    if (((IOlapHierarchy) control3.Item).Hierarchy == hierarchy2.Hierarchy) {
                        control2.ParentContainer.DragableControlRemove(control3, false);
                    }
                }
                this._tmdData.StateUpdate();
                return control;
            }
            if (value.MetadataObject is OlapSetObjectBase) {
                return this.SetDragableControlCreate(value.MetadataObject);
            }
            // Metadata that is not a set must resolve to a hierarchy, and a null result refuses
            // the drop.
            OlapMetadataObjectBase hierarchy3 = ReportPageBase.OlapMetadataObjectSink(this.OlapHierarchyFindAny(value.MetadataObject));
            if (hierarchy3 == null) {
                return null;
            }
            return this.DimensionsDragableControlCreate(hierarchy3);
        }

        private void _odcItems_EventObjectAdded(OlapDragableContainer sender, OlapDragableControl e) {
            if (e is DimensionsDragableControl) {
                DimensionsDragableControl control = (DimensionsDragableControl) e;
                if (control.XmlConfiguration == null) {
                    // These handlers are detached while SelectionShow runs, so its changes to a
                    // control without configuration do not raise configuration updates for the
                    // page.
                    this._odcItems.EventChangedConfiguration -= new EventHandler(this.OnEventChangedConfiguration);
                    this._odcItems.EventChangedNonMDXConfiguration -= new EventHandler(this.OnEventChangedNonMDXConfiguration);
                    control.SelectionShow();
                    this._odcItems.EventChangedConfiguration += new EventHandler(this.OnEventChangedConfiguration);
                    this._odcItems.EventChangedNonMDXConfiguration += new EventHandler(this.OnEventChangedNonMDXConfiguration);
                }
            } else if ((e is SetDragableControl) && (e.ParentContainerOld == this._tmdData.OdcLevels)) {
                // A set leaving the levels area loses its level binding.
                SetDragableControl control2 = (SetDragableControl) e;
                control2.CanLevels = false;
                control2.Level = null;
            }
        }

        /// <summary>
        /// Returns null when no handler is registered under EventControlRequired.
        /// </summary>
        private object OlapCaptionsRequired(object e, CaptionsRequest a, string u) => 
            (base.Events[EventControlRequired] != null) ? ((EventHandlerCaptionsRequired) base.Events[EventControlRequired])(e, a, u) : null;

        /// <summary>
        /// One lock call covers all five drop areas together.
        /// </summary>
        private void _LockControls(object sender, bool e) {
            this._odcItems.Lock(e);
            this._tmpParameters.OdcColor.Lock(e);
            this._tmpParameters.OdcSize.Lock(e);
            this._tmpParameters.OdcText.Lock(e);
            this._tmdData.OdcLevels.Lock(e);
        }

        private void _StateUpdate(object sender, EventArgs e) {
            // The map is rebuilt only when auto-update or actual is set, but UpdateDone is
            // reported either way.
            if (this.IsAutoUpdate || this.IsActual) {
                this._otmTreeMap.DataInit(null, this._tmpParameters.Gradient, null, null, null, null, null, null, this._tmdData.GroupCount, null, null, false);
            }
            ((IUpdatable) this).UpdateDone(false);
        }
    }
}
