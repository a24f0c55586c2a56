using System;

namespace FrameworkBase.Debug
{
  /// <summary>
  /// Base of objects that must be disposed by hand: Dispose runs the derived class's IDisposable.Dispose,
  /// and an instance finalized without it is reported to the debug output.
  /// </summary>
  public abstract class ManualDisposed
  {
    ~ManualDisposed()
    {
      System.Diagnostics.Debug.WriteLine(string.Format("ManualDisposed: an instance of {0} was not disposed.", GetType().FullName));
    }

    /// <summary>Disposes the object.</summary>
    public void Dispose()
    {
      GC.SuppressFinalize(this);
      IDisposable lDisposable = this as IDisposable;
      if (lDisposable != null) lDisposable.Dispose();
    }
  }
}
