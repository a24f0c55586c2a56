/*
 * Carries one flag telling handlers whether saving should be enabled; it is fixed by the
 * constructor.
 */
using System;

namespace LorsaZo.EventArguments
{
  public class EventArgsSaveEnable : EventArgs
  {
    #region Members

    private bool _SaveEnable;

    #endregion

    #region C'Tor

    public EventArgsSaveEnable( bool aSaveEnable )
    {
      SaveEnable = aSaveEnable;
    }

    #endregion

    public bool SaveEnable
    {
      get { return _SaveEnable; }
      private set { _SaveEnable = value; }
    }
  }
}
