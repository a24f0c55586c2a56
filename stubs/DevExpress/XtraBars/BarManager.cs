// Stand-in for DevExpress.XtraBars.BarManager (DevExpress WinForms): lays its bars' ToolStrips into the dock panels of a form and runs item shortcuts.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public class BarManager : Component, ISupportInitialize
    {
        private static readonly DockStyle[] DockControlStyles = { DockStyle.Top, DockStyle.Bottom, DockStyle.Left, DockStyle.Right };
        private readonly Dictionary<Control, PopupMenu> mContextMenus = new Dictionary<Control, PopupMenu>();
        private Control mForm;
        private Form mKeyForm;
        private int mUpdateCount;

        public BarManager()
        {
            Bars = new List<Bar>();
            Items = new BarManagerItems(this);
            DockControls = new List<BarDockControl>();
            RepositoryItems = new List<RepositoryItem>();
        }

        public BarManager(IContainer aContainer) : this()
        {
            aContainer.Add(this);
        }

        public event ShortcutItemClickEventHandler ShortcutItemClick;

        public List<Bar> Bars { get; private set; }
        public BarManagerItems Items { get; private set; }
        public List<BarDockControl> DockControls { get; private set; }
        public List<RepositoryItem> RepositoryItems { get; private set; }
        public Bar MainMenu { get; set; }
        public Bar StatusBar { get; set; }
        public bool AllowCustomization { get; set; }
        public bool AllowQuickCustomization { get; set; }
        public bool AllowMoveBarOnToolbar { get; set; }
        public bool AllowShowToolbarsPopup { get; set; }
        public bool ShowFullMenus { get; set; }
        public int MaxItemId { get; set; }

        /// <summary>The form or user control whose edges hold the bars.</summary>
        public Control Form
        {
            get { return mForm; }
            set
            {
                mForm = value;
                if (value != null)
                {
                    value.ParentChanged += (s, e) => KeyFormHook();
                    value.HandleCreated += (s, e) => LayoutPerform();
                }
                LayoutPerform();
            }
        }

        public void BeginUpdate()
        {
            mUpdateCount++;
        }

        public void EndUpdate()
        {
            if (mUpdateCount > 0) mUpdateCount--;
            LayoutPerform();
        }

        void ISupportInitialize.BeginInit()
        {
            BeginUpdate();
        }

        void ISupportInitialize.EndInit()
        {
            EndUpdate();
        }

        public void ForceInitialize()
        {
            LayoutPerform();
        }

        public void Activate()
        {
            LayoutPerform();
            KeyFormHook();
        }

        /// <summary>Shows aMenu on a right click of aControl; a null menu removes it.</summary>
        public void SetPopupContextMenu(Control aControl, PopupMenu aMenu)
        {
            if (!mContextMenus.ContainsKey(aControl))
                aControl.MouseUp += (s, e) =>
                {
                    PopupMenu menu;
                    if (e.Button == MouseButtons.Right && mContextMenus.TryGetValue(aControl, out menu) && menu != null)
                        menu.ShowPopup(this, aControl.PointToScreen(e.Location));
                };
            mContextMenus[aControl] = aMenu;
        }

        private void LayoutPerform()
        {
            if (mUpdateCount > 0 || mForm == null) return;
            if (DockControls.Count == 0 && Bars.Count > 0)
                for (int i = 0; i < DockControlStyles.Length; i++)
                {
                    BarDockControl dockControl = new BarDockControl();
                    DockControls.Add(dockControl);
                    mForm.Controls.Add(dockControl);
                }
            for (int i = 0; i < DockControls.Count && i < DockControlStyles.Length; i++)
                DockControls[i].Dock = DockControlStyles[i];
            List<Bar> bars = new List<Bar>(Bars);
            bars.Sort((a, b) => (a.DockRow != b.DockRow) ? a.DockRow.CompareTo(b.DockRow) : a.DockCol.CompareTo(b.DockCol));
            foreach (Bar bar in bars)
            {
                bar.Manager = this;
                Control host = bar.StandaloneBarDockControl ?? DockControlGet(bar.DockStyle);
                if (host == null) continue;
                ToolStrip strip = bar.StripGet();
                if (strip.Parent != host) host.Controls.Add(strip);
                host.Controls.SetChildIndex(strip, 0);
            }
            foreach (BarDockControl dockControl in DockControls)
                dockControl.SizeUpdate();
            KeyFormHook();
        }

        private BarDockControl DockControlGet(BarDockStyle aDockStyle)
        {
            int index = Array.IndexOf(DockControlStyles, aDockStyle == BarDockStyle.Top ? DockStyle.Top : aDockStyle == BarDockStyle.Bottom ? DockStyle.Bottom : aDockStyle == BarDockStyle.Left ? DockStyle.Left : aDockStyle == BarDockStyle.Right ? DockStyle.Right : DockStyle.None);
            return (index >= 0 && index < DockControls.Count) ? DockControls[index] : null;
        }

        private void KeyFormHook()
        {
            Form form = (mForm == null) ? null : (mForm as Form ?? mForm.FindForm());
            if (form == mKeyForm) return;
            if (mKeyForm != null) mKeyForm.KeyDown -= FormKeyDown;
            mKeyForm = form;
            if (form == null) return;
            form.KeyPreview = true;
            form.KeyDown += FormKeyDown;
        }

        private void FormKeyDown(object aSender, KeyEventArgs aEventArgs)
        {
            if (mForm == null || !mForm.Visible || mForm.IsDisposed) return;
            foreach (BarItem item in new List<BarItem>(Items))
            {
                if (item.ItemShortcut == null || item.ItemShortcut.Key != aEventArgs.KeyData || !item.Enabled || item.Visibility == BarItemVisibility.Never) continue;
                BarItemLink link = (item.Links.Count > 0) ? item.Links[0] : null;
                ShortcutItemClickEventArgs args = new ShortcutItemClickEventArgs(item, link, item.ItemShortcut);
                ShortcutItemClickEventHandler handler = ShortcutItemClick;
                if (handler != null) handler(this, args);
                if (!args.Cancel) item.ItemClickPerform(link);
                aEventArgs.Handled = true;
                return;
            }
        }

        protected override void Dispose(bool aDisposing)
        {
            if (aDisposing && mKeyForm != null) mKeyForm.KeyDown -= FormKeyDown;
            base.Dispose(aDisposing);
        }
    }
}
