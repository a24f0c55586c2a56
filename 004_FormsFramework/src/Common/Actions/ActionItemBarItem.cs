/*
 * Wraps a DevExpress BarItem for an Action. For plain bar items, ItemClick first copies the item's
 * Selected into the Action, so the Down state of a BarButtonItem spreads to the action's other
 * items, and then performs the action. The BarEditItem constructor hooks only EditValueChanged and
 * performs the action with the new edit value as its state. Visibility maps true and false to
 * BarItemVisibility.Always and Never.
 */
using System;
using DevExpress.XtraBars;

namespace FormsFramework.Common.Actions
{
    /// <summary>
    /// Summary description for ActionItemBarItem.
    /// </summary>
    public class ActionItemBarItem : ActionItemBase
    {
        #region Private Methods

        private void BarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            // For a BarButtonItem this reads Down after the click. Setting Action.Selected pushes
            // it back to every item of the action, this one included; other bar items report
            // false.
            Action.Selected = Selected;
            ActionPerform();
        }

        private void BarEditItemMenuItem_EditValueChanged(object sender, EventArgs e)
        {
            // The edit value becomes the state argument that the listener receives alongside the
            // key.
            ActionPerform(((BarEditItem) sender).EditValue);
        }

        #endregion

        #region Protected Methods

        protected override void Dispose(bool aDisposing)
        {
            if (aDisposing)
            {
                // The click handler is always removed, as the BarItem constructor also accepts edit
                // items; edit items also lose the edit-value handler.
                var barEditItemMenuItem = BarItem as BarEditItem;
                BarItem.ItemClick -= BarButtonItem_ItemClick;
                if (barEditItemMenuItem != null)
                    barEditItemMenuItem.EditValueChanged -= BarEditItemMenuItem_EditValueChanged;
            }
            base.Dispose(aDisposing);
        }

        #endregion

        #region Public Constructors

        /// <summary>
        /// Overload resolution decides the hookup: a static type of BarEditItem picks the other
        /// constructor, so that item gets no ItemClick handler.
        /// </summary>
        public ActionItemBarItem(BarItem aBarItem) : base(aBarItem)
        {
            aBarItem.ItemClick += BarButtonItem_ItemClick;
        }

        /// <summary>
        /// Hooks only EditValueChanged; the inherited ItemClick is not subscribed here.
        /// </summary>
        public ActionItemBarItem(BarEditItem aBarItem) : base(aBarItem)
        {
            aBarItem.EditValueChanged += BarEditItemMenuItem_EditValueChanged;
        }

        #endregion

        #region Public Properties

        public BarItem BarItem
        {
            get { return (BarItem)Control; }
        }

        public override bool Enabled
        {
            get
            {
                return BarItem.Enabled;
            }
            set
            {
                var item = BarItem;
                item.Enabled = value;
            }
        }

        public override bool Selected
        {
            get
            {
                // Only BarButtonItem has a Down state; any other bar item falls back to the base,
                // which always returns false.
                return (BarItem is BarButtonItem) ? ((BarButtonItem) BarItem).Down : base.Selected;
            }
            set
            {
                if (BarItem is BarButtonItem)
                {
                    var button = (BarButtonItem) BarItem;
                    button.Down = value;
                }
                else
                {
                    base.Selected = value;
                }
            }
        }

        public override bool Visible
        {
            get
            {
                // Any visibility other than Never counts as visible.
                return BarItem.Visibility != BarItemVisibility.Never;
            }
            set
            {
                var item = BarItem;
                // Setting true forces Always and replaces whatever other visibility the item had
                // before.
                item.Visibility = (value) ? BarItemVisibility.Always : BarItemVisibility.Never;
            }
        }

        #endregion
    }
}
