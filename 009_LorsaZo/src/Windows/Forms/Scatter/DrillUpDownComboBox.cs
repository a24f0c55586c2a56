/*
 * Extends the image combo box with plus and minus buttons that report drill-down and drill-up
 * requests for the selected OLAP member. DataInit fills the items and uses the first member's
 * level to decide which buttons show. It also stores per-item drill flags in each item's value.
 * Selection changes then enable the plus button from those flags, and button clicks raise
 * EventDrillUpDown with the selected member's unique name. CanDrillUpDown can switch both buttons
 * off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using LorsaZo.EventArguments;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using OlapFramework.Data;

namespace LorsaZo.Windows.Forms.Scatter
{
    /// <summary>
    /// Адаптированный DrillUpDown комбобокс.
    /// </summary>
    public class DrillUpDownComboBox : ImageComboBoxEdit
    {
        /// <summary>
        /// Click handling tells the two buttons apart by a Tag equal to "Minus" or "Plus".
        /// </summary>
        private EditorButton mMinusButton;
        private EditorButton mPlusButton;

        /// <summary>
        /// Создает новый <see cref="DrillUpDownComboBox"/>'s экземпляр.
        /// </summary>
        public DrillUpDownComboBox()
        {
            // The buttons are created before the handlers are attached, because
            // EhSelectedValueChanged reads mPlusButton.
            DrillUpDownInit();
            ButtonClick += EhButtonClick;
            SelectedValueChanged += EhSelectedValueChanged;
        }

        /// <summary>
        /// Событие нажатия кнопки Drill Up или Drill Down.
        /// </summary>
        public event EventHandler<EventArgsItemDrillUpDown> EventDrillUpDown
        {
            // Handlers are kept in the component's shared Events list under EventDrillUpDownKey
            // instead of in a delegate field.
            add { Events.AddHandler(EventDrillUpDownKey, value); }
            remove { Events.RemoveHandler(EventDrillUpDownKey, value); }
        }

        private static readonly object EventDrillUpDownKey = new object();

        private void DrillUpDownInit()
        {
            // BeginInit and EndInit batch all button changes into one update of the editor.
            Properties.BeginInit();

            // Кнопка-действие.
            var actionButton = new EditorButton(ButtonPredefines.DropDown);
            Properties.Buttons.Add(actionButton);

            mMinusButton = new EditorButton("Minus", ButtonPredefines.Minus);
            mMinusButton.IsLeft = true;
            Properties.Buttons.Insert(0, mMinusButton);

            mPlusButton = new EditorButton("Plus", ButtonPredefines.Plus);
            mPlusButton.IsLeft = true;
            // Both buttons are inserted at index 0, so Plus comes first in the collection,
            // followed by Minus, then the drop-down button.
            Properties.Buttons.Insert(0, mPlusButton);

            // The index is read after the inserts, because each insert at index 0 shifts the
            // drop-down button one place to the right.
            Properties.ActionButtonIndex = Properties.Buttons.IndexOf(actionButton);
    
            Properties.EndInit();
        }

        private void RaiseEventDrillUpDown(bool aIsDrillUp)
        {
            // The handler is null when nobody has subscribed, so no arguments are built in that
            // case.
            var eh = (EventHandler<EventArgsItemDrillUpDown>)Events[EventDrillUpDownKey];

            if (eh != null)
                eh(this, new EventArgsItemDrillUpDown(aIsDrillUp, GetValueMemberUniqueName()));
        }

        private void EhButtonClick(object aSender, ButtonPressedEventArgs aButtonArgs)
        {
            // Minus means drill up (true) and Plus means drill down (false); any other button,
            // such as the drop-down, is ignored.
            if (Equals(aButtonArgs.Button.Tag, "Minus"))
            {
                RaiseEventDrillUpDown(true);
                return;
            }

            if (Equals(aButtonArgs.Button.Tag, "Plus"))
            {
                RaiseEventDrillUpDown(false);
                return;
            }
        }

        private void EhSelectedValueChanged(object sender, EventArgs e)
        {
            // A hidden plus button is left unchanged. A visible one is enabled only if an item is
            // selected and its CustomData allows drill-down, so a selected calculated member
            // disables it.
            if (mPlusButton.Visible)
                mPlusButton.Enabled = SelectedItem != null && ((CustomData)((ImageComboBoxItem)SelectedItem).Value).CanDrillDown;
        }

        private string GetValueMemberUniqueName()
        {
            // Returns null when nothing is selected; it relies on every item value being a
            // CustomData, as DataInit creates them.
            return SelectedItem != null ? ((CustomData)((ImageComboBoxItem) SelectedItem).Value).UniqueName : null;
        }

        protected override void Dispose(bool aDisposing)
        {
            // Handlers are removed only on explicit disposal, not from a finalizer.
            if (aDisposing)
            {
                ButtonClick -= EhButtonClick;
                SelectedValueChanged -= EhSelectedValueChanged;
            }

            base.Dispose(aDisposing);
        }

        public void DataInit(List<MemberItem> aMembers, bool aDrillUpDownAllowed, int aMaxLevelNumber)
        {
            // Visibility depends on the first member only. With LevelNumber 0 and aMaxLevelNumber
            // 2, Minus hides and Plus shows; at level 2, Plus hides. An empty list hides both.
            if (CanDrillUpDown && aDrillUpDownAllowed && aMembers.Count > 0)
            {
                var member = aMembers[0];
                mMinusButton.Visible = member.LevelNumber > 0;
                mPlusButton.Visible = member.LevelNumber < aMaxLevelNumber;
            } 
            else
            {
                mMinusButton.Visible = false;
                mPlusButton.Visible = false;
            }

            // BeginUpdate and EndUpdate keep the clear and the refill from redrawing the list item
            // by item.
            Properties.Items.BeginUpdate();

            Properties.Items.Clear();

            foreach (var member in aMembers)
            {
                // Drill-down is offered only to plain members. Calculated members and names ending
                // in .DATAMEMBER, in any letter case, get false even when Plus is visible.
                var isNormalMember = !member.IsCalculatedMember && !member.UniqueName.ToUpperInvariant().EndsWith(".DATAMEMBER");
                Properties.Items.Add(new ImageComboBoxItem(member.Caption, new CustomData(member.UniqueName, mMinusButton.Visible,
                    mPlusButton.Visible && isNormalMember)));
            }

            Properties.Items.EndUpdate();
        }

        [Category("BAT")]
        public bool CanDrillUpDown
        {
            get
            {
                return canDrillUpDown;
            }
            set
            {
                canDrillUpDown = value;

                // Turning the property off hides both buttons at once; turning it on shows nothing
                // until the next DataInit.
                if (!value)
                {
                    mMinusButton.Visible = false;
                    mPlusButton.Visible = false;
                }
            }
        }

        private bool canDrillUpDown = true;

        #region Nested type: CustomData

        /// <summary>
        /// An immutable value stored on each item, holding the member's unique name and its drill
        /// flags as they were when DataInit ran.
        /// </summary>
        private sealed class CustomData
        {
            private readonly bool canDrillDown;
            private readonly bool canDrillUp;
            private readonly string uniqueName;

            public CustomData(string aUniqueName, bool aCanDrillUp, bool aCanDrillDown)
            {
                this.uniqueName = aUniqueName;
                this.canDrillUp = aCanDrillUp;
                this.canDrillDown = aCanDrillDown;
            }

            public bool CanDrillDown
            {
                get
                {
                    return canDrillDown;
                }
            }

            public bool CanDrillUp
            {
                get
                {
                    return canDrillUp;
                }
            }

            public string UniqueName
            {
                get
                {
                    return uniqueName;
                }
            }
        }

        #endregion
    }
}
