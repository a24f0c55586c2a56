// Stand-in for DevExpress.Skins.SkinImage (DevExpress WinForms): the images of a skin element.
using DevExpress.Utils;

namespace DevExpress.Skins
{
  public class SkinImage
  {
    private readonly ImageCollection fImages = new ImageCollection();

    /// <summary>The stand-in has no skin bitmaps, so the collection is empty and callers use their own defaults.</summary>
    public ImageCollection GetImages() => fImages;
  }
}
