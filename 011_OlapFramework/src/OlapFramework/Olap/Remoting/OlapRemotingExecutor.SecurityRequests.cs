/*
 * Runs security and metadata requests against an Analysis Services server for remoting callers.
 * Each public entry point marks the executor used, delegates to a private Execute method, turns
 * any exception into an ExceptionRemote out value and marks the executor unused in a finally
 * block. The Execute methods wrap the request in a ThreadParameterSecurity and pick a path by
 * server version: for as2000 the worker runs on a new STA thread that is joined, otherwise it runs
 * on the calling thread. The result is read back from the request object after the worker, and
 * threadParameter.Exception is rethrown wrapped. Static helpers query schema rowsets with
 * restriction dictionaries and reshape the rows into OlapDataPortalResultTable rows.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics;
using System.Threading;
using FrameworkBase;
using FrameworkBase.Exceptions;
using FrameworkBase.Log;
using OlapFramework.AdomdClient;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap.Security;


namespace OlapFramework.Olap.Remoting
{ 
  public partial class OlapRemotingExecutor:System.MarshalByRefObject,System.IDisposable
  {

    /// <summary>
    /// Sets the pattern every Execute method below follows: the worker fills the request object in
    /// place, and this method only chooses the thread, checks for a stored exception and returns
    /// the filled property.
    /// </summary>
    private CollectionInfo CubesGetExecute(OlapDataPortalParameterSecurityCubes aParameter)
    {
      ThreadParameterSecurity threadParameter = new ThreadParameterSecurity(aParameter);
      // Servers reported as as2000 get the work on a dedicated thread whose apartment state is set
      // to STA before Start; every other version calls the same worker directly on the current
      // thread.
      if(aParameter.ConnectionInfo.ServerInfo.ServerVersion==ASServerVersion.as2000)
      {
        Thread thread = new Thread(this.PerformCredentialsCubes);
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start(threadParameter);
        // Join blocks until the worker ends, so the call stays synchronous and threadParameter and
        // aParameter are read only after the worker has written them.
        thread.Join();
      }
      else
      {
        PerformCredentialsCubes(threadParameter);
      }
      // An exception thrown on the started thread does not reach this caller through Join, so
      // failure is taken from threadParameter.Exception; the same check also covers the
      // direct-call path.
      if(threadParameter.Exception!=null)
      {
        throw new OlapFramework.Exceptions.ExceptionOlapDataPortalExecutor("Error in the thread 'ThreadCubesGet'.",threadParameter.Exception);
      }
      // The CollectionInfo is the one on the request object the worker filled, not a new
      // collection.
      return(aParameter.CollectionInfo);
    }

    /// <summary>
    /// Never lets an exception escape: on failure it returns null and sets aExceptionRemote, on
    /// success aExceptionRemote stays null.
    /// </summary>
    public CollectionInfo DatabasesGet(OlapDataPortalParameterSecurityDatabases aParameter,out ExceptionRemote aExceptionRemote)
    {
      CollectionInfo Result=null;
      aExceptionRemote=null;
      try
      {
        // MarkUsed sits inside the try, so a failure there is also reported through
        // aExceptionRemote, and MarkUnused still runs in the finally.
        MarkUsed();
        Result=DatabasesGetExecute(aParameter);
      }
      catch(Exception e)
      {
        // The caught exception is handed back through the out parameter instead of being thrown to
        // the remote caller.
        aExceptionRemote=new ExceptionRemote(e);
      }
      finally
      {
        // Runs on both success and failure, so every MarkUsed made in the try is followed by
        // MarkUnused.
        MarkUnused();
      }
      return(Result);
    }

    /// <summary>
    /// Same thread selection as CubesGetExecute, with PerformCredentialsDatabases as the worker
    /// filling aParameter.CollectionInfo.
    /// </summary>
    private CollectionInfo DatabasesGetExecute(OlapDataPortalParameterSecurityDatabases aParameter)
    {
      ThreadParameterSecurity threadParameter = new ThreadParameterSecurity(aParameter);
      if(aParameter.ConnectionInfo.ServerInfo.ServerVersion==ASServerVersion.as2000)
      {
        Thread thread = new Thread(this.PerformCredentialsDatabases);
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start(threadParameter);
        thread.Join();
      }
      else
      {
        PerformCredentialsDatabases(threadParameter);
      }
      if(threadParameter.Exception!=null)
      {
        throw new OlapFramework.Exceptions.ExceptionOlapDataPortalExecutor("Error in the thread 'ThreadCubesGet'.",threadParameter.Exception);
      }
      return(aParameter.CollectionInfo);
    }

    /// <summary>
    /// Remoting wrapper for dimension lookup; returns null and sets aExceptionRemote when anything
    /// in the try fails.
    /// </summary>
    public CollectionInfo DimensionsGet(OlapDataPortalParameterSecurityDimensions aParameter,out ExceptionRemote aExceptionRemote)
    {
      CollectionInfo Result=null;
      aExceptionRemote=null;
      try
      {
        MarkUsed();
        Result=DimensionsGetExecute(aParameter);
      }
      catch(Exception e)
      {
        aExceptionRemote=new ExceptionRemote(e);
      }
      finally
      {
        MarkUnused();
      }
      return(Result);
    }

    /// <summary>
    /// Runs PerformCredentialsDimensions on an STA thread for as2000 or inline otherwise, then
    /// returns the CollectionInfo it wrote.
    /// </summary>
    private CollectionInfo DimensionsGetExecute(OlapDataPortalParameterSecurityDimensions aParameter)
    {
      ThreadParameterSecurity threadParameter = new ThreadParameterSecurity(aParameter);
      if(aParameter.ConnectionInfo.ServerInfo.ServerVersion==ASServerVersion.as2000)
      {
        Thread thread = new Thread(this.PerformCredentialsDimensions);
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start(threadParameter);
        thread.Join();
      }
      else
      {
        PerformCredentialsDimensions(threadParameter);
      }
      if(threadParameter.Exception!=null)
      {
        throw new OlapFramework.Exceptions.ExceptionOlapDataPortalExecutor("Error in the thread 'ThreadDimensionsGet'.",threadParameter.Exception);
      }
      return(aParameter.CollectionInfo);
    }

    /// <summary>
    /// Remoting wrapper for hierarchy lookup with the same null-plus-exception contract as the
    /// other wrappers.
    /// </summary>
    public CollectionInfo HierarchiesGet(OlapDataPortalParameterSecurityHierarchies aParameter,out ExceptionRemote aExceptionRemote)
    {
      CollectionInfo Result=null;
      aExceptionRemote=null;
      try
      {
        MarkUsed();
        Result=HierarchiesGetExecute(aParameter);
      }
      catch(Exception e)
      {
        aExceptionRemote=new ExceptionRemote(e);
      }
      finally
      {
        MarkUnused();
      }
      return(Result);
    }

    /// <summary>
    /// Runs PerformCredentialsHierarchies and returns aParameter.CollectionInfo once the worker has
    /// finished.
    /// </summary>
    private CollectionInfo HierarchiesGetExecute(OlapDataPortalParameterSecurityHierarchies aParameter)
    {
      ThreadParameterSecurity threadParameter = new ThreadParameterSecurity(aParameter);
      if(aParameter.ConnectionInfo.ServerInfo.ServerVersion==ASServerVersion.as2000)
      {
        Thread thread = new Thread(this.PerformCredentialsHierarchies);
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start(threadParameter);
        thread.Join();
      }
      else
      {
        PerformCredentialsHierarchies(threadParameter);
      }
      if(threadParameter.Exception!=null)
      {
        throw new OlapFramework.Exceptions.ExceptionOlapDataPortalExecutor("Error in the thread 'ThreadHierarchiesGet'.",threadParameter.Exception);
      }
      return(aParameter.CollectionInfo);
    }

    /// <summary>
    /// The out parameter is what separates this overload from the one below; it is the wrapper that
    /// reports errors instead of throwing.
    /// </summary>
    public string[] LevelsGet(OlapDataPortalParameterSecurityLevels aParameter,out ExceptionRemote aExceptionRemote)
    {
      string[] Result=null;
      aExceptionRemote=null;
      try
      {
        MarkUsed();
        // Overload resolution picks the single-argument LevelsGet here, so this is a call to the
        // throwing overload, not recursion.
        Result=LevelsGet(aParameter);
      }
      catch(Exception e)
      {
        aExceptionRemote=new ExceptionRemote(e);
      }
      finally
      {
        MarkUnused();
      }
      return(Result);
    }

    /// <summary>
    /// Public, unlike the other Execute methods: it throws ExceptionOlapDataPortalExecutor directly
    /// and does not call MarkUsed or MarkUnused itself.
    /// </summary>
    public string[] LevelsGet(OlapDataPortalParameterSecurityLevels aParameter)
    {
      ThreadParameterSecurity threadParameter = new ThreadParameterSecurity(aParameter);
      if(aParameter.ConnectionInfo.ServerInfo.ServerVersion==ASServerVersion.as2000)
      {
        Thread thread = new Thread(this.PerformCredentialsLevels);
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start(threadParameter);
        thread.Join();
      }
      else
      {
        PerformCredentialsLevels(threadParameter);
      }
      if(threadParameter.Exception!=null)
      {
        throw new OlapFramework.Exceptions.ExceptionOlapDataPortalExecutor("Error in the thread 'ThreadLevelsGet'.",threadParameter.Exception);
      }
      // Returns the level names array that PerformCredentialsLevels stored on the request.
      return(aParameter.Levels);
    }

    /// <summary>
    /// Removes roles and returns the list the worker leaves in InfoForConnectionRemoval, or null
    /// with aExceptionRemote set on failure.
    /// </summary>
    public ArrayList RoleInfoDelete(OlapDataPortalParameterSecurityRoles aParameter,out ExceptionRemote aExceptionRemote)
    {
      ArrayList Result=null;
      aExceptionRemote=null;
      try
      {
        MarkUsed();
        Result=RoleInfoDeleteExecute(aParameter);
      }
      catch(Exception e)
      {
        aExceptionRemote=new ExceptionRemote(e);
      }
      finally
      {
        MarkUnused();
      }
      return(Result);
    }

    /// <summary>
    /// PerformDropRoles does the work; the returned ArrayList is read from the request object after
    /// the worker ends.
    /// </summary>
    private ArrayList RoleInfoDeleteExecute(OlapDataPortalParameterSecurityRoles aParameter)
    {
      ThreadParameterSecurity threadParameter = new ThreadParameterSecurity(aParameter);
      if(aParameter.ConnectionInfo.ServerInfo.ServerVersion==ASServerVersion.as2000)
      {
        Thread thread = new Thread(this.PerformDropRoles);
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start(threadParameter);
        thread.Join();
      }
      else
      {
        PerformDropRoles(threadParameter);
      }
      if(threadParameter.Exception!=null)
      {
        throw new OlapFramework.Exceptions.ExceptionOlapDataPortalExecutor("Error in the thread 'ThreadRoleInfoDelete'.",threadParameter.Exception);
      }
      return(aParameter.InfoForConnectionRemoval);
    }

    /// <summary>
    /// Reads one role's settings; the result is the RoleInfo the worker places on the request.
    /// </summary>
    public RoleInfo RoleInfoGet(OlapDataPortalParameterSecurityRoleInfo aParameter,out ExceptionRemote aExceptionRemote)
    {
      RoleInfo Result=null;
      aExceptionRemote=null;
      try
      {
        MarkUsed();
        Result=RoleInfoGetExecute(aParameter);
      }
      catch(Exception e)
      {
        aExceptionRemote=new ExceptionRemote(e);
      }
      finally
      {
        MarkUnused();
      }
      return(Result);
    }

    /// <summary>
    /// GetRoleInfoProcessThread fills aParameter.RoleInfo, which is returned once no exception was
    /// recorded.
    /// </summary>
    private RoleInfo RoleInfoGetExecute(OlapDataPortalParameterSecurityRoleInfo aParameter)
    {
      ThreadParameterSecurity threadParameter = new ThreadParameterSecurity(aParameter);
      if(aParameter.ConnectionInfo.ServerInfo.ServerVersion==ASServerVersion.as2000)
      {
        Thread thread = new Thread(this.GetRoleInfoProcessThread);
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start(threadParameter);
        thread.Join();
      }
      else
      {
        GetRoleInfoProcessThread(threadParameter);
      }
      if(threadParameter.Exception!=null)
      {
        throw new OlapFramework.Exceptions.ExceptionOlapDataPortalExecutor("Error in the thread 'ThreadRoleInfoGet'.",threadParameter.Exception);
      }
      return(aParameter.RoleInfo);
    }

    /// <summary>
    /// Applies role settings through the same request type used by RoleInfoGet, but returns the
    /// InfoForConnectionRemoval list instead of a RoleInfo.
    /// </summary>
    public ArrayList RoleInfoSet(OlapDataPortalParameterSecurityRoleInfo aParameter,out ExceptionRemote aExceptionRemote)
    {
      ArrayList Result=null;
      aExceptionRemote=null;
      try
      {
        MarkUsed();
        Result=RoleInfoSetExecute(aParameter);
      }
      catch(Exception e)
      {
        aExceptionRemote=new ExceptionRemote(e);
      }
      finally
      {
        MarkUnused();
      }
      return(Result);
    }

    /// <summary>
    /// GrantPermissionProcessThread is the worker; its output list is read from
    /// aParameter.InfoForConnectionRemoval.
    /// </summary>
    private ArrayList RoleInfoSetExecute(OlapDataPortalParameterSecurityRoleInfo aParameter)
    {
      ThreadParameterSecurity threadParameter = new ThreadParameterSecurity(aParameter);
      if(aParameter.ConnectionInfo.ServerInfo.ServerVersion==ASServerVersion.as2000)
      {
        Thread thread = new Thread(this.GrantPermissionProcessThread);
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start(threadParameter);
        thread.Join();
      }
      else
      {
        GrantPermissionProcessThread(threadParameter);
      }
      if(threadParameter.Exception!=null)
      {
        throw new OlapFramework.Exceptions.ExceptionOlapDataPortalExecutor("Error in the thread 'ThreadRoleInfoSet'.",threadParameter.Exception);
      }
      return(aParameter.InfoForConnectionRemoval);
    }

    /// <summary>
    /// Returns the role names the worker lists, or null with aExceptionRemote set.
    /// </summary>
    public string[] RoleNamesForDeleteGet(OlapDataPortalParameterSecurityRoles aParameter,out ExceptionRemote aExceptionRemote)
    {
      string[] Result=null;
      aExceptionRemote=null;
      try
      {
        MarkUsed();
        Result=RoleNamesForDeleteGetExecute(aParameter);
      }
      catch(Exception e)
      {
        aExceptionRemote=new ExceptionRemote(e);
      }
      finally
      {
        MarkUnused();
      }
      return(Result);
    }

    /// <summary>
    /// GetRoleListProcessThread writes aParameter.RoleNames, which this method returns unchanged.
    /// </summary>
    private string[] RoleNamesForDeleteGetExecute(OlapDataPortalParameterSecurityRoles aParameter)
    {
      ThreadParameterSecurity threadParameter = new ThreadParameterSecurity(aParameter);
      if(aParameter.ConnectionInfo.ServerInfo.ServerVersion==ASServerVersion.as2000)
      {
        Thread thread = new Thread(this.GetRoleListProcessThread);
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start(threadParameter);
        thread.Join();
      }
      else
      {
        GetRoleListProcessThread(threadParameter);
      }
      if(threadParameter.Exception!=null)
      {
        throw new OlapFramework.Exceptions.ExceptionOlapDataPortalExecutor("Error in the thread 'ThreadRoleNamesForDeleteGet'.",threadParameter.Exception);
      }
      return(aParameter.RoleNames);
    }

    /// <summary>
    /// Captures the current roles; the result is the RolesBackupInfo the worker attaches to the
    /// request.
    /// </summary>
    public RolesBackupInfo RolesBackupGet(OlapDataPortalParameterSecurityRolesBackup aParameter,out ExceptionRemote aExceptionRemote)
    {
      RolesBackupInfo Result=null;
      aExceptionRemote=null;
      try
      {
        MarkUsed();
        Result=RolesBackupGetExecute(aParameter);
      }
      catch(Exception e)
      {
        aExceptionRemote=new ExceptionRemote(e);
      }
      finally
      {
        MarkUnused();
      }
      return(Result);
    }

    /// <summary>
    /// ThreadRolesBackupGet fills aParameter.BackupInfo on the chosen thread.
    /// </summary>
    private RolesBackupInfo RolesBackupGetExecute(OlapDataPortalParameterSecurityRolesBackup aParameter)
    {
      ThreadParameterSecurity threadParameter = new ThreadParameterSecurity(aParameter);
      if(aParameter.ConnectionInfo.ServerInfo.ServerVersion==ASServerVersion.as2000)
      {
        Thread thread = new Thread(this.ThreadRolesBackupGet);
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start(threadParameter);
        thread.Join();
      }
      else
      {
        ThreadRolesBackupGet(threadParameter);
      }
      if(threadParameter.Exception!=null)
      {
        throw new OlapFramework.Exceptions.ExceptionOlapDataPortalExecutor("Error in the thread 'ThreadRolesBackupGet'.",threadParameter.Exception);
      }
      return(aParameter.BackupInfo);
    }

    /// <summary>
    /// Restores roles from the backup carried by the request and returns the worker's
    /// RolesRestoreInfo, or null with aExceptionRemote on failure.
    /// </summary>
    public RolesRestoreInfo RolesBackupRestore(OlapDataPortalParameterSecurityRolesBackup aParameter,out ExceptionRemote aExceptionRemote)
    {
      RolesRestoreInfo Result=null;
      aExceptionRemote=null;
      try
      {
        MarkUsed();
        Result=RolesBackupRestoreExecute(aParameter);
      }
      catch(Exception e)
      {
        aExceptionRemote=new ExceptionRemote(e);
      }
      finally
      {
        MarkUnused();
      }
      return(Result);
    }

    /// <summary>
    /// ThreadRolesBackupRestore writes aParameter.RestoreInfo, read back only after Join or the
    /// inline call returns.
    /// </summary>
    private RolesRestoreInfo RolesBackupRestoreExecute(OlapDataPortalParameterSecurityRolesBackup aParameter)
    {
      ThreadParameterSecurity threadParameter = new ThreadParameterSecurity(aParameter);
      if(aParameter.ConnectionInfo.ServerInfo.ServerVersion==ASServerVersion.as2000)
      {
        Thread thread = new Thread(this.ThreadRolesBackupRestore);
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start(threadParameter);
        thread.Join();
      }
      else
      {
        ThreadRolesBackupRestore(threadParameter);
      }
      if(threadParameter.Exception!=null)
      {
        throw new OlapFramework.Exceptions.ExceptionOlapDataPortalExecutor("Error in the thread 'ThreadRoleInfoSet'.",threadParameter.Exception);
      }
      return(aParameter.RestoreInfo);
    }

    /// <summary>
    /// Unlike the other entry points it neither marks the executor used nor switches threads;
    /// Success is true only when PerformConnectionTest returns without throwing.
    /// </summary>
    public bool SecurityTest(OlapDataPortalParameterSecurityTest aParameter,out ExceptionRemote aException)
    {
      aException=null;
      try
      {
        OlapDataPortalParameterSecurityTest parameter = aParameter;
        PerformConnectionTest(parameter);
        aParameter.Success=true;
      }
      catch(Exception e)
      {
        aException=new ExceptionRemote(e);
        aParameter.Success=false;
      }
      // The return value mirrors aParameter.Success, so the caller sees the same outcome through
      // both the result and the request object.
      return(aParameter.Success);
    }

    /// <summary>
    /// Parameters must hold "Cube" and "Coordinate" as strings and "CoordinateType" and
    /// "ActionType" as boxed ints; a missing int key unboxes null and throws.
    /// </summary>
    private static OlapDataPortalResultTable MetadataDiscoverActionsPrivate(OlapDataPortalParameterMetadata aParameter,AdomdConnection aConnection)
    {
      bool isFlagged=false;
      OlapDataPortalResultTable Result = SetDefaultResultTable(isFlagged,new string[] { "ACTION_NAME","ACTION_CAPTION","ACTION_TYPE","CONTENT","DESCRIPTION" });
      string cube = (string)aParameter.Parameters["Cube"];
      string coordinate = (string)aParameter.Parameters["Coordinate"];
      int coordinateType = (int)aParameter.Parameters["CoordinateType"];
      int actionType = (int)aParameter.Parameters["ActionType"];
      ArrayList rows = new ArrayList();
      foreach (DataRow row in ActionRowsGet(aConnection, cube, coordinate, coordinateType, actionType))
      {
        string actionName = (string)row["ACTION_NAME"];
        string actionCaption = row["ACTION_CAPTION"] as string;
        // A null or empty caption falls back to the action name, so a row with ACTION_NAME "Drill"
        // and no caption shows "Drill" in both columns.
        if(string.IsNullOrEmpty(actionCaption))
        {
          actionCaption=actionName;
        }
        int rowActionType = (int)row["ACTION_TYPE"];
        // CONTENT and ACTION_NAME are cast directly, so a DBNull there throws
        // InvalidCastException, while DESCRIPTION uses as and becomes null.
        string content = (string)row["CONTENT"];
        string description = row["DESCRIPTION"] as string;
        // The value order must match the five column names given to SetDefaultResultTable above.
        rows.Add(new object[] { actionName, actionCaption, rowActionType, content, description });
      }
      Result.DataSet(rows);
      return Result;
    }

    /// <summary>
    /// Builds the MDSCHEMA_ACTIONS restrictions in insertion order: CUBE_NAME, then CUBE_SOURCE
    /// when the provider qualifies, then coordinate, coordinate type and action type.
    /// </summary>
    private static DataRowCollection ActionRowsGet(AdomdConnection aConnection, string aCube, string aCoordinate, int aCoordinateType, int aActionType)
    {
      ListDictionary restrictions = new ListDictionary();
      string key = "CUBE_NAME";
      string value = aCube;
      restrictions.Add(key,value);
      AdomdConnection connection = aConnection;
      CubeSourceRestrictionIfApplicableAdd(connection,restrictions);
      restrictions.Add("COORDINATE",aCoordinate);
      // The numeric restrictions are passed as their decimal strings, for example coordinate type
      // 6 becomes "6".
      restrictions.Add("COORDINATE_TYPE",aCoordinateType.ToString());
      restrictions.Add("ACTION_TYPE",aActionType.ToString());
      string schema = OlapFrameworkDefs.MDSCHEMA_ACTIONS;
      DataRowCollection Result = GetSchemaRows(aConnection, schema, restrictions);
      return(Result);
    }

    /// <summary>
    /// Returns null when the column does not exist, which callers can tell apart from DBNull
    /// returned for a column that exists but holds no value.
    /// </summary>
    private static object ColumnValueGet(DataRow aRow,string aColumnName)
    {
      DataColumnCollection columns = aRow.Table.Columns;
      string columnName = (string)aColumnName;
      if(columns.Contains(columnName))
      {
        DataRow row = aRow;
        object Result = row[aColumnName];
        return(Result);
      }
      return(null);
    }

    /// <summary>
    /// Reads IS_WRITE_ENABLED from the first MDSCHEMA_CUBES row for the cube, so at least one row
    /// must come back; a DBNull value counts as not write-enabled.
    /// </summary>
    private static bool CubeIsWriteEnabled(AdomdConnection aConnection,string aCube)
    {
      ListDictionary restrictions = new ListDictionary();
      string key = "CUBE_NAME";
      string value = aCube;
      restrictions.Add(key,value);
      AdomdConnection connection = aConnection;
      DataRowCollection rows = GetSchemaRows(connection, OlapFrameworkDefs.MDSCHEMA_CUBES, restrictions);
      object writeEnabled = rows[0]["IS_WRITE_ENABLED"];
      if(writeEnabled!=System.DBNull.Value)
      {
        bool isWriteEnabled = (bool) writeEnabled;
        return(isWriteEnabled);
      }
      return(false);
    }

    /// <summary>
    /// Produces one result row per cube with name, perspective flag, dimension count, last update
    /// and description.
    /// </summary>
    private static OlapDataPortalResultTable MetadataDiscoverCubesPrivate(OlapDataPortalParameterMetadata aParameter, AdomdConnection aConnection)
    {
      bool isFlagged=false;
      OlapDataPortalResultTable Result = SetDefaultResultTable(isFlagged,new string[] { "CUBE_NAME","CUBE_IS_PERSPECTIVE","CUBE_CHILDREN_COUNT_NOTXMLA","LAST_DATA_UPDATE","DESCRIPTION" });
      ArrayList rows = new ArrayList();
      ListDictionary restrictions = new ListDictionary();
      ASServerVersion serverVersion = aParameter.ConnectionInfo.ServerVersion;
      // Only as2005 servers get a CUBE_SOURCE restriction, here as a ushort value of 1.
      if(serverVersion==ASServerVersion.as2005)
      {
        restrictions.Add("CUBE_SOURCE",(ushort)1);
      }
      string schema = OlapFrameworkDefs.MDSCHEMA_CUBES;
      AdomdConnection connection = aConnection;
      DataRowCollection cubeRows = GetSchemaRows(connection, schema, restrictions);
      foreach (DataRow row in cubeRows)
      {
        // Perspective detection runs only for as2005; a row counts as a perspective when
        // BASE_CUBE_NAME exists and is non-empty, so "Sales" gives true and a missing column gives
        // false.
        bool isPerspective = serverVersion==ASServerVersion.as2005;
        if(isPerspective)
        {
          object baseCubeName = ColumnValueGet(row, "BASE_CUBE_NAME");
          isPerspective = baseCubeName!=System.DBNull.Value && baseCubeName!=null && !string.IsNullOrEmpty(Convert.ToString(baseCubeName));
        }
        string cubeName = (string)row["CUBE_NAME"];
        object lastDataUpdateValue = row["LAST_DATA_UPDATE"];
        // A null or DBNull update time is replaced by
        // FrameworkBaseDefs.BC_DATETIME_PROPERTY_VALUE_NULL, so the column always holds a
        // DateTime.
        DateTime lastDataUpdate = lastDataUpdateValue==null || lastDataUpdateValue==System.DBNull.Value ? FrameworkBase.FrameworkBaseDefs.BC_DATETIME_PROPERTY_VALUE_NULL : (DateTime) lastDataUpdateValue;
        string description = row["DESCRIPTION"] as string;
        // Each cube triggers its own dimension query, so N cubes cost N+1 schema requests in
        // total.
        int childrenCount = GetDimensionsNonGeneric(aConnection, cubeName).Count;
        rows.Add(new object[] { cubeName,isPerspective,childrenCount,lastDataUpdate,description });
      }
      Result.DataSet(rows);
      return Result;
    }

    /// <summary>
    /// Adds CUBE_SOURCE=3 only when IsPostYukonProvider is true and logs it at verbose level;
    /// ListDictionary.Add throws on a duplicate key, so calling it twice on the same dictionary
    /// fails.
    /// </summary>
    private static void CubeSourceRestrictionIfApplicableAdd(AdomdConnection aConnection, ListDictionary aRestrictions)
    {
      if(aConnection.IsPostYukonProvider())
      {
        aRestrictions.Add("CUBE_SOURCE",3);
        Tracer.Write(TraceLevel.Verbose,"CubeSourceRestrictionIfApplicableAdd","CUBE_SOURCE=3");
      }
      return;
    }
  }
}
