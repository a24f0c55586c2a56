/*
 * Routes OLAP data-portal requests (actions, queries, queued downloads and security
 * administration) to remote executors held by the process pool of OlapProcessPoolClient.Instance.
 * Most interface methods follow one shape: when the portal object uses tickets, check the ticket
 * and throw ExceptionAuthenticateRequest if it is missing or invalid; borrow an executor; call the
 * executor method of the same name; hand the executor back with RemotingExecutorReturn; and renew
 * the ticket in a finally block. Actions and page downloads are split into calls that must come in
 * order. A queue call records an executor GUID, and later status, cancel, end or result calls use
 * that GUID to find the same executor again. Cancelling, statistics saving and connection cleanup
 * run on thread-pool work items under the caller's Windows identity.
 */
#region Using directives

using System;

using OlapFramework.Exceptions;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap.DataPortal.Results;
using OlapFramework.Olap.Remoting;
using OlapFramework.Olap.Security;
using OlapFramework.Utils;
using OlapFramework.Utils.Download;

using FrameworkBase.Business.DataPortal;
using FrameworkBase.Collections;
using FrameworkBase.Utils;
using FrameworkBase.Exceptions;
using System.Collections;

#endregion

namespace OlapFramework.Olap.DataPortal
	{
	/// <summary>
	/// Executes the data portal requests locally through the OLAP process pool.
	/// </summary>
	public class OlapDataPortalExecutorLocal : IOlapActionExecutor, IOlapDataPortalExecutor, IOlapQueueExecutor, IOlapSecurityExecutor
		{
		//Singleton
		private OlapDataPortalExecutorLocal() {}
		/// <summary>
		/// Created eagerly when the type initialises and reachable only through Instance. The class
		/// has no instance fields, so every call shares its state only through the pool and the
		/// tickets passed in.
		/// </summary>
		private static OlapDataPortalExecutorLocal instance=new OlapDataPortalExecutorLocal();
		
		#region ActionCancel

		/// <summary>
		/// Cancels the current action of the executor whose GUID was stored on the action by
		/// ActionExecuteQueue. An unknown GUID gives asNotFound and a successful cancel gives
		/// asCanceled. Any other failure comes back in the result's Exception instead of being
		/// thrown; only the ticket check throws.
		/// </summary>
		ActionCancelResult IOlapActionExecutor.ExecutionCancelGet
			(ref DataPortalTicket dataPortalTicket, OlapDataPortalBase dataPortalObject,
			OlapDataPortalParameterAction parameterAction)
			{
			// The ticket check sits before the try, so a rejected ticket throws straight to the
			// caller and the finally block that renews the ticket never runs. The action methods
			// use ValidCheckWithoutTimeout, while most query methods pass TicketTimeout to
			// ValidCheck.
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheckWithoutTimeout(dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}

			try
				{
				//Get the actionExecutor
				OlapRemotingExecutor actionExecutor=OlapProcessPoolClient.Instance.OlapProcessPool
					.RemotingExecutorGet(parameterAction.Action.ExecutorID);
				// RemotingExecutorGet with a GUID returns null when the pool holds no executor
				// under that ID. That case is reported as a status, not as an exception.
				if(actionExecutor==null)
					{
					return new ActionCancelResult() {Status=ActionStatus.asNotFound};
					}
		
				//Cancel the Action
				//If we cannot cancel it we remove the Executor from the cache and return the exception. The request will NOT be completed.
				//If cancel raises an exception or returns false we remove the executor from the cache and return FALSE.
				try
					{
					actionExecutor.CurrentActionCancel();
					}
				catch
					{
					OlapProcessPoolClient.Instance.OlapProcessPool.Cancel(parameterAction.Action.ExecutorID);
					// The rethrow lands in the outer catch below, so the caller still receives a
					// result object with the exception rather than a thrown exception.
					throw;
					}
				return new ActionCancelResult() {Status=ActionStatus.asCanceled};
				}
			catch(Exception e)
				{
				// Only Exception is set here, so Status keeps its default value and callers have
				// to test Exception first.
				return new ActionCancelResult() {Exception=e};
				}
			finally
				{
				// Renewal is gated by the same TicketUse test as the check. It runs whether the action
				// succeeded or its exception was packed into the result.
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}		
		#endregion

		#region ActionStatus
		
		/// <summary>
		/// Reports the state of a queued action. It looks up the executor by the GUID on the
		/// action, pings its pool entry, and copies Status and ExecutionStatus from the executor's
		/// current action.
		/// </summary>
		ActionExecutionStatusResult IOlapActionExecutor.ExecutionStatusGet
			(ref DataPortalTicket dataPortalTicket, OlapDataPortalBase dataPortalObject,
			OlapDataPortalParameterAction parameterAction)
			{
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheckWithoutTimeout(dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}

			try
				{
				//Get the actionExecutor
				OlapRemotingExecutor actionExecutor=OlapProcessPoolClient.Instance.OlapProcessPool
					.RemotingExecutorGet(parameterAction.Action.ExecutorID);
				if(actionExecutor==null)
					{
					// An unknown GUID is answered with asNotFound and esUnknown instead of an
					// exception, so a poller can tell "gone" apart from a failure.
					return new ActionExecutionStatusResult()
						{
						Status=ActionStatus.asNotFound, ExecutionStatus=ExecutionStatus.esUnknown
						};
					}

				//Ping the Object
				OlapProcessPoolClient.Instance.OlapProcessPool.Ping(parameterAction.Action.ExecutorID);

				//Get the ActionExecutionStatus
				return new ActionExecutionStatusResult()
					{
					Status=actionExecutor.CurrentAction.Status,
					ExecutionStatus=actionExecutor.CurrentAction.ExecutionStatus
					};
				}
			catch(Exception e)
				{
				// Failures from the ping or from reading the current action are returned in the
				// result and are not thrown.
				return new ActionExecutionStatusResult() {Exception=e};
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region ActionQueue
		
		/// <summary>
		/// First step of the action sequence. It borrows an executor for the action, writes the new
		/// executor GUID onto the action, and queues the action unless the pool reports the server
		/// busy. On success the executor is not handed back here; ActionExecuteEnd returns it to
		/// the pool in its finally block.
		/// </summary>
		ActionQueueResult IOlapActionExecutor.ActionExecuteQueue
			(ref DataPortalTicket dataPortalTicket, OlapDataPortalBase dataPortalObject,
			OlapDataPortalParameterAction parameterAction)
			{
			// Declared outside the try so the catch can return it. It is still null if the
			// constructor below throws.
			OlapRequestInfo requestInfo=null;
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheckWithoutTimeout(dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}

			OlapRemotingExecutor executor=null;
			// Filled by the out parameter of RemotingExecutorGet. On a busy server it still
			// identifies the reserved executor.
			Guid executorID;
			try
				{
				//Create the request info
				requestInfo=new OlapRequestInfo(RequestKind.rkComplex);

				//Get the actionExecutor
				executor=OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorGet(parameterAction,
					out executorID, ref requestInfo);
				// ExecutionStatusGet, ExecutionCancelGet and ActionExecuteEnd find the executor
				// through this GUID on the returned action.
				parameterAction.Action.ExecutorID=executorID;
				// When ServerBusy is set, nothing is queued, and the caller reads the busy flag
				// from RequestInfo in the result.
				if(!requestInfo.ServerBusy)
					{
					//Queue the executor
					executor.ActionExecuteQueue(ref parameterAction);
					}
				return new ActionQueueResult() {Action=parameterAction.Action, RequestInfo=requestInfo};
				}
			catch(Exception e)
				{
				// A failure after borrowing hands the executor back so it does not stay checked
				// out. executor is still null if RemotingExecutorGet itself threw.
				if(executor!=null) OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorReturn(executor);
				return new ActionQueueResult() {Exception=e, RequestInfo=requestInfo};
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region ActionResultGet

		/// <summary>
		/// Last step of the action sequence. It finds the executor by GUID, ends the action and
		/// gives the executor back to the pool in finally, whether ending succeeded or not. Both
		/// the executor's own error and any exception thrown here come back in the result's
		/// Exception.
		/// </summary>
		ActionResult IOlapActionExecutor.ActionExecuteEnd
			(ref DataPortalTicket dataPortalTicket, OlapDataPortalBase dataPortalObject,
			OlapDataPortalParameterAction parameterAction)
			{
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheckWithoutTimeout(dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}

			OlapRemotingExecutor executor=null;
			try
				{
				//Get the actionExecutor
				executor=OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorGet(parameterAction.Action.ExecutorID);
				if(executor==null)
					{
					// A missing executor becomes an exception that carries the pool's state for
					// that GUID. The catch below turns it into a result rather than letting it
					// escape.
					throw new ExceptionOlapDataPortalExecutor("ResultGet tried to find OlapExecutor after Queue, but did not find it", OlapProcessPoolClient.Instance.OlapProcessPool.OlapExecutorStateGet(parameterAction.Action.ExecutorID), null);
					}
		
				//End the Action
				OlapDataPortalResultAction result=executor.ActionExecuteEnd(ref parameterAction);
				// The executor's result may carry its own exception, and that exception is copied
				// into the returned ActionResult.
				return new ActionResult()
					{
					Action=parameterAction.Action, Exception=result.Exception
					};
				}
			catch(Exception e)
				{
				return new ActionResult() {Action=parameterAction.Action, Exception=e};
				}
			finally
				{
				// Runs after both the success path and the catch, so the borrowed executor is
				// returned exactly once per call when one was found.
				if(executor!=null)
					OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorReturn(executor);
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region AncestorsGet

		/// <summary>
		/// Query methods like this one have no catch. Exceptions from the pool or the executor go
		/// straight to the caller, and the ticket is still renewed in finally. exceptionRemote is
		/// assigned only by the executor call.
		/// </summary>
		OlapDataPortalResultAncestors IOlapDataPortalExecutor.AncestorsGet(ref DataPortalTicket dataPortalTicket,
			OlapDataPortalBase dataPortalObject, OlapDataPortalParameterAncestors parameterAncestors,
			out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheck(dataPortalObject.TicketTimeout, dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			try
				{
				//Get the OlapExecutor
				OlapRemotingExecutor executor=OlapProcessPoolClient.Instance.OlapProcessPool
					.RemotingExecutorGet(parameterAncestors);

				//Execute the request to the real data portal
				OlapDataPortalResultAncestors results=executor.AncestorsGet(parameterAncestors, out exceptionRemote);

				//Return the executor to the queue
				OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorReturn(executor);

				// The executor has already been handed back before the result goes out.
				return results;
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region Drillthrough

		/// <summary>
		/// Same borrow, call and return sequence as AncestorsGet, applied to a drillthrough request
		/// that yields a table.
		/// </summary>
		OlapDataPortalResultTable IOlapDataPortalExecutor.Drillthrough(ref DataPortalTicket dataPortalTicket,
			OlapDataPortalBase dataPortalObject,
			OlapDataPortalParameterDrillthrough parameterDrillthrough, out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheck(dataPortalObject.TicketTimeout, dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			try
				{
				//Get the OlapExecutor
				OlapRemotingExecutor executor=OlapProcessPoolClient.Instance.OlapProcessPool
					.RemotingExecutorGet(parameterDrillthrough);

				//Execute the request to the real data portal
				OlapDataPortalResultTable results=executor.Drillthrough(parameterDrillthrough, out exceptionRemote);

				//Return the executor to the queue
				OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorReturn(executor);

				return results;
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region MDXExecute

		/// <summary>
		/// Runs an MDX request on a borrowed executor and returns the multidimensional data set.
		/// Remote-side errors come back through exceptionRemote.
		/// </summary>
		OlapDataPortalResultMDDataSet IOlapDataPortalExecutor.MDXExecute(ref DataPortalTicket dataPortalTicket,
			OlapDataPortalBase dataPortalObject,
			OlapDataPortalParameterMDX parameterMDX, out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheck(dataPortalObject.TicketTimeout, dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			try
				{
				//Get the OlapExecutor
				OlapRemotingExecutor executor=OlapProcessPoolClient.Instance.OlapProcessPool
					.RemotingExecutorGet(parameterMDX);

				//Execute the request to the real data portal
				OlapDataPortalResultMDDataSet results=executor.MDXExecute(parameterMDX, out exceptionRemote);

				//Return the executor to the queue
				OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorReturn(executor);

				return results;
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region MetadataDiscover

		/// <summary>
		/// Applies an optional "Database" parameter to the connection info before an executor is
		/// chosen, since RemotingExecutorGet receives the updated parameterMetadata. It then runs
		/// metadata discovery with a list taken from Limitations.Allowed for the server, but only
		/// when the connection type is octAS. Any other connection type gets an empty list.
		/// </summary>
		OlapDataPortalResultTable IOlapDataPortalExecutor.MetadataDiscover(ref DataPortalTicket dataPortalTicket,
			OlapDataPortalBase dataPortalObject,
			OlapDataPortalParameterMetadata parameterMetadata, out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				// Unlike the other query methods, this one passes 0 as the first ValidCheck
				// argument instead of TicketTimeout.
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheck(0, dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			// Nothing is handed back to the pool if SetDatabase, RemotingExecutorGet or
			// MetadataDiscover throws, because the return call is only reached on success.
			try
				{
				//Set the connection info database if defined as a parameter
				object database;
				// The (string) cast passes a null reference through as null and throws
				// InvalidCastException for a non-string value. SetDatabase runs before RemotingExecutorGet
				// receives parameterMetadata.
				parameterMetadata.Parameters.Find("Database", out database);
				parameterMetadata.SetDatabase((string)database);
		
				//Get the OlapExecutor
				OlapRemotingExecutor executor=OlapProcessPoolClient.Instance.OlapProcessPool
					.RemotingExecutorGet(parameterMetadata);

				//Execute the request to the real data portal
				OlapDataPortalResultTable results=executor.MetadataDiscover(parameterMetadata,
					parameterMetadata.ConnectionInfo.Type==OlapConnectionType.octAS
					? Limitations.Allowed(parameterMetadata.ConnectionInfo.ServerInfo.Server)
					: new System.Collections.Generic.List<string>(),
					out exceptionRemote);

				//Return the executor to the queue
				OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorReturn(executor);

				return results;
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region Test

		/// <summary>
		/// Tests a connection in three stages: check whether the named database is allowed, borrow
		/// an executor (which can fail for local cubes or OLE DB), then run the executor's test.
		/// Afterwards it closes pooled processes as needed. Errors of the kinds handled here become
		/// a failed OlapDataPortalResultTest instead of an exception.
		/// </summary>
		OlapDataPortalResultTest IOlapDataPortalExecutor.Test(ref DataPortalTicket dataPortalTicket,
			OlapDataPortalBase dataPortalObject,
			OlapDataPortalParameterTest parameterTest, out ExceptionRemote exceptionRemote)
			{
			FrameworkBase.Log.Tracer.EnterMethod("OlapDataPortalExecutorLocal.Test");

			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheck(dataPortalObject.TicketTimeout, dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			// Set early because the early returns below would otherwise leave the out parameter
			// unassigned. Only a Limitations failure or the executor's test overwrites it.
			exceptionRemote=null;
			try
				{
				string database=parameterTest.Database;
				bool databaseExist=false;
				try
					{
					// True without consulting Limitations when no database is named or the
					// connection type is not octAS. For example, database null gives true at once.
					// Otherwise the result depends on whether Limitations.Allowed accepts this
					// server and database pair.
					databaseExist=(
						database==null
						|| parameterTest.ConnectionInfo.Type!=OlapConnectionType.octAS
						|| Limitations.Allowed(parameterTest.ConnectionInfo.ServerInfo.Server, database)
						);
					}
				catch(ExceptionLimitations e)
					{
					// databaseExist stays false, so the method returns the "does not exist" result
					// while exceptionRemote carries the limitations error.
					exceptionRemote=new ExceptionRemote(e);
					}
				if(databaseExist)
					{
					OlapRemotingExecutor executor=null;
					try
						{
						// For local cube connections this is where a bad cube path or file
						// surfaces, which is why the catch below inspects the exception chain.
						executor=OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorGet(parameterTest);
						}
					//No LocalCube
					catch(Exception eCube)
						{
						// Searches the inner exceptions for an OleDbException or an
						// ExceptionLocalCube. Either one is reported as a failed test with that
						// exception; anything else is rethrown unchanged.
						Exception eCubeInner=ExceptionUtils.InnerAnyOfFind(eCube, typeof(System.Data.OleDb.OleDbException),
							typeof(ExceptionLocalCube));
						System.Data.OleDb.OleDbException eOleDB=eCubeInner as System.Data.OleDb.OleDbException;
						if(eOleDB!=null)
							{
							return new OlapDataPortalResultTest(false, eOleDB, null);
							}
						ExceptionLocalCube eCubeInterpreted=eCubeInner as ExceptionLocalCube;
						if(eCubeInterpreted!=null)
							{
							return new OlapDataPortalResultTest(false, eCubeInterpreted, null);
							}
						// A bare throw keeps the original stack trace for failures that are not
						// connection problems.
						throw;
						}
					//Execute the request to the real data portal
					FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Verbose,
						"OlapDataPortalExecutorLocal.Test", "Before executor.Test");
					// This assignment replaces the null set above. A limitations error cannot be
					// lost here, because this branch runs only when databaseExist is true.
					OlapDataPortalResultTest result=executor.Test(parameterTest, out exceptionRemote);
					FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Verbose,
						"OlapDataPortalExecutorLocal.Test", "After executor.Test");
		
					//Return the executor to the queue
					OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorReturn(executor);

					//Erase the ConnectionInfo (only for local cube connections)
					if(parameterTest.ConnectionInfo.Type==OlapConnectionType.octLocalCube)
						{
						// Local cube connections always have their pooled processes closed,
						// whether the test succeeded or failed.
						ArrayList connectionInfo=new ArrayList();
						// Each entry is a three-slot string array with null in the first slot; the
						// second slot holds the cube path here and the server name in the other
						// branches.
						connectionInfo.Add(new string[]{null, parameterTest.ConnectionInfo.LocalCubeInfo.Path, null});
						OlapProcessPoolClient.Instance.OlapProcessPool.ProcessesForUserClose(connectionInfo);
						}
					else if(!result.Success) //Delete the connection if the test fails
						{
						// A failed test against a server closes the processes for that server and
						// database, so a broken connection is not reused.
						ArrayList connectionInfo=new ArrayList();
						connectionInfo.Add(new string[]
							{null, parameterTest.ConnectionInfo.ServerInfo.Server, parameterTest.Database});
						OlapProcessPoolClient.Instance.OlapProcessPool.ProcessesForUserClose(connectionInfo);
						}
					else if(String.IsNullOrEmpty(parameterTest.Database)) //Delete the connection if no database name
						{
						// A successful test without a database name closes the server-level
						// processes. A successful test with a database keeps its pooled processes
						// open.
						ArrayList connectionInfo=new ArrayList();
						connectionInfo.Add(new string[]{null, parameterTest.ConnectionInfo.ServerInfo.Server, null});//Without database
						OlapProcessPoolClient.Instance.OlapProcessPool.ProcessesForUserClose(connectionInfo);
						}

					FrameworkBase.Log.Tracer.ExitMethod("OlapDataPortalExecutorLocal.Test");
					return result;
					}
				FrameworkBase.Log.Tracer.ExitMethod("OlapDataPortalExecutorLocal.Test");
				// The message includes the requested name. It is reached when Limitations rejected
				// the database or threw ExceptionLimitations.
				return new OlapDataPortalResultTest(false, new OlapFramework.AdomdClient.AdomdErrorResponseException("Database '"+database+"' does not exist."), null);
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region UpdateCube

		OlapDataPortalResultStatus IOlapDataPortalExecutor.UpdateCube(ref DataPortalTicket dataPortalTicket,
			OlapDataPortalBase dataPortalObject,
			OlapDataPortalParameterUpdateCube parameterUpdateCube, out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheck(dataPortalObject.TicketTimeout, dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			try
				{
				//Get the OlapExecutor
				OlapRemotingExecutor executor=OlapProcessPoolClient.Instance.OlapProcessPool
					.RemotingExecutorGet(parameterUpdateCube);

				//Execute the request to the real data portal
				OlapDataPortalResultStatus results=executor.UpdateCube(parameterUpdateCube, out exceptionRemote);

				//Return the executor to the queue
				OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorReturn(executor);

				return results;
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		/// <summary>
		/// The single shared instance; the private constructor leaves this as the only way to
		/// obtain one.
		/// </summary>
		public static OlapDataPortalExecutorLocal Instance {get{return instance;}}

		//Stateless methods
		#region IOlapQueueExecutor
		
		#region Cancel

		private static void ThreadCancel(object objectState)
			{
			// The state array is packed by IOlapQueueExecutor.Cancel: slot 0 is the executor GUID
			// as a string and slot 1 is the caller's WindowsIdentity.
			Object[] objectStateArray=(Object[])objectState;
			// The pool cancel runs under the requester's identity. Undo in finally restores the
			// worker thread's own identity, even when the cancel fails.
			System.Security.Principal.WindowsImpersonationContext impersonationContext=
				((System.Security.Principal.WindowsIdentity)objectStateArray[1]).Impersonate();
			try
				{
				// A malformed GUID string makes the Guid constructor throw a FormatException,
				// which the catch below only logs.
				OlapProcessPoolClient.Instance.OlapProcessPool.Cancel(new Guid((string)(objectStateArray[0])));
				}
			catch(Exception e)
				{
				// No caller waits on this work item, so failures can only be traced.
				FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Error,
					"OlapDataPortalExecutorLocal.ThreadCancel", e.ToString());
				}
			finally
				{
				impersonationContext.Undo();
				}
			}

		/// <summary>
		/// Queues the cancel as a fire-and-forget work item and returns at once. The cancellation
		/// may not have happened yet when the call returns, and exceptionRemote is always null.
		/// </summary>
		void IOlapQueueExecutor.Cancel(ref DataPortalTicket dataPortalTicket,
			OlapDataPortalBase dataPortalObject, string executorID, out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheckWithoutTimeout(dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			// Set before the work item is queued, because no result from the worker ever comes
			// back to this method.
			exceptionRemote=null;
			try
				{
				//Cancel the request to the real data portal
				System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ThreadCancel),
					new object[] {executorID, System.Security.Principal.WindowsIdentity.GetCurrent()});
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region Ping

		/// <summary>
		/// Keeps a queued executor's pool entry alive between Queue and ResultGet. A malformed
		/// executorID throws a FormatException from the Guid constructor, after which finally still
		/// renews the ticket.
		/// </summary>
		void IOlapQueueExecutor.Ping(ref DataPortalTicket dataPortalTicket,
			OlapDataPortalBase dataPortalObject, string executorID, out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheckWithoutTimeout(dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			exceptionRemote=null;
			try
				{
				//Ping the Object
				OlapProcessPoolClient.Instance.OlapProcessPool.Ping(new Guid(executorID));
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region Queue

		/// <summary>
		/// Starts a paged download. It sets the compression level, borrows an executor, which also
		/// gives a GUID and fills requestInfo, and queues the page request unless the server is
		/// busy. The returned GUID string is what ResultGet, Ping and Cancel expect later.
		/// </summary>
		string IOlapQueueExecutor.Queue(ref DataPortalTicket dataPortalTicket,
			OlapDataPortalBase dataPortalObject, OlapDataPortalParameterPage parameterPage,
			ref OlapRequestInfo requestInfo, out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheck(dataPortalObject.TicketTimeout, dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			exceptionRemote=null;
			try
				{
				//Get CompressionLevel from the config file.
				string compressionLevel=System.Configuration.ConfigurationManager.AppSettings["CompressionLevel"];
				// A missing "CompressionLevel" setting gives -1. Otherwise the setting is parsed
				// with the invariant culture, so "6" becomes 6, and a non-numeric value throws a
				// FormatException to the caller.
				parameterPage.CompressionLevel=(
					compressionLevel==null
					? -1
					: int.Parse(compressionLevel, System.Globalization.CultureInfo.InvariantCulture)
					);

				//Get the OlapExecutor
				Guid executorID;
				OlapRemotingExecutor executor=OlapProcessPoolClient.Instance.OlapProcessPool
					.RemotingExecutorGet(parameterPage, out executorID, ref requestInfo);

				//Queue the queueRequest to the executor
				if(requestInfo.ServerBusy)
					{
					// A busy server still yields a GUID, but nothing was queued; the caller has to
					// inspect requestInfo.ServerBusy.
					return executorID.ToString();
					}
		
				// The executor is not returned to the pool here; ResultGet hands it back after
				// reading the result.
				executor.Queue(parameterPage);
				return executorID.ToString();
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region ResultGet

		private static void ThreadMDXStatisticsSave(object objectState)
			{
			// The state array is packed by ResultGet: slot 0 is the MDXStatisticsClass object and
			// slot 1 is the caller's WindowsIdentity.
			Object[] objectStateArray=(Object[])objectState;
			OlapFramework.Business.MDXStatisticsClass mdxStatisticsObject=
				(OlapFramework.Business.MDXStatisticsClass)objectStateArray[0];
			System.Security.Principal.WindowsImpersonationContext impersonationContext=
				((System.Security.Principal.WindowsIdentity)objectStateArray[1]).Impersonate();
			try
				{
				mdxStatisticsObject.Details.IsAutoFetched=false;
				mdxStatisticsObject.Save();
				}
			catch(Exception e)
				{
				// Saving happens after ResultGet has returned, so errors can only be traced and
				// never reach the client.
				FrameworkBase.Log.Tracer.Write(System.Diagnostics.TraceLevel.Error,
					"OlapDataPortalExecutorLocal.ThreadMDXStatisticsSave", e.ToString());
				}
			finally
				{
				impersonationContext.Undo();
				}
			}

		/// <summary>
		/// Second half of the Queue sequence. It parses the GUID, finds the executor, collects its
		/// results, statistics and exception, and always hands the executor back. A missing
		/// executor or a bad GUID throws; an error while reading results comes back through
		/// exceptionRemote with null results.
		/// </summary>
		OlapDataPortalResultDownload IOlapQueueExecutor.ResultGet(ref DataPortalTicket dataPortalTicket,
			OlapDataPortalBase dataPortalObject, string executorID, System.IO.Stream streamToWrite,
			EventHandlerDownloadProgressChanged handlerProgressChanged, System.Threading.WaitHandle eventCancel,
			bool statisticsSave, out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheckWithoutTimeout(dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			exceptionRemote=null;
			try
				{
				//Get the OlapExecutor
				Guid olapExecutorID=new Guid(executorID);
				// Looks up the executor by GUID only. No new executor is borrowed, so this must
				// follow a Queue call that produced the ID.
				OlapRemotingExecutor executor=OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorGet(olapExecutorID);
				if(executor==null)
					{
					// Thrown rather than packed into exceptionRemote. The pool's state for the
					// GUID is attached to help tell an expired entry from one that was never
					// queued.
					throw new ExceptionOlapDataPortalExecutor("ResultGet tried to find OlapExecutor after Queue, but did not find it", OlapProcessPoolClient.Instance.OlapProcessPool.OlapExecutorStateGet(olapExecutorID), null);
					}
				OlapDataPortalResultDownload results=null;
				Exception exception;
				try
					{
					OlapFramework.Business.MDXStatisticsClass statistics;
					executor.ResultGet(out statistics, out results, out exception);
					// The cast requires the portal object to be an OlapDataPortalLocal. An
					// InvalidCastException here is caught below and wrapped like any executor
					// failure.
					if(((OlapDataPortalLocal)dataPortalObject).Statistics)
						{
						if(statisticsSave)
							{
							// Statistics are saved only when both the portal's Statistics flag and
							// the statisticsSave argument are true. The save runs on a work item,
							// so the download result is not held up by it.
							System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ThreadMDXStatisticsSave),
								new object[] {statistics, System.Security.Principal.WindowsIdentity.GetCurrent()});
							}
						}
					}
				catch(Exception e)
					{
					// Partial results are dropped; the wrapped exception carries the pool state of
					// the executor at the time of failure.
					results=null;
					OlapExecutorState state=OlapProcessPoolClient.Instance.OlapProcessPool.OlapExecutorStateGet(olapExecutorID);
					exception=new ExceptionOlapDataPortalExecutor("Exception occured during executor.ResultGet", state, e);
					}
				finally
					{
					// The executor goes back to the pool whether ResultGet succeeded or threw.
					OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorReturn(executor);
					}

				// exception is assigned on both paths, either by the executor or by the catch
				// above. null means success.
				if(exception!=null)
					{
					exceptionRemote=new FrameworkBase.Exceptions.ExceptionRemote(exception);
					}

				return results;
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#endregion

		#region IOlapSecurityExecutor

		#region ConnectionsFromPoolRemove

		private void ThreadConnectionsFromPoolRemove(object objectState)
			{
			// ThreadParameterSecurity carries the list to close, the identity to impersonate, an
			// Exception slot and the event that the queuing thread waits on.
			ThreadParameterSecurity threadParameter=(ThreadParameterSecurity)objectState;
			System.Security.Principal.WindowsImpersonationContext impersonationContext=
				threadParameter.Identity.Impersonate();
			ArrayList usersDatabases=(ArrayList)threadParameter.Parameter;
			try
				{
				OlapProcessPoolClient.Instance.OlapProcessPool.ProcessesForUserClose(usersDatabases);
				}
			catch(Exception e)
				{
				// Stored instead of thrown so the waiting thread can rethrow it wrapped in
				// ExceptionOlapDataPortalExecutor.
				threadParameter.Exception=e;
				}
			finally
				{
				impersonationContext.Undo();
				// Set last in finally so the waiting caller always wakes, after the identity has
				// been restored and the exception slot filled.
				threadParameter.Event.Set();
				}
			}
		#endregion

		#region CubeExistCheck

		/// <summary>
		/// The executor returns a two-element bool array: slot 0 says whether the cube exists and
		/// slot 1 says whether it is a local cube, which goes out through isLocalCube.
		/// </summary>
		bool IOlapSecurityExecutor.CubeExistCheck(ref DataPortalTicket dataPortalTicket, OlapDataPortalBase dataPortalObject,
			OlapDataPortalParameterCubeCheck parameterCubesCheck, out bool isLocalCube, out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheckWithoutTimeout(dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			try
				{
				//Get the OlapExecutor
				OlapRemotingExecutor executor=OlapProcessPoolClient.Instance.OlapProcessPool
					.RemotingExecutorGet(parameterCubesCheck);

				//Execute the request to the real data portal
				bool[] returnValue=executor.CubeExistCheck(parameterCubesCheck, out exceptionRemote);

				isLocalCube=returnValue[1];
				//Return the executor to the queue
				OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorReturn(executor);

				return returnValue[0];
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region CubesExistCheck

		/// <summary>
		/// Checks several cubes in one executor call and returns the collection built by the
		/// executor unchanged.
		/// </summary>
		OlapFramework.Olap.Security.CollectionInfo IOlapSecurityExecutor.CubesExistCheck
			(ref DataPortalTicket dataPortalTicket, OlapDataPortalBase dataPortalObject,
			OlapDataPortalParameterCubesCheck parameterCubesCheck, out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheckWithoutTimeout(dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			try
				{
				//Get the OlapExecutor
				OlapRemotingExecutor executor=OlapProcessPoolClient.Instance.OlapProcessPool
					.RemotingExecutorGet(parameterCubesCheck);

				//Execute the request to the real data portal
				OlapFramework.Olap.Security.CollectionInfo returnValue=executor.CubesExistCheck(parameterCubesCheck, out exceptionRemote);

				//Return the executor to the queue
				OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorReturn(executor);
	
				return returnValue;
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region CubesGet

		/// <summary>
		/// Lists cubes for the security parameters through one borrowed executor. Exceptions
		/// propagate, and remote errors come back through exceptionRemote.
		/// </summary>
		OlapFramework.Olap.Security.CollectionInfo IOlapSecurityExecutor.CubesGet
			(ref DataPortalTicket dataPortalTicket, OlapDataPortalBase dataPortalObject,
			OlapDataPortalParameterSecurityCubes parameterCubesGet, out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheckWithoutTimeout(dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			try
				{
				//Get the OlapExecutor
				OlapRemotingExecutor executor=OlapProcessPoolClient.Instance.OlapProcessPool
					.RemotingExecutorGet(parameterCubesGet);

				//Execute the request to the real data portal
				OlapFramework.Olap.Security.CollectionInfo returnValue=executor.CubesGet(parameterCubesGet, out exceptionRemote);

				//Return the executor to the queue
				OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorReturn(executor);
	
				return returnValue;
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region DatabasesGet

		/// <summary>
		/// Lists databases for the security parameters using the same borrow, call and return
		/// sequence as CubesGet.
		/// </summary>
		OlapFramework.Olap.Security.CollectionInfo IOlapSecurityExecutor.DatabasesGet(ref DataPortalTicket dataPortalTicket,
			OlapDataPortalBase dataPortalObject, OlapDataPortalParameterSecurityDatabases parameterDatabasesGet,
			out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheckWithoutTimeout(dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			try
				{
				//Get the OlapExecutor
				OlapRemotingExecutor executor=OlapProcessPoolClient.Instance.OlapProcessPool
					.RemotingExecutorGet(parameterDatabasesGet);

				//Execute the request to the real data portal
				OlapFramework.Olap.Security.CollectionInfo returnValue=executor.DatabasesGet(parameterDatabasesGet, out exceptionRemote);

				//Return the executor to the queue
				OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorReturn(executor);
	
				return returnValue;
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region DimensionsGet

		/// <summary>
		/// Lists dimensions through a borrowed executor. The executor is handed back only when the
		/// call returns normally.
		/// </summary>
		OlapFramework.Olap.Security.CollectionInfo IOlapSecurityExecutor.DimensionsGet
			(ref DataPortalTicket dataPortalTicket, OlapDataPortalBase dataPortalObject,
			OlapDataPortalParameterSecurityDimensions parameterDimensionsGet, out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheckWithoutTimeout(dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			try
				{
				//Get the OlapExecutor
				OlapRemotingExecutor executor=OlapProcessPoolClient.Instance.OlapProcessPool
					.RemotingExecutorGet(parameterDimensionsGet);

				//Execute the request to the real data portal
				OlapFramework.Olap.Security.CollectionInfo returnValue=executor.DimensionsGet(parameterDimensionsGet, out exceptionRemote);

				//Return the executor to the queue
				OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorReturn(executor);
	
				return returnValue;
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region HierarchiesGet

		/// <summary>
		/// Lists hierarchies through a borrowed executor, passing its CollectionInfo result
		/// straight through.
		/// </summary>
		OlapFramework.Olap.Security.CollectionInfo IOlapSecurityExecutor.HierarchiesGet
			(ref DataPortalTicket dataPortalTicket, OlapDataPortalBase dataPortalObject,
			OlapDataPortalParameterSecurityHierarchies parameterHierarchiesGet, out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheckWithoutTimeout(dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			try
				{
				//Get the OlapExecutor
				OlapRemotingExecutor executor=OlapProcessPoolClient.Instance.OlapProcessPool
					.RemotingExecutorGet(parameterHierarchiesGet);

				//Execute the request to the real data portal
				OlapFramework.Olap.Security.CollectionInfo returnValue=executor.HierarchiesGet(parameterHierarchiesGet, out exceptionRemote);

				//Return the executor to the queue
				OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorReturn(executor);
	
				return returnValue;
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region LevelsGet

		/// <summary>
		/// Returns the level names as a plain string array produced by the executor.
		/// </summary>
		string[] IOlapSecurityExecutor.LevelsGet(ref DataPortalTicket dataPortalTicket,
			OlapDataPortalBase dataPortalObject, OlapDataPortalParameterSecurityLevels parameterLevelsGet,
			out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheckWithoutTimeout(dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			try
				{
				//Get the OlapExecutor
				OlapRemotingExecutor executor=OlapProcessPoolClient.Instance.OlapProcessPool
					.RemotingExecutorGet(parameterLevelsGet);

				//Execute the request to the real data portal
				string[] returnValue=executor.LevelsGet(parameterLevelsGet, out exceptionRemote);

				//Return the executor to the queue
				OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorReturn(executor);
	
				return returnValue;
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region RoleInfoDelete

		/// <summary>
		/// Deletes roles one entry at a time, each with its own borrowed executor. After each
		/// successful delete, it closes the pooled processes for the user and database list the
		/// executor returned, and waits for that to finish. The first failure throws and stops the
		/// loop, and deletes already done stay done. An empty array does nothing.
		/// </summary>
		void IOlapSecurityExecutor.RoleInfoDelete(ref DataPortalTicket dataPortalTicket,
			OlapDataPortalBase dataPortalObject, OlapDataPortalParameterSecurityRoles[] parameterRoleInfoSet,
			out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheckWithoutTimeout(dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			// Stays null for an empty input array, because the executor never assigns it.
			exceptionRemote=null;
			try
				{
				//Get the OlapExecutor
				foreach(OlapDataPortalParameterSecurityRoles parameterRoleInfo in parameterRoleInfoSet)
					{
					OlapRemotingExecutor executor=OlapProcessPoolClient.Instance.OlapProcessPool
						.RemotingExecutorGet(parameterRoleInfo);

					//Execute the request to the real data portal
					ArrayList usersDatabases=executor.RoleInfoDelete(parameterRoleInfo, out exceptionRemote);

					//Return the executor to the queue
					OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorReturn(executor);
		
					if(exceptionRemote==null)
						{
						// Queued on a work item and then awaited with WaitOne, so the cleanup is
						// finished, or has failed, before the next role is processed.
						ThreadParameterSecurity threadParameter=new ThreadParameterSecurity(usersDatabases);
						System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ThreadConnectionsFromPoolRemove),
							threadParameter);
						threadParameter.Event.WaitOne();
						if(threadParameter.Exception!=null)
							{
							throw new ExceptionOlapDataPortalExecutor(
								"Error in the thread 'ThreadConnectionsFromPoolRemove'.", threadParameter.Exception);
							}
						}
					else
						{
						// A remote error is turned into a thrown exception here, unlike
						// RoleInfoSet, which leaves it in exceptionRemote.
						throw new ExceptionOlapDataPortalExecutor(
							"Error in the 'OlapRemotingExecutor.RoleInfoDelete'.", exceptionRemote.Exception);
						}
					}
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region RoleInfoGet

		/// <summary>
		/// Reads one role's settings through a borrowed executor and returns the RoleInfo
		/// unchanged.
		/// </summary>
		OlapFramework.Olap.Security.RoleInfo IOlapSecurityExecutor.RoleInfoGet(ref DataPortalTicket dataPortalTicket,
			OlapDataPortalBase dataPortalObject, OlapDataPortalParameterSecurityRoleInfo parameterRoleInfoGet,
			out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheckWithoutTimeout(dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			try
				{
				//Get the OlapExecutor
				OlapRemotingExecutor executor=OlapProcessPoolClient.Instance.OlapProcessPool
					.RemotingExecutorGet(parameterRoleInfoGet);

				//Execute the request to the real data portal
				OlapFramework.Olap.Security.RoleInfo roleInfo=executor.RoleInfoGet(parameterRoleInfoGet, out exceptionRemote);

				//Return the executor to the queue
				OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorReturn(executor);
	
				return roleInfo;
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region RoleInfoSet

		/// <summary>
		/// Applies role settings, then closes the pooled processes listed in the executor's
		/// returned user and database list so the new settings take effect on fresh connections. A
		/// remote error skips the cleanup and stays in exceptionRemote without being thrown.
		/// </summary>
		void IOlapSecurityExecutor.RoleInfoSet(ref DataPortalTicket dataPortalTicket,
			OlapDataPortalBase dataPortalObject, OlapDataPortalParameterSecurityRoleInfo parameterRoleInfoSet,
			out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheckWithoutTimeout(dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			try
				{
				//Get the OlapExecutor
				OlapRemotingExecutor executor=OlapProcessPoolClient.Instance.OlapProcessPool
					.RemotingExecutorGet(parameterRoleInfoSet);

				//Execute the request to the real data portal
				ArrayList usersDatabases=executor.RoleInfoSet(parameterRoleInfoSet, out exceptionRemote);

				//Return the executor to the queue
				OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorReturn(executor);
		
				if(exceptionRemote==null)
					{
					ThreadParameterSecurity threadParameter=new ThreadParameterSecurity(usersDatabases);
					System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ThreadConnectionsFromPoolRemove),
						threadParameter);
					// Blocks until the cleanup work item signals, so the caller returns only after
					// the processes are closed.
					threadParameter.Event.WaitOne();
					if(threadParameter.Exception!=null)
						{
						throw new ExceptionOlapDataPortalExecutor(
							"Error in the thread 'ThreadConnectionsFromPoolRemove'.", threadParameter.Exception);
						}
					}
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region RoleNameForDeleteGet

		/// <summary>
		/// Single-entry form: returns the role names the executor marks for deletion, with remote
		/// errors in exceptionRemote.
		/// </summary>
		string[] IOlapSecurityExecutor.RoleNameForDeleteGet(ref DataPortalTicket dataPortalTicket,
			OlapDataPortalBase dataPortalObject, OlapDataPortalParameterSecurityRoles parameterRoleNameForDeleteGet,
			out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheckWithoutTimeout(dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			exceptionRemote=null;
			try
				{
				//Get the OlapExecutor
				OlapRemotingExecutor executor=OlapProcessPoolClient.Instance.OlapProcessPool
					.RemotingExecutorGet(parameterRoleNameForDeleteGet);

				//Execute the request to the real data portal
				string[] roleNamesForDelete=executor.RoleNamesForDeleteGet(parameterRoleNameForDeleteGet,
					out exceptionRemote);

				//Return the executor to the queue
				OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorReturn(executor);
	
				return roleNamesForDelete;
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region RoleNamesForDeleteGet

		/// <summary>
		/// Collects the deletable role names for each entry into a collection keyed by position:
		/// the first entry goes under key 0, the second under key 1, and so on. The capacity equals
		/// the input length. A remote error on any entry throws and discards the collection built
		/// so far.
		/// </summary>
		KeyValueCollectionEx IOlapSecurityExecutor.RoleNamesForDeleteGet(ref DataPortalTicket dataPortalTicket,
			OlapDataPortalBase dataPortalObject, OlapDataPortalParameterSecurityRoles[] parameterRoleNameForDeleteGet,
			out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheckWithoutTimeout(dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			exceptionRemote=null;
			try
				{
				// An empty input array yields an empty collection, and exceptionRemote stays null.
				KeyValueCollectionEx roleNamesForDeleteCollection=new KeyValueCollectionEx(parameterRoleNameForDeleteGet.Length);

				//Get the OlapExecutor
				foreach(OlapDataPortalParameterSecurityRoles parameterRoleNameForDelete in parameterRoleNameForDeleteGet)
					{
					// The entry's names are added under the current count before its
					// exceptionRemote is checked, so a failing entry is added just before the
					// throw.
					OlapRemotingExecutor executor=OlapProcessPoolClient.Instance.OlapProcessPool
						.RemotingExecutorGet(parameterRoleNameForDelete);

					//Execute the request to the real data portal
					roleNamesForDeleteCollection.Add(roleNamesForDeleteCollection.Count,
						executor.RoleNamesForDeleteGet(parameterRoleNameForDelete, out exceptionRemote));

					//Return the executor to the queue
					OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorReturn(executor);
		
					if(exceptionRemote!=null)
						{
						throw new ExceptionOlapDataPortalExecutor(
							"Error in the 'OlapRemotingExecutor.RoleNamesForDeleteGet'.", exceptionRemote.Exception);
						}
					}
				return roleNamesForDeleteCollection;
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region RolesBackupGet

		/// <summary>
		/// Fetches the role backup for the given parameters through one borrowed executor.
		/// </summary>
		RolesBackupInfo IOlapSecurityExecutor.RolesBackupGet(ref DataPortalTicket dataPortalTicket,
			OlapDataPortalBase dataPortalObject, OlapDataPortalParameterSecurityRolesBackup parameterRolesBackupGet,
			out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheckWithoutTimeout(dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			try
				{
				//Get the OlapExecutor
				OlapRemotingExecutor executor=OlapProcessPoolClient.Instance.OlapProcessPool
					.RemotingExecutorGet(parameterRolesBackupGet);

				//Execute the request to the real data portal
				RolesBackupInfo returnValue=executor.RolesBackupGet(parameterRolesBackupGet, out exceptionRemote);

				//Return the executor to the queue
				OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorReturn(executor);
	
				return returnValue;
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region RolesBackupRestore

		/// <summary>
		/// Restores roles from a backup, then closes the pooled processes listed in
		/// InfoForConnectionRemoval and waits for that cleanup. The list is cleared before return,
		/// so callers receive the restore result without the removal list.
		/// </summary>
		RolesRestoreInfo IOlapSecurityExecutor.RolesBackupRestore(ref DataPortalTicket dataPortalTicket,
			OlapDataPortalBase dataPortalObject, OlapDataPortalParameterSecurityRolesBackup parameterRolesBackupRestore,
			out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheckWithoutTimeout(dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			try
				{
				//Get the OlapExecutor
				OlapRemotingExecutor executor=OlapProcessPoolClient.Instance.OlapProcessPool
					.RemotingExecutorGet(parameterRolesBackupRestore);

				//Execute the request to the real data portal
				RolesRestoreInfo returnValue=executor.RolesBackupRestore(parameterRolesBackupRestore, out exceptionRemote);

				//Return the executor to the queue
				OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorReturn(executor);
		
				if(exceptionRemote==null)
					{
					// Only a restore without a remote error triggers cleanup, and the cleanup uses
					// the list the restore itself produced.
					ThreadParameterSecurity threadParameter=new ThreadParameterSecurity(returnValue.InfoForConnectionRemoval);
					System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ThreadConnectionsFromPoolRemove),
						threadParameter);
					threadParameter.Event.WaitOne();
					if(threadParameter.Exception!=null)
						{
						throw new ExceptionOlapDataPortalExecutor(
							"Error in the thread 'ThreadConnectionsFromPoolRemove'.", threadParameter.Exception);
						}
					}
				// Runs whether or not cleanup happened, so the returned object never carries the
				// connection-removal list.
				returnValue.InfoForConnectionRemoval.Clear();
				return returnValue;
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#region SecurityTest

		/// <summary>
		/// Runs the executor's security test on a borrowed executor and returns its bool result.
		/// </summary>
		bool IOlapSecurityExecutor.SecurityTest(ref DataPortalTicket dataPortalTicket,
			OlapDataPortalBase dataPortalObject, OlapDataPortalParameterSecurityTest parameterSecurityTest,
			out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheckWithoutTimeout(dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			try
				{
				//Get the OlapExecutor
				OlapRemotingExecutor executor=OlapProcessPoolClient.Instance.OlapProcessPool
					.RemotingExecutorGet(parameterSecurityTest);

				//Execute the request in the DataPortal
				bool returnValue=executor.SecurityTest(parameterSecurityTest, out exceptionRemote);

				//Return the executor to the queue
				OlapProcessPoolClient.Instance.OlapProcessPool.RemotingExecutorReturn(executor);
	
				return returnValue;
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}

		/// <summary>
		/// Explicit interface members cannot be called through this directly, hence the cast. The
		/// ticket is checked and renewed once, inside SecurityTest.
		/// </summary>
		bool IOlapSecurityExecutor.SecurityTestSingle(ref DataPortalTicket dataPortalTicket,
			OlapDataPortalBase dataPortalObject, OlapDataPortalParameterSecurityTest parameterSecurityTest,
			out ExceptionRemote exceptionRemote)
			{
			// The executor has one connection test; the single-member test runs it as well.
			return ((IOlapSecurityExecutor)this).SecurityTest(ref dataPortalTicket, dataPortalObject, parameterSecurityTest, out exceptionRemote);
			}
		#endregion

		#region ProcessesForConnectionClose

		/// <summary>
		/// Closes the processes that match the given connection parameters by calling the pool
		/// directly on the calling thread. Unlike the role methods, no executor is borrowed and no
		/// work item is queued.
		/// </summary>
		void IOlapSecurityExecutor.ProcessesForConnectionClose(ref DataPortalTicket dataPortalTicket,
			OlapDataPortalBase dataPortalObject, OlapDataPortalParameterBase parameterBase, out ExceptionRemote exceptionRemote)
			{
			//Check the ticket
			if(dataPortalObject.TicketUse)
				{
				if(dataPortalTicket==null || !dataPortalTicket.ValidCheckWithoutTimeout(dataPortalObject.TicketKey))
					throw new ExceptionAuthenticateRequest();
				}
			exceptionRemote=null;
			try
				{
				OlapProcessPoolClient.Instance.OlapProcessPool.ProcessesForConnectionClose(parameterBase);
				}
			finally
				{
				if(dataPortalObject.TicketUse)
					{
					dataPortalTicket.Renew(dataPortalObject.TicketKey);
					}
				}
			}
		#endregion

		#endregion

		}
	}
