using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using OlapFormsFramework;
using OlapFormsFramework.Common;
using DevExpress.XtraEditors;
using OlapFramework.Data;
using OlapFormsFramework.Windows.Forms.Grid.Scatter;
using FrameworkBase.Utils;
using DevExpress.XtraEditors.Controls;

namespace LorsaZo.Windows.Forms.Scatter
{
  /// <summary>
  /// User Interface for selections in the scatter diagram.
  /// </summary>
  public partial class ScatterSelectionUC : UserControlBase
  {
    private OlapScatterFormsData fData;

    private static readonly Object fEventSequencingConfigChangingBegin = new Object();

    /// <summary>
    /// Signals the begin of changes to the sequcing.
    /// </summary>
    public event EventHandler EventSequencingConfigChangingBegin
    {
      // Handlers are stored in the control's Events list under a static key. Each event costs
      // storage only once it has subscribers.
      add { Events.AddHandler(fEventSequencingConfigChangingBegin, value); }
      remove { Events.RemoveHandler(fEventSequencingConfigChangingBegin, value); }
    }

    private static readonly Object fEventSequencingConfigChangingEnd = new Object();

    /// <summary>
    /// Signals the end of changes to the sequcing.
    /// </summary>
    public event EventHandler EventSequencingConfigChangingEnd
    {
      add { Events.AddHandler(fEventSequencingConfigChangingEnd, value); }
      remove { Events.RemoveHandler(fEventSequencingConfigChangingEnd, value); }
    }

    /// <summary>
    /// The data to configure selection for.
    /// </summary>
    public OlapScatterFormsData Data
    {
      get { return fData; }

      set
      {
        // The handlers are removed from the old data here and added to the new data in combo_data.
        // Assigning the same instance again therefore does not subscribe twice. Assigning null
        // clears the lists and disables the controls.
        if (fData != null)
        {
          // deregister changes in selection changed-event
          fData.EventSelectionChanged -= new EventHandlerSelectionChanged(data_SelectionChanged);
          fData.EventCurrentItemChanged -= new EventHandler(data_CurrentItemChanged);
        }
        fData = value;
        combo_data();
      }
    }

    private bool _selection_inprogress;

    private List<MemberItem>[] _groupcolumn_items;

    /// <summary>
    /// Create a new user interface element.
    /// </summary>
    public ScatterSelectionUC()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Dispose all pertinent items.
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Change grouping configuration.
    /// </summary>
    /// <param name="sender">calling object</param>
    /// <param name="e">arguments</param>
    private void _cbGroups_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (fData == null)
      {
        return;
      }

      combo_items(_cbGroups.SelectedIndex);
      // Group selections belong to one level, so changing the level drops them all.
      fData.GroupsAllUnselect();
    }

    /// <summary>
    /// Changes a group item selection.
    /// </summary>
    /// <param name="sender">calling object</param>
    /// <param name="e">arguments</param>
    void _celSelectionGroup_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
    {
      Pair<string, string> group_selection = _group2unit(_cbGroups.SelectedIndex, e.Index);

      if (e.State == CheckState.Checked)
      {
        fData.GroupSelect(group_selection.First, group_selection.Second);
      }
      else if (e.State == CheckState.Unchecked)
      {
        fData.GroupUnselect(group_selection.First, group_selection.Second);
      }
    }

    /// <summary>
    /// Hot tracking of the list of groups.
    /// </summary>
    /// <param name="sender">calling object</param>
    /// <param name="e">arguments</param>
    private void _celSelectionGroup_EventHotTrackIndexChanged(object sender, EventArgs e)
    {
      if (fData == null)
      {
        return;
      }
      int selectedindex = _celSelectionGroup.SelectedIndex;
      // GROUP_NONE marks that no group is hovered.
      fData.CurrentGroup = (selectedindex != -1) ? _group2unit(_cbGroups.SelectedIndex, selectedindex) : OlapScatterFormsData.GROUP_NONE;
    }

