// Stand-in for the mouse handler of a DevExpress.XtraBars.Ribbon.GalleryDropDown (DevExpress WinForms): scrolls the shown gallery.
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon
{
    public class GalleryDropDownHandler
    {
        private readonly GalleryDropDown mOwner;

        internal GalleryDropDownHandler(GalleryDropDown aOwner)
        {
            mOwner = aOwner;
        }

        public void OnMouseWheel(MouseEventArgs aEventArgs)
        {
            GalleryDropDownBarControl control = mOwner.BarControl;
            if (control != null) control.Scroll(-aEventArgs.Delta / 120);
        }
    }
}
