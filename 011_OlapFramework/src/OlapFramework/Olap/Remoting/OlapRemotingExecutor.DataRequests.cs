/*
 * Public request methods that each check the connection, pass the request to a private worker and
 * return its result. They never throw: a failure comes back as a null result plus an
 * ExceptionRemote in the out parameter, and MarkUnused runs on both paths. The private workers
 * validate the parameter and run their command on the shared _connectionAdoMd. When
 * _connectionCloseOnQueryEnd is set, they close that connection in a finally block after every
 * request. MDX results are collected as XML text, and cube updates run inside an ADOMD transaction
 * that is committed on success and rolled back on failure.
 */
using System;
using FrameworkBase.Exceptions;
using System.IO;
using FrameworkBase.Utils;
using System.Text;
using OlapFramework.AdomdClient;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Exceptions;
using OlapFramework.Common.AbortableThreadPools;
using System.Diagnostics;
using FrameworkBase.Log;
using System.Collections.Generic;
using OlapFramework.Utils;

namespace OlapFramework.Olap.Remoting
{
	/// <summary>
	/// Implementation of actual logic of olap remote execution
	/// </summary>
	public partial class OlapRemotingExecutor : MarshalByRefObject , IDisposable
	{
		#region Nested types

		/// <summary>
		/// Signature for a page worker that returns its download result together with any exception
		/// it caught.
		/// </summary>
		private delegate ThreadResultDownload ExecutePrivate(OlapDataPortalParameterPage aParameter);

		/// <summary>
		/// Carries a download result alongside the exception kept by the ThreadResult base, so one
		/// object reports either outcome.
		/// </summary>
		private sealed class ThreadResultDownload : ThreadResult
		{
			private readonly OlapDataPortalResultDownload _Result;

			public ThreadResultDownload(OlapDataPortalResultDownload aResult, Exception aException)
				: base(aException)
			{
				_Result = aResult;
			}

			public OlapDataPortalResultDownload Result
			{
				get
				{
					return _Result;
				}
			}
		}

		#endregion

		#region Methods

		#region Ancestors

		/// <summary>
		/// Returns an AncestorsGet result
		/// </summary>
		/// <param name="aParameter"></param>
		/// <param name="aException"></param>
		/// <returns></returns>
		public OlapDataPortalResultAncestors AncestorsGet(OlapDataPortalParameterAncestors aParameter, out ExceptionRemote aException)
		{
			// Stays null when anything below throws, so callers must look at aException before
			// using the return value.
			OlapDataPortalResultAncestors result = null;
			// The body runs exactly once; the break after the try block leaves the loop only after
			// MarkUnused has run.
			for(;;)
			{
				// Set to null before the try so the out parameter is always assigned and is null
				// on success.
				aException = null;
				try
				{

					#region Sanity checks

					CheckConnectionError();

					#endregion

					result = AncestorsGetPrivate(aParameter);
				}
				catch(Exception e)
				{
					// The failure is wrapped and handed back through the out parameter instead of
					// being rethrown, so the caller receives null plus this error.
					aException = new ExceptionRemote(e);
				}
				finally
				{
					// Runs on success and on failure alike, including when CheckConnectionError
					// throws.
					MarkUnused();
				}

				break;
			}

			return result;
		}

		#endregion

		#region Drillthrough

		/// <summary>
		/// Returns an Drillthrough result
		/// </summary>
		/// <param name="aParameter"></param>
		/// <param name="aException"></param>
		/// <returns></returns>
		public OlapDataPortalResultTable Drillthrough(OlapDataPortalParameterDrillthrough aParameter, out ExceptionRemote aException)
		{
			OlapDataPortalResultTable result = null;
			for(;;)
			{
				aException = null;
				try
				{

					#region Sanity checks

					CheckConnectionError();

					#endregion

					// Only ConnectionInfo.Type decides the path: local cube connections use one
					// drillthrough routine and every other type uses the remote database routine.
					result = aParameter.ConnectionInfo.Type == OlapConnectionType.octLocalCube ? DrillthroughLocalCubePrivate(aParameter) : DrillthroughRemoteDatabasePrivate(aParameter);
				}
				catch(Exception e)
				{
					aException = new ExceptionRemote(e);
				}
				finally
				{
					MarkUnused();
				}

				break;
			}
			return result;
		}

		#endregion

		#region MDXExecute

		/// <summary>
		/// Returns an MDXExecute result
		/// </summary>
		/// <param name="aParameter"></param>
		/// <param name="aException"></param>
		/// <returns></returns>
		public OlapDataPortalResultMDDataSet MDXExecute(OlapDataPortalParameterMDX aParameter, out ExceptionRemote aException)
		{
			OlapDataPortalResultMDDataSet result = null;
			for(;;)
			{
				aException = null;
				try
				{

					#region Sanity checks

					CheckConnectionError();

					#endregion

					result = MDXExecutePrivate(aParameter);
				}
				catch(Exception e)
				{
					aException = new ExceptionRemote(e);
				}
				finally
				{
					MarkUnused();
				}

				break;
			}

			return result;
		}

