// Stand-in for DevExpress.XtraBars.Ribbon.GalleryItem (DevExpress WinForms): one image-and-caption entry of a gallery.
namespace DevExpress.XtraBars.Ribbon
{
    public class GalleryItem
    {
        public GalleryItem()
        {
            ImageIndex = -1;
        }

        public string Caption { get; set; }
        public string Hint { get; set; }
        public int ImageIndex { get; set; }
        public object Tag { get; set; }
    }
}
