// Stand-in for DevExpress.XtraBars.Ribbon.GalleryDropDown (DevExpress WinForms): a popup gallery shown in a SubMenuControlForm.
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraBars.Controls;
using DevExpress.XtraBars.Forms;

namespace DevExpress.XtraBars.Ribbon
{
    public class GalleryDropDown : PopupMenu, ISupportInitialize
    {
        private SubMenuControlForm mForm;

        public GalleryDropDown()
        {
            Gallery = new InDropDownGallery();
            GalleryHandler = new GalleryDropDownHandler(this);
            Gallery.Refreshed += (s, e) => { if (BarControl != null) BarControl.LayoutChanged(); };
        }

        public GalleryDropDown(IContainer aContainer) : this()
        {
            aContainer.Add(this);
        }

        public event GalleryItemClickEventHandler GalleryItemClick;

        public InDropDownGallery Gallery { get; private set; }
        public RibbonControl Ribbon { get; set; }
        public string Name { get; set; }
        protected GalleryDropDownHandler GalleryHandler { get; private set; }
        internal GalleryDropDownBarControl BarControl { get; private set; }

        public override bool Visible
        {
            get { return mForm != null && !mForm.IsDisposed && mForm.Visible; }
        }

        protected virtual PopupMenuBarControl CreatePopupControl(BarManager aManager)
        {
            if (BarControl == null || BarControl.IsDisposed) BarControl = new GalleryDropDownBarControl(this);
            return BarControl;
        }

        protected virtual SubMenuControlForm CreateForm(BarManager aManager, PopupMenuBarControl aPopupControl)
        {
            return new SubMenuControlForm(aPopupControl);
        }

        public override void ShowPopup(Point aScreenPoint)
        {
            HidePopup();
            PopupMenuBarControl control = CreatePopupControl(Manager);
            mForm = CreateForm(Manager, control);
            mForm.ClientSize = control.Size;
            mForm.Location = aScreenPoint;
            mForm.Show();
        }

        public override void HidePopup()
        {
            if (mForm != null && !mForm.IsDisposed) mForm.Close();
            mForm = null;
            BarControl = null;
        }

        /// <summary>Designer-code brackets around the gallery's settings; nothing is deferred.</summary>
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        internal void ItemClickPerform(GalleryItem aItem)
        {
            HidePopup();
            GalleryItemClickEventHandler handler = GalleryItemClick;
            if (handler != null) handler(this, new GalleryItemClickEventArgs(aItem));
        }
    }
}