    /// <summary>
    /// Clears the group selection.
    /// </summary>
    /// <param name="sender">calling object</param>
    /// <param name="e">arguments</param>
    private void _btnClearGroupSelection_Click(object sender, EventArgs e)
    {
      // data_SelectionChanged never rebuilds the group list, so the check boxes have to be cleared
      // here as well as in fData.
      fData.GroupsAllUnselect();
      _celSelectionGroup.AllUnCheck();
    }

    /// <summary>
    /// Hot tracking of the list of items to show.
    /// </summary>
    /// <param name="sender">calling object</param>
    /// <param name="e">arguments</param>
    private void _celSelectionItems_EventHotTrackIndexChanged(object sender, EventArgs e)
    {
      if (fData == null)
      {
        return;
      }
      int selectedindex = _celSelectionItems.SelectedIndex;
      // -1 marks that no item is hovered.
      fData.CurrentItem = (selectedindex != -1) ? ((SelectionListItem)_celSelectionItems.Items[selectedindex].Value).GetItemID() : -1;
    }

    /// <summary>
    /// Changes item selection.
    /// </summary>
    /// <param name="sender">calling object</param>
    /// <param name="e">arguments</param>
    void _celSelectionItems_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
    {
      // Setting CheckState in data_SelectionChanged raises ItemCheck. Without this guard, that
      // sync would be sent back to fData as new select or unselect calls.
      if (_selection_inprogress)
      {
        return;
      }

      CheckedListBoxItemCollection listitems = _celSelectionItems.Items;
      SelectionListItem selectionlistitem = listitems[e.Index].Value as SelectionListItem;

      if (e.State == CheckState.Checked)
      {
        fData.ItemSelect(selectionlistitem.GetItemID());
      }
      else if (e.State == CheckState.Unchecked)
      {
        fData.ItemUnselect(selectionlistitem.GetItemID());
      }
    }

    /// <summary>
    /// Clears the item selection.
    /// </summary>
    /// <param name="sender">calling object</param>
    /// <param name="e">arguments</param>
    private void _btnClearItemsSelection_Click(object sender, EventArgs e)
    {
      fData.ItemsAllUnselect();
    }

    /// <summary>
    /// Restricts the list of items to the selected groups.
    /// </summary>
    /// <param name="sender">calling object</param>
    /// <param name="e">arguments</param>
    private void _ceSelectedGroupsOnly_CheckedChanged(object sender, EventArgs e)
    {
      combo_items_selectedgroups();
    }

    /// <summary>
    /// Mouse leaves the list.
    /// </summary>
    /// <param name="sender">calling object</param>
    /// <param name="e">arguments</param>
    void _AdvancedCheckedListBox_MouseLeave(object sender, EventArgs e)
    {
      AdvancedCheckedListBox _celgroup = (AdvancedCheckedListBox)sender;
      if (_celgroup == null)
      {
        return;
      }
      _celgroup.SelectedIndex = -1;
    }

    /// <summary>
    /// Change trace-configuration.
    /// </summary>
    /// <param name="sender">calling object</param>
    /// <param name="e">arguments</param>
    private void _ceTrails_CheckedChanged(object sender, EventArgs e)
    {
      fData.ShowTrails = _ceTrails.Checked;
      _update_actions();
    }

    /// <summary>
    /// Clears the trails.
    /// </summary>
    /// <param name="sender">calling object</param>
    /// <param name="e">arguments</param>
    private void _btnClearTrails_Click(object sender, EventArgs e)
    {
      fData.ClearTrails();
    }

    /// <summary>
    /// Change hint display.
    /// </summary>
    /// <param name="sender">calling object</param>
    /// <param name="e">arguments</param>
    private void _ceShowHints_CheckedChanged(object sender, EventArgs e)
    {
      fData.ShowHints = _ceShowHints.Checked;
    }

