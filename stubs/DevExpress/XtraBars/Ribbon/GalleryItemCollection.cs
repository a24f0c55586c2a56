// Stand-in for DevExpress.XtraBars.Ribbon.GalleryItemCollection (DevExpress WinForms): the items of a gallery group.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars.Ribbon
{
    public class GalleryItemCollection : Collection<GalleryItem>
    {
    }
}
