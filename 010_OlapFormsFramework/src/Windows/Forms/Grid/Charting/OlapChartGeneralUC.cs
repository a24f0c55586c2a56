/*
 * Edits the general options of an OlapChartSettings object through a fixed panel of DevExpress
 * editors: a chart-wisdom check box, a layout image combo, an argument radio group, a chart type
 * gallery, a rotate check box and a maximum-data-items spinner. A caller assigns DataSource and
 * then calls DataBind, which copies the settings into the editors and only at its end arms
 * isSettingsChanging. From then on, OnSettingsChanged and OnGalleryItemClick write each user edit
 * straight into that same settings instance. Depending on the editor, they then raise a specific
 * event, EventEditValueChanged with a scope value, or both. The fireEvents flag silences the four
 * Trigger methods while LanguageUpdate rebuilds the localized combo and radio items.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using FrameworkBase.Utils;

using FormsFramework.Common;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;

using OlapFormsFramework.Common.EventArguments;

namespace OlapFormsFramework.Windows.Forms.Grid.Charting
{
    /// <summary>
    /// Olap chart general page UserControl class.
    /// </summary>
    public class OlapChartGeneralUC: AdvancedUserControl, IMultiLanguage
    {
        #region Private variables

        /// <summary>
        /// Gate for both change handlers. It is false after DataSource is assigned and true once
        /// DataBind has loaded the editors, so the values DataBind pushes in are not treated as
        /// user edits.
        /// </summary>
        private bool                    isSettingsChanging;
        /// <summary>
        /// When false, each Trigger method returns without raising anything. Only LanguageUpdate
        /// clears it, and it restores it in a finally block.
        /// </summary>
        private bool                    fireEvents                                  = true;
        /// <summary>
        /// Edits are written into the instance passed to DataSource, not into a copy held here, so
        /// anyone holding that reference sees them at once.
        /// </summary>
        private OlapChartSettings       settings;
        /// <summary>
        /// One image strip shared by every instance and loaded once by the static constructor. Each
        /// layout item uses its enum value as its index into it.
        /// </summary>
        private static ImageCollection  imageCollection;
        /// <summary>
        /// Key objects for the inherited Events list. Being static, each key is shared by all
        /// instances, while the handler lists stored under them stay per instance.
        /// </summary>
        private static readonly object  eventArgumentChanged;
        private static readonly object  eventChartTypeChanged;
        private static readonly object  eventEditValueChanged;
        private static readonly object  eventRotateChanged;

        #endregion

        #region Private components

        private IContainer              components;
        private AdvancedLabel           lblChartWisdom;
        private AdvancedCheckEdit       ceChartWisdom;
        private AdvancedLabel           lblLayout;
        private AdvancedLabel           lblArgument;
        private AdvancedLabel           lblType;
        private AdvancedLabel           lblProperties;
        private ImageComboBoxEdit       cbLayout;
        private ChartTypeControl        ctcType;
        private RadioGroup              rgArgument;
        private AdvancedCheckEdit       ceRotate;
        private AdvancedLabel           lblMaxDataItems;
        private SpinEdit                seMaxDataItems;

        #endregion

        #region Construction and destruction

        /// <summary>
        /// Runs once for the type, so the event keys and the image collection exist before any
        /// instance subscribes a handler or binds images.
        /// </summary>
        static OlapChartGeneralUC()
        {
            eventArgumentChanged                                                        = new object();
            eventChartTypeChanged                                                       = new object();
            eventEditValueChanged                                                       = new object();
            eventRotateChanged                                                          = new object();
            // Loads the layout icons at 16 by 16 pixels from the named resource next to this type.
            // The result is kept in the static field and reused by every instance.
            imageCollection                                                             = AdvancedImageCollection.ImageCollectionGet(typeof(OlapChartGeneralUC),"OlapVisualizationLayout.png",new Size(16,16));

        } // OlapChartGeneralUC

        /// <summary>
        /// Default constructor.
        /// </summary>
        public OlapChartGeneralUC()
        {
            // The controls must exist before BindImages and LanguageUpdate touch cbLayout and
            // rgArgument, so this order cannot change.
            this.componentInitialize();
            this.BindImages();
            this.LanguageUpdate();

        } // OlapChartGeneralUC

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets settings.
        /// </summary>
        public OlapChartSettings DataSource
        {
            get { return this.settings; }
            set
            {
                // Assigning a new object disarms the handlers until DataBind runs again. Until
                // then, the editors still show the old values and cannot write into the new
                // object.
                this.settings = value;
                this.isSettingsChanging = false;

            } // set

        } // DataSource

        /// <summary>
        /// Sets RibbonControl.
        /// </summary>
        public RibbonControl RibbonControl
        {
            set
            {
                // Write-only pass-through to the chart type gallery control; the value is not kept
                // here.
                this.ctcType.RibbonControl = value;

            } // set

        } // RibbonControl

        /// <summary>
        /// Gets or sets whether the visualization layout editor is enabled.
        /// </summary>
        public bool LayoutEnabled
        {
            get
            {

            // Reflects only the combo's Enabled state; the layout value and the settings are not
            // involved.
            return this.cbLayout.Enabled;

            } // get

            set
            {
                // Disabling the combo stops user edits of the layout, but DataBind still writes
                // the settings value into it.
                this.cbLayout.Enabled = value;

            } // set

        } // LayoutEnabled
        #endregion

        #region Events

        /// <summary>
        /// Event argument changed event.
        /// </summary>
        public event EventHandler EventArgumentChanged
        {
            // Handlers live in the Events list under the static key rather than in a delegate
            // field, so unsubscribed events cost no storage.
            add { this.Events.AddHandler(eventArgumentChanged,value); }
            remove { this.Events.RemoveHandler(eventArgumentChanged,value); }

        } // EventArgumentChanged

        /// <summary>
        /// Argument changed.
        /// </summary>
        private void TriggerEventArgumentChanged()
        {
            // All four Trigger methods share this pattern: do nothing while fireEvents is false,
            // look up the delegate by its key, and call it only if someone subscribed.
            if (this.fireEvents)
            {
                // The lookup returns the combined delegate for every handler added under this key,
                // or null when none are left.
                EventHandler eh                                                         = (EventHandler)(this.Events[eventArgumentChanged]);
                if (null != eh)
                    eh(this,EventArgs.Empty);

            } // if

        } // TriggerEventArgumentChanged

        /// <summary>
        /// Event chart type changed event.
        /// </summary>
        public event EventHandler EventChartTypeChanged
        {
            add { this.Events.AddHandler(eventChartTypeChanged,value); }
            remove { this.Events.RemoveHandler(eventChartTypeChanged,value); }

        } // EventChartTypeChanged

        /// <summary>
        /// Chart type changed.
        /// </summary>
        private void TriggerEventChartTypeChanged()
        {
            if (this.fireEvents)
            {
                EventHandler eh                                                         = (EventHandler)(this.Events[eventChartTypeChanged]);
                if (null != eh)
                    eh(this,EventArgs.Empty);

            } // if

        } // TriggerEventChartTypeChanged

        /// <summary>
        /// Event edit value changed event.
        /// </summary>
        public event EventHandler<EventArgsOlapChartSettingsChanged> EventEditValueChanged
        {
            add { this.Events.AddHandler(eventEditValueChanged,value); }
            remove { this.Events.RemoveHandler(eventEditValueChanged,value); }

        } // EventEditValueChanged

        /// <summary>
        /// Edit value changed.
        /// </summary>
        /// <param name="scopeChanged">Changed scope.</param>
        private void TriggerEventEditValueChanged(OlapChartSettingsChanged scopeChanged)
        {
            if (this.fireEvents)
            {
                // Uses the generic handler type, matching the type the add accessor stored under
                // this key.
                EventHandler<EventArgsOlapChartSettingsChanged> eh                      = (EventHandler<EventArgsOlapChartSettingsChanged>)(this.Events[eventEditValueChanged]);
                // A new argument object is built on each call, carrying the scope of the change so
                // listeners can react narrowly.
                if (null != eh)
                    eh(this,new EventArgsOlapChartSettingsChanged(scopeChanged));

            } // if

        } // TriggerEventEditValueChanged

        /// <summary>
        /// Event rotate changed event.
        /// </summary>
        public event EventHandler EventRotateChanged
        {
            add { this.Events.AddHandler(eventRotateChanged,value); }
            remove { this.Events.RemoveHandler(eventRotateChanged,value); }

        } // EventRotateChanged

        /// <summary>
        /// Rotate changed.
        /// </summary>
        private void TriggerEventRotateChanged()
        {
            if (this.fireEvents)
            {
                EventHandler eh                                                         = (EventHandler)(this.Events[eventRotateChanged]);
                if (null != eh)
                    eh(this,EventArgs.Empty);

            } // if

        } // TriggerEventRotateChanged

        #endregion

        #region Public methods

        /// <summary>
        /// Dispose components.
        /// </summary>
        /// <param name="aDisposing">Are we disposing?</param>
        protected override void Dispose(bool aDisposing)
        {
            try
            {
                // Disposes the container that was handed to ChartTypeControl at construction. Only
                // explicit disposal does this, not finalization.
                if ((aDisposing) && (null != this.components))
                    this.components.Dispose();

            } // try
            finally
            {
                // Placed in finally so the base control is disposed even if disposing the
                // container throws.
                base.Dispose(aDisposing);

            } // finally

        } // Dispose

        /// <summary>
        /// Data bind.
        /// </summary>
        public void DataBind()
        {
            // Requires DataSource to be set first, because a null settings object fails here. Each
            // assignment can raise EditValueChanged on its editor, but after a fresh DataSource
            // the gate is still false, so OnSettingsChanged ignores them.
            this.ceChartWisdom.Checked                                                  = this.settings.ChartWisdom;
            this.cbLayout.EditValue                                                     = this.settings.Layout;
            this.rgArgument.EditValue                                                   = this.settings.ChartArgument;
            // The gallery control receives the type directly; clicks in it later come back through
            // OnGalleryItemClick.
            this.ctcType.ChartType                                                      = this.settings.ChartType;
            this.ceRotate.Checked                                                       = this.settings.ChartRotate;
            // The spinner holds a decimal, so the int is widened here and converted back to int in
            // OnSettingsChanged.
            this.seMaxDataItems.EditValue                                               = new decimal(this.settings.MaxDataItems);
            // Armed last, so only changes made after all editors are loaded reach the settings and
            // the events.
            this.isSettingsChanging                                                     = true;

        } // DataBind

        #endregion

        #region IMultiLanguage members

        void IMultiLanguage.LanguageUpdate()
        {
            // The interface member forwards to the private method that the constructor also calls,
            // so language refreshes from outside run the same rebuild.
            this.LanguageUpdate();

        } // IMultiLanguage.LanguageUpdate

        #endregion

        #region Private methods

        /// <summary>
        /// Update language dependent contents.
        /// </summary>
        private void LanguageUpdate()
        {
            try
            { // Language dependent fill contents
                // Only the Trigger methods check this flag. Writes to the settings inside
                // OnSettingsChanged are not blocked by it.
                this.fireEvents                                                         = false;
                // Items are cleared first so a repeated language update replaces the list instead
                // of appending a second copy.
                this.cbLayout.Properties.Items.Clear();
                // Each layout value becomes an item whose text is its localized string, whose
                // value is the enum itself and whose image index is its numeric value. For
                // example, a member with value 2 shows the third image of imageCollection.
                foreach (OlapVisualizationLayout en in Enum.GetValues(typeof(OlapVisualizationLayout)))
                    this.cbLayout.Properties.Items.Add(new ImageComboBoxItem(ResourceUtils.StringGet(en),en,(int)en));
                this.rgArgument.Properties.Items.Clear();
                // Radio items store the enum value itself, which is why OnSettingsChanged can cast
                // rgArgument.EditValue straight back to OlapChartArgument.
                foreach (OlapChartArgument en in Enum.GetValues(typeof(OlapChartArgument)))
                    this.rgArgument.Properties.Items.Add(new RadioGroupItem(en,ResourceUtils.StringGet(en)));

            } // try
            finally
            {
                // Restored in finally, so a failing resource lookup cannot leave all events
                // switched off.
                this.fireEvents                                                         = true;

            } // finally

        } // LanguageUpdate

        /// <summary>
        /// Gallery item click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnGalleryItemClick(object sender,GalleryItemClickEventArgs e)
        {
            // Clicks before DataBind change neither the settings nor the listeners.
            if (this.isSettingsChanging)
            {
                // The item's Tag must hold an OlapChartType. Any other value makes this cast
                // throw.
                OlapChartType ct                                                        = (OlapChartType)e.Item.Tag;
                this.settings.ChartType                                                 = ct;
                // Picking a type by hand turns chart wisdom off. The handler is detached while the
                // box is unchecked so OnSettingsChanged does not run for it, and the setting is
                // cleared directly below.
                this.ceChartWisdom.EditValueChanged -= new EventHandler(this.OnSettingsChanged);
                this.ceChartWisdom.Checked                                              = false;
                this.settings.ChartWisdom                                               = false;
                this.ceChartWisdom.EditValueChanged += new EventHandler(this.OnSettingsChanged);
                // Whether rotation is allowed depends on the newly chosen type. Only the box's
                // enabled state changes here; its checked state and ChartRotate stay as they were.
                this.ceRotate.Enabled                                                   = OlapChart.CanRotateGet(ct);
                // The specific event is raised first, then the general one with the full scope,
                // because the type change may affect every part of the chart.
                this.TriggerEventChartTypeChanged();
                this.TriggerEventEditValueChanged(OlapChartSettingsChanged.ocscAll);

            } // if

        } // OnGalleryItemClick

        /// <summary>
        /// Load components.
        /// </summary>
        private void componentInitialize()
        {
            // Container for components that need disposal; Dispose releases it.
            this.components                                                             = new Container();
            this.lblChartWisdom                                                         = new AdvancedLabel();
            this.ceChartWisdom                                                          = new AdvancedCheckEdit();
            this.lblLayout                                                              = new AdvancedLabel();
            this.lblArgument                                                            = new AdvancedLabel();
            this.lblType                                                                = new AdvancedLabel();
            this.lblProperties                                                          = new AdvancedLabel();
            this.cbLayout                                                               = new ImageComboBoxEdit();
            // The gallery control is the only editor built with the container rather than added to
            // it here.
            this.ctcType                                                                = new ChartTypeControl(this.components);
            this.rgArgument                                                             = new RadioGroup();
            this.ceRotate                                                               = new AdvancedCheckEdit();
            this.lblMaxDataItems                                                        = new AdvancedLabel();
            this.seMaxDataItems                                                         = new SpinEdit();
            ((ISupportInitialize)this.ceChartWisdom.Properties).BeginInit();
            ((ISupportInitialize)this.cbLayout.Properties).BeginInit();
            ((ISupportInitialize)this.rgArgument.Properties).BeginInit();
            ((ISupportInitialize)this.ceRotate.Properties).BeginInit();
            ((ISupportInitialize)this.seMaxDataItems.Properties).BeginInit();
            ((Control)this).SuspendLayout();
            ((Control)this.lblChartWisdom).Anchor                                       = ((AnchorStyles)(AnchorStyles.Left | AnchorStyles.Top));
            ((Control)this.lblChartWisdom).Location                                     = new Point(9,10);
            ((Control)this.lblChartWisdom).Name                                         = "_lblChartWisdom";
            this.lblChartWisdom.ResourceID                                              = "OlapChartGeneralUC_lblChartWisdom_Text";
            ((Control)this.lblChartWisdom).Size                                         = new Size(160,13);
            ((Control)this.lblChartWisdom).TabIndex                                     = 0;
            ((Control)this.ceChartWisdom).Anchor                                        = ((AnchorStyles)(AnchorStyles.Left | AnchorStyles.Top));
            ((Control)this.ceChartWisdom).Location                                      = new Point(169,9);
            ((Control)this.ceChartWisdom).Name                                          = "_ceChartWisdom";
            // The box has no caption of its own; lblChartWisdom, placed to its left, labels it.
            this.ceChartWisdom.Properties.Caption                                       = "";
            ((Control)this.ceChartWisdom).Size                                          = new Size(160,18);
            ((Control)this.ceChartWisdom).TabIndex                                      = 1;
            // Every editor except the gallery uses OnSettingsChanged, which tells them apart by
            // sender reference.
            this.ceChartWisdom.EditValueChanged                                        += new EventHandler(this.OnSettingsChanged);
            ((Control)this.lblLayout).Anchor                                            = ((AnchorStyles)(AnchorStyles.Left | AnchorStyles.Top));
            ((Control)this.lblLayout).Location                                          = new Point(9,38);
            ((Control)this.lblLayout).Name                                              = "_lblLayout";
            this.lblLayout.ResourceID                                                   = "OlapChartGeneralUC_lblLayout_Text";
            ((Control)this.lblLayout).Size                                              = new Size(110,13);
            ((Control)this.lblLayout).TabIndex                                          = 2;
            ((Control)this.cbLayout).Anchor                                             = ((AnchorStyles)(AnchorStyles.Left | AnchorStyles.Top));
            ((Control)this.cbLayout).Location                                           = new Point(170,36);
            ((Control)this.cbLayout).Name                                               = "_cbLayout";
            // The image combo gets its drop-down button explicitly here.
            this.cbLayout.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            ((Control)this.cbLayout).Size                                               = new Size(160,20);
            ((Control)this.cbLayout).TabIndex                                           = 3;
            this.cbLayout.EditValueChanged                                             += new EventHandler(this.OnSettingsChanged);
            ((Control)this.lblArgument).Anchor                                          = ((AnchorStyles)(AnchorStyles.Left | AnchorStyles.Top));
            ((Control)this.lblArgument).Location                                        = new Point(9,66);
            ((Control)this.lblArgument).Name                                            = "_lblArgument";
            this.lblArgument.ResourceID                                                 = "OlapChartGeneralUC_lblArgument_Text";
            ((Control)this.lblArgument).Size                                            = new Size(110,13);
            ((Control)this.lblArgument).TabIndex                                        = 4;
            ((Control)this.rgArgument).Anchor                                           = ((AnchorStyles)(AnchorStyles.Left | AnchorStyles.Top));
            ((Control)this.rgArgument).Location                                         = new Point(167,59);
            ((Control)this.rgArgument).Name                                             = "_rgArgument";
            // The transparent back color, together with the flag below and no border, lets the
            // radio group blend into the panel, which is itself transparent.
            this.rgArgument.Properties.Appearance.BackColor                             = Color.Transparent;
            this.rgArgument.Properties.Appearance.Options.UseBackColor                  = true;
            this.rgArgument.Properties.BorderStyle                                      = BorderStyles.NoBorder;
            ((Control)this.rgArgument).Size                                             = new Size(160,52);
            ((Control)this.rgArgument).TabIndex                                         = 5;
            this.rgArgument.EditValueChanged                                           += new EventHandler(this.OnSettingsChanged);
            ((Control)this.lblType).Anchor                                              = ((AnchorStyles)(AnchorStyles.Left | AnchorStyles.Top));
            ((Control)this.lblType).Location                                            = new Point(9,117);
            ((Control)this.lblType).Name                                                = "_lblType";
            this.lblType.ResourceID                                                     = "OlapChartGeneralUC_lblType_Text";
            ((Control)this.lblType).Size                                                = new Size(110,16);
            ((Control)this.lblType).TabIndex                                            = 6;
            ((Control)this.ctcType).Anchor                                              = ((AnchorStyles)(AnchorStyles.Left | AnchorStyles.Top));
            ((Control)this.ctcType).Location                                            = new Point(170,113);
            ((Control)this.ctcType).Name                                                = "_ctcType";
            ((Control)this.ctcType).Size                                                = new Size(160,26);
            ((Control)this.ctcType).TabIndex                                            = 7;
            // A chart type choice comes through the gallery's item click rather than an
            // EditValueChanged event, so it needs its own handler.
            this.ctcType.EventGalleryItemClick                                         += new GalleryItemClickEventHandler(this.OnGalleryItemClick);
            ((Control)this.lblProperties).Anchor                                        = ((AnchorStyles)(AnchorStyles.Left | AnchorStyles.Top));
            ((Control)this.lblProperties).Location                                      = new Point(9,181);
            ((Control)this.lblProperties).Name                                          = "_lblProperties";
            this.lblProperties.ResourceID                                               = "OlapChartGeneralUC_lblProperties_Text";
            ((Control)this.lblProperties).Size                                          = new Size(110,16);
            ((Control)this.lblProperties).TabIndex                                      = 10;
            ((Control)this.ceRotate).Anchor                                             = ((AnchorStyles)(AnchorStyles.Left | AnchorStyles.Top));
            ((Control)this.ceRotate).Location                                           = new Point(170,180);
            ((Control)this.ceRotate).Name                                               = "_ceRotate";
            this.ceRotate.Properties.Caption                                            = "";
            this.ceRotate.ResourceID                                                    = "OlapChartGeneralUC_ceRotate_Text";
            ((Control)this.ceRotate).Size                                               = new Size(160,18);
            ((Control)this.ceRotate).TabIndex                                           = 11;
            this.ceRotate.EditValueChanged                                             += new EventHandler(this.OnSettingsChanged);
            ((Control)this.lblMaxDataItems).AutoSize                                    = false;
            ((Control)this.lblMaxDataItems).Location                                    = new Point(9,146);
            ((Control)this.lblMaxDataItems).Name                                        = "_lblMaxDataItems";
            ((Control)this.lblMaxDataItems).Size                                        = new Size(130,26);
            ((Control)this.lblMaxDataItems).TabIndex                                    = 8;
            this.lblMaxDataItems.ResourceID                                             = "OlapChartGeneralUC_lblMaxDataItems_Text";
            // The decimal(int[]) constructor takes the low, middle and high 32-bit words plus a
            // flags word, so {100,0,0,0} is 100.
            this.seMaxDataItems.EditValue                                               = new decimal(new int[] { 100,0,0,0 });
            this.seMaxDataItems.Properties.MinValue                                     = new decimal(new int[] { 0,0,0,0 });
            // With a maximum of int.MaxValue and a minimum of 0, any value the spinner accepts
            // fits in the int cast in OnSettingsChanged.
            this.seMaxDataItems.Properties.MaxValue                                     = new decimal(new int[] { int.MaxValue,0,0,0 });
            // The "D" mask limits entry to whole decimal digits, so the value reaching the int
            // cast has no fraction.
            this.seMaxDataItems.Properties.Mask.EditMask                                = "D";
            ((Control)this.seMaxDataItems).Location                                     = new Point(170,150);
            ((Control)this.seMaxDataItems).Name                                         = "_seMaxDataItems";
            ((Control)this.seMaxDataItems).Size                                         = new Size(160,20);
            ((Control)this.seMaxDataItems).TabIndex                                     = 9;
            this.seMaxDataItems.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            // Attached after the default of 100 is set, so that assignment does not reach the
            // handler. Before DataBind, the handler ignores changes anyway.
            this.seMaxDataItems.EditValueChanged                                       += new EventHandler(this.OnSettingsChanged);
            ((Control)this).BackColor                                                   = Color.Transparent;
            ((Control)this).Controls.Add(this.lblChartWisdom);
            ((Control)this).Controls.Add(this.ceChartWisdom);
            ((Control)this).Controls.Add(this.ceRotate);
            ((Control)this).Controls.Add(this.rgArgument);
            ((Control)this).Controls.Add(this.ctcType);
            ((Control)this).Controls.Add(this.cbLayout);
            ((Control)this).Controls.Add(this.lblProperties);
            ((Control)this).Controls.Add(this.lblType);
            ((Control)this).Controls.Add(this.lblArgument);
            ((Control)this).Controls.Add(this.lblLayout);
            ((Control)this).Controls.Add(this.lblMaxDataItems);
            ((Control)this).Controls.Add(this.seMaxDataItems);
            ((Control)this).MinimumSize                                                 = new Size(344,220);
            ((Control)this).Name                                                        = "OlapChartGeneralUC";
            // This flat style applies to this control alone, because the line below turns off the
            // application-wide default look.
            this.LookAndFeel.Style                                                      = LookAndFeelStyle.Flat;
            this.LookAndFeel.UseDefaultLookAndFeel                                      = false;
            // Makes the transparent BackColor set above take effect in the DevExpress appearance.
            base.Appearance.Options.UseBackColor                                        = true;
            ((ISupportInitialize)this.ceChartWisdom.Properties).EndInit();
            ((ISupportInitialize)this.cbLayout.Properties).EndInit();
            ((ISupportInitialize)this.rgArgument.Properties).EndInit();
            ((ISupportInitialize)this.ceRotate.Properties).EndInit();
            ((ISupportInitialize)this.seMaxDataItems.Properties).EndInit();
            ((Control)this).ResumeLayout(false);

        } // componentInitialize

        /// <summary>
        /// Bind images.
        /// </summary>
        private void BindImages()
        {
            // Assigns the shared strip; the image indexes given in LanguageUpdate are enum values
            // that point into it.
            this.cbLayout.Properties.SmallImages = imageCollection;

        } // BindImages

        /// <summary>
        /// Settings changed.
        /// </summary>
        /// <param name="aSender">Sender.</param>
        /// <param name="aE">Event arguments.</param>
        private void OnSettingsChanged(object aSender,EventArgs aE)
        {
            // Nothing is written to the settings and no event is raised before DataBind.
            if (this.isSettingsChanging)
            {
                // Defaults to raising the general event with the full scope. The branches below
                // narrow the scope or cancel it.
                bool valueChanged                                                       = true;
                OlapChartSettingsChanged scopeChange                                    = OlapChartSettingsChanged.ocscAll;
                // A chart-wisdom change updates the settings but raises no event of its own.
                if (object.ReferenceEquals(aSender,this.ceChartWisdom))
                {
                    this.settings.ChartWisdom                                           = this.ceChartWisdom.Checked;
                    valueChanged                                                        = false;

                } // if
                else if (object.ReferenceEquals(aSender,this.cbLayout))
                {
                    // Layout and maximum items report their own scopes, so listeners can refresh
                    // only that part instead of the whole chart.
                    this.settings.Layout                                                = (OlapVisualizationLayout)(this.cbLayout.EditValue);
                    scopeChange                                                         = OlapChartSettingsChanged.ocscLayout;

                } // else if
                else if (object.ReferenceEquals(aSender,this.rgArgument))
                {
                    // Changing the argument also turns chart wisdom off, as a gallery pick does.
                    // It raises EventArgumentChanged and then EventEditValueChanged with the full
                    // scope.
                    this.settings.ChartArgument                                         = (OlapChartArgument)(this.rgArgument.EditValue);
                    // Detached so unchecking the box does not re-enter this method for the wisdom
                    // branch; the setting is cleared directly instead.
                    this.ceChartWisdom.EditValueChanged -= new EventHandler(this.OnSettingsChanged);
                    this.ceChartWisdom.Checked                                          = false;
                    this.settings.ChartWisdom                                           = false;
                    this.ceChartWisdom.EditValueChanged += new EventHandler(this.OnSettingsChanged);
                    this.TriggerEventArgumentChanged();

                } // else if
                else if (object.ReferenceEquals(aSender,this.ceRotate))
                {
                    // The check edit's value must be a bool for this cast. Rotation raises
                    // EventRotateChanged first and then the general event with the full scope.
                    this.settings.ChartRotate                                           = (bool)(this.ceRotate.EditValue);
                    this.TriggerEventRotateChanged();

                } // else if
                else if (object.ReferenceEquals(aSender,this.seMaxDataItems))
                {
                    // The int cast drops any fraction. For example, a spinner value of 250 stores
                    // 250, and the mask and range keep the value whole and within int.
                    this.settings.MaxDataItems                                          = (int)(this.seMaxDataItems.Value);
                    scopeChange                                                         = OlapChartSettingsChanged.ocscMaxDataItems;

                } // else if
                else
                    valueChanged                                                        = false;
                // Reached with valueChanged true only for layout, argument, rotate and
                // maximum-items changes. An unknown sender and the wisdom box raise nothing.
                if (valueChanged)
                    this.TriggerEventEditValueChanged(scopeChange);

            } // if

        } // OnSettingsChanged

        #endregion

    } // OlapChartGeneralUC

} // OlapFormsFramework.Windows.Forms.Grid.Charting
