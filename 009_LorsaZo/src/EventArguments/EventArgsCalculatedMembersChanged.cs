/*
 * Describes a batch of calculated member changes within one hierarchy, as a dictionary from string
 * keys to actions. Both fields are readonly, but the dictionary is stored as the same reference
 * the caller passed, so later changes to it by either side are visible to the other.
 */
using System;
using System.Collections.Generic;

namespace LorsaZo.EventArguments
{
  public class EventArgsCalculatedMembersChanged : EventArgs
  {
    #region Members
    private readonly string _HierarchyID;

    private readonly Dictionary<string, CalculatedMemberAction> _Members;
    #endregion

    #region C'Tor
    public EventArgsCalculatedMembersChanged( string aHierarchyID, Dictionary<string, CalculatedMemberAction> aMembers )
    {
      _HierarchyID = aHierarchyID;
      _Members = aMembers;
    }
    #endregion

    #region Properties
    public string HierarchyID
    {
      get { return _HierarchyID; }
    }

    public Dictionary<string, CalculatedMemberAction> Members
    {
      get { return _Members; }
    }
    #endregion
  }
}
