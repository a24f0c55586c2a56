/*
 * Presents a dialog that edits a private copy of an OLAP chart settings object, arranged on tab
 * pages for general options, appearance, legend, labels, the X axis, per-measure options and the Y
 * axes. The constructor copies the caller's settings, removes the pages the caller hides, selects
 * the requested page, fills the measure and axis selectors, and binds each page to the copy. Most
 * editor changes go to a single handler. It finds the sending control by reference, writes the new
 * value into the copy and passes a change kind to doEmitSettingsChanged. That method calls the
 * caller's handler only when construction has finished, forwarding is not suppressed and automatic
 * preview is on. The Preview button always sends a full update, and the caller reads the edited
 * copy through Settings after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraTab;
using FormsFramework;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FormsFramework.Windows.Forms.Editors;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using OlapFramework.Olap.Metadata;
using OlapFormsFramework.Business;
using OlapFormsFramework.Common.EventArguments;
using OlapFormsFramework.Windows.Forms.Grid.Charting.Settings;


namespace OlapFormsFramework.Windows.Forms.Grid.Charting
{
  /// <summary>
  /// Represents a form which is the user interface for editing new as well as existing OLAP chart settings.
  /// </summary>
  public class OlapChartSettingsForm : AdvancedForm
  {
    /// <summary>
    /// Specifies whether the form is being initialized; no ChartSettingsChanged events are emitted meanwhile.
    /// </summary>
    private bool allowLoop;

    #region Private fields

    /// <summary>
    /// Represents the currently selected OLAP chart type if applicable.
    /// </summary>
    private OlapChartType chartType;

    /// <summary>
    /// Maintains a collection of measure images.
    /// </summary>
    private static ImageCollection galleryImageCollection;

    /// <summary>
    /// Maintains a collection of large measure images.
    /// </summary>
    private static ImageCollection galleryImageLargeCollection;

    /// <summary>
    /// Specifies whether changes are forwarded as ChartSettingsChanged events;
    /// switched off while a measure or the chart type is being applied to the controls.
    /// </summary>
    private bool emitSettingsChanged = true;

    /// <summary>
    /// Specifies whether measures are displayed on the X axis when the chart argument is not taken from columns.
    /// </summary>
    private bool measuresCanAlternate;

    /// <summary>
    /// Specifies whether measures are displayed on the X axis when the chart argument is taken from columns.
    /// </summary>
    private bool measuresAreOnXAxis;

    /// <summary>
    /// Maintains a collection of business objects of measures.
    /// </summary>
    private List<OlapMetadataObjectBase> measures;

    /// <summary>
    /// Maintains the softly modified settings object, separate from the settings object the chart is assigned to.
    /// </summary>
    private OlapChartSettings settings;

    /// <summary>
    /// Represents a handler for the ChartSettingsChanged event.
    /// </summary>
    private EventHandlerChartSettingsChanged settingsChangedEvent;

    /// <summary>
    /// Pages the caller asked to hide from display on the form.
    /// </summary>
    private SettingsPage hiddenPages;

    /// <summary>
    /// Represents a container maintaining (unmanaged) components in this form.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Maintains settings related GUI components.
    /// These tabs can be hidden without a form re-design using SettingsPage in the constructor.
    /// </summary>
    private AdvancedTabControl _tcMain;
    /// <summary>
    /// Maintains settings related GUI components, general page.
    /// </summary>
    private AdvancedTabPage _tpGeneral;
    /// <summary>
    /// Maintains settings related GUI components, general page user control.
    /// </summary>
    private OlapChartGeneralUC _ucGeneral;
    /// <summary>
    /// Maintains settings related GUI components, the Appearance page.
    /// </summary>
    private AdvancedTabPage _tpAppearance;
    /// <summary>
    /// Maintains settings related GUI components, the Appearance page user control.
    /// </summary>
    private OlapChartAppearanceUC _ucAppearance;
    /// <summary>
    /// Represents the panel holding the action buttons of the form.
    /// </summary>
    private ActionPanel _pnlButtons;
    /// <summary>
    /// Maintains settings related GUI components, automatic preview checkbox.
    /// </summary>
    private AdvancedCheckEdit _ceAutomaticPreview;
    /// <summary>
    /// Maintains settings related GUI components, legend page.
    /// </summary>
    private AdvancedTabPage _tpLegend;
    /// <summary>
    /// Maintains settings related GUI components, legend page, show checkbox.
    /// </summary>
    private AdvancedCheckEdit _ceShowLegend;
    /// <summary>
    /// Maintains settings related GUI components, legend page, position popup, label.
    /// </summary>
    private AdvancedLabel _lblLegendPosition;
    /// <summary>
    /// Maintains settings related GUI components, legend page, position popup.
    /// </summary>
    private AdvancedComboBox _cbLegendPosition;
    /// <summary>
    /// Maintains settings related GUI components, legend page, legend font.
    /// </summary>
    private FontUC _fucLegendFont;
    /// <summary>
    /// Maintains settings related GUI components, labels page.
    /// </summary>
    private AdvancedTabPage _tpLabels;
    /// <summary>
    /// Maintains settings related GUI components, labels page, show checkbox.
    /// </summary>
    private AdvancedCheckEdit _ceShowLabels;
    /// <summary>
    /// Maintains settings related GUI components, labels page, labels font.
    /// </summary>
    private FontUC _fucLabelsFont;
    /// <summary>
    /// Represents the caption of a label next to the caption type radio button group.
    /// </summary>
    private AdvancedLabel _lblLabelCaption;
    /// <summary>
    /// Maintains settings related GUI components, labels page, caption type selector.
    /// </summary>
    private DevExpress.XtraEditors.RadioGroup _rgLabelCaption;
    /// <summary>
    /// Maintains settings related GUI components, X axis tab.
    /// </summary>
    private AdvancedTabPage _tpXAxis;

    /// <summary>
    /// Turns X scrolling on or off; its caption names X or Y depending on rotation. Unchecking it
    /// also disables the automatic scrolling checkbox and the item count controls.
    /// </summary>
    private AdvancedCheckEdit _ceEnableXScrolling;

    /// <summary>
    /// Enabled only while X scrolling is on; while checked, the manual item count controls stay
    /// disabled.
    /// </summary>
    private AdvancedCheckEdit _ceAutomaticScrolling;

    /// <summary>
    /// Enabled and disabled together with _spinMaxXItems.
    /// </summary>
    private AdvancedLabel _lblMaxXItems;

    /// <summary>
    /// Integer spin for settings.MaxXItems, limited by the designer to 1..int.MaxValue with a
    /// default of 25; its value is copied into the settings only while scrolling is manual.
    /// </summary>
    private SpinEdit _spinMaxXItems;

    /// <summary>
    /// Text shown before the X axis maximum size spin.
    /// </summary>
    private AdvancedLabel _lblXAxisMaximumSizePrefix;

    /// <summary>
    /// Integer spin from 1 to 100 (default 33) whose value is written to
    /// settings.XAxis.MaximumSize.
    /// </summary>
    private SpinEdit _seXAxisMaximumSize;

    /// <summary>
    /// Text shown after the X axis maximum size spin.
    /// </summary>
    private AdvancedLabel _lblXAxisMaximumSizeSufix;

    /// <summary>
    /// Font editor for the X axis; it is bound to a new FontClass when the settings have no X axis
    /// font.
    /// </summary>
    private FontUC _fucXAxisFont;

    /// <summary>
    /// Shows the X axis label angle relative to the side the axis is drawn on. When the chart is
    /// rotated, it shows the stored orientation minus 90 degrees.
    /// </summary>
    private OrientationControl _ocXAxisOrientation;
    /// <summary>
    /// Maintains settings related GUI components, measure selection page.
    /// </summary>
    private AdvancedTabPage _tpMeasures;
    /// <summary>
    /// Represents a label for the select measure combo box.
    /// </summary>
    private AdvancedLabel _lblSelectMeasure;
    /// <summary>
    /// Maintains settings related GUI components, measures page, measure selector.
    /// </summary>
    private AdvancedComboBox _cbMeasure;
    /// <summary>
    /// Panel for all controls of selected measure.
    /// </summary>
    private AdvancedPanel _pnlMeasureSettings;
    /// <summary>
    /// Represents a label for the combo box to select the measure type.
    /// </summary>
    private AdvancedLabel _lblMeasurePane;
    /// <summary>
    /// Maintains settings related GUI components, measure pane selector.
    /// </summary>
    private AdvancedComboBox _cbMeasurePane;
    /// <summary>
    /// Represents a label for the checkbox deciding whether measure type is overridden by default type.
    /// </summary>
    private AdvancedLabel _lblMeasureOverrideType;
    /// <summary>
    /// Represents a checkbox deciding whether measure type is overridden by default type.
    /// </summary>
    private AdvancedCheckEdit _ceMeasureOverrideType;
    /// <summary>
    /// Represents a DropDownButton illustrating the currently selected chart type and opening a popup for all chart types.
    /// </summary>
    private DropDownButton _ddbMeasureType;
    /// <summary>
    /// Represents a popup opened by _ddbMeasureType, containing a gallery of available chart types.
    /// </summary>
    private AdvancedGalleryControl _agcMeasureType;
    /// <summary>
    /// Represents a label for the radio group deciding whether label containing measure value are displayed.
    /// </summary>
    private AdvancedLabel _lblMeasureShowLabels;
    /// <summary>
    /// Represents a radio group deciding whether label containing measure value are displayed.
    /// </summary>
    private RadioGroup _rgMeasureShowLabels;
    /// <summary>
    /// Represents a label for the combo box deciding on which Y-axis a measure is displayed.
    /// </summary>
    private AdvancedLabel _lblMeasureYAxis;
    /// <summary>
    /// Represents a combo box deciding on which Y-axis a measure is displayed.
    /// </summary>
    private AdvancedComboBox _cbMeasureYAxis;
    /// <summary>
    /// Represents a button to open a sub-form to adjust the currently selected Y-axis.
    /// </summary>
    private AdvancedButton _btnAxisSettings;
    /// <summary>
    /// Maintains settings related GUI components, Y axes page.
    /// </summary>
    private AdvancedTabPage _tpYAxes;
    /// <summary>
    /// Represents a label for the select axis combo box.
    /// </summary>
    private AdvancedLabel _lblYAxis;
    /// <summary>
    /// Maintains settings related GUI components, Y axes tab selector.
    /// </summary>
    private AdvancedComboBox _cbYAxis;
    /// <summary>
    /// Panel for all controls of selected Y axis.
    /// </summary>
    private AdvancedPanel _pnlYAxisSettings;
    /// <summary>
    /// Maintains a UC to adjust the currently selected Y axis settings.
    /// </summary>
    private AxisSettingsUC _ucYAxisSettings;
    #endregion

    /// <summary>
    /// Builds the image lists once and shares them among all instances: a 16x16 list for the
    /// drop-down button and a 32x32 list for the gallery.
    /// </summary>
    static OlapChartSettingsForm()
    {
      galleryImageCollection = new ImageCollection();
      galleryImageCollection.ImageSize = new System.Drawing.Size(16, 16);
      galleryImageLargeCollection = new ImageCollection();
      galleryImageLargeCollection.ImageSize = new System.Drawing.Size(32, 32);
      // Both lists receive the same images in the same order, so an image index computed once
      // works in either list.
      foreach (System.Drawing.Image lImg in SeriesViewFactory.SeriesViewImages)
      {
        galleryImageCollection.AddImage(lImg);
        galleryImageLargeCollection.AddImage(lImg);
      }
    }

    /// <summary>
    /// Initializes a new instance of the OlapChartSettingsForm class.
    /// </summary>
    /// <param name="aSettings">The settings object holding necessary properties of the chart.</param>
    /// <param name="aActivePage">The tab control page being selected when the form is displayed.</param>
    /// <param name="aHiddenPages">Pages to be hidden from display on the form.</param>
    /// <param name="aSettingsChangedEvent">Handler for the ChartSettingsChanged event.</param>
    /// <param name="aMeasures">The collection of measures which are displayed by the chart.</param>
    /// <param name="aRibbonControl">The ribbon control this form is displayed within.</param>
    /// <param name="aChartLocation">Top left position of the chart being shown.</param>
    /// <param name="aRotate">Indicates, if the X axis and the Y axes are switched (rotated).</param>
    /// <param name="aVisualizationMode">Visualization mode, that was used for the Chart instance being edited.</param>
    public OlapChartSettingsForm(OlapChartSettings aSettings,
                                 SettingsPage aActivePage,
                                 SettingsPage aHiddenPages,
                                 EventHandlerChartSettingsChanged aSettingsChangedEvent,
                                 Triplet<List<OlapMetadataObjectBase>,bool,bool> aMeasures,
                                 RibbonControl aRibbonControl,
                                 System.Drawing.Point aChartLocation,
                                 bool aRotate,
                                 OlapVisualizationMode aVisualizationMode)
    {
      // Stays true until the end of the constructor. Binding the controls below fires their change
      // events, and doEmitSettingsChanged must not forward those to the caller.
      allowLoop = true;
      settingsChangedEvent = aSettingsChangedEvent;
      hiddenPages = aHiddenPages;
      // Every step below touches controls, so the controls must be created first.
      InitializeComponent();
      // Captions follow the rotation flag passed in, not the copied settings.
      VisualizationLayoutSetup(aRotate);
      buttonPreview_Setup();

      // All edits go to this new object built from aSettings. The caller's object is still read
      // below for AutomaticPreview and Layout.
      settings = new OlapChartSettings(aSettings);

      // Each flag bit removes one page, so ocspAll removes all seven and ocspNone removes none.
      if ((aHiddenPages & SettingsPage.ocspGeneral) == SettingsPage.ocspGeneral)
        _tcMain.TabPages.Remove(_tpGeneral);
      if ((aHiddenPages & SettingsPage.ocspAppearance) == SettingsPage.ocspAppearance)
        _tcMain.TabPages.Remove(_tpAppearance);
      if ((aHiddenPages & SettingsPage.ocspLegend) == SettingsPage.ocspLegend)
        _tcMain.TabPages.Remove(_tpLegend);
      if ((aHiddenPages & SettingsPage.ocspLabels) == SettingsPage.ocspLabels)
        _tcMain.TabPages.Remove(_tpLabels);
      if ((aHiddenPages & SettingsPage.ocspXAxis) == SettingsPage.ocspXAxis)
        _tcMain.TabPages.Remove(_tpXAxis);
      if ((aHiddenPages & SettingsPage.ocspMeasures) == SettingsPage.ocspMeasures)
        _tcMain.TabPages.Remove(_tpMeasures);
      if ((aHiddenPages & SettingsPage.ocspYAxes) == SettingsPage.ocspYAxes)
        _tcMain.TabPages.Remove(_tpYAxes);
      // aActivePage is compared by equality, so a combined flag value selects no page. A page that
      // was just removed is never selected, and in those cases the tab control keeps its current
      // selection.
      if (aActivePage == SettingsPage.ocspGeneral && _tcMain.TabPages.Contains(_tpGeneral))
        _tcMain.SelectedTabPage = _tpGeneral;
      else if (aActivePage == SettingsPage.ocspAppearance && _tcMain.TabPages.Contains(_tpAppearance))
        _tcMain.SelectedTabPage = _tpAppearance;
      else if (aActivePage == SettingsPage.ocspLegend && _tcMain.TabPages.Contains(_tpLegend))
        _tcMain.SelectedTabPage = _tpLegend;
      else if (aActivePage == SettingsPage.ocspLabels && _tcMain.TabPages.Contains(_tpLabels))
        _tcMain.SelectedTabPage = _tpLabels;
      else if (aActivePage == SettingsPage.ocspXAxis && _tcMain.TabPages.Contains(_tpXAxis))
        _tcMain.SelectedTabPage = _tpXAxis;
      else if (aActivePage == SettingsPage.ocspMeasures && _tcMain.TabPages.Contains(_tpMeasures))
        _tcMain.SelectedTabPage = _tpMeasures;
      else if (aActivePage == SettingsPage.ocspYAxes && _tcMain.TabPages.Contains(_tpYAxes))
        _tcMain.SelectedTabPage = _tpYAxes;

      // Raises EditValueChanged. The handler copies the value into settings.AutomaticPreview and
      // sets the Preview button's visibility, while forwarding stays blocked by allowLoop.
      _ceAutomaticPreview.Checked = aSettings.AutomaticPreview;

      // First holds the measures, Third applies when the chart argument comes from columns and
      // Second applies otherwise (see onArgumentChanged).
      measures = aMeasures.First;
      measuresAreOnXAxis = aMeasures.Third;
      measuresCanAlternate = aMeasures.Second;

      // Per-measure editing is disabled when there are no measures or when the copied settings
      // place the measures on the X axis.
      if (measures == null || measures.Count == 0 || settings.MeasuresAreOnXAxis)
        _cbMeasure.Enabled = _pnlMeasureSettings.Enabled = false;

      if (measures != null)
      {
        foreach (OlapMetadataObjectBase lMOB in measures)
        {
          // The caption is displayed and the measure ID is stored as the item's value. The
          // handlers read the value back as a string to address the measure in the settings.
          _cbMeasure.Properties.Items.Add(new ImageComboBoxItem(lMOB.Caption, lMOB.ID));
        }
      }

      // The general page and the chart type gallery both use the ribbon that hosts the form.
      _ucGeneral.RibbonControl = _agcMeasureType.Ribbon = aRibbonControl;


      // When measure panes are not allowed, the limit is 0, so only OlapChartPane members with a
      // value of 0 or less are offered.
      comboBoxrepositoryItemComboBoxFill(_cbMeasurePane, typeof(OlapChartPane), settings.MeasurePanesAllowed ? int.MaxValue : 0);
      _cbMeasurePane.SelectedIndex = 0;

      // Adds one radio item per OlapChartShowLabels value, with a localized caption.
      foreach (OlapChartShowLabels lOCSL in Enum.GetValues(typeof(OlapChartShowLabels)))
        _rgMeasureShowLabels.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(lOCSL, ResourceUtils.StringGet(lOCSL, ResourceAssembly)));
      _rgMeasureShowLabels.SelectedIndex = 0;

      // The image lists must be assigned before the gallery items and the drop-down button use
      // their image indexes.
      assignButtonImages();
      agcMeasureTypeBuild(settings.ChartType);
      // Selecting the first measure raises SelectedValueChanged, and measureSelectorChange then
      // loads that measure's pane, type, labels and axis into the controls.
      if (measures != null && measures.Count > 0 && !Settings.MeasuresAreOnXAxis)
        _cbMeasure.SelectedIndex = 0;

      // Binds the general page to the copied settings; that page's events later drive
      // onArgumentChanged and the handling of chart type and rotation changes.
      chartTypeBind(aVisualizationMode);

      advancedChartSettingsUCDataSource();

      advancedChartSettingsUCLegendSetup();
      advancedChartSettingsUCLabelSetup();
      xAxisBind();
      // Fills the Y axes page last, after the measure and axis assignments have been loaded.
      yAxesBind();

      // A horizontal panel-and-chart layout places the form to the left of the chart; otherwise it
      // goes above the chart, and each result is clamped at 0. For example, a chart at (600, 200)
      // with a form height of 450 gives (600, 0). StartPosition is Manual, so this location is
      // used as set.
      Location = (aVisualizationMode == OlapVisualizationMode.ovmPanelAndChart) && (aSettings.Layout == OlapVisualizationLayout.ovlHorizontal)
        ? new System.Drawing.Point(Math.Max(0, aChartLocation.X - Width), aChartLocation.Y)
        : new System.Drawing.Point(aChartLocation.X, Math.Max(0, aChartLocation.Y - Height));
      
      // The manual Preview button is only needed while automatic preview is off.
      _pnlButtons.Actions.Visible("Preview", !aSettings.AutomaticPreview);
  
      // From here on, edits can reach the caller's handler.
      allowLoop = false;
    }

    #region Instance controller

    /// <summary>
    /// Binds the general page to the settings.
    /// </summary>
    /// <param name="aVisualizationMode">Visualization mode, that was used for the Chart instance being edited.</param>
    private void chartTypeBind(OlapVisualizationMode aVisualizationMode)
    {
      // The layout option is editable only in panel-and-chart mode.
      _ucGeneral.LayoutEnabled = aVisualizationMode == OlapVisualizationMode.ovmPanelAndChart;
      // The general page binds to the whole settings copy, not to a sub-object.
      _ucGeneral.DataSource = settings;
      _ucGeneral.DataBind();
    }

    /// <summary>
    /// Sets the object data source of the appearance user control.
    /// </summary>
    private void advancedChartSettingsUCDataSource()
    {
      // The appearance page edits only the Appearance sub-object of the copy.
      _ucAppearance.DataSource = settings.Appearance;
      _ucAppearance.DataBind();
    }



    /// <summary>
    /// Fills the Y axis selector with the existing axes and the measures displayed on them.
    /// </summary>
    private void measuresComboFill()
    {
      // The list is cleared first, so it stays empty when no measures were passed.
      _cbYAxis.Properties.Items.Clear();

      if (measures == null) return;

      // Every measure's axis ID must be one of these IDs, because the map below is indexed with it
      // directly.
      List<int> lAxesIDs = settings.AxesIDs;
      if (lAxesIDs.Count > 0)
      {
        Dictionary<int, List<string>> lAxesDic = new Dictionary<int, List<string>>();
        foreach (int lID in lAxesIDs)
          lAxesDic[lID] = new List<string>();

        // Groups measure captions by the Y axis each measure is assigned to.
        foreach (OlapMetadataObjectBase lMOB in measures)
          lAxesDic[settings.MeasureChartYAxisGet(lMOB.ID)].Add(lMOB.Caption);

        // Axes are listed in ascending ID order.
        lAxesIDs.Sort();
 
        foreach (int lDicID in lAxesIDs)
        {
          List<string> lAxesList = lAxesDic[lDicID];
          String lAxesDescription;
          // Axis 0 shows the default caption, with its measures in parentheses only if there are
          // any. For example, Sales and Cost on axis 0 give "<default> (Sales, Cost)". Other axes
          // always show the prefix, the ID and a parenthesised list, such as "<prefix>2 (Margin)".
          if (lDicID == 0)
            if (lAxesList.Count > 0)
              lAxesDescription = string.Format("{0} ({1})", StringGet("OlapChartSettingsForm_YAxis_Default"), string.Join(", ", lAxesList.ToArray()));
            else
              lAxesDescription = StringGet("OlapChartSettingsForm_YAxis_Default");
          else
            lAxesDescription = string.Format("{0}{1} ({2})", StringGet("OlapChartSettingsForm_YAxis_Prefix"), lDicID, string.Join(", ", lAxesList.ToArray()));

          // The item's value is the axis ID, which axisSelectorChange uses to look up the axis
          // settings.
          _cbYAxis.Properties.Items.Add(new ImageComboBoxItem(lAxesDescription, lDicID));
        }
      }
    }

    /// <summary>
    /// Rebinds Y axes tab.
    /// </summary>
    private void yAxesBind()
    {
      measuresComboFill();
      // Selecting the default axis (ID 0), if it is listed, raises axisSelectorChange, which binds
      // the axis editor.
      if (_cbYAxis.Properties.Items.Count > 0)
        _cbYAxis.SelectedValue = 0;
    }

    /// <summary>
    /// Rebinds Xaxis tab
    /// </summary>
    private void xAxisBind()
    {
      // The spin editor takes a decimal value.
      _spinMaxXItems.EditValue = new decimal(settings.MaxXItems);

      // X axis scrolling
      _ceAutomaticScrolling.Checked = settings.AutomaticScrolling;
      // Automatic scrolling is set first because the EnableXScrolling branch of the edit handler
      // reads that checkbox and the spin value. It uses them to decide whether the item count
      // controls are enabled and whether the count is copied back.
      _ceEnableXScrolling.Checked = settings.EnableXScrolling;

      // X axis settings
      OlapChartXAxisSettings lXAxis = settings.XAxis;
      // Setting the value raises the edit handler, which writes the same value back to
      // XAxis.MaximumSize.
      _seXAxisMaximumSize.Value = lXAxis.MaximumSize;
      // A missing font is replaced by a new FontClass so the editor always has an object to bind
      // to.
      _fucXAxisFont.DataSource = lXAxis.Font ?? new FontClass();
      _fucXAxisFont.DataBind();

      // orientation control
      _ocXAxisOrientation.OrientationType = settings.ChartRotate ? OrientationControlType.octLeft : OrientationControlType.octBottom;
      // This reverses the mapping in the edit handler. For example, a rotated chart with a stored
      // orientation of 135 shows 45 here, and the handler adds 90 back.
      _ocXAxisOrientation.Degrees = settings.ChartRotate ? lXAxis.Orientation - 90 : lXAxis.Orientation;
    }

    /// <summary>
    /// Fills the chart type gallery.
    /// </summary>
    /// <param name="aSelectedChartType">Chart type of the chart, the offered chart types must be applicable to.</param>
    private void agcMeasureTypeBuild(OlapChartType aSelectedChartType)
    {
      // Items are split into two groups: enum values of 27 and above go into the 3D group, all
      // others into the 2D group.
      GalleryItemGroup lIGnonAxis = new GalleryItemGroup();
      lIGnonAxis.Caption = this.StringGet("OlapChartSettingsForm_galleryItemGroup2D_Text");
      GalleryItemGroup lIG3D = new GalleryItemGroup();
      lIG3D.Caption = this.StringGet("OlapChartSettingsForm_galleryItemGroup3D_Text");

      foreach (OlapChartType lOCT in Enum.GetValues(typeof(OlapChartType)))
      {
        // Skips octNone and every type that OlapChart reports as not applicable to the chart's
        // current type.
        if (lOCT != OlapChartType.octNone && OlapChart.ChartTypeIsApplicable(aSelectedChartType, lOCT))
        {
          GalleryItem lItem = new GalleryItem();
          string lCaption = ResourceUtils.StringGet(lOCT);
          lItem.Caption = lCaption;
          lItem.Hint = lCaption;
          // The image index is the position of the type in SeriesViewFactory.ViewTypes, found
          // through a direct cast to ViewType. A type not in that array gets -1.
          lItem.ImageIndex = Array.IndexOf<ViewType>(SeriesViewFactory.ViewTypes, (ViewType) lOCT);
          // The click handler reads the chosen type back from Tag.
          lItem.Tag = lOCT;
          
          // chart types from 27 on are 3D chart types
          if ((int) lOCT >= 27)
            lIG3D.Items.Add(lItem);
          else
            lIGnonAxis.Items.Add(lItem);
        }
      }

      GalleryItem lManhattanBarItem = null;
      GalleryItem lDoughnut3DItem = null;
      GalleryItem lPie3DItem = null;
      // Finds three specific 3D items so they can be moved to the front of their group.
      foreach (GalleryItem lItem in lIG3D.Items)
      {
        if ((OlapChartType) lItem.Tag == OlapChartType.octManhattanBar)
          lManhattanBarItem = lItem;

        if ((OlapChartType) lItem.Tag == OlapChartType.octPie3D)
          lPie3DItem = lItem;

        if ((OlapChartType) lItem.Tag == OlapChartType.octDoughnut3D)
          lDoughnut3DItem = lItem;
      }
      // Each item is inserted at index 0 in reverse order. The group therefore starts with
      // Manhattan bar, then 3D pie, then 3D doughnut, followed by the rest in enum order.
      if (lDoughnut3DItem != null)
      {
        lIG3D.Items.Remove(lDoughnut3DItem);
        lIG3D.Items.Insert(0, lDoughnut3DItem);
      }
      if (lPie3DItem != null)
      {
        lIG3D.Items.Remove(lPie3DItem);
        lIG3D.Items.Insert(0, lPie3DItem);
      }
      if (lManhattanBarItem != null)
      {
        lIG3D.Items.Remove(lManhattanBarItem);
        lIG3D.Items.Insert(0, lManhattanBarItem);
      }

      // Old groups are cleared so the gallery can be rebuilt when the chart type changes, and
      // empty groups are not added.
      _agcMeasureType.Gallery.Groups.Clear();
      if (lIGnonAxis.Items.Count > 0)
        _agcMeasureType.Gallery.Groups.Add(lIGnonAxis);
      if (lIG3D.Items.Count > 0)
        _agcMeasureType.Gallery.Groups.Add(lIG3D);
    }

    /// <summary>
    /// Adjusts the axis related captions to the rotation of the chart.
    /// </summary>
    /// <param name="aRotate">Indicates, if the X axis and the Y axes are switched (rotated).</param>
    private void VisualizationLayoutSetup(bool aRotate)
    {
      // Each resource string is formatted with an axis letter. Rotation swaps X and Y, because the
      // axes trade places on the chart.
      _lblMeasureYAxis.Text = StringGet("OlapChartSettingsForm_lblMeasureYAxis_Text", aRotate ? "X" : "Y");
      _ceEnableXScrolling.Text = StringGet("OlapChartSettingsForm_ceEnableXScrolling_Text", aRotate ? "Y" : "X");
      _tpXAxis.Text = StringGet("OlapChartSettingsForm_tpXAxis_Text", aRotate ? "Y" : "X");
      _tpYAxes.Text = StringGet("OlapChartSettingsForm_tpYAxes_Text", aRotate ? "X" : "Y");
    }

    #endregion

    #region Event handler

    /// <summary>
    /// Handles the clicking on the Axes settings button.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void _btnAxisSettings_Click(object sender, EventArgs e)
    {
      // Opens the axis that the selected measure is assigned to, not the axis selected on the Y
      // axes page.
      int lID = (int) _cbMeasureYAxis.SelectedValue;
      OlapChartSettings lSettings = this.settings;

      OlapChartAxisSettings lCAS = lSettings.AxisSettingsGet(lID);
      // The sub-form gets the axis settings, the description of the selected axis item and the
      // rotation flag.
      using (AxisSettingsForm lASF = new AxisSettingsForm(lCAS, _cbMeasureYAxis.Properties.Items[_cbMeasureYAxis.SelectedIndex].Description, settings.ChartRotate))
      {
        // Changes are applied only when the sub-form closes with OK and reports edits.
        if (lASF.ShowDialog(this) == DialogResult.OK && lASF.IsDirty)
        {
          settings.AxisSettingsSet(lID, lASF.Settings);
          // The Y axes page is rebound only if it is showing the axis that was just edited.
          if ((int) _cbYAxis.SelectedValue == lID)
          {
            _ucYAxisSettings.DataSource = lASF.Settings;
            _ucYAxisSettings.IsRotate = settings.ChartRotate;
            _ucYAxisSettings.DataBind();
          }
          // Forwarded only under the usual conditions in doEmitSettingsChanged.
          doEmitSettingsChanged(OlapChartSettingsChanged.ocscYAxis);
        }
      }
    }

    private void bbiMeasureType_GalleryItemClick(object x, GalleryItemClickEventArgs y)
    {
      // Clicks are ignored while no measure is selected.
      if (_cbMeasure.SelectedIndex == -1) return;
      String lMeasureName = (string) _cbMeasure.SelectedValue;
      // Stores the chosen type as the measure's override and also in chartType, which the override
      // checkbox handler writes back when it is re-checked.
      this.settings.MeasureChartTypeSet(lMeasureName, chartType = (OlapChartType) y.Item.Tag);
      _ddbMeasureType.ImageIndex = y.Item.ImageIndex;
      _ddbMeasureType.Text = y.Item.Caption;
      doEmitSettingsChanged(OlapChartSettingsChanged.ocscAll);
    }

    /// <summary>
    /// A click on the button opens the gallery popup instead of acting as a plain button.
    /// </summary>
    private void onDDBCharTypeClick(object x, EventArgs y)
    {
      _ddbMeasureType.ShowDropDown();
    }

    /// <summary>
    /// octNone means the measure has no override. In that case the button shows the chart's own
    /// type and the override checkbox is cleared.
    /// </summary>
    private void setChartType(OlapChartType x)
    {
      // chartType must be set before Checked changes. The CheckedChanged handler runs at that
      // point and stores chartType as the override when the box is checked.
      chartType = x == OlapChartType.octNone ? settings.ChartType : x;
      _ddbMeasureType.Text = ResourceUtils.StringGet(chartType);
      _ddbMeasureType.ImageIndex = Array.IndexOf<ViewType>(SeriesViewFactory.ViewTypes, (ViewType) chartType);
      _ceMeasureOverrideType.Checked = x != OlapChartType.octNone;
      // The type button is usable only when the override checkbox is enabled and checked and the
      // measure's pane is shown.
      _ddbMeasureType.Enabled = _ceMeasureOverrideType.Enabled && _ceMeasureOverrideType.Checked && (OlapChartPane) _cbMeasurePane.SelectedValue != OlapChartPane.ocpNotShow;
    }

    #endregion

    /// <summary>
    /// Shows the settings of the newly selected measure.
    /// </summary>
    /// <param name="x">Source of event.</param>
    /// <param name="y">Event arguments.</param>
    private void measureSelectorChange(object x, EventArgs y)
    {
      // Index -1 is set by onArgumentChanged when per-measure editing is disabled.
      if (_cbMeasure.SelectedIndex == -1) return;

      // Loading the controls raises their change handlers. Those handlers write the same values
      // back into the settings, and forwarding them is suppressed until the finally block, which
      // also runs if loading throws.
      emitSettingsChanged = false;
      try
      {
        String lMeasureName = (string) _cbMeasure.SelectedValue;
        OlapChartPane lOverridePane = this.settings.MeasureChartPaneGet(lMeasureName);
        // If the stored pane is not one of the offered panes (for example, because panes are not
        // allowed), the pane with value 0 is shown instead.
        _cbMeasurePane.SelectedValue = (OlapChartPane) (_cbMeasurePane.Properties.DataSource.Contains(lOverridePane) ? (int) lOverridePane : 0);
        _ceMeasureOverrideType.Enabled = _rgMeasureShowLabels.Enabled = (lOverridePane != OlapChartPane.ocpNotShow);
        // Enablement follows the stored pane, not the pane shown in the combo box.
        _lblMeasureOverrideType.Enabled = _cbMeasureYAxis.Enabled = _btnAxisSettings.Enabled = this.settings.MeasurePanesAllowed && (lOverridePane != OlapChartPane.ocpNotShow);
        setChartType(this.settings.MeasureChartTypeGet(lMeasureName));
        _rgMeasureShowLabels.SelectedIndex = _rgMeasureShowLabels.Properties.Items.GetItemIndexByValue(this.settings.MeasureChartShowLabelsGet(lMeasureName));
        // Builds the list of axes this measure can be moved to.
        FillMeasureYAxisComboBox();
      }
      finally
      {
        emitSettingsChanged = true;
      }
    }

    /// <summary>
    /// Shows the settings of the newly selected Y axis.
    /// </summary>
    /// <param name="x">Source of event.</param>
    /// <param name="y">Event arguments.</param>
    private void axisSelectorChange(object x, EventArgs y)
    {
      // Returns early when nothing is selected; the sender and event arguments are not used, so
      // the rotation handler can call this with nulls to refresh the page.
      if (_cbYAxis.SelectedIndex == -1) return;

      _ucYAxisSettings.DataSource = this.settings.AxisSettingsGet((int) _cbYAxis.SelectedValue);
      _ucYAxisSettings.IsRotate = settings.ChartRotate;
      _ucYAxisSettings.DataBind();
    }

    private void comboBoxrepositoryItemComboBoxFill(AdvancedComboBox x, Type y, int aMaxValue)
    {
      CollectionBaseEx lDDL = new CollectionBaseEx(0);
      // Enum.GetValues returns the members in ascending order, and each member is unboxed to int.
      // Every enum passed here must therefore be int-based, and only members up to aMaxValue are
      // kept as value/caption pairs.
      foreach (ValueType lVT in Enum.GetValues(y))
        if ((int) lVT <= aMaxValue) ((System.Collections.IDictionary) lDDL).Add(lVT, ResourceUtils.StringGet(lVT, this.ResourceAssembly));
      x.Properties.DataSource = lDDL;
      x.Properties.DataBind();
    }

    /// <summary>
    /// Fills the list of y-axes the selected measure can be displayed on.
    /// </summary>
    private void FillMeasureYAxisComboBox()
    {
      // Does nothing and keeps the current list when no measure is selected or panes are not
      // allowed.
      if (_cbMeasure.SelectedIndex == -1 || !this.settings.MeasurePanesAllowed) return;

      String lMeasureName = (string) _cbMeasure.SelectedValue;
      OlapChartPane lMeasurePane = this.settings.MeasureChartPaneGet(lMeasureName);
      List<int> lAxesIDs = new List<int>();
      // The default axis is always a candidate, even when no measure uses it.
      lAxesIDs.Add(0);
      Dictionary<int, List<string>> lAxesDic = new Dictionary<int, List<string>>();
      lAxesDic[0] = new List<string>();

      // Every measure's axis becomes a candidate ID, but only measures in the same pane as the
      // selected one add a caption. The selected measure itself is never listed, so each caption
      // names another measure that shares the axis.
      foreach (OlapMetadataObjectBase lMOB in measures)
      {
        OlapChartPane lPane = this.settings.MeasureChartPaneGet(lMOB.ID);
        int lAxisID = this.settings.MeasureChartYAxisGet(lMOB.ID);
        if (!lAxesIDs.Contains(lAxisID))
          lAxesIDs.Add(lAxisID);
        if (lPane == lMeasurePane)
        {
          if (!lAxesDic.ContainsKey(lAxisID))
            lAxesDic[lAxisID] = new List<string>();
          if (lMOB.ID != lMeasureName)
            lAxesDic[lAxisID].Add(lMOB.Caption);
        }
      }

      _cbMeasureYAxis.Properties.Items.Clear();
      lAxesIDs.Sort();
      // This is the default value of the final "separate axis" item.
      int lNewAxisID = this.settings.NewAxisIDGet();
      foreach (int lDicID in lAxesIDs)
      {
        // Axes used only by measures in other panes are not offered.
        if (!lAxesDic.ContainsKey(lDicID))
          continue;

        List<string> lAxesList = lAxesDic[lDicID];
        if (lDicID == 0)
        {
          String lAxesDescription = StringGet("OlapChartSettingsForm_YAxis_Default");
          if (lAxesList.Count > 0)
            lAxesDescription = string.Format("{0} ({1})", lAxesDescription, string.Join(", ", lAxesList.ToArray()));
          this._cbMeasureYAxis.Properties.Items.Add(new ImageComboBoxItem(lAxesDescription, lDicID));
        }
        else if (lAxesList.Count == 0)
          lNewAxisID = lDicID;
        else
        {
          String lAxesDescription = string.Format("{0}{1} ({2})", StringGet("OlapChartSettingsForm_YAxis_Prefix"), lDicID, string.Join(", ", lAxesList.ToArray()));
          this._cbMeasureYAxis.Properties.Items.Add(new ImageComboBoxItem(lAxesDescription, lDicID));
        }
      }
      this._cbMeasureYAxis.Properties.Items.Add(new ImageComboBoxItem(StringGet("OlapChartSettingsForm_YAxis_Separate"), lNewAxisID));
      // Selecting the item raises SelectedValueChanged, and the handler stores the same axis again
      // and refreshes the Y axes page list.
      this._cbMeasureYAxis.SelectedValue = this.settings.MeasureChartYAxisGet(lMeasureName);
    }

    private void onAdvancedChartSettingsUC_EditValueChanged(object x, EventArgs y)
    {
      // Branches that do not name a narrower change kind (automatic preview, pane, type override,
      // Y axis, label caption, X axis size) report a full update.
      OlapChartSettingsChanged lOCSC = OlapChartSettingsChanged.ocscAll;
      if (ReferenceEquals(x, this._ceEnableXScrolling))
      {
        if (this._ceEnableXScrolling.Checked)
        {
          this.settings.EnableXScrolling = true;
          this._ceAutomaticScrolling.Enabled = true;
          if (this._ceAutomaticScrolling.Checked)
          {
            this._lblMaxXItems.Enabled =
            this._spinMaxXItems.Enabled = false;
          }
          else
          {
            // When scrolling is turned on with a manual count, the current spin value is copied
            // into the settings.
            settings.MaxXItems = (int)this._spinMaxXItems.Value;
            this._lblMaxXItems.Enabled =
            this._spinMaxXItems.Enabled = true;
          }
        }
        else
        {
          // The chained assignment disables the label, the spin and the automatic checkbox, and
          // stores false in EnableXScrolling.
          this._lblMaxXItems.Enabled =
          this._spinMaxXItems.Enabled =
          this._ceAutomaticScrolling.Enabled =
          this.settings.EnableXScrolling = false;
        }
        lOCSC = OlapChartSettingsChanged.ocscXAxisScrolling;
      }
      else if (ReferenceEquals(x, this._ceAutomaticScrolling))
      {
        // set automatic X scrolling
        this.settings.AutomaticScrolling = this._ceAutomaticScrolling.Checked;
        // The manual count controls are enabled exactly when automatic scrolling is off.
        this._lblMaxXItems.Enabled =
        this._spinMaxXItems.Enabled = !this._ceAutomaticScrolling.Checked;

        // set maximal X axis items count if it's possible
        if (!this._ceAutomaticScrolling.Checked)
          this.settings.MaxXItems = (int)this._spinMaxXItems.Value;
        
        lOCSC = OlapChartSettingsChanged.ocscXAxisScrolling;
      }
      else if (ReferenceEquals(x, this._spinMaxXItems))
      {
        // Set maximal X axis items count.
        this.settings.MaxXItems = (int) this._spinMaxXItems.Value;
        lOCSC = OlapChartSettingsChanged.ocscXAxisScrolling;
      }
      else if (ReferenceEquals(x, this._ceAutomaticPreview))
      {
        // The change is emitted after this line, and doEmitSettingsChanged checks
        // AutomaticPreview. Turning preview on therefore sends a full update at once; turning it
        // off sends nothing.
        settings.AutomaticPreview = this._ceAutomaticPreview.Checked;
        _pnlButtons.Actions.Visible("Preview", !settings.AutomaticPreview);
      }
      else if (ReferenceEquals(x, this._cbMeasurePane))
      {
        // Changing the pane changes which measures share an axis, so both axis lists are rebuilt
        // afterwards.
        if (_cbMeasure.SelectedIndex != -1)
        {
          String lMeasureName = (string) _cbMeasure.SelectedValue;
          OlapChartPane lMeasurePane = (OlapChartPane) _cbMeasurePane.SelectedValue;
          this.settings.MeasureChartPaneSet(lMeasureName, lMeasurePane);
          _ceMeasureOverrideType.Enabled = _rgMeasureShowLabels.Enabled = (lMeasurePane != OlapChartPane.ocpNotShow);
          _ddbMeasureType.Enabled = _ceMeasureOverrideType.Enabled && _ceMeasureOverrideType.Checked && (OlapChartPane) _cbMeasurePane.SelectedValue != OlapChartPane.ocpNotShow;
          _lblMeasureOverrideType.Enabled = _cbMeasureYAxis.Enabled = _btnAxisSettings.Enabled = this.settings.MeasurePanesAllowed && (lMeasurePane != OlapChartPane.ocpNotShow);
          FillMeasureYAxisComboBox();
          measuresComboFill();
        }
      }
      else if (ReferenceEquals(x, this._ceMeasureOverrideType))
      {
        // Ignored when no measure is selected or the pane is not shown. When the box is unchecked,
        // the measure's type is set to the value -1 cast to OlapChartType instead of a chart type.
        if (_cbMeasure.SelectedIndex != -1 && (OlapChartPane) _cbMeasurePane.SelectedValue != OlapChartPane.ocpNotShow)
        {
          String lMeasureName = (string) _cbMeasure.SelectedValue;
          _ddbMeasureType.Enabled = _ceMeasureOverrideType.Enabled && _ceMeasureOverrideType.Checked && (OlapChartPane) _cbMeasurePane.SelectedValue != OlapChartPane.ocpNotShow;
          this.settings.MeasureChartTypeSet(lMeasureName, _ceMeasureOverrideType.Checked ? chartType : (OlapChartType) (-1));
        }
      }
      else if (ReferenceEquals(x, this._rgMeasureShowLabels))
      {
        if (_cbMeasure.SelectedIndex != -1)
        {
          String lMeasureName = (string) _cbMeasure.SelectedValue;
          // The value is read from the selected radio item, which holds an OlapChartShowLabels
          // value.
          this.settings.MeasureChartShowLabelsSet(lMeasureName, (OlapChartShowLabels) this._rgMeasureShowLabels.Properties.Items[this._rgMeasureShowLabels.SelectedIndex].Value);
          lOCSC = OlapChartSettingsChanged.ocscMeasureLabels;
        }
      }
      else if (ReferenceEquals(x, this._cbMeasureYAxis))
      {
        if (_cbMeasure.SelectedIndex != -1)
        {
          String lMeasureName = (string) _cbMeasure.SelectedValue;
          // The Y axes page list is rebuilt so its captions reflect the new assignment; the
          // measure's own axis list is left as it is.
          this.settings.MeasureChartYAxisSet(lMeasureName, (int) this._cbMeasureYAxis.SelectedValue);
          measuresComboFill();
        }
      }
      else if (ReferenceEquals(x, this._ceShowLegend))
      {
        // The checkbox state is stored in ShowLegend and also decides whether the legend position
        // and font controls are enabled.
        this.settings.ShowLegend = this._lblLegendPosition.Enabled =
        this._cbLegendPosition.Enabled = this._fucLegendFont.Enabled = this._ceShowLegend.Checked;
        lOCSC = OlapChartSettingsChanged.ocscLegendShow;
      }
      else if (ReferenceEquals(x, this._cbLegendPosition))
      {
        this.settings.LegendPosition = (OlapChartLegendPosition) this._cbLegendPosition.SelectedValue;
        lOCSC = OlapChartSettingsChanged.ocscLegendPosition;
      }
      else if (ReferenceEquals(x, this._fucLegendFont))
      {
        // Reads the edited font back from the editor.
        this.settings.LegendFont = _fucLegendFont.ConfigurationBOGet();
        lOCSC = OlapChartSettingsChanged.ocscLegendFont;
      }
      else if (ReferenceEquals(x, this._ceShowLabels))
      {
        // Stores ShowLabels and enables the label font editor to match.
        this.settings.ShowLabels = this._fucLabelsFont.Enabled = this._ceShowLabels.Checked;
        lOCSC = OlapChartSettingsChanged.ocscLabelsShow;
      }
      else if (ReferenceEquals(x, this._fucLabelsFont))
      {
        this.settings.LabelsFont = _fucLabelsFont.ConfigurationBOGet();
        lOCSC = OlapChartSettingsChanged.ocscLabelsFont;
      }
      else if (ReferenceEquals(x, this._rgLabelCaption))
      {
        // The radio items hold true for percent and false for value (see
        // advancedChartSettingsUCLabelSetup).
        this.settings.PieLabelValueAsPercent = (bool) _rgLabelCaption.EditValue;
      }
      else if(ReferenceEquals(x, this._seXAxisMaximumSize))
      {
        this.settings.XAxis.MaximumSize = (int)_seXAxisMaximumSize.Value;
      }
      else if (ReferenceEquals(x, this._fucXAxisFont))
      {
        this.settings.XAxis.Font = _fucXAxisFont.ConfigurationBOGet();
        lOCSC = OlapChartSettingsChanged.ocscXAxisFont;
      }
      else if (ReferenceEquals(x, this._ocXAxisOrientation))
      {
        // Undoes the display mapping from xAxisBind. For example, a rotated chart showing 45
        // stores 135.
        this.settings.XAxis.Orientation = this.settings.ChartRotate ? this._ocXAxisOrientation.Degrees + 90 : this._ocXAxisOrientation.Degrees;
        lOCSC = OlapChartSettingsChanged.ocscXAxisOrientation;
      }
      else
        throw new ExceptionFramework("Unknown control triggered an event handler.", ExceptionKind.Error);
      // Each branch that returns normally reaches this line.
      doEmitSettingsChanged(lOCSC);
    }

    /// <summary>
    /// Emits ChartSettingsChanged event because of partial settings are changed.
    /// </summary>
    /// <param name="x">event source</param>
    /// <param name="y">event args</param>
    private void doEmitSettingsChanged(object x, EventArgsOlapChartSettingsChanged y)
    {
      // Adapts the change events of the sub-pages to the common emit path, keeping the change kind
      // they report.
      doEmitSettingsChanged(y.SettingsChanged);
    }

    /// <summary>
    /// Emits ChartSettingsChanged event because of partial settings are changed.
    /// <param name="x">partial settings were changed</param>
    /// </summary>
    private void doEmitSettingsChanged(OlapChartSettingsChanged x)
    {
      // Off while a measure or chart type is being loaded into the controls.
      if (!emitSettingsChanged)
        return;

      // The wait cursor is restored in the finally block, even if the caller's handler throws.
      this.CursorSwitch(System.Windows.Forms.Cursors.WaitCursor);
      try
      {
        // The caller is notified only when a handler exists, construction has finished and
        // automatic preview is on.
        if (settingsChangedEvent != null && !allowLoop && settings.AutomaticPreview)
          settingsChangedEvent(settings, x);
      }
      finally
      {
        this.CursorRestore();
      }
    }


 
    /// <summary>
    /// Decides whether the measures can be adjusted after the chart argument has changed.
    /// </summary>
    /// <param name="x">Source of event.</param>
    /// <param name="y">Event arguments.</param>
    private void onArgumentChanged(object x, EventArgs y)
    {
      // Whether measures go on the X axis depends on whether the new argument is taken from
      // columns; the two stored choices come from the constructor's measure triplet.
      settings.MeasuresAreOnXAxis = OlapChart.IsColumnsArgumentGet(settings.ChartType, settings.ChartArgument) ? measuresAreOnXAxis : measuresCanAlternate;
      if (measures == null || measures.Count == 0 || settings.MeasuresAreOnXAxis)
      {
        _cbMeasure.Enabled = _pnlMeasureSettings.Enabled = false;
        // Index -1 makes measureSelectorChange return without loading anything.
        _cbMeasure.SelectedIndex = -1;
        return;
      }
      _cbMeasure.Enabled = _pnlMeasureSettings.Enabled = true;
      // Re-enables per-measure editing and selects the first measure.
      _cbMeasure.SelectedIndex = 0;
    }

    /// <summary>
    /// Handles a change of the chart rotation.
    /// </summary>
    /// <param name="x">Source of event.</param>
    /// <param name="y">Event arguments.</param>
    private void chartRotateCheckEdit_CheckedChanged(object x, EventArgs y)
    {
      // Update the axis related captions.
      VisualizationLayoutSetup(settings.ChartRotate);
      // Tell "Y axes" to redraw itself.
      axisSelectorChange(null, null);


      // Update X axis properties tab.
      _ocXAxisOrientation.EventEditValueChanged -= new EventHandler(onAdvancedChartSettingsUC_EditValueChanged);
      // The change handler is detached around these updates. Otherwise setting the type and angle
      // would run the handler, which would write the orientation back and raise a change event.
      _ocXAxisOrientation.OrientationType = settings.ChartRotate ? OrientationControlType.octLeft : OrientationControlType.octBottom;
      _ocXAxisOrientation.Degrees = settings.ChartRotate ? settings.XAxis.Orientation - 90 : settings.XAxis.Orientation;
      _ocXAxisOrientation.EventEditValueChanged += new EventHandler(onAdvancedChartSettingsUC_EditValueChanged);
    }

    #region Bindings

    /// <summary>
    /// Assigns the chart type images to the drop down button and the gallery.
    /// </summary>
    private void assignButtonImages()
    {
      // Measure gallery image collection setup.
      _ddbMeasureType.ImageList = galleryImageCollection;
      // The button uses the 16x16 list and the gallery uses the 32x32 list, with the same image
      // indexes in both.
      _agcMeasureType.Gallery.Images = galleryImageLargeCollection;
    }

    /// <summary>
    /// Binds the legend font.
    /// </summary>
    private void advancedChartSettingsUCFontSetup()
    {
      // A missing legend font is replaced by a new FontClass so the editor can bind.
      _fucLegendFont.DataSource = settings.LegendFont ?? new FontClass();
      _fucLegendFont.DataBind();
    }

    /// <summary>
    /// Binds the labels page.
    /// </summary>
    private void advancedChartSettingsUCLabelSetup()
    {
      // Setting Checked raises the handler, which enables or disables the font editor to match.
      _ceShowLabels.Checked = this.settings.ShowLabels;
      _fucLabelsFont.DataSource = settings.LabelsFont ?? new FontClass();
      _fucLabelsFont.DataBind();

      // label caption
      _rgLabelCaption.Properties.Items.Clear();
      // Items are cleared and re-added with boolean values, and the EditValue below selects the
      // one that matches PieLabelValueAsPercent.
      _rgLabelCaption.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(true, StringGet("OlapChartSettingsForm_rgLabelCaption_Percent_Text")));
      _rgLabelCaption.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(false, StringGet("OlapChartSettingsForm_rgLabelCaption_Value_Text")));
      _rgLabelCaption.EditValue = settings.PieLabelValueAsPercent;
    }

    /// <summary>
    /// Binds the legend page.
    /// </summary>
    private void advancedChartSettingsUCLegendSetup()
    {
      // The designer starts the position and font controls disabled; the handler raised by this
      // assignment enables them when the legend is shown.
      _ceShowLegend.Checked = this.settings.ShowLegend;
      // The limit int.MaxValue offers every legend position.
      comboBoxrepositoryItemComboBoxFill(this._cbLegendPosition, typeof(OlapChartLegendPosition), int.MaxValue);
      _cbLegendPosition.SelectedValue = settings.LegendPosition;
      advancedChartSettingsUCFontSetup();
    }

    /// <summary>
    /// Binds commands to Dev Express Manage Controls actions.
    /// </summary>
    private void buttonPreview_Setup()
    {
      // The panel needs the resource assembly before DataBind builds its buttons. The form's
      // accept and cancel buttons are then taken from the panel, so Enter and Escape trigger them.
      _pnlButtons.ResourceAssembly = ResourceAssembly;
      _pnlButtons.DataBind();
      this.AcceptButton = _pnlButtons.AcceptButton;
      this.CancelButton = _pnlButtons.CancelButton;
    }

    #endregion

    protected override void Dispose(bool aDisposing)
    {
      try
      {
        if (aDisposing)
        {
          // The gallery is used only as the drop-down button's popup and is not added to any
          // control collection, so it is disposed here explicitly.
          this._agcMeasureType.Dispose();
          if (components != null)
            components.Dispose();
        }
      }
      finally
      {
        // Runs in the finally block so the base form is disposed even if disposing a component
        // throws.
        base.Dispose(aDisposing);
      }
    }

    /// <summary>
    /// Gets the settings object holding necessary properties of the chart.
    /// </summary>
    public OlapChartSettings Settings { get { return settings; } }

    #region Visual Designer

    /// <summary>
    /// Creates and lays out the controls of the form.
    /// </summary>
    private void InitializeComponent()
    {
      this._pnlButtons = new FormsFramework.Windows.Forms.DMC.ActionPanel();
      this._tcMain = new FormsFramework.Windows.Forms.AdvancedTabControl();
      this._tpGeneral = new FormsFramework.Windows.Forms.AdvancedTabPage();
      this._ucGeneral = new OlapFormsFramework.Windows.Forms.Grid.Charting.OlapChartGeneralUC();
      this._tpAppearance = new FormsFramework.Windows.Forms.AdvancedTabPage();
      this._ucAppearance = new OlapFormsFramework.Windows.Forms.Grid.Charting.OlapChartAppearanceUC();
      this._ceAutomaticPreview = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
      this._tpLegend = new FormsFramework.Windows.Forms.AdvancedTabPage();
      this._ceShowLegend = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
      this._lblLegendPosition = new FormsFramework.Windows.Forms.AdvancedLabel();
      this._cbLegendPosition = new FormsFramework.Windows.Forms.Editors.AdvancedComboBox();
      this._fucLegendFont = new OlapFormsFramework.Windows.Forms.FontUC(OlapFormsFramework.Business.FontMode.fmFull);
      this._tpLabels = new FormsFramework.Windows.Forms.AdvancedTabPage();
      this._ceShowLabels = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
      this._fucLabelsFont = new OlapFormsFramework.Windows.Forms.FontUC(OlapFormsFramework.Business.FontMode.fmFont);
      this._lblLabelCaption = new FormsFramework.Windows.Forms.AdvancedLabel();
      this._rgLabelCaption = new DevExpress.XtraEditors.RadioGroup();
      this._tpXAxis = new FormsFramework.Windows.Forms.AdvancedTabPage();
      this._ceEnableXScrolling = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
      this._ceAutomaticScrolling = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
      this._lblMaxXItems = new FormsFramework.Windows.Forms.AdvancedLabel();
      this._spinMaxXItems = new DevExpress.XtraEditors.SpinEdit();
      this._lblXAxisMaximumSizePrefix = new FormsFramework.Windows.Forms.AdvancedLabel();
      this._seXAxisMaximumSize = new DevExpress.XtraEditors.SpinEdit();
      this._lblXAxisMaximumSizeSufix = new FormsFramework.Windows.Forms.AdvancedLabel();
      this._fucXAxisFont = new OlapFormsFramework.Windows.Forms.FontUC(OlapFormsFramework.Business.FontMode.fmFontTextColor);
      this._ocXAxisOrientation = new FormsFramework.Windows.Forms.OrientationControl();
      this._tpMeasures = new FormsFramework.Windows.Forms.AdvancedTabPage();
      this._lblSelectMeasure = new FormsFramework.Windows.Forms.AdvancedLabel();
      this._cbMeasure = new FormsFramework.Windows.Forms.Editors.AdvancedComboBox();
      this._pnlMeasureSettings = new FormsFramework.Windows.Forms.AdvancedPanel();
      this._lblMeasurePane = new FormsFramework.Windows.Forms.AdvancedLabel();
      this._cbMeasurePane = new FormsFramework.Windows.Forms.Editors.AdvancedComboBox();
      this._lblMeasureOverrideType = new FormsFramework.Windows.Forms.AdvancedLabel();
      this._ceMeasureOverrideType = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
      this._ddbMeasureType = new DevExpress.XtraEditors.DropDownButton();
      this._agcMeasureType = new OlapFormsFramework.Windows.Forms.AdvancedGalleryControl();
      this._lblMeasureShowLabels = new FormsFramework.Windows.Forms.AdvancedLabel();
      this._rgMeasureShowLabels = new DevExpress.XtraEditors.RadioGroup();
      this._lblMeasureYAxis = new FormsFramework.Windows.Forms.AdvancedLabel();
      this._cbMeasureYAxis = new FormsFramework.Windows.Forms.Editors.AdvancedComboBox();
      this._btnAxisSettings = new FormsFramework.Windows.Forms.AdvancedButton();
      this._tpYAxes = new FormsFramework.Windows.Forms.AdvancedTabPage();
      this._lblYAxis = new FormsFramework.Windows.Forms.AdvancedLabel();
      this._cbYAxis = new FormsFramework.Windows.Forms.Editors.AdvancedComboBox();
      this._pnlYAxisSettings = new FormsFramework.Windows.Forms.AdvancedPanel();
      this._ucYAxisSettings = new OlapFormsFramework.Windows.Forms.Grid.Charting.AxisSettingsUC();
      ((System.ComponentModel.ISupportInitialize)(this._pnlButtons)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._tcMain)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._spinMaxXItems.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._ceEnableXScrolling.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._ceAutomaticScrolling.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._ceAutomaticPreview.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._ceShowLegend.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._ceShowLabels.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._rgLabelCaption.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._seXAxisMaximumSize.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._agcMeasureType)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._rgMeasureShowLabels.Properties)).BeginInit();
      this._tcMain.SuspendLayout();
      this._tpGeneral.SuspendLayout();
      this._ucGeneral.SuspendLayout();
      this._tpAppearance.SuspendLayout();
      this._ucAppearance.SuspendLayout();
      this._tpLegend.SuspendLayout();
      this._tpLabels.SuspendLayout();
      this._tpXAxis.SuspendLayout();
      this._tpMeasures.SuspendLayout();
      this._tpYAxes.SuspendLayout();
      this._ucYAxisSettings.SuspendLayout();
      this._pnlMeasureSettings.SuspendLayout();
      this._pnlYAxisSettings.SuspendLayout();
      this.SuspendLayout();
      // 
      // _pnlButtons
      // 
      this._pnlButtons.ConfigurationFile = "Windows.Forms.Grid.Charting.Config.OlapChartSettingsForm.xml";
      this._pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
      this._pnlButtons.Location = new System.Drawing.Point(0, 104);
      this._pnlButtons.Name = "_pnlButtons";
      this._pnlButtons.Size = new System.Drawing.Size(300, 43);
      this._pnlButtons.TabIndex = 0;
      this._pnlButtons.Text = "actionPanel1";
      this._pnlButtons.EventButtonClick += new FormsFramework.EventHandlerCustomButtonClick((FormsFramework.Common.EventArguments.EventArgsCustomButtonClick x) => {
        if (((object)x.CommandKey).Equals("Preview"))
        {
          if (settingsChangedEvent != null)
            settingsChangedEvent(settings, OlapChartSettingsChanged.ocscAll);
        }
        else
        {
          DialogResult = ((object)x.CommandKey).Equals(FixedCommand.OK) ? DialogResult.OK : DialogResult.Cancel;
          Close();
        }
        return null;
      });
      // 
      // _tcMain
      // 
      this._tcMain.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
        | System.Windows.Forms.AnchorStyles.Left
        | System.Windows.Forms.AnchorStyles.Right;
      this._tcMain.Controls.Add(this._tpGeneral);
      this._tcMain.Location = new System.Drawing.Point(0, 0);
      this._tcMain.Name = "_tcMain";
      this._tcMain.SelectedTabPage = this._tpGeneral;
      this._tcMain.ShowTabHeader = FormsFramework.TabHeaderShow.False;
      this._tcMain.Size = new System.Drawing.Size(493, 348);
      this._tcMain.TabIndex = 1;
      this._tcMain.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this._tpGeneral,
            this._tpAppearance,
            this._tpLegend,
            this._tpLabels,
            this._tpXAxis,
            this._tpMeasures,
            this._tpYAxes});
      this._tcMain.Text = "";
      // 
      // _tpGeneral
      // 
      this._tpGeneral.Controls.Add(this._ucGeneral);
      this._tpGeneral.Name = "_tpGeneral";
      this._tpGeneral.ResourceID = "OlapChartSettingsForm_tpGeneral_Text";
      // 
      // _ucGeneral
      // 
      this._ucGeneral.Dock = System.Windows.Forms.DockStyle.Fill;
      this._ucGeneral.EventArgumentChanged += new System.EventHandler(onArgumentChanged);
      this._ucGeneral.EventChartTypeChanged += new System.EventHandler((object x, EventArgs y) => {
        if (OlapChart.ChartTypeIsXYChart(settings.ChartType))
        {
          if (!_tcMain.TabPages.Contains(_tpXAxis) && (hiddenPages & SettingsPage.ocspXAxis) != SettingsPage.ocspXAxis)
          {
            int lIndex = 0;
            foreach (XtraTabPage lPage in new XtraTabPage[] { _tpGeneral, _tpAppearance, _tpLegend, _tpLabels })
              if (_tcMain.TabPages.Contains(lPage))
                lIndex++;
            _tcMain.TabPages.Insert(lIndex, _tpXAxis);
          }
          if (!_tcMain.TabPages.Contains(_tpYAxes) && (hiddenPages & SettingsPage.ocspYAxes) != SettingsPage.ocspYAxes)
            _tcMain.TabPages.Insert(_tcMain.TabPages.Count, _tpYAxes);
        }
        else if (_tcMain.TabPages.Contains(_tpXAxis))
        {
          _tcMain.TabPages.Remove(_tpXAxis);
          _tcMain.TabPages.Remove(_tpYAxes);
        }

        emitSettingsChanged = false;
        try
        {
          agcMeasureTypeBuild(settings.ChartType);
          if (! OlapChart.ChartTypeIsApplicable(settings.ChartType, chartType))
            setChartType(OlapChartType.octNone);
        }
        finally
        {
          emitSettingsChanged = true;
        }
    });
      this._ucGeneral.EventRotateChanged += new System.EventHandler(chartRotateCheckEdit_CheckedChanged);
      this._ucGeneral.EventEditValueChanged += new System.EventHandler<EventArgsOlapChartSettingsChanged>(doEmitSettingsChanged);
      // 
      // _tpAppearance
      // 
      this._tpAppearance.Controls.Add(this._ucAppearance);
      this._tpAppearance.Name = "_tpAppearance";
      this._tpAppearance.ResourceID = "OlapChartSettingsForm_tpAppearance_Text";
      // 
      // _ucAppearance
      // 
      this._ucAppearance.Dock = System.Windows.Forms.DockStyle.Fill;
      this._ucAppearance.EventEditValueChanged += new System.EventHandler<EventArgsOlapChartSettingsChanged>(doEmitSettingsChanged);
      // 
      // _ceAutomaticPreview
      // 
      this._ceAutomaticPreview.AutoSize = true;
      this._ceAutomaticPreview.Location = new System.Drawing.Point(12, 356);
      this._ceAutomaticPreview.Name = "_ceAutomaticPreview";
      this._ceAutomaticPreview.Size = new System.Drawing.Size(200, 18);
      this._ceAutomaticPreview.TabIndex = 2;
      this._ceAutomaticPreview.ResourceID = "OlapChartSettingsForm_ceAutomaticPreview_Text";
      this._ceAutomaticPreview.EditValueChanged += new System.EventHandler(onAdvancedChartSettingsUC_EditValueChanged);
      // 
      // _tpLegend
      // 
      this._tpLegend.Controls.Add(this._ceShowLegend);
      this._tpLegend.Controls.Add(this._lblLegendPosition);
      this._tpLegend.Controls.Add(this._cbLegendPosition);
      this._tpLegend.Controls.Add(this._fucLegendFont);
      this._tpLegend.Name = "_tpLegend";
      this._tpLegend.ResourceID = "OlapChartSettingsForm_tpLegend_Text";
      // 
      // _ceShowLegend
      // 
      this._ceShowLegend.Location = new System.Drawing.Point(9, 9);
      this._ceShowLegend.Name = "_ceShowLegend";
      this._ceShowLegend.Size = new System.Drawing.Size(250, 18);
      this._ceShowLegend.TabIndex = 0;
      this._ceShowLegend.ResourceID = "OlapChartSettingsForm_ceShowLegend_Text";
      this._ceShowLegend.EditValueChanged += new System.EventHandler(onAdvancedChartSettingsUC_EditValueChanged);
      // 
      // _lblLegendPosition
      // 
      this._lblLegendPosition.Enabled = false;
      this._lblLegendPosition.Location = new System.Drawing.Point(25, 38);
      this._lblLegendPosition.Name = "_lblLegendPosition";
      this._lblLegendPosition.Size = new System.Drawing.Size(100, 13);
      this._lblLegendPosition.TabIndex = 1;
      this._lblLegendPosition.ResourceID = "OlapChartSettingsForm_lblLegendPosition_Text";
      // 
      // _cbLegendPosition
      // 
      this._cbLegendPosition.Enabled = false;
      this._cbLegendPosition.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
      this._cbLegendPosition.Location = new System.Drawing.Point(137, 36);
      this._cbLegendPosition.Name = "_cbLegendPosition";
      this._cbLegendPosition.Size = new System.Drawing.Size(192, 20);
      this._cbLegendPosition.TabIndex = 2;
      this._cbLegendPosition.SelectedValueChanged += new System.EventHandler(onAdvancedChartSettingsUC_EditValueChanged);
      // 
      // _fucLegendFont
      // 
      this._fucLegendFont.Enabled = false;
      this._fucLegendFont.Location = new System.Drawing.Point(25, 64);
      this._fucLegendFont.Name = "_fucLegendFont";
      this._fucLegendFont.Size = new System.Drawing.Size(310, 223);
      this._fucLegendFont.TabIndex = 3;
      this._fucLegendFont.EventEditValueChanged += new System.EventHandler(onAdvancedChartSettingsUC_EditValueChanged);
      // 
      // _tpLabels
      // 
      this._tpLabels.Controls.Add(this._ceShowLabels);
      this._tpLabels.Controls.Add(this._fucLabelsFont);
      this._tpLabels.Controls.Add(this._lblLabelCaption);
      this._tpLabels.Controls.Add(this._rgLabelCaption);
      this._tpLabels.Name = "_tpLabels";
      this._tpLabels.ResourceID = "OlapChartSettingsForm_tpLabels_Text";
      // 
      // _ceShowLabels
      // 
      this._ceShowLabels.Location = new System.Drawing.Point(9, 9);
      this._ceShowLabels.Name = "_ceShowLabels";
      this._ceShowLabels.Size = new System.Drawing.Size(250, 18);
      this._ceShowLabels.TabIndex = 0;
      this._ceShowLabels.ResourceID = "OlapChartSettingsForm_ceShowLabels_Text";
      this._ceShowLabels.EditValueChanged += new System.EventHandler(onAdvancedChartSettingsUC_EditValueChanged);
      // 
      // _fucLabelsFont
      // 
      this._fucLabelsFont.Enabled = false;
      this._fucLabelsFont.Location = new System.Drawing.Point(25, 36);
      this._fucLabelsFont.Name = "_fucLabelsFont";
      this._fucLabelsFont.Size = new System.Drawing.Size(310, 171);
      this._fucLabelsFont.TabIndex = 1;
      this._fucLabelsFont.EventEditValueChanged += new System.EventHandler(onAdvancedChartSettingsUC_EditValueChanged);
      // 
      // _lblLabelCaption
      // 
      this._lblLabelCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
      this._lblLabelCaption.AutoSize = false;
      this._lblLabelCaption.Location = new System.Drawing.Point(11, 220);
      this._lblLabelCaption.Name = "_lblLabelCaption";
      this._lblLabelCaption.ResourceID = "OlapChartSettingsForm_lblLabelCaption_Text";
      this._lblLabelCaption.Size = new System.Drawing.Size(200, 13);
      this._lblLabelCaption.TabIndex = 2;
      // 
      // _rgLabelCaption
      // 
      this._rgLabelCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
      this._rgLabelCaption.Location = new System.Drawing.Point(215, 214);
      this._rgLabelCaption.Name = "_rgLabelCaption";
      this._rgLabelCaption.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
      this._rgLabelCaption.Properties.Appearance.Options.UseBackColor = true;
      this._rgLabelCaption.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this._rgLabelCaption.Size = new System.Drawing.Size(160, 52);
      this._rgLabelCaption.TabIndex = 3;
      this._rgLabelCaption.EditValueChanged += new System.EventHandler(onAdvancedChartSettingsUC_EditValueChanged);
      // 
      // _tpXAxis
      // 
      this._tpXAxis.Controls.Add(this._ceEnableXScrolling);
      this._tpXAxis.Controls.Add(this._ceAutomaticScrolling);
      this._tpXAxis.Controls.Add(this._lblMaxXItems);
      this._tpXAxis.Controls.Add(this._spinMaxXItems);
      this._tpXAxis.Controls.Add(this._lblXAxisMaximumSizePrefix);
      this._tpXAxis.Controls.Add(this._seXAxisMaximumSize);
      this._tpXAxis.Controls.Add(this._lblXAxisMaximumSizeSufix);
      this._tpXAxis.Controls.Add(this._fucXAxisFont);
      this._tpXAxis.Controls.Add(this._ocXAxisOrientation);
      this._tpXAxis.Name = "_tpXAxis";
      // 
      // _ceEnableXScrolling
      // 
      this._ceEnableXScrolling.AutoSize = true;
      this._ceEnableXScrolling.Location = new System.Drawing.Point(9, 9);
      this._ceEnableXScrolling.Name = "_ceEnableXScrolling";
      this._ceEnableXScrolling.Size = new System.Drawing.Size(200, 18);
      this._ceEnableXScrolling.TabIndex = 0;
      this._ceEnableXScrolling.EditValueChanged += new System.EventHandler(onAdvancedChartSettingsUC_EditValueChanged);
      // 
      // _ceAutomaticScrolling
      // 
      this._ceAutomaticScrolling.AutoSize = true;
      this._ceAutomaticScrolling.Enabled = false;
      this._ceAutomaticScrolling.Location = new System.Drawing.Point(29, 33);
      this._ceAutomaticScrolling.Name = "_ceAutomaticScrolling";
      this._ceAutomaticScrolling.Size = new System.Drawing.Size(200, 18);
      this._ceAutomaticScrolling.TabIndex = 1;
      this._ceAutomaticScrolling.ResourceID = "OlapChartSettingsForm_ceAutomaticScrolling_Text";
      this._ceAutomaticScrolling.EditValueChanged += new System.EventHandler(onAdvancedChartSettingsUC_EditValueChanged);
      // 
      // _lblMaxXItems
      // 
      this._lblMaxXItems.AutoSize = true;
      this._lblMaxXItems.Enabled = false;
      this._lblMaxXItems.Location = new System.Drawing.Point(29, 59);
      this._lblMaxXItems.Name = "_lblMaxXItems";
      this._lblMaxXItems.Size = new System.Drawing.Size(107, 13);
      this._lblMaxXItems.TabIndex = 2;
      this._lblMaxXItems.ResourceID = "OlapChartSettingsForm_lblMaxXItems_Text";
      // 
      // _spinMaxXItems
      // 
      this._spinMaxXItems.EditValue = new decimal(new int[] {
            25,
            0,
            0,
            0});
      this._spinMaxXItems.Enabled = false;
      this._spinMaxXItems.Properties.MaxValue = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
      this._spinMaxXItems.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this._spinMaxXItems.Properties.Mask.EditMask = "D";
      this._spinMaxXItems.Location = new System.Drawing.Point(215, 57);
      this._spinMaxXItems.Name = "_spinMaxXItems";
      this._spinMaxXItems.Size = new System.Drawing.Size(80, 20);
      this._spinMaxXItems.TabIndex = 3;
      this._spinMaxXItems.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
          new DevExpress.XtraEditors.Controls.EditorButton()});
      this._spinMaxXItems.EditValueChanged += new System.EventHandler(onAdvancedChartSettingsUC_EditValueChanged);
      // 
      // _lblXAxisMaximumSizePrefix
      // 
      this._lblXAxisMaximumSizePrefix.AutoSize = true;
      this._lblXAxisMaximumSizePrefix.Location = new System.Drawing.Point(9, 88);
      this._lblXAxisMaximumSizePrefix.Name = "_lblXAxisMaximumSizePrefix";
      this._lblXAxisMaximumSizePrefix.Size = new System.Drawing.Size(200, 13);
      this._lblXAxisMaximumSizePrefix.TabIndex = 4;
      this._lblXAxisMaximumSizePrefix.ResourceID = "OlapChartSettingsForm_lblXAxisMaximumSizePrefix_Text";
      // 
      // _seXAxisMaximumSize
      // 
      this._seXAxisMaximumSize.EditValue = new decimal(new int[] {
            33,
            0,
            0,
            0});
      this._seXAxisMaximumSize.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
      this._seXAxisMaximumSize.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this._seXAxisMaximumSize.Properties.Mask.EditMask = "D";
      this._seXAxisMaximumSize.Location = new System.Drawing.Point(215, 86);
      this._seXAxisMaximumSize.Name = "_seXAxisMaximumSize";
      this._seXAxisMaximumSize.Size = new System.Drawing.Size(40, 20);
      this._seXAxisMaximumSize.TabIndex = 5;
      this._seXAxisMaximumSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
          new DevExpress.XtraEditors.Controls.EditorButton()});
      this._seXAxisMaximumSize.EditValueChanged += new System.EventHandler(onAdvancedChartSettingsUC_EditValueChanged);
      // 
      // _lblXAxisMaximumSizeSufix
      // 
      this._lblXAxisMaximumSizeSufix.AutoSize = true;
      this._lblXAxisMaximumSizeSufix.Location = new System.Drawing.Point(261, 88);
      this._lblXAxisMaximumSizeSufix.Name = "_lblXAxisMaximumSizeSufix";
      this._lblXAxisMaximumSizeSufix.Size = new System.Drawing.Size(150, 13);
      this._lblXAxisMaximumSizeSufix.TabIndex = 6;
      this._lblXAxisMaximumSizeSufix.ResourceID = "OlapChartSettingsForm_lblXAxisMaximumSizeSufix_Text";
      // 
      // _fucXAxisFont
      // 
      this._fucXAxisFont.Location = new System.Drawing.Point(6, 115);
      this._fucXAxisFont.Name = "_fucXAxisFont";
      this._fucXAxisFont.Size = new System.Drawing.Size(310, 197);
      this._fucXAxisFont.TabIndex = 7;
      this._fucXAxisFont.EventEditValueChanged += new System.EventHandler(onAdvancedChartSettingsUC_EditValueChanged);
      // 
      // _ocXAxisOrientation
      // 
      this._ocXAxisOrientation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
      this._ocXAxisOrientation.Location = new System.Drawing.Point(324, 115);
      this._ocXAxisOrientation.Name = "_ocXAxisOrientation";
      this._ocXAxisOrientation.OrientationType = FormsFramework.Windows.Forms.OrientationControlType.octBottom;
      this._ocXAxisOrientation.TabIndex = 8;
      this._ocXAxisOrientation.EventEditValueChanged += new System.EventHandler(onAdvancedChartSettingsUC_EditValueChanged);
      // 
      // _tpMeasures
      // 
      this._tpMeasures.Controls.Add(this._lblSelectMeasure);
      this._tpMeasures.Controls.Add(this._cbMeasure);
      this._tpMeasures.Controls.Add(this._pnlMeasureSettings);
      this._tpMeasures.Name = "_tpMeasures";
      this._tpMeasures.ResourceID = "OlapChartSettingsForm_tpMeasures_Text";
      // 
      // _lblSelectMeasure
      // 
      this._lblSelectMeasure.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
      this._lblSelectMeasure.Font = new System.Drawing.Font(this._lblSelectMeasure.Font, System.Drawing.FontStyle.Bold);
      this._lblSelectMeasure.Location = new System.Drawing.Point(12, 11);
      this._lblSelectMeasure.Name = "_lblSelectMeasure";
      this._lblSelectMeasure.Size = new System.Drawing.Size(110, 17);
      this._lblSelectMeasure.TabIndex = 0;
      this._lblSelectMeasure.ResourceID = "OlapChartSettingsForm_lblSelectMeasure_Text";
      // 
      // _cbMeasure
      // 
      this._cbMeasure.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
      this._cbMeasure.BackColor = System.Drawing.Color.LightYellow;
      this._cbMeasure.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
      this._cbMeasure.Location = new System.Drawing.Point(127, 9);
      this._cbMeasure.Name = "_cbMeasure";
      this._cbMeasure.Size = new System.Drawing.Size(260, 20);
      this._cbMeasure.TabIndex = 1;
      this._cbMeasure.SelectedValueChanged += new System.EventHandler(measureSelectorChange);
      // 
      // _pnlMeasureSettings
      // 
      this._pnlMeasureSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
      this._pnlMeasureSettings.Controls.Add(this._lblMeasurePane);
      this._pnlMeasureSettings.Controls.Add(this._cbMeasurePane);
      this._pnlMeasureSettings.Controls.Add(this._lblMeasureOverrideType);
      this._pnlMeasureSettings.Controls.Add(this._ceMeasureOverrideType);
      this._pnlMeasureSettings.Controls.Add(this._ddbMeasureType);
      this._pnlMeasureSettings.Controls.Add(this._lblMeasureShowLabels);
      this._pnlMeasureSettings.Controls.Add(this._rgMeasureShowLabels);
      this._pnlMeasureSettings.Controls.Add(this._lblMeasureYAxis);
      this._pnlMeasureSettings.Controls.Add(this._cbMeasureYAxis);
      this._pnlMeasureSettings.Controls.Add(this._btnAxisSettings);
      this._pnlMeasureSettings.Location = new System.Drawing.Point(9, 41);
      this._pnlMeasureSettings.Name = "_pnlMeasureSettings";
      this._pnlMeasureSettings.Size = new System.Drawing.Size(386, 170);
      this._pnlMeasureSettings.TabIndex = 2;
      this._pnlMeasureSettings.BackColor = System.Drawing.Color.Transparent;
      this._pnlMeasureSettings.BorderStyle = FormsFramework.AdvancedBorderStyle.Flat;
      // 
      // _lblMeasurePane
      // 
      this._lblMeasurePane.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
      this._lblMeasurePane.Location = new System.Drawing.Point(6, 10);
      this._lblMeasurePane.Name = "_lblMeasurePane";
      this._lblMeasurePane.Size = new System.Drawing.Size(105, 17);
      this._lblMeasurePane.TabIndex = 0;
      this._lblMeasurePane.ResourceID = "OlapChartSettingsForm_lblMeasurePane_Text";
      // 
      // _cbMeasurePane
      // 
      this._cbMeasurePane.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
      this._cbMeasurePane.Location = new System.Drawing.Point(118, 8);
      this._cbMeasurePane.Name = "_cbMeasurePane";
      this._cbMeasurePane.Size = new System.Drawing.Size(260, 20);
      this._cbMeasurePane.TabIndex = 1;
      this._cbMeasurePane.SelectedValueChanged += new System.EventHandler(onAdvancedChartSettingsUC_EditValueChanged);
      // 
      // _lblMeasureOverrideType
      // 
      this._lblMeasureOverrideType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
      this._lblMeasureOverrideType.Location = new System.Drawing.Point(6, 39);
      this._lblMeasureOverrideType.Name = "_lblMeasureOverrideType";
      this._lblMeasureOverrideType.Size = new System.Drawing.Size(105, 17);
      this._lblMeasureOverrideType.TabIndex = 2;
      this._lblMeasureOverrideType.ResourceID = "OlapChartSettingsForm_lblMeasureOverrideType_Text";
      // 
      // _ceMeasureOverrideType
      // 
      this._ceMeasureOverrideType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
      this._ceMeasureOverrideType.Location = new System.Drawing.Point(116, 38);
      this._ceMeasureOverrideType.Name = "_ceMeasureOverrideType";
      this._ceMeasureOverrideType.Size = new System.Drawing.Size(105, 18);
      this._ceMeasureOverrideType.TabIndex = 3;
      this._ceMeasureOverrideType.ResourceID = "OlapChartSettingsForm_ceMeasureOverrideType_Text";
      this._ceMeasureOverrideType.CheckedChanged += new System.EventHandler(onAdvancedChartSettingsUC_EditValueChanged);
      // 
      // _ddbMeasureType
      // 
      this._ddbMeasureType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
      this._ddbMeasureType.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
      this._ddbMeasureType.DropDownControl = this._agcMeasureType;
      this._ddbMeasureType.Enabled = false;
      this._ddbMeasureType.Location = new System.Drawing.Point(224, 34);
      this._ddbMeasureType.Name = "_ddbMeasureType";
      this._ddbMeasureType.Size = new System.Drawing.Size(155, 26);
      this._ddbMeasureType.TabIndex = 4;
      this._ddbMeasureType.Click += new System.EventHandler(onDDBCharTypeClick);
      // 
      // _agcMeasureType
      // 
      this._agcMeasureType.Gallery.AllowFilter = false;
      this._agcMeasureType.Gallery.ColumnCount = 8;
      this._agcMeasureType.Gallery.ItemImageLocation = DevExpress.Utils.Locations.Right;
      this._agcMeasureType.Gallery.RowCount = 5;
      this._agcMeasureType.Gallery.SizeMode = DevExpress.XtraBars.Ribbon.GallerySizeMode.Default;
      this._agcMeasureType.Name = "_agcMeasureType";
      this._agcMeasureType.GalleryItemClick += new DevExpress.XtraBars.Ribbon.GalleryItemClickEventHandler(bbiMeasureType_GalleryItemClick);
      this._agcMeasureType.Gallery.AutoSize = DevExpress.XtraBars.Ribbon.GallerySizeMode.Both;
      // 
      // _lblMeasureShowLabels
      // 
      this._lblMeasureShowLabels.AutoSize = true;
      this._lblMeasureShowLabels.Location = new System.Drawing.Point(6, 70);
      this._lblMeasureShowLabels.Name = "_lblMeasureShowLabels";
      this._lblMeasureShowLabels.Size = new System.Drawing.Size(105, 13);
      this._lblMeasureShowLabels.ResourceID = "OlapChartSettingsForm_lblMeasureShowLabels_Text";
      // 
      // _rgMeasureShowLabels
      // 
      this._rgMeasureShowLabels.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
      this._rgMeasureShowLabels.Location = new System.Drawing.Point(114, 63);
      this._rgMeasureShowLabels.Name = "_rgMeasureShowLabels";
      this._rgMeasureShowLabels.SelectedIndexChanged += new System.EventHandler(onAdvancedChartSettingsUC_EditValueChanged);
      this._rgMeasureShowLabels.Size = new System.Drawing.Size(260, 76);
      this._rgMeasureShowLabels.TabIndex = 5;
      this._rgMeasureShowLabels.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
      this._rgMeasureShowLabels.Properties.Appearance.Options.UseBackColor = true;
      this._rgMeasureShowLabels.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      // 
      // _lblMeasureYAxis
      // 
      this._lblMeasureYAxis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
      this._lblMeasureYAxis.Location = new System.Drawing.Point(6, 144);
      this._lblMeasureYAxis.Name = "_lblMeasureYAxis";
      this._lblMeasureYAxis.Size = new System.Drawing.Size(105, 17);
      this._lblMeasureYAxis.TabIndex = 6;
      // 
      // _cbMeasureYAxis
      // 
      this._cbMeasureYAxis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
      this._cbMeasureYAxis.Location = new System.Drawing.Point(118, 142);
      this._cbMeasureYAxis.Name = "_cbMeasureYAxis";
      this._cbMeasureYAxis.Size = new System.Drawing.Size(155, 20);
      this._cbMeasureYAxis.TabIndex = 7;
      this._cbMeasureYAxis.SelectedValueChanged += new System.EventHandler(onAdvancedChartSettingsUC_EditValueChanged);
      // 
      // _btnAxisSettings
      // 
      this._btnAxisSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
      this._btnAxisSettings.Location = new System.Drawing.Point(279, 141);
      this._btnAxisSettings.Name = "_btnAxisSettings";
      this._btnAxisSettings.ResourceID = "OlapChartSettingsForm_btnAxisSettings_Caption";
      this._btnAxisSettings.Size = new System.Drawing.Size(100, 22);
      this._btnAxisSettings.TabIndex = 8;
      this._btnAxisSettings.Click += new System.EventHandler(_btnAxisSettings_Click);
      // 
      // _tpYAxes
      // 
      this._tpYAxes.Controls.Add(this._lblYAxis);
      this._tpYAxes.Controls.Add(this._cbYAxis);
      this._tpYAxes.Controls.Add(this._pnlYAxisSettings);
      this._tpYAxes.Name = "_tpYAxes";
      // 
      // _lblYAxis
      // 
      this._lblYAxis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
      this._lblYAxis.Font = new System.Drawing.Font(this._lblYAxis.Font, System.Drawing.FontStyle.Bold);
      this._lblYAxis.Location = new System.Drawing.Point(12, 11);
      this._lblYAxis.Name = "_lblYAxis";
      this._lblYAxis.Size = new System.Drawing.Size(110, 17);
      this._lblYAxis.TabIndex = 0;
      this._lblYAxis.ResourceID = "OlapChartSettingsForm_lblYAxis_Text";
      // 
      // _cbYAxis
      // 
      this._cbYAxis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
      this._cbYAxis.BackColor = System.Drawing.Color.LightYellow;
      this._cbYAxis.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
      this._cbYAxis.Location = new System.Drawing.Point(127, 9);
      this._cbYAxis.Name = "_cbYAxis";
      this._cbYAxis.Size = new System.Drawing.Size(260, 20);
      this._cbYAxis.TabIndex = 1;
      this._cbYAxis.SelectedValueChanged += new System.EventHandler(axisSelectorChange);
      // 
      // _pnlYAxisSettings
      // 
      this._pnlYAxisSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
      this._pnlYAxisSettings.Controls.Add(this._ucYAxisSettings);
      this._pnlYAxisSettings.BorderStyle = FormsFramework.AdvancedBorderStyle.Flat;
      this._pnlYAxisSettings.Location = new System.Drawing.Point(9, 41);
      this._pnlYAxisSettings.Name = "_pnlYAxisSettings";
      this._pnlYAxisSettings.Padding = new System.Windows.Forms.Padding(0);
      this._pnlYAxisSettings.Size = new System.Drawing.Size(467, 265);
      this._pnlYAxisSettings.TabIndex = 2;
      this._pnlYAxisSettings.BackColor = System.Drawing.Color.Transparent;
      // 
      // _ucYAxisSettings
      // 
      this._ucYAxisSettings.Dock = System.Windows.Forms.DockStyle.Fill;
      this._ucYAxisSettings.EventEditValueChanged += new System.EventHandler<EventArgsOlapChartSettingsChanged>(doEmitSettingsChanged);
      // 
      // OlapChartSettingsForm
      // 
      this.ClientSize = new System.Drawing.Size(493, 419);
      this.components = new System.ComponentModel.Container();
      this.Controls.Add(this._tcMain);
      this.Controls.Add(this._ceAutomaticPreview);
      this.Controls.Add(this._pnlButtons);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "OlapChartSettingsForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.ResourceID = "OlapChartSettingsForm_FormCaption_Text";
      ((System.ComponentModel.ISupportInitialize)(this._ceEnableXScrolling.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._ceAutomaticScrolling.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._spinMaxXItems.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._ceShowLegend.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._ceShowLabels.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._rgLabelCaption.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._seXAxisMaximumSize.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._pnlButtons)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._tcMain)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._ceAutomaticPreview.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._agcMeasureType)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._rgMeasureShowLabels.Properties)).EndInit();
      this._tcMain.ResumeLayout(false);
      this._ucGeneral.ResumeLayout(false);
      this._tpGeneral.ResumeLayout(false);
      this._ucAppearance.ResumeLayout(false);
      this._tpAppearance.ResumeLayout(false);
      this._tpLegend.ResumeLayout(false);
      this._tpLabels.ResumeLayout(false);
      this._tpXAxis.ResumeLayout(false);
      this._tpMeasures.ResumeLayout(false);
      this._tpYAxes.ResumeLayout(false);
      this._ucYAxisSettings.ResumeLayout(false);
      this._pnlMeasureSettings.ResumeLayout(false);
      this._pnlMeasureSettings.PerformLayout();
      this._pnlYAxisSettings.ResumeLayout(false);
      this._pnlYAxisSettings.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Lists the possible pages in this settings form.
    /// </summary>
    [FlagsAttribute]
    public enum SettingsPage
    {
      /// <summary>
      /// Each page has its own bit, so flags can be combined with | to hide several pages at once.
      /// </summary>
      ocspNone = 0x0,
      ocspGeneral = 0x01,
      ocspAppearance = 0x02,
      ocspLegend = 0x04,
      ocspLabels = 0x08,
      ocspXAxis = 0x10,
      ocspMeasures = 0x20,
      ocspYAxes = 0x40,
      /// <summary>
      /// 0x7F (127) is 0x01 | 0x02 | 0x04 | 0x08 | 0x10 | 0x20 | 0x40, which sets all seven page
      /// bits.
      /// </summary>
      ocspAll = 0x7F,
    };
  }
}
