using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using FormsFramework;
using FormsFramework.Windows.Forms;
using FormsFramework.Common;
using FormsFramework.Common.Actions;

using OlapFramework;
using OlapFramework.Data;
using OlapFramework.Olap.Metadata.OlapInterfaces;
using LorsaZo.Windows.Forms.ReportDesigner.Interface;
using OlapFramework.Olap.Metadata;

using OlapFormsFramework;
using OlapFormsFramework.Common;
using OlapFormsFramework.Common.EventArguments;
using OlapFormsFramework.Windows.Forms;

using LorsaZo.Windows.Forms;
using LorsaZo.Windows.Forms.Scatter;

namespace LorsaZo.Windows.Forms.ReportDesigner
{
    public partial class ScatterPage
    {

        /// <summary>
        /// Docking resolves in reverse add order, so the chart, added first, fills whatever the
        /// pages bar, tab control and splitter leave. Change handlers are detached around
        /// SelectionShow so picking members raises no reload. A full repaint reuses the cached
        /// stream only when it is still current.
        /// </summary>
        private void InitializeComponent()
        {
            this.scatterSelection = new ScatterSelectionUC();
            this.tabContent = new FormsFramework.Windows.Forms.AdvancedTabControl();
            this.pageScatterParameters = new FormsFramework.Windows.Forms.AdvancedTabPage();
            this.pageScatter = new FormsFramework.Windows.Forms.AdvancedTabPage();
            this.containerSplitPanel = new FormsFramework.Windows.Forms.AdvancedPanel();
            this.containerColor = new FormsFramework.Windows.Forms.AdvancedGroupControl();
            this.containerRowsColumns = new OlapFormsFramework.Windows.Forms.OlapDragableContainer();
            this.containerPages = new FormsFramework.Windows.Forms.AdvancedGroupControl();
            this.containerPages2 = new OlapFormsFramework.Windows.Forms.OlapDragableContainer();
            this.splitter1 = new DevExpress.XtraEditors.SplitterControl();
            this.splitter2 = new DevExpress.XtraEditors.SplitterControl();
            this.containerSplitPanel2 = new FormsFramework.Windows.Forms.AdvancedPanel();
            this.scatterParameters = new LorsaZo.Windows.Forms.Scatter.ScatterParametersUC();
            this.scatter = new LorsaZo.Windows.Forms.Scatter.ScatterUC();
            this.scatterPages = new LorsaZo.Windows.Forms.Scatter.ScatterPagesPlayUC(this.scatter);
            this.splitterMain = new DevExpress.XtraEditors.SplitterControl();
            ((System.ComponentModel.ISupportInitialize)(this.containerSplitPanel)).BeginInit();
            this.containerSplitPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.containerColor)).BeginInit();
            this.containerColor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.containerPages)).BeginInit();
            this.containerPages.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.containerRowsColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.containerPages2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.containerSplitPanel2)).BeginInit();
            this.containerSplitPanel2.SuspendLayout();
            this.scatterPages.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabContent)).BeginInit();
            this.tabContent.SuspendLayout();
            this.pageScatterParameters.SuspendLayout();
            this.pageScatter.SuspendLayout();
            this.scatterSelection.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabContent
            // 
            this.tabContent.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.tabContent.BorderStylePage = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.tabContent.Controls.Add(this.pageScatterParameters);
            this.tabContent.Dock = System.Windows.Forms.DockStyle.Left;
            this.tabContent.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Bottom;
            this.tabContent.Location = new System.Drawing.Point(0, 90);
            this.tabContent.Name = "_tcParametersSelection";
            this.tabContent.SelectedPageChanged += delegate(object e, DevExpress.XtraTab.TabPageChangedEventArgs a)
            {
                bool canShow = (a.Page == this.pageScatterParameters) && this.scatterParameters.Visible;

                this.scatterParameters.ColorHint.CanShow = canShow;
                this.scatterParameters.SizeHint.CanShow = canShow;

                this.scatter.Redraw();
            };
            this.tabContent.SelectedTabPage = this.pageScatterParameters;
            this.tabContent.ShowTabHeader = FormsFramework.TabHeaderShow.False;
            this.tabContent.Size = new System.Drawing.Size(150, 150);
            this.tabContent.TabIndex = 10;
            this.tabContent.TabPages.AddRange(new FormsFramework.Windows.Forms.AdvancedTabPage[] {
            this.pageScatterParameters,
            this.pageScatter});
            // 
            // pageScatterParameters
            // 
            this.pageScatterParameters.Controls.Add(this.containerSplitPanel);
            this.pageScatterParameters.Name = "_tpParameters";
            this.pageScatterParameters.ResourceID = "ScatterPage_TabPage_StructureCaption";
            this.pageScatterParameters.Size = new System.Drawing.Size(600, 65);
            this.pageScatterParameters.Visible = true;
            // 
            // pageScatter
            // 
            this.pageScatter.Controls.Add(this.scatterSelection);
            this.pageScatter.Name = "_tpSelection";
            this.pageScatter.ResourceID = "ScatterPage_TabPage_SelectionCaption";
            this.pageScatter.Size = new System.Drawing.Size(600, 65);
            // 
            // containerSplitPanel
            // 
            this.containerSplitPanel.Controls.Add(this.containerColor);
            this.containerSplitPanel.Controls.Add(this.splitter1);
            this.containerSplitPanel.Controls.Add(this.containerPages);
            this.containerSplitPanel.Controls.Add(this.splitter2);
            this.containerSplitPanel.Controls.Add(this.containerSplitPanel2);
            this.containerSplitPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.containerSplitPanel.Location = new System.Drawing.Point(0, 90);
            this.containerSplitPanel.Name = "_pnlSelectionParameters";
            this.containerSplitPanel.Size = new System.Drawing.Size(150, 510);
            this.containerSplitPanel.TabIndex = 10;
            this.containerSplitPanel.Text = "advancedPanel1";
            // 
            // containerColor
            // 
            this.containerColor.Controls.Add(this.containerRowsColumns);
            this.containerColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.containerColor.Location = new System.Drawing.Point(0, 0);
            this.containerColor.Name = "_gcSlice";
            this.containerColor.ResourceID = "ScatterPage_gcSelection_Text";
            this.containerColor.Size = new System.Drawing.Size(175, 210);
            this.containerColor.TabIndex = 14;
            // 
            // containerPages
            // 
            this.containerPages.Controls.Add(this.containerPages2);
            this.containerPages.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.containerPages.Location = new System.Drawing.Point(0, 0);
            this.containerPages.Name = "_gcDetails";
            this.containerPages.ResourceID = "ScatterPage_gcDetails_Text";
            this.containerPages.Size = new System.Drawing.Size(175, 90);
            this.containerPages.TabIndex = 14;
            // 
            // containerRowsColumns
            // 
            this.containerRowsColumns.AllowDrop = true;
            this.containerRowsColumns.BorderStyle = FormsFramework.AdvancedBorderStyle.NoBorder;
            this.containerRowsColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.containerRowsColumns.Horizontal = false;
            this.containerRowsColumns.Location = new System.Drawing.Point(3, 17);
            this.containerRowsColumns.Name = "_odcItems";
            this.containerRowsColumns.Size = new System.Drawing.Size(144, 258);
            this.containerRowsColumns.TabIndex = 2;
            this.containerRowsColumns.EventChangedConfiguration += new System.EventHandler(this.OnEventChangedConfiguration);
            this.containerRowsColumns.EventChangedNonMDXConfiguration += new System.EventHandler(this.OnEventChangedNonMDXConfiguration);
            this.containerRowsColumns.EventDragableControlAction += new EventHandler<EventArgsDragableControlAction>(this.OdcItems_EventDragableControlAction);
            this.containerRowsColumns.EventDragDropOver += delegate(System.Windows.Forms.Control sender, OlapDragDropObject dragDrop)
            {
                if (dragDrop.Control is RowsColumnsDragableControl && dragDrop.Control.ParentContainer != this.scatterParameters.OdcColor)
                {
                    return true;
                }
                if (dragDrop.Control is SetDragableControl)
                {
                    return true;
                }
                if (dragDrop.Control == null && dragDrop.MetadataObject != null)
                {

                    return (ControlLevelSink(dragDrop.MetadataObject) != null);
                }

                return false;
            };
            this.containerRowsColumns.EventDragDrop += this.DimensionControlGet;
            this.containerRowsColumns.EventLockControls += this.ContainersLock;
            this.containerRowsColumns.EventObjectAdded += delegate(OlapFormsFramework.Windows.Forms.OlapDragableContainer sender, OlapDragableControl dragableControl)
            {
                if (dragableControl is DimensionsDragableControl)
                {
                    DimensionsDragableControl control = (DimensionsDragableControl)dragableControl;
                    if (control.XmlConfiguration == null)
                    {
                        this.containerRowsColumns.EventChangedConfiguration -= this.OnEventChangedConfiguration;
                        this.containerRowsColumns.EventChangedNonMDXConfiguration -= this.OnEventChangedNonMDXConfiguration;
                        control.SelectionShow();
                        this.containerRowsColumns.EventChangedConfiguration += this.OnEventChangedConfiguration;
                        this.containerRowsColumns.EventChangedNonMDXConfiguration += this.OnEventChangedNonMDXConfiguration;
                    }
                }
                else if (dragableControl is SetDragableControl)
                {
                    if ((dragableControl.ParentContainerOld == this.containerPages2) 
                        || (dragableControl.ParentContainerOld == this.scatterPages.OdcPages))
                    {
                        SetDragableControl setControl = (SetDragableControl)dragableControl;
                        setControl.CanLevels = false;
                        setControl.Level = null;
                    }
                }
            };
            // 
            // containerPages2
            // 
            this.containerPages2.AllowDrop = true;
            this.containerPages2.BorderStyle = FormsFramework.AdvancedBorderStyle.NoBorder;
            this.containerPages2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.containerPages2.Horizontal = false;
            this.containerPages2.Location = new System.Drawing.Point(3, 17);
            this.containerPages2.MeasuresFormattingCanChange = false;
            this.containerPages2.Name = "_odcDetails";
            this.containerPages2.Size = new System.Drawing.Size(144, 258);
            this.containerPages2.TabIndex = 2;
            this.containerPages2.EventChangedConfiguration += new System.EventHandler(this.OnEventChangedConfiguration);
            this.containerPages2.EventChangedNonMDXConfiguration += new System.EventHandler(this.OnEventChangedNonMDXConfiguration);
            this.containerPages2.EventDragableControlAction += new EventHandler<EventArgsDragableControlAction>(this.OnEventDragableControlAction);
            this.containerPages2.EventDragDropOver += this.DimensionDropAllowed;
            this.containerPages2.EventDragDrop += delegate(OlapDragDropObject dragDrop)
            {
                if (dragDrop.Control is DimensionsDragableControl)
                {
                    DimensionsDragableControl control = (DimensionsDragableControl)dragDrop.Control;
                    RowsColumnsDragableControl rcControl = this.RowsColumnsDragableControlCreate(control.PrimaryItem);

                    rcControl.XmlConfiguration = control.XmlConfiguration;
                    control.ParentContainer.DragableControlRemove(dragDrop.Control, false);
                    return rcControl;
                }
                else if (dragDrop.Control is RowsColumnsDragableControl)
                {
                    RowsColumnsDragableControl rcControl = (RowsColumnsDragableControl)dragDrop.Control;

                    rcControl.GenerateModeSet(true);
                    return rcControl;
                }
                else if (dragDrop.Control is SetDragableControl)
                {
                    return dragDrop.Control;
                }
                else if (dragDrop.MetadataObject is OlapSetObjectBase)
                {
                    SetDragableControl setControl = this.SetDragableControlCreate(dragDrop.MetadataObject, true);

                    return setControl;
                }

                OlapMetadataObjectBase item = ControlLevelSink2(dragDrop.MetadataObject);

                if (item == null)
                {
                    return null;
                }

                return this.RowsColumnsDragableControlCreate(item);
            };
            this.containerPages2.EventLockControls += this.ContainersLock;
            this.containerPages2.EventObjectAdded += new EventHandlerObjectAdded(this.ContainerControlAdded);
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 100);
            this.splitter1.MinExtra = 100;
            this.splitter1.MinSize = 50;
            this.splitter1.Name = "_scSelectionParameters1";
            this.splitter1.Size = new System.Drawing.Size(175, 4);
            this.splitter1.TabIndex = 13;
            this.splitter1.TabStop = false;
            // 
            // splitter2
            // 
            this.splitter2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter2.Location = new System.Drawing.Point(0, 100);
            this.splitter2.MinExtra = 50;
            this.splitter2.MinSize = 180;
            this.splitter2.Name = "_scSelectionParameters2";
            this.splitter2.Size = new System.Drawing.Size(175, 4);
            this.splitter2.TabIndex = 13;
            this.splitter2.TabStop = false;
            // 
            // containerSplitPanel2
            // 
            this.containerSplitPanel2.Controls.Add(this.scatterParameters);
            this.containerSplitPanel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.containerSplitPanel2.Location = new System.Drawing.Point(0, 263);
            this.containerSplitPanel2.Name = "_pnlParameters";
            this.containerSplitPanel2.MinimumSize = new System.Drawing.Size(0, 180);
            this.containerSplitPanel2.Size = new System.Drawing.Size(175, 180);
            this.containerSplitPanel2.TabIndex = 12;
            // 
            // scatterParameters
            // 
            this.scatterParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scatterParameters.Location = new System.Drawing.Point(3, 17);
            this.scatterParameters.Name = "_spParameters";
            this.scatterParameters.Size = new System.Drawing.Size(175, 164);
            this.scatterParameters.TabIndex = 6;
            this.scatterParameters.Text = "_spParameters";
            this.scatterParameters.EventAction += this.HandleACTIONs;
            this.scatterParameters.EventChangedConfiguration += this.OnEventChangedConfiguration;
            this.scatterParameters.EventColorAdded += this.ContainerItemMoved;
            this.scatterParameters.EventColorDragDrop += delegate(OlapDragDropObject dragDrop)
            {
                OlapMetadataObjectBase level;
                bool add;

                if ((dragDrop.Control is DimensionsDragableControl)
                    || ((dragDrop.Control is RowsColumnsDragableControl) && (dragDrop.Control.ParentContainer != this.containerPages2)))
                {
                    OlapDragableContainer container = dragDrop.Control.ParentContainer;
                    if ((container != null) && (container != this.containerPages2))
                    {
                        container.DragableControlRemove(dragDrop.Control, false);
                    }

                    level = OlapMetadataObjectSink(dragDrop.Control.Item);
                    if (!ContainsHierarchyCheck(this.containerPages2, (IOlapDimension)level))
                    {
                        RowsColumnsDragableControl rcControl = this.RowsColumnsDragableControlCreate(level);
                        rcControl.XmlConfiguration = ((OlapDragableXmlControl)dragDrop.Control).XmlConfiguration;
                        this.containerPages2.DragableControlAdd(rcControl, false);
                    }
                }
                else if (dragDrop.Control is SetDragableControl)
                {
                    OlapDragableContainer container = dragDrop.Control.ParentContainer;
                    if ((container != null) && (container != this.containerPages2))
                    {
                        container.DragableControlRemove(dragDrop.Control, false);
                    }

                    SetDragableControl setControl = (SetDragableControl)dragDrop.Control;
                    level = setControl.Level;
                    if (level == null)
                    {
                        OlapSetObjectBase setObject = (OlapSetObjectBase)setControl.Item;
                        SetDragableControlAdded(this, setControl, setObject.Levels);
                        level = setControl.Level;
                    }
                    if (!ContainsHierarchyCheck(this.containerPages2, (IOlapDimension)level))
                    {
                        this.containerPages2.DragableControlAdd(setControl, false);
                    }
                }
                else if (dragDrop.MetadataObject is OlapSetObjectBase)
                {
                    level = SetLevelCorrect(dragDrop.MetadataObject, out add);
                    if (add)
                    {
                        OlapSetObjectBase setObject = (OlapSetObjectBase)dragDrop.MetadataObject;
                        SetDragableControl setControl = this.SetDragableControlCreate(setObject);
                        SetDragableControlAdded(this, setControl, setObject.Levels);
                        this.containerPages2.DragableControlAdd(setControl, false);
                        level = setControl.Level;
                    }
                }
                else
                {
                    level = DimensionLevelCorrect(dragDrop.MetadataObject, out add);
                    if (add)
                    {
                        this.containerPages2.DragableControlAdd(this.RowsColumnsDragableControlCreate(level), false);
                    }
                }

                RowsColumnsDragableControl colorControl = new RowsColumnsDragableControl(level, this.Configuration.XmlDocument.DocumentElement, this.CalculatedMembers, true, false);
                colorControl.CanUseSlice = colorControl.CanDrag = colorControl.CanClose = this.CanChangeStructure;
                return colorControl;
            };
            this.scatterParameters.EventColorDragDropOver += delegate(System.Windows.Forms.Control sender, OlapDragDropObject dragDrop)
            {
                OlapDragableContainer container = sender as OlapDragableContainer;

                if ((container != null) && (dragDrop.MetadataObject != null))
                {
                    if (dragDrop.Control is RowsColumnsDragableControl)
                    {
                        return !ContainsHierarchy(container, (IOlapHierarchy)dragDrop.Control.Item);
                    }
                    if (dragDrop.Control is DimensionsDragableControl)
                    {
                        return !ContainsHierarchy(container, (IOlapHierarchy)dragDrop.Control.Item)
                            && ((DimensionsDragableControl)dragDrop.Control).OneLevelSelectCheck();
                    }
                    if (dragDrop.Control is SetDragableControl)
                    {
                        return !ContainsHierarchy(container, (IOlapHierarchy)dragDrop.Control.Item)
                            && ((((SetDragableControl)dragDrop.Control).Level != null)
                                || (((OlapSetObjectBase)dragDrop.Control.Item).Levels.Count == 1));
                    }

                    bool add;
                    OlapMetadataObjectBase level = (dragDrop.MetadataObject is OlapSetObjectBase)
                        ? SetLevelCorrect(dragDrop.MetadataObject, out add)
                        : DimensionLevelCorrect(dragDrop.MetadataObject, out add);

                    if (level != null)
                    {
                        return !ContainsHierarchy(container, (IOlapHierarchy)level);
                    }
                }

                return false;
            };
            this.scatterParameters.EventColorRemoved += this.ContainerItemMoved;
            this.scatterParameters.EventLockControls += new EventHandlerLockControls(ContainersLock);
            this.scatterParameters.EventNonMDXConfigurationChanged += delegate(object e, EventArgs a)
            {
                this.scatter.VisualSettingsInit(this.scatterParameters.Gradient, this.scatterParameters.MinValue, this.scatterParameters.MaxValue);
                ((IUpdatable)this).UpdateDone(false);
            };
            this.scatterParameters.EventScatterFullRepaint += delegate(object e, EventArgs a)
            {
                if ((TmpFileNameStream != null) && this.ScatterDataReusable() && this.IsActual)
                {
                    CursorSwitch(Cursors.WaitCursor);
                    try
                    {
                        this.ScatterClear();
                        TmpFileNameStream.Position = 0;
                        this.DataApply(XMLAResultParser.ScatterDataGet(new System.Xml.XmlTextReader(TmpFileNameStream), DragedLevelsGet(), MeasureIDsGet(), ColorLevelGet()));
                        ((IUpdatable)this).UpdateDone(true);
                    }
                    finally
                    {
                        CursorRestore();
                    }
                }
                else
                {
                    OnEventChangedConfiguration(e, a);
                }
            };
            // 
            // scatterSelection
            // 
            this.scatterSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scatterSelection.Location = new System.Drawing.Point(3, 17);
            this.scatterSelection.Name = "_sScatterSelection";
            this.scatterSelection.Size = new System.Drawing.Size(175, 164);
            this.scatterSelection.TabIndex = 6;
            this.scatterSelection.Text = "_sScatterSelection";
            this.scatterSelection.EventSequencingConfigChangingBegin += new EventHandler(this.EventsDisableHandler);
            this.scatterSelection.EventSequencingConfigChangingEnd += new EventHandler(this.EventsEnableHandler);
            // 
            // scatterPages
            // 
            this.scatterPages.Dock = System.Windows.Forms.DockStyle.Top;
            this.scatterPages.Location = new System.Drawing.Point(0, 0);
            this.scatterPages.Name = "_sppScatterPages";
            this.scatterPages.Size = new System.Drawing.Size(600, 62);
            this.scatterPages.TabIndex = 6;
            this.scatterPages.Text = "_sppScatterPages";
            this.scatterPages.EventChangedConfiguration += new System.EventHandler(this.OnEventChangedConfiguration);
            this.scatterPages.EventChangedNonMDXConfiguration += new System.EventHandler(this.OnEventChangedNonMDXConfiguration);
            this.scatterPages.EventDragDropOver += delegate(System.Windows.Forms.Control e, OlapDragDropObject dragDrop)
            {
                if ((dragDrop.Control is RowsColumnsDragableControl) && !object.ReferenceEquals(dragDrop.Control.ParentContainer, this.scatterParameters.OdcColor))
                {
                    return true;
                }

                if (dragDrop.Control is DimensionsDragableControl)
                {
                    return ((DimensionsDragableControl)dragDrop.Control).OneLevelSelectCheck();
                }

                if (dragDrop.Control is SetDragableControl)
                {
                    return true;
                }

                return !ContainsHierarchyCheck(this.containerRowsColumns, (IOlapDimension)dragDrop.MetadataObject)
                    && !ContainsHierarchyCheck(this.containerPages2, (IOlapDimension)dragDrop.MetadataObject);
            };
            this.scatterPages.EventLockControls += new EventHandlerLockControls(ContainersLock);
            this.scatterPages.EventSequencingConfigChangingBegin += new EventHandler(this.EventsDisableHandler);
            this.scatterPages.EventSequencingConfigChangingEnd += new EventHandler(this.EventsEnableHandler);
            this.scatterPages.OdcPages.EventDragableControlAction += new EventHandler<EventArgsDragableControlAction>(this.OnEventDragableControlAction);
            // 
            // scatter
            // 
            this.scatter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scatter.Location = new System.Drawing.Point(154, 90);
            this.scatter.Name = "_sScatterUC";
            this.scatter.Size = new System.Drawing.Size(200, 200);
            this.scatter.TabIndex = 12;
            this.scatter.EventAction += this.HandleACTIONs;
            this.scatter.EventConfigurationChanged += this.OnEventChangedConfiguration;
            this.scatter.EventControlRequired += delegate(object sender, EventArgsControlRequired pea)
            {
                OlapDragableContainer container = this.containerPages2;
                OlapDragableXmlControl control = DragableXmlControlGet(container, pea.Level);

                if (control is RowsColumnsDragableControl)
                {
                    pea.ControlType = OlapFormsFramework.ControlType.ctHierarchy;
                }
                else if (control is SetDragableControl)
                {
                    pea.ControlType = OlapFormsFramework.ControlType.ctSet;
                }
                else
                {
                    pea.ControlType = OlapFormsFramework.ControlType.ctNone;
                }
            };
            this.scatter.EventDragableObjectAdded += delegate(object sender, EventArgs pea) { this.scatterParameters.StateUpdate(); };
            this.scatter.EventLockControls += new EventHandlerLockControls(ContainersLock);
            // 
            // splitterMain
            // 
            this.splitterMain.Location = new System.Drawing.Point(150, 90);
            this.splitterMain.MinExtra = 200;
            this.splitterMain.MinSize = 140;
            this.splitterMain.Name = "_scGrid";
            this.splitterMain.Size = new System.Drawing.Size(4, 510);
            this.splitterMain.TabIndex = 11;
            this.splitterMain.TabStop = false;
            // 
            // ScatterPage
            // 
            this.Controls.Add(this.scatter);
            this.Controls.Add(this.splitterMain);
            this.Controls.Add(this.tabContent);
            this.Controls.Add(this.scatterPages);
            this.Name = "ScatterPage";
            this.Size = new System.Drawing.Size(600, 600);
            ((System.ComponentModel.ISupportInitialize)(this.containerSplitPanel)).EndInit();
            this.containerSplitPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.containerPages)).EndInit();
            this.containerPages.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.containerColor)).EndInit();
            this.containerColor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.containerPages2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.containerRowsColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.containerSplitPanel2)).EndInit();
            this.containerSplitPanel2.ResumeLayout(false);
            this.scatterPages.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabContent)).EndInit();
            this.scatterSelection.ResumeLayout(false);
            this.tabContent.ResumeLayout(false);
            this.pageScatterParameters.ResumeLayout(false);
            this.pageScatter.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
