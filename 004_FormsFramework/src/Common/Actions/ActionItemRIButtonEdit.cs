/*
 * Binds a DevExpress RepositoryItemButtonEdit to an Action. A click on any of its editor buttons
 * performs the action with no state; the pressed button is not passed on. Enabled passes through
 * to the repository item, while Visible always reads true and ignores writes, so the action's
 * visibility never hides the editor.
 */
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace FormsFramework.Common.Actions
{
    /// <summary>
    /// Summary description for ActionItemRIButtonEdit.
    /// </summary>
    public class ActionItemRIButtonEdit : ActionItemBase
    {
        #region Private Methods

        private void RIButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // The ButtonPressedEventArgs are ignored, so every button of the editor triggers the
            // same action.
            ActionPerform();
        }

        #endregion

        #region Protected Methods

        protected override void Dispose(bool aDisposing)
        {
            if (aDisposing)
            {
                var riButtonEdit = RIButtonEdit;
                riButtonEdit.ButtonClick -= RIButtonEdit_ButtonClick;
            }
            base.Dispose(aDisposing);
        }

        #endregion

        #region Public Constructors

        /// <summary>
        /// Takes object, but the RIButtonEdit cast throws InvalidCastException if the argument is
        /// not a RepositoryItemButtonEdit.
        /// </summary>
        public ActionItemRIButtonEdit(object aControl) : base(aControl)
        {
            RIButtonEdit.ButtonClick += RIButtonEdit_ButtonClick;
        }

        #endregion

        #region Public Properties

        public override bool Enabled
        {
            get
            {
                return RIButtonEdit.Enabled;
            }
            set
            {
                var repositoryItemButtonEdit = RIButtonEdit;
                repositoryItemButtonEdit.Enabled = value;
            }
        }

        public RepositoryItemButtonEdit RIButtonEdit
        {
            get { return (RepositoryItemButtonEdit) Control; }
        }

        public override bool Visible
        {
            get
            {
                // Always visible: hiding the action has no effect on this item.
                return true;
            }
            set
            {}
        }

        #endregion
    }
}
