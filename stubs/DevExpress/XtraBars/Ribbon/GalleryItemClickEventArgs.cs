// Stand-in for DevExpress.XtraBars.Ribbon.GalleryItemClickEventArgs (DevExpress WinForms): the clicked gallery item.
using System;

namespace DevExpress.XtraBars.Ribbon
{
    public class GalleryItemClickEventArgs : EventArgs
    {
        public GalleryItemClickEventArgs(GalleryItem aItem)
        {
            Item = aItem;
        }

        public GalleryItem Item { get; private set; }
    }
}
