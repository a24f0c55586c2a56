/*
 * Report page options for a scatter page, made of five on/off display flags that each default to
 * true. Each property reads and writes its value through the base class's PropertyValueGet and
 * PropertyValueSet, keyed by a string.
 */
using System.ComponentModel;
using FrameworkBase.Business.Settings;

namespace LorsaZo.Business.Settings
{
  public class ScatterPageOptions : ReportPageOptionsBase
  {
    /// <summary>
    /// The key passed to PropertyValueGet and PropertyValueSet matches the PropertyName attribute,
    /// so a rename must change all three strings together.
    /// </summary>
    [DefaultValue(true)]
    [PropertyName("ShowContext")]
    public bool ShowContext
    {
      get
      {
        return PropertyValueGet<bool>("ShowContext");
      }
      set
      {
        PropertyValueSet<bool>("ShowContext", value);
      }
    }

    [DefaultValue(true)]
    [PropertyName("ShowDetails")]
    public bool ShowDetails
    {
      get
      {
        return PropertyValueGet<bool>("ShowDetails");
      }
      set
      {
        PropertyValueSet<bool>("ShowDetails", value);
      }
    }

    [DefaultValue(true)]
    [PropertyName("ShowParameters")]
    public bool ShowParameters
    {
      get
      {
        return PropertyValueGet<bool>("ShowParameters");
      }
      set
      {
        PropertyValueSet<bool>("ShowParameters", value);
      }
    }

    [DefaultValue(true)]
    [PropertyName("ShowSelection")]
    public bool ShowSelection
    {
      get
      {
        return PropertyValueGet<bool>("ShowSelection");
      }
      set
      {
        PropertyValueSet<bool>("ShowSelection", value);
      }
    }

    [PropertyName("ShowTimeScale")]
    [DefaultValue(true)]
    public bool ShowTimeScale
    {
      get
      {
        return PropertyValueGet<bool>("ShowTimeScale");
      }
      set
      {
        PropertyValueSet<bool>("ShowTimeScale", value);
      }
    }

    public ScatterPageOptions()
    {
    }
  }
}
