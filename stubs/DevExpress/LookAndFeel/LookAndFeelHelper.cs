// Stand-in for DevExpress.LookAndFeel.LookAndFeelHelper (DevExpress WinForms).
using System.Drawing;

namespace DevExpress.LookAndFeel
{
  public class LookAndFeelHelper
  {
    /// <summary>The colour a look and feel uses for a system colour; the stand-in paints with the system colours themselves.</summary>
    public static Color GetSystemColor(UserLookAndFeel aLookAndFeel, Color aColor) => aColor;

    public static void ForceDefaultLookAndFeelChanged() => UserLookAndFeel.Default.OnStyleChanged();
  }
}
