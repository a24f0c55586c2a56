/*
 * Keeps the forms-side state of a scatter chart on top of its page and item data: selected items
 * and groups, display options and the hovered item. Selection and display settings all live in one
 * OlapScatterSelection object. Swapping it with SelectionSet replaces every such setting at once,
 * and TotalSelection hands it out for saving. Items are matched to the selection by their members'
 * unique names, not by index, so a stored selection still finds an item whose index has changed.
 * Selection, hover and display-option changes raise events, which RaiseEvents can mute; every
 * selection change also raises the non-MDX configuration event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using FrameworkBase.Utils;
using OlapFramework.Data;
using OlapFramework.Olap.Metadata;
using OlapFormsFramework.Utils;

namespace OlapFormsFramework.Windows.Forms.Grid.Scatter
{
    /// <summary>
    /// Scatter data with the state the forms keep on it: captions, the selection (held in an
    /// OlapScatterSelection, which is what the page saves), the hovered item and group.
    /// </summary>
    public class OlapScatterFormsData : OlapScatterData
    {
        #region Constants

        /// <summary>
        /// Both markers are null, so a pair field holding one of them has no First or Second to
        /// read and must be null-checked before use.
        /// </summary>
        public static readonly Pair<string, string> GROUP_NONE = null;
        public static readonly Pair<string, string> LEVEL_NONE = null;

        /// <summary>
        /// These objects serve only as distinct keys into _events; their reference identity is all
        /// that matters.
        /// </summary>
        private static readonly object EVENT_CURRENT_ITEM_CHANGED = new object();
        private static readonly object EVENT_NON_MDX_CONFIGURATION_CHANGED = new object();
        private static readonly object EVENT_SELECTION_CHANGED = new object();

        #endregion Constants

        #region Fields

        private Pair<string, string> _colorLevel = LEVEL_NONE;
        private Pair<string, string> _currentGroup = GROUP_NONE;
        private int _currentItem = -1;
        /// <summary>
        /// One pair per detail level, in the same order as the member columns of ItemsMemberItems.
        /// groupMemberGet uses a pair's index as the column index, and First holds the level ID.
        /// </summary>
        private List<Pair<string, string>> _detailsCaptions = new List<Pair<string, string>>(0);
        /// <summary>
        /// Holds handlers only for the events that currently have subscribers, keyed by the EVENT_
        /// objects.
        /// </summary>
        private readonly System.ComponentModel.EventHandlerList _events = new System.ComponentModel.EventHandlerList();
        private List<OlapMeasureObjectBase> _measures;
        /// <summary>
        /// When false, the on* methods skip the handlers, but the state changes they report still
        /// happen.
        /// </summary>
        private bool _raiseEvents = true;
        /// <summary>
        /// Never null, because SelectionSet substitutes a new instance for null.
        /// </summary>
        private OlapScatterSelection _selection = new OlapScatterSelection();

        #endregion Fields

        public OlapScatterFormsData(int aPagesCount, int aItemsCount)
            : base(aPagesCount, aItemsCount)
        {
        }

        #region Methods

        /// <summary>
        /// The identity of an item is the unique names of its members, one per detail column. For
        /// example, members [A].[x] and [B].[y] give {"[A].[x]", "[B].[y]"}.
        /// </summary>
        private string[] itemIDGet(int aItemID)
        {
            MemberItem[] members = ItemsMemberItems[aItemID];
            string[] res = new string[members.Length];
            for (int i = 0; i < members.Length; i++)
                res[i] = members[i].UniqueName;
            return res;
        }

        /// <summary>
        /// Returns the item's position in SelectedItems, or -1. The same position also indexes
        /// SelectionStartPageIDs and HintsLocationShift.
        /// </summary>
        private int selectedItemIndexGet(int aItemID)
        {
            if (_selection.SelectedItems.Count == 0)
                return -1;
            string[] id = itemIDGet(aItemID);
            // Joining with a newline compares the arrays by content. Equality on the arrays
            // themselves would compare only references and never match a freshly built ID.
            return _selection.SelectedItems.FindIndex(x => string.Join("\n", x) == string.Join("\n", id));
        }

        /// <summary>
        /// The member of the item on the group level: the colour level reads ColorsMemberItems,
        /// the detail levels read ItemsMemberItems.
        /// </summary>
        private MemberItem groupMemberGet(int aItemID)
        {
            string level = _selection.GroupSelectionLevelID;
            // When the group level is the colour level, the member is the item's colour parent. A
            // negative parent means the item has none, which gives null.
            if (ColorsFromLevel && _colorLevel.First == level)
                return ItemColorParent[aItemID] < 0 ? null : ColorsMemberItems[ItemColorParent[aItemID]];
            // Otherwise the level's position among the detail captions is the member's column. A
            // level found in neither place gives null, so the item belongs to no group.
            int index = _detailsCaptions.FindIndex(x => x.First == level);
            return index < 0 ? null : ItemsMemberItems[aItemID][index];
        }

        /// <summary>
        /// Raises the selection event, telling handlers whether groups changed, and then always
        /// raises the non-MDX configuration event.
        /// </summary>
        private void onSelectionChanged(bool aGroupSelectionChanged)
        {
            if (_raiseEvents && _events[EVENT_SELECTION_CHANGED] != null)
                ((EventHandlerSelectionChanged) _events[EVENT_SELECTION_CHANGED])(this, new EventArgsSelectionChanged(aGroupSelectionChanged));
            onNonMDXConfigurationChanged();
        }

        private void onNonMDXConfigurationChanged()
        {
            if (_raiseEvents && _events[EVENT_NON_MDX_CONFIGURATION_CHANGED] != null)
                ((EventHandler) _events[EVENT_NON_MDX_CONFIGURATION_CHANGED])(this, EventArgs.Empty);
        }

        private void onCurrentItemChanged()
        {
            if (_raiseEvents && _events[EVENT_CURRENT_ITEM_CHANGED] != null)
                ((EventHandler) _events[EVENT_CURRENT_ITEM_CHANGED])(this, EventArgs.Empty);
        }

        /// <summary>
        /// Restarts the trails at the current position of the selected items.
        /// </summary>
        public void ClearTrails()
        {
            // Setting each start page to the shown page makes every trail span no pages. For
            // example, items started on pages 2 and 5 while page 7 is shown both restart at 7.
            for (int i = 0; i < _selection.SelectionStartPageIDs.Count; i++)
                _selection.SelectionStartPageIDs[i] = _selection.SelectedPageID;
            onSelectionChanged(false);
        }

        /// <summary>
        /// Gives each item the colour of its member on the colour level, the same on every page.
        /// </summary>
        public void ColorsCalculate()
        {
            // Skips pages that are null and items with no colour parent, so they keep their old
            // colour. The colour depends only on the parent index, so the same member gets the
            // same colour on every page.
            for (int i = 0; i < PagesCount; i++)
            {
                if (Pages[i] == null)
                    continue;
                for (int j = 0; j < ItemsCount; j++)
                {
                    if (Pages[i][j] != null && ItemColorParent[j] >= 0)
                        Pages[i][j].Color = GradientUtils.DifferentColorGet(ItemColorParent[j]);
                }
            }
        }

        public void GroupSelect(string aLevelID, string aUniqueName)
        {
            // Groups are selected on one level at a time. Picking a group on another level drops
            // the groups chosen on the previous level.
            if (_selection.GroupSelectionLevelID != aLevelID)
            {
                _selection.SelectedGroups.Clear();
                _selection.GroupSelectionLevelID = aLevelID;
            }
            // A second add of the same name is ignored, but the event is raised either way.
            if (!_selection.SelectedGroups.Contains(aUniqueName))
                _selection.SelectedGroups.Add(aUniqueName);
            onSelectionChanged(true);
        }

        public bool GroupSelectedCheck(string aUniqueName)
        {
            return _selection.SelectedGroups.Contains(aUniqueName);
        }

        public void GroupUnselect(string aLevelID, string aUniqueName)
        {
            // Nothing happens, and no event is raised, when the level differs or the name was not
            // selected.
            if (_selection.GroupSelectionLevelID == aLevelID && _selection.SelectedGroups.Remove(aUniqueName))
                onSelectionChanged(true);
        }

        public void GroupsAllUnselect()
        {
            // Only the names are cleared; GroupSelectionLevelID is kept.
            _selection.SelectedGroups.Clear();
            onSelectionChanged(true);
        }

        public void ItemSelect(int aItemID)
        {
            // The three parallel lists grow together, so one index addresses the item, its trail
            // start page and its hint offset. A new item's trail starts on the shown page with no
            // hint shift.
            if (selectedItemIndexGet(aItemID) < 0)
            {
                _selection.SelectedItems.Add(itemIDGet(aItemID));
                _selection.SelectionStartPageIDs.Add(_selection.SelectedPageID);
                _selection.HintsLocationShift.Add(Point.Empty);
                // Records the level IDs the item IDs were built from, in column order, so the
                // stored IDs can be read against them.
                _selection.Details = _detailsCaptions.ConvertAll(x => x.First).ToArray();
            }
            // The event is raised even when the item was already selected.
            onSelectionChanged(false);
        }

        public ItemSelectionState ItemSelectionGet(int aItemID)
        {
            ItemSelectionState res = ItemSelectionState.None;
            if (selectedItemIndexGet(aItemID) >= 0)
                res |= ItemSelectionState.Selected;
            // Group membership is checked only when some group is selected. The result is a flag
            // set, so an item can be both Selected and InGroup.
            MemberItem group = _selection.SelectedGroups.Count > 0 ? groupMemberGet(aItemID) : null;
            if (group != null && _selection.SelectedGroups.Contains(group.UniqueName))
                res |= ItemSelectionState.InGroup;
            return res;
        }

        public void ItemUnselect(int aItemID)
        {
            int index = selectedItemIndexGet(aItemID);
            if (index >= 0)
            {
                // Removing at the same index from all three lists keeps them aligned.
                _selection.SelectedItems.RemoveAt(index);
                _selection.SelectionStartPageIDs.RemoveAt(index);
                _selection.HintsLocationShift.RemoveAt(index);
            }
            onSelectionChanged(false);
        }

        public void ItemsAllUnselect()
        {
            _selection.SelectedItems.Clear();
            _selection.SelectionStartPageIDs.Clear();
            _selection.HintsLocationShift.Clear();
            onSelectionChanged(false);
        }

        /// <summary>
        /// Takes the selection object over by reference, so TotalSelection hands the same object
        /// back; null starts an empty one.
        /// </summary>
        public void SelectionSet(OlapScatterSelection aSelection)
        {
            _selection = aSelection ?? new OlapScatterSelection();
            onSelectionChanged(false);
        }

        #endregion Methods

        #region Properties

        public Pair<string, string> ColorLevel
        {
            get { return _colorLevel; }
            set { _colorLevel = value; }
        }

        public Pair<string, string> CurrentGroup
        {
            get { return _currentGroup; }
            set
            {
                _currentGroup = value;
                // Unlike CurrentItem, this setter has no equality check, so assigning the same
                // group still raises the event.
                onCurrentItemChanged();
            }
        }

        /// <summary>
        /// The hovered item, or -1.
        /// </summary>
        public int CurrentItem
        {
            get { return _currentItem; }
            set
            {
                // An unchanged value returns early, so hovering over the same item again raises no
                // event.
                if (_currentItem == value)
                    return;
                _currentItem = value;
                onCurrentItemChanged();
            }
        }

        public List<Pair<string, string>> DetailsCaptions
        {
            get { return _detailsCaptions; }
            // Replacing the captions changes how groupMemberGet maps levels to member columns. No
            // event is raised.
            set { _detailsCaptions = value; }
        }

        public int DetailsLevelsCount
        {
            get { return _detailsCaptions.Count; }
        }

        public string GroupSelectionLevelID
        {
            get { return _selection.GroupSelectionLevelID; }
        }

        public List<OlapMeasureObjectBase> Measures
        {
            get { return _measures; }
            set { _measures = value; }
        }

        /// <summary>
        /// Display options are stored in the selection object, so they are saved and replaced
        /// together with it. Each change raises only the non-MDX configuration event.
        /// </summary>
        public int Opacity
        {
            get { return _selection.Opacity; }
            set
            {
                _selection.Opacity = value;
                onNonMDXConfigurationChanged();
            }
        }

        public bool RaiseEvents
        {
            get { return _raiseEvents; }
            set { _raiseEvents = value; }
        }

        public int SelectedGroupsCount
        {
            get { return _selection.SelectedGroups.Count; }
        }

        /// <summary>
        /// Selected items are drawn last: this is the draw position of the first of them, so it
        /// equals ItemsCount when none is selected.
        /// </summary>
        public int SelectedItemsStart
        {
            get
            {
                // Counts down from ItemsCount once per selected item; for example, 10 items with 3
                // selected give 7. Every check searches SelectedItems, so the cost grows with the
                // number of items times the size of the selection.
                int res = ItemsCount;
                for (int i = 0; i < ItemsCount; i++)
                {
                    if ((ItemSelectionGet(i) & ItemSelectionState.Selected) != 0)
                        res--;
                }
                return res;
            }
        }

        public bool ShowHints
        {
            get { return _selection.ShowHints; }
            set
            {
                _selection.ShowHints = value;
                onNonMDXConfigurationChanged();
            }
        }

        public bool ShowTrails
        {
            get { return _selection.ShowTrails; }
            set
            {
                _selection.ShowTrails = value;
                onNonMDXConfigurationChanged();
            }
        }

        public OlapScatterSelection TotalSelection
        {
            get { return _selection; }
        }

        public bool XLogarithmicScale
        {
            get { return _selection.XLogarithmicScale; }
            set
            {
                _selection.XLogarithmicScale = value;
                onNonMDXConfigurationChanged();
            }
        }

        public bool YLogarithmicScale
        {
            get { return _selection.YLogarithmicScale; }
            set
            {
                _selection.YLogarithmicScale = value;
                onNonMDXConfigurationChanged();
            }
        }

        #endregion Properties

        #region Events

        public event EventHandler EventCurrentItemChanged
        {
            // AddHandler combines several subscribers under the same key into one multicast
            // delegate.
            add { _events.AddHandler(EVENT_CURRENT_ITEM_CHANGED, value); }
            remove { _events.RemoveHandler(EVENT_CURRENT_ITEM_CHANGED, value); }
        }

        public event EventHandler EventNonMDXConfigurationChanged
        {
            add { _events.AddHandler(EVENT_NON_MDX_CONFIGURATION_CHANGED, value); }
            remove { _events.RemoveHandler(EVENT_NON_MDX_CONFIGURATION_CHANGED, value); }
        }

        public event EventHandlerSelectionChanged EventSelectionChanged
        {
            add { _events.AddHandler(EVENT_SELECTION_CHANGED, value); }
            remove { _events.RemoveHandler(EVENT_SELECTION_CHANGED, value); }
        }

        #endregion Events
    }
}
