// Stand-in for DevExpress.XtraBars.ShortcutItemClickEventArgs (DevExpress WinForms): a shortcut about to click an item; Cancel stops it.
using System.ComponentModel;

namespace DevExpress.XtraBars
{
    public class ShortcutItemClickEventArgs : CancelEventArgs
    {
        public ShortcutItemClickEventArgs(BarItem aItem, BarItemLink aLink, BarShortcut aShortcut)
        {
            Item = aItem;
            Link = aLink;
            Shortcut = aShortcut;
        }

        public BarItem Item { get; private set; }
        public BarItemLink Link { get; private set; }
        public BarShortcut Shortcut { get; private set; }
    }
}
