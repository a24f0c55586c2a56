namespace FrameworkBase.Utils
{
  /// <summary>
  /// Windows versions, in release order.
  /// </summary>
  public enum OSVersion
  {
    osUnknown,
    osWinNT4,
    osWin2000,
    osWinXP,
    osWin2003,
    osWinVista,
    osWin7,
    osWin8,
    osWin10
  }
}
