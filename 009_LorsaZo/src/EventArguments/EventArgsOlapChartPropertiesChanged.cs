/*
 * Carries one readonly flag, DataUpdate, which is set when the event is raised.
 */
using System;

namespace LorsaZo.EventArguments
{
  public class EventArgsOlapChartPropertiesChanged : EventArgs
  {
    #region Members
    private readonly bool _DataUpdate;
    #endregion

    #region C'Tor

    public EventArgsOlapChartPropertiesChanged( bool aDataUpdate )
    {
      _DataUpdate = aDataUpdate;
    }

    #endregion

    #region Properties
    public bool DataUpdate
    {
      get { return _DataUpdate; }
    }
    #endregion
  }
}
