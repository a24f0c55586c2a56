// Stand-in for DevExpress.XtraEditors.SimpleButton (DevExpress WinForms), built on System.Windows.Forms.Button.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
  public class SimpleButton : Button
  {
    private UserLookAndFeel fLookAndFeel;
    private bool fAllowFocus = true;

    public SimpleButton() { Appearance.Changed += AppearanceChanged; }

    public new AppearanceObject Appearance { get; } = new AppearanceObject();
    public UserLookAndFeel LookAndFeel => fLookAndFeel ?? (fLookAndFeel = new UserLookAndFeel(this));
    public string ToolTip { get; set; } = string.Empty;
    public bool ShowToolTips { get; set; } = true;
    public ImageLocation ImageLocation { get; set; }
    public bool AllowFocus { get => fAllowFocus; set { fAllowFocus = value; SetStyle(ControlStyles.Selectable, value); TabStop = value; } }
    public Controls.BorderStyles ButtonStyle { get; set; }
    public Controls.BorderStyles BorderStyle { get => ButtonStyle; set => ButtonStyle = value; }
    /// <summary>An ImageCollection or ImageList the ImageIndex points into, as in DevExpress.</summary>
    public new object ImageList { get => base.ImageList; set => base.ImageList = value is ImageCollection lCollection ? lCollection.ImageList : (ImageList)value; }

    public virtual Size CalcBestSize()
    {
      Size lText = TextRenderer.MeasureText(Text ?? string.Empty, Font);
      int lImage = Image != null ? Image.Width + 4 : 0;
      return new Size(lText.Width + lImage + 16, Math.Max(lText.Height, Image?.Height ?? 0) + 10);
    }

    /// <summary>
    /// Only options whose Use flag is set are copied. Clearing a flag here keeps the last colour or
    /// font, unlike DevExpress, which draws with the skin's defaults again.
    /// </summary>
    private void AppearanceChanged(object aSender, EventArgs aArgs)
    {
      if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
      if (Appearance.Options.UseForeColor) ForeColor = Appearance.ForeColor;
      if (Appearance.Options.UseFont) Font = Appearance.Font;
      if (Appearance.Options.UseTextOptions)
        TextAlign = Appearance.TextOptions.HAlignment == HorzAlignment.Near ? ContentAlignment.MiddleLeft : Appearance.TextOptions.HAlignment == HorzAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleCenter;
    }
  }
}
