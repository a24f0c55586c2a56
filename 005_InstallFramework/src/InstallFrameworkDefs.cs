/*
 * Holds the installer's shared constants, regular expressions, enum-to-name tables and tool paths
 * in one static class. The dictionaries map the framework's AD and IIS enums to their string names
 * and are filled once in the static constructor. Paths under the .NET install folder come from the
 * lazily read PATH_ENVIRONMENT, so the first use of any non-const static member reads the registry
 * during type initialization. LOG_FILE and RESOURCE_ASSEMBLY stay null until the host assigns
 * them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;

using Microsoft.Win32;

namespace InstallFramework
{
  public static class InstallFrameworkDefs
  {
    #region Private Fields

    /// <summary>
    /// Backing field for LOG_FILE; it is null until a caller assigns it, and
    /// InstallApplication.LogShow checks for null or empty before opening the log.
    /// </summary>
    private static string _LOG_FILE;
    /// <summary>
    /// Cache for PATH_ENVIRONMENT, filled on the first get and never cleared.
    /// </summary>
    private static string _PATH_ENVIRONMENT;
    private static Assembly _RESOURCE_ASSEMBLY;
    /// <summary>
    /// Caches for WUSER_IIS6 and WUSER_IIS7, computed on first read; null means not yet computed.
    /// </summary>
    private static string _WUSER_IIS6;
    private static string _WUSER_IIS7;

    #endregion Private Fields

    #region Public Fields

    public const string ALL_UNASSIGNED_IPS = "All unassigned";
    /// <summary>
    /// The leading space lets the value be appended directly to a command line.
    /// REGEX_IS_BEING_MODIFIED needs whitespace before the switch, so "setup.exe /modify" matches.
    /// </summary>
    public const string CMD_PARAM_MODIFY = " /modify";
    public const string CMD_PARAM_REMOVE = " /remove";
    public const string INSTALATION_INFO_FILE = "install.xml";
    public const string FILE_FILESLIST = "filesList.txt";
    /// <summary>
    /// Prefix of the named memory mapping. InstallApplication appends a process UID to it, and the
    /// mapping is MAPPING_OBJECT_SIZE bytes long, of which the first four hold an Int32 process id.
    /// </summary>
    public const string MAPPING_OBJECT_NAME = "ContosoInstallObject";
    public const int MAPPING_OBJECT_SIZE = 2048;
    /// <summary>
    /// The page ids are WizardStepCommon values cast to int, so they follow that enum.
    /// </summary>
    public const int PAGE_ID_CANCEL = (int)WizardStepCommon.wsCancel;
    public const int PAGE_ID_FINISH = (int)WizardStepCommon.wsFinish;
    public const int PAGE_ID_SETUP = (int)WizardStepCommon.wsSetup;
    public const string PRJ_PATH_DBSCRIPTS = "DBScripts";
    public const string PRJ_PATH_INSTALL_ZIP = "InstallResources.Install.zip";
    /// <summary>
    /// Requires a drive letter, a colon and a backslash at the start. For example, D:\Sites passes,
    /// while a relative path or a path starting with two backslashes fails.
    /// </summary>
    public const string REGEX_DIRECTORY = "^[a-zA-Z]:\\\\.*$";
    /// <summary>
    /// Needs at least three characters. The first must be a letter and the rest may only be
    /// letters, digits, dots or hyphens, so "ab" is too short.
    /// </summary>
    public const string REGEX_HOST_HEADER_NAME = "^[a-zA-Z][a-zA-Z0-9\\.-]{2,}$";
    /// <summary>
    /// Accepts four dot-separated groups of one to three digits, or the exact text of
    /// ALL_UNASSIGNED_IPS.
    /// </summary>
    public const string REGEX_IPADDRESS = "^(?:\\d{1,3}(\\.\\d{1,3}){3})$|^(?:All\\sunassigned)$";
    /// <summary>
    /// Matches the switch only when whitespace comes before it and whitespace or the end of the
    /// string comes after it, so an argument such as /modifyX does not count.
    /// </summary>
    public const string REGEX_IS_BEING_MODIFIED = @"\s+(?:/modify\s|/modify$)";
    public const string REGEX_IS_BEING_REMOVED = @"\s+(?:/remove\s|/remove$)";
    /// <summary>
    /// Three alternatives: one to four digits, five digits fitting the per-digit ranges of the
    /// second pattern, or five digits starting 0 to 5 via the third. For example, 8080 passes the
    /// first alternative and 59999 passes the third.
    /// </summary>
    public const string REGEX_PORT = "^[0-9][0-9]{0,3}$|^[0-6][0-5][0-5][0-3][0-5]$|^[0-5][0-9][0-9][0-9][0-9]$";
    /// <summary>
    /// Parses a ServerBindings entry of the form ip:port:host, where the address is optional.
    /// ":8080:site" yields an empty ipaddress group, port 8080 and hostheadername "site". The group
    /// names match the REGEXGROUP_ constants below.
    /// </summary>
    public const string REGEX_SERVER_BINDINGS = "^(?'ipaddress'\\d{1,3}(\\.\\d{1,3}){3})?:(?'port'\\d{1,5}):(?'hostheadername'.*)$";
    public const string REGEXGROUP_HOST_HEADER_NAME = "hostheadername";
    public const string REGEXGROUP_IPADDRESS = "ipaddress";
    public const string REGEXGROUP_PORT = "port";
    public const string SCR_CATALOG_BACKUP = "_catalog_Backup";
    public const string SCR_CATALOG_EXISTS_CHECK = "_catalogExists_Check";
    public const string SCR_CATALOG_RESTORE = "_catalog_Restore";
    public const string SCR_CATALOGS_GET = "_catalogs_Get";
    public const string SCR_SERVERCOLLATION_GET = "_serverCollation_Get";
    public const string SCR_SERVER_MACHINE_NAME_GET = "_machineName_Get";
    public const string SCR_SERVERVERSION_GET = "_serverVersion_Get";
    public const string SCR_SYSUSERS_GET = "_sysUsers_Get";
    public const string SCR_USERISINROLE_CHECK = "_userIsInRole_Check";
    public const string SCRPAR_CATALOG_BACKUP_CATALOG = "catalogName";
    public const string SCRPAR_CATALOG_BACKUP_PATH = "backupPath";
    public const string SCRPAR_CATALOG_EXISTS_DATABASE = "database";
    public const string SCRPAR_CATALOG_RESTORE_CATALOG = "catalogName";
    public const string SCRPAR_CATALOG_RESTORE_PATH = "restorePath";
    public const string SCRPAR_ROLE = "role";
    public const string SQL_CATALOG_MASTER = "master";
    public const int SQL_ERRORNUM_CANNOT_FIND_DEFAULT_DATABASE = 4064;
    public const int SQL_ERRORNUM_CANNOT_LOGIN = 18456;
    public const int SQL_ERRORNUM_CANNOT_OPEN_DATABASE = 4060;
    public const string SQL_TABLE_CLUSTERED = "IsClustered";
    public const string SQL_TABLE_INSTANCE = "InstanceName";
    public const string SQL_TABLE_SERVER = "ServerName";
    public const string SQL_TABLE_VERSION = "Version";
    public const string WUSER_NETWORK_SERVICE = "NT AUTHORITY\\NETWORK SERVICE";
    public const string WEB_EXTENSION_DEFAULT_GROUP_ID = "ASP.NET v2.0.50727";

    /// <summary>
    /// These enum-to-name tables are filled once in the static constructor. Being readonly stops
    /// the fields being reassigned, but the dictionaries themselves stay mutable.
    /// </summary>
    public static readonly Dictionary<ADCommand, string> ADCommands;
    public static readonly Dictionary<ADProtocol, string> ADProtocols;
    public static readonly Dictionary<ADSchema, string> ADSchemas;
    public static readonly Dictionary<IISAttribute, string> IISAttributes;
    public static readonly Dictionary<IISWebDirectoryCommand, string> IISWebDirectoryCommands;
    public static readonly Dictionary<IISWebServerCommand, string> IISWebServerCommands;
    public static readonly Dictionary<IISWebServiceCommand, string> IISWebServiceCommands;

    /// <summary>
    /// Static field initializers like this one run before the static constructor body, so they are
    /// already set when it executes.
    /// </summary>
    public static readonly Assembly FRAMEWORK_ASSEMBLY = typeof(InstallFrameworkDefs).Assembly;
    public static readonly string PATH_ASPNET_ISAPI_APP;
    public static readonly string PATH_ASPNET_REGIIS;
    public static readonly string PATH_IISRESET;
    public static readonly string PATH_INETINFO;
    public static readonly string PATH_REGSVR32;
    public static readonly string PATH_TEMP_ASPNET;
    public static readonly TimeSpan SQL_CONNECTION_TIMEOUT_DEFAULT = TimeSpan.FromSeconds(15);
    public static readonly TimeSpan SQL_CONNECTION_TIMEOUT_HEAVY = TimeSpan.FromHours(1);
    /// <summary>
    /// Qualified by the machine name, so on a machine named WEB01 this becomes WEB01\ASPNET.
    /// </summary>
    public static readonly string WUSER_ASPNET = string.Format(@"{0}\ASPNET", Environment.MachineName);

    public static readonly char[] WEB_EXTENSION_PARAMETER_DELIMETER = new char[] { ',' };

    #endregion Public Fields

    #region Properties

    public static string LOG_FILE
    {
      get { return _LOG_FILE; }
      set { _LOG_FILE = value; }
    }

    /// <summary>
    /// Reads InstallRoot from HKLM\Software\Microsoft\.NETFramework and appends "v" plus the
    /// major.minor.build of the running runtime. For example, runtime 2.0.50727.x gives
    /// InstallRoot\v2.0.50727. The key and the value must exist, because the results of OpenSubKey
    /// and GetValue are dereferenced directly.
    /// </summary>
    public static string PATH_ENVIRONMENT
    {
      get
      {
        if (_PATH_ENVIRONMENT == null)
        {
          using (RegistryKey netFrameworke = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\.NETFramework", false))
          {
            _PATH_ENVIRONMENT = netFrameworke.GetValue("InstallRoot").ToString();
            _PATH_ENVIRONMENT = Path.Combine(_PATH_ENVIRONMENT, string.Format("v{0}", Environment.Version.ToString(3)));
          }
        }
        return _PATH_ENVIRONMENT;
      }
    }

    public static Assembly RESOURCE_ASSEMBLY
    {
      get { return _RESOURCE_ASSEMBLY; }
      set { _RESOURCE_ASSEMBLY = value; }
    }

    public static string WUSER_IIS6
    {
      // Built from the machine name on first read and cached afterwards; machine WEB01 gives
      // IUSR_WEB01.
      get { return _WUSER_IIS6 ?? (_WUSER_IIS6 = string.Format("IUSR_{0}", Environment.MachineName)); }
    }

    public static string WUSER_IIS7
    {
      get
      {
        // Translates a fixed security identifier into the localized account name on this system
        // instead of using a hard-coded string. Translate throws when the identifier cannot be
        // mapped.
        return _WUSER_IIS7 ?? (_WUSER_IIS7 = new System.Security.Principal.SecurityIdentifier("S-1-5-17").
          Translate(typeof(System.Security.Principal.NTAccount)).Value);
      }
    }

    #endregion Properties

    /// <summary>
    /// Runs once, before the first use of any static field or property; const members are compiled
    /// into callers and do not trigger it. Dictionary.Add throws on a duplicate key, which would
    /// fail the whole type initialization, so each enum value may appear only once per table.
    /// </summary>
    static InstallFrameworkDefs()
    {
      ADCommands = new Dictionary<ADCommand, string>();
      ADCommands.Add(ADCommand.acAppCreate, "AppCreate");
      ADCommands.Add(ADCommand.acCreate, "Create");
      ADCommands.Add(ADCommand.acDelete, "Delete");
      ADCommands.Add(ADCommand.acPut, "Put");
      ADCommands.Add(ADCommand.acSetInfo, "SetInfo");

      ADProtocols = new Dictionary<ADProtocol, string>();
      ADProtocols.Add(ADProtocol.apIIS, "IIS");
      ADProtocols.Add(ADProtocol.apLDAP, "LDAP");
      ADProtocols.Add(ADProtocol.apWinNT, "WinNT");

      ADSchemas = new Dictionary<ADSchema, string>();
      ADSchemas.Add(ADSchema.asApplicationPool, "IIsApplicationPool");
      ADSchemas.Add(ADSchema.asWebServer, "IIsWebServer");
      ADSchemas.Add(ADSchema.asVirtualDirecotry, "IIsWebVirtualDir");

      IISAttributes = new Dictionary<IISAttribute, string>();
      IISAttributes.Add(IISAttribute.iaAccessFlags, "AccessFlags");
      IISAttributes.Add(IISAttribute.iaAccessRead, "AccessRead");
      IISAttributes.Add(IISAttribute.iaAppFriendlyName, "AppFriendlyName");
      IISAttributes.Add(IISAttribute.iaAppIsolated, "AppIsolated");
      IISAttributes.Add(IISAttribute.iaAppPoolId, "AppPoolId");
      IISAttributes.Add(IISAttribute.iaAppPoolIdentityType, "AppPoolIdentityType");
      IISAttributes.Add(IISAttribute.iaAppRoot, "AppRoot");
      IISAttributes.Add(IISAttribute.iaAuthFlags, "AuthFlags");
      IISAttributes.Add(IISAttribute.iaConnectionTimeout, "ConnectionTimeout");
      IISAttributes.Add(IISAttribute.iaDefaultDoc, "DefaultDoc");
      IISAttributes.Add(IISAttribute.iaFrontPageWeb, "FrontPageWeb");
      IISAttributes.Add(IISAttribute.iaHttpErrors, "HttpErrors");
      IISAttributes.Add(IISAttribute.iaInProcessIsapiApps, "InProcessIsapiApps");
      IISAttributes.Add(IISAttribute.iaKeyType, "KeyType");
      IISAttributes.Add(IISAttribute.iaManagedPipelineMode, "ManagedPipelineMode");
      IISAttributes.Add(IISAttribute.iaPath, "Path");
      IISAttributes.Add(IISAttribute.iaServerAutoStart, "ServerAutoStart");
      IISAttributes.Add(IISAttribute.iaServerBindings, "ServerBindings");
      IISAttributes.Add(IISAttribute.iaServerComment, "ServerComment");
      IISAttributes.Add(IISAttribute.iaServerSize, "ServerSize");
      IISAttributes.Add(IISAttribute.iaServerState, "ServerState");
      IISAttributes.Add(IISAttribute.iaWebSvcExtRestrictionList, "WebSvcExtRestrictionList");
      IISAttributes.Add(IISAttribute.iaWAMUserName, "WAMUserName");
      IISAttributes.Add(IISAttribute.iaWAMUserPass, "WAMUserPass");

      IISWebDirectoryCommands = new Dictionary<IISWebDirectoryCommand, string>();
      IISWebDirectoryCommands.Add(IISWebDirectoryCommand.idcAppEnable, "AppEnable");
      IISWebDirectoryCommands.Add(IISWebDirectoryCommand.idcAppGetStatus, "AppGetStatus");

      IISWebServerCommands = new Dictionary<IISWebServerCommand, string>();
      IISWebServerCommands.Add(IISWebServerCommand.iscContinue, "Continue");
      IISWebServerCommands.Add(IISWebServerCommand.iscPause, "Pause");
      IISWebServerCommands.Add(IISWebServerCommand.iscStart, "Start");
      IISWebServerCommands.Add(IISWebServerCommand.iscStatus, "Status");
      IISWebServerCommands.Add(IISWebServerCommand.iscStop, "Stop");

      IISWebServiceCommands = new Dictionary<IISWebServiceCommand, string>();
      IISWebServiceCommands.Add(IISWebServiceCommand.iscEnableWebServiceExtension, "EnableWebServiceExtension");

      // Reading PATH_ENVIRONMENT here is what makes the registry lookup part of type
      // initialization. This path is stored lowercased, unlike the sibling paths.
      PATH_ASPNET_ISAPI_APP = Path.Combine(PATH_ENVIRONMENT, "aspnet_isapi.dll").ToLower();
      PATH_ASPNET_REGIIS = Path.Combine(PATH_ENVIRONMENT, "aspnet_regiis.exe");
      // These tools are resolved against Environment.SystemDirectory and do not depend on the .NET
      // folder.
      PATH_IISRESET = Path.Combine(Environment.SystemDirectory, "IISReset.exe");
      PATH_INETINFO = Path.Combine(Environment.SystemDirectory, @"inetsrv\inetinfo.exe");
      PATH_REGSVR32 = Path.Combine(Environment.SystemDirectory, "regsvr32.exe");
      PATH_TEMP_ASPNET = Path.Combine(PATH_ENVIRONMENT, @"Temporary ASP.NET Files");
    }
  }
}
