// Stand-in for DevExpress.XtraEditors.ListBoxDrawItemEventArgs (DevExpress WinForms): an item of a list box control to draw.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors
{
  public class ListBoxDrawItemEventArgs : EventArgs
  {
    public ListBoxDrawItemEventArgs(GraphicsCache aCache, AppearanceObject aAppearance, Rectangle aBounds, object aItem, int aIndex, DrawItemState aState)
    { Cache = aCache; Appearance = aAppearance; Bounds = aBounds; Item = aItem; Index = aIndex; State = aState; }

    public GraphicsCache Cache { get; }
    public Graphics Graphics => Cache.Graphics;
    public AppearanceObject Appearance { get; }
    public Rectangle Bounds { get; }
    public object Item { get; }
    public int Index { get; }
    public DrawItemState State { get; }
    public bool Handled { get; set; }
  }
}
