// Stand-in for DevExpress.Utils.ImageCollection (DevExpress WinForms): a list of images of one size, with an ImageList view for Windows Forms controls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
  public class ImageCollection : Component
  {
    private Size fImageSize = new Size(16, 16);
    private ImageList fImageList;

    public ImageCollection() { Images.Changed += ImagesChanged; }
    public ImageCollection(IContainer aContainer) : this() { aContainer?.Add(this); }

    public Images Images { get; } = new Images();
    public Size ImageSize { get => fImageSize; set { fImageSize = value; ImagesChanged(this, EventArgs.Empty); } }

    /// <summary>The images as a Windows Forms ImageList, rebuilt when they change.</summary>
    public ImageList ImageList
    {
      get
      {
        if (fImageList == null)
        {
          fImageList = new ImageList { ImageSize = fImageSize, ColorDepth = ColorDepth.Depth32Bit };
          foreach (Image lImage in Images) fImageList.Images.Add(lImage);
        }
        return fImageList;
      }
    }

    public void AddImage(Image aImage) => Images.Add(aImage);

    private void ImagesChanged(object aSender, EventArgs aArgs)
    {
      fImageList?.Dispose();
      fImageList = null;
    }

    protected override void Dispose(bool aDisposing)
    {
      if (aDisposing) fImageList?.Dispose();
      base.Dispose(aDisposing);
    }
  }
}
