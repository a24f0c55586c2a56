// Stand-in for DevExpress.XtraEditors.Controls.Localizer (DevExpress WinForms): the texts of the editors, replaceable through Active.
using System.Text.RegularExpressions;

namespace DevExpress.XtraEditors.Controls
{
  public class Localizer
  {
    private static Localizer sActive;

    public static Localizer Active { get => sActive ?? (sActive = new Localizer()); set => sActive = value; }

    public virtual string Language => "English";

    /// <summary>The default text of an id: its name split into words.</summary>
    public virtual string GetLocalizedString(StringId aId) => Regex.Replace(aId.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
  }
}
