// Stand-in for DevExpress.Utils.Controls.ImageHelper (DevExpress WinForms): loads images from manifest resources.
using System.Drawing;
using System.IO;
using System.Reflection;

namespace DevExpress.Utils.Controls
{
  public class ImageHelper
  {
    /// <summary>Reads the image stored under the manifest resource name, or null when there is none.</summary>
    public static Image CreateImageFromResources(string aName, Assembly aAssembly)
    {
      Stream lStream = aAssembly.GetManifestResourceStream(aName);
      if (lStream == null) return null;
      using (lStream)
      using (Image lImage = Image.FromStream(lStream))
        return new Bitmap(lImage);
    }

    /// <summary>Cuts the strip image stored under the resource name into images of the given size.</summary>
    public static ImageCollection CreateImageCollectionFromResources(string aName, Assembly aAssembly, Size aSize)
    {
      ImageCollection lCollection = new ImageCollection { ImageSize = aSize };
      Image lStrip = CreateImageFromResources(aName, aAssembly);
      if (lStrip == null || aSize.Width <= 0 || aSize.Height <= 0) return lCollection;
      using (lStrip)
        for (int lTop = 0; lTop + aSize.Height <= lStrip.Height; lTop += aSize.Height)
          for (int lLeft = 0; lLeft + aSize.Width <= lStrip.Width; lLeft += aSize.Width)
          {
            Bitmap lImage = new Bitmap(aSize.Width, aSize.Height);
            using (Graphics lGraphics = Graphics.FromImage(lImage))
              lGraphics.DrawImage(lStrip, new Rectangle(Point.Empty, aSize), new Rectangle(lLeft, lTop, aSize.Width, aSize.Height), GraphicsUnit.Pixel);
            lCollection.AddImage(lImage);
          }
      return lCollection;
    }
  }
}
