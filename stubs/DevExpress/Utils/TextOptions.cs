// Stand-in for DevExpress.Utils.TextOptions (DevExpress WinForms): text alignment of an appearance.
using System.Drawing;

namespace DevExpress.Utils
{
  /// <summary>
  /// Unlike DevExpress, this has no WordWrap or Trimming.
  /// </summary>
  public class TextOptions
  {
    public HorzAlignment HAlignment { get; set; }
    public VertAlignment VAlignment { get; set; }

    public StringFormat GetStringFormat()
    {
      StringFormat lFormat = new StringFormat();
      lFormat.Alignment = HAlignment == HorzAlignment.Center ? StringAlignment.Center : HAlignment == HorzAlignment.Far ? StringAlignment.Far : StringAlignment.Near;
      lFormat.LineAlignment = VAlignment == VertAlignment.Top ? StringAlignment.Near : VAlignment == VertAlignment.Bottom ? StringAlignment.Far : StringAlignment.Center;
      return lFormat;
    }

    public void Assign(TextOptions aOptions)
    {
      HAlignment = aOptions.HAlignment;
      VAlignment = aOptions.VAlignment;
    }
  }
}
