namespace FormsFramework.Utils
{
  using System.Drawing;

  /// <summary>
  /// Creates fonts by family name; a family that is not installed falls back to the default
  /// UI font family at the asked size and style.
  /// </summary>
  public static class FontUtils
  {
    public static Font FontCreate(string aFamilyName, float aSize)
    {
      return FontCreate(aFamilyName, aSize, FontStyle.Regular);
    }

    public static Font FontCreate(string aFamilyName, float aSize, FontStyle aStyle)
    {
      FontFamily lFamily;
      try
      {
        lFamily = new FontFamily(aFamilyName);
      }
      catch (System.ArgumentException)
      {
        lFamily = SystemFonts.DefaultFont.FontFamily;
      }
      return FontCreate(lFamily, aSize, aStyle);
    }

    /// <summary>
    /// A style the family lacks is dropped to the first one it has (Regular, Bold, Italic).
    /// </summary>
    public static Font FontCreate(FontFamily aFamily, float aSize, FontStyle aStyle)
    {
      if (!aFamily.IsStyleAvailable(aStyle))
        foreach (FontStyle lStyle in new FontStyle[] { FontStyle.Regular, FontStyle.Bold, FontStyle.Italic })
          if (aFamily.IsStyleAvailable(lStyle))
          {
            aStyle = lStyle;
            break;
          }
      return new Font(aFamily, aSize, aStyle);
    }
  }
}
