/*
 * Edits how one measure is charted in a small popup: which chart pane it goes to and, optionally,
 * a chart type that overrides the default one. The owner sets ChartPane, ChartType and the default
 * type through DefaultChartTypeChange before the popup opens. OnEnter copies the committed
 * chartType and chartPane into the editors, and the gallery drop-down changes only
 * selectedChartType. ApplyClick commits the editors back into chartType and chartPane, closes the
 * parent form, and raises EventPropertiesChanged only when either value differs. The default chart
 * type limits which gallery items are offered and whether panes beyond the first appear in the
 * combo.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using FormsFramework;
using FormsFramework.Common;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using FrameworkBase.Collections;
using FrameworkBase.Utils;
using OlapFormsFramework;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid.Charting;
using SeriesViewFactory = DevExpress.XtraCharts.Native.SeriesViewFactory;
using ViewType = DevExpress.XtraCharts.ViewType;

namespace LorsaZo.Windows.Forms
{
    public class MeasurePropertiesUC : AdvancedUserControl, IMultiLanguage
    {
        /// <summary>
        /// OlapChartType values at or above this number go into the second (3D) gallery group; all
        /// others go into the first.
        /// </summary>
        private const int First3DChartTypeIndex = 27;

        /// <summary>
        /// Key into the inherited Events list; one shared instance is enough because each control
        /// has its own list.
        /// </summary>
        private static readonly object EventPropertiesChangedKey;
        /// <summary>
        /// Shared by all instances. Both collections receive the same images in the same order, so
        /// an index found in SeriesViewFactory.ViewTypes picks the matching picture at either size.
        /// </summary>
        private static ImageCollection smallImages;
        private static ImageCollection largeImages;

        /// <summary>
        /// Committed pane, changed only by Apply, ChartPropertiesEnable, DefaultChartTypeChange or
        /// the property setter; the combo holds the uncommitted choice.
        /// </summary>
        private OlapChartPane chartPane;
        /// <summary>
        /// Committed override type; null means the measure follows the default chart type.
        /// </summary>
        private OlapChartType? chartType = null;
        /// <summary>
        /// Type currently shown on the drop-down button, set by gallery clicks and by
        /// ChartTypeShow. It keeps its last value when the override is cleared, so re-checking the
        /// box restores it.
        /// </summary>
        private OlapChartType selectedChartType;
        /// <summary>
        /// Null until DefaultChartTypeChange first runs; while null, every chart type is offered
        /// and all panes are listed.
        /// </summary>
        private OlapChartType? defaultChartType;
        /// <summary>
        /// Cleared while a gallery is rebuilt; PropertiesChangedRaise raises nothing while it is
        /// false.
        /// </summary>
        private bool eventsEnabled = true;

        private IContainer components;
        private AdvancedTabControl _atcMain;
        private AdvancedTabPage _atpTable;
        private AdvancedTabPage _atpChart;
        private AdvancedLabel _alPane;
        private AdvancedComboBox _acbPane;
        private DevExpress.XtraEditors.DropDownButton _ddbType;
        private AdvancedGalleryControl _agcType;
        private AdvancedCheckEdit _aceOverrideType;
        private AdvancedButton _abApply;
        private AdvancedButton _abCancel;

        static MeasurePropertiesUC()
        {
            EventPropertiesChangedKey = new object();
            smallImages = new ImageCollection();
            smallImages.ImageSize = new Size(16, 16);
            largeImages = new ImageCollection();
            largeImages.ImageSize = new Size(32, 32);
            foreach (Image image in SeriesViewFactory.SeriesViewImages)
            {
                smallImages.AddImage(image);
                largeImages.AddImage(image);
            }
        }

        /// <summary>
        /// Starts with every chart type in the gallery and every pane in the combo, because no
        /// default type is known yet.
        /// </summary>
        public MeasurePropertiesUC()
        {
            InitializeComponent();
            ImagesAssign();
            GalleryFill();
            ComboFill(_acbPane, typeof(OlapChartPane), int.MaxValue);
            chartPane = OlapChartPane.ocpPane0;
        }

        public OlapChartPane ChartPane
        {
            get { return chartPane; }
            set { chartPane = value; }
        }

        /// <summary>
        /// Setting also refreshes the check box and button. A value that does not suit the current
        /// default type is dropped from the display, though the field keeps it.
        /// </summary>
        public OlapChartType? ChartType
        {
            get { return chartType; }
            set
            {
                chartType = value;
                ChartTypeShow(value);
            }
        }

        /// <summary>
        /// Rebuilds the tab list from the flags. A value with neither flag leaves the tab control
        /// empty; a value with both shows table then chart.
        /// </summary>
        public MeasureProperties MeasureProperties
        {
            set
            {
                _atcMain.TabPages.Clear();
                if ((value & MeasureProperties.mpTable) == MeasureProperties.mpTable)
                {
                    _atcMain.TabPages.Add(_atpTable);
                }
                if ((value & MeasureProperties.mpChart) == MeasureProperties.mpChart)
                {
                    _atcMain.TabPages.Add(_atpChart);
                }
                _atcMain.ShowTabHeader = TabHeaderShow.Default;
            }
        }

        public DevExpress.XtraBars.Ribbon.RibbonControl RibbonControl
        {
            set { _agcType.Ribbon = value; }
        }

        /// <summary>
        /// Handlers are stored in the inherited Events list rather than in a delegate field.
        /// </summary>
        public event EventHandlerMeasurePropertiesChanged EventPropertiesChanged
        {
            add { Events.AddHandler(EventPropertiesChangedKey, value); }
            remove { Events.RemoveHandler(EventPropertiesChangedKey, value); }
        }

        /// <summary>
        /// Uses the label's Enabled state as the current state, so calling with the same value does
        /// nothing. A real toggle also drops the override type and resets the pane to ocpPane0
        /// before enabling or disabling the pane and override editors.
        /// </summary>
        public void ChartPropertiesEnable(bool aEnable)
        {
            if (aEnable == _alPane.Enabled)
            {
                return;
            }
            chartType = null;
            ChartTypeShow(null);
            chartPane = OlapChartPane.ocpPane0;
            _alPane.Enabled = _acbPane.Enabled = _aceOverrideType.Enabled = aEnable;
        }

        /// <summary>
        /// Acts only when the new default differs from the stored one. Example: with an override
        /// not applicable to the new default and pane ocpPane0, the override is cleared and
        /// aChartTypeChanged comes back true. With pane ocpNotShow the override is still cleared
        /// but reported as unchanged.
        /// </summary>
        public void DefaultChartTypeChange(OlapChartType aDefaultChartType, out bool aChartTypeChanged, out bool aChartPaneChanged)
        {
            if (defaultChartType != aDefaultChartType)
            {
                GalleryFill(aDefaultChartType);
                if (chartType.HasValue && !OlapChart.ChartTypeIsApplicable(aDefaultChartType, chartType.Value))
                {
                    chartType = null;
                    ChartTypeShow(null);
                    aChartTypeChanged = chartPane != OlapChartPane.ocpNotShow;
                }
                else
                {
                    aChartTypeChanged = false;
                }
                // The pane list is rebuilt on the first call and whenever multi-pane support
                // differs between the old and new default. Without multi-pane support, only enum
                // members whose numeric value is at most 0 are listed.
                if (!defaultChartType.HasValue || OlapChart.ChartTypeSupportsMultiPanes(aDefaultChartType) != OlapChart.ChartTypeSupportsMultiPanes(defaultChartType.Value))
                {
                    ComboFill(_acbPane, typeof(OlapChartPane), OlapChart.ChartTypeSupportsMultiPanes(aDefaultChartType) ? int.MaxValue : 0);
                    // A pane above ocpPane0 cannot stay under a default type without multi-pane
                    // support, so it falls back to ocpPane0 and the change is reported.
                    aChartPaneChanged = chartPane > OlapChartPane.ocpPane0 && !OlapChart.ChartTypeSupportsMultiPanes(aDefaultChartType);
                    if (aChartPaneChanged)
                    {
                        chartPane = OlapChartPane.ocpPane0;
                    }
                }
                else
                {
                    aChartPaneChanged = false;
                }
                defaultChartType = aDefaultChartType;
                return;
            }
            aChartTypeChanged = aChartPaneChanged = false;
        }

        /// <summary>
        /// Rebuilds the gallery and pane combo so captions pick up the new language, using the same
        /// filters the current default chart type imposes.
        /// </summary>
        void IMultiLanguage.LanguageUpdate()
        {
            if (defaultChartType.HasValue)
            {
                GalleryFill(defaultChartType.Value);
            }
            else
            {
                GalleryFill();
            }
            ComboFill(_acbPane, typeof(OlapChartPane), !defaultChartType.HasValue || OlapChart.ChartTypeSupportsMultiPanes(defaultChartType.Value) ? int.MaxValue : 0);
        }

        protected override void OnEnter(EventArgs aEventArgs)
        {
            ChartTypeShow(chartType);
            // The combo may have been narrowed by DefaultChartTypeChange, so a pane it no longer
            // lists is shown as ocpPane0.
            _acbPane.SelectedValue = _acbPane.Properties.DataSource.Contains(chartPane) ? chartPane : OlapChartPane.ocpPane0;
            base.OnEnter(aEventArgs);
        }

        protected override void Dispose(bool aDisposing)
        {
            try
            {
                if (aDisposing)
                {
                    // The gallery is only the drop-down of _ddbType and is not added to Controls
                    // here, so it is disposed explicitly.
                    _agcType.Dispose();
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
            }
            finally
            {
                base.Dispose(aDisposing);
            }
        }

        private void ApplyClick(object sender, EventArgs e)
        {
            OlapChartType? oldChartType = chartType;
            OlapChartPane oldChartPane = chartPane;
            // An unchecked override commits null even if a type was picked in the gallery.
            chartType = _aceOverrideType.Checked ? selectedChartType : (OlapChartType?)null;
            chartPane = _acbPane.SelectedValue != null ? (OlapChartPane)_acbPane.SelectedValue : OlapChartPane.ocpPane0;
            // The form closes before the event is raised, so handlers run after the popup is gone.
            ParentForm.Close();
            if (oldChartType != chartType || oldChartPane != chartPane)
            {
                PropertiesChangedRaise();
            }
        }

        private void CancelClick(object sender, EventArgs e)
        {
            ParentForm.Close();
        }

        /// <summary>
        /// The override check box is usable only while the pane editors are enabled and the chosen
        /// pane is not ocpNotShow; the type button also needs the box to be checked.
        /// </summary>
        private void PaneSelectedValueChanged(object sender, EventArgs e)
        {
            _aceOverrideType.Enabled = _alPane.Enabled
                && (_acbPane.SelectedValue == null || (OlapChartPane)_acbPane.SelectedValue != OlapChartPane.ocpNotShow);
            _ddbType.Enabled = _aceOverrideType.Enabled && _aceOverrideType.Checked;
        }

        private void TypeClick(object sender, EventArgs e)
        {
            _ddbType.ShowDropDown();
        }

        /// <summary>
        /// Updates only the display. A type not applicable to the default is shown as no override,
        /// while selectedChartType and the button keep the last shown type.
        /// </summary>
        private void ChartTypeShow(OlapChartType? aChartType)
        {
            if (defaultChartType.HasValue && aChartType.HasValue && !OlapChart.ChartTypeIsApplicable(defaultChartType.Value, aChartType.Value))
            {
                aChartType = null;
            }
            _aceOverrideType.Checked = aChartType.HasValue;
            if (aChartType.HasValue)
            {
                selectedChartType = aChartType.Value;
            }
            _ddbType.Text = ResourceUtils.StringGet(selectedChartType);
            // IndexOf gives -1 when the type is not among SeriesViewFactory.ViewTypes.
            _ddbType.ImageIndex = Array.IndexOf(SeriesViewFactory.ViewTypes, (ViewType)selectedChartType);
        }

        /// <summary>
        /// Binds enum members whose integer value is at most aMaxValue as value-to-localised-text
        /// pairs and selects the first, so int.MaxValue keeps every member. The previous selection
        /// is lost; OnEnter restores the committed pane.
        /// </summary>
        private void ComboFill(AdvancedComboBox aComboBox, Type aEnumType, int aMaxValue)
        {
            CollectionBaseEx items = new CollectionBaseEx(0);
            foreach (ValueType value in Enum.GetValues(aEnumType))
            {
                if ((int)value <= aMaxValue)
                {
                    ((IDictionary)items).Add(value, ResourceUtils.StringGet(value, ResourceAssembly));
                }
            }
            aComboBox.Properties.DataSource = (IDictionary)items;
            aComboBox.Properties.DataBind();
            aComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Unfiltered rebuild: every type except octNone goes into one of two new groups. The
        /// groups are read back through _ddbType.DropDownControl, which InitializeComponent sets to
        /// _agcType, so they are the groups just added.
        /// </summary>
        private void GalleryFill()
        {
            eventsEnabled = false;
            try
            {
                GalleryItemGroup group2D = new GalleryItemGroup();
                GalleryItemGroup group3D = new GalleryItemGroup();
                group2D.Caption = StringGet("MeasurePropertiesUC_galleryItemGroup2D_Text");
                group3D.Caption = StringGet("MeasurePropertiesUC_galleryItemGroup3D_Text");
                _agcType.Gallery.Groups.Clear();
                _agcType.Gallery.Groups.AddRange(new GalleryItemGroup[] { group2D, group3D });

                GalleryItemGroupCollection groups = ((AdvancedGalleryControl)_ddbType.DropDownControl).Gallery.Groups;
                foreach (OlapChartType type in Enum.GetValues(typeof(OlapChartType)))
                {
                    if (type != OlapChartType.octNone)
                    {
                        GalleryItem item = new GalleryItem();
                        item.Caption = item.Hint = ResourceUtils.StringGet(type);
                        item.ImageIndex = Array.IndexOf(SeriesViewFactory.ViewTypes, (ViewType)type);
                        item.Tag = type;
                        // Index 0 is the 2D group and index 1 the 3D group, matching the AddRange
                        // order.
                        groups[(int)type >= First3DChartTypeIndex ? 1 : 0].Items.Add(item);
                    }
                }

                GalleryItem bar3DItem = null;
                GalleryItem stackedBar3DItem = null;
                GalleryItem fullStackedBar3DItem = null;
                foreach (GalleryItem item in groups[1].Items)
                {
                    if ((OlapChartType)item.Tag == OlapChartType.octBar3D)
                    {
                        bar3DItem = item;
                    }
                    if ((OlapChartType)item.Tag == OlapChartType.octStackedBar3D)
                    {
                        stackedBar3DItem = item;
                    }
                    if ((OlapChartType)item.Tag == OlapChartType.octFullStackedBar3D)
                    {
                        fullStackedBar3DItem = item;
                    }
                }
                // Each found item is moved to the front in reverse order, so the 3D group starts
                // Bar3D, StackedBar3D, FullStackedBar3D; the remaining items keep enum order.
                if (fullStackedBar3DItem != null)
                {
                    groups[1].Items.Remove(fullStackedBar3DItem);
                    groups[1].Items.Insert(0, fullStackedBar3DItem);
                }
                if (stackedBar3DItem != null)
                {
                    groups[1].Items.Remove(stackedBar3DItem);
                    groups[1].Items.Insert(0, stackedBar3DItem);
                }
                if (bar3DItem != null)
                {
                    groups[1].Items.Remove(bar3DItem);
                    groups[1].Items.Insert(0, bar3DItem);
                }

                _ddbType.Text = ResourceUtils.StringGet(selectedChartType);
                _ddbType.ImageIndex = Array.IndexOf(SeriesViewFactory.ViewTypes, (ViewType)selectedChartType);
            }
            finally
            {
                eventsEnabled = true;
            }
        }

        /// <summary>
        /// Filtered rebuild: only types applicable to aDefaultChartType are offered, and empty
        /// groups are left out of the gallery.
        /// </summary>
        private void GalleryFill(OlapChartType aDefaultChartType)
        {
            eventsEnabled = false;
            try
            {
                GalleryItemGroup group2D = new GalleryItemGroup();
                GalleryItemGroup group3D = new GalleryItemGroup();
                group2D.Caption = StringGet("MeasurePropertiesUC_galleryItemGroup2D_Text");
                group3D.Caption = StringGet("MeasurePropertiesUC_galleryItemGroup3D_Text");

                foreach (OlapChartType type in Enum.GetValues(typeof(OlapChartType)))
                {
                    if (type != OlapChartType.octNone && OlapChart.ChartTypeIsApplicable(aDefaultChartType, type))
                    {
                        GalleryItem item = new GalleryItem();
                        item.Caption = item.Hint = ResourceUtils.StringGet(type);
                        item.ImageIndex = Array.IndexOf(SeriesViewFactory.ViewTypes, (ViewType)type);
                        item.Tag = type;
                        ((int)type >= First3DChartTypeIndex ? group3D : group2D).Items.Add(item);
                        // Once selectedChartType has been replaced it is applicable, so the first
                        // applicable type in enum order wins when the old selection no longer
                        // fits.
                        if (!OlapChart.ChartTypeIsApplicable(aDefaultChartType, selectedChartType))
                        {
                            selectedChartType = type;
                        }
                    }
                }

                GalleryItem bar3DItem = null;
                GalleryItem stackedBar3DItem = null;
                GalleryItem fullStackedBar3DItem = null;
                foreach (GalleryItem item in group3D.Items)
                {
                    if ((OlapChartType)item.Tag == OlapChartType.octBar3D)
                    {
                        bar3DItem = item;
                    }
                    if ((OlapChartType)item.Tag == OlapChartType.octStackedBar3D)
                    {
                        stackedBar3DItem = item;
                    }
                    if ((OlapChartType)item.Tag == OlapChartType.octFullStackedBar3D)
                    {
                        fullStackedBar3DItem = item;
                    }
                }
                if (fullStackedBar3DItem != null)
                {
                    group3D.Items.Remove(fullStackedBar3DItem);
                    group3D.Items.Insert(0, fullStackedBar3DItem);
                }
                if (stackedBar3DItem != null)
                {
                    group3D.Items.Remove(stackedBar3DItem);
                    group3D.Items.Insert(0, stackedBar3DItem);
                }
                if (bar3DItem != null)
                {
                    group3D.Items.Remove(bar3DItem);
                    group3D.Items.Insert(0, bar3DItem);
                }

                // Groups are added only after they are filled, so a default type with no
                // applicable 3D types shows a single group.
                _agcType.Gallery.Groups.Clear();
                if (group2D.Items.Count > 0)
                {
                    _agcType.Gallery.Groups.Add(group2D);
                }
                if (group3D.Items.Count > 0)
                {
                    _agcType.Gallery.Groups.Add(group3D);
                }

                _ddbType.Text = ResourceUtils.StringGet(selectedChartType);
                _ddbType.ImageIndex = Array.IndexOf(SeriesViewFactory.ViewTypes, (ViewType)selectedChartType);
            }
            finally
            {
                eventsEnabled = true;
            }
        }

        private void PropertiesChangedRaise()
        {
            // Handlers receive an empty string together with the committed pane and type.
            if (eventsEnabled && Events[EventPropertiesChangedKey] != null)
            {
                ((EventHandlerMeasurePropertiesChanged)Events[EventPropertiesChangedKey])(this, new EventArgsMeasureProperties(string.Empty, chartPane, chartType));
            }
        }

        private void ImagesAssign()
        {
            _ddbType.ImageList = smallImages;
            _agcType.Gallery.Images = largeImages;
        }

        /// <summary>
        /// Builds the two tabs, the pane combo, the override check box and the type button with its
        /// gallery drop-down, plus Apply and Cancel below the tabs. The check box handler enables
        /// the type button only while the box is both enabled and checked. A gallery click updates
        /// selectedChartType and the button's text and image, but commits nothing until Apply.
        /// </summary>
        private void InitializeComponent()
        {
            _atcMain = new AdvancedTabControl();
            _atpTable = new AdvancedTabPage();
            _atpChart = new AdvancedTabPage();
            _alPane = new AdvancedLabel();
            _acbPane = new AdvancedComboBox();
            _aceOverrideType = new AdvancedCheckEdit();
            _ddbType = new DevExpress.XtraEditors.DropDownButton();
            _agcType = new AdvancedGalleryControl();
            _abApply = new AdvancedButton();
            _abCancel = new AdvancedButton();
            ((ISupportInitialize)_agcType).BeginInit();
            _atcMain.SuspendLayout();
            _atpChart.SuspendLayout();
            SuspendLayout();
            // 
            // _atcMain
            // 
            _atcMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _atcMain.Location = new Point(0, 0);
            _atcMain.Name = "_atcMain";
            _atcMain.Size = new Size(192, 154);
            _atcMain.TabIndex = 0;
            // 
            // _atpTable
            // 
            _atpTable.Dock = DockStyle.Fill;
            _atpTable.Location = new Point(4, 22);
            _atpTable.Name = "_atpTable";
            _atpTable.Padding = new Padding(3);
            _atpTable.Size = new Size(184, 78);
            _atpTable.TabIndex = 0;
            _atpTable.ResourceID = "MeasurePropertiesUC_atpTable_Text";
            // 
            // _atpChart
            // 
            _atpChart.Controls.Add(_alPane);
            _atpChart.Controls.Add(_acbPane);
            _atpChart.Controls.Add(_ddbType);
            _atpChart.Controls.Add(_aceOverrideType);
            _atpChart.Dock = DockStyle.Fill;
            _atpChart.Location = new Point(4, 22);
            _atpChart.Name = "_atpChart";
            _atpChart.Padding = new Padding(3);
            _atpChart.Size = new Size(184, 78);
            _atpChart.TabIndex = 1;
            _atpChart.ResourceID = "MeasurePropertiesUC_atpChart_Text";
            // 
            // _alPane
            // 
            _alPane.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _alPane.Location = new Point(6, 6);
            _alPane.Name = "_alPane";
            _alPane.Size = new Size(172, 17);
            _alPane.TabIndex = 0;
            _alPane.ResourceID = "MeasurePropertiesUC_alPane_Text";
            // 
            // _acbPane
            // 
            _acbPane.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _acbPane.Location = new Point(6, 29);
            _acbPane.Name = "_acbPane";
            _acbPane.Size = new Size(172, 26);
            _acbPane.TabIndex = 1;
            _acbPane.SelectedValueChanged += new EventHandler(PaneSelectedValueChanged);
            // 
            // _aceOverrideType
            // 
            _aceOverrideType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _aceOverrideType.Location = new Point(6, 56);
            _aceOverrideType.Name = "_aceOverrideType";
            _aceOverrideType.Size = new Size(172, 17);
            _aceOverrideType.TabIndex = 2;
            _aceOverrideType.ResourceID = "MeasurePropertiesUC_aceOverrideType_Text";
            _aceOverrideType.CheckedChanged += new EventHandler((sender, e) =>
            {
                _ddbType.Enabled = _aceOverrideType.Enabled && _aceOverrideType.Checked;
            });
            // 
            // _ddbType
            // 
            _ddbType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _ddbType.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
            _ddbType.DropDownControl = _agcType;
            _ddbType.Enabled = false;
            _ddbType.Location = new Point(6, 79);
            _ddbType.Name = "_ddbType";
            _ddbType.Size = new Size(172, 26);
            _ddbType.TabIndex = 3;
            _ddbType.Click += new EventHandler(TypeClick);
            // 
            // _agcType
            // 
            _agcType.Gallery.AllowFilter = false;
            _agcType.Gallery.ColumnCount = 8;
            _agcType.Gallery.ItemImageLocation = Locations.Right;
            _agcType.Gallery.RowCount = 5;
            _agcType.Gallery.SizeMode = GallerySizeMode.Both;
            _agcType.Name = "_agcType";
            _agcType.GalleryItemClick += new GalleryItemClickEventHandler((sender, e) =>
            {
                selectedChartType = (OlapChartType)e.Item.Tag;
                _ddbType.ImageIndex = e.Item.ImageIndex;
                _ddbType.Text = e.Item.Caption;
            });
            _agcType.Gallery.AutoSize = GallerySizeMode.Vertical;
            // 
            // _abApply
            // 
            _abApply.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            _abApply.Location = new Point(0, 154);
            _abApply.Name = "_abApply";
            _abApply.ResourceID = "MeasurePropertiesUC_abApply_Text";
            _abApply.Size = new Size(93, 24);
            _abApply.TabIndex = 1;
            _abApply.Click += new EventHandler(ApplyClick);
            // 
            // _abCancel
            // 
            _abCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _abCancel.Location = new Point(97, 154);
            _abCancel.Name = "_abCancel";
            _abCancel.ResourceID = "MeasurePropertiesUC_abCancel_Text";
            _abCancel.Size = new Size(93, 24);
            _abCancel.TabIndex = 2;
            _abCancel.Click += new EventHandler(CancelClick);
            // 
            // MeasurePropertiesUC
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_atcMain);
            Controls.Add(_abApply);
            Controls.Add(_abCancel);
            MinimumSize = new Size(192, 178);
            Name = "MeasurePropertiesUC";
            Size = new Size(192, 178);
            ((ISupportInitialize)_agcType).EndInit();
            _atcMain.ResumeLayout(false);
            _atpChart.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