		/// <summary>
		/// Encodes the MDX, runs it as an XML reader over a writer chain that fills a
		/// StringBuilder, and wraps the collected XML text in the result.
		/// </summary>
		private OlapDataPortalResultMDDataSet MDXExecutePrivate(OlapDataPortalParameterMDX aParameter)
		{
			try
			{
				#region Sanity checks

				CheckParameter(aParameter);

				#endregion

				#region prepare needed objects

				// This encoded text is what is sent to the server, and the same text is quoted in
				// the failure message below.
				string select = StringUtils.MDXEncode(aParameter.MDX);

				#endregion

				#region create command

				using(AdomdCommand command = new AdomdCommand(select, _connectionAdoMd))
				{
					#region try to get data

					StringBuilder result = new StringBuilder();
					try
					{
						// The StreamWrapper sits over a StringWriter that appends into result. The
						// reader from ExecuteXmlReader is drained by ReaderReadToEnd while it is
						// still open, then disposed before the wrappers.
						using(StringWriter writer = new StringWriter(result))
						{
							using(StreamWrapper streamWrapper = new StreamWrapper(writer))
							{
								using(command.ExecuteXmlReader(streamWrapper))
								{
									streamWrapper.ReaderReadToEnd();
								}
							}
						}
					}
					catch(Exception e)
					{
						// Any failure while executing or reading is rethrown with the MDX text
						// attached. The outer finally still closes the connection.
						throw new ExceptionFramework("MDXExecutePrivate: failed to run MDX: \n" + select, e);
					}

					return new OlapDataPortalResultMDDataSet(result.ToString());

					#endregion
				}

				#endregion
			}
			finally
			{
				// Because this runs in finally, the connection is closed after failed queries as
				// well as successful ones.
				if(_connectionCloseOnQueryEnd && _connectionAdoMd != null)
					_connectionAdoMd.Close();
			}
		}

		#endregion

		#region Metadata

		/// <summary>
		/// Returns an MetadataDiscover result
		/// </summary>
		/// <param name="aParameter"></param>
		/// <param name="aLimitations"></param>
		/// <param name="aException"></param>
		/// <returns></returns>
		public OlapDataPortalResultTable MetadataDiscover(OlapDataPortalParameterMetadata aParameter, List<string> aLimitations, out ExceptionRemote aException)
		{
			OlapDataPortalResultTable result = null;
			for(;;)
			{
				aException = null;
				try
				{

					#region Sanity checks

					CheckConnectionError();

					#endregion

					result = MetadataDiscoverPrivate(aParameter, aLimitations);
				}
				catch(Exception e)
				{
					aException = new ExceptionRemote(e);
				}
				finally
				{
					MarkUnused();
				}

				break;
			}

			return result;
		}

		#region Implementation

		/// <summary>
		/// Private implementation of Metadata discover routines
		/// </summary>
		/// <param name="aParameter"></param>
		/// <returns></returns>
		private OlapDataPortalResultTable MetadataDiscoverPrivate(OlapDataPortalParameterMetadata aParameter, List<string> aLimitations)
		{
			try
			{
				CheckParameter(aParameter);

				// Only the database listing uses aLimitations; every other kind receives the
				// parameter itself. An unknown or unlisted kind throws an Internal exception,
				// which the catch below wraps again.
				switch(aParameter.RequestKind)
				{ 
					default:
						throw new ExceptionOlapDataPortalExecutor("aParameter.RequestKind=" + aParameter.RequestKind + " is not handled by switch()", ExceptionKind.Internal);
					case OlapRequestKind.orUnknown:
						throw new ExceptionOlapDataPortalExecutor("OlapDataPortalParameter.RequestKind was not specified", ExceptionKind.Internal);
					case OlapRequestKind.orDatabases:
						return MetadataDiscoverDatabasesPrivate(_connectionAdoMd, aLimitations);
					case OlapRequestKind.orCubes:
						return MetadataDiscoverCubesPrivate(aParameter, _connectionAdoMd);
					case OlapRequestKind.orDimensions:
						return MetadataDiscoverDimensionsPrivate(aParameter, _connectionAdoMd);
					case OlapRequestKind.orHierarchies:
						return MetadataDiscoverHierarchiesPrivate(aParameter, _connectionAdoMd);
					case OlapRequestKind.orLevels:
						return MetadataDiscoverLevelsPrivate(aParameter, _connectionAdoMd);
					case OlapRequestKind.orMembers:
						return MetadataDiscoverMembersPrivate(aParameter, _connectionAdoMd);
					case OlapRequestKind.orActions:
						return MetadataDiscoverActionsPrivate(aParameter, _connectionAdoMd);
					case OlapRequestKind.orMeasures:
						return MetadataDiscoverMeasuresPrivate(aParameter, _connectionAdoMd);
					case OlapRequestKind.orProperties:
						return MetadataDiscoverPropertiesPrivate(aParameter, _connectionAdoMd);
					case OlapRequestKind.orSets:
						return MetadataDiscoverSetsPrivate(aParameter, _connectionAdoMd);
				}
			}
			catch(AdomdErrorResponseException e)
			{
				// A server error response is classified as a User error. Both catch blocks attach
				// the rendered parameter and limitations as context.
				throw new ExceptionOlapDataPortalExecutor(Render_ExecutionContext(aParameter, aLimitations), e, ExceptionKind.User);
			}
			catch(Exception e)
			{
				throw new ExceptionOlapDataPortalExecutor(Render_ExecutionContext(aParameter, aLimitations), e);
			}
			finally
			{
				if(_connectionCloseOnQueryEnd && _connectionAdoMd != null)
					_connectionAdoMd.Close();
			}
		}

