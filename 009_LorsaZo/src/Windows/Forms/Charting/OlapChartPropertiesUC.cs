/*
 * Edits the chart properties of an OLAP visualizer: layout, argument, chart type, legend, labels
 * and rotation, plus a settings dialog opened from the settings button. Every editor change first
 * raises EventPropertiesChanging to ask the host for the target visualizer. If that returns null,
 * nothing is applied. Otherwise the value is written to the chart and its settings between
 * DataUpdateSuspend and DataUpdateResume, and EventPropertiesChanged is raised with a delay flag.
 * The flag semaphoreUIControlsChangeEvents is lowered while code fills the editors, so the
 * handlers fired by those assignments find no visualizer and write nothing back. Subscribers are
 * kept in the control's Events list under static key objects.
 */
using System;
using System.Collections.Generic;
using OlapFormsFramework;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFramework.Olap.Metadata;
using FrameworkBase.Utils;
using FormsFramework.Common;
using DevExpress.XtraBars.Ribbon;
using OlapFormsFramework.Windows.Forms.Grid.Charting;
using LorsaZo.EventArguments;
using System.Drawing;
using DevExpress.Utils;
using FormsFramework.Windows.Forms;
using System.ComponentModel;

namespace LorsaZo.Windows.Forms.Charting
{
    /// <summary>
    /// Asks the subscriber for the visualizer whose chart the changed properties go to; null to drop the change.
    /// </summary>
    public delegate OlapFormsFramework.Windows.Forms.Grid.OlapVisualizer EventHandlerPropertiesChanging(object aSender, EventArgs aEventArgs);

    /// <summary>
    /// Class UC with properties of OLAP Chart.
    /// </summary>
	public partial class OlapChartPropertiesUC : AdvancedUserControl, IMultiLanguage
    {
        #region Items

        #region Semaphores

        /// <summary>
        /// Semaphore for UI control events.
        /// </summary>
        private bool semaphoreUIControlsChangeEvents = true;

        #endregion

        /// <summary>
        /// Olap chart.
        /// </summary>
        private OlapChart cngSettingsOld = null;

        /// <summary>
        /// If UI settings changed and need restore.
        /// </summary>
        private bool cngSettingsOldPropertiesChangingResult = false;

        /// <summary>
        /// Collection of images for UI.
        /// </summary>
        private static readonly ImageCollection imageCollection;

        #endregion

        #region Constructors (1)

        /// <summary>
        /// Static constructor.
        /// </summary>
        static OlapChartPropertiesUC()
        {
            // Loaded once and shared by all instances. UILoadItems uses each layout's integer
            // value as the image index into this collection.
            imageCollection = AdvancedImageCollection.ImageCollectionGet(typeof(OlapChartPropertiesUC), "OlapVisualizationLayout.png", new Size(16, 16));
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public OlapChartPropertiesUC()
        {
            // The order matters. InitializeComponent creates the editors, ControlInit gives the
            // layout combo its images, and only then does UILoadItems fill the items that the
            // reset below selects.
            InitializeComponent();
            ControlInit();
            UILoadItems();

            // Reset UI
            semaphoreUIControlsChangeEvents = false;
            // With the semaphore down, the EditValueChanged events raised by these assignments
            // reach UIEdit_EditValueChanged with no visualizer, so no chart is touched and no
            // event is raised.
            try
            {
                // Index 0 selects the first layout and the first argument in the order
                // Enum.GetValues listed them.
                _cbLayout.SelectedIndex = 0;
                _rgArgument.SelectedIndex = 0;
                _ceShowLegend.Checked = true;
                _ceShowLabels.Checked = false;
                _ceRotate.Checked = false;
            }
            finally
            {
                semaphoreUIControlsChangeEvents = true;
            }
        }        

        #endregion

        #region Methods (26)
        
        #region Methods (26) Load and Init

        /// <summary>
        /// Will be load combobox, rest radiobutton and fill data.
        /// </summary>
        private void UILoadItems()
        {
            // Also runs from LanguageUpdate, so the lists are cleared before they are refilled.
            // This avoids duplicate entries when the language changes.
            semaphoreUIControlsChangeEvents = false;
            try
            {
                _cbLayout.Properties.Items.Clear();
                foreach (OlapVisualizationLayout item in Enum.GetValues(typeof(OlapVisualizationLayout)))
                {
                    // Each entry holds the enum value itself, a localized caption and an image
                    // index equal to the value. For example, a layout whose value is 2 shows image
                    // 2 of the shared collection.
                    _cbLayout.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(FrameworkBase.Utils.ResourceUtils.StringGet(item), item, (int)item));
                }
                _rgArgument.Properties.Items.Clear();
                foreach (OlapChartArgument item in Enum.GetValues(typeof(OlapChartArgument)))
                {
                    // The item value is the enum member, so UIEdit_EditValueChanged can cast
                    // EditValue straight back to OlapChartArgument.
                    _rgArgument.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(item, FrameworkBase.Utils.ResourceUtils.StringGet(item)));
                }
            }
            finally
            {
                semaphoreUIControlsChangeEvents = true;
            }
        }

