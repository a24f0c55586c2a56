// Stand-in for DevExpress.XtraEditors.CheckButton (DevExpress WinForms): a SimpleButton that stays down when checked; buttons sharing a GroupIndex exclude each other.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
  public class CheckButton : SimpleButton
  {
    private bool fChecked;

    public event EventHandler CheckedChanged;

    /// <summary>-1: on its own; other values: at most one checked button per value in one parent.</summary>
    public int GroupIndex { get; set; } = -1;

    public bool Checked
    {
      get => fChecked;
      set
      {
        if (fChecked == value) return;
        fChecked = value;
        if (value && GroupIndex >= 0 && Parent != null)
          foreach (Control lControl in Parent.Controls)
            if (lControl != this && lControl is CheckButton lOther && lOther.GroupIndex == GroupIndex) lOther.Checked = false;
        Invalidate();
        CheckedChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    protected override void OnClick(EventArgs aArgs)
    {
      Checked = GroupIndex >= 0 ? true : !Checked;
      base.OnClick(aArgs);
    }

    protected override void OnPaint(PaintEventArgs aArgs)
    {
      base.OnPaint(aArgs);
      if (!fChecked) return;
      using (Brush lBrush = new SolidBrush(Color.FromArgb(60, SystemColors.Highlight)))
        aArgs.Graphics.FillRectangle(lBrush, ClientRectangle);
      Color lBorder = Appearance.BorderColor.IsEmpty ? SystemColors.Highlight : Appearance.BorderColor;
      ControlPaint.DrawBorder(aArgs.Graphics, ClientRectangle, lBorder, ButtonBorderStyle.Solid);
    }
  }
}
