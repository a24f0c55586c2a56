/*
 * Lets the user place measures into three drop containers (size, color and text) and choose a
 * color gradient for the color measure. The constructor sends drag and drop events from all three
 * containers to shared handlers. Size and color hold one measure each, because any existing item
 * is cleared before a drop. Every measure added to size or color is copied into text, and a
 * measure dragged from size or color into text is put back in its old container. Changes to the
 * color or text container call StateUpdate, which enables the gradient button only when a color
 * measure exists. HighlightShow opens the gradient dialog and raises
 * EventNonMDXConfigurationChanged when the chosen gradient differs from the old one. XmlDocument,
 * FormatRules and Gradient must be set before measures are dropped or the dialog is opened,
 * because the handlers read them without null checks.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using LorsaZo.Olap.Designer;
using LorsaZo.Windows.Forms.Highlight;
using FormsFramework;
using FormsFramework.Common;
using FormsFramework.Windows.Forms;
using OlapFormsFramework;
using OlapFormsFramework.Common;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using OlapFramework;
using OlapFramework.Data;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.Metadata.OlapInterfaces;
using GradientData=LorsaZo.Windows.Forms.Highlight.GradientData;
using GradientKindClass=OlapFormsFramework.Windows.Forms.Grid.HighlightRules.GradientKindClass;

namespace LorsaZo.Windows.Forms.TreeMap
{
    public partial class TreeMapParametersUC : AdvancedUserControl, IMultiLanguage
    {
        #region Members

        private FormatRulesClass _formatRules;
        private GradientKindClass _gradient;
        private bool _IsHighlightViewMode;
        /// <summary>
        /// double.MaxValue and double.MinValue act as "no bound" markers. The decimal conversion
        /// helpers turn them into decimal extremes instead of casting them.
        /// </summary>
        private double _fldColorMeasureMax = double.MaxValue;
        private double _fldColorMeasureMin = double.MinValue;
        private XmlDocument _fldDocument;

        #endregion

        #region Properties

        public override DevExpress.XtraBars.BarManager BarManager
        {
            get
            {
                return base.BarManager;
            }
            set
            {
                // The chained assignment gives the base control and all three containers the same
                // BarManager. The getter returns only the base value.
                base.BarManager = _odcColor.BarManager = _odcSize.BarManager = _odcText.BarManager = value;
            }
        }

        public bool CanFormatting
        {
            get
            {
                // The getter reads only the color container, while the setter writes all three.
                // The two agree as long as the flag is changed only through this property.
                return _odcColor.MeasuresFormattingCanChange;
            }
            set
            {
                _odcColor.MeasuresFormattingCanChange = _odcSize.MeasuresFormattingCanChange = _odcText.MeasuresFormattingCanChange = value;
            }
        }

        public double ColorMeasureMax
        {
            get
            {
                return _fldColorMeasureMax;
            }
            set
            {
                _fldColorMeasureMax = value;
            }
        }

        public double ColorMeasureMin
        {
            get
            {
                return _fldColorMeasureMin;
            }
            set
            {
                _fldColorMeasureMin = value;
            }
        }

        /// <summary>
        /// Casting double.MaxValue or double.MinValue to decimal throws OverflowException, so
        /// either marker becomes decimal.MaxValue here. For example, 120.5 gives 120.5m and
        /// double.MaxValue gives decimal.MaxValue.
        /// </summary>
        private decimal ColorMeasureMax_ToDecimal()
        {
            return ColorMeasureMax == double.MaxValue || ColorMeasureMax == double.MinValue ? decimal.MaxValue : (decimal)ColorMeasureMax;
        }

        /// <summary>
        /// Same mapping as the Max helper, but either marker becomes decimal.MinValue, so an unset
        /// minimum leaves the lower end open.
        /// </summary>
        private decimal ColorMeasureMin_ToDecimal()
        {
            return ColorMeasureMin == double.MaxValue || ColorMeasureMin == double.MinValue ? decimal.MinValue : (decimal)ColorMeasureMin;
        }

        public FormatRulesClass FormatRules
        {
            get
            {
                return _formatRules;
            }
            set
            {
                _formatRules = value;
            }
        }

        public GradientKindClass Gradient
        {
            get
            {
                return _gradient;
            }
            set
            {
                _gradient = value;
            }
        }

        /// <summary>
        /// Режим подсветки
        /// </summary>
        public bool IsHighlightViewMode
        {
            get 
            {
                return _IsHighlightViewMode;
            }
            set 
            {
                _IsHighlightViewMode = value;
            }
        }

        public IOlapMember MeasureColor
        {
            get
            {
                // Only the first item counts. The result is null when the color container is
                // empty, and StateUpdate uses the same emptiness test to disable the gradient
                // button.
                return _odcColor.Items.Count <= 0 ? null : (IOlapMember)_odcColor.Items[0];
            }
        }

        public IOlapMember MeasureSize
        {
            get
            {
                return _odcSize.Items.Count <= 0 ? null : (IOlapMember)_odcSize.Items[0];
            }
        }

        public OlapDragableContainer OdcColor
        {
            get
            {
                return _odcColor;
            }
        }

        public OlapDragableContainer OdcSize
        {
            get
            {
                return _odcSize;
            }
        }

        public OlapDragableContainer OdcText
        {
            get
            {
                return _odcText;
            }
        }

        public List<string> TextMeasures
        {
            get
            {
                // The capacity is set to the item count. Each entry is the member's Memeber
                // string, in container order, and the list is empty when the text container holds
                // nothing.
                List<string> result = new List<string>(_odcText.Items.Count);

                foreach (IOlapMember itm in _odcText.Items)
                {
                    result.Add(itm.Memeber);
                }

                return result;
            }
        }

        public XmlDocument XmlDocument
        {
            get
            {
                return _fldDocument;
            }
            set
            {
                _fldDocument = value;
            }
        }

        #endregion

        #region Event

        /// <summary>
        /// These private static objects are keys into the control's Events list. Each keeps its own
        /// handler chain apart because keys are compared by reference.
        /// </summary>
        private static readonly object EVENT_ACTION = new object();
        private static readonly object EVENT_CHANGED_NON_MDX_CONFIGURATION = new object();

        public event EventHandlerOlapTreeMapAction EventAction
        {
            add
            {
                Events.AddHandler(EVENT_ACTION, value);
            }
            remove
            {
                Events.RemoveHandler(EVENT_ACTION, value);
            }
        }

        /// <summary>
        /// No handler is stored here: the subscription is forwarded to all three containers. A
        /// handler therefore runs once for each container whose configuration changes.
        /// </summary>
        public event EventHandler EventChangedConfiguration
        {
            add
            {
                _odcSize.EventChangedConfiguration += value;
                _odcColor.EventChangedConfiguration += value;
                _odcText.EventChangedConfiguration += value;
            }
            remove
            {
                _odcSize.EventChangedConfiguration -= value;
                _odcColor.EventChangedConfiguration -= value;
                _odcText.EventChangedConfiguration -= value;
            }
        }

        /// <summary>
        /// Forwards the subscription to the color container only, so the handler runs only when the
        /// color container's configuration changes.
        /// </summary>
        public event EventHandler EventColorChanged
        {
            add
            {
                _odcColor.EventChangedConfiguration += value;
            }
            remove
            {
                _odcColor.EventChangedConfiguration -= value;
            }
        }

        /// <summary>
        /// Событие, которое заставляет блокировать контролы для управлением 
        /// количеством результирующих данных.
        /// Метод добавлен, так как на вкладке форматирования возможен пересчет данных.
        /// </summary>
        public event EventHandlerLockControls EventLockControls
        {
            add
            {
                _odcSize.EventLockControls += value;
                _odcColor.EventLockControls += value;
                _odcText.EventLockControls += value;
            }
            remove
            {
                _odcSize.EventLockControls -= value;
                _odcColor.EventLockControls -= value;
                _odcText.EventLockControls -= value;
            }
        }

        /// <summary>
        /// Конфигурация изменена
        /// </summary>
        public event EventHandler EventNonMDXConfigurationChanged
        {
            // Handlers are kept in the Events list and are raised only by
            // OnNonMDXConfigurationChanged after a gradient change.
            add { Events.AddHandler(EVENT_CHANGED_NON_MDX_CONFIGURATION, value); }
            remove { Events.RemoveHandler(EVENT_CHANGED_NON_MDX_CONFIGURATION, value); }
        }

        #endregion

        public TreeMapParametersUC()
        {
            InitializeComponent();

            // The clear-before-drop handler is attached only to color and size, so text can
            // collect several measures while the other two keep at most one.
            _odcColor.EventBeforeDragDrop += _odcColor_EventBeforeDragDrop;
            _odcSize.EventBeforeDragDrop += _odcColor_EventBeforeDragDrop;

            // All three containers use the same acceptance check. That check tells the containers
            // apart by reference to apply different duplicate rules.
            _odcColor.EventDragDropOver += _odcColor_EventDragDropOver;
            _odcSize.EventDragDropOver += _odcColor_EventDragDropOver;
            _odcText.EventDragDropOver += _odcColor_EventDragDropOver;

            _odcColor.EventDragDrop += _odcColor_EventDragDrop;
            _odcSize.EventDragDrop += _odcColor_EventDragDrop;
            _odcText.EventDragDrop += _odcColor_EventDragDrop;

            // Size is not hooked here, so dropping into size alone does not refresh the gradient
            // button.
            _odcColor.EventChangedConfiguration += _odcSize_EventChangedConfiguration;
            _odcText.EventChangedConfiguration += _odcSize_EventChangedConfiguration;

            _odcColor.EventMembersFormattingChange += _odcColor_EventMembersFormattingChange;
            _odcSize.EventMembersFormattingChange += _odcColor_EventMembersFormattingChange;
            _odcText.EventMembersFormattingChange += _odcColor_EventMembersFormattingChange;

            // Measures added to color or size are mirrored into text, unless text already has one
            // with the same ID.
            _odcColor.EventObjectAdded += OdcColor_EventObjectAdded;
            _odcSize.EventObjectAdded += OdcColor_EventObjectAdded;
            // When a measure arrives in text from color or size, a new control for the same item
            // is added back to the old container, unless that container already holds the ID. This
            // keeps the size or color slot filled.
            _odcText.EventObjectAdded += delegate(OlapDragableContainer e, OlapDragableControl a)
                                             {
                                                 OlapDragableContainer previousContainer = a.ParentContainerOld;

                                                 if (previousContainer == _odcColor || previousContainer == _odcSize)
                                                 {
                                                     foreach (OlapDragableControl ar in previousContainer.ItemControls)
                                                     {
                                                         if (ar.Item.ID == a.Item.ID)
                                                         {
                                                             return;
                                                         }
                                                     }

                                                     // The new control is built from the DocumentElement
                                                     // of the document set through XmlDocument.
                                                     previousContainer.DragableControlAdd(new MeasuresDragableControl(a.Item, _fldDocument.DocumentElement), false);
                                                 }
                                             };
        }

        private void _btnColor_Click(object sender, EventArgs e)
        {
            HighlightShow(_IsHighlightViewMode);
        }

        private static void _odcColor_EventBeforeDragDrop(OlapDragableContainer e, OlapDragDropObject a)
        {
            // Removes the current measure before the new one is inserted, so each container it is
            // attached to never holds more than one item.
            if (e.ItemControls.Count > 0)
            {
                e.DragableControlsClear(false);
            }
        }

        private OlapDragableControl _odcColor_EventDragDrop(OlapDragDropObject a)
        {
            // A drag from another container already carries a MeasuresDragableControl, which is
            // reused. A raw metadata object dragged from elsewhere is wrapped in a new control.
            return a.Control is MeasuresDragableControl ? a.Control : new MeasuresDragableControl(a.MetadataObject, _fldDocument.DocumentElement);
        }

        /// <summary>
        /// Returns whether the drop is allowed. Only measures are accepted, and a null
        /// MetadataObject is always rejected. In text, a duplicate ID is allowed only when the
        /// dragged control already lives in text, so items can be reordered there. For example, if
        /// text holds X, dragging X from color onto text returns false, while dragging X within
        /// text returns true. In size or color, any duplicate ID returns false.
        /// </summary>
        private bool _odcColor_EventDragDropOver(System.Windows.Forms.Control senderSend, OlapDragDropObject a)
        {
            OlapDragableContainer s = senderSend as OlapDragableContainer;
            if (s != null)
            {
                if (a.MetadataObject != null && (a.MetadataObject is DesignerMeasureObject || a.Control is MeasuresDragableControl))
                {
                    if(ReferenceEquals(s, _odcText))
                    {
                        foreach (MeasuresDragableControl measuresDragableControl in s.ItemControls)
                        {
                            if (measuresDragableControl.Item.ID == a.MetadataObject.ID)
                            {
                                return a.Control != null && ReferenceEquals(a.Control.ParentContainer, _odcText);
                            }
                        }
                    }
                    else
                    {
                        foreach (MeasuresDragableControl dragableControl in s.ItemControls)
                        {
                            if (dragableControl.Item.ID == a.MetadataObject.ID)
                            {
                                return false;
                            }
                        }                        
                    }
                    return true;
                }
            }
            return false;
        }

        private void OdcColor_EventObjectAdded(OlapDragableContainer e, OlapDragableControl a)
        {
            // Stops if text already shows this measure, so mirroring never creates duplicates
            // there.
            foreach (OlapDragableControl itemControl in _odcText.ItemControls)
            {
                if (itemControl.Item.ID == a.Item.ID)
                {
                    return;
                }
            }

            _odcText.DragableControlAdd(new MeasuresDragableControl(a.Item, _fldDocument.DocumentElement), false); 
        }

        private void _odcSize_EventChangedConfiguration(object sender, EventArgs e)
        {
            StateUpdate();
        }       

        /// <summary>
        /// Re-raises a formatting change as EventAction, with a null first argument, the action
        /// "Format" and the container's string payload.
        /// </summary>
        private void _odcColor_EventMembersFormattingChange(object sender, string e)
        {
            if (Events[EVENT_ACTION] != null)
            {
                ((EventHandlerOlapTreeMapAction)Events[EVENT_ACTION]).Invoke(null, "Format", e);
            }
        }

        private void OnNonMDXConfigurationChanged()
        {
            // Nothing is raised when no handler is subscribed.
            if (Events[EVENT_CHANGED_NON_MDX_CONFIGURATION] != null)
            {
                ((EventHandler)Events[EVENT_CHANGED_NON_MDX_CONFIGURATION]).Invoke(this, EventArgs.Empty);
            }
        }

        private void _btnColor_Resize(object sender, System.EventArgs e)
        {
            // Centers the button horizontally in the color group. The designer hooks this to the
            // group's Resize event.
            this._btnColor.Left = this._gcColor.Width / 2 - this._btnColor.Width / 2;
        }

        /// <summary>
        /// Builds the value range for the gradient dialog and stores the user's choice. With a
        /// color measure, the data type comes from its format rule if one exists, else from the
        /// measure's own format and value type. The bounds come from ColorMeasureMin and
        /// ColorMeasureMax. Without a color measure, the default number type and the full decimal
        /// range are used.
        /// </summary>
        public void HighlightShow(bool aIsHighlightViewMode)
        {
            OlapMeasureObjectBase measure = _odcColor.Items.Count > 0 ? (OlapMeasureObjectBase)_odcColor.Items[0] : null;

            if (measure != null)
            {
                // _formatRules must be set here, because it is dereferenced whenever a color
                // measure exists.
                FormatRuleClass meainfo = _formatRules.FindByMeasureID(measure.ID);

                GradientData gd = new GradientData(
                    GradientData.MeasureDataTypeGet(meainfo != null ? meainfo.Format : null, measure.MeasureFormat, measure.MeasureValueType),
                    ColorMeasureMin_ToDecimal(),
                    ColorMeasureMax_ToDecimal());

                using (LorsaZo.Windows.Forms.Highlight.GradientKindForm frm = new LorsaZo.Windows.Forms.Highlight.GradientKindForm(_gradient, gd, "TreeMapParametersUC_GradientKindForm_Text", aIsHighlightViewMode))
                {
                    // The old gradient is compared with Equals, so _gradient must be non-null
                    // before the dialog opens.
                    GradientKindClass oldGradintKind = _gradient;
                    if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        // Only OK changes the stored gradient and the button. On Cancel, _gradient
                        // stays the same, so no change event follows.
                        _btnColor.GradientKind = _gradient = frm.GradientKind;
                    }

                    // The event fires only when the choice differs by Equals, so confirming an
                    // unchanged gradient raises nothing.
                    if (!oldGradintKind.Equals(_gradient))
                    {
                        OnNonMDXConfigurationChanged();
                    }
                }
            }
            else
            {
                // With no color measure, the dialog gets the full decimal range and no
                // measure-specific formatting.
                GradientData gd = new GradientData(MeasureDataType.mdtNumberDefault, decimal.MinValue, decimal.MaxValue);

                using (LorsaZo.Windows.Forms.Highlight.GradientKindForm frm = new LorsaZo.Windows.Forms.Highlight.GradientKindForm(_gradient, gd, "TreeMapParametersUC_GradientKindForm_Text", aIsHighlightViewMode))
                {
                    GradientKindClass oldGradintKind = _gradient;
                    if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        _btnColor.GradientKind = _gradient = frm.GradientKind;
                    }

                    if (!oldGradintKind.Equals(_gradient))
                    {
                        OnNonMDXConfigurationChanged();
                    }
                }
            }
        }

        public void StateUpdate()
        {
            // Keeps the button in step with the color container and the stored gradient. It runs
            // after the color or text configuration changes, and can also be called from outside
            // after Gradient is set.
            _btnColor.Enabled = _odcColor.Items.Count > 0;
            _btnColor.GradientKind = _gradient;
        }
    }
}
