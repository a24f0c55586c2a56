using System.ComponentModel;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// End of the work of a BackgroundWorkerEx (result, cancellation or exception).
  /// </summary>
  public delegate void RunWorkerCompletedEventHandlerEx(BackgroundWorkerEx aSender, RunWorkerCompletedEventArgs aEventArgs);
}
