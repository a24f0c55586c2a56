// Stand-in for DevExpress.XtraBars.BarCustomContainerItem (DevExpress WinForms): an item holding links, shown as a drop-down ToolStrip item.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public abstract class BarCustomContainerItem : BarItem
    {
        protected BarCustomContainerItem()
        {
            ItemLinks = new BarItemLinkCollection(LinksUpdate);
            LinksPersistInfo = new LinksInfo(ItemLinks);
        }

        public event EventHandler Popup;
        public event EventHandler CloseUp;

        public BarItemLinkCollection ItemLinks { get; private set; }
        public LinksInfo LinksPersistInfo { get; private set; }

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

        public void BeginUpdate()
        {
            ItemLinks.UpdateBegin();
        }

        public void EndUpdate()
        {
            ItemLinks.UpdateEnd();
        }

        internal override ToolStripItem ToolItemCreate(bool aMenu)
        {
            ToolStripDropDownItem item = aMenu ? new ToolStripMenuItem() : (ToolStripDropDownItem)new ToolStripDropDownButton();
            ItemLinks.ToolItemsFill(item.DropDownItems, true);
            item.DropDownOpening += (s, e) =>
            {
                EventHandler handler = Popup;
                if (handler != null) handler(this, EventArgs.Empty);
            };
            item.DropDownClosed += (s, e) =>
            {
                EventHandler handler = CloseUp;
                if (handler != null) handler(this, EventArgs.Empty);
            };
            return item;
        }

        private void LinksUpdate()
        {
            foreach (BarItemLink link in Links)
            {
                ToolStripDropDownItem item = link.ToolItem as ToolStripDropDownItem;
                if (item != null) ItemLinks.ToolItemsFill(item.DropDownItems, true);
            }
        }
    }
}
