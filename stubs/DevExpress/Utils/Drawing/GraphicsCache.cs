// Stand-in for DevExpress.Utils.Drawing.GraphicsCache (DevExpress WinForms): the Graphics a painter draws on.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Drawing
{
  public class GraphicsCache
  {
    public GraphicsCache(Graphics aGraphics) { Graphics = aGraphics; }
    public GraphicsCache(PaintEventArgs aArgs) : this(aArgs.Graphics) { }

    public Graphics Graphics { get; }
  }
}
