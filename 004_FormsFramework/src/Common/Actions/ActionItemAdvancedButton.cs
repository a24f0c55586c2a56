/*
 * Binds an AdvancedButton to an Action. A Click on the button triggers ActionPerform with no
 * state, and Enabled and Visible read and write the button directly. Selected keeps the base no-op
 * behaviour, so selection never shows on this control.
 */
using System;
using FormsFramework.Windows.Forms;

namespace FormsFramework.Common.Actions
{
    /// <summary>
    /// Summary description for ActionItemAdvancedButton.
    /// </summary>
    public class ActionItemAdvancedButton : ActionItemBase
    {
        #region Private Methods

        private void AdvancedButton_Click(object sender, EventArgs e)
        {
            ActionPerform();
        }

        #endregion

        #region Protected Methods

        protected override void Dispose(bool aDisposing)
        {
            if (aDisposing)
            {
                var advancedButton = AdvancedButton;
                // Must run before base.Dispose, because that call clears the control reference and
                // makes the Control getter throw.
                advancedButton.Click -= AdvancedButton_Click;
            }
            base.Dispose(aDisposing);
        }

        #endregion

        #region Public Constructors

        public ActionItemAdvancedButton(AdvancedButton aAdvancedButton) : base(aAdvancedButton)
        {
            // This subscription is paired with the removal in Dispose.
            aAdvancedButton.Click += AdvancedButton_Click;
        }

        #endregion

        #region Public Properties

        public AdvancedButton AdvancedButton
        {
            get { return (AdvancedButton) Control; }
        }

        public override bool Enabled
        {
            get
            {
                return AdvancedButton.Enabled;
            }
            set
            {
                var button = AdvancedButton;
                // Writes straight to the button; the Action already combined its own flag with the
                // read-only state before calling this setter.
                button.Enabled = value;
            }
        }

        public override bool Visible
        {
            get
            {
                return AdvancedButton.Visible;
            }
            set
            {
                var button = AdvancedButton;
                button.Visible = value;
            }
        }

        #endregion
    }
}
