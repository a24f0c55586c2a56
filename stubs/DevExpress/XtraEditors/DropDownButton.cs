// Stand-in for DevExpress.XtraEditors.DropDownButton (DevExpress WinForms): a SimpleButton that drops down its DropDownControl.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Menu;

namespace DevExpress.XtraEditors
{
  public class DropDownButton : SimpleButton
  {
    /// <summary>An IDXDropDownControl (a popup menu) or a Control shown below the button.</summary>
    public object DropDownControl { get; set; }

    public void ShowDropDown()
    {
      Point lPoint = PointToScreen(new Point(0, Height));
      if (DropDownControl is IDXDropDownControl lDropDown) lDropDown.Show(this, lPoint);
      else if (DropDownControl is Control lControl)
      {
        ToolStripDropDown lPopup = new ToolStripDropDown { Padding = Padding.Empty };
        lPopup.Items.Add(new ToolStripControlHost(lControl) { Margin = Padding.Empty, AutoSize = false, Size = lControl.Size });
        lPopup.Closed += (aSender, aArgs) => { lPopup.Items.Clear(); lControl.Parent = null; };
        lPopup.Show(lPoint);
      }
    }

    /// <summary>
    /// Any click opens the drop-down here; in DevExpress, with ActAsDropDown off, only the arrow
    /// part does.
    /// </summary>
    protected override void OnClick(EventArgs aArgs)
    {
      base.OnClick(aArgs);
      ShowDropDown();
    }

    protected override void OnPaint(PaintEventArgs aArgs)
    {
      base.OnPaint(aArgs);
      int lX = Width - 12, lY = Height / 2 - 1;
      aArgs.Graphics.FillPolygon(SystemBrushes.ControlText, new[] { new Point(lX, lY), new Point(lX + 7, lY), new Point(lX + 3, lY + 4) });
    }
  }
}
