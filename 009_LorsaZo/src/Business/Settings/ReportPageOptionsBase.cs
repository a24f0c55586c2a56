/*
 * Page option settings whose AutoUpdate flag is kept in the base class's named property store
 * under the key "AutoUpdate", with a declared default of true.
 */
using System.ComponentModel;
using FrameworkBase.Business.Settings;

namespace LorsaZo.Business.Settings
{
  public class ReportPageOptionsBase : FrameworkBase.Business.Settings.SettingsObjectBase
  {
    public ReportPageOptionsBase()
      : base()
    {
    }

    [PropertyName("AutoUpdate")]
    [DefaultValue(true)]
    public bool AutoUpdate
    {
      get { return PropertyValueGet<bool>("AutoUpdate");}
      set { PropertyValueSet("AutoUpdate", value); }
    }
 }
}
