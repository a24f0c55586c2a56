using System;
using System.Collections;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ListControls;
using FrameworkBase.Collections;

namespace FormsFramework.Windows.Forms.Editors
{
	/// <summary>
	/// Summary description for AdvancedCheckedListBox.
	/// </summary>
	public class AdvancedCheckedListBox : CheckedListBoxControl
	{
		private bool _checkingAll;
		private bool _unCheckingAll;
		/// <summary>
		/// -1 means no hot-tracked index yet, so the first index applied raises the event.
		/// </summary>
		private int _currentIndex = -1;
		private static readonly object _hotTrackIndexChangedEvent;

		#region Events

		/// <summary>
		/// Raised when the Hot Track Index Changed when the HotTrackItems property
		/// is true and the user moves the mouse over the control
		/// </summary>
		public event EventHandler EventHotTrackIndexChanged
		{
			add { Events.AddHandler(_hotTrackIndexChangedEvent, value); }
			remove { Events.RemoveHandler(_hotTrackIndexChangedEvent, value); }
		}

		static AdvancedCheckedListBox()
		{
		}

		#endregion

		public AdvancedCheckedListBox()
		{
		}

		#region Event Handlers

		/// <summary>
		/// Monitors the draw process for the hot tracked item
		/// </summary>
		private void ApplyHotTrackItemDrawn(object sender, ListBoxDrawItemEventArgs e)
		{
			// Drawing the selected item in the Selected state updates the hot-track index.
			if ((e.State & System.Windows.Forms.DrawItemState.Selected) == System.Windows.Forms.DrawItemState.Selected)
			{
				if (e.Index == this.SelectedIndex)
					ApplyHotTrackItemIndexChanged(e.Index);
			}
			// Draw the item
			if (this.SelectedIndex == e.Index)
			{
				e.Appearance.BackColor = System.Drawing.SystemColors.Highlight;
				e.Appearance.ForeColor = System.Drawing.SystemColors.HighlightText;
			}
			else
			{
				// The other items get the control's appearance, which clears any highlight they
				// had before.
				e.Appearance.Assign(this.Appearance);
			}
			e.Appearance.DrawBackground( e.Cache, e.Bounds );
		}

		private void OnSelectedIndexChanged(object sender, EventArgs e)
		{
			ApplyHotTrackItemIndexChanged(this.SelectedIndex);
		}

		/// <summary>
		/// With no items this does nothing; each item goes through SetItemChecked on its own.
		/// </summary>
		private void CheckItems(bool aValue)
		{
			for (int i = 0; i < ItemCount; i++)
				this.SetItemChecked(i, aValue);
		}

		private void OnHotTrackIndexChanged()
		{
			EventHandler handler = (EventHandler) Events[_hotTrackIndexChangedEvent];
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		private void ApplyHotTrackItemIndexChanged(int aNewIndex)
		{
			if (_currentIndex == aNewIndex)
				return;

			_currentIndex = aNewIndex;
			OnHotTrackIndexChanged();
		}

		#endregion Event Handlers

		#region Methods

		/// <summary>
		/// Selects all check boxes in the list
		/// </summary>
		public void AllCheck()
		{
			// While this flag is set, check-change handlers can tell a bulk change from a single
			// one by reading IsCheckingAll; it is not reset if CheckItems throws.
			_checkingAll = true;
			CheckItems(true);
			_checkingAll = false;
		}

		/// <summary>
		/// Removes the check from all of the check boxes
		/// </summary>
		public void AllUnCheck()
		{
			_unCheckingAll = true;
			CheckItems(false);
			_unCheckingAll = false;
		}

		/// <summary>
		/// Only the keys of the entries become items, and the values are dropped; each element must
		/// be a DictionaryEntry.
		/// </summary>
		public void DataBind(CollectionBaseEx aDataSource)
		{
			BeginUpdate();
			try
			{
				Items.Clear();
				foreach (DictionaryEntry item in aDataSource)
					this.Items.Add(new CheckedListBoxItem(item.Key));
			}
			finally
			{
				this.EndUpdate();
			}
		}

		public void Sort()
		{
			new ListBoxItemSorter(this.Items, this).DoSort();
		}

		/// <summary>
		/// Converts the IndexBasedCheckedItemCollection to a BitArray. Must know 
		/// the number of total items because BitArray.# maps to the index of the item
		/// being checked.  Usefull for turning a setting into a CheckedListBox display.
		/// </summary>
		/// <returns></returns>
		public BitArray ToBitArray()
		{
			// Bit i is true when item i is checked: with 4 items and indices 1 and 3 checked, the
			// bits are F, T, F, T.
			BitArray lBitArray = new BitArray(Items.Count);

			foreach (int index in this.CheckedIndices)
				lBitArray[index] = true;

			return lBitArray;
		}

		#endregion

		#region Properties

		public override bool HotTrackItems
		{
			get { return base.HotTrackItems;}
			set
			{
				base.HotTrackItems = value;
				// Every assignment of true adds one subscription of each handler, and every
				// assignment of false removes one.
				if (value)
				{
					this.DrawItem += new ListBoxDrawItemEventHandler(this.ApplyHotTrackItemDrawn);
					this.SelectedIndexChanged += new EventHandler(this.OnSelectedIndexChanged);
				}
				else
				{
					this.DrawItem -= new ListBoxDrawItemEventHandler(this.ApplyHotTrackItemDrawn);
					this.SelectedIndexChanged -= new EventHandler(this.OnSelectedIndexChanged);

				}
			}
		}

		public bool IsCheckingAll
		{
			get {return _checkingAll;}
		}

		public bool IsUnchekingAll
		{
			get {return _unCheckingAll;}
		}

		#endregion
	}
}
