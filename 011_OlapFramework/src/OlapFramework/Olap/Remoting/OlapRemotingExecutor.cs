/*
 * Runs OLAP work for one connection, either in its own remoting process or in process.
 * InitializeMD sets up an ADOMD connection, plus an OLE DB connection when a provider is
 * installed, and records the server version. InitializeSecurity instead connects a DSO or AMO
 * server session. Both start a thread-pool timer that kills the executor once it has been idle or
 * working too long. Actions run in two calls: ActionExecuteQueue reconnects and starts the action,
 * and ActionExecuteEnd waits for it and reports the outcome. The shared connection string has its
 * Catalog overwritten by each reconnect, so later rebuilt strings carry the last requested
 * database.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Serialization.Formatters;
using System.Security;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Xml;
using DSO;
using FrameworkBase.Exceptions;
using FrameworkBase.Log;
using FrameworkBase.Utils;
using Microsoft.AnalysisServices;
using OlapFramework.AdomdClient;
using OlapFramework.Business;
using OlapFramework.Data;
using OlapFramework.Exceptions;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap.DataPortal.Results;
using OlapFramework.Olap.LocalCubes.Generation;
using OlapFramework.Olap.LocalCubes.Generation.Configuration;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.MDX.TreeMap;
using Connection=OlapFramework.AdomdClient.AdomdConnection;

namespace OlapFramework.Olap.Remoting
{
  [Serializable]
  public partial class OlapRemotingExecutor : MarshalByRefObject, IDisposable
  {
    #region Class Variables

    /// <summary>
    /// Starts as the provider passed to InitializeMD. SetServerVersion replaces it with the name of
    /// OleDbProvider.CurrentProvider whenever one is set, and otherwise keeps it.
    /// </summary>
    private string _provider;
    private Microsoft.AnalysisServices.Server _amoServer;
    private ServerClass _dsoServer;
    private Connection _connectionAdoMd;
    private OleDbConnection _connectionOleDb;
    private OlapConnectionType _connectionType = OlapConnectionType.octAS;
    /// <summary>
    /// Major server version: 8 for as2000, 10 for as2005, otherwise read from the server or the
    /// chosen provider.
    /// </summary>
    private int _SurposedServerVersion;
    /// <summary>
    /// Shared by both reconnect methods, which write each request's database into Catalog before
    /// rebuilding the ADOMD or OLE DB connection string from it.
    /// </summary>
    private ConnectionString _connectionString;
    /// <summary>
    /// Key range results of the last InitializeKeyRangeInfos. This is null when that call found no
    /// sets or failed.
    /// </summary>
    private Dictionary<string, KeyRangeInfo> _keyRangeInfos;
    /// <summary>
    /// Set by _ThreadCallback only after _threadResult has been stored, so a waiter that wakes on
    /// it can read the result.
    /// </summary>
    private readonly ManualResetEvent _eventFinish = new ManualResetEvent(false);
    private ThreadResultDownload _threadResult;
    private OlapDataPortalParameterPage _parameter;
    private MDXStatisticsClass _statistics;
    private bool _connectionCloseOnQueryEnd;
    
    /// <summary>
    /// Started by ActionExecuteQueue and awaited by ActionExecuteEnd, so those two calls must come
    /// in that order on the same executor.
    /// </summary>
    private ActionBase _CurrentAction;

    #endregion

    #region Control Variables

    /// <summary>
    /// Timeouts and interval are in seconds. SetTimeouts multiplies the interval by 1000, and the
    /// cleanse callback compares against TotalSeconds.
    /// </summary>
    private int _timeoutIdle;
    private int _timeoutWorking;
    private int _cleanseInterval;
    private int _timeoutDrillthrough;
    /// <summary>
    /// When true, Kill ends the whole current process instead of only disposing connections.
    /// </summary>
    private bool _useRemoting;
    private bool _usedNow;
    /// <summary>
    /// Together with _usedNow, this is read by the cleanse callback. MarkUsed and MarkUnused both
    /// reset it.
    /// </summary>
    private DateTime _lastUsed = DateTime.Now;
    /// <summary>
    /// Handle of the repeating cleanse wait, unregistered in the finalizer.
    /// </summary>
    private RegisteredWaitHandle _cleanseThread;

    #endregion

    #region Public methods

    /// <summary>
    /// Security actions skip ReconnectMD because an executor set up by InitializeSecurity has no
    /// ADOMD connection to reopen. Any other action first gets its database opened or switched.
    /// Exceptions propagate unchanged.
    /// </summary>
    public void ActionExecuteQueue(ref OlapDataPortalParameterAction aParameter)
    {
      try
      {
        if (!aParameter.IsSecurity)
        {
          ReconnectMD(aParameter);
        }
        _CurrentAction = aParameter.Action;
        _CurrentAction.Execute();
      }
      catch (Exception)
      {
        // Handed to the caller, which returns it inside the queue result.
        throw;
      }
    }

    /// <summary>
    /// Waits for the queued action and never throws. An exception recorded on the action's
    /// execution thread is wrapped in ExceptionFramework, and that or any other failure is put into
    /// the result. If no action was queued, the null _CurrentAction also ends up in the result as
    /// an exception.
    /// </summary>
    public OlapDataPortalResultAction ActionExecuteEnd(ref OlapDataPortalParameterAction aParameter)
    {
      try
      {
        _CurrentAction.WaitForFinish();

        if (_CurrentAction.ExecutionThreadException != null)
        {
          throw new ExceptionFramework(_CurrentAction.ExecutionThreadException.Message, _CurrentAction.ExecutionThreadException);
        }

        return new OlapDataPortalResultAction();
      }
      catch (Exception exception)
      {
        return new OlapDataPortalResultAction { Exception = exception };
      }
      finally
      {
        // Runs on success and failure alike, so the by-ref parameter always hands the caller back
        // the action with its final state.
        aParameter.Action = _CurrentAction;
      }
    }

    /// <summary>
    /// After this, CurrentActionCancel and ActionExecuteEnd have no action to work on until the
    /// next ActionExecuteQueue.
    /// </summary>
    public void ClearAction()
    {
      _CurrentAction = null;
    }

    public ActionBase CurrentAction
    {
      get
      {
        return _CurrentAction;
      }
    }

    /// <summary>
    /// Goes through the property, so with no current action this throws a NullReferenceException.
    /// </summary>
    public void CurrentActionCancel()
    {
      CurrentAction.Cancel();
    }

    #endregion

    #region Constructor and Destructor

    private void SetTimeouts(int aTimeoutDrillthrough, int aTimeoutIdle, int aTimeoutWorking, int aCleanseInterval, bool aUseRemoting)
    {
      _timeoutDrillthrough = aTimeoutDrillthrough;
      _timeoutIdle = aTimeoutIdle;
      _timeoutWorking = aTimeoutWorking;
      _cleanseInterval = aCleanseInterval;
      _useRemoting = aUseRemoting;
      // The event is never signalled, so the callback runs only on timeout, repeating every
      // interval because executeOnlyOnce is false. For example, an interval of 60 waits 60000 ms
      // between ticks.
      _cleanseThread = ThreadPool.RegisterWaitForSingleObject(new ManualResetEvent(false), _CleanseTimerCallback, null, _cleanseInterval * 1000, false);
    }

    /// <summary>
    /// If the connection is open, it switches database only when the request names a non-empty one
    /// that differs from the current catalog. If it is closed, it rewrites the connection string
    /// with the requested catalog, even an empty one, when that differs, and then opens it.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ReconnectMD(OlapDataPortalParameterBase aParameter)
    {
      if (_connectionAdoMd.State == ConnectionState.Open)
      {
        if (!string.Equals(_connectionAdoMd.CatalogConnectionStringProperty, aParameter.Database) && !string.IsNullOrEmpty(aParameter.Database))
        {
          // The assignment inside the call also stores the new catalog in _connectionString, so a
          // later reopen from the rebuilt string stays on the same database.
          _connectionAdoMd.ChangeDatabase(_connectionString.Catalog = aParameter.Database);
        }
      }
      else
      {
        if (!string.Equals(_connectionAdoMd.CatalogConnectionStringProperty, aParameter.Database))
        {
          _connectionString.Catalog = aParameter.Database;
          _connectionAdoMd.ConnectionString = _connectionString.ToString();
        }
        _connectionAdoMd.Open();
      }
    }

    /// <summary>
    /// Same rules as ReconnectMD for the OLE DB connection, comparing against its Database. The
    /// rebuilt string gets the provider and timeout keys from ProcessedConnectionStringOleDB.
    /// </summary>
    private void ReconnectOleDbAndAdomd(OlapDataPortalParameterBase aParameter)
    {
      if (_connectionOleDb.State == ConnectionState.Open)
      {
        if (!string.Equals(_connectionOleDb.Database, aParameter.Database) && !string.IsNullOrEmpty(aParameter.Database))
        {
          _connectionOleDb.ChangeDatabase(_connectionString.Catalog = aParameter.Database);
        }
      }
      else
      {
        if (!string.Equals(_connectionOleDb.Database, aParameter.Database))
        {
          _connectionString.Catalog = aParameter.Database;
          _connectionOleDb.ConnectionString = ProcessedConnectionStringOleDB(_connectionString, _provider);
        }
        OpenOleDb();
      }
    }

    /// <summary>
    /// Publishes the version name as the process variable BAT_SERVER_VERSION. An empty name is
    /// skipped, and a SecurityException is swallowed so lacking permission never stops
    /// initialization.
    /// </summary>
    private void SetServerVersionToExecutionVariables(string aVersion)
    {
      try
      {
        if (!string.IsNullOrEmpty(aVersion))
        {
          Environment.SetEnvironmentVariable("BAT_SERVER_VERSION", aVersion, EnvironmentVariableTarget.Process);
        }
      }
      catch (SecurityException)
      {
      }
    }

    /// <summary>
    /// Wraps any open failure together with the connection string, with its password values masked
    /// by PasswordsMask.
    /// </summary>
    private void OpenOleDb()
    {
      try
      {
        _connectionOleDb.Open();
      }
      catch (Exception exception)
      {
        string message = string.Format("Failed to open OleDb Connection with ConnectioString={0}", PasswordsMask(_connectionOleDb.ConnectionString));
        throw new ExceptionOlapDataPortalExecutor(message, exception);
      }
    }

    /// <summary>
    /// Appends PROVIDER only when the string has no provider key, matching case-insensitively, so
    /// an explicit provider wins. A zero connect timeout is always appended; for OLE DB connections
    /// zero means no time limit on opening.
    /// </summary>
    private static string ProcessedConnectionStringOleDB(ConnectionString aConnectionString, string aProvider)
    {
      string result = aConnectionString.ToString();
      if (!result.ToLower().Contains("provider="))
      {
        result = StringUtils.StringSuffixForce(result, ";") + "PROVIDER=" + aProvider;
      }
      result = StringUtils.StringSuffixForce(result, ";") + string.Format("Connect Timeout={0};", 0);
      return result;
    }

    /// <summary>
    /// Hides the values of the password keys for traces and messages: "User Id=me;Password=secret"
    /// gives "User Id=me;Password=*****".
    /// </summary>
    private static string PasswordsMask(string aConnectionString)
    {
      // Every occurrence is masked, and spaces before '=' are kept in the group. For example,
      // "Password = abc;X=1" becomes "Password =*****;X=1".
      return Regex.Replace(aConnectionString, @"(password\s*=)[^;]*", "$1*****", RegexOptions.IgnoreCase);
    }

    /// <summary>
    /// Chooses the OLE DB provider and records the major version. as2000 and as2005 map to fixed
    /// versions 8 and 10. For an unknown version, MSOLAP.4 opens the ADOMD connection to ask the
    /// server, and any other provider is looked up by name. Any other enum value leaves both
    /// provider and version untouched.
    /// </summary>
    private void SetServerVersion(ASServerVersion aVersion)
    {
      Version v;
      switch (aVersion)
      {
        case ASServerVersion.as2000:
          // The assignment both stores 8 and passes it to CurrentProviderSet.
          OleDbProvider.CurrentProviderSet(_SurposedServerVersion = 8);
          _provider = OleDbProvider.CurrentProvider?.Name ?? _provider;
          break;
        case ASServerVersion.as2005:
          OleDbProvider.CurrentProviderSet(_SurposedServerVersion = 10);
          _provider = OleDbProvider.CurrentProvider?.Name ?? _provider;
          break;
        case ASServerVersion.asUnknown:
          if (_provider == "MSOLAP.4")
          {
            // The connection is opened here only to read the server version. The finally
            // block leaves it closed whether or not that succeeds.
            try
            {
              _connectionAdoMd.Open();
              // A server version string such as "9.0.1399" gives Major 9, and the full Version is
              // also used to pick the provider.
              v = new Version(_connectionAdoMd.ServerVersion);
              _SurposedServerVersion = v.Major;
              OleDbProvider.CurrentProviderSet(v);
            }
            finally
            {
              if (_connectionAdoMd != null)
              {
                _connectionAdoMd.Close();
              }
            }
          }
          else
          {
            // If no provider matches this name, _SurposedServerVersion keeps its previous value
            // and _provider stays as given.
            OleDbProvider.CurrentProviderSet(_provider);
            if (OleDbProvider.CurrentProvider != null)
            {
              _SurposedServerVersion = OleDbProvider.CurrentProvider.Version.Major;
            }
          }
          _provider = OleDbProvider.CurrentProvider?.Name ?? _provider;
          break;
      }
    }

    /// <summary>
    /// MarkUsed and MarkUnused both restart the idle clock and differ only in _usedNow, which
    /// decides whether the idle timeout applies.
    /// </summary>
    private void MarkUsed()
    {
      _usedNow = true;
      _lastUsed = DateTime.Now;
    }

    private void MarkUnused()
    {
      _usedNow = false;
      _lastUsed = DateTime.Now;
    }

    /// <summary>
    /// Runs on a thread-pool thread at each tick. The state and timed-out arguments are not used.
    /// </summary>
    private void _CleanseTimerCallback(object aState, bool aTimedOut)
    {
      double idleSeconds = SecondsSinceLastUsed();
      // One cleanse interval is added because a tick can come up to one interval late. For
      // example, with idle 300 and interval 60, an executor not in use is killed once more than
      // 360 seconds have passed since the last MarkUsed or MarkUnused.
      if (!_usedNow && idleSeconds > _timeoutIdle + _cleanseInterval)
      {
        // Returning here keeps a single tick from calling Kill twice.
        Kill();
        return;
      }
      // In use or not, an executor is killed once the working timeout has passed since the last
      // MarkUsed or MarkUnused, so a request that hangs is ended too.
      if (SecondsSinceLastUsed() > _timeoutWorking + _cleanseInterval)
      {
        // For example, with a working timeout of 600 and an interval of 60, even an executor in
        // use is killed after 660 seconds without a mark.
        Kill();
      }
    }

    private double SecondsSinceLastUsed()
    {
      return (DateTime.Now - _lastUsed).TotalSeconds;
    }

    /// <summary>
    /// Runs in order: store settings, start the cleanse timer, create the ADOMD connection without
    /// opening it, create the OLE DB connection only when a provider exists, resolve the version,
    /// then publish the connection. The ADOMD connection is left closed, even after
    /// SetServerVersion may briefly open it, until ReconnectMD opens it for a request.
    /// </summary>
    public void InitializeMD(ConnectionString aConnectionString, OlapConnectionInfo aConnectionInfo, string aProvider, int aTimeoutDrillthrough, int aTimeoutIdle, int aTimeoutWorking, int aCleanseInterval, bool aUseRemoting)
    {
      _connectionString = aConnectionString;
      _connectionType = aConnectionInfo.Type;
      _provider = aProvider;

      ASServerVersion version = aConnectionInfo.ServerVersion;

      Tracer.EnterMethod("OlapRemotingExecutor.InitializeMD");
      Tracer.Write(TraceLevel.Verbose, "OlapRemotingExecutor.InitializeMD", "Before Initialize");

      SetTimeouts(aTimeoutDrillthrough, aTimeoutIdle, aTimeoutWorking, aCleanseInterval, aUseRemoting);

      Tracer.Write(TraceLevel.Verbose, "OlapRemotingExecutor.InitializeMD", string.Format("Before creating new AdoMd connection. Connection string : {0}", PasswordsMask(aConnectionString.ToString())));

      _connectionAdoMd = new Connection(aConnectionString.ToString());

      // Built from the same connection string, with the provider added when absent.
      string strAS2005ConnectionString = ProcessedConnectionStringOleDB(aConnectionString, aProvider);

      Tracer.Write(TraceLevel.Verbose, "OlapRemotingExecutor.InitializeMD", string.Format("Before creating new OleDb connection. Connection string : {0}", PasswordsMask(strAS2005ConnectionString)));

      // Without an installed MSOLAP provider (Mono has no OLE DB at all) the ADOMD connection serves alone.
      if (OleDbProvider.NewestProvider != null)
        _connectionOleDb = new OleDbConnection(strAS2005ConnectionString);

      // Resolve the local cube version first
      if (_connectionType == OlapConnectionType.octLocalCube && version == ASServerVersion.asUnknown)
      {
        // Resolved before SetServerVersion so that a local cube of unknown version still gets a
        // provider chosen for its real version.
        version = GetLocalCubeVersion(aConnectionInfo.LocalCubeInfo.Path);
      }
      SetServerVersion(version);

      // Stores the enum member name, such as "as2005", after any local cube resolution.
      SetServerVersionToExecutionVariables(Enum.GetName(typeof(ASServerVersion), version));

      // Makes this connection reachable by other code through the current execution context.
      OlapExecutionContext.Current.AdomdConnection = _connectionAdoMd;

      Tracer.ExitMethod("OlapRemotingExecutor.InitializeMD");
    }

    /// <summary>
    /// For an as2000 server, it connects a DSO session by server name. For anything else, it
    /// connects AMO with the full connection string and publishes it to the execution context. Any
    /// failure here is rethrown as ExceptionAMODSO. No ADOMD or OLE DB connection is created.
    /// </summary>
    public void InitializeSecurity(ConnectionString aConnectionString, OlapConnectionInfo aConnectionInfo, int aTimeoutDrillthrough, int aTimeoutIdle, int aTimeoutWorking, int aCleanseInterval, bool aUseRemoting)
    {
      ASServerInfo info = aConnectionInfo.ServerInfo;

      Tracer.EnterMethod("OlapRemotingExecutor.InitializeSecurity");

      SetTimeouts(aTimeoutDrillthrough, aTimeoutIdle, aTimeoutWorking, aCleanseInterval, aUseRemoting);
      try
      {
        if (info.ServerVersion == ASServerVersion.as2000)
        {
          Tracer.Write(TraceLevel.Verbose, "OlapRemotingExecutor.InitializeSecurity", "Before creating _dsoServer");

          _dsoServer = new ServerClass();

          Tracer.Write(TraceLevel.Verbose, "OlapRemotingExecutor.InitializeSecurity", "Before connect");

          _dsoServer.Connect(info.Server);

          Tracer.Write(TraceLevel.Verbose, "OlapRemotingExecutor.InitializeSecurity", "After connect");
        }
        else
        {
          Tracer.Write(TraceLevel.Verbose, "OlapRemotingExecutor.InitializeSecurity", "Before creating _amoServer");

          _amoServer = new Microsoft.AnalysisServices.Server();

          Tracer.Write(TraceLevel.Verbose, "OlapRemotingExecutor.InitializeSecurity", "Before connect");

          _amoServer.Connect(aConnectionString.ToString());

          Tracer.Write(TraceLevel.Verbose, "OlapRemotingExecutor.InitializeSecurity", "After connect");

          OlapExecutionContext.Current.AMOServer = _amoServer;

          // Static flag, so it holds for the whole process from here on.
          StructureObjectBase.CanExecuteLocally = true;
        }
        SetServerVersionToExecutionVariables(Enum.GetName(typeof(ASServerVersion), info.ServerVersion));

        Tracer.ExitMethod("OlapRemotingExecutor.InitializeSecurity");
      }
      catch (Exception exception)
      {
        throw new ExceptionAMODSO("Couldn't connect to server", exception);
      }
    }

    /// <summary>
    /// Releases each connection or server session that was created. Which ones exist depends on
    /// whether InitializeMD or InitializeSecurity ran.
    /// </summary>
    public void Dispose()
    {
      Tracer.EnterMethod("OlapRemotingExecutor.Dispose");
      if (_connectionAdoMd != null)
      {
        _connectionAdoMd.Dispose();
      }

      if (_connectionOleDb != null)
      {
        _connectionOleDb.Dispose();
      }
      if (_dsoServer != null)
      {
        _dsoServer.CloseServer();
      }
      if (_amoServer != null)
      {
        _amoServer.Dispose();
      }

      Tracer.ExitMethod("OlapRemotingExecutor.Dispose");
    }

    /// <summary>
    /// Unregisters the cleanse wait. The null argument means no event is signalled when it is
    /// removed.
    /// </summary>
    ~OlapRemotingExecutor()
    {
      if (_cleanseThread != null)
      {
        _cleanseThread.Unregister(null);
      }
    }

    /// <summary>
    /// Returning null gives the remoted object an infinite lease, so lease expiry never disconnects
    /// it.
    /// </summary>
    public override object InitializeLifetimeService()
    {
      return null;
    }

    #endregion

    #region Public Supporting methods

    /// <summary>
    /// With remoting on, this ends the current process, taking every object in it along. Otherwise
    /// it only releases connections through Dispose.
    /// </summary>
    public void Kill()
    {
      Tracer.EnterMethod("OlapRemotingExecutor.Kill");
      if (_useRemoting)
      {
        Process.GetCurrentProcess().Kill();
        return;
      }
      Dispose();
    }

    /// <summary>
    /// Closes and reopens, with the same settings, each connection that is open or broken and each
    /// server session that is connected. Closed or absent ones are left untouched.
    /// </summary>
    public void Reset()
    {
      Tracer.EnterMethod("OlapRemotingExecutor.Reset");
      if (_connectionAdoMd != null)
      {
        //Close (although is not necessary in the case of an Open Connection) before Open is to be safe
        if (_connectionAdoMd.State == ConnectionState.Open || _connectionAdoMd.State == ConnectionState.Broken)
        {
          Tracer.Write(TraceLevel.Verbose, "OlapRemotingExecutor.Reset", "Before _connectionAdoMd.Close");

          _connectionAdoMd.Close();

          Tracer.Write(TraceLevel.Verbose, "OlapRemotingExecutor.Reset", "After _connectionAdoMd.Close, before open");

          _connectionAdoMd.Open();

          Tracer.Write(TraceLevel.Verbose, "OlapRemotingExecutor.Reset", "After _connectionAdoMd.Open");
        }
      }

      if (_connectionOleDb != null)
      {
        //Close (although is not necessary in the case of an Open Connection) before Open is to be safe
        if (_connectionOleDb.State == ConnectionState.Open || _connectionOleDb.State == ConnectionState.Broken)
        {
          Tracer.Write(TraceLevel.Verbose, "OlapRemotingExecutor.Reset", "Before _connectionOleDb.Close");

          _connectionOleDb.Close();

          Tracer.Write(TraceLevel.Verbose, "OlapRemotingExecutor.Reset", "After _connectionOleDb.Close, before open");

          OpenOleDb();

          Tracer.Write(TraceLevel.Verbose, "OlapRemotingExecutor.Reset", "After _connectionOleDb.Open");
        }
      }

      if (_dsoServer != null)
      {
        if (_dsoServer.State == ServerStates.stateConnected)
        {
          // Read before closing because the reconnect needs the name.
          string serverName = _dsoServer.Server.Name;

          Tracer.Write(TraceLevel.Verbose, "OlapRemotingExecutor.Reset", "Before _dsoServer.Close");

          _dsoServer.CloseServer();

          Tracer.Write(TraceLevel.Verbose, "OlapRemotingExecutor.Reset", "After _dsoServer.Close");

          _dsoServer.Connect(serverName);

          Tracer.Write(TraceLevel.Verbose, "OlapRemotingExecutor.Reset", "After _dsoServer.Connect");
        }
      }

      if (_amoServer != null)
      {
        if (_amoServer.Connected)
        {
          // Kept before Disconnect so the same string can be used to reconnect.
          string connectionString = _amoServer.ConnectionString;

          Tracer.Write(TraceLevel.Verbose, "OlapRemotingExecutor.Reset", "Before _amoServer.Close");

          _amoServer.Disconnect();

          Tracer.Write(TraceLevel.Verbose, "OlapRemotingExecutor.Reset", "After _amoServer.Close");

          _amoServer.Connect(connectionString);

          Tracer.Write(TraceLevel.Verbose, "OlapRemotingExecutor.Reset", "After _amoServer.Connect");
        }
      }

      Tracer.ExitMethod("OlapRemotingExecutor.Reset");
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Completion callback of an ExecutePrivate delegate invoked asynchronously with itself as
    /// state. EndInvoke yields the result, which is stored before _eventFinish is set.
    /// </summary>
    private void _ThreadCallback(IAsyncResult aResult)
    {
      ExecutePrivate executionDelegate = null;

      executionDelegate = (ExecutePrivate)aResult.AsyncState;
      _threadResult = executionDelegate.EndInvoke(aResult);
      _eventFinish.Set();
    }

    /// <summary>
    /// Matches any ADOMD error response whose message contains the phrase, compared
    /// case-sensitively.
    /// </summary>
    private static bool CheckDimensionMemberCannotBeFoundException(Exception aException)
    {
      return aException is AdomdErrorResponseException &&
        aException.Message.IndexOf("cannot find dimension member") >= 0;
    }

    private static bool IsAdomdExceptionOfWhateverType(Exception aException)
    {
      return aException is AdomdErrorResponseException;
    }

    /// <summary>
    /// Clears the previous infos, then runs and parses each key range set prepared by the builder.
    /// A failing set, including a duplicate set ID rejected by Add, is wrapped with its ID and MDX
    /// and leaves _keyRangeInfos null. Results go to the builder and the field only when at least
    /// one set exists.
    /// </summary>
    private void InitializeKeyRangeInfos(MDXBuilderBase aMdx, AdomdConnection aConnection, string aQueryID)
    {
      _keyRangeInfos = null;

      Dictionary<string, KeyRangeInfo> keyRangeInfos = new Dictionary<string, KeyRangeInfo>();
      foreach (KeyValuePair<string, string> keyRangeSetMDX in aMdx.KeyRangeSetsPrepare())
      {
        string setID = keyRangeSetMDX.Key;
        string setMDX = keyRangeSetMDX.Value;

        try
        {
          keyRangeInfos.Add(setID, MDXKeyRangeSetParser(MDXRun(aConnection, setMDX, null, aQueryID, aMdx.Cube)));
        }
        catch (Exception exception)
        {
          throw new ExceptionFramework("Exception in PageRun: MDXRun failed for key range set " + setID + " with the following mdx: " + setMDX, exception);
        }
      }
      if (keyRangeInfos.Count > 0)
      {
        aMdx.KeyRangeInfos = keyRangeInfos;
        _keyRangeInfos = keyRangeInfos;
      }
    }

    /// <summary>
    /// Reads the first Axis of the result and collects each valid, non-empty Member of every Tuple.
    /// The reader is closed even on failure. Exactly two members give Begin and End, with Count 1
    /// if they are equal (A,A) and 2 otherwise (A,B). Any other number of members returns an empty
    /// KeyRangeInfo.
    /// </summary>
    public static KeyRangeInfo MDXKeyRangeSetParser(XmlReader reader)
    {
      List<MemberItem> members = new List<MemberItem>();
      try
      {
        reader.ReadStartElement("root");
        while (reader.Name != "Axes")
        {
          reader.Skip();
        }
        reader.ReadStartElement("Axes");
        reader.ReadStartElement("Axis");
        // An empty Tuples element means the set had no tuples, so no members are collected.
        if (reader.IsStartElement("Tuples") && reader.IsEmptyElement)
        {
          reader.Skip();
        }
        else
        {
          // The depth taken at the start tag lets the loop run until MoveToContent reaches the
          // matching end tag at that depth.
          int entryDepth = reader.Depth;
          reader.ReadStartElement("Tuples");
          do
          {
            // Same depth rule for the members of one tuple.
            int entryDepth2 = reader.Depth;
            reader.ReadStartElement("Tuple");
            do
            {
              if (reader.IsStartElement("Member") && !reader.IsEmptyElement)
              {
                MemberItem member = new MemberItem(reader);
                if (member.IsValid)
                {
                  members.Add(member);
                }
              }
              else
              {
                reader.Skip();
              }
              reader.MoveToContent();
            } while (entryDepth2 < reader.Depth);
            reader.ReadEndElement();
            reader.MoveToContent();
          } while (entryDepth < reader.Depth);
          reader.ReadEndElement();
        }
      }
      finally
      {
        reader.Close();
      }
      KeyRangeInfo keyRangeInfo = new KeyRangeInfo();
      if (members.Count == 2)
      {
        keyRangeInfo.BeginMember = members[0].UniqueName;
        keyRangeInfo.EndMember = members[1].UniqueName;
        keyRangeInfo.Count = keyRangeInfo.BeginMember == keyRangeInfo.EndMember ? 1 : 2;
      }
      return keyRangeInfo;
    }
    #endregion

    /// <summary>
    /// Runs MDX as a non-query. Failures are classified: an empty message triggers TestPerform, and
    /// a failed test becomes vkConnectionLost while a passing test lets execution continue. A
    /// member-not-found response becomes vkValidationFailed, any other ADOMD error response becomes
    /// vkOtherErrorResponse, and anything else becomes ExceptionFramework. The outer catch wraps
    /// all of these once more, so the classified exception arrives as InnerException.
    /// </summary>
    private void MDXRun(Connection aConnection, string aMDX, string aCommandKey, string aCube)
    {
      // Records the last step reached and is reported by the outer catch. For example, 7 means
      // member not found, and 75 another ADOMD error.
      int line = 0;
      try
      {
        Connection connection = aConnection;

        string mdx2 = FrameworkBase.Utils.StringUtils.MDXEncode(aMDX);
        AdomdCommand cmd = new AdomdCommand(mdx2, connection);

        try
        {
          line = 1;
          try
          {
            cmd.ExecuteNonQuery();
            line = 2;
          }
          catch (Exception exception)
          {
            string exceptionMessage = "Error running MDX:\n" + aMDX + "\n" + exception.Message;
            line = 3;
            if (string.IsNullOrEmpty(exception.Message))
            {
              OlapDataPortalResultTest result = TestPerform(aCommandKey, aCube, false);
              line = 4;
              if (!result.Success)
              {
                throw new ExceptionPageValidation(exceptionMessage, PageValidationErrorKind.vkConnectionLost, result.Exception);
              }
              line = 5;
            }
            else
            {
              // Checked before the general ADOMD test because member-not-found errors are also
              // ADOMD error responses.
              if (CheckDimensionMemberCannotBeFoundException(exception))
              {
                line = 7;
                throw new ExceptionPageValidation(exceptionMessage, PageValidationErrorKind.vkValidationFailed, exception);
              }
              else if (IsAdomdExceptionOfWhateverType(exception))
              {
                line = 75;
                throw new ExceptionPageValidation(exceptionMessage, PageValidationErrorKind.vkOtherErrorResponse, exception);
              }
              else
              {
                line = 8;
                throw new ExceptionFramework("Exception in call command.ExecuteXmlReader() with MDX:" + aMDX, exception);
              }
            }
          }
          line = 9;
        }
        finally
        {
          // Disposes the command after both success and failure.
          if (cmd != null)
          {
            ((IDisposable)cmd).Dispose();
          }
        }
      }
      catch (Exception exception)
      {
        throw new ExceptionFramework("MDXRun catcher: line=" + line, exception);
      }
    }

    /// <summary>
    /// The factory picks the builder for the provider and server version. The MDXBuilder check
    /// comes first, and only that path receives the developer flag. Any other builder type raises
    /// ExceptionFramework.
    /// </summary>
    private void AS2005MdxRun(string aProvider, Dictionary<string, CalculationMDX> aCalculations, bool aDeveloper, bool aStatMode, Stream aWriter, AdomdConnection aConnection, string aQueryID, OlapConnectionInfo aConnectionInfo)
    {
      MDXBuilderBase builderBase = MDXBuilderFactory.MDXBuilderCreate(aProvider, aCalculations, aStatMode, aConnectionInfo.ServerVersion);
      if (builderBase is MDXBuilder)
      {
        PageRun((MDXBuilder)builderBase, aWriter, aConnection, aQueryID, aDeveloper);
        return;
      }
      if (builderBase is TreeMapMDXBuilder)
      {
        PageRun((TreeMapMDXBuilder)builderBase, aWriter, aConnection, aQueryID);
        return;
      }
      throw new ExceptionFramework("PageType not implemented.", ExceptionKind.Error);
    }
  }
}
