using System.ComponentModel;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// Progress reported by the work of a BackgroundWorkerEx.
  /// </summary>
  public delegate void ProgressChangedEventHandlerEx(BackgroundWorkerEx aSender, ProgressChangedEventArgs aEventArgs);
}
