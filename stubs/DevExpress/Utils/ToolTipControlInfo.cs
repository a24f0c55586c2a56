// Stand-in for DevExpress.Utils.ToolTipControlInfo (DevExpress WinForms): the object under the mouse and the hint to show for it.
using System.Drawing;

namespace DevExpress.Utils
{
  public class ToolTipControlInfo
  {
    public ToolTipControlInfo() { }
    public ToolTipControlInfo(object aObject, string aText) { Object = aObject; Text = aText; }
    public ToolTipControlInfo(object aObject, string aText, string aTitle, ToolTipIconType aIconType) : this(aObject, aText) { Title = aTitle; IconType = aIconType; }

    public object Object { get; set; }
    public string Text { get; set; }
    public string Title { get; set; }
    public ToolTipIconType IconType { get; set; }
    public SuperToolTip SuperTip { get; set; }
    public int Interval { get; set; } = -1;
    public Point ToolTipPosition { get; set; } = new Point(-10000, -10000);
    public ToolTipLocation ToolTipLocation { get; set; }
  }
}
