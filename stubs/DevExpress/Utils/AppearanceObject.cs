// Stand-in for DevExpress.Utils.AppearanceObject (DevExpress WinForms): colours, font and text options of a painted element.
using System;
using System.Drawing;

namespace DevExpress.Utils
{
  /// <summary>
  /// Keeps an element's colours, font and text options, and paints with plain GDI+ calls through
  /// the cache's Graphics.
  /// </summary>
  public class AppearanceObject
  {
    private Color fBackColor = Color.Empty, fForeColor = Color.Empty, fBorderColor = Color.Empty;
    private Font fFont;

    /// <summary>Raised when a setting changes, so the owner can repaint.</summary>
    public event EventHandler Changed;

    public AppearanceOptions Options { get; } = new AppearanceOptions();
    public TextOptions TextOptions { get; } = new TextOptions();
    public Color BackColor { get => fBackColor; set { fBackColor = value; Options.UseBackColor = !value.IsEmpty; OnChanged(); } }
    public Color BackColor2 { get; set; } = Color.Empty;
    public Color ForeColor { get => fForeColor; set { fForeColor = value; Options.UseForeColor = !value.IsEmpty; OnChanged(); } }
    public Color BorderColor { get => fBorderColor; set { fBorderColor = value; Options.UseBorderColor = !value.IsEmpty; OnChanged(); } }
    public Font Font { get => fFont ?? Control_DefaultFont; set { fFont = value; Options.UseFont = value != null; OnChanged(); } }
    public Image Image { get; set; }

    private static Font Control_DefaultFont => System.Windows.Forms.Control.DefaultFont;

    public void Assign(AppearanceObject aSource)
    {
      fBackColor = aSource.fBackColor; fForeColor = aSource.fForeColor; fBorderColor = aSource.fBorderColor; fFont = aSource.fFont;
      BackColor2 = aSource.BackColor2; Image = aSource.Image;
      Options.UseBackColor = aSource.Options.UseBackColor; Options.UseForeColor = aSource.Options.UseForeColor;
      Options.UseFont = aSource.Options.UseFont; Options.UseTextOptions = aSource.Options.UseTextOptions;
      Options.UseBorderColor = aSource.Options.UseBorderColor; Options.UseImage = aSource.Options.UseImage;
      TextOptions.Assign(aSource.TextOptions);
      OnChanged();
    }

    /// <summary>
    /// The gradient here always runs top to bottom at 90 degrees, since this stub has no
    /// GradientMode setting of the kind DevExpress appearances offer.
    /// </summary>
    public void DrawBackground(DevExpress.Utils.Drawing.GraphicsCache aCache, Rectangle aBounds)
    {
      if (fBackColor.IsEmpty) return;
      using (Brush lBrush = BackColor2.IsEmpty ? (Brush)new SolidBrush(fBackColor) : new System.Drawing.Drawing2D.LinearGradientBrush(aBounds, fBackColor, BackColor2, 90f))
        aCache.Graphics.FillRectangle(lBrush, aBounds);
    }

    public void DrawString(DevExpress.Utils.Drawing.GraphicsCache aCache, string aText, Rectangle aBounds)
    {
      using (Brush lBrush = new SolidBrush(fForeColor.IsEmpty ? SystemColors.ControlText : fForeColor))
      using (StringFormat lFormat = TextOptions.GetStringFormat())
        aCache.Graphics.DrawString(aText, Font, lBrush, aBounds, lFormat);
    }

    protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
  }
}
