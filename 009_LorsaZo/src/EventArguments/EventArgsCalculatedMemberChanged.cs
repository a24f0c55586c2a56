using System;

namespace LorsaZo.EventArguments
{
  /// <summary>
  /// Describes a change to one calculated member: its ID string, an IsSet flag and the action. All
  /// three are fixed by the constructor through private setters.
  /// </summary>
  public class EventArgsCalculatedMemberChanged : EventArgs
  {
    #region Members
    private CalculatedMemberAction _Action;

    private bool _IsSet;

    private string _MemberID;
    #endregion

    #region C'Tor

    public EventArgsCalculatedMemberChanged( string aMemberID, bool aIsSet, CalculatedMemberAction aAction )
    {
      MemberID = aMemberID;
      IsSet = aIsSet;
      Action = aAction;
    }

    #endregion

    public CalculatedMemberAction Action
    {
      get { return _Action; }
      private set { _Action = value; }
    }
    public bool IsSet
    {
      get { return _IsSet; }
      private set { _IsSet = value; }
    }
    public string MemberID
    {
      get { return _MemberID; }
      private set { _MemberID = value; }
    }
  }
}
