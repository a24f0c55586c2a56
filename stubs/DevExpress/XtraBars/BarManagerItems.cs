// Stand-in for DevExpress.XtraBars.BarManagerItems (DevExpress WinForms): the items of a bar manager, each listed once.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// Holds a manager's bar items; each insert sets the item's Manager to the owner, and AddRange
    /// skips items already present.
    /// </summary>
    public class BarManagerItems : Collection<BarItem>
    {
        private readonly BarManager mManager;

        internal BarManagerItems(BarManager aManager)
        {
            mManager = aManager;
        }

        public void AddRange(BarItem[] aItems)
        {
            foreach (BarItem item in aItems)
                if (!Contains(item)) Add(item);
        }

        protected override void InsertItem(int aIndex, BarItem aItem)
        {
            base.InsertItem(aIndex, aItem);
            if (aItem.Manager != mManager) aItem.Manager = mManager;
        }
    }
}
