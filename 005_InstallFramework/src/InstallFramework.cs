using System;
using System.Data.SqlClient;
using System.DirectoryServices;
using System.EnterpriseServices;
using System.Reflection;
using System.Security.Cryptography;
using System.IO.IsolatedStorage;
using System.Windows.Forms;
using InstallFramework.Common;
using InstallFramework.Common.EventArguments;

namespace InstallFramework
{
  #region Enums

  /// <summary>
  /// This has the same four members with the same values as ADAppPoolIdentityType, so a cast
  /// between the two keeps its meaning. Change both together.
  /// </summary>
  public enum AppPoolIdentityType
  {
    atLocalSystem = 0,
    atLocalService = 1,
    atNetworkService = 2,
    atSpecificUser = 3
  }

  /// <summary>
  /// Allow or deny state.
  /// </summary>
  public enum AllowDeny
  {
    /// Deny.
    adDeny = 0,
    /// Allow.
    adAllow = 1,
    /// Unknown.
    adUnknown = 2
  }

  /// <summary>
  /// Represents different application states.
  /// </summary>
  public enum AppStatus
  {
    /// <summary>
    /// Application state not defined.
    /// </summary>
    asNotDefined,
    /// <summary>
    /// Application is runnng (SQLServer, IIS, Service,...).
    /// </summary>
    asRunning,
    /// <summary>
    /// Application is stopped (SQLServer, IIS, Service,...).
    /// </summary>
    asStopped
  };
  
  /// <summary>
  /// The values are explicit, 0 to 4. The type is internal, so it is used only within this
  /// assembly.
  /// </summary>
  internal enum IIS7SiteState
  {
    issStarting = 0,
    issStarted = 1,
    issStopping = 2,
    issStopped = 3,
    issUnknown = 4
  };
  /// <summary>
  /// Attributes IIS
  /// </summary>
  public enum IISAttribute
  {
    /// <summary>
    /// No explicit values: members are numbered from 0 in declaration order, so inserting or
    /// reordering renumbers every later member.
    /// </summary>
    iaAccessFlags,
    iaAccessRead,
    iaAppIsolated,
    iaAppFriendlyName,
    iaAppPoolId,
    iaAppPoolIdentityType,
    iaAppRoot,
    iaAuthFlags,
    iaConnectionTimeout,
    iaDefaultDoc,
    iaFrontPageWeb,
    iaHttpErrors,
    iaInProcessIsapiApps,
    iaKeyType,
    iaManagedPipelineMode,
    iaPath,
    iaServerAutoStart,
    iaServerBindings,
    iaServerComment,
    iaServerSize,
    iaServerState,
    iaWebSvcExtRestrictionList,
    iaWAMUserName,
    iaWAMUserPass
  }

  /// <summary>
  /// Authentication flags for IIS site
  /// </summary>
  [Flags]
  public enum IISAuthFlags
  {
    /// Anonymous Authentication
    iafAuthAnonymous = 0x00000001,
    /// Basic Authentication
    iafAuthBasic = 0x00000002,
    /// NTLM Authentication
    iafAuthNTLM = 0x00000004,
    /// Digest Authentication
    iafAuthMD5 = 0x00000010,
    /// Passport Authentication
    iafAuthPassport = 0x00000040
  }

  /// <summary>
  /// IIS version
  /// </summary>
  public enum IISVersionMajor
  {
    /// IIS 5.0
    IIS_5 = 5,
    /// IIS 6.0
    IIS_6 = 6,
    /// IIS 7.0
    IIS_7 = 7
  };

  /// <summary>
  /// Commands for web server.
  /// </summary>
  public enum IISWebDirectoryCommand
  {
    /// app enable
    idcAppEnable = 0,
    /// app getStatus
    idcAppGetStatus = 1
  }

  /// <summary>
  /// The explicit values 0 to 4 follow the alphabetical order of the names.
  /// </summary>
  public enum IISWebServerCommand
  {
    /// Continue.
    iscContinue = 0,
    /// Pause.
    iscPause = 1,
    /// Start.
    iscStart = 2,
    /// Status.
    iscStatus = 3,
    /// Stop.
    iscStop = 4
  }

