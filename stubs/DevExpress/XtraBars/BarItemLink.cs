// Stand-in for DevExpress.XtraBars.BarItemLink (DevExpress WinForms): one place where a bar item shows, held as a ToolStripItem.
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarItemLink
    {
        private bool mBeginGroup;
        private bool mVisible = true;

        internal BarItemLink(BarItem aItem)
        {
            Item = aItem;
        }

        public BarItem Item { get; private set; }

        public bool BeginGroup
        {
            get { return mBeginGroup; }
            set
            {
                mBeginGroup = value;
                if (Owner != null) Owner.OwnerUpdate();
            }
        }

        public bool Visible
        {
            get { return mVisible; }
            set
            {
                mVisible = value;
                ToolItemUpdate();
            }
        }

        public int Width { get; set; }

        internal BarItemLinkCollection Owner { get; set; }

        internal ToolStripItem ToolItem { get; private set; }

        internal ToolStripItem ToolItemCreate(bool aMenu)
        {
            ToolItem = Item.ToolItemCreate(aMenu);
            ToolItem.Tag = this;
            if (!(Item is BarCustomContainerItem))
                ToolItem.Click += (s, e) => Item.ItemClickPerform(this);
            if (Width > 0)
            {
                ToolItem.AutoSize = false;
                ToolItem.Width = Width;
            }
            ToolItemUpdate();
            return ToolItem;
        }

        internal void ToolItemUpdate()
        {
            if (ToolItem != null) Item.ToolItemUpdate(ToolItem, this);
        }
    }
}
