// Stand-in for DevExpress.XtraBars.ItemClickEventArgs (DevExpress WinForms): the clicked item and link.
using System;

namespace DevExpress.XtraBars
{
    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem aItem, BarItemLink aLink)
        {
            Item = aItem;
            Link = aLink;
        }

        public BarItem Item { get; private set; }
        public BarItemLink Link { get; private set; }
    }
}
