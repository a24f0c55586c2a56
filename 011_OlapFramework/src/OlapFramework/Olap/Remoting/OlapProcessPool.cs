/*
 * Pools OLAP executor workers, grouped by the connection string built from a request's parameters,
 * and reuses a free worker before creating a new one. One static lock guards the groups, the
 * complex-request counter and the static history of executor states keyed by Guid. The constructor
 * reads its limits from OlapProcessPoolMap and starts three repeating thread-pool timers for
 * history, ping and work-or-idle cleanup. RemotingExecutorGet hands out a worker and marks it busy
 * or security; ProcessesForConnectionsClose disposes free workers of given connections and flags
 * the rest.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Lifetime;
using System.Threading;
using System.Diagnostics;

using FrameworkBase.Log;
using FrameworkBase.Exceptions;
using System.Runtime.InteropServices;
using OlapFramework.Olap.Server;

namespace OlapFramework.Olap.Remoting
{
	public sealed partial class OlapProcessPool : MarshalByRefObject
	{
		/// <summary>
		/// Pairs an executor state with the local time it was last set, so the history cleanup can
		/// age out entries.
		/// </summary>
		private sealed class EntryState
		{
			public OlapExecutorState State;
			public DateTime StateLast;

			public EntryState(OlapExecutorState aState)
			{
				State = aState;
				StateLast = DateTime.Now;
			}

			public OlapExecutorState StateGet()
			{
				return State;
			}
			public void StateSet(OlapExecutorState aState)
			{
				State = aState;
				StateLast = DateTime.Now;
			}
			public DateTime StateLastGet()
			{
				return StateLast;
			}
		}

		/// <summary>
		/// Static, so its dictionary is shared by every pool instance; callers access it only under
		/// _syncRoot.
		/// </summary>
		private static class HistoryTableUnit
		{
			static private Dictionary<Guid, EntryState> _executorStates = new Dictionary<Guid, EntryState>();

			/// <summary>
			/// Adding an existing Guid overwrites its state and refreshes its timestamp rather than
			/// throwing.
			/// </summary>
			static public void Add(Guid aGuid, OlapExecutorState aState)
			{
				if (!_executorStates.ContainsKey(aGuid))
					_executorStates.Add(aGuid, new EntryState(aState));
				else
					_executorStates[aGuid].StateSet(aState);
			}

			/// <summary>
			/// An unknown or already cleaned Guid reports oesUnknown.
			/// </summary>
			static public OlapExecutorState GetOlapExecutorState(Guid aGuid)
			{
				return _executorStates.ContainsKey(aGuid) ? _executorStates[aGuid].StateGet() : OlapExecutorState.oesUnknown;
			}

			/// <summary>
			/// Expired keys are collected first and removed afterwards because removing from a
			/// Dictionary while enumerating it throws.
			/// </summary>
			static public void CleanHistoryTable()
			{
				DateTime aTimeNow = DateTime.Now;

				List<Guid> aForRemoveList = new List<Guid>();

				foreach (KeyValuePair<Guid, EntryState> aItem in _executorStates)
					if ((aTimeNow - aItem.Value.StateLastGet()).TotalSeconds >= _cleanseIntervalItemsTable)
						aForRemoveList.Add(aItem.Key);

				foreach (Guid aGuid in aForRemoveList)
					_executorStates.Remove(aGuid);
			}
		}

		/// <summary>
		/// History entries live this many seconds, 43200 s being 12 hours; it is also the history
		/// timer's period.
		/// </summary>
		private const int _cleanseIntervalItemsTable = 43200;

		/// <summary>
		/// Each distinct connection string owns a list of workers; groups are created on first
		/// request and are not removed when emptied.
		/// </summary>
		private Dictionary<ConnectionString, List<OlapProcessPoolItem>> _connectionGroups = new Dictionary<ConnectionString, List<OlapProcessPoolItem>>();
		/// <summary>
		/// Counts complex requests handed out; compared against _busyComplexMaxCount to refuse new
		/// complex work.
		/// </summary>
		private int _busyComplexCount = 0;
		private int _busyComplexMaxCount;
		private int _busyWaitTime;
		private int _cleanseIntervalPing;
		private int _cleanseIntervalWorkOrIdle;
		private RegisteredWaitHandle _cleanseThreadItemsTable = null;
		private RegisteredWaitHandle _cleanseThreadPingTimeout = null;
		private RegisteredWaitHandle _cleanseThreadWorkOrIdleTimeout = null;
		private long _maxSizeMD;
		private long _maxSizeSecurity;
		/// <summary>
		/// Static, so all pool instances serialize on the same lock, matching the static history
		/// table.
		/// </summary>
		private static object _syncRoot = new object();
		private int _pingDelta;
		private int _pingInterval;
		private int _pingTimeoutTotal;
		private int _timeoutDrillthrough;
		private int _timeoutIdle;
		private int _timeoutWorking;
		private bool _UseRemoting = true;
		public static string REMOTING_NAME = "OlapProcessPool";

		public OlapProcessPool()
		{
			OlapProcessPoolMap aOlapProcessPoolMap = OlapProcessPoolMap.Instance;

			_busyComplexMaxCount = aOlapProcessPoolMap.MaxCount;
			_timeoutDrillthrough = aOlapProcessPoolMap.TimeoutDrillthrough;
			_timeoutIdle = aOlapProcessPoolMap.TimeoutIdle;
			_timeoutWorking = aOlapProcessPoolMap.TimeoutWorking;
			_cleanseIntervalWorkOrIdle = aOlapProcessPoolMap.CleanseInterval;
			_busyWaitTime = aOlapProcessPoolMap.BusyWaitTime;
			_pingInterval = aOlapProcessPoolMap.PingInterval;
			_pingDelta = aOlapProcessPoolMap.PingDelta;
			// Configured sizes are multiplied by 1024 twice, turning megabytes into bytes.
			_maxSizeMD = aOlapProcessPoolMap.MaxSizeMD * 1024 * 1024;
			_maxSizeSecurity = aOlapProcessPoolMap.MaxSizeSecurity * 1024 * 1024;

			// Cleanup runs at half the total ping timeout, e.g. interval 60 and delta 20 give a
			// total of 80 and a check every 40 seconds, so a missed ping is noticed within 1.5
			// times the timeout.
			_pingTimeoutTotal = _pingInterval + _pingDelta;
			_cleanseIntervalPing = _pingTimeoutTotal / 2;
			// The events are never signaled, so each callback runs on every timeout; passing false
			// for executeOnlyOnce makes the timers repeat. Periods are given in milliseconds.
			_cleanseThreadItemsTable = ThreadPool.RegisterWaitForSingleObject(new ManualResetEvent(false), new WaitOrTimerCallback(CleanHistoryTable), null, (_cleanseIntervalItemsTable * 1000), false);
			_cleanseThreadPingTimeout = ThreadPool.RegisterWaitForSingleObject(new ManualResetEvent(false), new WaitOrTimerCallback(CleanOnPingTimeout), null, _cleanseIntervalPing * 1000, false);
			_cleanseThreadWorkOrIdleTimeout = ThreadPool.RegisterWaitForSingleObject(new ManualResetEvent(false), new WaitOrTimerCallback(CleanOnWorkOrIdleTimeout), null, _cleanseIntervalWorkOrIdle * 1000, false);
		}

		/// <summary>
		/// Stops the three timers before disposing every pooled worker under the lock.
		/// </summary>
		~OlapProcessPool()
		{
			if (_cleanseThreadItemsTable != null)
				_cleanseThreadItemsTable.Unregister(null);

			if (_cleanseThreadPingTimeout != null)
				_cleanseThreadPingTimeout.Unregister(null);

			if (_cleanseThreadWorkOrIdleTimeout != null)
				_cleanseThreadWorkOrIdleTimeout.Unregister(null);

			lock (_syncRoot)
			{
				foreach (List<OlapProcessPoolItem> aGroup in _connectionGroups.Values)
					foreach (OlapProcessPoolItem aItem in aGroup)
						aItem.Dispose();
			}
		}

		private void CleanHistoryTable(object aState, bool aTimeOut)
		{
			Tracer.EnterMethod("OlapProcessPool.CleanHistoryTable");
			lock (_syncRoot)
			{
                HistoryTableUnit.CleanHistoryTable();
			}
			Tracer.ExitMethod("OlapProcessPool.CleanHistoryTable");
		}

		/// <summary>
		/// Builds the key for the connection groups. Security requests get IsForSecurity set and no
		/// ConnectTo or AdditionalParameters, so they never share a group with ordinary requests to
		/// the same database.
		/// </summary>
		private ConnectionString ConnectionStringGet(OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterBase aParameter)
		{
			if (aParameter.IsSecurity)
				return new ConnectionString()
				{
					DataSource = aParameter.ConnectionInfo.ServerInfo.Server,
					DataSourceVersion = aParameter.ConnectionInfo.ServerVersion,
					Catalog = aParameter.Database,
					Roles = aParameter.ConnectionInfo.AccessInfo.Roles,
					LocaleID = aParameter.ConnectionInfo.AccessInfo.LCID,
					EffectiveUserName = aParameter.ConnectionInfo.AccessInfo.EffectiveUserName,
					UseSSPI = aParameter.ConnectionInfo.ServerInfo.UseSSPI,
					UserName = aParameter.ConnectionInfo.ServerInfo.Login,
					Password = aParameter.ConnectionInfo.ServerInfo.Password,
					MDXUniqueNameStyle = aParameter.ConnectionInfo.MDXUniqueNameStyle,
					IsForSecurity = true
				};

			switch (aParameter.ConnectionInfo.Type)
			{
				case OlapConnectionType.octAS:
					// ConnectTo stays empty in direct mode or for server versions other than
					// as2000 and as2005.
					string aVersionString = string.Empty;

					if (aParameter.ConnectionInfo.ConnectionMode != OlapConnectionMode.ocmDirect)
						switch (aParameter.ConnectionInfo.ServerInfo.ServerVersion)
						{
							case ASServerVersion.as2000: aVersionString = "8.0"; break;
							case ASServerVersion.as2005: aVersionString = "9.0"; break;
						}

					return
						new ConnectionString()
						{
							DataSource = aParameter.ConnectionInfo.ServerInfo.Server,
							DataSourceVersion = aParameter.ConnectionInfo.ServerVersion,
							Catalog = aParameter.Database,
							Roles = aParameter.ConnectionInfo.AccessInfo.Roles,
							ConnectTo = aVersionString,
							EffectiveUserName = aParameter.ConnectionInfo.AccessInfo.EffectiveUserName,
							LocaleID = aParameter.ConnectionInfo.AccessInfo.LCID,
							UseSSPI = aParameter.ConnectionInfo.ServerInfo.UseSSPI,
							UserName = aParameter.ConnectionInfo.ServerInfo.Login,
							Password = aParameter.ConnectionInfo.ServerInfo.Password,
							MDXUniqueNameStyle = aParameter.ConnectionInfo.MDXUniqueNameStyle,
							AdditionalParameters = aParameter.ConnectionInfo.AdditionalParameters
						};
				// For a local cube the file path serves as DataSource, and no server login or
				// roles are set.
				case OlapConnectionType.octLocalCube:
					return
						new ConnectionString()
						{
							DataSource = aParameter.ConnectionInfo.LocalCubeInfo.Path,
							DataSourceVersion = aParameter.ConnectionInfo.ServerVersion,
							Password = aParameter.ConnectionInfo.LocalCubeInfo.Password,
							MDXUniqueNameStyle = aParameter.ConnectionInfo.MDXUniqueNameStyle,
							AdditionalParameters = aParameter.ConnectionInfo.AdditionalParameters,
							Catalog = aParameter.Database
						};
				default:
					throw new ExceptionFramework("Unknown OlapConnectionType specified");
			}
		}

		public OlapExecutorState OlapExecutorStateGet(Guid aGuid)
		{
			lock (_syncRoot)
			{
				return HistoryTableUnit.GetOlapExecutorState(aGuid);
			}
		}

        public void ProcessesForConnectionClose(OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterBase aParameter)
        {
            ProcessesForConnectionsClose(new ConnectionString[] { ConnectionStringGet(aParameter) });
        }

        /// <summary>
        /// A null array is ignored. Each group is walked from the end so RemoveAt does not shift
        /// unvisited items. Workers in use are only marked erroneous and stay in the list.
        /// </summary>
        public void ProcessesForConnectionsClose(params ConnectionString[] aConnections)
        {
            Tracer.EnterMethod("OlapProcessPool.ProcessesForConnectionsClose");
            if (aConnections != null)
            {
                lock (_syncRoot)
                {
                    foreach (ConnectionString aEntry in aConnections)
                    {
                        if (_connectionGroups.ContainsKey(aEntry))
                        {
                            List<OlapProcessPoolItem> aExecutors = _connectionGroups[aEntry];
                            for (int i = aExecutors.Count - 1; i >= 0; i--)
                            {
                                OlapProcessPoolItem aExecutor = aExecutors[i];
                                if (aExecutor.StateGet() != ExecutorEntityState.Free)
                                {
                                    aExecutor.MarkAsErrorous();
                                    continue;
                                }
                                aExecutor.Dispose();
                                aExecutors.RemoveAt(i);
                            }
                        }
                    }
                }
            }
            Tracer.ExitMethod("OlapProcessPool.ProcessesForConnectionsClose");
        }

		/// <summary>
		/// Uses a simple-or-security request, so it never counts toward the complex limit, and
		/// discards the Guid.
		/// </summary>
		public OlapRemotingExecutor RemotingExecutorGet(OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterBase aParameter)
		{
			Guid aGuid;
			OlapRequestInfo aRequestInfo = new OlapRequestInfo(RequestKind.rkSimpleOrSecurity);

			return RemotingExecutorGet(aParameter, out aGuid, ref aRequestInfo);
		}

		/// <summary>
		/// Returns null with Guid.Empty and ServerBusy set when the complex limit is reached;
		/// otherwise reuses or creates a worker, records a ping, sets the ping interval and returns
		/// the worker's executor.
		/// </summary>
		public OlapRemotingExecutor RemotingExecutorGet(OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterBase aParameter, out Guid aGuid, ref OlapRequestInfo aRequestInfo)
		{
			Tracer.EnterMethod("OlapProcessPool.RemotingExecutorGet(3)");
			lock (_syncRoot)
			{
				bool aIsComplex = aRequestInfo.Kind == RequestKind.rkComplex;

				// Equality rather than greater-or-equal is used, so the counter must never pass
				// the maximum.
				if (aIsComplex && (_busyComplexCount == _busyComplexMaxCount))
				{
					aGuid = Guid.Empty;

					aRequestInfo.ServerBusySet(true);

					aRequestInfo.BusyWaitTimeSet(_busyWaitTime);

					return null;
				}

				ConnectionString aConnectionString = ConnectionStringGet(aParameter);
				// Computed before the group lookup but used only when a new non-security worker is
				// built.
				String aProviderName = OleDbProvider.ProviderNameGet(aParameter.ConnectionInfo.ServerVersion);

				List<OlapProcessPoolItem> aExecutorGroup = _connectionGroups.ContainsKey(aConnectionString) ? _connectionGroups[aConnectionString] : null;

				OlapProcessPoolItem aExecutor = null;

				if (aExecutorGroup == null)
				{
					aExecutorGroup = new List<OlapProcessPoolItem>();
					_connectionGroups.Add(aConnectionString, aExecutorGroup);

					Tracer.Write(TraceLevel.Info, "OlapProcessPool.RemotingExecutorGet(3) : Connection string added", aConnectionString.DataSource);
				}
				else
					for (int i = aExecutorGroup.Count - 1; i >= 0; i--)
					{
						OlapProcessPoolItem aItem = aExecutorGroup[i];

						if (aItem.StateGet() == ExecutorEntityState.Free)
						{
							aExecutor = aItem;

							try
							{
								Tracer.Write(TraceLevel.Info, "OlapProcessPool.RemotingExecutorGet(3) : before Executor Get Process");
								// GetProcessById throws ArgumentException when no process has that
								// id, so a worker whose process is gone is disposed and dropped. An in-process
								// worker has id 0, which Mono does not find, so it is not checked.
								if (aExecutor.ProcessId != 0)
									Process.GetProcessById(aExecutor.ProcessId);
								Tracer.Write(TraceLevel.Info, "OlapProcessPool.RemotingExecutorGet(3) : after Executor Get Process");
							}
							catch (ArgumentException)
							{
								Tracer.Write(TraceLevel.Info, "OlapProcessPool.RemotingExecutorGet(3) : before remove", aExecutor.Id.ToString());
								aExecutor.Dispose();
								aExecutorGroup.RemoveAt(i);
								aExecutor = null;
								Tracer.Write(TraceLevel.Info, "OlapProcessPool.RemotingExecutorGet(3) : after remove");
							}

							// A free worker whose server version differs from the request's is
							// discarded rather than reused.
							if ((aExecutor != null) && (aExecutor.OlapConnectionInfo.ServerVersion != aParameter.ConnectionInfo.ServerVersion))
							{
								Tracer.Write(TraceLevel.Info, "OlapProcessPool.RemotingExecutorGet(3) : before remove", aExecutor.Id.ToString());
								aExecutor.Dispose();
								aExecutorGroup.RemoveAt(i);
								aExecutor = null;
								Tracer.Write(TraceLevel.Info, "OlapProcessPool.RemotingExecutorGet(3) : after remove");
							}

							if (aExecutor != null)
								break;
						}
					}

				if (aExecutor == null)
				{
					Tracer.Write(TraceLevel.Info, "OlapProcessPool.RemotingExecutorGet(3) : before creating new Executor");
					// Security workers are built without a provider name; others get the name
					// chosen from the server version.
					aExecutor = aParameter.IsSecurity ?
						new OlapProcessPoolItem(aParameter.ConnectionInfo, aConnectionString, _timeoutDrillthrough, _timeoutIdle, _timeoutWorking, _cleanseIntervalWorkOrIdle, _UseRemoting) :
						new OlapProcessPoolItem(aParameter.ConnectionInfo, aConnectionString, aProviderName, _timeoutDrillthrough, _timeoutIdle, _timeoutWorking, _cleanseIntervalWorkOrIdle, _UseRemoting);

					aGuid = Guid.NewGuid();

					aExecutor.Id = aGuid;
					Tracer.Write(TraceLevel.Info, "OlapProcessPool.RemotingExecutorGet(3) : creating new Executor", aGuid.ToString());

					// Only newly created workers are added to the history as alive; a reused
					// worker keeps its existing Id.
					HistoryTableUnit.Add(aGuid, OlapExecutorState.oesAlive);
					aExecutorGroup.Add(aExecutor);
					Tracer.Write(TraceLevel.Info, "OlapProcessPool.RemotingExecutorGet(3) : after creating new Executor");
				}
				else if (aParameter.ResetExecutor)
				{
					Tracer.Write(TraceLevel.Info, "OlapProcessPool.RemotingExecutorGet(3) : before reseting new Executor");
					aExecutor.Executor.Reset();
					Tracer.Write(TraceLevel.Info, "OlapProcessPool.RemotingExecutorGet(3) : after reseting new Executor");
				}

				// The worker is still returned for this call after being marked erroneous.
				if (aParameter.KillExecutor)
					aExecutor.MarkAsErrorous();

				aExecutor.UsingDateMake();
				aGuid = aExecutor.Id;

				Ping(aGuid);

				aRequestInfo.PingIntervalSet(_pingInterval);

				// Only complex requests raise the busy counter; every other request, including
				// plain ones, marks the worker Security.
				if (aIsComplex)
				{
					_busyComplexCount++;
					aExecutor.StateSet(ExecutorEntityState.Busy);
				}
				else
					aExecutor.StateSet(ExecutorEntityState.Security);

				aRequestInfo.ServerBusySet(false);

				Tracer.ExitMethod("OlapProcessPool.RemotingExecutorGet(3)");

				return aExecutor.Executor;
			}
		}

		/// <summary>
		/// Read only when a new worker is constructed, so changing it affects later workers, not
		/// existing ones.
		/// </summary>
		public bool UseRemoting
		{
			get { return _UseRemoting; }
			set { _UseRemoting = value; }
		}
	}
}
