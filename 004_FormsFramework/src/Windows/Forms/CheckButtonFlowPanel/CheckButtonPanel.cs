using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace FormsFramework.Windows.Forms.CheckButtonFlowPanel
{
    /// <summary>
    /// A panel made of <see cref="CheckButton"/> and retrieving the chosen <see cref="CheckButton.Tag"/>.
    /// </summary>
    public class CheckButtonPanel : FlowLayoutPanel
    {
        /// <summary>
        /// The key of the event that is exposed by this class using the
        /// <see cref="System.ComponentModel.EventHandlerList"/> class.
        /// </summary>
        private static readonly Object eventSelectedItemChanged = new Object();

        /// <summary>
        /// The light gray background for the CheckButtons.
        /// </summary>
        private static readonly Color buttonBackground = Color.FromArgb(224, 224, 224);

        /// <summary>
        /// Constructs a new <see cref="CheckButtonPanel"/>.
        /// </summary>
        public CheckButtonPanel()
        { }

        /// <summary>
        /// A list of <see cref="CheckButtonPanelItem"/>'s. When we modify this collection (i.e. add/remove <see cref="CheckButtonPanelItem"/>'s) the changes are not visible to the user unless we call <see cref="DataBind"/>.
        /// </summary>
        private List<CheckButtonPanelItem> items = new List<CheckButtonPanelItem>();
        /// <summary>
        /// A value that is associated with the selected item.
        /// </summary>
        private object selectedValue;

        /// <summary>
        /// Fires when the selected item index changes. It calls the EventSelectedItemChanged for any potential external listeners.
        /// <see cref="EventSelectedItemChenged"/>
        /// </summary>
        /// <param name="sender">A sender object.</param>
        /// <param name="e">Not user.</param>
        private void cb_CheckedChanged(object sender, EventArgs e)
        {
            //Only one checkbutton at a time will be checked.
            if (((CheckButton)sender).Checked)
            {
                // Unchecking is ignored. Re-checking the button for the current value raises
                // nothing, so the event fires only on a real change.
                if (!object.Equals(((CheckButton)sender).Tag, this.selectedValue))
                {
                    this.selectedValue = ((CheckButton)sender).Tag;
                    this.OnSelectedItemChanged();
                }
            }
        }

        /// <summary>
        /// Calls this method when the selected item changes.
        /// </summary>
        private void OnSelectedItemChanged()
        {
            //Call the event handler (if any) which is subscribed to this event.
            if (this.Events[eventSelectedItemChanged] != null)
            {
                //Cast the event handler from the EventHandlerList to the correct type - EventHandler.
                ((EventHandler)this.Events[eventSelectedItemChanged])(this, new EventArgs());
            }
        }

        /// <summary>
        /// Populates the panel with a new check button for each panel item.
        /// </summary>
        public void DataBind()
        {
            // Each call removes the existing buttons before adding new ones.
            while (this.Controls.Count > 0)
                this.Controls[0].Dispose();
            foreach (CheckButtonPanelItem item in this.Items)
            {
                CheckButton checkButton = new CheckButton();
                checkButton.ToolTip = item.Text;
                checkButton.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
                checkButton.Appearance.BorderColor = Color.Transparent;
                checkButton.Appearance.BackColor = CheckButtonPanel.buttonBackground;
                checkButton.Margin = new Padding(5);

                if (item.Image != null)
                {
                    checkButton.Image = item.Image;
                    checkButton.ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter;
                    // Splits the panel width evenly, minus 10 for the 5-pixel margins on each
                    // side. For example, 400 wide with 4 items gives 90 per button. Only buttons
                    // with an image are sized here.
                    checkButton.Size = new Size((this.Width / this.Items.Count) - 10, this.Height - 10);
                }

                checkButton.Enabled = item.Enabled;
                checkButton.Text = item.Text;
                checkButton.Tag = item.Value;
                // All buttons share group 0, so checking one unchecks the others.
                checkButton.GroupIndex = 0;
                checkButton.CheckedChanged += new EventHandler(cb_CheckedChanged);
                this.Controls.Add(checkButton);
            }
        }

        /// <summary>
        /// Occurs when <see cref="SelectedValue"/> changes.
        /// </summary>
        public event EventHandler EventSelectedItemChenged
        {
            add { this.Events.AddHandler(eventSelectedItemChanged, value); }
            remove { this.Events.RemoveHandler(eventSelectedItemChanged, value); }
        }

        /// <summary>
        /// Gets a list with all <see cref="CheckButtonPanelItem"/>'s.
        /// </summary>
        public List<CheckButtonPanelItem> Items
        {
            get { return this.items; }
        }

        /// <summary>
        /// Gets or sets the chosen <see cref="CheckButtonPanelItem"/>'s value.
        /// </summary>
        public object SelectedValue
        {
            get { return this.selectedValue; }
            set
            {
                // Every child control must be a CheckButton, and its Tag must be non-null.
                // Checking a button raises CheckedChanged, which stores the value and fires the
                // event before the assignment below.
                foreach (CheckButton checkButton in this.Controls)
                    if (checkButton.Tag.Equals(value))
                        checkButton.Checked = true;
                // The value is stored even when no button matches it.
                this.selectedValue = value;
            }
        }
    }
}
