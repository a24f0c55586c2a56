/*
 * Bundles the inputs of a member search for event handlers: the selector hierarchy, a node-check
 * flag, the selected IDs, filter strings, a search mode and an approximate-match flag. All values
 * are set once by the constructor and have private setters. The lists are stored as the references
 * passed in, not copied, so changes the sender makes later are visible to handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LorsaZo.Olap.Selector;
using OlapFramework;
using OlapFormsFramework.Windows.Forms.Editors;

namespace LorsaZo.EventArguments
{
  public class EventArgsSearchApply : EventArgs
  {
    #region Members

    private SelectorHierarchyObject _Hierarchy;

    private bool _NodesCheck;

    /// <summary>
    /// Non-generic list, so this class does not fix the type of its elements.
    /// </summary>
    private IList _SelectedIDs;

    /// <summary>
    /// The filter strings, in the order the caller supplied them.
    /// </summary>
    private List<string> _Filters;

    private MembersSearchMode _SearchMode;

    private bool _AproximateMode;

    #endregion

    #region C'Tor

    /// <summary>
    /// Arguments are stored as given, so any of them may be null and this class does not check
    /// that.
    /// </summary>
    public EventArgsSearchApply( SelectorHierarchyObject aHierarchy, bool aNodesCheck, IList aSelectedIDs, List<string> aFilters, MembersSearchMode aSearchMode, bool aAproximateMode )
    {
      Hierarchy = aHierarchy;
      NodesCheck = aNodesCheck;
      SelectedIDs = aSelectedIDs;
      Filters = aFilters;
      SearchMode = aSearchMode;
      AproximateMode = aAproximateMode;
    }

    #endregion

    public SelectorHierarchyObject Hierarchy
    {
      get { return _Hierarchy; }
      private set { _Hierarchy = value; }
    }
    public bool NodesCheck
    {
      get { return _NodesCheck; }
      private set { _NodesCheck = value; }
    }
    public IList SelectedIDs
    {
      get { return _SelectedIDs; }
      private set { _SelectedIDs = value; }
    }
    public List<string> Filters
    {
      get { return _Filters; }
      private set { _Filters = value; }
    }
    public MembersSearchMode SearchMode
    {
      get { return _SearchMode; }
      private set { _SearchMode = value; }
    }
    public bool AproximateMode
    {
      get { return _AproximateMode; }
      private set { _AproximateMode = value; }
    }
  }
}
