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
        private ScatterSelectionUC _sScatterSelection;
        private AdvancedTabControl _tcParametersSelection;
        private AdvancedTabPage _tpParameters;
        private AdvancedTabPage _tpSelection;
        private AdvancedPanel _pnlSelectionParameters;
        private OlapDragableContainer _odcItems;
        private ScatterParametersUC _spParameters;
        private ScatterUC _sScatterUC;
        private OlapDragableContainer _odcDetails;
        private Splitter _scSelectionParameters1;
        private AdvancedPanel _pnlParameters;
        private Splitter _scSelectionParameters2;
        private Splitter _scGrid;

        /// <summary>
        /// Docking resolves in reverse add order, so the chart, added first, fills whatever the
        /// pages bar, tab control and splitter leave. Change handlers are detached around
        /// SelectionShow so picking members raises no reload. A full repaint reuses the cached
        /// stream only when it is still current.
        /// </summary>
        private void InitializeComponent()
        {
            this._sScatterSelection = new ScatterSelectionUC();
            this._tcParametersSelection = new FormsFramework.Windows.Forms.AdvancedTabControl();
            this._tpParameters = new FormsFramework.Windows.Forms.AdvancedTabPage();
            this._tpSelection = new FormsFramework.Windows.Forms.AdvancedTabPage();
            this._pnlSelectionParameters = new FormsFramework.Windows.Forms.AdvancedPanel();
            this._gcSlice = new FormsFramework.Windows.Forms.AdvancedGroupControl();
            this._odcItems = new OlapFormsFramework.Windows.Forms.OlapDragableContainer();
            this._gcDetails = new FormsFramework.Windows.Forms.AdvancedGroupControl();
            this._odcDetails = new OlapFormsFramework.Windows.Forms.OlapDragableContainer();
            this._scSelectionParameters1 = new DevExpress.XtraEditors.SplitterControl();
            this._scSelectionParameters2 = new DevExpress.XtraEditors.SplitterControl();
            this._pnlParameters = new FormsFramework.Windows.Forms.AdvancedPanel();
            this._spParameters = new LorsaZo.Windows.Forms.Scatter.ScatterParametersUC();
            this._sScatterUC = new LorsaZo.Windows.Forms.Scatter.ScatterUC();
            this._sppScatterPages = new LorsaZo.Windows.Forms.Scatter.ScatterPagesPlayUC(this._sScatterUC);
            this._scGrid = new DevExpress.XtraEditors.SplitterControl();
            ((System.ComponentModel.ISupportInitialize)(this._pnlSelectionParameters)).BeginInit();
            this._pnlSelectionParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gcSlice)).BeginInit();
            this._gcSlice.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gcDetails)).BeginInit();
            this._gcDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._odcItems)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._odcDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pnlParameters)).BeginInit();
            this._pnlParameters.SuspendLayout();
            this._sppScatterPages.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._tcParametersSelection)).BeginInit();
            this._tcParametersSelection.SuspendLayout();
            this._tpParameters.SuspendLayout();
            this._tpSelection.SuspendLayout();
            this._sScatterSelection.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tcParametersSelection
            // 
            this._tcParametersSelection.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._tcParametersSelection.BorderStylePage = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._tcParametersSelection.Controls.Add(this._tpParameters);
            this._tcParametersSelection.Dock = System.Windows.Forms.DockStyle.Left;
            this._tcParametersSelection.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Bottom;
            this._tcParametersSelection.Location = new System.Drawing.Point(0, 90);
            this._tcParametersSelection.Name = "_tcParametersSelection";
            this._tcParametersSelection.SelectedPageChanged += delegate(object e, DevExpress.XtraTab.TabPageChangedEventArgs a)
            {
                bool canShow = (a.Page == this._tpParameters) && this._spParameters.Visible;

                this._spParameters.ColorHint.CanShow = canShow;
                this._spParameters.SizeHint.CanShow = canShow;

                this._sScatterUC.Redraw();
            };
            this._tcParametersSelection.SelectedTabPage = this._tpParameters;
            this._tcParametersSelection.ShowTabHeader = FormsFramework.TabHeaderShow.Never;
            this._tcParametersSelection.Size = new System.Drawing.Size(150, 150);
            this._tcParametersSelection.TabIndex = 10;
            this._tcParametersSelection.TabPages.AddRange(new FormsFramework.Windows.Forms.AdvancedTabPage[] {
            this._tpParameters,
            this._tpSelection});
            // 
            // _tpParameters
            // 
            this._tpParameters.Controls.Add(this._pnlSelectionParameters);
            this._tpParameters.Name = "_tpParameters";
            this._tpParameters.ResourceID = "ScatterPage_TabPage_StructureCaption";
            this._tpParameters.Size = new System.Drawing.Size(600, 65);
            this._tpParameters.Visible = true;
            // 
            // _tpSelection
            // 
            this._tpSelection.Controls.Add(this._sScatterSelection);
            this._tpSelection.Name = "_tpSelection";
            this._tpSelection.ResourceID = "ScatterPage_TabPage_SelectionCaption";
            this._tpSelection.Size = new System.Drawing.Size(600, 65);
            // 
            // _pnlSelectionParameters
            // 
            this._pnlSelectionParameters.Controls.Add(this._gcSlice);
            this._pnlSelectionParameters.Controls.Add(this._scSelectionParameters1);
            this._pnlSelectionParameters.Controls.Add(this._gcDetails);
            this._pnlSelectionParameters.Controls.Add(this._scSelectionParameters2);
            this._pnlSelectionParameters.Controls.Add(this._pnlParameters);
            this._pnlSelectionParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pnlSelectionParameters.Location = new System.Drawing.Point(0, 90);
            this._pnlSelectionParameters.Name = "_pnlSelectionParameters";
            this._pnlSelectionParameters.Size = new System.Drawing.Size(150, 510);
            this._pnlSelectionParameters.TabIndex = 10;
            this._pnlSelectionParameters.Text = "advancedPanel1";
            // 
            // _gcSlice
            // 
            this._gcSlice.Controls.Add(this._odcItems);
            this._gcSlice.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gcSlice.Location = new System.Drawing.Point(0, 0);
            this._gcSlice.Name = "_gcSlice";
            this._gcSlice.ResourceID = "ScatterPage_gcSelection_Text";
            this._gcSlice.Size = new System.Drawing.Size(175, 210);
            this._gcSlice.TabIndex = 14;
            // 
            // _gcDetails
            // 
            this._gcDetails.Controls.Add(this._odcDetails);
            this._gcDetails.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._gcDetails.Location = new System.Drawing.Point(0, 0);
            this._gcDetails.Name = "_gcDetails";
            this._gcDetails.ResourceID = "ScatterPage_gcDetails_Text";
            this._gcDetails.Size = new System.Drawing.Size(175, 90);
            this._gcDetails.TabIndex = 14;
            // 
            // _odcItems
            // 
            this._odcItems.AllowDrop = true;
            this._odcItems.BorderStyle = FormsFramework.AdvancedBorderStyle.None;
            this._odcItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this._odcItems.Horizontal = false;
            this._odcItems.Location = new System.Drawing.Point(3, 17);
            this._odcItems.Name = "_odcItems";
            this._odcItems.Size = new System.Drawing.Size(144, 258);
            this._odcItems.TabIndex = 2;
            this._odcItems.EventChangedConfiguration += new System.EventHandler(this.OnEventChangedConfiguration);
            this._odcItems.EventChangedNonMDXConfiguration += new System.EventHandler(this.OnEventChangedNonMDXConfiguration);
            this._odcItems.EventDragableControlAction += new EventHandler<EventArgsDragableControlAction>(this.OdcItems_EventDragableControlAction);
            this._odcItems.EventDragDropOver += delegate(System.Windows.Forms.Control sender, OlapDragDropObject dragDrop)
            {
                if (dragDrop.Control is RowsColumnsDragableControl && dragDrop.Control.ParentContainer != this._spParameters.OdcColor)
                {
                    return true;
                }
                if (dragDrop.Control is SetDragableControl)
                {
                    return true;
                }
                if (dragDrop.Control == null && dragDrop.MetadataObject != null)
                {

                    return (ItemsMetadataObjectGet(dragDrop.MetadataObject) != null);
                }

                return false;
            };
            this._odcItems.EventDragDrop += this._odcItems_EventDragDrop;
            this._odcItems.EventLockControls += this._odcItems_EventLockControls;
            this._odcItems.EventObjectAdded += delegate(OlapFormsFramework.Windows.Forms.OlapDragableContainer sender, OlapDragableControl dragableControl)
            {
                if (dragableControl is DimensionsDragableControl)
                {
                    DimensionsDragableControl control = (DimensionsDragableControl)dragableControl;
                    if (control.XmlConfiguration == null)
                    {
                        this._odcItems.EventChangedConfiguration -= this.OnEventChangedConfiguration;
                        this._odcItems.EventChangedNonMDXConfiguration -= this.OnEventChangedNonMDXConfiguration;
                        control.SelectionShow();
                        this._odcItems.EventChangedConfiguration += this.OnEventChangedConfiguration;
                        this._odcItems.EventChangedNonMDXConfiguration += this.OnEventChangedNonMDXConfiguration;
                    }
                }
                else if (dragableControl is SetDragableControl)
                {
                    if ((dragableControl.ParentContainerOld == this._odcDetails) 
                        || (dragableControl.ParentContainerOld == this._sppScatterPages.OdcPages))
                    {
                        SetDragableControl setControl = (SetDragableControl)dragableControl;
                        setControl.CanLevels = false;
                        setControl.Level = null;
                    }
                }
            };
            // 
            // _odcDetails
            // 
            this._odcDetails.AllowDrop = true;
            this._odcDetails.BorderStyle = FormsFramework.AdvancedBorderStyle.None;
            this._odcDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this._odcDetails.Horizontal = false;
            this._odcDetails.Location = new System.Drawing.Point(3, 17);
            this._odcDetails.MeasuresFormattingCanChange = false;
            this._odcDetails.Name = "_odcDetails";
            this._odcDetails.Size = new System.Drawing.Size(144, 258);
            this._odcDetails.TabIndex = 2;
            this._odcDetails.EventChangedConfiguration += new System.EventHandler(this.OnEventChangedConfiguration);
            this._odcDetails.EventChangedNonMDXConfiguration += new System.EventHandler(this.OnEventChangedNonMDXConfiguration);
            this._odcDetails.EventDragableControlAction += new EventHandler<EventArgsDragableControlAction>(this.OnEventDragableControlAction);
            this._odcDetails.EventDragDropOver += this._odcDetails_EventDragDropOver;
            this._odcDetails.EventDragDrop += delegate(OlapDragDropObject dragDrop)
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

                OlapMetadataObjectBase item = DetailsMetadataObjectGet(dragDrop.MetadataObject);

                if (item == null)
                {
                    return null;
                }

                return this.RowsColumnsDragableControlCreate(item);
            };
            this._odcDetails.EventLockControls += this._odcItems_EventLockControls;
            this._odcDetails.EventObjectAdded += new EventHandlerObjectAdded(this._odcDetails_EventObjectAdded);
            // 
            // _scSelectionParameters1
            // 
            this._scSelectionParameters1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._scSelectionParameters1.Location = new System.Drawing.Point(0, 100);
            this._scSelectionParameters1.MinExtra = 100;
            this._scSelectionParameters1.MinSize = 50;
            this._scSelectionParameters1.Name = "_scSelectionParameters1";
            this._scSelectionParameters1.Size = new System.Drawing.Size(175, 4);
            this._scSelectionParameters1.TabIndex = 13;
            this._scSelectionParameters1.TabStop = false;
            // 
            // _scSelectionParameters2
            // 
            this._scSelectionParameters2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._scSelectionParameters2.Location = new System.Drawing.Point(0, 100);
            this._scSelectionParameters2.MinExtra = 50;
            this._scSelectionParameters2.MinSize = 180;
            this._scSelectionParameters2.Name = "_scSelectionParameters2";
            this._scSelectionParameters2.Size = new System.Drawing.Size(175, 4);
            this._scSelectionParameters2.TabIndex = 13;
            this._scSelectionParameters2.TabStop = false;
            // 
            // _pnlParameters
            // 
            this._pnlParameters.Controls.Add(this._spParameters);
            this._pnlParameters.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._pnlParameters.Location = new System.Drawing.Point(0, 263);
            this._pnlParameters.Name = "_pnlParameters";
            this._pnlParameters.MinimumSize = new System.Drawing.Size(0, 180);
            this._pnlParameters.Size = new System.Drawing.Size(175, 180);
            this._pnlParameters.TabIndex = 12;
            // 
            // _spParameters
            // 
            this._spParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this._spParameters.Location = new System.Drawing.Point(3, 17);
            this._spParameters.Name = "_spParameters";
            this._spParameters.Size = new System.Drawing.Size(175, 164);
            this._spParameters.TabIndex = 6;
            this._spParameters.Text = "_spParameters";
            this._spParameters.EventAction += this.OnEventScatterAction;
            this._spParameters.EventChangedConfiguration += this.OnEventChangedConfiguration;
            this._spParameters.EventColorAdded += this._spParameters_EventColorChanged;
            this._spParameters.EventColorDragDrop += delegate(OlapDragDropObject dragDrop)
            {
                OlapMetadataObjectBase level;
                bool add;

                if ((dragDrop.Control is DimensionsDragableControl)
                    || ((dragDrop.Control is RowsColumnsDragableControl) && (dragDrop.Control.ParentContainer != this._odcDetails)))
                {
                    OlapDragableContainer container = dragDrop.Control.ParentContainer;
                    if ((container != null) && (container != this._odcDetails))
                    {
                        container.DragableControlRemove(dragDrop.Control, false);
                    }

                    level = OlapMetadataObjectSink(dragDrop.Control.Item);
                    if (!ContainsHierarchyCheck(this._odcDetails, (IOlapDimension)level))
                    {
                        RowsColumnsDragableControl rcControl = this.RowsColumnsDragableControlCreate(level);
                        rcControl.XmlConfiguration = ((OlapDragableXmlControl)dragDrop.Control).XmlConfiguration;
                        this._odcDetails.DragableControlAdd(rcControl, false);
                    }
                }
                else if (dragDrop.Control is SetDragableControl)
                {
                    OlapDragableContainer container = dragDrop.Control.ParentContainer;
                    if ((container != null) && (container != this._odcDetails))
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
                    if (!ContainsHierarchyCheck(this._odcDetails, (IOlapDimension)level))
                    {
                        this._odcDetails.DragableControlAdd(setControl, false);
                    }
                }
                else if (dragDrop.MetadataObject is OlapSetObjectBase)
                {
                    level = ColorSetMetadataLevelGet(dragDrop.MetadataObject, out add);
                    if (add)
                    {
                        OlapSetObjectBase setObject = (OlapSetObjectBase)dragDrop.MetadataObject;
                        SetDragableControl setControl = this.SetDragableControlCreate(setObject);
                        SetDragableControlAdded(this, setControl, setObject.Levels);
                        this._odcDetails.DragableControlAdd(setControl, false);
                        level = setControl.Level;
                    }
                }
                else
                {
                    level = ColorMetadataLevelGet(dragDrop.MetadataObject, out add);
                    if (add)
                    {
                        this._odcDetails.DragableControlAdd(this.RowsColumnsDragableControlCreate(level), false);
                    }
                }

                RowsColumnsDragableControl colorControl = new RowsColumnsDragableControl(level, this.Configuration.XmlDocument.DocumentElement, this.CalculatedMembers, true, false);
                colorControl.CanUseSlice = colorControl.CanDrag = colorControl.CanClose = this.CanChangeStructure;
                return colorControl;
            };
            this._spParameters.EventColorDragDropOver += delegate(System.Windows.Forms.Control sender, OlapDragDropObject dragDrop)
            {
                OlapDragableContainer container = sender as OlapDragableContainer;

                if ((container != null) && (dragDrop.MetadataObject != null))
                {
                    if (dragDrop.Control is RowsColumnsDragableControl)
                    {
                        return !HierarchyContainsCheck(container, (IOlapHierarchy)dragDrop.Control.Item);
                    }
                    if (dragDrop.Control is DimensionsDragableControl)
                    {
                        return !HierarchyContainsCheck(container, (IOlapHierarchy)dragDrop.Control.Item)
                            && ((DimensionsDragableControl)dragDrop.Control).OneLevelSelectCheck();
                    }
                    if (dragDrop.Control is SetDragableControl)
                    {
                        return !HierarchyContainsCheck(container, (IOlapHierarchy)dragDrop.Control.Item)
                            && ((((SetDragableControl)dragDrop.Control).Level != null)
                                || (((OlapSetObjectBase)dragDrop.Control.Item).Levels.Count == 1));
                    }

                    bool add;
                    OlapMetadataObjectBase level = (dragDrop.MetadataObject is OlapSetObjectBase)
                        ? ColorSetMetadataLevelGet(dragDrop.MetadataObject, out add)
                        : ColorMetadataLevelGet(dragDrop.MetadataObject, out add);

                    if (level != null)
                    {
                        return !HierarchyContainsCheck(container, (IOlapHierarchy)level);
                    }
                }

                return false;
            };
            this._spParameters.EventColorRemoved += this._spParameters_EventColorChanged;
            this._spParameters.EventLockControls += new EventHandlerLockControls(_odcItems_EventLockControls);
            this._spParameters.EventNonMDXConfigurationChanged += delegate(object e, EventArgs a)
            {
                this._sScatterUC.VisualSettingsInit(this._spParameters.Gradient, this._spParameters.MinValue, this._spParameters.MaxValue);
                UpdateDone(false);
            };
            this._spParameters.EventScatterFullRepaint += delegate(object e, EventArgs a)
            {
                if ((TmpFileNameStream != null) && this.ScatterDataReusable() && this.IsActual)
                {
                    CursorSwitch(Cursors.WaitCursor);
                    try
                    {
                        this.ScatterClear();
                        TmpFileNameStream.Position = 0;
                        this.ScatterDataSet(XMLAResultParser.ScatterDataGet(new System.Xml.XmlTextReader(TmpFileNameStream), DragedLevelsGet(), DetailLevelsGet(), ColorLevelGet()));
                        UpdateDone(true);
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
            // _sScatterSelection
            // 
            this._sScatterSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this._sScatterSelection.Location = new System.Drawing.Point(3, 17);
            this._sScatterSelection.Name = "_sScatterSelection";
            this._sScatterSelection.Size = new System.Drawing.Size(175, 164);
            this._sScatterSelection.TabIndex = 6;
            this._sScatterSelection.Text = "_sScatterSelection";
            this._sScatterSelection.EventSequencingConfigChangingBegin += new EventHandler(this.OnEventSequencingConfigChangingBegin);
            this._sScatterSelection.EventSequencingConfigChangingEnd += new EventHandler(this.OnEventSequencingConfigChangingEnd);
            // 
            // _sppScatterPages
            // 
            this._sppScatterPages.Dock = System.Windows.Forms.DockStyle.Top;
            this._sppScatterPages.Location = new System.Drawing.Point(0, 0);
            this._sppScatterPages.Name = "_sppScatterPages";
            this._sppScatterPages.Size = new System.Drawing.Size(600, 62);
            this._sppScatterPages.TabIndex = 6;
            this._sppScatterPages.Text = "_sppScatterPages";
            this._sppScatterPages.EventChangedConfiguration += new System.EventHandler(this.OnEventChangedConfiguration);
            this._sppScatterPages.EventChangedNonMDXConfiguration += new System.EventHandler(this.OnEventChangedNonMDXConfiguration);
            this._sppScatterPages.EventDragDropOver += delegate(System.Windows.Forms.Control e, OlapDragDropObject dragDrop)
            {
                if ((dragDrop.Control is RowsColumnsDragableControl) && !object.ReferenceEquals(dragDrop.Control.ParentContainer, this._spParameters.OdcColor))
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

                return !ContainsHierarchyCheck(this._odcItems, (IOlapDimension)dragDrop.MetadataObject)
                    && !ContainsHierarchyCheck(this._odcDetails, (IOlapDimension)dragDrop.MetadataObject);
            };
            this._sppScatterPages.EventLockControls += new EventHandlerLockControls(_odcItems_EventLockControls);
            this._sppScatterPages.EventSequencingConfigChangingBegin += new EventHandler(this.OnEventSequencingConfigChangingBegin);
            this._sppScatterPages.EventSequencingConfigChangingEnd += new EventHandler(this.OnEventSequencingConfigChangingEnd);
            this._sppScatterPages.OdcPages.EventDragableControlAction += new EventHandler<EventArgsDragableControlAction>(this.OnEventDragableControlAction);
            // 
            // _sScatterUC
            // 
            this._sScatterUC.Dock = System.Windows.Forms.DockStyle.Fill;
            this._sScatterUC.Location = new System.Drawing.Point(154, 90);
            this._sScatterUC.Name = "_sScatterUC";
            this._sScatterUC.Size = new System.Drawing.Size(200, 200);
            this._sScatterUC.TabIndex = 12;
            this._sScatterUC.EventAction += this.OnEventScatterAction;
            this._sScatterUC.EventConfigurationChanged += this.OnEventChangedConfiguration;
            this._sScatterUC.EventControlRequired += delegate(object sender, EventArgsControlRequired pea)
            {
                OlapDragableContainer container = this._odcDetails;
                OlapDragableXmlControl control = ScatterDraggableControlCreate(container, pea.Level);

                if (control is RowsColumnsDragableControl)
                {
                    pea.ControlType = OlapFormsFramework.ControlType.RowsColumns;
                }
                else if (control is SetDragableControl)
                {
                    pea.ControlType = OlapFormsFramework.ControlType.Set;
                }
                else
                {
                    pea.ControlType = OlapFormsFramework.ControlType.Dimension;
                }
            };
            this._sScatterUC.EventDragableObjectAdded += delegate(object sender, EventArgs pea) { this._spParameters.StateUpdate(); };
            this._sScatterUC.EventLockControls += new EventHandlerLockControls(_odcItems_EventLockControls);
            // 
            // _scGrid
            // 
            this._scGrid.Location = new System.Drawing.Point(150, 90);
            this._scGrid.MinExtra = 200;
            this._scGrid.MinSize = 140;
            this._scGrid.Name = "_scGrid";
            this._scGrid.Size = new System.Drawing.Size(4, 510);
            this._scGrid.TabIndex = 11;
            this._scGrid.TabStop = false;
            // 
            // ScatterPage
            // 
            this.Controls.Add(this._sScatterUC);
            this.Controls.Add(this._scGrid);
            this.Controls.Add(this._tcParametersSelection);
            this.Controls.Add(this._sppScatterPages);
            this.Name = "ScatterPage";
            this.Size = new System.Drawing.Size(600, 600);
            ((System.ComponentModel.ISupportInitialize)(this._pnlSelectionParameters)).EndInit();
            this._pnlSelectionParameters.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._gcDetails)).EndInit();
            this._gcDetails.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._gcSlice)).EndInit();
            this._gcSlice.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._odcDetails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._odcItems)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pnlParameters)).EndInit();
            this._pnlParameters.ResumeLayout(false);
            this._sppScatterPages.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._tcParametersSelection)).EndInit();
            this._sScatterSelection.ResumeLayout(false);
            this._tcParametersSelection.ResumeLayout(false);
            this._tpParameters.ResumeLayout(false);
            this._tpSelection.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
