/*
 * Runs an action's work on a background thread and lets callers wait for it, inspect it or cancel
 * it. Execute resets a manual-reset event, marks the action running and starts a thread that calls
 * the subclass's ExecuteImplementation. That thread records success or failure, keeps any
 * exception, then signals the event. WaitForFinish blocks on that event, while Cancel interrupts a
 * running thread, lets the subclass react and also signals the event.
 */
using System;
using System.Xml.Serialization;
using System.Threading;

using FrameworkBase.Data;


namespace OlapFramework.Olap.DataPortal
{
    [Serializable]
    public abstract class ActionBase : XmlSerializableBase
    {
        #region Private Fields
        private    string _Database = null;
        /// <summary>
        /// The event and thread are left out of both binary and XML serialization; the
        /// ExecutionEvent getter creates a new event when the field is null.
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        private    ManualResetEvent _ExecutionEvent = null;
        [NonSerialized]
        [XmlIgnore]
        private    Thread _executionThread = null;
        /// <summary>
        /// Holds the exception thrown by ExecuteImplementation, and Execute clears it at the start
        /// of each run.
        /// </summary>
        private    Exception _executionThreadException = null;
        private    ActionStatus _Status;
        private    ExecutionStatus _ExecutionStatus = ExecutionStatus.esUnknown;
        private    Guid _ExecutorID;
        private readonly OlapConnectionInfo _ConnectionInfo;
        public UrlBuilder UrlBuilder;
        #endregion

        #region Constructor & Destructor
        protected ActionBase(OlapConnectionInfo aConnectionInfo)
        {
            _ConnectionInfo = aConnectionInfo;
        }

        protected ActionBase(OlapConnectionInfo aConnectionInfo, string aDatabase):this(aConnectionInfo)
        {
            _Database = aDatabase;
        }

        protected ActionBase(string aServer, ASServerVersion aServerVersion)
            : this(aServer, aServerVersion, null)
        { }
		
        /// <summary>
        /// A null access info is replaced by a default ASAccessInfo, so the connection info never
        /// holds null access data.
        /// </summary>
        protected ActionBase(string aServer, ASServerVersion aServerVersion, ASAccessInfo aAccessInfo)
        {
            _ConnectionInfo = new OlapConnectionInfo(new ASServerInfo( aServer, aServerVersion ), aAccessInfo ?? new ASAccessInfo());            
        }

        protected ActionBase(string aServer, ASServerVersion aServerVersion, string aDatabase, ASAccessInfo aAccessInfo)
            : this(aServer, aServerVersion, aAccessInfo)
        {
            _Database = aDatabase;
        }
        #endregion

        #region Properties
        public string Database
        {
            get { return _Database; }
        }

        public ActionStatus Status
        {
            get { return _Status; }
        }

        public ManualResetEvent ExecutionEvent
        {
            get
            {
                // Created unsignalled on first use, so waiters block until the worker thread or
                // Cancel sets it.
                if (_ExecutionEvent == null)
                    _ExecutionEvent = new ManualResetEvent(false);
                return _ExecutionEvent;
            }
        }

        public ExecutionStatus ExecutionStatus
        {
            get { return _ExecutionStatus; }
            protected set { _ExecutionStatus = value; }
        }

        public Exception ExecutionThreadException
        {
            get { return _executionThreadException; }
        }

        public Guid ExecutorID { get { return _ExecutorID; } set { _ExecutorID = value; } }
        #endregion
        protected abstract void ExecuteImplementation(OlapExecutionContext aContext);
        protected virtual void CancelImplementation(OlapExecutionContext aContext) { }
        public virtual void LocalPreExecute() { }
        public virtual void LocalPostExecute() { }
        public virtual void WebPreExecute() { }
        public virtual void WebPostExecute() { }

        public void Cancel()
        {
            try
            {
                // Only a running action touches the thread; otherwise the finally block still
                // marks the action canceled and releases waiters.
                if (_Status == ActionStatus.asRunning)
                {
                    // The worker is suspended while CancelImplementation runs, then resumed and
                    // given 100 ms to exit before it is aborted.
                    _executionThread.Suspend();
                    CancelImplementation(OlapExecutionContext.Current);
                    _executionThread.Resume();
                    if (!_executionThread.Join(100)) _executionThread.Abort();
                }
            }
            finally
            {
                // Runs even if the steps above throw, so a caller blocked in WaitForFinish is
                // released after Cancel.
                _Status = ActionStatus.asCanceled;
                ExecutionEvent.Set();
            }
        }

        public void Execute()
        {
            _executionThreadException = null;
            // Reset before the thread starts, so a wait issued after this call cannot return on
            // the previous run's signal.
            ExecutionEvent.Reset();
            _Status = ActionStatus.asRunning;
            _executionThread = new Thread(new ThreadStart(delegate
                {
                    try
                    {
                        try
                        {
                            // Exceptions are caught inside the thread rather than escaping it;
                            // callers read Status and ExecutionThreadException after waiting.
                            ExecuteImplementation(OlapExecutionContext.Current);
                            _Status = ActionStatus.asSuccessed;
                        }
                        catch (Exception ex)
                        {
                            _Status = ActionStatus.asFailed;
                            _executionThreadException = ex;
                        }
                    }
                    finally
                    {
                        try
                        {
                            // Any error raised while signalling is swallowed so it never escapes
                            // the worker thread.
                            ExecutionEvent.Set();
                        }
                        catch (WaitHandleCannotBeOpenedException)
                        { }
                        catch (Exception)
                        { }                        
                    }
                }));
            _executionThread.Start();
        }

        public OlapConnectionInfo OlapConnectionInfoGet()
        {
            return this._ConnectionInfo;
        }

        public void WaitForFinish()
        {
            // Returns once the event is set by completion, failure or Cancel; if neither Execute
            // nor Cancel has run, it blocks indefinitely.
            ExecutionEvent.WaitOne();
        }
    }
}