        /// <summary>
        /// Will be control init.
        /// </summary>
        private void ControlInit()
        {
            // Must be set before the items are added, because the items refer to images only by
            // index.
            _cbLayout.Properties.SmallImages = imageCollection;
        }
        
        #endregion

        #region Methods (26) Editors

        #region Methods (26) Editors for ArgsEvents

        /// <summary>
        /// Raise EventMeasuresListRequired.
        /// </summary>
        /// <returns>Raised event. If events is not exist function return empty list.</returns>
        private Triplet<List<OlapMetadataObjectBase>, bool, bool> EventMeasuresListRequiredGet()
        {
            // The handler is looked up by its static key. If several handlers are subscribed, the
            // combined delegate returns the last handler's result.
            if (Events[EVENT_MEASURES_LIST_REQUIRED] != null)
            {
                return ((EventHandlerMeasuresListRequired)Events[EVENT_MEASURES_LIST_REQUIRED]).Invoke();
            }
            else
            {
                // With no subscriber, the settings dialog receives an empty measure list and two
                // false flags.
                return new Triplet<List<OlapMetadataObjectBase>, bool, bool>(new List<OlapMetadataObjectBase>(), false, false);
            }
        }

        /// <summary>
        /// Raise EventPropertiesChanging.
        /// </summary>
        /// <returns>Raised event. If events is not exist function return null.</returns>
        private OlapFormsFramework.Windows.Forms.Grid.OlapVisualizer EventGetPropertiesChanging()
        {
            // Returns null while the semaphore is down or when nobody subscribes. Both editor
            // handlers and the settings button treat null as "do nothing".
            if (semaphoreUIControlsChangeEvents)
            {
                if (Events[EVENT_PROPERTIES_CHANGING] != null)
                {
                    return ((EventHandlerPropertiesChanging)Events[EVENT_PROPERTIES_CHANGING]).Invoke(this, EventArgs.Empty);
                }
            }
            return null;
        }

        /// <summary>
        /// Raise EventVisualizerChange.
        /// </summary>
        /// <param name="aVisualizationDelay">Timer (visible delay) before show chart.</param>
        private void EventVisualizerChanged(bool aVisualizationDelay)
        {
            // This is gated by the same semaphore. The flag comes from the callers: true for
            // argument, rotate and chart type, false for layout, legend and labels, and the
            // inverse of AutomaticPreview after the settings dialog.
            if (semaphoreUIControlsChangeEvents)
            {
                if (Events[EVENT_PROPERTIES_CHANGED] != null)
                {
                    ((System.EventHandler<EventArgsOlapChartPropertiesChanged>)Events[EVENT_PROPERTIES_CHANGED]).Invoke(this, new EventArgsOlapChartPropertiesChanged(aVisualizationDelay));
                }
            }
        }

        #endregion

        #region Method (2) Editor for ParentEvents

        /// <summary>
        /// Method for editor UIChartType (ChartType).
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void UIChartType_EventGalleryItemClick(object sender, GalleryItemClickEventArgs e)
        {
            // Runs when a gallery item of the chart-type control is clicked. With no visualizer,
            // the click changes nothing.
            OlapFormsFramework.Windows.Forms.Grid.OlapVisualizer visualizer = EventGetPropertiesChanging();
            if (visualizer != null)
            {
                visualizer.Chart.DataUpdateSuspend();
                // The Tag of each gallery item is expected to hold an OlapChartType value.
                OlapChartType chartType = (OlapChartType)e.Item.Tag;
                // The type is stored both in the persisted settings and on the live chart.
                // ChartWisdom is cleared here and in the argument branch of
                // UIEdit_EditValueChanged whenever the user picks a value by hand.
                visualizer.Chart.Settings.ChartType = chartType;
                visualizer.Chart.Settings.ChartWisdom = false;
                visualizer.Chart.Type = chartType;
                // Whether rotation is possible depends on the new type, so CanRotate is read again
                // only after Type has been set.
                _ceRotate.Enabled = visualizer.Chart.CanRotate;
                visualizer.Chart.DataUpdateResume();
                EventVisualizerChanged(true);
            }
        }

