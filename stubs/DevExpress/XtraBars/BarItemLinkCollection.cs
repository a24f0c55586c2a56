// Stand-in for DevExpress.XtraBars.BarItemLinkCollection (DevExpress WinForms): the links of a bar, menu or sub-menu, filled into a ToolStrip.
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarItemLinkCollection : Collection<BarItemLink>
    {
        private readonly Action mChanged;
        private int mUpdateCount;

        /// <summary>aChanged is null for an item's own Links list, which only records where the item shows.</summary>
        internal BarItemLinkCollection(Action aChanged)
        {
            mChanged = aChanged;
        }

        internal BarItemLink LinkInsert(BarItemLink aBefore, BarItem aItem)
        {
            BarItemLink link = new BarItemLink(aItem);
            int index = (aBefore == null) ? -1 : IndexOf(aBefore);
            Insert(index < 0 ? Count : index, link);
            return link;
        }

        internal void ItemsAdd(BarItem[] aItems)
        {
            UpdateBegin();
            foreach (BarItem item in aItems)
                LinkInsert(null, item);
            UpdateEnd();
        }

        internal void UpdateBegin()
        {
            mUpdateCount++;
        }

        internal void UpdateEnd()
        {
            if (mUpdateCount > 0 && --mUpdateCount == 0) OwnerUpdate();
        }

        internal void OwnerUpdate()
        {
            if (mChanged != null && mUpdateCount == 0) mChanged();
        }

        internal void ToolItemsFill(ToolStripItemCollection aTarget, bool aMenu)
        {
            // The items made before are disposed here: left to the finalizer, a hosted editor's disposal fails under Mono.
            ToolStripItem[] old = new ToolStripItem[aTarget.Count];
            aTarget.CopyTo(old, 0);
            aTarget.Clear();
            foreach (ToolStripItem item in old) item.Dispose();
            foreach (BarItemLink link in this)
            {
                if (link.BeginGroup && aTarget.Count > 0) aTarget.Add(new ToolStripSeparator());
                aTarget.Add(link.ToolItemCreate(aMenu));
            }
        }

        protected override void InsertItem(int aIndex, BarItemLink aLink)
        {
            base.InsertItem(aIndex, aLink);
            if (mChanged == null) return;
            aLink.Owner = this;
            aLink.Item.Links.Add(aLink);
            OwnerUpdate();
        }

        protected override void RemoveItem(int aIndex)
        {
            BarItemLink link = this[aIndex];
            base.RemoveItem(aIndex);
            if (mChanged == null) return;
            LinkRelease(link);
            OwnerUpdate();
        }

        protected override void ClearItems()
        {
            if (mChanged != null)
                foreach (BarItemLink link in this)
                    LinkRelease(link);
            base.ClearItems();
            OwnerUpdate();
        }

        private static void LinkRelease(BarItemLink aLink)
        {
            aLink.Owner = null;
            aLink.Item.Links.Remove(aLink);
        }
    }
}
