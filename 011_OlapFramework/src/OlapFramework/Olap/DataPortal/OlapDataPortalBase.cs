/*
 * Forwards every OLAP operation to the abstract Executor and normalises failures into
 * ExceptionOlapDataPortal messages that name the calling method. Each call passes the shared
 * ticket field by reference, this instance, and the caller's parameters; the executor may rewrite
 * the ticket, so its latest value carries into the next call. Most methods wrap both the
 * ExceptionRemote reported through the out parameter and anything thrown; the four action methods
 * at the end pass results and exceptions through unchanged. Paged results follow a fixed order:
 * Queue returns an execution ID, which Ping, Cancel and ResultGet then take.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using FrameworkBase.Business.DataPortal;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Log;
using OlapFramework.Exceptions;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap.DataPortal.Results;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.Security;
using OlapFramework.Utils.Download;
using FrameworkBase.Utils;
using OlapFramework.Utils;
using System.Threading;

namespace OlapFramework.Olap.DataPortal
{
	/// <summary>
	/// Data portal base implementation.
	/// </summary>
	public abstract class OlapDataPortalBase
	{
		/// <summary>
		/// OlapDataPortalBase constructor.
		/// </summary>
		/// <param name="aDataPortalDescription">Data portal description.</param>
		protected OlapDataPortalBase(OlapDataPortalDescription aDataPortalDescription)
		{
      // The three ticket settings are copied once here and have no setters, so later changes to
      // the description object do not reach this instance.
      ticketKey = aDataPortalDescription.TicketKey;
      ticketUse = aDataPortalDescription.TicketUse;
      ticketTimeout = aDataPortalDescription.TicketTimeout;
		}
		#region Properties.
		/// <summary>
		/// Olap data portal executor.
		/// </summary>
		protected internal abstract IOlapDataPortalExecutor Executor { get; }
		#endregion

    
		#region Properties.
		/// <summary>
		/// true - all statistics for all mdx queries will be saved (for debugging purposes); false - only slow MDX queries statistics saved.
		/// </summary>
    private bool isMDXStatisticsSaved = true;
		/// <summary>
		/// true - all statistics for all mdx queries will be saved (for debugging purposes); false - only slow MDX queries statistics saved.
		/// </summary>
		public bool IsMDXStatisticsSaved
		{
			get
			{
				return isMDXStatisticsSaved;
			}
      set
      {
        // Only ResultGet reads this flag, so a change applies from the next ResultGet call onward.
        isMDXStatisticsSaved = value;
      }
		}
		#endregion		
    #region Ticket.
    /// <summary>
    /// Every executor call takes this field by reference, so whatever the executor writes back
    /// replaces the ticket for all later calls on this instance.
    /// </summary>
    private DataPortalTicket ticket;
		/// <summary>
		/// Assigning this replaces the ticket that the next executor call receives and may
		/// overwrite.
		/// </summary>
		public DataPortalTicket Ticket
		{
			get
			{
				return ticket;
			}
      set
      {
        ticket = value;
      }
		}
    /// <summary>
    /// Set only in the constructor; read through the public TicketKey property.
    /// </summary>
    private string ticketKey;
    /// <summary>
    /// Ticket key.
    /// </summary>
    public string TicketKey
    {
      get
      {
        return ticketKey;
      }
    }
    private bool ticketUse;
    /// <summary>
    /// Not read anywhere in this class; it is reachable internally through the instance that each
    /// executor call receives as its second argument.
    /// </summary>
    internal bool TicketUse
    {
      get
      {
        return ticketUse;
      }
    }
    private int ticketTimeout;
    /// <summary>
    /// Copied from the description's TicketTimeout in the constructor and never changed afterwards.
    /// </summary>
    internal int TicketTimeout
    {
      get
      {
        return ticketTimeout;
      }
    }
    /// <summary>
    /// Builds the message as "Failed to launch " followed by SystemUtils.MethodFullNameGet of the
    /// given method, and keeps the original exception as the inner exception.
    /// </summary>
    private ExceptionOlapDataPortal processException(MethodBase aMethod, Exception aException)
    {
      return new ExceptionOlapDataPortal("Failed to launch " + SystemUtils.MethodFullNameGet(aMethod), aException);
    }
    /// <summary>
    /// The remote-error check is inside the try, so a reported ExceptionRemote is wrapped once,
    /// then caught and wrapped again; callers see an ExceptionOlapDataPortal whose inner exception
    /// is another ExceptionOlapDataPortal. Most of the wrapped methods below follow this same
    /// shape.
    /// </summary>
    public OlapDataPortalResultAncestors AncestorsGet(OlapDataPortalParameterAncestors aParameter)
    {
      try
      {
        ExceptionRemote lException;
        // The ticket may come back changed from this call, and the field keeps the new value even
        // when the call fails afterwards.
        OlapDataPortalResultAncestors lResult = Executor.AncestorsGet(ref ticket, this, aParameter, out lException);
        if (lException != null)
          throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);

        return lResult;
      }
      catch (Exception lException)
      {
        throw processException(MethodInfo.GetCurrentMethod(), lException);
      }
    }
    /// <summary>
    /// Uses the same double-wrapping shape as AncestorsGet, but returns the result as a table
    /// instead of an ancestors result.
    /// </summary>
    public OlapDataPortalResultTable Drillthrough(OlapDataPortalParameterDrillthrough aParameter)
    {
      try
      {
        ExceptionRemote lException;
        OlapDataPortalResultTable lResult = Executor.Drillthrough(ref ticket, this, aParameter, out lException);
        if (lException != null)
          throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);

        return lResult;
      }
      catch (Exception lException)
      {
        throw processException(MethodInfo.GetCurrentMethod(), lException);
      }
    }
    /// <summary>
    /// No value is returned; the table goes to aParameter.ResultProcess when one is set, and is
    /// dropped otherwise.
    /// </summary>
    public void MetadataDiscover(OlapDataPortalParameterMetadata aParameter)
    {
      try
      {
        ExceptionRemote lException;
        OlapDataPortalResultTable lResult = Executor.MetadataDiscover(ref ticket, this, aParameter, out lException);
        if (lException != null)
          throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);
        // The callback runs inside the try, so an exception it throws also reaches the caller
        // wrapped as ExceptionOlapDataPortal.
        if (aParameter.ResultProcess != null)
          aParameter.ResultProcess(lResult);
      }
      catch (Exception lException)
      {
        throw processException(MethodInfo.GetCurrentMethod(), lException);
      }
    }
    /// <summary>
    /// Unlike ResultGet, this call does not pass isMDXStatisticsSaved to the executor.
    /// </summary>
    public OlapDataPortalResultMDDataSet MDXExecute(OlapDataPortalParameterMDX aParameter)
    {
      try
      {
        ExceptionRemote lException;
        OlapDataPortalResultMDDataSet lResult = Executor.MDXExecute(ref ticket, this, aParameter, out lException);
        if (lException != null)
          throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);

        return lResult;
      }
      catch (Exception lException)
      {
        throw processException(MethodInfo.GetCurrentMethod(), lException);
      }
    }
    /// <summary>
    /// Uses the same wrapping shape as the methods above; the test result is returned as the
    /// executor produced it.
    /// </summary>
    public OlapDataPortalResultTest Test(OlapDataPortalParameterTest aParameter)
    {
      try
      {
        ExceptionRemote lException;
        OlapDataPortalResultTest lResult = Executor.Test(ref ticket, this, aParameter, out lException);
        if (lException != null)
          throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);

        return lResult;
      }
      catch (Exception lException)
      {
        throw processException(MethodInfo.GetCurrentMethod(), lException);
      }
    }
    /// <summary>
    /// A remote error is wrapped twice here as well, because the throw happens inside the try.
    /// </summary>
    public OlapDataPortalResultStatus UpdateCube(OlapDataPortalParameterUpdateCube aParameter)
    {
      try
      {
        ExceptionRemote lException;
        OlapDataPortalResultStatus lResult = Executor.UpdateCube(ref ticket, this, aParameter, out lException);
        if (lException != null)
          throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);

        return lResult;
      }
      catch (Exception lException)
      {
        throw processException(MethodInfo.GetCurrentMethod(), lException);
      }
    }
    /// <summary>
    /// Cancel MDX Query by it's ID.
    /// </summary>
    /// <param name="aID">Executed query ID.</param>
    public void Cancel(string aID)
    {
      // The enter and exit traces log the ID; the exit trace is skipped when the executor reports
      // or throws an error.
      Tracer.Write(TraceLevel.Info, "OlapDataPortalBase.Cancel : Enter", string.Format("Guid : {0}", aID));
      ExceptionRemote lException;
      try
      {
        // Only exceptions thrown by the executor call are caught, traced at Error level, and
        // wrapped here.
        Executor.Cancel(ref ticket, this, aID, out lException);
      }
      catch (Exception lError)
      {
        Tracer.Write(TraceLevel.Error, "OlapDataPortalBase.Cancel - Catch", lError);

        throw processException(MethodInfo.GetCurrentMethod(), lError);
      }

      // This check sits outside the try, so a reported remote error is wrapped only once, unlike
      // the methods above.
      if (lException != null)
        throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);
      Tracer.Write(TraceLevel.Info, "OlapDataPortalBase.Cancel - Exit", string.Format("Guid : {0}", aID));
    }    
    /// <summary>
    /// Ping MDX Query by it's ID.
    /// </summary>
    /// <param name="aID">Executed query ID.</param>
    public void Ping(string aID)
    {
      Tracer.Write(TraceLevel.Info, "OlapDataPortalBase.Ping : Enter", string.Format("Guid : {0}", aID));
      ExceptionRemote lException;
      try
      {
        // Same flow as Cancel: thrown errors are traced and wrapped in the catch, and reported
        // errors are wrapped once after it.
        Executor.Ping(ref ticket, this, aID, out lException);
      }
      catch (Exception lError)
      {
        Tracer.Write(TraceLevel.Error, "OlapDataPortalBase.Ping - Catch", lError);
        throw processException(MethodInfo.GetCurrentMethod(), lError);
      }

      if (lException != null)
        throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);
      Tracer.Write(TraceLevel.Info, "OlapDataPortalBase.Ping - Exit", string.Format("Guid : {0}", aID));
    }    
		/// <summary>
		/// Queue page for execution. Execution ID - returned (pass to ResultGet after Ping to return the result).
		/// </summary>
		/// <param name="aParameter">Parameters.</param>
		/// <param name="aRequestInfo">
		/// Custom additional information about the request; may be updated by the executor.
		/// </param>
		/// <returns>Execution ID.</returns>
    public string Queue(OlapDataPortalParameterPage aParameter, ref OlapRequestInfo aRequestInfo)
    {
      // string.Format calls ToString on both objects, so the trace shows whatever text those types
      // produce, or an empty slot for a null value.
      Tracer.Write(TraceLevel.Info, "OlapDataPortalBase.Queue : Enter", string.Format("aParameter : {0}; \n aRequestInfo : {1}", aParameter, aRequestInfo));
      ExceptionRemote lException;
      string lResult;
      try
      {
        // aRequestInfo goes through by reference, so a request info the executor changes or
        // replaces reaches the caller even when an error follows.
        lResult = Executor.Queue(ref ticket, this, aParameter, ref aRequestInfo, out lException);
      }
      catch (Exception lError)
      {
        Tracer.Write(TraceLevel.Error, "OlapDataPortalBase.Queue : Catch", lError);

        throw this.processException(MethodInfo.GetCurrentMethod(), lError);
      }

      // A reported remote error is thrown before the exit trace, so the returned ID is only handed
      // back when no error was reported.
      if (lException != null)
        throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);

      Tracer.Write(TraceLevel.Info, "OlapDataPortalBase.Queue : Exit");
      return lResult;
    }
    /// <summary>
    /// Get result for the query by query ID.
    /// </summary>
    /// <param name="aID">Guid.</param>
    /// <param name="aStreamToDownloadInto">Stream to download into (inout)</param>
    /// <param name="aProgressCallback">Download progress callback.</param>
    /// <param name="aCancelEvent">Cancel event.</param>
    /// <returns>
    /// KeyRangeInfos for the page.
    /// </returns>
    public Dictionary<string, KeyRangeInfo> ResultGet(string aID, Stream aStreamToDownloadInto, EventHandlerDownloadProgressChanged aProgressCallback, WaitHandle aCancelEvent)
    {
      Tracer.Write(TraceLevel.Info, "OlapDataPortalBase.ResultGet : Enter", string.Format("Guid : {0}", aID));
      ExceptionRemote lException;
      OlapDataPortalResultDownload lResult;
      try
      {
        // Because this check is inside the try, a null stream does not surface as
        // ExceptionFrameworkArgument directly; it is traced and arrives wrapped in
        // ExceptionOlapDataPortal.
        if (aStreamToDownloadInto == null)
          throw new ExceptionFrameworkArgument("aStreamToDownloadInto cannot be null");

        // The statistics flag is read at this point, so its value when ResultGet is called is what
        // the executor sees.
        lResult = Executor.ResultGet(ref ticket, this, aID, aStreamToDownloadInto, aProgressCallback, aCancelEvent, isMDXStatisticsSaved, out lException);
      }
      catch (Exception lError)
      {
        Tracer.Write(TraceLevel.Error, "OlapDataPortalBase.ResultGet : Catch", lError);
        throw processException(MethodInfo.GetCurrentMethod(), lError);
      }

      if (lException != null)
        throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);

      Tracer.Write(TraceLevel.Info, "OlapDataPortalBase.ResultGet : Exit", string.Format("Guid : {0}", aID));
      // A null download result gives null instead of throwing; otherwise only the key range
      // dictionary is returned, keyed by string.
      return lResult == null ? null : lResult.KeyRangeInfos;
    }
    /// <summary>
    /// aIsPerspective is set by the executor call; on any failure the method throws, so callers
    /// never read it after an error.
    /// </summary>
    public bool CubeExistCheck(OlapDataPortalParameterCubeCheck aParameter, out bool aIsPerspective)
    {
      try
      {
        ExceptionRemote lException;
        bool lResult = Executor.CubeExistCheck(ref ticket, this, aParameter, out aIsPerspective, out lException);
        if (lException != null)
          throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);

        return lResult;
      }
      catch (Exception lException)
      {
        throw processException(MethodInfo.GetCurrentMethod(), lException);
      }
    }
    /// <summary>
    /// Same wrapping shape as AncestorsGet; the parameter type indicates a check over several
    /// cubes, while CubeExistCheck handles a single one.
    /// </summary>
    public CollectionInfo CubesExistCheck(OlapDataPortalParameterCubesCheck aParameter)
    {
      try
      {
        ExceptionRemote lException;
        CollectionInfo lResult = Executor.CubesExistCheck(ref ticket, this, aParameter, out lException);
        if (lException != null)
          throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);

        return lResult;
      }
      catch (Exception lException)
      {
        throw processException(MethodInfo.GetCurrentMethod(), lException);
      }
    }
    /// <summary>
    /// CubesGet, DatabasesGet, DimensionsGet and HierarchiesGet all return a CollectionInfo in the
    /// same way and differ only in which executor method and parameter type they use.
    /// </summary>
    public CollectionInfo CubesGet(OlapDataPortalParameterSecurityCubes aParameter)
    {
      try
      {
        ExceptionRemote lException;
        CollectionInfo lResult = Executor.CubesGet(ref ticket, this, aParameter, out lException);
        if (lException != null)
          throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);

        return lResult;
      }
      catch (Exception lException)
      {
        throw processException(MethodInfo.GetCurrentMethod(), lException);
      }
    }
    public CollectionInfo DatabasesGet(OlapDataPortalParameterSecurityDatabases aParameter)
    {
      try
      {
        ExceptionRemote lException;
        CollectionInfo lResult = Executor.DatabasesGet(ref ticket, this, aParameter, out lException);
        if (lException != null)
          throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);

        return lResult;
      }
      catch (Exception lException)
      {
        throw processException(MethodInfo.GetCurrentMethod(), lException);
      }
    }
    public CollectionInfo DimensionsGet(OlapDataPortalParameterSecurityDimensions aParameter)
    {
      try
      {
        ExceptionRemote lException;
        CollectionInfo lResult = Executor.DimensionsGet(ref ticket, this, aParameter, out lException);
        if (lException != null)
          throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);

        return lResult;
      }
      catch (Exception lException)
      {
        throw processException(MethodInfo.GetCurrentMethod(), lException);
      }
    }
    public CollectionInfo HierarchiesGet(OlapDataPortalParameterSecurityHierarchies aParameter)
    {
      try
      {
        ExceptionRemote lException;
        CollectionInfo lResult = Executor.HierarchiesGet(ref ticket, this, aParameter, out lException);
        if (lException != null)
          throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);

        return lResult;
      }
      catch (Exception lException)
      {
        throw processException(MethodInfo.GetCurrentMethod(), lException);
      }
    }
    /// <summary>
    /// Returns a plain string array instead of a CollectionInfo; the array is whatever the executor
    /// produced.
    /// </summary>
    public string[] LevelsGet(OlapDataPortalParameterSecurityLevels aParameter)
    {
      try
      {
        ExceptionRemote lException;
        string[] lResult = Executor.LevelsGet(ref ticket, this, aParameter, out lException);
        if (lException != null)
          throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);

        return lResult;
      }
      catch (Exception lException)
      {
        throw processException(MethodInfo.GetCurrentMethod(), lException);
      }
    }
    /// <summary>
    /// No result is returned; success is signalled only by the absence of an exception.
    /// </summary>
    public void ProcessesForConnectionClose(OlapDataPortalParameterBase aParameter)
    {
      try
      {
        ExceptionRemote lException;
        Executor.ProcessesForConnectionClose(ref ticket, this, aParameter, out lException);
        if (lException != null)
          throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);
      }
      catch (Exception lException)
      {
        throw processException(MethodInfo.GetCurrentMethod(), lException);
      }
    }
    public void RoleInfoDelete(OlapDataPortalParameterSecurityRoles aParameter)
    {
      // Wraps the single parameter in a one-element array, so both overloads run through one
      // executor call and one error path.
      RoleInfoDelete(new OlapDataPortalParameterSecurityRoles[1] { aParameter });
    }
    /// <summary>
    /// Because the array overload makes the executor call, the method named in error messages is
    /// this overload, even for single-item calls.
    /// </summary>
    public void RoleInfoDelete(OlapDataPortalParameterSecurityRoles[] aParameters)
    {
      try
      {
        ExceptionRemote lException;
        Executor.RoleInfoDelete(ref ticket, this, aParameters, out lException);
        if (lException != null)
          throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);
      }
      catch (Exception lException)
      {
        throw processException(MethodInfo.GetCurrentMethod(), lException);
      }
    }    
    public RoleInfo RoleInfoGet(OlapDataPortalParameterSecurityRoleInfo aParameter)
    {
      try
      {
        ExceptionRemote lException;
        RoleInfo lResult = Executor.RoleInfoGet(ref ticket, this, aParameter, out lException);
        if (lException != null)
          throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);

        return lResult;
      }
      catch (Exception lException)
      {
        throw processException(MethodInfo.GetCurrentMethod(), lException);
      }
    }
    public void RoleInfoSet(OlapDataPortalParameterSecurityRoleInfo aParameter)
    {
      try
      {
        ExceptionRemote lException;
        Executor.RoleInfoSet(ref ticket, this, aParameter, out lException);
        if (lException != null)
          throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);
      }
      catch (Exception lException)
      {
        throw processException(MethodInfo.GetCurrentMethod(), lException);
      }
    }
    /// <summary>
    /// Handles a single roles parameter; RoleNamesForDeleteGet below takes an array and returns a
    /// KeyValueCollectionEx instead of a string array.
    /// </summary>
    public string[] RoleNameForDeleteGet(OlapDataPortalParameterSecurityRoles aParameter)
    {
      try
      {
        ExceptionRemote lException;
        string[] lResult = Executor.RoleNameForDeleteGet(ref ticket, this, aParameter, out lException);
        if (lException != null)
          throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);

        return lResult;
      }
      catch (Exception lException)
      {
        throw processException(MethodInfo.GetCurrentMethod(), lException);
      }
    }   
    public KeyValueCollectionEx RoleNamesForDeleteGet(OlapDataPortalParameterSecurityRoles[] aParameters)
    {
      try
      {
        ExceptionRemote lException;
        KeyValueCollectionEx lResult = Executor.RoleNamesForDeleteGet(ref ticket, this, aParameters, out lException);
        if (lException != null)
          throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);

        return lResult;
      }
      catch (Exception lException)
      {
        throw processException(MethodInfo.GetCurrentMethod(), lException);
      }
    }
    /// <summary>
    /// RolesBackupGet and RolesBackupRestore take the same parameter type and differ only in the
    /// executor method called and the result type.
    /// </summary>
    public RolesBackupInfo RolesBackupGet(OlapDataPortalParameterSecurityRolesBackup aParameter)
    {
      try
      {
        ExceptionRemote lException;
        RolesBackupInfo lResult = Executor.RolesBackupGet(ref ticket, this, aParameter, out lException);
        if (lException != null)
          throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);

        return lResult;
      }
      catch (Exception lException)
      {
        throw processException(MethodInfo.GetCurrentMethod(), lException);
      }
    }
    public RolesRestoreInfo RolesBackupRestore(OlapDataPortalParameterSecurityRolesBackup aParameter)
    {
      try
      {
        ExceptionRemote lException;
        RolesRestoreInfo lResult = Executor.RolesBackupRestore(ref ticket, this, aParameter, out lException);
        if (lException != null)
          throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);

        return lResult;
      }
      catch (Exception lException)
      {
        throw processException(MethodInfo.GetCurrentMethod(), lException);
      }
    }
    public bool SecurityTest(OlapDataPortalParameterSecurityTest aParameter)
    {
      try
      {
        ExceptionRemote lException;

        // IsForSingleMember picks the executor method: true routes to SecurityTestSingle, false to
        // SecurityTest; both report remote errors the same way.
        bool lResult = aParameter.IsForSingleMember == false ?
          Executor.SecurityTest(ref ticket, this, aParameter, out lException) :
          Executor.SecurityTestSingle(ref ticket, this, aParameter, out lException);

        if (lException != null)
          throw processException(MethodInfo.GetCurrentMethod(), lException.Exception);

        return lResult;
      }
      catch (Exception lException)
      {
        throw processException(MethodInfo.GetCurrentMethod(), lException);
      }
    }

    /// <summary>
    /// Cancellation of the action.
    /// </summary>
    public ActionCancelResult ExecutionCancel(OlapDataPortalParameterAction aParameter)
    {
      // Unlike the methods above, the action methods have no ExceptionRemote out parameter and no
      // try/catch, so executor exceptions reach the caller unwrapped.
      return Executor.ExecutionCancelGet(ref ticket, this, aParameter);
    }    
    /// <summary>
    /// Execution status of the action.
    /// </summary>
    public ActionExecutionStatusResult ExecutionStatusGet(OlapDataPortalParameterAction aParameter)
    {
      return Executor.ExecutionStatusGet(ref ticket, this, aParameter);
    }    
    /// <summary>
    /// Queue the action for execution.
    /// </summary>
    public ActionQueueResult ActionExecuteQueue(OlapDataPortalParameterAction aParameter)
    {
      // Still passes the ticket by reference, so a ticket the executor changes here carries into
      // later calls, including ExecutionStatusGet and ActionExecuteEnd.
      return Executor.ActionExecuteQueue(ref ticket, this, aParameter);
    }    
    /// <summary>
    /// End the action execution.
    /// </summary>
    public ActionResult ActionExecuteEnd(OlapDataPortalParameterAction aParameter)
    {
      return Executor.ActionExecuteEnd(ref ticket, this, aParameter);
    }    
		#endregion
  }
}
