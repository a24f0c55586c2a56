using System;
using System.Collections;
using System.Collections.Generic;

using FrameworkBase.Log;
using OlapFramework.Olap.Server;

namespace OlapFramework.Olap.Remoting
{
	public sealed partial class OlapProcessPool
	{
		/// <summary>
		/// Finds the pooled item matching aMatch in any connection group; null when there is none.
		/// </summary>
		private OlapProcessPoolItem ItemFind(Predicate<OlapProcessPoolItem> aMatch, out List<OlapProcessPoolItem> aGroup)
		{
			foreach (List<OlapProcessPoolItem> aItems in _connectionGroups.Values)
			{
				OlapProcessPoolItem aItem = aItems.Find(aMatch);
				if (aItem != null)
				{
					aGroup = aItems;
					return aItem;
				}
			}
			aGroup = null;
			return null;
		}

		/// <summary>
		/// Drops the item from its group and kills its executor; aState goes to the history table so
		/// later calls with the same Guid learn why the executor is gone.
		/// </summary>
		private void ItemRemove(OlapProcessPoolItem aItem, List<OlapProcessPoolItem> aGroup, OlapExecutorState aState)
		{
			if (aItem.StateGet() == ExecutorEntityState.Busy)
				_busyComplexCount--;
			HistoryTableUnit.Add(aItem.Id, aState);
			aGroup.Remove(aItem);
			aItem.Dispose();
		}

		/// <summary>
		/// Null when the Guid is not (or no longer) in the pool. The executor stays checked out.
		/// </summary>
		public OlapRemotingExecutor RemotingExecutorGet(Guid aGuid)
		{
			lock (_syncRoot)
			{
				List<OlapProcessPoolItem> aGroup;
				OlapProcessPoolItem aItem = ItemFind(delegate(OlapProcessPoolItem aEntry) { return aEntry.Id == aGuid; }, out aGroup);
				return aItem == null ? null : aItem.Executor;
			}
		}

		/// <summary>
		/// Gives a checked out executor back. One marked erroneous (closed connection, KillExecutor) is
		/// disposed instead of being freed.
		/// </summary>
		public void RemotingExecutorReturn(OlapRemotingExecutor aExecutor)
		{
			Tracer.EnterMethod("OlapProcessPool.RemotingExecutorReturn");
			lock (_syncRoot)
			{
				List<OlapProcessPoolItem> aGroup;
				OlapProcessPoolItem aItem = ItemFind(delegate(OlapProcessPoolItem aEntry) { return aEntry.Executor == aExecutor; }, out aGroup);
				if (aItem != null)
				{
					if (aItem.StateGet() == ExecutorEntityState.Busy)
						_busyComplexCount--;
					aItem.StateSet(ExecutorEntityState.Free);
					aItem.UsingDateMake();
					if (aItem.IsErrorous)
					{
						aGroup.Remove(aItem);
						aItem.Dispose();
					}
				}
			}
			Tracer.ExitMethod("OlapProcessPool.RemotingExecutorReturn");
		}

		public void Ping(Guid aGuid)
		{
			lock (_syncRoot)
			{
				List<OlapProcessPoolItem> aGroup;
				OlapProcessPoolItem aItem = ItemFind(delegate(OlapProcessPoolItem aEntry) { return aEntry.Id == aGuid; }, out aGroup);
				if (aItem != null)
					aItem.UsingDateMake();
			}
		}

		public void Cancel(Guid aGuid)
		{
			Tracer.EnterMethod("OlapProcessPool.Cancel");
			lock (_syncRoot)
			{
				List<OlapProcessPoolItem> aGroup;
				OlapProcessPoolItem aItem = ItemFind(delegate(OlapProcessPoolItem aEntry) { return aEntry.Id == aGuid; }, out aGroup);
				if (aItem != null)
					ItemRemove(aItem, aGroup, OlapExecutorState.oesCancelled);
			}
			Tracer.ExitMethod("OlapProcessPool.Cancel");
		}

		/// <summary>
		/// Each entry is string[] { role, server or cube path, database }; a null role or database
		/// matches any. Executors on a matching connection are closed like ProcessesForConnectionsClose does.
		/// </summary>
		public void ProcessesForUserClose(ArrayList aUsersDatabases)
		{
			Tracer.EnterMethod("OlapProcessPool.ProcessesForUserClose");
			List<ConnectionString> aConnections = new List<ConnectionString>();
			lock (_syncRoot)
			{
				foreach (string[] aEntry in aUsersDatabases)
					foreach (ConnectionString aConnection in _connectionGroups.Keys)
						if (string.Equals(aConnection.DataSource, aEntry[1], StringComparison.OrdinalIgnoreCase)
							&& (aEntry[2] == null || string.Equals(aConnection.Catalog, aEntry[2], StringComparison.OrdinalIgnoreCase))
							&& (aEntry[0] == null || (aConnection.Roles != null && Array.Exists(aConnection.Roles.Split(','), delegate(string aRole) { return string.Equals(aRole.Trim(), aEntry[0], StringComparison.OrdinalIgnoreCase); }))))
							aConnections.Add(aConnection);
			}
			ProcessesForConnectionsClose(aConnections.ToArray());
			Tracer.ExitMethod("OlapProcessPool.ProcessesForUserClose");
		}

		/// <summary>
		/// Complex executors whose client stopped pinging for _pingTimeoutTotal seconds are dropped.
		/// </summary>
		private void CleanOnPingTimeout(object aState, bool aTimeOut)
		{
			Tracer.EnterMethod("OlapProcessPool.CleanOnPingTimeout");
			lock (_syncRoot)
			{
				foreach (List<OlapProcessPoolItem> aGroup in _connectionGroups.Values)
					for (int i = aGroup.Count - 1; i >= 0; i--)
						if (aGroup[i].StateGet() == ExecutorEntityState.Busy && aGroup[i].IdleTimeSec() > _pingTimeoutTotal)
							ItemRemove(aGroup[i], aGroup, OlapExecutorState.oesTimedOutNotPinged);
			}
			Tracer.ExitMethod("OlapProcessPool.CleanOnPingTimeout");
		}

		/// <summary>
		/// Free executors idle longer than _timeoutIdle and checked out ones working longer than
		/// _timeoutWorking are dropped.
		/// </summary>
		private void CleanOnWorkOrIdleTimeout(object aState, bool aTimeOut)
		{
			Tracer.EnterMethod("OlapProcessPool.CleanOnWorkOrIdleTimeout");
			lock (_syncRoot)
			{
				foreach (List<OlapProcessPoolItem> aGroup in _connectionGroups.Values)
					for (int i = aGroup.Count - 1; i >= 0; i--)
					{
						OlapProcessPoolItem aItem = aGroup[i];
						if (aItem.StateGet() == ExecutorEntityState.Free)
						{
							if (aItem.IdleTimeSec() > _timeoutIdle)
							{
								aGroup.RemoveAt(i);
								aItem.Dispose();
							}
						}
						else if (aItem.StateTimeSec() > _timeoutWorking)
							ItemRemove(aItem, aGroup, OlapExecutorState.oesTimedOutWorking);
					}
			}
			Tracer.ExitMethod("OlapProcessPool.CleanOnWorkOrIdleTimeout");
		}
	}
}
