/*
 * A composite control that shows an OlapScatter plot together with one measure slot per axis (drag
 * containers), two read-only caption boxes that replace those slots in view mode, and two check
 * boxes for logarithmic X and Y scales. The constructor wires the drag-and-drop rules: the target
 * slot is cleared before a drop, a drop is accepted only for a measure not already in that slot,
 * and drops produce horizontal controls for X and vertical ones for Y. DataInit and ExportDataSet
 * push data into the scatter and then enable or disable the log check boxes from the measure
 * ranges. Most properties and events forward to the scatter or the containers. Some event handlers
 * are also kept in this control's own Events list so the control can raise them itself. The
 * XmlDocument property has to be set before any measure control is created, because its
 * DocumentElement is read on each drop, add and swap.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Utils;
using LorsaZo.Olap.Designer;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using OlapFormsFramework;
using OlapFormsFramework.Common;
using OlapFormsFramework.Common.EventArguments;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using OlapFormsFramework.Windows.Forms.Grid.Printing;
using OlapFormsFramework.Windows.Forms.Grid.Scatter;

namespace LorsaZo.Windows.Forms.Scatter {
    /// <summary>
    /// Layout is recomputed on every resize, so the designer positions below only hold until the
    /// first SizeChanged.
    /// </summary>
    public class ScatterUC : AdvancedUserControl {
        /// <summary>
        /// True while the caption boxes are shown instead of the drag containers; AlternateViewSet
        /// compares against it so that only real changes toggle visibility.
        /// </summary>
        private bool _alternateView = false;
        /// <summary>
        /// Copied into CanClose and CanDrag of each measure control when that control is created;
        /// changing it later does not touch controls already in the containers.
        /// </summary>
        private bool _canChangeStructure = true;
        /// <summary>
        /// Source of the DocumentElement handed to every new measure control; it is assigned only
        /// through the write-only XmlDocument property.
        /// </summary>
        private XmlDocument _xmlDocument;

        private IContainer components;
        private OlapDragableContainer _odcMeasureY;
        private OlapDragableContainer _odcMeasureX;
        private OlapScatter _osOlapScatter;
        private AdvancedTextEdit _teMeasureX;
        private AdvancedTextEditVertical _teMeasureY;
        private AdvancedCheckEdit _ceLogarithmicX;
        private AdvancedCheckEdit _ceLogarithmicY;

        public ScatterUC() {
            this.InitializeComponent();

            // Both containers share the same static handlers, so the single-measure and
            // no-duplicate rules are identical on both axes.
            this._odcMeasureX.EventBeforeDragDrop += new EventHandlerBeforeDragDrop(odc_EventBeforeDragDrop);
            this._odcMeasureY.EventBeforeDragDrop += new EventHandlerBeforeDragDrop(odc_EventBeforeDragDrop);

            this._odcMeasureX.EventDragDropOver += new EventHandlerDragDropOver(odc_EventDragDropOver);
            this._odcMeasureY.EventDragDropOver += new EventHandlerDragDropOver(odc_EventDragDropOver);

            // X drop: a horizontal measure control is returned unchanged. A vertical one coming
            // from the Y slot is first removed from its parent without raising events and then
            // replaced by a new horizontal control. Anything else, such as a metadata item, also
            // gets a new horizontal control.
            this._odcMeasureX.EventDragDrop += delegate(OlapDragDropObject e) {
                if(!(e.Control is MeasuresDragableControlVertical)) {
                    if((e.Control as MeasuresDragableControl) != null) {
                        return e.Control;
                    }
                } else {
                    e.Control.ParentContainer.DragableControlRemove(e.Control, false);
                }

                MeasuresDragableControl measuresDragableControl = new MeasuresDragableControl(e.MetadataObject, this._xmlDocument.DocumentElement);
                measuresDragableControl.CanClose = measuresDragableControl.CanDrag = this._canChangeStructure;

                return measuresDragableControl;
            };
            // Y drop always returns a new vertical control, built from the dragged horizontal
            // control's Item when there is one and otherwise from the dragged metadata object.
            this._odcMeasureY.EventDragDrop += delegate(OlapDragDropObject e) {
                MeasuresDragableControlVertical measuresDragableControl;
                MeasuresDragableControl horizontalControl = e.Control as MeasuresDragableControl;
                if(horizontalControl != null) {
                    measuresDragableControl = new MeasuresDragableControlVertical(horizontalControl.Item, this._xmlDocument.DocumentElement);
                } else {
                    measuresDragableControl = new MeasuresDragableControlVertical(e.MetadataObject, this._xmlDocument.DocumentElement);
                }

                measuresDragableControl.CanClose = measuresDragableControl.CanDrag = this._canChangeStructure;

                return measuresDragableControl;
            };

            // Controls added to X are passed on unchanged; only the added notification is
            // forwarded.
            this._odcMeasureX.EventObjectAdded += delegate(OlapDragableContainer e, OlapDragableControl dragableItem) {
                this.OnEventDragableObjectAdded();
            };
            // Controls reaching Y by a route other than the drop handler may be horizontal. Such a
            // control is removed silently and replaced by a vertical wrapper around the same Item
            // before listeners are told, so that Y holds only vertical controls.
            this._odcMeasureY.EventObjectAdded += delegate(OlapDragableContainer e, OlapDragableControl dragableItem) {
                if(!(dragableItem is MeasuresDragableControlVertical)) {
                    this.OdcMeasureY.DragableControlRemove(dragableItem, false);

                    MeasuresDragableControlVertical measuresDragableControl = new MeasuresDragableControlVertical(dragableItem.Item, this._xmlDocument.DocumentElement);
                    measuresDragableControl.CanClose = measuresDragableControl.CanDrag = this._canChangeStructure;
                    this._odcMeasureY.DragableControlAdd(measuresDragableControl, false);
                }

                this.OnEventDragableObjectAdded();
            };

            this.SizeChanged += new EventHandler(ScatterUC_SizeChanged);


            // A formatting change in either slot is reported through the action event rather than
            // through a separate event.
            this._odcMeasureX.EventMembersFormattingChange += new OlapFramework.EventHandlerMembersFormattingChange(member_EventFormattingChange);
            this._odcMeasureY.EventMembersFormattingChange += new OlapFramework.EventHandlerMembersFormattingChange(member_EventFormattingChange);
        }

        /// <summary>
        /// Starts directly in caption mode with the given texts. Because _alternateView is set
        /// here, a later AlternateViewSet(true) does nothing and does not overwrite these captions.
        /// </summary>
        public ScatterUC(string aMeasureXCaption, string aMeasureYCaption)
            : this() {
            this.SuspendLayout();
            try {
                this._alternateView = true;

                this._odcMeasureX.Visible = false;
                this._odcMeasureY.Visible = false;

                this._teMeasureX.Text = aMeasureXCaption;
                this._teMeasureY.Text = aMeasureYCaption;

                this._teMeasureX.Visible = true;
                this._teMeasureY.Visible = true;
            } finally {
                this.ResumeLayout();
            }
        }


        #region Events

        /// <summary>
        /// Keys into the Component.Events list; each one is static, so all instances share the same
        /// keys.
        /// </summary>
        private static readonly object _eventAction = new object();

        private static readonly object _eventConfigurationChanged = new object();

        private static readonly object _eventDragableObjectAdded = new object();


        /// <summary>
        /// Raises only the handlers stored under this key by EventConfigurationChanged. Those
        /// handlers are also subscribed directly to both containers.
        /// </summary>
        private void OnEventConfigurationChanged() {
            EventHandler eventHandler = (EventHandler) this.Events[_eventConfigurationChanged];
            if(eventHandler != null) {
                eventHandler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called after a measure lands in either slot; for Y this happens after any swap to a
        /// vertical control.
        /// </summary>
        private void OnEventDragableObjectAdded() {
            EventHandler eventHandler = (EventHandler) this.Events[_eventDragableObjectAdded];
            if (eventHandler != null) {
                eventHandler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Calls the handlers registered through EventAction with a null sender, the action name
        /// "Format" and the new format string.
        /// </summary>
        private void member_EventFormattingChange(object sender, string format) {
            EventHandlerOlapScatterAction eventHandler = (EventHandlerOlapScatterAction) this.Events[_eventAction];
            if(eventHandler != null) {
                eventHandler(null, "Format", format);
            }
        }

        /// <summary>
        /// Both check boxes are disabled when there is no data or when either axis's Min value
        /// lacks the number flag. Otherwise each axis allows a log scale only if its range excludes
        /// zero. For example, Min -5 and Max 10 disable and uncheck the box, Min 0 and Max 5 also
        /// disable it, while Min 1 and Max 100 or Min -10 and Max -1 enable it.
        /// </summary>
        private void DataSourceChangeFormat(OlapScatterFormsData e) {
            if(e == null || (e.Min.MX.ValueType & OlapFramework.Data.MeasureValueType.mvtNumber) == 0 || (e.Min.MY.ValueType & OlapFramework.Data.MeasureValueType.mvtNumber) == 0) {
                this._ceLogarithmicX.Enabled = this._ceLogarithmicY.Enabled = false;
                return;
            }

            if(e.Min.MX.NumericValue <= 0 && e.Max.MX.NumericValue >= 0) {
                // Checked is set to false before Enabled. Unchecking fires CheckedChanged, which
                // also turns the scatter's X log scale off.
                this._ceLogarithmicX.Enabled = this._ceLogarithmicX.Checked = false;
            } else {
                this._ceLogarithmicX.Enabled = true;
            }

            if(e.Min.MY.NumericValue <= 0 && e.Max.MY.NumericValue >= 0) {
                this._ceLogarithmicY.Enabled = this._ceLogarithmicY.Checked = false;
            } else {
                this._ceLogarithmicY.Enabled = true;
            }
        }

        /// <summary>
        /// Emptying the target before each drop keeps at most one measure per slot, so dropping
        /// onto a filled slot replaces its measure.
        /// </summary>
        private static void odc_EventBeforeDragDrop(OlapDragableContainer e, OlapDragDropObject odo) {
            if(e.ItemControls.Count > 0) {
                e.DragableControlsClear(false);
            }
        }

        /// <summary>
        /// A drop is accepted only when the target is a container, a metadata object is present,
        /// and that object is a designer measure or the dragged control is a measure control. It is
        /// rejected when an item with the same ID is already in the target.
        /// </summary>
        private static bool odc_EventDragDropOver(Control e, OlapDragDropObject odo) {
            OlapDragableContainer odc = e as OlapDragableContainer;
            if(odc != null && odo.MetadataObject != null && (odo.MetadataObject is DesignerMeasureObject || odo.Control is MeasuresDragableControl)) {
                foreach(MeasuresDragableControl dragableControl in odc.ItemControls) {
                    if(dragableControl.Item.ID == odo.MetadataObject.ID) {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        #endregion


        /// <summary>
        /// Entering caption mode copies the Caption of each slot's first item into its caption box,
        /// or an empty string when the slot is empty. Leaving caption mode just swaps visibility
        /// back; the caption texts are kept.
        /// </summary>
        private void AlternateViewSet(bool aAlternateView) {
            this.SuspendLayout();
            try {
                if(aAlternateView != this._alternateView) {
                    // Assignment inside the condition: the field takes the new value and the
                    // branch follows it.
                    if(this._alternateView = aAlternateView) {
                        this._teMeasureX.Visible = true;
                        this._teMeasureY.Visible = true;

                        this._odcMeasureX.Visible = false;
                        this._odcMeasureY.Visible = false;

                        this._teMeasureX.Text = this._odcMeasureX.ItemControls.Count > 0 ? ((OlapFramework.Olap.Metadata.OlapMetadataObjectBase) this._odcMeasureX.Items[0]).Caption : string.Empty;
                        this._teMeasureY.Text = this._odcMeasureY.ItemControls.Count > 0 ? ((OlapFramework.Olap.Metadata.OlapMetadataObjectBase) this._odcMeasureY.Items[0]).Caption : string.Empty;
                    } else {
                        this._odcMeasureX.Visible = true;
                        this._odcMeasureY.Visible = true;

                        this._teMeasureX.Visible = false;
                        this._teMeasureY.Visible = false;
                    }
                }
            } finally {
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Check box enablement is set first, then the scatter's visual settings (with false as the
        /// last flag) and data, then the check states. A null aData leaves both boxes disabled and
        /// unchecked. Setting Checked triggers CheckedChanged, which copies the state into the
        /// scatter's log-scale properties.
        /// </summary>
        public void DataInit(OlapScatterFormsData aData, GradientKindClass aGradient, int aItemMinSize, int aItemMaxSize) {
            this.DataSourceChangeFormat(aData);

            this._osOlapScatter.VisualSettingsInit(aGradient, aItemMinSize, aItemMaxSize, false);
            this._osOlapScatter.Data = aData;

            this._ceLogarithmicX.Checked = aData != null && aData.XLogarithmicScale;
            this._ceLogarithmicY.Checked = aData != null && aData.YLogarithmicScale;
        }

        public ScatterExportData ExportDataGet() {
            return this._osOlapScatter.ExportDataGet();
        }
        /// <summary>
        /// aExportData is dereferenced without a null check. The scatter state is restored before
        /// enablement and check states are recomputed from ScatterData.
        /// </summary>
        public void ExportDataSet(ScatterExportData aExportData) {
            this._osOlapScatter.ExportDataSet(aExportData);

            this.DataSourceChangeFormat(aExportData.ScatterData);

            this._ceLogarithmicX.Checked = aExportData.XLogarithmicScale;
            this._ceLogarithmicY.Checked = aExportData.YLogarithmicScale;
        }

        public void ExportToImage(string aFileName, System.Drawing.Imaging.ImageFormat aImageFormat) {
            this._osOlapScatter.ExportToImage(aFileName, aImageFormat);
        }

        /// <summary>
        /// The page id is a float and is passed straight to PositionPaint.
        /// </summary>
        public void PaintPage(float aPageID) {
            this._osOlapScatter.PositionPaint(aPageID);
        }

        public void Play() {
            this._osOlapScatter.Play();
        }

        public void Redraw() {
            this._osOlapScatter.Redraw();
        }

        /// <summary>
        /// The scatter takes the control size minus 28 in each direction. The X slot and X caption
        /// share one rectangle below it, and the X check box sits at its right end. The Y slot only
        /// gets a new height; its location stays from the designer. With the designer size 511x450
        /// and the scatter at Left 28: scatter 483x422, X bounds start at x 39, y 425 with width
        /// 483-11-50-2 = 420, X check box at x 464, y 428, Y height 422-12-48-4 = 358.
        /// </summary>
        private void ScatterUC_SizeChanged(object e, EventArgs aEvent) {
            this.SuspendLayout();

            OlapScatter os = this._osOlapScatter;
            os.Size = new System.Drawing.Size(this.Width - 28, this.Height - 28);
            System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(os.Left + 11, os.Bottom + 3, os.Width - 11 - this._ceLogarithmicX.Width - 2, this._odcMeasureX.Height);
            this._odcMeasureX.Bounds = bounds;
            this._teMeasureX.Bounds = bounds;
            this._ceLogarithmicX.Location = new System.Drawing.Point(os.Left + os.Width - this._ceLogarithmicX.Width + 3, os.Bottom + 6);

            int height = os.Height - 12 - this._ceLogarithmicY.Height - 4;
            this._odcMeasureY.Height = height;
            this._teMeasureY.Height = height;

            this.ResumeLayout();
        }

        public void Stop() {
            this._osOlapScatter.Stop();
        }

        public void StopAt(float aPosition) {
            this._osOlapScatter.StopAt(aPosition);
        }

        /// <summary>
        /// X items are re-created as vertical controls in Y, and Y items as horizontal controls in
        /// X, both reusing each Item. The two log check states are then swapped. When aRaiseEvents
        /// is false, the data's RaiseEvents flag is switched off around the check swap and then put
        /// back to its previous value.
        /// </summary>
        public void SwapAxes(bool aRaiseEvents) {
            System.Collections.ICollection itemControlsY = this._odcMeasureY.ItemControls;
            System.Collections.ICollection itemControlsX = this._odcMeasureX.ItemControls;

            this._odcMeasureX.DragableControlsClear(aRaiseEvents);
            this._odcMeasureY.DragableControlsClear(aRaiseEvents);

            MeasuresDragableControl measuresDragableControl;
            foreach(OlapDragableControl measure in itemControlsY) {
                measuresDragableControl = new MeasuresDragableControl(measure.Item, this._xmlDocument.DocumentElement);

                measuresDragableControl.CanClose = measuresDragableControl.CanDrag = this._canChangeStructure;

                this._odcMeasureX.DragableControlAdd(measuresDragableControl, aRaiseEvents);
            }

            MeasuresDragableControlVertical measuresDragableControlVertical;
            foreach(OlapDragableControl measure in itemControlsX) {
                measuresDragableControlVertical = new MeasuresDragableControlVertical(measure.Item, this._xmlDocument.DocumentElement);

                measuresDragableControlVertical.CanClose = measuresDragableControlVertical.CanDrag = this._canChangeStructure;

                this._odcMeasureY.DragableControlAdd(measuresDragableControlVertical, aRaiseEvents);
            }

            bool tmpStateX = this._ceLogarithmicX.Checked;
            bool tmpStateY = this._ceLogarithmicY.Checked;
            // Captures whether the data was raising events, so the original value is put back
            // rather than forced to true.
            bool tmpDataState = (this._osOlapScatter.Data != null && this._osOlapScatter.Data.RaiseEvents);
            if(this._osOlapScatter.Data != null && !aRaiseEvents) {
                this._osOlapScatter.Data.RaiseEvents = false;
            }
            // Each assignment fires CheckedChanged and updates the scatter's scale for that axis.
            // The temporaries keep the first assignment from overwriting the state the second one
            // needs.
            this._ceLogarithmicY.Checked = tmpStateX;
            this._ceLogarithmicX.Checked = tmpStateY;
            if(this._osOlapScatter.Data != null && !aRaiseEvents) {
                this._osOlapScatter.Data.RaiseEvents = tmpDataState;
            }
        }

        /// <summary>
        /// Unlike DataInit, this passes true as the last VisualSettingsInit argument.
        /// </summary>
        public void VisualSettingsInit(GradientKindClass aGradient, int aItemMinSize, int aItemMaxSize) {
            this._osOlapScatter.VisualSettingsInit(aGradient, aItemMinSize, aItemMaxSize, true);
        }

        #region Properties

        /// <summary>
        /// One assignment hands the same BarManager to the base control, both slots and the
        /// scatter.
        /// </summary>
        public override DevExpress.XtraBars.BarManager BarManager {
            get {
                return base.BarManager;
            }
            set {
                base.BarManager = this._odcMeasureX.BarManager = this._odcMeasureY.BarManager = this._osOlapScatter.BarManager = value;
            }
        }

        /// <summary>
        /// Only applies to measure controls created after the change.
        /// </summary>
        public bool CanChangeStructure { get { return this._canChangeStructure; } set { this._canChangeStructure = value; } }

        public bool CanDrillBy {get {return this._osOlapScatter.CanDrillBy;} set {this._osOlapScatter.CanDrillBy = value;}}

        public bool CanDrillthrough {get {return this._osOlapScatter.CanDrillthrough;} set {this._osOlapScatter.CanDrillthrough = value;}}

        public bool CanExport {get {return this._osOlapScatter.CanExport;} set {this._osOlapScatter.CanExport = value;}}

        /// <summary>
        /// The getter reads only the X slot. The setter writes the scatter and both slots, so they
        /// stay in step when the property is set through here.
        /// </summary>
        public bool CanFormatting { get { return this._odcMeasureX.MeasuresFormattingCanChange; } set { this._osOlapScatter.CanFormatting = this._odcMeasureX.MeasuresFormattingCanChange = this._odcMeasureY.MeasuresFormattingCanChange = value; } }

        public bool CanHighlight { get { return this._osOlapScatter.CanHighlight; } set { this._osOlapScatter.CanHighlight = value; } }

        public bool CanNavigate { get { return this._osOlapScatter.CanNavigate; } set { this._osOlapScatter.CanNavigate = value; } }

        public bool CanPrint { get { return this._osOlapScatter.CanPrint; } set { this._osOlapScatter.CanPrint = value; } }

        public bool CanOlapActions { get { return this._osOlapScatter.CanOlapActions; } set { this._osOlapScatter.CanOlapActions = value; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public AdvancedHint ColorHint { get { return this._osOlapScatter.ColorHint; } set { this._osOlapScatter.ColorHint = value; } }

        public float CurrentPage { get { return this._osOlapScatter.CurrentPage; } }

        public bool HasData { get { return this._osOlapScatter.Data != null; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool IsActual {
            get {
                return this._osOlapScatter.IsActual;
            }
            // Setting false also disables both log check boxes. Setting true does not re-enable
            // them; that waits for the next DataInit or ExportDataSet.
            set {
                this._osOlapScatter.IsActual = value;

                if(!value)
                {
                    this._ceLogarithmicX.Enabled = this._ceLogarithmicY.Enabled = false;
                }
            }
        }

        public bool IsHighlightViewMode { get { return this._osOlapScatter.IsHighlightViewMode; } set { this._osOlapScatter.IsHighlightViewMode = value; } }

        public bool IsInAction { get { return this._osOlapScatter.IsInAction; } }

        public bool IsViewMode {
            get {
                return this._osOlapScatter.IsViewMode;
            }
            // View mode also switches the axis slots to read-only captions, or back.
            set {
                this._osOlapScatter.IsViewMode = value;
                this.AlternateViewSet(value);
            }
        }

        public FormatRulesClass MeasuresFormatRules { get { return this._osOlapScatter.MeasuresFormatRules; } set { this._osOlapScatter.MeasuresFormatRules = value; } }

        public OlapDragableContainer OdcMeasureX { get { return this._odcMeasureX; } }

        public OlapDragableContainer OdcMeasureY { get { return this._odcMeasureY; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public int PlaySpeed { set { this._osOlapScatter.Speed = value; } }

        public PrintData PrintData { get { return this._osOlapScatter.PrintData; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public AdvancedHint SizeHint { get { return this._osOlapScatter.SizeHint; } set { this._osOlapScatter.SizeHint = value; } }

        /// <summary>
        /// Write-only; it is read each time a measure control is built.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public XmlDocument XmlDocument { set { this._xmlDocument = value; } }

        #endregion


        #region Events

        /// <summary>
        /// Each handler is added both to the scatter's event and to this control's list, so it
        /// hears scatter actions as well as the "Format" actions raised by
        /// member_EventFormattingChange.
        /// </summary>
        public event EventHandlerOlapScatterAction EventAction { add { this._osOlapScatter.EventAction += value; this.Events.AddHandler(_eventAction, value); } remove { this._osOlapScatter.EventAction -= value; this.Events.RemoveHandler(_eventAction, value); } }

        public event EventHandlerActionsRequired EventActionsRequired { add { this._osOlapScatter.EventActionsRequired += value; } remove { this._osOlapScatter.EventActionsRequired -= value; } }

        /// <summary>
        /// Handlers are subscribed to both slots and also stored for OnEventConfigurationChanged.
        /// </summary>
        public event EventHandler EventConfigurationChanged { add { this._odcMeasureY.EventChangedConfiguration += value; this._odcMeasureX.EventChangedConfiguration += value; this.Events.AddHandler(_eventConfigurationChanged, value); } remove { this._odcMeasureX.EventChangedConfiguration -= value; this._odcMeasureY.EventChangedConfiguration -= value; this.Events.RemoveHandler(_eventConfigurationChanged, value); } }

        public event EventHandler<EventArgsControlRequired> EventControlRequired {add {this._osOlapScatter.EventControlRequired += value;} remove {this._osOlapScatter.EventControlRequired -= value;}}

        /// <summary>
        /// Kept only in this control's list and raised by OnEventDragableObjectAdded after a
        /// measure is added to either slot.
        /// </summary>
        public event EventHandler EventDragableObjectAdded {add {this.Events.AddHandler(_eventDragableObjectAdded, value);} remove {this.Events.RemoveHandler(_eventDragableObjectAdded, value);}}

        public event EventHandlerDrillByRequired EventDrillByRequired {add {this._osOlapScatter.EventDrillByRequired += value;} remove {this._osOlapScatter.EventDrillByRequired -= value;}}

        public event EventHandlerLevelsRequired EventLevelsRequired { add { this._osOlapScatter.EventLevelsRequired += value; } remove { this._osOlapScatter.EventLevelsRequired -= value; } }

        /// <summary>
        /// The same handler goes to both slots, so it is called for a lock request from either
        /// axis.
        /// </summary>
        public event EventHandlerLockControls EventLockControls { add { this._odcMeasureX.EventLockControls += value; this._odcMeasureY.EventLockControls += value; } remove { this._odcMeasureX.EventLockControls -= value; this._odcMeasureY.EventLockControls -= value; } }

        public event EventHandler EventPositionChanged { add { this._osOlapScatter.EventPositionChanged += value; } remove { this._osOlapScatter.EventPositionChanged -= value; } }

        public event EventHandler EventPlayStopped { add { this._osOlapScatter.EventPlayStopped += value; } remove { this._osOlapScatter.EventPlayStopped -= value; } }

        #endregion


        #region Designer generated code

        /// <summary>
        /// The components container is disposed only when managed disposal is requested.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the child controls at design sizes; SizeChanged repositions them
        /// later. The two CheckedChanged handlers here are the only place where check box state
        /// reaches the scatter's XLogarithmicScale and YLogarithmicScale.
        /// </summary>
        private void InitializeComponent() {
            this._odcMeasureY = new OlapFormsFramework.Windows.Forms.OlapDragableContainer();
            this._odcMeasureX = new OlapFormsFramework.Windows.Forms.OlapDragableContainer();
            this._osOlapScatter = new OlapFormsFramework.Windows.Forms.Grid.Scatter.OlapScatter();
            this._teMeasureX = new FormsFramework.Windows.Forms.Editors.AdvancedTextEdit();
            this._teMeasureY = new FormsFramework.Windows.Forms.Editors.AdvancedTextEditVertical();
            this._ceLogarithmicX = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
            this._ceLogarithmicY = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
            ((System.ComponentModel.ISupportInitialize) (this._odcMeasureY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this._odcMeasureX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this._teMeasureX.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this._teMeasureY.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this._ceLogarithmicX.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this._ceLogarithmicY.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _odcMeasureY
            // 
            this._odcMeasureY.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._odcMeasureY.BorderStyle = FormsFramework.AdvancedBorderStyle.Simple;
            this._odcMeasureY.Horizontal = false;
            this._odcMeasureY.IsMultiItem = false;
            this._odcMeasureY.Location = new System.Drawing.Point(0, 55);
            this._odcMeasureY.Name = "_odcMeasureY";
            this._odcMeasureY.Size = new System.Drawing.Size(25, 406);
            this._odcMeasureY.TabIndex = 0;
            // 
            // _odcMeasureX
            // 
            this._odcMeasureX.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom)));
            this._odcMeasureX.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._odcMeasureX.BorderStyle = FormsFramework.AdvancedBorderStyle.Simple;
            this._odcMeasureX.Horizontal = false;
            this._odcMeasureX.IsMultiItem = false;
            this._odcMeasureX.Location = new System.Drawing.Point(35, 421);
            this._odcMeasureX.Name = "_odcMeasureX";
            this._odcMeasureX.Size = new System.Drawing.Size(473, 25);
            this._odcMeasureX.TabIndex = 1;
            // 
            // _osOlapScatter
            // 
            this._osOlapScatter.Location = new System.Drawing.Point(28, 0);
            this._osOlapScatter.MinimumSize = new System.Drawing.Size(70, 72);
            this._osOlapScatter.Name = "_osOlapScatter";
            this._osOlapScatter.Size = new System.Drawing.Size(474, 412);
            this._osOlapScatter.TabIndex = 2;
            // 
            // _teMeasureX
            // 
            this._teMeasureX.Location = new System.Drawing.Point(35, 421);
            this._teMeasureX.Name = "_teMeasureX";
            this._teMeasureX.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this._teMeasureX.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this._teMeasureX.Properties.Appearance.Options.UseBackColor = true;
            this._teMeasureX.Properties.Appearance.Options.UseFont = true;
            this._teMeasureX.Properties.AutoHeight = false;
            this._teMeasureX.Properties.ReadOnly = true;
            this._teMeasureX.Size = new System.Drawing.Size(473, 25);
            this._teMeasureX.TabIndex = 3;
            this._teMeasureX.Visible = false;
            // 
            // _teMeasureY
            // 
            this._teMeasureY.EditValue = "";
            this._teMeasureY.Location = new System.Drawing.Point(0, 55);
            this._teMeasureY.Name = "_teMeasureY";
            this._teMeasureY.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this._teMeasureY.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this._teMeasureY.Properties.Appearance.Options.UseBackColor = true;
            this._teMeasureY.Properties.Appearance.Options.UseFont = true;
            this._teMeasureY.Properties.AutoHeight = false;
            this._teMeasureY.Properties.ReadOnly = true;
            this._teMeasureY.Size = new System.Drawing.Size(25, 406);
            this._teMeasureY.TabIndex = 4;
            this._teMeasureY.TabStop = false;
            this._teMeasureY.Visible = false;
            // 
            // _ceLogarithmicX
            // 
            this._ceLogarithmicX.Enabled = false;
            this._ceLogarithmicX.Location = new System.Drawing.Point(603, 509);
            this._ceLogarithmicX.Name = "_ceLogarithmicX";
            this._ceLogarithmicX.Properties.AllowFocused = false;
            this._ceLogarithmicX.Properties.AutoHeight = false;
            this._ceLogarithmicX.Properties.AutoWidth = false;
            this._ceLogarithmicX.ResourceID = "ScatterUC_ceLogarithmicX_Text";
            this._ceLogarithmicX.Size = new System.Drawing.Size(50, 20);
            this._ceLogarithmicX.TabIndex = 5;
            this._ceLogarithmicX.CheckedChanged += delegate(object e, EventArgs aEvent){this._osOlapScatter.XLogarithmicScale = this._ceLogarithmicX.Checked;};
            // 
            // _ceLogarithmicY
            // 
            this._ceLogarithmicY.Enabled = false;
            this._ceLogarithmicY.IsRotated90CounterClockwise = true;
            this._ceLogarithmicY.Location = new System.Drawing.Point(3, 0);
            this._ceLogarithmicY.Name = "_ceLogarithmicY";
            this._ceLogarithmicY.ResourceID = "ScatterUC_ceLogarithmicY_Text";
            this._ceLogarithmicY.Size = new System.Drawing.Size(20, 48);
            this._ceLogarithmicY.TabIndex = 6;
            this._ceLogarithmicY.CheckedChanged += delegate(object e, EventArgs aEvent){this._osOlapScatter.YLogarithmicScale = this._ceLogarithmicY.Checked;};
            // 
            // ScatterUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._odcMeasureY);
            this.Controls.Add(this._osOlapScatter);
            this.Controls.Add(this._odcMeasureX);
            this.Controls.Add(this._teMeasureX);
            this.Controls.Add(this._teMeasureY);
            this.Controls.Add(this._ceLogarithmicX);
            this.Controls.Add(this._ceLogarithmicY);
            this.Name = "ScatterUC";
            this.Size = new System.Drawing.Size(511, 450);
            ((System.ComponentModel.ISupportInitialize) (this._odcMeasureY)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this._odcMeasureX)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this._teMeasureX.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this._teMeasureY.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this._ceLogarithmicX.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this._ceLogarithmicY.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
