using System.ComponentModel;

using FrameworkBase.Business.Settings;

namespace LorsaZo.Business.Settings
{

  /// <summary>
  /// Designer display options, kept as named values through PropertyValueGet and PropertyValueSet.
  /// </summary>
  public class DesignerPageOptions : ReportPageOptionsBase {
    /// <summary>
    /// Only Scale has a constant. The other names are repeated literals.
    /// </summary>
    public const string PROPERTY_SCALE = "Scale";

    public DesignerPageOptions() : base() { }

    #region Properties

    /// <summary>
    /// Preview scale
    /// </summary>
    [PropertyName(PROPERTY_SCALE), DefaultValue(100)]
    public int Scale {
      get { return PropertyValueGet<int>(PROPERTY_SCALE); }
      set { PropertyValueSet<int>(PROPERTY_SCALE, value); }
    }

    /// <summary>
    /// Whether to show context in designer
    /// </summary>
    [PropertyName("ShowContext"), DefaultValue(true)]
    public bool ShowContext {
      get { return PropertyValueGet<bool>("ShowContext"); }
      set { PropertyValueSet<bool>("ShowContext", value); }
    }

    /// <summary>
    /// Whether to show measures in designer
    /// </summary>
    [PropertyName("ShowMeasures"), DefaultValue(true)]
    public bool ShowMeasures {
      get { return PropertyValueGet<bool>("ShowMeasures"); }
      set { PropertyValueSet<bool>("ShowMeasures", value); }
    }

    /// <summary>
    /// Whether to show chart properties in designer
    /// </summary>
    [PropertyName("ShowChartProperties"), DefaultValue(true)]
    public bool ShowChartProperties {
      get { return PropertyValueGet<bool>("ShowChartProperties"); }
      set { PropertyValueSet<bool>("ShowChartProperties", value); }
    }

    /// <summary>
    /// Whether to show rows and columns in designer
    /// </summary>
    [PropertyName("ShowRowsColumns"), DefaultValue(true)]
    public bool ShowRowsColumns {
      get { return PropertyValueGet<bool>("ShowRowsColumns"); }
      set { PropertyValueSet<bool>("ShowRowsColumns", value); }
    }

    /// <summary>
    /// Whether to show filters in designer
    /// </summary>
    [PropertyName("ShowFilters"), DefaultValue(true)]
    public bool ShowFilters {
      get { return PropertyValueGet<bool>("ShowFilters"); }
      set { PropertyValueSet<bool>("ShowFilters", value); }
    }

    /// <summary>
    /// Whether to show sorting in designer
    /// </summary>
    [PropertyName("ShowSorting"), DefaultValue(true)]
    public bool ShowSorting {
      get { return PropertyValueGet<bool>("ShowSorting"); }
      set { PropertyValueSet<bool>("ShowSorting", value); }
    }

    #endregion
  
  }
}
