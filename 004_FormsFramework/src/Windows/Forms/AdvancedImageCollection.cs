using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.Utils.Controls;

using FormsFramework.Common;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms
{
  public class AdvancedImageCollection : ImageCollection
  {
    #region methods

    public AdvancedImageCollection()
      : base()
    {
    }

    public AdvancedImageCollection(IContainer container)
      : base(container)
    {
    }
    
    #endregion

    #region static methods
    #region public
    /// <summary>
    /// Returns ImageCollection of size defined by second argument, images are taken from givven class assembly
    /// </summary>
    /// <param name="aType">Class, which assembly is taken to image loading</param>
    public static ImageCollection ImageCollectionGet(System.Type aType, System.Drawing.Size aSize)
    {
      // The resource file name defaults to the type's name plus ".png", so type Foo loads
      // "Foo.png".
      return ImageCollectionGet(aType, aType.Name + ".png", aSize);
    }

    /// <summary>
    /// Returns ImageCollection of size defined by givven argument, images are taken from givven class assembly
    /// </summary>
    /// <param name="aType">Class, which assembly is taken to image loading</param>
    /// <param name="aName">Image file</param>
    public static ImageCollection ImageCollectionGet(System.Type aType, string aName, System.Drawing.Size aSize)
    {
      // The resource is looked up as the assembly's default namespace suffix, then "Images.", then
      // aName, so image strips must sit under an Images folder. The strip is cut into images of
      // aSize.
      return DevExpress.Utils.Controls.ImageHelper.CreateImageCollectionFromResources(SystemUtils.DefaultNamespaceAttributeGet(aType.Assembly).DefaultNamespaceSufix + "Images." + aName, aType.Assembly, aSize);
    }

    /// <summary>
    /// Keeps order: the first collection's indexes stay valid, and the second's shift by the
    /// first's count (3 plus 2 images: the second's index 0 becomes 3). Neither input is changed,
    /// and the result's ImageSize is not taken from them.
    /// </summary>
    public static ImageCollection ImageCollectionsMerge(ImageCollection aCollection1, ImageCollection aCollection2)
    {
      ImageCollection loMerged = new ImageCollection();
      foreach (Image loImage in aCollection1.Images)
      {
        loMerged.AddImage(loImage);
      }
      foreach (Image loImage in aCollection2.Images)
      {
        loMerged.AddImage(loImage);
      }
      return loMerged;
    }

    /// <summary>
    /// Get image from class assembly
    /// </summary>
    /// <param name="aType">Class which's assembly is taken to image loading</param>
    /// <param name="aName">Image file</param>
    public static Image ImageGet(System.Type aType, string aName)
    {
      return ImageGet(aType.Assembly, aName);
    }

    /// <summary>
    /// Get image from ASSEMBLY
    /// </summary>
    /// <param name="aAssembly">Assembly to take image resource from</param>
    /// <param name="aName">Image file</param>
    public static Image ImageGet(System.Reflection.Assembly aAssembly, string aName)
    {
      return DevExpress.Utils.Controls.ImageHelper.CreateImageFromResources(SystemUtils.DefaultNamespaceAttributeGet(aAssembly).DefaultNamespaceSufix + "Images." + aName, aAssembly);
    }

    /// <summary>
    /// Converts DevExpress ImageCollection to .NET ImageList
    /// </summary>
    /// <param name="aImageCollection">ImageCollection to be converted</param>
    /// <returns>ImageList</returns>
    public static ImageList ImageCollectionToImageList(ImageCollection aImageCollection)
    {
      ImageList loImageList = new ImageList();
      // ImageList stores every image at its ImageSize (16x16 unless set), so the size is copied
      // before any image is added.
      loImageList.ImageSize = aImageCollection.ImageSize;
      foreach (Image loImage in aImageCollection.Images)
      {
        loImageList.Images.Add(loImage);
      }
      return loImageList;
    }
    #endregion
    #endregion
  }
}