		#endregion

		#endregion

		#region UpdateCube

		/// <summary>
		/// Returns an UpdateCube result
		/// </summary>
		/// <param name="aParameter"></param>
		/// <param name="aException"></param>
		/// <returns></returns>
		public OlapDataPortalResultStatus UpdateCube(OlapDataPortalParameterUpdateCube aParameter, out ExceptionRemote aException)
		{
			OlapDataPortalResultStatus result = null;
			for(;;)
			{
				aException = null;
				try
				{

					#region Sanity checks

					CheckConnectionError();

					#endregion

					result = UpdateCubePrivate(aParameter);
				}
				catch(Exception e)
				{
					aException = new ExceptionRemote(e);
				}
				finally
				{
					MarkUnused();
				}

				break;
			}

			return result;
		}

		#endregion

		#region Test

		/// <summary>
		/// Returns an Test result
		/// <param name="aParameter"></param>
		/// <param name="aException"></param>
		/// <returns></returns>
		public OlapDataPortalResultTest Test(OlapDataPortalParameterTest aParameter, out ExceptionRemote aException)
		{
			// Every exception inside the loop is caught, so ExitMethod below is also reached when
			// TestPerform fails.
			Tracer.EnterMethod("OlapRemotingExecutor.Test");
			OlapDataPortalResultTest result = null;
			for(;;)
			{
				aException = null;
				try
				{

					#region Sanity checks

					CheckConnectionError();

					#endregion

					Tracer.Write(TraceLevel.Verbose, "OlapRemotingExecutor.Test", "Before TestPerform");
					result = TestPerform(aParameter.Database, aParameter.Cube, aParameter.ChildrenFetch);
					Tracer.Write(TraceLevel.Verbose, "OlapRemotingExecutor.Test", "After TestPerform");
				}
				catch(Exception e)
				{

					#region Handle Response Exception

					aException = new ExceptionRemote(e);

					#endregion

				}
				finally
				{

					#region Finish remoting, drop connection if needed

					MarkUnused();

					#endregion
				}

				break;
			}
			
			Tracer.ExitMethod("OlapRemotingExecutor.Test");

			return result;
		}

		#endregion

		#endregion

		#region Implementation   

		#region UpdateCube

		/// <summary>
		/// 
		/// </summary>
		/// <param name="aParameter"></param>
		/// <returns></returns>
		private OlapDataPortalResultStatus UpdateCubePrivate(OlapDataPortalParameterUpdateCube aParameter)
		{
			// Tracks whether work is still pending commit. The catch block sets it back to null so
			// the finally block cannot commit a failed update.
			AdomdTransaction dbTransaction = null;
			try
			{
				CheckParameter(aParameter);

				string text = aParameter.UpdateCubeQuery;

                // Start a local transaction.
				dbTransaction = _connectionAdoMd.BeginTransaction();

                using (AdomdCommand command = new AdomdCommand(StringUtils.MDXEncode(text), _connectionAdoMd))
				{
                    command.ExecuteNonQuery();
				}

				// The finally block commits before this value reaches the caller. If Commit
				// throws, that exception replaces the result and UpdateCube reports it.
				return new OlapDataPortalResultStatus(true);
			}
			catch(Exception)
			{
				// A failing rollback is ignored so that the original exception, not the rollback
				// error, is rethrown.
				try
				{
	                if (dbTransaction != null)
					    dbTransaction.Rollback();
				}
				catch
				{
				}

				// Clearing the reference here is what stops the finally block from committing
				// after a failure.
				dbTransaction = null;
                
                // A bare throw keeps the original stack trace for the ExceptionRemote wrapper in
                // UpdateCube.
                throw;
			}
			finally
			{
                if (dbTransaction != null)
				    dbTransaction.Commit();

                // The connection is closed only after the commit, so the transaction finishes on
                // an open connection.
                if (_connectionCloseOnQueryEnd && _connectionAdoMd != null)
                    _connectionAdoMd.Close();
			}
		}

		#endregion

        #endregion
    }
}
