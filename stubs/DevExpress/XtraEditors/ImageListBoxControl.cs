// Stand-in for DevExpress.XtraEditors.ImageListBoxControl (DevExpress WinForms), built on System.Windows.Forms.ListBox: items drawn with an image of ImageList.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
  public class ImageListBoxControl : BaseListBoxControl
  {
    public ImageListBoxControl() { Items = new ImageListBoxItems(this); }

    /// <summary>
    /// Offers only counting, reading, adding, clearing and removing by index, fewer members than
    /// the DevExpress ImageListBoxItemCollection.
    /// </summary>
    public new ImageListBoxItems Items { get; }

    /// <summary>An ImageCollection or ImageList holding the item images.</summary>
    public object ImageList { get; set; }

    protected override int ItemGlyphDraw(Graphics aGraphics, Rectangle aBounds, int aIndex)
    {
      ImageListBoxItem lItem = base.Items[aIndex] as ImageListBoxItem;
      Image lImage = null;
      if (lItem != null && lItem.ImageIndex >= 0)
      {
        if (ImageList is ImageCollection lCollection && lItem.ImageIndex < lCollection.Images.Count) lImage = lCollection.Images[lItem.ImageIndex];
        else if (ImageList is System.Windows.Forms.ImageList lList && lItem.ImageIndex < lList.Images.Count) lImage = lList.Images[lItem.ImageIndex];
      }
      if (lImage == null) return 0;
      aGraphics.DrawImage(lImage, aBounds.Left + 1, aBounds.Top + (aBounds.Height - lImage.Height) / 2, lImage.Width, lImage.Height);
      return lImage.Width + 2;
    }

    /// <summary>The items of an ImageListBoxControl, kept in the list box itself.</summary>
    public class ImageListBoxItems
    {
      private readonly ImageListBoxControl fOwner;

      internal ImageListBoxItems(ImageListBoxControl aOwner) { fOwner = aOwner; }

      public int Count => ((ListBox)fOwner).Items.Count;
      public ImageListBoxItem this[int aIndex] => ((ListBox)fOwner).Items[aIndex] as ImageListBoxItem;
      public void Add(object aValue, int aImageIndex) => ((ListBox)fOwner).Items.Add(new ImageListBoxItem(aValue, aImageIndex));
      public void Add(object aValue) => Add(aValue, -1);
      public void Clear() => ((ListBox)fOwner).Items.Clear();
      public void RemoveAt(int aIndex) => ((ListBox)fOwner).Items.RemoveAt(aIndex);
    }
  }
}
