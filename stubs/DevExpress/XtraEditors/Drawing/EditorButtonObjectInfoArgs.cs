// Stand-in for DevExpress.XtraEditors.Drawing.EditorButtonObjectInfoArgs (DevExpress WinForms): an editor button and its bounds.
using System.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Drawing
{
  public class EditorButtonObjectInfoArgs : ObjectInfoArgs
  {
    public EditorButtonObjectInfoArgs(EditorButton aButton, Rectangle aBounds) { Button = aButton; Bounds = aBounds; }

    public EditorButton Button { get; }
  }
}
