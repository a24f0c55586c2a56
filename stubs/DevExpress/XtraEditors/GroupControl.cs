// Stand-in for DevExpress.XtraEditors.GroupControl (DevExpress WinForms): a PanelControl with a caption bar, drawn like System.Windows.Forms.GroupBox.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
  public class GroupControl : PanelControl
  {
    private const int CaptionHeight = 20;

    public GroupControl() { Padding = new Padding(2, CaptionHeight + 1, 2, 2); }

    /// <summary>
    /// Changing ShowCaption neither repaints nor re-lays out the children here, unlike DevExpress.
    /// </summary>
    public bool ShowCaption { get; set; } = true;

    protected override void OnTextChanged(EventArgs aArgs) { base.OnTextChanged(aArgs); Invalidate(); }

    protected override void OnPaint(PaintEventArgs aArgs)
    {
      Rectangle lBounds = ClientRectangle;
      ControlPaint.DrawBorder(aArgs.Graphics, lBounds, SystemColors.ControlDark, ButtonBorderStyle.Solid);
      if (!ShowCaption) return;
      Rectangle lCaption = new Rectangle(1, 1, lBounds.Width - 2, CaptionHeight - 1);
      aArgs.Graphics.FillRectangle(SystemBrushes.ControlLight, lCaption);
      aArgs.Graphics.DrawLine(SystemPens.ControlDark, 1, CaptionHeight, lBounds.Width - 2, CaptionHeight);
      TextRenderer.DrawText(aArgs.Graphics, Text, new Font(Font, FontStyle.Bold), Rectangle.Inflate(lCaption, -4, 0), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
    }

    public override Rectangle DisplayRectangle
    {
      get
      {
        Rectangle lRectangle = ClientRectangle;
        int lTop = ShowCaption ? CaptionHeight + 1 : 2;
        return new Rectangle(2, lTop, Math.Max(0, lRectangle.Width - 4), Math.Max(0, lRectangle.Height - lTop - 2));
      }
    }
  }
}
