// Stand-in for DevExpress.XtraEditors.BaseSpinEdit (DevExpress WinForms): a ButtonEdit whose button spins the value up (upper half) or down (lower half).
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;

namespace DevExpress.XtraEditors
{
  public class BaseSpinEdit : ButtonEdit
  {
    /// <summary>Moves the value one step up or down.</summary>
    protected virtual void Spin(bool aUp) { }

    protected override string ButtonTextGet(EditorButton aButton) => "\u25B4\u25BE";

    protected override void OnButtonClick(ButtonPressedEventArgs aArgs)
    {
      EditorButtonObjectInfoArgs lInfo = ((ViewInfo.ButtonEditViewInfo)ViewInfo).ButtonInfoByPoint(PointToClient(MousePosition));
      if (lInfo != null && lInfo.Button == aArgs.Button && !Properties.ReadOnly)
      {
        Spin(PointToClient(MousePosition).Y < lInfo.Bounds.Top + lInfo.Bounds.Height / 2);
        return;
      }
      base.OnButtonClick(aArgs);
    }

    protected override void OnKeyDown(KeyEventArgs aArgs)
    {
      if (!Properties.ReadOnly && (aArgs.KeyCode == Keys.Up || aArgs.KeyCode == Keys.Down)) { Spin(aArgs.KeyCode == Keys.Up); aArgs.Handled = true; return; }
      base.OnKeyDown(aArgs);
    }

    protected override void OnMouseWheel(MouseEventArgs aArgs)
    {
      base.OnMouseWheel(aArgs);
      if (Focused || ContainsFocus) Spin(aArgs.Delta > 0);
    }
  }
}