  /// <summary>
  /// The only member is 0, so it is also the default value of the type.
  /// </summary>
  public enum IISWebServiceCommand
  {
    /// Enable webservice extension
    iscEnableWebServiceExtension = 0
  };
  /// <summary>
  /// Status of an installation Pending Operation.
  /// Used by windows form InstallWizardPage.
  /// </summary>
  public enum PendingOperation
  {
    /// <summary>
    /// Processes can`t be stopped silently. Process Names - delimiter \n.
    /// </summary>
    poProcessesMustBeClosed,

    /// <summary>
    /// File or directory that cannot be removed. 
    /// </summary>
    poFailedToRemoveFileOrDirectory,

    /// <summary>
    /// File already exists.
    /// </summary>
    poFileAlreadyExists,
    
    /// <summary>
    /// License verifying error. 
    /// </summary>
    poLicenseError,

    /// <summary>
    /// Database already exists or cannot be generated. 
    /// </summary>
    poDatabaseError,

    /// <summary>
    /// Virtual directory or application pool already exists
    /// or cannot be generated. 
    /// </summary>
    poVirtualDirectoryError
  }

  /// <summary>
  /// Status of an installation Pending Operation.
  /// </summary>
  public enum PendingOperationAction
  {
    /// None.
    aNone = 0,
    /// Abort.
    aAbort = 3,
    /// Retry.
    aRetry = 4,
    /// Ignore.
    aIgnore = 5
  }

  /// <summary>
  /// How files are looked for in package.
  /// </summary>
  public enum SearchOptions
  {
    /// A1.X.Y.Z
    /// Looking for all files in package.
    soAll = 0,
    /// A1.X.Y.Z
    /// Looking for own file in current packages (A1.X.Y.Z..).
    soCurrentOnly = 1,
    /// A1.X.Y.Z
    /// Looking for own file in current and closest previous packages (A1.X.Y.0 .. A1.X.Y.Z).
    soPreviousAndCurrent = 2,
    /// A1.X.Y.Z
    /// Looking for own file in closest previous packages (A1.X.Y.0 .. A1.X.Y.Z-1).
    soPreviousOnly = 3
  }



  public enum ADProtocol
  {
    apLDAP = 0,
    apIIS = 1,
    apWinNT = 2
  }

  /// <summary>
  /// Values of the metabase AppIsolated property of an application.
  /// </summary>
  public enum ADAppIsolated
  {
    /// Out of process, in its own pool.
    aisHighIsolated = 1
  }

  /// <summary>
  /// Bits of the metabase AccessFlags property of a virtual directory.
  /// </summary>
  [Flags]
  public enum ADAccessFlags
  {
    afRead = 0x00000001,
    afScript = 0x00000200
  }

  public enum ADSchema
  {
    asApplicationPool = 0,
    asVirtualDirecotry = 1,
    asWebServer = 2
  }

  /// <summary>
  /// The values are implicit, 0 to 4 in declaration order.
  /// </summary>
  public enum ADCommand
  {
    acAppCreate,
    acCreate,
    acDelete,
    acPut,
    acSetInfo
  }

  /// <summary>
  /// Numbering starts at 1 and counts up, so wsContinuing is 7. A default of 0 is not a defined
  /// status.
  /// </summary>
  public enum WebServerStatus
  {
    wsStarting = 1,
    wsStarted,
    wsStopping,
    wsStopped,
    wsPausing,
    wsPaused,
    wsContinuing
  }

  /// <summary>
  /// Parameters of web service extension restriction.
  /// </summary>
  public enum WebExtensionParameters
  {
    AllowDenyFlag = 0,
    ExtensionPath = 1,
    UIDeletableFlag = 2,
    GroupID = 3,
    ApplicationName = 4
  }

  public enum ADAppPoolIdentityType
  {
    /// <summary>
    /// Only the first value is explicit. The others follow as 1, 2 and 3, matching
    /// AppPoolIdentityType.
    /// </summary>
    apitLocalSystem = 0,
    apitLocalService,
    apitNetworkService,
    apitSpecificUser,
  }

  
  /// <summary>
  /// Managed pipeline modes
  /// </summary>
  public enum ADManagedPipelineMode
  {
    /// <summary>
    /// Integrated
    /// </summary>
    mpmIntegrated = 0,

