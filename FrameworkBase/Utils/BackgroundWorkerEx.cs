using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using FrameworkBase.Exceptions;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// Runs EventDoWork on its own thread, which can be cancelled, suspended, resumed, aborted and joined.
  /// Progress is raised on the worker thread; the end of the work is posted to the thread that called
  /// Work (when it has a synchronization context) unless CompleteOnBackgroundThread is set.
  /// An exception of the work is kept and rethrown by ExceptionThrowIfAny.
  /// </summary>
  public class BackgroundWorkerEx
  {
    #region Attributes
    private Thread _Thread;
    private volatile bool _IsCancelling;
    private object _Result;
    private Exception _Exception;
    private bool _CompleteOnBackgroundThread;
    private readonly ManualResetEvent _FinishedEvent = new ManualResetEvent(false);
    private readonly ManualResetEvent _ResumeEvent = new ManualResetEvent(true);
    #endregion Attributes

    #region Events
    public event DoWorkEventHandlerEx EventDoWork;
    public event ProgressChangedEventHandlerEx EventProgressChanged;
    public event RunWorkerCompletedEventHandlerEx EventWorkCompleted;
    #endregion Events

    #region Constructors
    public BackgroundWorkerEx() { }

    public BackgroundWorkerEx(DoWorkEventHandlerEx aDoWork, bool aStart) : this(aDoWork, aStart, null) { }

    /// <summary>Registers the work and, when aStart is true, starts it at once with the argument.</summary>
    public BackgroundWorkerEx(DoWorkEventHandlerEx aDoWork, bool aStart, object aArgument)
    {
      EventDoWork += aDoWork;
      if (aStart) Work(aArgument);
    }
    #endregion Constructors

    #region Properties
    /// <summary>Set once the work has ended (normally, by exception, cancel or abort).</summary>
    public WaitHandle SyncRoot { get { return _FinishedEvent; } }

    public bool IsCancelling { get { return _IsCancelling; } }

    /// <summary>The DoWorkEventArgs.Result of the work.</summary>
    public object Result { get { return _Result; } }

    /// <summary>True raises EventWorkCompleted on the worker thread.</summary>
    public bool CompleteOnBackgroundThread { get { return _CompleteOnBackgroundThread; } set { _CompleteOnBackgroundThread = value; } }
    #endregion Properties

    #region Methods
    public void Work() { Work(null); }

    /// <summary>Starts the work on a new background thread.</summary>
    public void Work(object aArgument)
    {
      SynchronizationContext lContext = _CompleteOnBackgroundThread ? null : SynchronizationContext.Current;
      _IsCancelling = false;
      _Exception = null;
      _FinishedEvent.Reset();
      _Thread = new Thread(() => ThreadProc(aArgument, lContext));
      _Thread.IsBackground = true;
      _Thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
      _Thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
      _Thread.Start();
    }

    private void ThreadProc(object aArgument, SynchronizationContext aContext)
    {
      DoWorkEventArgs lArgs = new DoWorkEventArgs(aArgument);
      RunWorkerCompletedEventArgs lCompletedArgs = null;
      try
      {
        if (EventDoWork != null) EventDoWork(this, lArgs);
        _Result = lArgs.Result;
        lCompletedArgs = new RunWorkerCompletedEventArgs(_Result, null, lArgs.Cancel || _IsCancelling);
      }
      catch (ThreadAbortException)
      {
        lCompletedArgs = new RunWorkerCompletedEventArgs(null, null, true);
      }
      catch (Exception e)
      {
        _Exception = e;
        lCompletedArgs = new RunWorkerCompletedEventArgs(null, e, false);
      }
      finally
      {
        _FinishedEvent.Set();
        if (EventWorkCompleted != null && lCompletedArgs != null)
        {
          if (aContext != null) aContext.Post(delegate { EventWorkCompleted(this, lCompletedArgs); }, null);
          else EventWorkCompleted(this, lCompletedArgs);
        }
      }
    }

    /// <summary>Asks the work to stop: IsCancelling becomes true.</summary>
    public void Cancel()
    {
      _IsCancelling = true;
      _ResumeEvent.Set();
    }

    /// <summary>Cancels and aborts the worker thread.</summary>
    public void Abort()
    {
      Cancel();
      Thread lThread = _Thread;
      if (lThread != null && lThread.IsAlive && lThread != Thread.CurrentThread)
        lThread.Abort();
    }

    /// <summary>Makes the work wait at its next CurrentThreadSuspendIfWorkSuspended.</summary>
    public void Suspend() { _ResumeEvent.Reset(); }

    public void Resume() { _ResumeEvent.Set(); }

    /// <summary>Called by the work: waits while the work is suspended.</summary>
    public void CurrentThreadSuspendIfWorkSuspended() { _ResumeEvent.WaitOne(); }

    /// <summary>Reports progress; the handlers run on the calling (worker) thread.</summary>
    public void ProgressReport(int aPercentProgress, object aUserState) { ProgressReport(aPercentProgress, aUserState, true); }

    /// <summary>Reports progress; aSynchronous false raises the event on a thread-pool thread.</summary>
    public void ProgressReport(int aPercentProgress, object aUserState, bool aSynchronous)
    {
      ProgressChangedEventHandlerEx lHandler = EventProgressChanged;
      if (lHandler == null) return;
      ProgressChangedEventArgs lArgs = new ProgressChangedEventArgs(aPercentProgress, aUserState);
      if (aSynchronous) lHandler(this, lArgs);
      else ThreadPool.QueueUserWorkItem(delegate { lHandler(this, lArgs); });
    }

    /// <summary>Waits for the end of the work.</summary>
    public void Join() { Join(null, false); }

    /// <summary>Waits at most aTimeout; returns whether the work has ended.</summary>
    public bool Join(TimeSpan aTimeout) { return Join((TimeSpan?)aTimeout, false); }

    /// <summary>Waits at most aTimeout (null: no limit); aDoEvents keeps the caller's message loop running meanwhile.</summary>
    public bool Join(TimeSpan? aTimeout, bool aDoEvents)
    {
      Thread lThread = _Thread;
      if (lThread == null) return true;
      DateTime lEnd = aTimeout.HasValue ? DateTime.Now + aTimeout.Value : DateTime.MaxValue;
      while (!lThread.Join(aDoEvents ? 50 : (int)Math.Min(int.MaxValue, Math.Max(0, (lEnd - DateTime.Now).TotalMilliseconds))))
      {
        if (DateTime.Now >= lEnd) return false;
        if (aDoEvents) Application.DoEvents();
      }
      return true;
    }

    /// <summary>Rethrows, wrapped in ExceptionInAnotherThread, an exception raised by the work.</summary>
    public void ExceptionThrowIfAny()
    {
      if (_Exception != null) throw new ExceptionInAnotherThread(_Exception);
    }
    #endregion Methods
  }
}
