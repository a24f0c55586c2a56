#region Using directives
using System;
using System.Collections.Specialized;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;

using InstallFramework.Business;
using InstallFramework.Exceptions;
using InstallFramework.Windows.Forms;

using FrameworkBase.Log;
using FrameworkBase.Utils;
#endregion

namespace InstallFramework.Utils
{
  /// <summary>
  /// Static class to abstract sql server administration tasks based on tethered responssability principle. Only manage new connections to database, no database handles or connections handles are stored or returned.
  /// </summary>
  public static class SqlManager
  {
    #region Fields
    /// <summary>
    /// Captured once. The internal checks below read their scripts from this assembly, while the
    /// overloads without an assembly argument read from the caller's assembly.
    /// </summary>
    private static Assembly _executingAssembly = Assembly.GetExecutingAssembly();
    /// <summary>
    /// Shared by every connection built after it is set; TimeoutSet changes it for all later calls.
    /// </summary>
    private static TimeSpan _timeout = InstallFrameworkDefs.SQL_CONNECTION_TIMEOUT_DEFAULT;
    #endregion

    #region Private methods
    /// <summary>
    /// Build a 'SqlConnectionStringBuilder' object
    /// </summary>
    private static string ConnectionStringBuild(string aServer, string aCatalog, string aUsername, string aPassword)
    {
      SqlConnectionStringBuilder scsb = new SqlConnectionStringBuilder();

      scsb.DataSource = aServer;

      // An empty catalog leaves InitialCatalog unset on the builder.
      if (!String.IsNullOrEmpty(aCatalog))
        scsb.InitialCatalog = aCatalog;

      // ConnectTimeout takes whole seconds, so the fraction is dropped: 30.9 s becomes 30. The
      // script methods copy this value into CommandTimeout, so it bounds both connecting and
      // running.
      scsb.ConnectTimeout = (int)_timeout.TotalSeconds;

      // A null or empty username selects Windows integrated security and the password is ignored.
      // This is why the overloads pass String.Empty for the current account.
      if (String.IsNullOrEmpty(aUsername))
        scsb.IntegratedSecurity = true;
      else
      {
        scsb.UserID = aUsername;
        // A null password is sent as an empty string.
        scsb.Password = aPassword ?? String.Empty;
      }

      return scsb.ConnectionString;
    }
    /// <summary>
    /// Retrieve the script resource code
    /// </summary>
    private static string SciptTextGet(string aScriptName, Assembly aResourceAssembly, ScriptParameterCollection aParameters)
    {
      // The resource name is "<suffix>DBScripts.<script>.sql" with nothing inserted after the
      // suffix. For example, suffix "App." and script "_catalogs_Get" give
      // "App.DBScripts._catalogs_Get.sql".
      string scriptResource = String.Format(
        "{0}{1}.{2}.sql",
        SystemUtils.DefaultNamespaceAttributeGet(aResourceAssembly).DefaultNamespaceSufix,
        "DBScripts",
        aScriptName);

      StringBuilder sb;

      // GetManifestResourceStream returns null for an unknown name, the StreamReader constructor
      // then throws, and the public execute methods report that through aException.
      using (Stream resourceStream = aResourceAssembly.GetManifestResourceStream(scriptResource))
      {
        sb = new StringBuilder(new StreamReader(resourceStream).ReadToEnd());
        // Each "?name?" token is replaced textually before the command is built, and the same
        // values are also bound as @name below, so a script may use either form. For example,
        // database "Sales" turns "?database?" into "Sales".
        if (aParameters != null)
          foreach (ScriptParameter parameter in aParameters)
            sb.Replace(String.Format("?{0}?", parameter.Name), parameter.Value);
      }

      return sb.ToString();
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Check if the catalog already exists in the server instance
    /// </summary>
    public static bool CatalogExistsCheck(string aServer, string aCatalog, string aUsername, string aPassword, out ExceptionInstaller aException)
    {
      ScriptParameterCollection parameters = new ScriptParameterCollection();
      parameters.Add("database", aCatalog);
      object obj = ScriptScalarExecute("_catalogExists_Check", _executingAssembly, aServer, aUsername, aPassword, parameters, out aException);
      // The unboxing cast requires the script to return an int. A null result, from a failure or
      // from no row, gives false.
      return (obj != null) && ((int)obj == 1);
    }
    /// <summary>
    /// Catalogs collection
    /// </summary>
    public static StringCollection CatalogsGet(string aServer, string aUsername, string aPassword, out ExceptionInstaller aException)
    {
      using (DataTable dtCatalogs = ScriptQueryExecute("_catalogs_Get", _executingAssembly, aServer, aUsername, aPassword, out aException))
      {
        StringCollection sc = new StringCollection();

        // On failure aException carries the error while the caller still gets an empty collection.
        if (dtCatalogs == null)
          return sc; // Avoid 'null' and return an empty collection

        foreach (DataRow row in dtCatalogs.Rows)
          sc.Add(row["name"].ToString());

        return sc;
      }
    }
    /// <summary>
    /// Check server connection with an specific catalog using windows authentication
    /// </summary>
    public static bool ConnectionCheck(string aServer, string aCatalog, out ExceptionInstaller aException)
    {
      // Empty credentials make ConnectionStringBuild use integrated security.
      return ConnectionCheck(aServer, aCatalog, String.Empty, String.Empty, out aException);
    }
    /// <summary>
    /// Check server connection with an specific catalog using sql server authentication
    /// </summary>
    public static bool ConnectionCheck(string aServer, string aCatalog, string aUsername, string aPassword, out ExceptionInstaller aException)
    {
      string connectionString = ConnectionStringBuild(aServer, aCatalog, aUsername, aPassword);

      // Only SqlException is caught below, so any other exception from Open reaches the caller.
      using (SqlConnection cn = new SqlConnection(connectionString))
      {
        try
        {
          cn.Open();
          aException = null;
          return true;
        }
        catch (SqlException ex)
        {
          Tracer.Write(
            InstallApplication.ErrorLevel, 
            "SqlManager.ConnectionCheck.catch.1",
            String.Format("Error checking connection to server='{0}';catalog='{1}'", aServer, aCatalog), 
            ex);
          // For error numbers 18456, 4064 and 4060 this returns false with a null aException, so
          // callers must test the return value and not only aException. Any other SqlException
          // number yields false plus an ExceptionInstaller.
          aException = ((ex.Number == 18456) || (ex.Number == 4064) || (ex.Number == 4060)) ? null : new ExceptionInstaller("Connection is not established", ex);
          return false;
        }
      }
    }
    /// <summary>
    /// SqlException information got as a formatted string
    /// </summary>
    public static string ExceptionFormattedGet(SqlException aException)
    {
      // A null argument gives the "Error_SqlUnknown" resource text. Otherwise the result has two
      // lines, each ending with a newline, for example "Message: ...", then "Number: 50000".
      return (aException == null) ? 
        ResourceUtils.StringGet("Error_SqlUnknown", _executingAssembly) : 
        String.Format("Message: {1}{0}Number: {2}{0}", Environment.NewLine, aException.Message, aException.Number);
    }
    /// <summary>
    /// Retrieve the server collation
    /// </summary>
    public static SQLCollation ServerCollationGet(string aServer, string aUsername, string aPassword, out ExceptionInstaller aException)
    {
      using (DataTable dtServerCollation = ScriptQueryExecute("_serverCollation_Get", _executingAssembly, aServer, aUsername, aPassword, out aException))
      {
        // Starts as scUnknown. A width flag and a kana flag are always added, while a case or
        // accent flag is added only when its marker appears.
        SQLCollation collation = SQLCollation.scUnknown;

        if (dtServerCollation == null)
          return collation;

        string collationText = (string)dtServerCollation.Rows[0]["collation"];

        // The flags are built from substrings of the collation name. For example,
        // "SQL_Latin1_General_CP1_CI_AS" gives CaseInsensitive, AccentSensitive, WidthInsensitive
        // and KanaInsensitive. "Latin1_General_BIN" gives Binary, WidthInsensitive and
        // KanaInsensitive, with no case or accent flag.
        if (collationText.Contains("_CS"))
          collation |= SQLCollation.scCaseSensitive;
        else
          if (collationText.Contains("_CI"))
            collation |= SQLCollation.scCaseInsensitive;

        if (collationText.Contains("_AS"))
          collation |= SQLCollation.scAccentSensitive;
        else
          if (collationText.Contains("_AI"))
            collation |= SQLCollation.scAccentInsensitive;

        if (collationText.Contains("_WS"))
          collation |= SQLCollation.scWidthSensitive;
        else
          collation |= SQLCollation.scWidthInsensitive;

        if (collationText.Contains("KS"))
          collation |= SQLCollation.scKanaSensitive;
        else
          collation |= SQLCollation.scKanaInsensitive;

        if (collationText.Contains("_BIN"))
          collation |= SQLCollation.scBinary;

        return collation;
      }
    }
    /// <summary>
    /// Instances collection
    /// </summary>
    public static StringCollection ServersGet()
    {
      StringCollection scServers = new StringCollection();
      // Network enumeration, so the result depends on which instances answer at that moment.
      DataTable dtSource = SqlDataSourceEnumerator.Instance.GetDataSources();

      if ((dtSource != null) && (dtSource.Rows.Count > 0))
        foreach (DataRow server in dtSource.Rows)
        {
          string serverName = String.Empty;

          if (!server.IsNull("ServerName"))
          {
            string sn = server["ServerName"].ToString();

            if (!String.IsNullOrEmpty(sn))
              serverName = sn;
          }

          // The instance name is appended only when a server name was found. "DBHOST" with
          // "SQLEXPRESS" gives "DBHOST\SQLEXPRESS", a default instance gives "DBHOST", and a row
          // with no server name is dropped.
          if (!server.IsNull("InstanceName") && (serverName.Length > 0))
          {
            string isn = server["InstanceName"].ToString();

            if (!String.IsNullOrEmpty(isn))
              serverName += "\\" + isn;
          }

          if (!String.IsNullOrEmpty(serverName))
            scServers.Add(serverName);
        }

      return scServers;
    }
    /// <summary>
    /// Retrieve the sql server machine name
    /// </summary>
    public static string ServerMachineNameGet(string aServer, string aUsername, string aPassword, out ExceptionInstaller aException)
    {
      object obj = ScriptScalarExecute("_machineName_Get", _executingAssembly, aServer, aUsername, aPassword, out aException);
      // A failed call or a null result gives an empty string.
      return (obj == null) ? String.Empty : (string)obj;
    }
    /// <summary>
    /// Retrieve the server version
    /// </summary>
    public static SQLVersion ServerVersionGet(string aServer, string aUsername, string aPassword, out ExceptionInstaller aException)
    {
      using (DataTable dtServerProperty = ScriptQueryExecute("_serverVersion_Get", _executingAssembly, aServer, aUsername, aPassword, out aException))
      {
        if (dtServerProperty == null)
          return SQLVersion.Unknown;
        else
        {
          // Only the major version prefix is tested. "9.00.5000.00" gives SQL2005, "10.50.1600.1"
          // gives SQL2008 because it also starts with "10.", and any other prefix gives Unknown.
          string version = (string)dtServerProperty.Rows[0]["serverVersion"];

          if (version.StartsWith("8."))
            return SQLVersion.SQL2000;
          else
            if (version.StartsWith("9."))
              return SQLVersion.SQL2005;
            else
              if (version.StartsWith("10."))
                return SQLVersion.SQL2008;
              else
                return SQLVersion.Unknown;
        }
      }
    }
    /// <summary>
    /// Check if sysUser exists
    /// </summary>
    public static bool SysUserExistsCheck(string aSysUser, string aServer, string aCatalog, string aUsername, string aPassword, out ExceptionInstaller aException)
    {
      // False can also mean the query failed, in which case aException is set. The name match
      // below ignores case and uses ordinal comparison.
      StringCollection sysUsers = SysUsersGet(aServer, aCatalog, aUsername, aPassword, out aException);
      if (aException != null)
        return false;

      foreach (string curSysUser in sysUsers)
        if (curSysUser.Equals(aSysUser, StringComparison.OrdinalIgnoreCase))
          return true;

      return false;
    }
    /// <summary>
    /// Sysusers collection
    /// </summary>
    public static StringCollection SysUsersGet(string aServer, string aCatalog, string aUsername, string aPassword, out ExceptionInstaller aException)
    {
      // The catalog is passed as the "database" parameter because the scripts connect to master.
      ScriptParameterCollection parameters = new ScriptParameterCollection();
      parameters.Add("database", aCatalog);

      using (DataTable dtSysUsers = ScriptQueryExecute("_sysUsers_Get", _executingAssembly, aServer, aUsername, aPassword, parameters, out aException))
      {
        StringCollection sc = new StringCollection();

        if (dtSysUsers == null)
          return sc; // Avoid 'null' and return an empty collection

        foreach (DataRow row in dtSysUsers.Rows)
          sc.Add(row["name"].ToString());

        return sc;
      }
    }
    /// <summary>
    /// Set default server connect timeout
    /// </summary>
    public static void TimeoutSet(TimeSpan aTimeout)
    {
      // Affects only connections built after this call. Fractional seconds are later truncated.
      _timeout = aTimeout;
    }
    /// <summary>
    /// Check if specified user is a 'sysadmin'
    /// </summary>
    public static bool UserIsSysAdminCheck(string aServer, string aUsernameToConnect, string aPasswordToConnect, out ExceptionInstaller aException)
    {
      // The role is always "sysadmin", and it is checked for the account used to connect.
      ScriptParameterCollection parameters = new ScriptParameterCollection();
      parameters.Add("role", "sysadmin");
      object obj = ScriptScalarExecute("_userIsInRole_Check", _executingAssembly, aServer, aUsernameToConnect, aPasswordToConnect, parameters, out aException);

      if (obj == null)
        return false;

      int role;
      // Parsing the text form accepts either a numeric or a string scalar equal to 1; anything
      // unparsable counts as false.
      if (!int.TryParse(obj.ToString(), out role))
        return false;

      return role == 1;
    }
    #endregion

    #region Script execution - Non query
    /// <summary>
    /// 'NonQuery' script execution using default assembly resource, account credentials and no parameters
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void ScriptNonQueryExecute(string aScriptName, string aServer, out ExceptionInstaller aException)
    {
      // NoInlining keeps this method as a real stack frame, so GetCallingAssembly returns the
      // caller's assembly. If the method were inlined, the scripts could be looked up in the wrong
      // assembly. The same applies to every overload marked this way.
      ScriptNonQueryExecute(aScriptName, Assembly.GetCallingAssembly(), aServer, null, out aException);
    }
    /// <summary>
    /// 'NonQuery' script execution using default assembly resource, account credentials and specified parameters
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void ScriptNonQueryExecute(string aScriptName, string aServer, ScriptParameterCollection aParameters, out ExceptionInstaller aException)
    {
      ScriptNonQueryExecute(aScriptName, Assembly.GetCallingAssembly(), aServer, string.Empty, string.Empty, aParameters, out aException);
    }
    /// <summary>
    /// 'NonQuery' script execution using default assembly resource, specified account credentials and no parameters
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void ScriptNonQueryExecute(string aScriptName, string aServer, string aUsername, string aPassword, out ExceptionInstaller aException)
    {
      ScriptNonQueryExecute(aScriptName, Assembly.GetCallingAssembly(), aServer, aUsername, aPassword, null, out aException);
    }
    /// <summary>
    /// 'NonQuery' script execution using default assembly resource, specified account credentials and parameters
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void ScriptNonQueryExecute(string aScriptName, string aServer, string aUsername, string aPassword, ScriptParameterCollection aParameters, out ExceptionInstaller aException)
    {
      ScriptNonQueryExecute(aScriptName, Assembly.GetCallingAssembly(), aServer, aUsername, aPassword, aParameters, out aException);
    }
    /// <summary>
    /// 'NonQuery' script execution using specified assembly resource, account credentials and no parameters
    /// </summary>
    public static void ScriptNonQueryExecute(string aScriptName, Assembly aResourceAssembly, string aServer, out ExceptionInstaller aException)
    {
      ScriptNonQueryExecute(aScriptName, aResourceAssembly, aServer, null, out aException);
    }
    /// <summary>
    /// 'NonQuery' script execution using specified assembly resource, account credentials and parameters
    /// </summary>
    public static void ScriptNonQueryExecute(string aScriptName, Assembly aResourceAssembly, string aServer, ScriptParameterCollection aParameters, out ExceptionInstaller aException)
    {
      ScriptNonQueryExecute(aScriptName, aResourceAssembly, aServer, string.Empty, string.Empty, aParameters, out aException);
    }
    /// <summary>
    /// 'NonQuery' script execution using specified assembly resource, account credentials and no parameters
    /// </summary>
    public static void ScriptNonQueryExecute(string aScriptName, Assembly aResourceAssembly, string aServer, string aUsername, string aPassword, out ExceptionInstaller aException)
    {
      ScriptNonQueryExecute(aScriptName, aResourceAssembly, aServer, aUsername, aPassword, null, out aException);
    }
    /// <summary>
    /// 'NonQuery' script execution using specified assembly resource, account credentials and parameters
    /// </summary>
    public static void ScriptNonQueryExecute(string aScriptName, Assembly aResourceAssembly, string aServer, string aUsername, string aPassword, ScriptParameterCollection aParameters, out ExceptionInstaller aException)
    {
      try
      {
        // Every script connects to master. Scripts for another database must switch to it
        // themselves or use the database parameter.
        string connectionString = ConnectionStringBuild(aServer, "master", aUsername, aPassword);

        using (SqlConnection cnConnection = new SqlConnection(connectionString))
          using (SqlCommand cmCommand = new SqlCommand(SciptTextGet(aScriptName, aResourceAssembly, aParameters), cnConnection))
          {
            // A script running longer than the connect timeout is cancelled, and a zero timeout
            // means no limit for either.
            cmCommand.CommandTimeout = cnConnection.ConnectionTimeout;
            // Every batch receives all parameters as @name, with types inferred from the values.
            if (aParameters != null) foreach (ScriptParameter parameter in aParameters) cmCommand.Parameters.AddWithValue("@" + parameter.Name, parameter.Value);

            // Splits the script at every line that begins with GO, in any case, and runs each
            // piece as its own batch. For example "CREATE DATABASE X\nGO\nUSE X" gives "CREATE
            // DATABASE X\n" and "\nUSE X".
            Regex regex = new Regex("^GO", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            string[] inlineScripts = regex.Split(cmCommand.CommandText);

            // Opened once, after the split, so every batch runs on the same session and settings
            // such as USE carry over to the next batch.
            cnConnection.Open();

            // Run each inline script
            foreach (string inlineScript in inlineScripts)
            {
              cmCommand.CommandText = inlineScript;
              // Empty pieces are skipped, which happens when the script starts with GO.
              if (!String.IsNullOrEmpty(inlineScript))
                cmCommand.ExecuteNonQuery();
            }
          }

        // Set only after every batch has run. The first failing batch jumps to the catch and the
        // later batches are not run, while earlier batches have already executed since no
        // transaction wraps them.
        aException = null;
      }
      catch (Exception ex)
      {
        // Every exception, including a missing script resource, is caught, so this method never
        // throws to its caller. The outcome is reported only through aException.
        Tracer.Write(InstallApplication.ErrorLevel, "SqlManager.ScriptNonQueryExecute.catch.1", ex);
        aException = new ExceptionInstaller("NonQuery execution failed", ex);
      }
    }
    #endregion

    #region Script execution - Query
    /// <summary>
    /// 'RecordSet' script execution using default assembly resource, account credentials and no parameters
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static DataTable ScriptQueryExecute(string aScriptName, string aServer, out ExceptionInstaller aException)
    {
      return ScriptQueryExecute(aScriptName, Assembly.GetCallingAssembly(), aServer, null, out aException);
    }
    /// <summary>
    /// 'RecordSet' script execution using default assembly resource, account credentials and specified parameters
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static DataTable ScriptQueryExecute(string aScriptName, string aServer, ScriptParameterCollection aParameters, out ExceptionInstaller aException)
    {
      return ScriptQueryExecute(aScriptName, Assembly.GetCallingAssembly(), aServer, string.Empty, string.Empty, aParameters, out aException);
    }
    /// <summary>
    /// 'RecordSet' script execution using default assembly resource, specified account credentials and no parameters
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static DataTable ScriptQueryExecute(string aScriptName, string aServer, string aUsername, string aPassword, out ExceptionInstaller aException)
    {
      return ScriptQueryExecute(aScriptName, Assembly.GetCallingAssembly(), aServer, aUsername, aPassword, null, out aException);
    }
    /// <summary>
    /// 'RecordSet' script execution using default assembly resource, specified account credentials and parameters
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static DataTable ScriptQueryExecute(string aScriptName, string aServer, string aUsername, string aPassword, ScriptParameterCollection aParameters, out ExceptionInstaller aException)
    {
      return ScriptQueryExecute(aScriptName, Assembly.GetCallingAssembly(), aServer, aUsername, aPassword, aParameters, out aException);
    }
    /// <summary>
    /// 'RecordSet' script execution using specified assembly resource, account credentials and no parameters
    /// </summary>
    public static DataTable ScriptQueryExecute(string aScriptName, Assembly aResourceAssembly, string aServer, out ExceptionInstaller aException)
    {
      return ScriptQueryExecute(aScriptName, aResourceAssembly, aServer, null, out aException);
    }
    /// <summary>
    /// 'RecordSet' script execution using specified assembly resource, account credentials and parameters
    /// </summary>
    public static DataTable ScriptQueryExecute(string aScriptName, Assembly aResourceAssembly, string aServer, ScriptParameterCollection aParameters, out ExceptionInstaller aException)
    {
      return ScriptQueryExecute(aScriptName, aResourceAssembly, aServer, string.Empty, string.Empty, aParameters, out aException);
    }
    /// <summary>
    /// 'RecordSet' script execution using specified assembly resource, account credentials and no parameters
    /// </summary>
    public static DataTable ScriptQueryExecute(string aScriptName, Assembly aResourceAssembly, string aServer, string aUsername, string aPassword, out ExceptionInstaller aException)
    {
      return ScriptQueryExecute(aScriptName, aResourceAssembly, aServer, aUsername, aPassword, null, out aException);
    }
    /// <summary>
    /// 'RecordSet' script execution using specified assembly resource, account credentials and parameters
    /// </summary>
    public static DataTable ScriptQueryExecute(string aScriptName, Assembly aResourceAssembly, string aServer, string aUsername, string aPassword, ScriptParameterCollection aParameters, out ExceptionInstaller aException)
    {
      try
      {
        string connectionString = ConnectionStringBuild(aServer, "master", aUsername, aPassword);

        using (SqlConnection cnConnection = new SqlConnection(connectionString))
        {
          using (SqlCommand cmCommand = new SqlCommand(SciptTextGet(aScriptName, aResourceAssembly, aParameters), cnConnection))
          {
            cmCommand.CommandTimeout = cnConnection.ConnectionTimeout;
            if (aParameters != null) foreach (ScriptParameter parameter in aParameters) cmCommand.Parameters.AddWithValue("@" + parameter.Name, parameter.Value);
            cnConnection.Open();
            DataTable dt = new DataTable();
            // Load reads the whole result, so the table stays usable after the connection is
            // disposed. The caller owns and disposes it.
            dt.Load(cmCommand.ExecuteReader());
            aException = null;
            return dt;
          }
        }
      }
      catch (Exception ex)
      {
        Tracer.Write(InstallApplication.ErrorLevel, "SqlManager.ScriptQueryExecute.catch.1", ex);
        aException = new ExceptionInstaller("Query execution failed", ex);
        // Callers in this class treat a null table as failure and return empty or Unknown results.
        return null;
      }
    }
    #endregion

    #region Script execution - Scalar
    /// <summary>
    /// 'Scalar' script execution using default assembly resource, account credentials and no parameters
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static object ScriptScalarExecute(string aScriptName, string aServer, out ExceptionInstaller aException)
    {
      return ScriptScalarExecute(aScriptName, Assembly.GetCallingAssembly(), aServer, null, out aException);
    }
    /// <summary>
    /// 'Scalar' script execution using default assembly resource, account credentials and parameters
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static object ScriptScalarExecute(string aScriptName, string aServer, ScriptParameterCollection aParameters, out ExceptionInstaller aException)
    {
      return ScriptScalarExecute(aScriptName, Assembly.GetCallingAssembly(), aServer, string.Empty, string.Empty, aParameters, out aException);
    }
    /// <summary>
    /// 'Scalar' script execution using default assembly resource, specified account credentials and no parameters 
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static object ScriptScalarExecute(string aScriptName, string aServer, string aUsername, string aPassword, out ExceptionInstaller aException)
    {
      return ScriptScalarExecute(aScriptName, Assembly.GetCallingAssembly(), aServer, aUsername, aPassword, null, out aException);
    }
    /// <summary>
    /// 'Scalar' script execution using default assembly resource, specified account credentials and parameters 
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static object ScriptScalarExecute(string aScriptName, string aServer, string aUsername, string aPassword, ScriptParameterCollection aParameters, out ExceptionInstaller aException)
    {
      return ScriptScalarExecute(aScriptName, Assembly.GetCallingAssembly(), aServer, aUsername, aPassword, aParameters, out aException);
    }
    /// <summary>
    /// 'Scalar' script execution using specified assembly resource, account credentials and no parameters
    /// </summary>
    public static object ScriptScalarExecute(string aScriptName, Assembly aResourceAssembly, string aServer, out ExceptionInstaller aException)
    {
      return ScriptScalarExecute(aScriptName, aResourceAssembly, aServer, null, out aException);
    }
    /// <summary>
    /// 'Scalar' script execution using specified assembly resource, account credentials and parameters
    /// </summary>
    public static object ScriptScalarExecute(string aScriptName, Assembly aResourceAssembly, string aServer, ScriptParameterCollection aParameters, out ExceptionInstaller aException)
    {
      return ScriptScalarExecute(aScriptName, aResourceAssembly, aServer, string.Empty, string.Empty, aParameters, out aException);
    }
    /// <summary>
    /// 'Scalar' script execution using specified assembly resource, account credentials and no parameters
    /// </summary>
    public static object ScriptScalarExecute(string aScriptName, Assembly aResourceAssembly, string aServer, string aUsername, string aPassword, out ExceptionInstaller aException)
    {
      return ScriptScalarExecute(aScriptName, aResourceAssembly, aServer, aUsername, aPassword, null, out aException);
    }
    /// <summary>
    /// 'Scalar' script execution using specified assembly resource, account credentials and parameters
    /// </summary>
    public static object ScriptScalarExecute(string aScriptName, Assembly aResourceAssembly, string aServer, string aUsername, string aPassword, ScriptParameterCollection aParameters, out ExceptionInstaller aException)
    {
      try 
      {
        string connectionString = ConnectionStringBuild(aServer, "master", aUsername, aPassword);

        using (SqlConnection cnConnection = new SqlConnection(connectionString))
        {
          using (SqlCommand cmCommand = new SqlCommand(SciptTextGet(aScriptName, aResourceAssembly, aParameters), cnConnection))
          {
            cmCommand.CommandTimeout = cnConnection.ConnectionTimeout;
            if (aParameters != null) foreach (ScriptParameter parameter in aParameters) cmCommand.Parameters.AddWithValue("@" + parameter.Name, parameter.Value);
            cnConnection.Open();
            aException = null;
            // Returns null when the script yields no rows and DBNull.Value when the first cell is
            // NULL.
            return cmCommand.ExecuteScalar();
          }
        }
      }
      catch (Exception ex)
      {
        Tracer.Write(InstallApplication.ErrorLevel, "SqlManager.ScriptScalarExecute.catch.1", ex);
        aException = new ExceptionInstaller("Scalar execution failed", ex);
        return null;
      }
    }
    #endregion
  }
}
