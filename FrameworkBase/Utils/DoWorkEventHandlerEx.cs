using System.ComponentModel;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// The work of a BackgroundWorkerEx; runs on the worker thread.
  /// </summary>
  public delegate void DoWorkEventHandlerEx(BackgroundWorkerEx aSender, DoWorkEventArgs aEventArgs);
}