        /// <summary>
        /// Method for editor UIEdit (Event EditValueChanged).
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void UIEdit_EditValueChanged(object sender, EventArgs e)
        {
            // All five editors share this handler, and the sender tells which one changed.
            // Comparing by reference means only these exact controls match.
            OlapFormsFramework.Windows.Forms.Grid.OlapVisualizer visualizer = EventGetPropertiesChanging();
            if (visualizer != null)
            {
                visualizer.Chart.DataUpdateSuspend();
                // editFound becomes false only for an unknown sender. changeVisible is passed on
                // as the delay flag of EventPropertiesChanged.
                bool editFound = true;
                bool changeVisible = true;
                if (object.ReferenceEquals(sender, _cbLayout))
                {
                    // The layout goes to the chart settings and to the visualizer. Legend and
                    // labels are set only on the chart, not in its settings.
                    visualizer.Chart.Settings.Layout = (OlapVisualizationLayout)_cbLayout.EditValue;
                    visualizer.VisualizationLayout = (OlapVisualizationLayout)_cbLayout.EditValue;
                    changeVisible = false;
                }
                else if (object.ReferenceEquals(sender, _rgArgument))
                {
                    visualizer.Chart.Settings.ChartArgument = (OlapChartArgument)_rgArgument.EditValue;
                    visualizer.Chart.Settings.ChartWisdom = false;
                    visualizer.Chart.Argument = (OlapChartArgument)_rgArgument.EditValue;
                }
                else if (object.ReferenceEquals(sender, _ceShowLegend))
                {
                    visualizer.Chart.ShowLegend = (bool)_ceShowLegend.Checked;
                    changeVisible = false;
                }
                else if (object.ReferenceEquals(sender, _ceShowLabels))
                {
                    visualizer.Chart.ShowLabels = (bool)_ceShowLabels.Checked;
                    changeVisible = false;
                }
                else if (object.ReferenceEquals(sender, _ceRotate))
                {
                    // The check box value is unboxed once and written to both the settings and the
                    // live chart.
                    bool rotate = (bool)_ceRotate.EditValue;
                    visualizer.Chart.Settings.ChartRotate = rotate;
                    visualizer.Chart.Rotate = rotate;
                }
                else
                {
                    editFound = false;
                }
                // Resume is called on every path after Suspend, including an unknown sender. The
                // changed event is raised only for a known editor.
                visualizer.Chart.DataUpdateResume();
                if (editFound)
                {
                    EventVisualizerChanged(changeVisible);
                }
            }
        }

        #endregion
        
        #endregion

        #region Methods (26) RibbonControl

        /// <summary>
        /// Set RibbonControl for chart Ribbon Gallery component.
        /// </summary>
        public RibbonControl RibbonControl
        {
            set
            {
                // Forwarded to the chart-type control. The settings dialog also takes the ribbon
                // from that control.
                _ctcType.RibbonControl = value;
            }
        }

        #endregion

        #region Methods (26) Properties init

        /// <summary>
        /// Init properties (call EventVisualizationModeChanged, if AVisualizer nedd show chart layout/different, will be activated).
        /// </summary>
        /// <param name="aVisualizer">OlapVisualizer.</param>
        public void PropertiesInit(OlapFormsFramework.Windows.Forms.Grid.OlapVisualizer aVisualizer)
        {
            // This overload always subscribes to visualization mode changes.
            PropertiesInit(aVisualizer, true);
        }

