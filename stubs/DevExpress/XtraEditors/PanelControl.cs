// Stand-in for DevExpress.XtraEditors.PanelControl (DevExpress WinForms), built on System.Windows.Forms.Panel.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
  public class PanelControl : Panel, ISupportInitialize
  {
    private UserLookAndFeel fLookAndFeel;
    private BorderStyles fBorderStyle = BorderStyles.Default;

    public PanelControl()
    {
      SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
      Appearance.Changed += AppearanceChanged;
    }

    public AppearanceObject Appearance { get; } = new AppearanceObject();

    public UserLookAndFeel LookAndFeel
    {
      get
      {
        if (fLookAndFeel == null) { fLookAndFeel = new UserLookAndFeel(this); fLookAndFeel.StyleChanged += OnLookAndFeelChanged; }
        return fLookAndFeel;
      }
    }

    /// <summary>Border drawn around the panel; NoBorder draws none.</summary>
    public new BorderStyles BorderStyle { get => fBorderStyle; set { fBorderStyle = value; Invalidate(); } }

    public void BeginInit() { }
    public void EndInit() { }

    protected virtual void OnLookAndFeelChanged(object aSender, EventArgs aArgs) => Invalidate();

    private void AppearanceChanged(object aSender, EventArgs aArgs)
    {
      if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
      if (Appearance.Options.UseForeColor) ForeColor = Appearance.ForeColor;
      if (Appearance.Options.UseFont) Font = Appearance.Font;
    }

    protected override void OnPaint(PaintEventArgs aArgs)
    {
      base.OnPaint(aArgs);
      // Borders are drawn as Windows 3D borders, sunken for Style3D and flat for every other
      // style, whatever LookAndFeel says; DevExpress paints them from the current skin or paint
      // style.
      if (fBorderStyle != BorderStyles.NoBorder)
        ControlPaint.DrawBorder3D(aArgs.Graphics, ClientRectangle, fBorderStyle == BorderStyles.Style3D ? Border3DStyle.Sunken : Border3DStyle.Flat);
    }

    public override System.Drawing.Rectangle DisplayRectangle
    {
      get
      {
        System.Drawing.Rectangle lRectangle = base.DisplayRectangle;
        if (fBorderStyle != BorderStyles.NoBorder) lRectangle.Inflate(-2, -2);
        return lRectangle;
      }
    }
  }
}
