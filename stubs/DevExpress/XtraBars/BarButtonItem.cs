// Stand-in for DevExpress.XtraBars.BarButtonItem (DevExpress WinForms), shown as a ToolStripButton or ToolStripMenuItem.
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarButtonItem : BarItem
    {
        private bool mDown;

        public BarButtonStyle ButtonStyle { get; set; }

        /// <summary>Check buttons of one non-zero group are down one at a time.</summary>
        public int GroupIndex { get; set; }

        public bool Down
        {
            get { return mDown; }
            set
            {
                mDown = value;
                if (value && GroupIndex != 0)
                    foreach (BarItemLink link in Links)
                        if (link.Owner != null)
                            foreach (BarItemLink sibling in link.Owner)
                            {
                                BarButtonItem button = sibling.Item as BarButtonItem;
                                if (button != null && button != this && button.GroupIndex == GroupIndex && button.mDown)
                                {
                                    button.mDown = false;
                                    button.ItemUpdate();
                                }
                            }
                ItemUpdate();
            }
        }

        internal override void ToolItemUpdate(ToolStripItem aToolItem, BarItemLink aLink)
        {
            base.ToolItemUpdate(aToolItem, aLink);
            if (aToolItem is ToolStripMenuItem) ((ToolStripMenuItem)aToolItem).Checked = Down;
            else if (aToolItem is ToolStripButton) ((ToolStripButton)aToolItem).Checked = Down;
        }

        internal override void ItemClickPerform(BarItemLink aLink)
        {
            if (!Enabled) return;
            // There is no AllowAllUp here, so a grouped check button stays down when clicked
            // again.
            if (ButtonStyle == BarButtonStyle.Check || ButtonStyle == BarButtonStyle.CheckDropDown)
                Down = (GroupIndex != 0) || !Down;
            base.ItemClickPerform(aLink);
        }
    }
}
