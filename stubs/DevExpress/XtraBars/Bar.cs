// Stand-in for DevExpress.XtraBars.Bar (DevExpress WinForms), shown as a System.Windows.Forms.ToolStrip (MenuStrip for the main menu, StatusStrip for the status bar).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class Bar : Component
    {
        private BarManager mManager;
        private string mText;
        private bool mVisible = true;

        public Bar()
        {
            ItemLinks = new BarItemLinkCollection(StripFill);
            LinksPersistInfo = new LinksInfo(ItemLinks);
            OptionsBar = new BarOptions();
            DockStyle = BarDockStyle.Top;
        }

        public event EventHandler VisibleChanged;

        public BarItemLinkCollection ItemLinks { get; private set; }
        public LinksInfo LinksPersistInfo { get; private set; }
        public BarOptions OptionsBar { get; private set; }
        /// <summary>The manager; setting it adds the bar to the manager's bars and lays them out.</summary>
        public BarManager Manager
        {
            get { return mManager; }
            set
            {
                mManager = value;
                if (value == null || value.Bars.Contains(this)) return;
                value.Bars.Add(this);
                value.ForceInitialize();
            }
        }
        public string BarName { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; }
        public Point FloatLocation { get; set; }
        public Size FloatSize { get; set; }
        public StandaloneBarDockControl StandaloneBarDockControl { get; set; }

        public string Text
        {
            get { return mText; }
            set
            {
                mText = value;
                if (Strip != null) Strip.Text = value;
            }
        }

        public bool Visible
        {
            get { return mVisible; }
            set
            {
                if (mVisible == value) return;
                mVisible = value;
                if (Strip != null) Strip.Visible = value;
                EventHandler handler = VisibleChanged;
                if (handler != null) handler(this, EventArgs.Empty);
            }
        }

        internal ToolStrip Strip { get; private set; }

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

        public void BeginUpdate()
        {
            ItemLinks.UpdateBegin();
        }

        public void EndUpdate()
        {
            ItemLinks.UpdateEnd();
        }

        /// <summary>Creates the strip on the manager's first layout, of the kind the manager gives this bar.</summary>
        internal ToolStrip StripGet()
        {
            if (Strip == null)
            {
                bool vertical = (DockStyle == BarDockStyle.Left || DockStyle == BarDockStyle.Right);
                Strip = (Manager != null && Manager.MainMenu == this) ? new MenuStrip() : (Manager != null && Manager.StatusBar == this) ? new StatusStrip() : new ToolStrip();
                Strip.Text = Text;
                Strip.Visible = mVisible;
                Strip.Dock = vertical ? System.Windows.Forms.DockStyle.Left : System.Windows.Forms.DockStyle.Top;
                if (vertical) Strip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
                // Toolbars get no grip here, while DevExpress bars draw a drag handle by default;
                // the flow layout below wraps them, although DevExpress by default moves links
                // that do not fit into an overflow menu.
                if (Strip is ToolStrip && !(Strip is MenuStrip) && !(Strip is StatusStrip)) Strip.GripStyle = ToolStripGripStyle.Hidden;
                // Bars wrap their links onto more rows rather than hide them in an overflow.
                if (!vertical && !(Strip is StatusStrip)) Strip.LayoutStyle = ToolStripLayoutStyle.Flow;
                StripFill();
            }
            return Strip;
        }

        private void StripFill()
        {
            if (Strip != null) ItemLinks.ToolItemsFill(Strip.Items, Strip is MenuStrip);
        }

        protected override void Dispose(bool aDisposing)
        {
            if (aDisposing && Strip != null) Strip.Dispose();
            base.Dispose(aDisposing);
        }
    }
}
