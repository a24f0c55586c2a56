/*
 * Supplies DevExpress editor strings from this assembly's resources, keyed by the prefix plus the
 * StringId name. It falls back to the built-in text when the lookup is null or empty, and reports
 * the current UI culture as its language.
 */
using System.Threading;

using DevExpress.XtraEditors.Controls;

using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms
{
  public class AdvancedLocalizer : Localizer
  {
    public AdvancedLocalizer()
      : base()
    {
    }

    #region overriden
    public override string GetLocalizedString(StringId aID)
    {
      const string lsLocalizerStringIDPrefix = "Localizer_StringId_";
      string lsMessage = ResourceUtils.StringGet(lsLocalizerStringIDPrefix + aID.ToString(), typeof(AdvancedLocalizer).Assembly);
      return (string.IsNullOrEmpty(lsMessage)) ? base.GetLocalizedString(aID) : lsMessage;
    }

    public override string Language
    {
      get
      {
        return Thread.CurrentThread.CurrentUICulture.DisplayName;
      }
    }
    #endregion
  }
}
