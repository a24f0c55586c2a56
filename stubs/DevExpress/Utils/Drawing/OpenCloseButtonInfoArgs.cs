// Stand-in for DevExpress.Utils.Drawing.OpenCloseButtonInfoArgs (DevExpress WinForms): an expand/collapse button to draw.
namespace DevExpress.Utils.Drawing
{
  public class OpenCloseButtonInfoArgs : ObjectInfoArgs
  {
    public OpenCloseButtonInfoArgs(GraphicsCache aCache) : base(aCache) { }

    public bool Opened { get; set; }
  }
}
