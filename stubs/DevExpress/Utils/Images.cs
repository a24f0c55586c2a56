// Stand-in for DevExpress.Utils.Images (DevExpress WinForms): the image list of an ImageCollection.
using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace DevExpress.Utils
{
  public class Images : Collection<Image>
  {
    /// <summary>Raised when images are added, removed or replaced.</summary>
    public event EventHandler Changed;

    public void AddRange(Image[] aImages) { foreach (Image lImage in aImages) Add(lImage); }

    protected override void InsertItem(int aIndex, Image aItem) { base.InsertItem(aIndex, aItem); Changed?.Invoke(this, EventArgs.Empty); }
    protected override void RemoveItem(int aIndex) { base.RemoveItem(aIndex); Changed?.Invoke(this, EventArgs.Empty); }
    protected override void SetItem(int aIndex, Image aItem) { base.SetItem(aIndex, aItem); Changed?.Invoke(this, EventArgs.Empty); }
    protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(this, EventArgs.Empty); }
  }
}
