// Stand-in for DevExpress.XtraBars.PopupMenu (DevExpress WinForms), shown as a System.Windows.Forms.ContextMenuStrip.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Menu;

namespace DevExpress.XtraBars
{
    public class PopupMenu : Component, IDXDropDownControl
    {
        private ContextMenuStrip mMenu;

        public PopupMenu()
        {
            ItemLinks = new BarItemLinkCollection(MenuFill);
            LinksPersistInfo = new LinksInfo(ItemLinks);
        }

        public PopupMenu(BarManager aManager) : this()
        {
            Manager = aManager;
        }

        public PopupMenu(IContainer aContainer) : this()
        {
            aContainer.Add(this);
        }

        public BarManager Manager { get; set; }
        public BarItemLinkCollection ItemLinks { get; private set; }
        public LinksInfo LinksPersistInfo { get; private set; }

        public virtual bool Visible
        {
            get { return mMenu != null && mMenu.Visible; }
        }

        public BarItemLink AddItem(BarItem aItem)
        {
            return ItemLinks.LinkInsert(null, aItem);
        }

        public void AddItems(BarItem[] aItems)
        {
            ItemLinks.ItemsAdd(aItems);
        }

        public BarItemLink InsertItem(BarItemLink aBefore, BarItem aItem)
        {
            return ItemLinks.LinkInsert(aBefore, aItem);
        }

        public void RemoveLink(BarItemLink aLink)
        {
            ItemLinks.Remove(aLink);
        }

        public void ClearLinks()
        {
            ItemLinks.Clear();
        }

        public void ShowPopup(BarManager aManager, Point aScreenPoint)
        {
            if (aManager != null) Manager = aManager;
            ShowPopup(aScreenPoint);
        }

        /// <summary>Shows the menu at a point in screen coordinates.</summary>
        public virtual void ShowPopup(Point aScreenPoint)
        {
            if (mMenu == null)
            {
                mMenu = new ContextMenuStrip();
                MenuFill();
            }
            mMenu.Show(aScreenPoint);
        }

        void IDXDropDownControl.Show(Control aOwner, Point aScreenPoint)
        {
            ShowPopup(aScreenPoint);
        }

        public virtual void HidePopup()
        {
            if (mMenu != null) mMenu.Close();
        }

        private void MenuFill()
        {
            if (mMenu != null) ItemLinks.ToolItemsFill(mMenu.Items, true);
        }

        protected override void Dispose(bool aDisposing)
        {
            if (aDisposing && mMenu != null) mMenu.Dispose();
            base.Dispose(aDisposing);
        }
    }
}