    /// <summary>
    /// Change opacity.
    /// </summary>
    /// <param name="sender">calling object</param>
    /// <param name="e">arguments</param>
    private void _tbOpacity_EditValueChanged(object sender, EventArgs e)
    {
      fData.Opacity = _tbOpacity.Value;
    }

    /// <summary>
    /// Start tracking.
    /// </summary>
    /// <param name="sender">calling object</param>
    /// <param name="e">arguments</param>
    void _tbOpacity_MouseDown(object sender, MouseEventArgs e)
    {
      // Begin and end bracket a drag so listeners can treat the rapid Opacity changes in between
      // as one sequence.
      combo_seqconfchanging_begin();
    }

    /// <summary>
    /// Stop tracking.
    /// </summary>
    /// <param name="sender">calling object</param>
    /// <param name="e">arguments</param>
    void _tbOpacity_MouseUp(object sender, MouseEventArgs e)
    {
      combo_seqconfchanging_end();
    }

    /// <summary>
    /// Selection in the scatter diagram has changed.
    /// </summary>
    /// <param name="sender">calling object</param>
    /// <param name="e">arguments</param>
    void data_SelectionChanged(OlapScatterFormsData sender, EventArgsSelectionChanged e)
    {
      // Blocks _celSelectionItems_ItemCheck while check states are copied from fData. The finally
      // block clears the flag even if the sync throws.
      _selection_inprogress = true;
      try
      {
        if (!e.GroupSelectionChanged)
        {
          // The hovered row is saved and restored so rewriting check states does not lose the
          // hot-tracked item.
          int currentrow = _celSelectionItems.SelectedIndex;

          for (int i = 0; i < _celSelectionItems.Items.Count; i++)
          {
            SelectionListItem sli = _celSelectionItems.Items[i].Value as SelectionListItem;
            _celSelectionItems.Items[i].CheckState = ((this.fData.ItemSelectionGet(sli.GetItemID()) & ItemSelectionState.Selected) != 0) ? CheckState.Checked : CheckState.Unchecked;
          }

          _celSelectionItems.SelectedIndex = currentrow;
        }
        else
        {
          // A change of group selection alters the InGroup flags. The item list only depends on
          // them while the filter is on.
          if (_ceSelectedGroupsOnly.Checked)
          {
            combo_items_selectedgroups();
          }
        }
        _update_actions();
      }
      finally
      {
        _selection_inprogress = false;
      }
    }

    /// <summary>
    /// Current item has been changed.
    /// </summary>
    /// <param name="sender">calling object</param>
    /// <param name="e">arguments</param>
    private void data_CurrentItemChanged(object sender, EventArgs e)
    {
      // If the current item is not in the list (for example, when it is filtered out), -1 leaves
      // no row hovered.
      int newhotrack = -1;

      for (int i = 0; i < _celSelectionItems.Items.Count; i++)
      {
        if (((SelectionListItem)_celSelectionItems.Items[i].Value).GetItemID() == this.fData.CurrentItem)
        {
          newhotrack = i;
          break;
        }
      }

      // The hot-track handler writes CurrentItem back to fData. Assigning only on change keeps
      // that from cycling if the assignment raises it.
      if (_celSelectionItems.SelectedIndex != newhotrack)
      {
        _celSelectionItems.SelectedIndex = newhotrack;
      }
    }

