/*
 * Carries a button control and an Apply flag to event handlers. Both are set in the constructor
 * and have private setters, so handlers can read them but not change them.
 */
using System;

namespace LorsaZo.EventArguments
{
  public class EventArgsAcceptButtonChange : EventArgs
  {
    #region Members

    private System.Windows.Forms.IButtonControl _AcceptButton;

    private bool _Apply;

    #endregion

    #region C'Tor

    public EventArgsAcceptButtonChange( System.Windows.Forms.IButtonControl aAcceptButton, bool aApply )
    {
      AcceptButton = aAcceptButton;
      Apply = aApply;
    }

    #endregion

    public System.Windows.Forms.IButtonControl AcceptButton
    {
      get { return _AcceptButton; }
      private set { _AcceptButton = value; }
    }
    public bool Apply
    {
      get { return _Apply; }
      private set { _Apply = value; }
    }

  }
}
