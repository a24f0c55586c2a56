/*
 * Carries a single OLAP measure object to event handlers; it is set in the constructor and cannot
 * be replaced afterwards.
 */
using System;
using OlapFramework.Olap.Metadata;

namespace LorsaZo.EventArguments
{
  public class EventArgsMeasureDoubleClick : EventArgs
  {
    #region Members
    private OlapMeasureObjectBase _Measure;
    #endregion

    #region C'Tor

    public EventArgsMeasureDoubleClick( OlapMeasureObjectBase aMeasure )
    {
      Measure = aMeasure;
    }

    #endregion

    #region Properties
    public OlapMeasureObjectBase Measure
    {
      get { return _Measure; }
      private set { _Measure = value; }
    }
    #endregion
  }
}