    /// <summary>
    /// Signals the start of rapid opacity changings.
    /// </summary>
    private void combo_seqconfchanging_begin()
    {
      if (Events[fEventSequencingConfigChangingBegin] != null)
      {
        EventHandler e = (EventHandler)Events[fEventSequencingConfigChangingBegin];
        e(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Signals the end of rapid opacity changings.
    /// </summary>
    private void combo_seqconfchanging_end()
    {
      if (Events[fEventSequencingConfigChangingEnd] != null)
      {
        EventHandler e = (EventHandler)Events[fEventSequencingConfigChangingEnd];
        e(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Initialize data specific elements.
    /// </summary>
    private void combo_data()
    {
      _celSelectionGroup.BeginUpdate();
      _cbGroups.Properties.BeginUpdate();
      _celSelectionGroup.Items.Clear();
      _cbGroups.Properties.Items.Clear();

      // The three controls are enabled only while data is attached.
      _cbGroups.Enabled = _celSelectionGroup.Enabled = _celSelectionItems.Enabled = (fData != null);
      _update_actions();

      if (this.fData != null)
      {
        this.fData.EventSelectionChanged += new EventHandlerSelectionChanged(data_SelectionChanged);
        this.fData.EventCurrentItemChanged += new EventHandler(data_CurrentItemChanged);

        int numberoflevels = this.fData.DetailsLevelsCount;
        MemberItem[][] itemsmemberitems = this.fData.ItemsMemberItems;

        // One extra slot is reserved when colors come from a level. _group2unit and combo_items
        // index this array with the combo index, so the slot order has to match the order of the
        // combo entries.
        _groupcolumn_items = new List<MemberItem>[numberoflevels + ((this.fData.ColorsFromLevel) ? 1 : 0)];

        for (int i = 0; i < _groupcolumn_items.Length; i++)
        {
          _groupcolumn_items[i] = new List<MemberItem>();
        }

        // Collects the distinct members of each level in first-seen order. combo_items shows them
        // in this order, so a list position is also an index into these lists.
        for (int scatterrow = 0; scatterrow < this.fData.ItemsCount; scatterrow++)
        {
          for (int levelcounter = 0; levelcounter < numberoflevels; levelcounter++)
          {
            if (!_groupcolumn_items[levelcounter].Contains(itemsmemberitems[scatterrow][levelcounter]))
            {
              _groupcolumn_items[levelcounter].Add(itemsmemberitems[scatterrow][levelcounter]);
            }
          }
        }

        int slot = 0;
        for (int i = 0; i < numberoflevels; i++)
        {
          // The color level is skipped here because it is inserted at the front below. Levels are
          // matched by ID (First), not by caption. Its member list is dropped as well, so the
          // remaining lists stay in step with the combo entries.
          if (!this.fData.ColorsFromLevel || (this.fData.DetailsCaptions[i].First != this.fData.ColorLevel.First))
          {
            _groupcolumn_items[slot++] = _groupcolumn_items[i];
            _cbGroups.Properties.Items.Add(new ImageComboBoxItem(this.fData.DetailsCaptions[i].Second, this.fData.DetailsCaptions[i].First));
          }
        }

        if (this.fData.ColorsFromLevel)
        {
          // Array.Copy handles overlapping ranges, so the detail-level lists move up one slot and
          // slot 0 is free for the color members. For example, 3 levels plus colors gives length
          // 4: slots 0..2 move to 1..3. After the copy, slots 0 and 1 point to the same list, so
          // slot 0 needs a new list rather than a Clear.
          Array.Copy(_groupcolumn_items, 0, _groupcolumn_items, 1, _groupcolumn_items.Length - 1);

          _groupcolumn_items[0] = new List<MemberItem>();
          foreach (MemberItem colorsmemberitem in this.fData.ColorsMemberItems)
          {
            _groupcolumn_items[0].Add(colorsmemberitem);
          }

          _cbGroups.Properties.Items.Insert(0, new ImageComboBoxItem(this.fData.ColorLevel.Second, this.fData.ColorLevel.First));
        }

        // look for current grouping and select
        for (int i = 0; i < _cbGroups.Properties.Items.Count; i++)
        {
          if ((string)_cbGroups.Properties.Items[i].Value == this.fData.GroupSelectionLevelID)
          {
            // The handler is detached because _cbGroups_SelectedIndexChanged calls
            // GroupsAllUnselect. Restoring the stored level must not wipe the stored group
            // selection.
            _cbGroups.SelectedIndexChanged -= new EventHandler(_cbGroups_SelectedIndexChanged);
            _cbGroups.SelectedIndex = i;
            _cbGroups.SelectedIndexChanged += new EventHandler(_cbGroups_SelectedIndexChanged);
            break;
          }
        }

        // && binds tighter than ||. This falls back to the first level when no stored level
        // matched, and also whenever no group is selected. The handler is attached here, so a
        // change of index also runs _cbGroups_SelectedIndexChanged.
        if ((_cbGroups.Properties.Items.Count > 0) && (_cbGroups.SelectedIndex == -1) || (this.fData.SelectedGroupsCount == 0))
        {
          _cbGroups.SelectedIndex = 0;
        }

        combo_items(_cbGroups.SelectedIndex);
        combo_items_selectedgroups();
        
        _ceTrails.Checked = this.fData.ShowTrails;
        _ceShowHints.Checked = this.fData.ShowHints;
        _tbOpacity.Value = this.fData.Opacity;
      }
      else 
      {
        _celSelectionItems.Items.Clear();
      }

      _celSelectionGroup.EndUpdate();
      _cbGroups.Properties.EndUpdate();
    }

    /// <summary>
    /// Setup list of available items.
    /// </summary>
    /// <param name="selectedlevelindex">group for display</param>
    private void combo_items(int selectedlevelindex)
    {
      _celSelectionGroup.BeginUpdate();
      _celSelectionGroup.Items.Clear();
      for (int i = 0; i < _groupcolumn_items[selectedlevelindex].Count; i++)
      {
        // Rows are added in the same order as _groupcolumn_items, so e.Index in
        // _celSelectionGroup_ItemCheck equals i.
        _celSelectionGroup.Items.Add(
          new SelectionListItem(_groupcolumn_items[selectedlevelindex][i].Caption, i),
          (fData.GroupSelectedCheck(_groupcolumn_items[selectedlevelindex][i].UniqueName)) ? CheckState.Checked : CheckState.Unchecked);
      }
      // A rebuilt list starts with no hovered row.
      _celSelectionGroup.SelectedIndex = -1;
      _celSelectionGroup.EndUpdate();
    }

    /// <summary>
    /// Setup list of available items.
    /// </summary>
    private void combo_items_selectedgroups()
    {
      _celSelectionItems.BeginUpdate();

      _celSelectionItems.Items.Clear();

      int detaillevelscount = this.fData.DetailsLevelsCount;
      MemberItem[][] itemsmemberitems = ((OlapScatterData)this.fData).ItemsMemberItems;

      for (int scatterrow = 0; scatterrow < ((OlapScatterData)fData).ItemsCount; scatterrow++)
      {
        // With the filter on, only items flagged InGroup are listed.
        if ((!_ceSelectedGroupsOnly.Checked) || (((this.fData.ItemSelectionGet(scatterrow)) & ItemSelectionState.InGroup) != 0))
        {
          StringBuilder caption = new StringBuilder();
          for (int levelcounter = 0; levelcounter < detaillevelscount; levelcounter++)
          {
            if (levelcounter > 0)
            {
              caption.Append(" / ");
            }
            caption.Append(itemsmemberitems[scatterrow][levelcounter].Caption);
          }
          // The id is the item's row in fData, not its list position. When the filter is on, the
          // two differ, so the handlers use GetItemID rather than e.Index.
          _celSelectionItems.Items.Add(new SelectionListItem(caption.ToString(), scatterrow), ((fData.ItemSelectionGet(scatterrow) & ItemSelectionState.Selected) != 0) ? CheckState.Checked : CheckState.Unchecked);
        }
      }

      _celSelectionItems.SelectedIndex = -1;
      _celSelectionItems.EndUpdate();
    }

    /// <summary>
    /// Transform group item selection to proper IDs.
    /// </summary>
    /// <param name="groupindex">grouping chosen by combo box</param>
    /// <param name="rowindex">selected level item's index</param>
    /// <returns>IDs to identify the selected group unit</returns>
    private Pair<string, string> _group2unit(int groupindex, int rowindex)
    {
      Pair<string, string> p = new Pair<string, string>();
      // The combo value is the level ID. The member's UniqueName identifies the group within that
      // level.
      p.First = (string)_cbGroups.Properties.Items[groupindex].Value;
      p.Second = _groupcolumn_items[groupindex][rowindex].UniqueName;
      return p;
    }

    /// <summary>
    /// Update actions.
    /// </summary>
    private void _update_actions()
    {
      // Trails, hints and clearing the items all share this condition. Opacity stays usable if
      // either this or a group selection applies.
      bool enable_trails = (fData != null) && (fData.SelectedItemsStart != fData.ItemsCount);

      _btnClearTrails.Enabled = enable_trails && fData.ShowTrails;
      _ceShowHints.Enabled = enable_trails;
      _ceTrails.Enabled = enable_trails;
      _btnClearItemsSelection.Enabled = enable_trails;
      
      bool isenabled = (fData != null) && (fData.SelectedGroupsCount > 0);
      _btnClearGroupSelection.Enabled = isenabled;
      _ceSelectedGroupsOnly.Enabled = isenabled;
      _tbOpacity.Enabled = isenabled || enable_trails;
    }

    /// <summary>
    /// Resize
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void advancedGroupControl2_SizeChanged(object sender, EventArgs e)
    {
      // The offsets leave room for the buttons and check boxes below the list. At the designer
      // size, 176 - 10 = 166 and 260 - 93 = 167, which match the list's initial size.
      _celSelectionItems.Size = new Size(_gcSelectionItems.Width - 10, _gcSelectionItems.Height - 93);
    }

    /// <summary>
    /// A sequencing support class to distinguish between identifying elements and descriptive members.
    /// This ensures that the object behaves correctly when used in comparisons.
    /// If both forms of equal weight were used, it might lead to inconsistencies if the member-caption and -name differed.
    /// </summary>
    private sealed class SelectionListItem
    {
      private string fCaption;
      private int fItemIndex;

      /// <summary>
      /// Create a new item.
      /// </summary>
      /// <param name="caption">descriptive caption</param>
      /// <param name="itemindex">identifying numerical member</param>
      public SelectionListItem(string caption, int itemindex)
      {
        this.fCaption = caption;
        this.fItemIndex = itemindex;
      }

      /// <summary>
      /// Verifies the equality of two elements.
      /// </summary>
      /// <param name="obj">Elemnt to compare this with.</param>
      /// <returns>Returns the logical comparisons of all contained identifying values.</returns>
      public override bool Equals(object obj)
      {
        SelectionListItem _otherselitem = obj as SelectionListItem;
        if (_otherselitem == null)
        {
          return false;
        }

        // Equality uses only the item index and ignores the caption, so two rows with the same
        // caption but different items stay distinct.
        return (this.fItemIndex == _otherselitem.fItemIndex);
      }

      /// <summary>
      /// Returns the hashcode of the object.
      /// </summary>
      /// <returns>Returns the hashcode as represented by the identifying</returns>
      public override int GetHashCode()
      {
        // The hash uses the same field as Equals, so equal items always share a hash.
        return fItemIndex;
      }

      /// <summary>
      /// Displays a member's caption for display purposes.
      /// </summary>
      /// <returns>The caption of the member.</returns>
      public override string ToString()
      {
        return fCaption;
      }

      /// <summary>
      /// Retrieves the numerical identifier of the member.
      /// </summary>
      /// <returns>Represents the object as identifying value.</returns>
      public int GetItemID()
      {
        return fItemIndex;
      }
    }
  }
}
