// Stand-in for DevExpress.Utils.IToolTipControlClient (DevExpress WinForms): a control that tells the tooltip controller what to show at a point.
using System.Drawing;

namespace DevExpress.Utils
{
  public interface IToolTipControlClient
  {
    ToolTipControlInfo GetObjectInfo(Point point);
    bool ShowToolTips { get; }
  }
}
