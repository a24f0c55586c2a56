// Stand-in for DevExpress.XtraTab.PageAppearance (DevExpress WinForms): appearances of tab page headers and bodies.
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
  public class PageAppearance
  {
    public AppearanceObject Header { get; } = new AppearanceObject();
    public AppearanceObject HeaderActive { get; } = new AppearanceObject();
    public AppearanceObject PageClient { get; } = new AppearanceObject();
  }
}
