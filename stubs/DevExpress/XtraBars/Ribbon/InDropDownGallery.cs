// Stand-in for DevExpress.XtraBars.Ribbon.InDropDownGallery (DevExpress WinForms): the groups and layout settings of a drop-down gallery.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars.Ribbon
{
    public class InDropDownGallery
    {
        public InDropDownGallery()
        {
            Groups = new GalleryItemGroupCollection();
            ColumnCount = 4;
            RowCount = 4;
        }

        internal event EventHandler Refreshed;

        public GalleryItemGroupCollection Groups { get; private set; }

        /// <summary>An ImageCollection or ImageList the items' ImageIndex points into.</summary>
        public object Images { get; set; }

        public bool AllowFilter { get; set; }
        public GallerySizeMode AutoSize { get; set; }
        public int ColumnCount { get; set; }
        public int RowCount { get; set; }
        public Locations ItemImageLocation { get; set; }
        public GallerySizeMode SizeMode { get; set; }

        public void RefreshGallery()
        {
            EventHandler handler = Refreshed;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        internal Image ImageGet(int aIndex)
        {
            ImageCollection collection = Images as ImageCollection;
            if (collection != null) return (aIndex >= 0 && aIndex < collection.Images.Count) ? collection.Images[aIndex] : null;
            ImageList list = Images as ImageList;
            return (list != null && aIndex >= 0 && aIndex < list.Images.Count) ? list.Images[aIndex] : null;
        }
    }
}