    /// <summary>
    /// Classic
    /// </summary>
    mpmClassic = 1
  }


  /// <summary>
  /// Common wizard steps
  /// </summary>
  public enum WizardStepCommon
  {
    /// Welcome page.
    wsWelcome = 1000,
    /// Change language step.
    wsLanguage = 1001,
    /// Setup step.
    wsSetup = 1002,
    /// Cancel step.
    wsCancel = 1003,
    /// Finish step.
    wsFinish = 1004,
    /// Instalatior have eben run before
    wsUpdate = 1005
  }

  /// <summary>
  /// Target directories
  /// </summary>
  public enum InstallTargets
  {
    /// Directory where application belongs to.
    itApplicationDirectory,
    /// Directory on Program Files.
    itProgramFiles,
    /// Directory of current user`s start menu.
    itStartMenuCurrentUser,
    /// All users start menu directory
    itStartMenuAllUsers,
    /// Current user desktop.
    itDesktop,
    /// Current user registry.
    itRegistry
  }

  /// <summary>
  /// Installation progress
  /// </summary>
  public enum InstallProgress
  {
    /// Processes are closed.
    ip1_ProcessesClose = 4,
    /// Previous installation is removed.
    ip2_PreviousUninstall = 16,
    /// Copy files to destionation folder.
    ip3_Files = 72,
    /// GAC.
    ip4_GAC = 76,    
    /// Trusted sites.
    ip5_TruestedURLs = 80,
    /// Attach database.
    ip6_Databases = 84,
    /// Install services.
    ip7_ServicesInstall = 88,
    /// Virtual directory and application pool.
    ip8_VDirInstall = 92,
    /// Create links (start menu etc.).
    ip9_Links = 96,
    /// Install registries.
    ipA_Registries = 100
  }

  /// <summary>
  /// Uninstall progress
  /// </summary>
  public enum UninstallProgress
  {
    /// Processes are closed.
    up1_ProcessesClose = 5,
    /// Links are removed.
    up2_Links = 10,
    /// Services are removed.
    up3_ServicesUninstall = 15,
    /// Virtual directories are removed.
    up4_VDirUninstall = 20,
    /// Databases are removed.
    up5_Databases = 25,
    /// Trusted sites are removed.
    up6_TrustedURLs = 30,
    /// GAC is cleaned.
    up7_GAC = 35,
    /// Files and direcotries are removed.
    up8_Files = 95,
    /// Registeries are removed.
    up9_Registries = 100
  }

  /// <summary>
  /// Install type
  /// </summary>
  public enum InstallType
  {
    
    /// For me only.
    itMeOnly,
    /// For all users.
    itAllUsers

  }


  #endregion

  #region Delegates

  /// <summary>
  /// Metoda wizardu aktualizace
  /// </summary>
  public delegate void EventHandlerMainFormLoad();

  /// <summary>
  /// Hlasi vyskyt operace pripravene k provedeni.
  /// </summary>
  /// <param name="aSender">Objekt volajici metodu.</param>
  /// <param name="aEventArgs">Event argumenty.</param>
  internal delegate void EventHandlerPendingOperation(object aSender, EventArgsPendingOperation aEventArgs);

  #endregion

  #region Assembly

  /// <summary>
  /// Assembly informace
  /// </summary>
  public static class InstallAssemblyInfo
  {
    /// <summary>
    /// Verze
    /// </summary>
    public const String ASSEMBLY_VERSION = "1.0.0.0";
    /// <summary>
    /// Firma
    /// </summary>
    public const String ASSEMBLY_COMPANY = "Northwind Systems";
    /// <summary>
    /// Copyright
    /// </summary>
    public const String ASSEMBLY_COPYRIGHT = "Copyright © Northwind Systems 2005-2010";
    /// <summary>
    /// Logo
    /// </summary>
    public const String ASSEMBLY_TRADEMARK = "Northwind Systems";
  }

  #endregion
}
