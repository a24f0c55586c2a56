// Stand-in for the painters of a DevExpress.LookAndFeel.UserLookAndFeel (DevExpress WinForms).
using DevExpress.Utils.Drawing;

namespace DevExpress.LookAndFeel
{
  public class LookAndFeelPainters
  {
    public ObjectPainter OpenCloseButton { get; } = new OpenCloseButtonObjectPainter();
  }
}
