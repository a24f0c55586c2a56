// Stand-in for DevExpress.XtraBars.BarItem (DevExpress WinForms), shown through System.Windows.Forms.ToolStripItem.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    /// <summary>A command of bars and menus; each of its links shows it as a ToolStripItem, a click raises ItemClick.</summary>
    public abstract class BarItem : Component
    {
        private string mCaption;
        private string mHint;
        private bool mEnabled = true;
        private Image mGlyph;
        private BarShortcut mItemShortcut;
        private BarManager mManager;
        private BarItemVisibility mVisibility;

        protected BarItem()
        {
            Links = new BarItemLinkCollection(null);
            ImageIndex = -1;
        }

        public event ItemClickEventHandler ItemClick;

        public BarItemLinkCollection Links { get; private set; }
        public string Name { get; set; }
        public int Id { get; set; }
        public object Tag { get; set; }
        public int ImageIndex { get; set; }

        public string Caption
        {
            get { return mCaption; }
            set { mCaption = value; ItemUpdate(); }
        }

        public string Hint
        {
            get { return mHint; }
            set { mHint = value; ItemUpdate(); }
        }

        public bool Enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; ItemUpdate(); }
        }

        public Image Glyph
        {
            get { return mGlyph; }
            set { mGlyph = value; ItemUpdate(); }
        }

        public BarShortcut ItemShortcut
        {
            get { return mItemShortcut; }
            set { mItemShortcut = value; ItemUpdate(); }
        }

        public BarItemVisibility Visibility
        {
            get { return mVisibility; }
            set { mVisibility = value; ItemUpdate(); }
        }

        /// <summary>Setting the manager also lists the item in its Items, so that its shortcut works.</summary>
        public BarManager Manager
        {
            get { return mManager; }
            set
            {
                mManager = value;
                if (value != null && !value.Items.Contains(this)) value.Items.Add(this);
            }
        }

        internal virtual ToolStripItem ToolItemCreate(bool aMenu)
        {
            return aMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
        }

        internal virtual void ToolItemUpdate(ToolStripItem aToolItem, BarItemLink aLink)
        {
            // A hosted editor's text is its value, not the item's caption.
            if (!(aToolItem is ToolStripControlHost)) aToolItem.Text = Caption;
            aToolItem.ToolTipText = Hint;
            aToolItem.Enabled = Enabled;
            // The caption shows beside the glyph on toolbars too: the product's glyphs are blank placeholders, and Mono's
            // IsOnDropDown, true while a strip not yet laid out overflows, left some buttons glyph-only (the toolbar's Save).
            aToolItem.Image = Glyph;
            aToolItem.Visible = aLink.Visible && (Visibility == BarItemVisibility.Always || Visibility == BarItemVisibility.OnlyInRuntime);
            ToolStripMenuItem menuItem = aToolItem as ToolStripMenuItem;
            if (menuItem != null && ItemShortcut != null) menuItem.ShortcutKeyDisplayString = ItemShortcut.ToString();
        }

        protected void ItemUpdate()
        {
            foreach (BarItemLink link in Links)
                link.ToolItemUpdate();
        }

        internal virtual void ItemClickPerform(BarItemLink aLink)
        {
            if (!Enabled) return;
            ItemClickEventHandler handler = ItemClick;
            if (handler != null) handler(this, new ItemClickEventArgs(this, aLink));
        }

        protected override void Dispose(bool aDisposing)
        {
            if (aDisposing)
                foreach (BarItemLink link in new System.Collections.Generic.List<BarItemLink>(Links))
                    if (link.Owner != null) link.Owner.Remove(link);
            base.Dispose(aDisposing);
        }
    }
}
