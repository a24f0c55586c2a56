/*
 * Binds a DMCNavigatorButton to an Action. The button's EventClick performs the action with no
 * state, and Enabled and Visible pass straight through to the button. Dispose unhooks the handler
 * while the control reference is still available.
 */
using System;
using DevExpress.XtraEditors;
using FormsFramework.Windows.Forms.DMC;

namespace FormsFramework.Common.Actions
{
    /// <summary>
    /// Summary description for ActionItemDMCNavigatorButton.
    /// </summary>
    public class ActionItemDMCNavigatorButton : ActionItemBase
    {
        #region Private Methods

        private void DMCNavigatorButton_ItemClick(object sender, EventArgs e)
        {
            ActionPerform();
        }

        #endregion

        #region Protected Methods

        protected override void Dispose(bool aDisposing)
        {
            if (aDisposing)
            {
                var navigatorButtonMenuItem = NavigatorButton;
                // Must come before base.Dispose, which clears the control reference and makes
                // NavigatorButton throw.
                navigatorButtonMenuItem.EventClick -= DMCNavigatorButton_ItemClick;
            }
            base.Dispose(aDisposing);
        }

        #endregion

        #region Public Constructors

        public ActionItemDMCNavigatorButton(DMCNavigatorButton aNavigatorButton) : base(aNavigatorButton)
        {
            // This subscription is paired with the removal in Dispose.
            aNavigatorButton.EventClick += DMCNavigatorButton_ItemClick;
        }

        #endregion

        #region Public Properties

        public override bool Enabled
        {
            get
            {
                return NavigatorButton.Enabled;
            }
            set
            {
                var item = NavigatorButton;
                item.Enabled = value;
            }
        }

        public DMCNavigatorButton NavigatorButton
        {
            // A cast of the stored control; it throws once the item is disposed, because the
            // Control getter checks the disposed flag.
            get { return (DMCNavigatorButton)Control; }
        }

        public override bool Visible
        {
            get
            {
                return NavigatorButton.Visible;
            }
            set
            {
                var item = NavigatorButton;
                // Receives the Action's computed visibility, read-only rule included.
                item.Visible = value;
            }
        }
        #endregion
    }
}
