// Stand-in for DevExpress.Utils.Drawing.ObjectInfoArgs (DevExpress WinForms): where and on what an ObjectPainter draws.
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
  public class ObjectInfoArgs
  {
    public ObjectInfoArgs() { }
    public ObjectInfoArgs(GraphicsCache aCache) { Cache = aCache; }

    public GraphicsCache Cache { get; set; }
    public Graphics Graphics => Cache?.Graphics;
    public Rectangle Bounds { get; set; }
  }
}
