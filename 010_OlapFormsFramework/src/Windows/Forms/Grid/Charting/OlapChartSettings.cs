/*
 * Holds every setting of one OLAP chart and reads and writes them as XML. Per-measure settings sit
 * in a dictionary keyed by measure ID, and per-Y-axis settings sit in a dictionary keyed by
 * integer axis ID. Each measure's Axis value ties it to an entry in the axis dictionary. Measure
 * and axis getters return fixed fallbacks for unknown IDs without storing anything. Setters create
 * an entry only when the new value differs from that fallback. Save omits each value equal to the
 * default that Load falls back to, so a save followed by a load restores the same state. When
 * MeasuresAreOnXAxis is set, measure lookups run against an empty dictionary, so per-measure
 * values read as fallbacks.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using FrameworkBase.Utils;
using OlapFormsFramework.Windows.Forms.Grid.Charting.Settings;
using OlapFramework.Olap.Metadata;
using OlapFormsFramework.Business;

namespace OlapFormsFramework.Windows.Forms.Grid.Charting
{
  [Serializable]
  public class OlapChartSettings
  {
    /// <summary>
    /// XML element and attribute names shared by Load and Save. Changing one breaks reading of
    /// previously saved layouts.
    /// </summary>
    private const string XML_ATTRIBUTE_ARGUMENT = "Argument";
    private const string XML_ATTRIBUTE_AUTOMATIC_PREVIEW = "AutomaticPreview";
    private const string XML_ATTRIBUTE_AUTOMATIC_SCROLLING = "AutomaticScrolling";
    private const string XML_ATTRIBUTE_CHART_WISDOM = "ChartWisdom";
    private const string XML_ATTRIBUTE_ENABLE_X_SCROLLING = "EnableXScrolling";
    private const string XML_ATTRIBUTE_ID = "ID";
    private const string XML_ATTRIBUTE_MAX_DATA_ITEMS = "MaxDataItems";
    private const string XML_ATTRIBUTE_MAX_X_ITEMS = "MaxXItems";
    private const string XML_ATTRIBUTE_MEASURES_ARE_ON_X_AXIS = "MeasuresAreOnXAxis";
    private const string XML_ATTRIBUTE_POSITION = "Position";
    private const string XML_ATTRIBUTE_ROTATE = "Rotate";
    private const string XML_ATTRIBUTE_SHOW_LEGEND = "ShowLegend";
    private const string XML_ATTRIBUTE_SHOW_LABELS = "ShowLabels";
    private const string XML_ATTRIBUTE_TYPE = "Type";
    private const string XML_ATTRIBUTE_VALUE_AS_Percent = "ValueAsPercent";
    private const string XML_DATA = "Data";
    private const string XML_LABELS = "Labels";
    private const string XML_LEGEND = "Legend";
    private const string XML_MEASURE = "Measure";
    private const string XML_MEASURES = "Measures";
    private const string XML_SCROLLING = "Scrolling";
    private const string XML_SETTINGS = "Settings";
    private const string XML_Y_AXES = "YAxes";
    private const string XML_Y_AXIS = "YAxis";

    /// <summary>
    /// Public defaults. Load uses them as fallbacks when an attribute is absent, and Save skips
    /// writing any value equal to them, so the two must stay in step.
    /// </summary>
    public const bool DEFAULT_AUTOMATIC_PREVIEW = true;
    public const bool DEFAULT_AUTOMATIC_SCROLLING = true;
    public const bool DEFAULT_CHART_WISDOM = true;
    public const bool DEFAULT_ENABLE_X_SCROLLING = true;
    public const OlapChartLegendPosition DEFAULT_LEGEND_POSITION = 
      OlapChartLegendPosition.oclpRight;
    public const int DEFAULT_MAX_DATA_ITEMS = 1000;
    public const int DEFAULT_MAX_X_ITEMS = 25;
    public const bool DEFAULT_MEASURES_ARE_ON_X_AXIS = false;
    public const bool DEFAULT_PIE_LABEL_VALUE_AS_PERCENT = true;
    public const int DEFAULT_Y_AXIS_ORIENTATION = 0;

    private bool _AutomaticPreview;
    private bool _ChartWisdom;
    private bool _MeasuresAreOnXAxis;
    private int _MaxDataItems;
    private bool _AutomaticScrolling;
    private bool _EnableXScrolling;
    private int _MaxXItems;
    private OlapChartAppearanceSettings _Appearance;
    private FontClass _LegendFont;
    private OlapChartLegendPosition _LegendPosition;
    private bool _ShowLegend;
    private FontClass _LabelsFont;
    private bool _PieLabelValueAsPercent;
    private bool _ShowLabels;
    /// <summary>
    /// Measure settings keyed by measure ID. Load adds entries with Dictionary.Add, so a duplicate
    /// or repeated missing ID throws.
    /// </summary>
    private Dictionary<string, OlapChartMeasureSettings> _MeasureSettings;
    /// <summary>
    /// Y-axis settings keyed by the axis number that measures store in their Axis property. Axis 0
    /// is the base axis, and RemoveUnusedAxisIDs never removes it.
    /// </summary>
    private Dictionary<int, OlapChartAxisSettings> _AxesSettings;
    /// <summary>
    /// X-axis settings, kept apart from the Y-axis dictionary and loaded and saved as their own
    /// child element.
    /// </summary>
    private OlapChartXAxisSettings _XAxis;

    private OlapChartArgument _ChartArgument;
    private bool _ChartRotate;
    private OlapChartType _ChartType;
    private OlapVisualizationLayout _Layout;

    /// <summary>
    /// A new instance starts from the same defaults that Load falls back to.
    /// </summary>
    public OlapChartSettings()
    {
      this.InitializeAll(true);
    }

    /// <summary>
    /// Builds a deep copy: the appearance, X-axis, every measure and axis entry, and non-null fonts
    /// are rebuilt through their own copy constructors. Enum and scalar fields are copied by value,
    /// so editing the copy never changes aSettings.
    /// </summary>
    public OlapChartSettings(OlapChartSettings aSettings)
    {
      this._MaxDataItems = aSettings._MaxDataItems;
      this._EnableXScrolling = aSettings._EnableXScrolling;
      this._AutomaticScrolling = aSettings._AutomaticScrolling;
      this._MaxXItems = aSettings._MaxXItems;
      this._Appearance = new OlapChartAppearanceSettings (aSettings._Appearance);
      this._MeasureSettings = new Dictionary<string,OlapChartMeasureSettings>(
        aSettings._MeasureSettings.Count);
      foreach (KeyValuePair<string, OlapChartMeasureSettings> item in aSettings._MeasureSettings)
      {
        this._MeasureSettings.Add(item.Key, 
          new OlapChartMeasureSettings(item.Value));
      }
      this._AutomaticPreview = aSettings._AutomaticPreview;
      this._ChartWisdom = aSettings._ChartWisdom;
      this._MeasuresAreOnXAxis = aSettings._MeasuresAreOnXAxis;
      this._Layout = aSettings._Layout;
      this._ChartArgument = aSettings._ChartArgument;
      this._ChartType = aSettings._ChartType;
      this._ChartRotate = aSettings._ChartRotate;
      this._XAxis = new OlapChartXAxisSettings(aSettings._XAxis);
      this._AxesSettings = new Dictionary<int, OlapChartAxisSettings>(aSettings._AxesSettings.Count);
      foreach (KeyValuePair<int, OlapChartAxisSettings> item in aSettings._AxesSettings)
      {
        this._AxesSettings.Add(item.Key, 
          new OlapChartAxisSettings(item.Value));
      }
      this._ShowLegend = aSettings._ShowLegend;
      this._LegendPosition = aSettings._LegendPosition;
      this._LegendFont = aSettings._LegendFont == null ? 
        null : new FontClass(aSettings._LegendFont);
      this._ShowLabels = aSettings._ShowLabels;
      this._PieLabelValueAsPercent = aSettings._PieLabelValueAsPercent;
      this._LabelsFont = aSettings._LabelsFont == null ? 
        null : new FontClass(aSettings._LabelsFont);
    }

    /// <summary>
    /// Runs after a chart type change. Any measure whose own type can't be combined with the new
    /// chart type falls back to octNone, and any measure placed above pane 0 goes back to pane 0
    /// when the new type has no multi-pane support.
    /// </summary>
    private void CheckApplicableParameters(OlapChartType aNewChartType)
    {
      if (this._MeasureSettings != null &&
        this._MeasureSettings.Count > 0)
      {
        foreach (OlapChartMeasureSettings item in this._MeasureSettings.Values)
        {
          if (item.Type != OlapChartType.octNone &&
            !OlapChart.ChartTypeIsApplicable(aNewChartType, item.Type))
          {
            item.Type = OlapChartType.octNone;
          }
          if (item.Pane > OlapChartPane.ocpPane0 &&
            !OlapChart.ChartTypeSupportsMultiPanes(aNewChartType))
          {
            item.Pane = OlapChartPane.ocpPane0;
          }
        }
      }
    }

    /// <summary>
    /// Copies the settings of aCurrentID under aNewID, so a measure moved to a fresh axis keeps its
    /// look. The old key stays in place. AxisSettingsGet first creates a default entry if
    /// aCurrentID had none.
    /// </summary>
    private void ChangeYAxisID(int aCurrentID, int aNewID)
    {
      Dictionary<int, OlapChartAxisSettings> xYAxesSettings = 
        this.YAxesSettingsGet();
      xYAxesSettings[aNewID] = this.AxisSettingsGet(aCurrentID);
    }

    /// <summary>
    /// Replaces the measure dictionary with the Measure children of the Measures element. A missing
    /// ID attribute reads as an empty string, so two such nodes make Add throw. Children with other
    /// names are ignored.
    /// </summary>
    private void LoadMeasureList(XmlNode aParentNode)
    {
      this._MeasureSettings = new Dictionary<string, OlapChartMeasureSettings>();
      XmlNode xmlMeasures = XmlUtils.ChildNodeFind (aParentNode, XML_MEASURES);
      if (xmlMeasures != null)
      {
        string xID;
        OlapChartMeasureSettings xMeasureSettings;
        foreach (XmlNode xmlMeasureNode in xmlMeasures.ChildNodes)
        {
          if (xmlMeasureNode.Name == XML_MEASURE)
          {
            xID = XmlUtils.AttributeStringGet (xmlMeasureNode, XML_ATTRIBUTE_ID, 
              string.Empty);
            xMeasureSettings = new OlapChartMeasureSettings();
            xMeasureSettings.Load(xmlMeasureNode);
            this._MeasureSettings.Add(xID, xMeasureSettings);
          }
        }
      }
    }

    /// <summary>
    /// Lookup that creates: a missing ID gets a new default entry inserted and returned. When
    /// measures are on the X axis, MeasuresSettingsGet yields a fresh empty dictionary on each
    /// call, so the inserted entry isn't kept in this object.
    /// </summary>
    private OlapChartMeasureSettings MeasureSettingsGet (string aID)
    {
      Dictionary<string, OlapChartMeasureSettings> xMeasuresSettings = 
        this.MeasuresSettingsGet();
      if (!xMeasuresSettings.ContainsKey(aID))
      {
        return this.MeasuresSettingsGet()[aID] = 
          new OlapChartMeasureSettings();
      }
      else
      {
        return this.MeasuresSettingsGet()[aID];
      }
    }

    /// <summary>
    /// Writes one Measure node per entry. A node is attached only if Save added more than its ID
    /// attribute, and the Measures container is attached only if at least one node survived.
    /// Returns the container, or null when nothing was worth saving.
    /// </summary>
    private XmlNode SaveMeasureList(XmlNode aParentNode)
    {
      XmlNode xmlMeasures = XmlUtils.ChildNodeCreate(aParentNode, XML_MEASURES);
      XmlNode xmlMeasure;
      foreach (KeyValuePair<string, OlapChartMeasureSettings> pair in this._MeasureSettings)
      {
        xmlMeasure = XmlUtils.ChildNodeCreate (xmlMeasures, XML_MEASURE);
        XmlUtils.AttributeValueSet (xmlMeasure, XML_ATTRIBUTE_ID, pair.Key);
        pair.Value.Save (xmlMeasure);
        if (xmlMeasure.Attributes.Count > 1)
        {
          xmlMeasures.AppendChild (xmlMeasure);
        }
      }
      if (xmlMeasures.ChildNodes.Count > 0)
      {
        aParentNode.AppendChild (xmlMeasures);
        return xmlMeasures;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Resets every field to its default. Load passes false to keep the measure dictionary, because
    /// LoadMeasureList replaces it straight after.
    /// </summary>
    private void InitializeAll(bool aInitializeMeasureSettings)
    {
      this._AutomaticPreview = DEFAULT_AUTOMATIC_PREVIEW;
      this._ChartWisdom = DEFAULT_CHART_WISDOM;
      this._MeasuresAreOnXAxis = DEFAULT_MEASURES_ARE_ON_X_AXIS;
      this._MaxDataItems = DEFAULT_MAX_DATA_ITEMS;
      this._EnableXScrolling = DEFAULT_ENABLE_X_SCROLLING;
      this._AutomaticScrolling = DEFAULT_AUTOMATIC_SCROLLING;
      this._MaxXItems = DEFAULT_MAX_X_ITEMS;
      this._Appearance = new OlapChartAppearanceSettings();

      if (aInitializeMeasureSettings)
      {
        this._MeasureSettings = new Dictionary<string, OlapChartMeasureSettings>();
      }

      this._ChartArgument = OlapChartArgument.ocaRows;
      this._ChartType = OlapChartType.octBar;
      this._ChartRotate = false;
      this._XAxis = new OlapChartXAxisSettings();
      this._AxesSettings = new Dictionary<int, OlapChartAxisSettings>();
      this._ShowLegend = true;
      this._LegendPosition = OlapChartLegendPosition.oclpRight;
      this._ShowLabels = false;
      this._PieLabelValueAsPercent = DEFAULT_PIE_LABEL_VALUE_AS_PERCENT;
      this._Layout = OlapVisualizationLayout.ovlVertical;
    }

    /// <summary>
    /// Drops axis entries that no remaining measure refers to, always keeping axis 0. Keys are
    /// collected first and removed in a second loop, since removing from a Dictionary while
    /// enumerating it throws.
    /// </summary>
    private void RemoveUnusedAxisIDs()
    {
      List<int> xUsedAxisIDs = this.YAxesIDsGet();
      xUsedAxisIDs.Add(0);
      List<int> xRemoveList = new List<int>();
      foreach (KeyValuePair<int, OlapChartAxisSettings> item in this._AxesSettings)
      {
        if (!xUsedAxisIDs.Contains(item.Key))
        {
          xRemoveList.Add(item.Key);
        }
      }
      foreach (int item in xRemoveList)
      {
        this._AxesSettings.Remove(item);
      }
    }

    /// <summary>
    /// Distinct Axis values of all stored measures, in dictionary order. Example: measures on axes
    /// 2, 0 and 2 yield [2, 0].
    /// </summary>
    private List<int> YAxesIDsGet()
    {
      List<int> xResult = new List<int>();
      foreach (KeyValuePair<string, OlapChartMeasureSettings> item in this._MeasureSettings)
      {
        if (!xResult.Contains(item.Value.Axis))
        {
          xResult.Add(item.Value.Axis);
        }
      }
      return xResult;
    }

    private Dictionary<int, OlapChartAxisSettings> YAxesSettingsGet()
    {
      return this._AxesSettings;
    }

    private void YAxesSettingsSet(Dictionary<int, OlapChartAxisSettings> value)
    {
      this._AxesSettings = value;
    }

    /// <summary>
    /// Measure settings are only in force while measures are not on the X axis. Otherwise an empty
    /// dictionary is returned, so every measure getter yields its fallback.
    /// </summary>
    private Dictionary<string, OlapChartMeasureSettings> MeasuresSettingsGet()
    {
      if (this.MeasuresAreOnXAxis)
      {
        return new Dictionary<string, OlapChartMeasureSettings>();
      }
      return this._MeasureSettings;
    }

    private void MeasuresSettingsSet(Dictionary<string, OlapChartMeasureSettings> value)
    {
      this._MeasureSettings = value;
    }

    /// <summary>
    /// Like the other axis getters, this reads without creating an entry and returns a fixed
    /// fallback (here ocadLeft) for an unknown axis ID.
    /// </summary>
    public OlapChartAxisDisplay AxisDisplayGet(int aAxisID)
    {
      Dictionary<int, OlapChartAxisSettings> xYAxesSettings = 
        this.YAxesSettingsGet();
      if (!xYAxesSettings.ContainsKey(aAxisID))
      {
        return OlapChartAxisDisplay.ocadLeft;
      }
      else
      {
        return this.YAxesSettingsGet()[aAxisID].Display;
      }
    }

    /// <summary>
    /// Writes only when the value differs from what the getter reports. Setting ocadLeft on an
    /// unknown axis therefore creates no entry, while any other value creates one through
    /// AxisSettingsGet.
    /// </summary>
    public void AxisDisplaySet(int aAxisID, OlapChartAxisDisplay aDisplay)
    {
      if (this.AxisDisplayGet(aAxisID) != aDisplay)
      {
        OlapChartAxisSettings xYAxisSettings = this.AxisSettingsGet(aAxisID);
        xYAxisSettings.Display = aDisplay;
      }
    }

    /// <summary>
    /// Returns null for an unknown axis, which callers must treat as using the default font.
    /// </summary>
    public FontClass AxisFontGet(int aAxisID)
    {
      Dictionary<int, OlapChartAxisSettings> xYAxesSettings = 
        this.YAxesSettingsGet();
      if (!xYAxesSettings.ContainsKey(aAxisID))
      {
        return null;
      }
      else
      {
        return this.YAxesSettingsGet()[aAxisID].Font;
      }
    }

    /// <summary>
    /// Compares with the != operator on FontClass before creating or updating the axis entry.
    /// Passing null for an unknown axis leaves the dictionary unchanged.
    /// </summary>
    public void AxisFontSet(int aAxisID, FontClass aFont)
    {
      if (this.AxisFontGet(aAxisID) != aFont)
      {
        OlapChartAxisSettings xYAxisSettings = this.AxisSettingsGet(aAxisID);
        xYAxisSettings.Font = aFont;
      }
    }

    /// <summary>
    /// Fallback orientation is 0 for an axis with no stored entry.
    /// </summary>
    public int AxisOrientationGet(int aAxisID)
    {
      Dictionary<int, OlapChartAxisSettings> xYAxesSettings = 
        this.YAxesSettingsGet();
      if (!xYAxesSettings.ContainsKey(aAxisID))
      {
        return 0;
      }
      else
      {
        return this.YAxesSettingsGet()[aAxisID].Orientation;
      }
    }

    public void AxisOrientationSet(int aAxisID, int aOrientation)
    {
      if (this.AxisOrientationGet(aAxisID) != aOrientation)
      {
        OlapChartAxisSettings xYAxisSettings = this.AxisSettingsGet(aAxisID);
        xYAxisSettings.Orientation = aOrientation;
      }
    }

    /// <summary>
    /// An unknown axis reports the ocartFull range type.
    /// </summary>
    public OlapChartAxisRangeType AxisRangeTypeGet(int aAxisID)
    {
      Dictionary<int, OlapChartAxisSettings> xYAxesSettings = 
        this.YAxesSettingsGet();
      if (!xYAxesSettings.ContainsKey(aAxisID))
      {
        return OlapChartAxisRangeType.ocartFull;
      }
      else
      {
        return this.YAxesSettingsGet()[aAxisID].RangeType;
      }
    }

    public void AxisRangeTypeSet(int aAxisID, OlapChartAxisRangeType aRangeType)
    {
      if (this.AxisRangeTypeGet(aAxisID) != aRangeType)
      {
        OlapChartAxisSettings xYAxisSettings = this.AxisSettingsGet(aAxisID);
        xYAxisSettings.RangeType = aRangeType;
      }
    }

    /// <summary>
    /// Public lookup that creates: an unknown ID gets a default OlapChartAxisSettings stored and
    /// returned. Every axis setter goes through it, so the returned object can be edited in place.
    /// </summary>
    public OlapChartAxisSettings AxisSettingsGet(int aAxisID)
    {
      Dictionary<int, OlapChartAxisSettings> xYAxesSettings = 
        this.YAxesSettingsGet();
      if (!xYAxesSettings.ContainsKey(aAxisID))
      {
        return this.YAxesSettingsGet()[aAxisID] = 
          new OlapChartAxisSettings();
      }
      else
      {
        return this.YAxesSettingsGet()[aAxisID];
      }
    }

    /// <summary>
    /// Stores the given instance itself under aAxisID, replacing any entry. Later edits to
    /// aAxisSettings show up here.
    /// </summary>
    public void AxisSettingsSet(int aAxisID, OlapChartAxisSettings aAxisSettings)
    {
      Dictionary<int, OlapChartAxisSettings> xYAxesSettings = 
        this.YAxesSettingsGet();
      xYAxesSettings[aAxisID] = aAxisSettings;
    }

    /// <summary>
    /// Grid lines count as visible for an axis with no stored entry.
    /// </summary>
    public bool AxisVisibleGridLinesGet(int aAxisID)
    {
      Dictionary<int, OlapChartAxisSettings> xYAxesSettings = 
        this.YAxesSettingsGet();
      if (!xYAxesSettings.ContainsKey(aAxisID))
      {
        return true;
      }
      else
      {
        return this.YAxesSettingsGet()[aAxisID].VisibleGridLines;
      }
    }

    public void AxisVisibleGridLinesSet(int aAxisID, bool aVisibleGridLines)
    {
      if (this.AxisVisibleGridLinesGet(aAxisID) != aVisibleGridLines)
      {
        OlapChartAxisSettings xYAxisSettings = this.AxisSettingsGet(aAxisID);
        xYAxisSettings.VisibleGridLines = aVisibleGridLines;
      }
    }

    /// <summary>
    /// An unknown axis reports 100 as its visible part.
    /// </summary>
    public int AxisVisiblePartGet(int aAxisID)
    {
      Dictionary<int, OlapChartAxisSettings> xYAxesSettings =
        this.YAxesSettingsGet();
      if (!xYAxesSettings.ContainsKey(aAxisID))
      {
        return 100;
      }
      else
      {
        return this.YAxesSettingsGet()[aAxisID].VisiblePart;
      }
    }

    public void AxisVisiblePartSet(int aAxisID, int aVisiblePart)
    {
      if (this.AxisVisiblePartGet(aAxisID) != aVisiblePart)
      {
        OlapChartAxisSettings xYAxisSettings = this.AxisSettingsGet(aAxisID);
        xYAxisSettings.VisiblePart = aVisiblePart;
      }
    }

    /// <summary>
    /// Picks the pane for aMeasureID among the visible measures. A single visible measure always
    /// gets pane 0. Otherwise the candidates are every pane value except ocpNotShow and ocpPane0,
    /// in Enum.GetValues order. Stored visible measures are scanned in dictionary order. If the
    /// requested measure is met, its stored pane is returned at once. Each other measure removes
    /// its pane from the candidates. Example: others hold panes 1 and 2, so the first remaining
    /// candidate is returned. With no candidate left, more than 4 visible measures gives
    /// ocpNotShow, otherwise pane 0.
    /// </summary>
    public OlapChartPane FreeChartPaneGet(List<OlapMetadataObjectBase> aVisibleMeasures,
      string aMeasureID)
    {
      if (aVisibleMeasures.Count == 1)
      {
        return OlapChartPane.ocpPane0;
      }
      List<OlapChartPane> xResult = new List<OlapChartPane>(4);
      foreach (OlapChartPane item in Enum.GetValues (typeof (OlapChartPane)))
      {
        if (item != OlapChartPane.ocpNotShow && item != OlapChartPane.ocpPane0)
        {
          xResult.Add(item);
        }
      }
      // Only measures that are still visible take up a pane. Settings of hidden measures are
      // skipped.
      foreach (KeyValuePair<string, OlapChartMeasureSettings> pair in this._MeasureSettings)
      {
        if (aVisibleMeasures.Exists(
          delegate (OlapMetadataObjectBase x) 
        { 
          return x.ID == pair.Key; 
        }))
        {
          if (pair.Key == aMeasureID)
          {
            return pair.Value.Pane;
          }
          else if (xResult.Contains(pair.Value.Pane))
          {
            xResult.Remove(pair.Value.Pane);
          }
        }
      }
      if (xResult.Count > 0)
      {
        return xResult[0];
      }
      else
      {
        return aVisibleMeasures.Count > 4 ? OlapChartPane.ocpNotShow : 
          OlapChartPane.ocpPane0;
      }
    }

    /// <summary>
    /// Restores state saved by Save. Every missing attribute falls back to the same default Save
    /// omits, and a missing Settings element leaves all those values at their defaults.
    /// </summary>
    public void Load(XmlNode aParentNode)
    {
      this.InitializeAll(false);

      this._ChartArgument = (OlapChartArgument) 
        XmlUtils.AttributeEnumGet (aParentNode, XML_ATTRIBUTE_ARGUMENT, 
        typeof (OlapChartArgument), OlapChartArgument.ocaRows);

      this._ChartType = (OlapChartType) 
        XmlUtils.AttributeEnumGet(aParentNode, XML_ATTRIBUTE_TYPE, 
        typeof (OlapChartType), OlapChartType.octBar);

      this._ShowLegend = XmlUtils.AttributeBoolGet(aParentNode,
        XML_ATTRIBUTE_SHOW_LEGEND, true);

      this._ShowLabels = XmlUtils.AttributeBoolGet(aParentNode,
        XML_ATTRIBUTE_SHOW_LABELS, false);

      this._ChartRotate = XmlUtils.AttributeBoolGet(aParentNode,
        XML_ATTRIBUTE_ROTATE, false);

      // Measures are read from the parent node itself, not from inside Settings, which matches
      // where SaveMeasureList writes them.
      LoadMeasureList(aParentNode);

      XmlNode xmlSettings = XmlUtils.ChildNodeFind (aParentNode, XML_SETTINGS);

      if (xmlSettings != null)
      {
        this._AutomaticPreview = XmlUtils.AttributeBoolGet (xmlSettings, 
          XML_ATTRIBUTE_AUTOMATIC_PREVIEW, DEFAULT_AUTOMATIC_PREVIEW);
        this._ChartWisdom = XmlUtils.AttributeBoolGet (xmlSettings, 
          XML_ATTRIBUTE_CHART_WISDOM, DEFAULT_CHART_WISDOM);
        this._MeasuresAreOnXAxis =
          XmlUtils.AttributeBoolGet(xmlSettings, 
          XML_ATTRIBUTE_MEASURES_ARE_ON_X_AXIS, DEFAULT_MEASURES_ARE_ON_X_AXIS);

        XmlNode xmlData = XmlUtils.ChildNodeFind (xmlSettings, XML_DATA);
        if (xmlData != null)
        {
          this._MaxDataItems = XmlUtils.AttributeIntGet (xmlData, 
            XML_ATTRIBUTE_MAX_DATA_ITEMS, DEFAULT_MAX_DATA_ITEMS);
        }
        XmlNode xmlScrolling = XmlUtils.ChildNodeFind (xmlSettings, XML_SCROLLING);
        if (xmlScrolling != null)
        {
          this._EnableXScrolling = XmlUtils.AttributeBoolGet (xmlScrolling, 
            XML_ATTRIBUTE_ENABLE_X_SCROLLING, DEFAULT_ENABLE_X_SCROLLING);
          // Automatic scrolling and the item limit are read only when scrolling is enabled. Save
          // writes them only in that case, so a disabled state keeps their defaults.
          if (this._EnableXScrolling)
          {
            this._AutomaticScrolling = 
              XmlUtils.AttributeBoolGet (xmlScrolling, 
              XML_ATTRIBUTE_AUTOMATIC_SCROLLING, DEFAULT_AUTOMATIC_SCROLLING);
            this._MaxXItems = XmlUtils.AttributeIntGet (xmlScrolling, 
              XML_ATTRIBUTE_MAX_X_ITEMS, DEFAULT_MAX_X_ITEMS);
          }
        }
        XmlNode xmlAppearance = XmlUtils.ChildNodeFind (xmlSettings,
          "Appearance");
        if (xmlAppearance != null)
        {
          this._Appearance.Load(xmlAppearance);
        }
        XmlNode xmlLegend = XmlUtils.ChildNodeFind (xmlSettings, XML_LEGEND);
        if (xmlLegend != null)
        {
          // The legend position is read whenever the Legend element exists. Save writes that
          // element only when the legend is shown.
          this._LegendPosition = 
            (OlapChartLegendPosition) XmlUtils.AttributeEnumGet (xmlLegend, 
              XML_ATTRIBUTE_POSITION, typeof (OlapChartLegendPosition),
              OlapChartLegendPosition.oclpRight);
          XmlNode xmlFont = XmlUtils.ChildNodeFind (xmlLegend, 
            "Font");
          if (xmlFont != null)
          {
            this._LegendFont = new FontClass(xmlFont);
          }
        }
        XmlNode xmlLabels = XmlUtils.ChildNodeFind (xmlSettings, XML_LABELS);
        if (xmlLabels != null)
        {
          this._PieLabelValueAsPercent = 
            XmlUtils.AttributeBoolGet (xmlLabels, 
            XML_ATTRIBUTE_VALUE_AS_Percent, 
            DEFAULT_PIE_LABEL_VALUE_AS_PERCENT);
          XmlNode xmlFont = XmlUtils.ChildNodeFind (xmlLabels,
            "Font");
          if (xmlFont != null)
          {
            this._LabelsFont = new FontClass(xmlFont);
          }
        }
        XmlNode xmlXAxis = 
          XmlUtils.ChildNodeFind (xmlSettings, "XAxis");
        if (xmlXAxis != null)
        {
          this._XAxis.Load(xmlXAxis);
        }
        XmlNode xmlYAxes = XmlUtils.ChildNodeFind (xmlSettings, XML_Y_AXES);
        // Axis entries are rebuilt from scratch. A missing ID attribute reads as 0, and two YAxis
        // nodes with the same ID make Add throw.
        this._AxesSettings = new Dictionary<int, OlapChartAxisSettings>();
        if (xmlYAxes != null)
        {
          int xYAxisID;
          OlapChartAxisSettings xYAxisSettings;
          foreach (XmlNode xmlYAxisNode in xmlYAxes.ChildNodes)
          {
            if (xmlYAxisNode.Name == XML_Y_AXIS)
            {
              xYAxisID = 
                XmlUtils.AttributeIntGet (xmlYAxisNode, XML_ATTRIBUTE_ID, 0);
              xYAxisSettings = new OlapChartAxisSettings();
              xYAxisSettings.Load(xmlYAxisNode);
              this._AxesSettings.Add (xYAxisID, xYAxisSettings);
            }
          }
        }
      }
    }

    /// <summary>
    /// An unknown measure, or any measure while measures are on the X axis, reports pane 0.
    /// </summary>
    public OlapChartPane MeasureChartPaneGet(string aMeasureID)
    {
      Dictionary<string, OlapChartMeasureSettings> xMeasuresSettings = 
        this.MeasuresSettingsGet();
      if (!xMeasuresSettings.ContainsKey(aMeasureID))
      {
        return OlapChartPane.ocpPane0;
      }
      else
      {
        return this.MeasuresSettingsGet()[aMeasureID].Pane;
      }
    }

    /// <summary>
    /// After changing a measure's pane, keeps one rule: a non-base axis serves measures of a single
    /// pane. If another shown measure on the same non-zero axis sits in a different pane, this
    /// measure moves to a new axis ID that starts as a copy of the old axis settings. Example:
    /// measures A and B on axis 1 in pane 0, with A moved to pane 1. NewAxisIDGet gives 2, and A
    /// ends on axis 2 with axis 1's settings.
    /// </summary>
    public void MeasureChartPaneSet(string aMeasureID, OlapChartPane aPane)
    {
      if (this.MeasureChartPaneGet(aMeasureID) != aPane)
      {
        OlapChartMeasureSettings xMeasureSettings = 
          this.MeasureSettingsGet(aMeasureID);
        xMeasureSettings.Pane = aPane;
        if (xMeasureSettings.Axis != 0 && 
          xMeasureSettings.Pane != OlapChartPane.ocpNotShow)
        {
          List<string> xMeasureIDsOnAxis = 
            this.MeasureIDsOnAxisGet(xMeasureSettings.Axis);
          // The list includes the measure itself, but its pane equals the new pane, so only other
          // measures can call for a new axis.
          if (xMeasureIDsOnAxis.Count > 1)
          {
            bool xNewAxisNeeded = false;
            foreach (string item in xMeasureIDsOnAxis)
            {
              OlapChartPane xPane = this.MeasureChartPaneGet(item);
              if (xPane != OlapChartPane.ocpNotShow &&
                xPane != xMeasureSettings.Pane)
              {
                xNewAxisNeeded = true;
                break;
              }
            }
            if (xNewAxisNeeded)
            {
              int xNewAxisID = this.NewAxisIDGet();
              this.ChangeYAxisID(xMeasureSettings.Axis, xNewAxisID);
              xMeasureSettings.Axis = xNewAxisID;
            }
          }
        }
      }
    }

    /// <summary>
    /// Measures without stored settings report octNone, which CheckApplicableParameters also treats
    /// as having no type of their own.
    /// </summary>
    public OlapChartType MeasureChartTypeGet(string aMeasureID)
    {
      Dictionary<string, OlapChartMeasureSettings> xMeasuresSettings = 
        this.MeasuresSettingsGet();
      if (!xMeasuresSettings.ContainsKey(aMeasureID))
      {
        return OlapChartType.octNone;
      }
      else
      {
        return this.MeasuresSettingsGet()[aMeasureID].Type;
      }
    }

    public void MeasureChartTypeSet(string aMeasureID, OlapChartType aType)
    {
      if (this.MeasureChartTypeGet(aMeasureID) != aType)
      {
        OlapChartMeasureSettings xMeasureSettings = 
          this.MeasureSettingsGet(aMeasureID);
        xMeasureSettings.Type = aType;
      }
    }

    /// <summary>
    /// Missing entries report ocslDefault.
    /// </summary>
    public OlapChartShowLabels MeasureChartShowLabelsGet(string aMeasureID)
    {
      Dictionary<string, OlapChartMeasureSettings> xMeasuresSettings = 
        this.MeasuresSettingsGet();
      if (!xMeasuresSettings.ContainsKey(aMeasureID))
      {
        return OlapChartShowLabels.ocslDefault;
      }
      else
      {
        return this.MeasuresSettingsGet()[aMeasureID].ShowLabels;
      }
    }

    public void MeasureChartShowLabelsSet(string aMeasureID,
      OlapChartShowLabels aShowLabels)
    {
      if (this.MeasureChartShowLabelsGet(aMeasureID) != aShowLabels)
      {
        OlapChartMeasureSettings xMeasureSettings = 
          this.MeasureSettingsGet(aMeasureID);
        xMeasureSettings.ShowLabels = aShowLabels;
      }
    }

    /// <summary>
    /// Measures without settings belong to the base axis 0.
    /// </summary>
    public int MeasureChartYAxisGet(string aMeasureID)
    {
      Dictionary<string, OlapChartMeasureSettings> xMeasuresSettings = 
        this.MeasuresSettingsGet();
      if (!xMeasuresSettings.ContainsKey(aMeasureID))
      {
        return 0;
      }
      else
      {
        return this.MeasuresSettingsGet()[aMeasureID].Axis;
      }
    }

    /// <summary>
    /// Only reassigns the axis number. Axis entries are neither created nor removed here, so stale
    /// axes stay until UnusedMeasuresRemove runs.
    /// </summary>
    public void MeasureChartYAxisSet(string aMeasureID, int aYAxis)
    {
      if (this.MeasureChartYAxisGet(aMeasureID) != aYAxis)
      {
        OlapChartMeasureSettings xMeasureSettings = 
          this.MeasureSettingsGet(aMeasureID);
        xMeasureSettings.Axis = aYAxis;
      }
    }

    /// <summary>
    /// Scans the stored dictionary directly, so it still sees entries while measures are on the X
    /// axis.
    /// </summary>
    public List<string> MeasureIDsOnAxisGet(int aAxisID)
    {
      List<string> xResult = new List<string>();
      foreach (KeyValuePair<string, OlapChartMeasureSettings> pair in this._MeasureSettings)
      {
        if (pair.Value.Axis == aAxisID)
        {
          xResult.Add(pair.Key);
        }
      }
      return xResult;
    }

    /// <summary>
    /// Returns the smallest axis ID of 1 or more that no measure uses. The list is distinct and
    /// sorted, so one pass that bumps the candidate on each match is enough. Example: used [0, 1,
    /// 2, 4] gives 3, and an empty list gives 1.
    /// </summary>
    public int NewAxisIDGet()
    {
      List<int> xUsedAxisIDs = this.YAxesIDsGet();
      xUsedAxisIDs.Sort();
      int xResult = 1;
      int i = 0;
      while (i < xUsedAxisIDs.Count)
      {
        if (xUsedAxisIDs[i] == xResult)
        {
          xResult++;
        }
        i++;
      }
      return xResult;
    }

    /// <summary>
    /// Writes attributes on aParentNode only where they differ from the defaults Load assumes.
    /// Settings children are attached only when they carry data. Returns the Settings node, or null
    /// when nothing under it differs from the defaults.
    /// </summary>
    public XmlNode Save (XmlNode aParentNode)
    {
      if (this._ChartArgument != OlapChartArgument.ocaRows)
      {
        XmlUtils.AttributeValueSet(aParentNode, XML_ATTRIBUTE_ARGUMENT,
          this._ChartArgument);
      }

      if (this._ChartType != OlapChartType.octBar)
      {
        XmlUtils.AttributeValueSet(aParentNode, XML_ATTRIBUTE_TYPE,
          this._ChartType);
      }

      if (!this._ShowLegend)
      {
        XmlUtils.AttributeValueSet(aParentNode, XML_ATTRIBUTE_SHOW_LEGEND, this._ShowLegend);
      }

      if (this._ShowLabels)
      {
        XmlUtils.AttributeValueSet(aParentNode, XML_ATTRIBUTE_SHOW_LABELS, this._ShowLabels);
      }

      if (this._ChartRotate)
      {
        XmlUtils.AttributeValueSet(aParentNode, XML_ATTRIBUTE_ROTATE, this._ChartRotate);
      }

      // The Measures container this returns is not needed here. It is attached to aParentNode only
      // when it has entries.
      SaveMeasureList(aParentNode);

      XmlNode xmlSettings;
      xmlSettings = XmlUtils.ChildNodeCreate (aParentNode, XML_SETTINGS);
      if (!this._AutomaticPreview)
        XmlUtils.AttributeValueSet (xmlSettings, 
          XML_ATTRIBUTE_AUTOMATIC_PREVIEW, this._AutomaticPreview);
      if (!this._ChartWisdom)
        XmlUtils.AttributeValueSet (xmlSettings, 
          XML_ATTRIBUTE_CHART_WISDOM, this._ChartWisdom);
      if (this._MeasuresAreOnXAxis)
        XmlUtils.AttributeValueSet (xmlSettings, 
          XML_ATTRIBUTE_MEASURES_ARE_ON_X_AXIS, this._MeasuresAreOnXAxis);
      XmlNode xmlData = XmlUtils.ChildNodeCreate (xmlSettings, XML_DATA);
      if (this._MaxDataItems != DEFAULT_MAX_DATA_ITEMS)
        XmlUtils.AttributeValueSet (xmlData, 
          XML_ATTRIBUTE_MAX_DATA_ITEMS, this._MaxDataItems);
      if (xmlData.Attributes.Count > 0)
        xmlSettings.AppendChild (xmlData);
      // A disabled state is written explicitly, because Load's default for EnableXScrolling is
      // true. The other scrolling values are written only while it is enabled.
      XmlNode xmlScrolling = 
        XmlUtils.ChildNodeCreate (xmlSettings, XML_SCROLLING);
      if (this._EnableXScrolling)
      {
        if (!this._AutomaticScrolling)
          XmlUtils.AttributeValueSet (xmlScrolling, 
            XML_ATTRIBUTE_AUTOMATIC_SCROLLING, this._AutomaticScrolling);
        if (this._MaxXItems != DEFAULT_MAX_X_ITEMS)
          XmlUtils.AttributeValueSet (xmlScrolling, 
            XML_ATTRIBUTE_MAX_X_ITEMS, this._MaxXItems);
      }
      else
      {
        XmlUtils.AttributeValueSet (xmlScrolling, 
          XML_ATTRIBUTE_ENABLE_X_SCROLLING, false);
      }
      if (xmlScrolling.Attributes.Count > 0)
        xmlSettings.AppendChild (xmlScrolling);
      // Appearance writes into Settings on its own. Any node it adds counts in the final
      // ChildNodes check that decides whether Settings is attached.
      this._Appearance.Save(xmlSettings);
      XmlNode xmlLegend;
      // The legend element, with its position, is written only while the legend is shown. A
      // position chosen while hidden isn't saved.
      if (this._ShowLegend)
      {
        xmlLegend = XmlUtils.ChildNodeAdd (xmlSettings, XML_LEGEND);
        XmlUtils.AttributeValueSet (xmlLegend, 
          XML_ATTRIBUTE_POSITION, this._LegendPosition);
        if (this._LegendFont != null)
        {
          this._LegendFont.Save (xmlLegend, FontMode.fmFull);
        }
      }
      XmlNode xmlLabels;
      // The label options are saved only while labels are shown, mirroring the legend handling.
      if (this._ShowLabels)
      {
        xmlLabels = XmlUtils.ChildNodeAdd (xmlSettings, XML_LABELS);
        if (!this._PieLabelValueAsPercent)
        {
          XmlUtils.AttributeValueSet (xmlLabels, 
            XML_ATTRIBUTE_VALUE_AS_Percent, 
            this._PieLabelValueAsPercent);
        }
        if (this._LabelsFont != null)
        {
          this._LabelsFont.Save (xmlLabels, FontMode.fmFont);
        }
      }
      this._XAxis.Save(xmlSettings);

      XmlNode xmlYAxes = XmlUtils.ChildNodeCreate (xmlSettings, XML_Y_AXES);
      XmlNode xmlYAxis;
      foreach (KeyValuePair<int, OlapChartAxisSettings> item in this._AxesSettings)
      {
        xmlYAxis = XmlUtils.ChildNodeCreate (xmlYAxes, XML_Y_AXIS);
        XmlUtils.AttributeValueSet (xmlYAxis, XML_ATTRIBUTE_ID, item.Key);
        item.Value.Save (xmlYAxis);
        // A YAxis node always has its ID attribute. It is kept only if Save added something beyond
        // that ID, either an attribute or a child node.
        if (xmlYAxis.Attributes.Count > 1 || xmlYAxis.HasChildNodes)
        {
          xmlYAxes.AppendChild (xmlYAxis);
        }
      }
      if (xmlYAxes.ChildNodes.Count > 0)
      {
        xmlSettings.AppendChild (xmlYAxes);
      }
      if (xmlSettings.ChildNodes.Count > 0 || xmlSettings.Attributes.Count > 0)
      {
        aParentNode.AppendChild (xmlSettings);
        return xmlSettings;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Drops settings for measures not among aVisibleMeasures (matched by ID), then drops the axis
    /// entries those measures alone used. Removal follows the enumeration, because changing a
    /// Dictionary mid-loop throws.
    /// </summary>
    public void UnusedMeasuresRemove(List<OlapMetadataObjectBase> aVisibleMeasures)
    {
      List<string> xToRemove = new List<string>();
      foreach (KeyValuePair<string, OlapChartMeasureSettings> pair in this._MeasureSettings)
      {
        if (!aVisibleMeasures.Exists(delegate (OlapMetadataObjectBase x) { return x.ID == pair.Key; }))
        {
          xToRemove.Add(pair.Key);
        }
      }
      foreach (string item in xToRemove)
      {
        this._MeasureSettings.Remove(item);
      }
      this.RemoveUnusedAxisIDs();
    }

    /// <summary>
    /// Returns the held instance, so callers edit these settings in place.
    /// </summary>
    public OlapChartAppearanceSettings Appearance
    {
      get
      {
        return this._Appearance;
      }
    }

    public bool AutomaticPreview
    {
      get
      {
        return this._AutomaticPreview;
      }
      set
      {
        this._AutomaticPreview = value;
      }
    }

    public bool AutomaticScrolling
    {
      get
      {
        return this._AutomaticScrolling;
      }
      set
      {
        this._AutomaticScrolling = value;
      }
    }

    /// <summary>
    /// Axis IDs to display. Non-XY chart types have none. With measures on the X axis there is only
    /// axis 0. Otherwise the result is every distinct measure axis plus 0, sorted. Example:
    /// measures on axes 3 and 1 give [0, 1, 3].
    /// </summary>
    public List<int> AxesIDs
    {
      get
      {
        if (OlapChart.ChartTypeIsXYChart(this.ChartType))
        {
          if (this.MeasuresAreOnXAxis)
          {
            return new List<int>(new int[] { 0 });
          }
          else
          {
            List<int> xResult = this.YAxesIDsGet();
            if (!xResult.Contains(0))
            {
              xResult.Add(0);
            }
            xResult.Sort();
            return xResult;
          }
        }
        else
        {
          return new List<int>();
        }
      }
    }

    public OlapChartArgument ChartArgument
    {
      get
      {
        return this._ChartArgument;
      }
      set
      {
        this._ChartArgument = value;
      }
    }

    public bool ChartRotate
    {
      get
      {
        return this._ChartRotate;
      }
      set
      {
        this._ChartRotate = value;
      }
    }

    public OlapChartType ChartType
    {
      get
      {
        return this._ChartType;
      }
      // Measures whose settings don't fit the new type are reset right after the assignment, so
      // reading ChartType and measure settings afterwards stays consistent.
      set
      {
        this._ChartType = value;
        this.CheckApplicableParameters(this._ChartType);
      }
    }

    public bool ChartWisdom
    {
      get
      {
        return this._ChartWisdom;
      }
      set
      {
        this._ChartWisdom = value;
      }
    }

    public bool EnableXScrolling
    {
      get
      {
        return this._EnableXScrolling;
      }
      set
      {
        this._EnableXScrolling = value;
      }
    }

    public FontClass LabelsFont
    {
      get
      {
        return this._LabelsFont;
      }
      set
      {
        this._LabelsFont = value;
      }
    }

    public OlapVisualizationLayout Layout
    {
      get
      {
        return this._Layout;
      }
      set
      {
        this._Layout = value;
      }
    }

    public FontClass LegendFont
    {
      get
      {
        return this._LegendFont;
      }
      set
      {
        this._LegendFont = value;
      }
    }

    public OlapChartLegendPosition LegendPosition
    {
      get
      {
        return this._LegendPosition;
      }
      set
      {
        this._LegendPosition = value;
      }
    }

    public int MaxDataItems
    {
      get
      {
        return this._MaxDataItems;
      }
      set
      {
        this._MaxDataItems = value;
      }
    }

    public int MaxXItems
    {
      get
      {
        return this._MaxXItems;
      }
      set
      {
        this._MaxXItems = value;
      }
    }

    /// <summary>
    /// Panes can be chosen only when per-measure settings are in force and the chart type supports
    /// several panes.
    /// </summary>
    public bool MeasurePanesAllowed
    {
      get
      {
        if (this.MeasureSettingsAllowed)
        {
          return OlapChart.ChartTypeSupportsMultiPanes(this.ChartType);
        }
        else
        {
          return false;
        }
      }
    }

    public bool MeasuresAreOnXAxis
    {
      get
      {
        return this._MeasuresAreOnXAxis;
      }
      set
      {
        this._MeasuresAreOnXAxis = value;
      }
    }

    /// <summary>
    /// Per-measure settings apply only while measures are not placed on the X axis. This matches
    /// the empty dictionary returned by MeasuresSettingsGet.
    /// </summary>
    public bool MeasureSettingsAllowed
    {
      get
      {
        return !this.MeasuresAreOnXAxis;
      }
    }

    public bool PieLabelValueAsPercent
    {
      get
      {
        return this._PieLabelValueAsPercent;
      }
      set
      {
        this._PieLabelValueAsPercent = value;
      }
    }

    public bool ShowLabels
    {
      get
      {
        return this._ShowLabels;
      }
      set
      {
        this._ShowLabels = value;
      }
    }

    public bool ShowLegend
    {
      get
      {
        return this._ShowLegend;
      }
      set
      {
        this._ShowLegend = value;
      }
    }

    /// <summary>
    /// Get-only, so the X-axis instance is always the one loaded and saved here. Callers change it
    /// in place.
    /// </summary>
    public OlapChartXAxisSettings XAxis
    {
      get
      {
        return this._XAxis;
      }
    }
  }
}