        /// <summary>
        /// Init properties.
        /// </summary>
        /// <param name="aVisualizer">OlapVisualizer.</param>
        /// <param name="aAddEventVisualizationModeChanged">If true will be add event EventVisualizationModeChanged.</param>
        public void PropertiesInit(OlapFormsFramework.Windows.Forms.Grid.OlapVisualizer aVisualizer, bool aAddEventVisualizationModeChanged)
        {
            // The semaphore is lowered so that loading the editors from aVisualizer never writes
            // back into it or raises EventPropertiesChanged.
            semaphoreUIControlsChangeEvents = false;
            try
            {
                _cbLayout.EditValue = aVisualizer.VisualizationLayout;
                _rgArgument.EditValue = aVisualizer.Chart.Argument;
                _ctcType.ChartType = aVisualizer.Chart.Type;
                _ceShowLegend.EditValue = aVisualizer.Chart.ShowLegend;
                _ceShowLabels.EditValue = aVisualizer.Chart.ShowLabels;
                _ceRotate.EditValue = aVisualizer.Chart.Rotate;
                _ceRotate.Enabled = aVisualizer.Chart.CanRotate;
                // The layout can be chosen only while the visualizer is in chart mode.
                _cbLayout.Enabled = (aVisualizer.VisualizationMode == OlapVisualizationMode.ovmChart);
                if (aAddEventVisualizationModeChanged)
                {
                    // Each call with true adds one more handler to the visualizer, and this class
                    // never removes it.
                    aVisualizer.EventVisualizationModeChanged += new EventHandler((sndr, arga) =>
                        {
                            // The mode is read from the sender, the visualizer that raised the
                            // event.
                            _cbLayout.Enabled = (((OlapFormsFramework.Windows.Forms.Grid.OlapVisualizer)sndr).VisualizationMode == OlapVisualizationMode.ovmChart);
                        });
                }
            }
            finally
            {
                semaphoreUIControlsChangeEvents = true;
            }
        }

        #endregion

        #region Method (1) For Implement IMultiLanguage

        /// <summary>
        /// Reload items.
        /// </summary>
        void FormsFramework.Common.IMultiLanguage.LanguageUpdate()
        {
            // Rebuilds the layout and argument lists so their captions are fetched again through
            // ResourceUtils.StringGet.
            UILoadItems();
        }

        #endregion

        #endregion

        #region Events (4)

        #region Methods (4) Event works with details of measures

        /// <summary>
        /// Constant for EventMeasuresListRequired event.
        /// </summary>
        private static readonly object EVENT_MEASURES_LIST_REQUIRED = new object();

        /// <summary>
        /// Use when chart layot detail is needed.
        /// </summary>
        public event EventHandlerMeasuresListRequired EventMeasuresListRequired
        {
            add
            {
                // Stored under the same key that EventMeasuresListRequiredGet looks up. The result
                // supplies the measures given to the settings dialog.
                Events.AddHandler(EVENT_MEASURES_LIST_REQUIRED, value);
            }
            remove
            {
                Events.RemoveHandler(EVENT_MEASURES_LIST_REQUIRED, value);
            }
        }
        
        #endregion

        #region Methods (4) Event for before chart properties change

        /// <summary>
        /// Constant for EventPropertiesChanging event.
        /// </summary>
        private static readonly object EVENT_PROPERTIES_CHANGING = new object();

        /// <summary>
        /// This event is used for trigger user setting before user chart properties change.
        /// </summary>
        public event EventHandlerPropertiesChanging EventPropertiesChanging
        {
            add
            {
                // The returned visualizer decides whether a change is applied, so a subscriber can
                // block edits by returning null.
                Events.AddHandler(EVENT_PROPERTIES_CHANGING, value);
            }
            remove
            {
                Events.RemoveHandler(EVENT_PROPERTIES_CHANGING, value);
            }
        }
        
        #endregion

        #region Methods (4) Event for after chart properties change

        /// <summary>
        /// Constant for EventPropertiesChanged event.
        /// </summary>
        private static readonly object EVENT_PROPERTIES_CHANGED = new object();

        /// <summary>
        /// This event is used for trigger user setting after user chart properties change.
        /// </summary>
        public event EventHandler<EventArgsOlapChartPropertiesChanged> EventPropertiesChanged
        {
            add
            {
                // EventVisualizerChanged raises this event only after a change has been applied to
                // a visualizer.
                Events.AddHandler(EVENT_PROPERTIES_CHANGED, value);
            }
            remove
            {
                Events.RemoveHandler(EVENT_PROPERTIES_CHANGED, value);
            }
        }
        
        #endregion

        #endregion
    }
}
