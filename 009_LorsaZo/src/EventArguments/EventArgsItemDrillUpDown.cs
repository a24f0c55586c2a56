/*
 * Carries a member ID with a direction flag, where true means drill up and false means drill down.
 * Both values are readonly after construction.
 */
using System;

namespace LorsaZo.EventArguments
{
  public class EventArgsItemDrillUpDown : EventArgs
  {
    #region Members
    private readonly bool _IsDrillUp;

    private readonly string _MemberID;
    #endregion

    #region C'Tor
    public EventArgsItemDrillUpDown( bool aIsDrillUp, string aMemberID )
    {
      _IsDrillUp = aIsDrillUp;
      _MemberID = aMemberID;
    }
    #endregion

    #region Properties
    public bool IsDrillUp
    {
      get { return _IsDrillUp; }
    }

    public string MemberID
    {
      get { return _MemberID; }
    }
    #endregion
  }
}
