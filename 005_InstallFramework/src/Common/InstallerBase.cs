/*
 * Runs a product's install and uninstall as a fixed sequence of overridable steps: closing
 * processes, removing older versions, files, GAC, trust policy, databases, services, virtual
 * directories, links and registry. Progress is reported through an InstallWorker, and when the
 * worker reports cancelling, the completed steps are rolled back in reverse order. A derived
 * installer is created through Instantianate. Its constructor reads the registry Uninstall keys to
 * find this version's folder and the other installed versions that share its build number. Shared
 * helpers for files, folders, links, registry keys, GAC and code-access policy serve the steps;
 * file failures go through EventPendingOperation so a UI handler can answer retry, ignore or
 * abort, and that answer lands in one field read by every retry loop. Everything created is
 * collected in an InstallationInfo, written to install.xml on finish or failure and read back
 * before uninstall.
 */
#region Using directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Data.SqlClient;
using System.Diagnostics;
using System.DirectoryServices;
using System.EnterpriseServices.Internal;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Security.Policy;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using FrameworkBase;
using FrameworkBase.Config;
using FrameworkBase.Exceptions;
using FrameworkBase.Help;
using FrameworkBase.Log;
using FrameworkBase.Utils;
using FrameworkBase.Utils.Shortcut;
using InstallFramework.Business;
using InstallFramework.Common.EventArguments;
using InstallFramework.Common.InstallInfo;
using InstallFramework.Exceptions;
using InstallFramework.Utils;
using InstallFramework.Windows.Forms;
using InstallFramework.Windows.Forms.Wizards;
using InstallFramework.Wizard;
#endregion

namespace InstallFramework.Common {
    /// <summary>
    /// Abstract class which serves as a base for the Installer
    /// </summary>
    public abstract class InstallerBase {


        #region Constants & Fields
        protected const string EXT_URL = ".url";
        /// <summary>
        /// LinksBasicCreate and LinksBasicRemove append this to module and product names to form
        /// shortcut file names, so both must build the names the same way for removal to find the
        /// files.
        /// </summary>
        protected const string EXT_LINK = ".lnk";
        /// <summary>
        /// Compared with each command-line argument after trimming and lowercasing, so "Silent"
        /// counts but "/silent" or "-silent" do not.
        /// </summary>
        private const string ARG_SILENT_INSTALLATION = "silent";
        /// <summary>
        /// Value name written under the Uninstall product key and under the per-user product key;
        /// InstallLocationGet reads it back from the Uninstall key, and that result decides
        /// IsInstalled.
        /// </summary>
        private const string INSTALL_INFO_FOLDER = "InstallLocation";
        private const string INSTALL_INFO_VERSION = "Version";
        /// <summary>
        /// Read by InstallerLocationGet, which keeps only the text before the first '/' to get an
        /// older version's installer path.
        /// </summary>
        private const string UNINSTALL_STRING = "UninstallString";
        private const string REG_SUBKEY_UNINSTALL = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
        private const string REG_FORMAT_PRODUCT = @"Software\{0}\{1}\{2}\{3}";
        private const string REG_FORMAT_PRODUCTGVERSION = @"Software\{0}\{1}\{2}";

        /// <summary>
        /// Matches a fixed prefix, a letters-only segment, "v" with a major digit from 3 to 7, a
        /// dot and a digit, ending in ".dll". It is not anchored at the start, so it can match at
        /// the end of a full path. Only the fallback PreviousUninstall uses it.
        /// </summary>
        private const string DEVEXPRESS_REGEX = @"DevExpress\.[a-zA-Z]+\.v[3-7]\.[0-9].*?\.dll$";
        private const string PSET_FULLTRUST = "FullTrust";
        /// <summary>
        /// With FILE_DELETE_RETRY_COUNT, FileRemove retries a failed delete up to 30 more times one
        /// second apart. A locked file can therefore hold the thread for about 30 seconds before
        /// any prompt, even in silent mode.
        /// </summary>
        private const int FILE_DELETE_RETRY_TIME = 1000; //ms
        private const int FILE_DELETE_RETRY_COUNT = 30;
        /// <summary>
        /// Contains descriptions of all operations during installation
        /// </summary>
        private static Dictionary<InstallProgress, string> _messagesInstall = new Dictionary<InstallProgress, string>();
        /// <summary>
        /// Contains descriptions of all operations during uninstallation
        /// </summary>
        private static Dictionary<UninstallProgress, string> _messagesUninstall = new Dictionary<UninstallProgress, string>();
        /// <summary>
        /// Contains all known public key tokens from our companies assemblies which are registered to GAC
        /// </summary>
        private static List<byte[]> _ourPublicKeyTokens = new List<byte[]>();
        /// <summary>
        /// Currently instantiated installer
        /// </summary>
        private static InstallerBase _Current;

        /// <summary>
        /// Assemblies which are used by all versions, except the one that is going to be uninstalled
        /// </summary>
        private AssemblyNamesCollection _DllsInUse;
        /// <summary>
        /// Number of entries in the embedded zip, set by FilesDecompress before extraction;
        /// OnEntryDecompress divides its share of the progress bar by it.
        /// </summary>
        private int _entriesCount;
        /// <summary>
        /// Set from the user's answers in EventPendingOperationRaise. _isAborting stops FileRemove
        /// from asking again and makes OnEntryDecompressFailed give up. _skipAll and _overwriteAll
        /// let OnEntryDecompressFailed skip or overwrite without asking; FilesDecompress can also
        /// preset _overwriteAll.
        /// </summary>
        private bool _isAborting, _overwriteAll, _skipAll;
        /// <summary>
        /// True only while RollbackInstall or RollbackUninstall runs inside the state checks; the
        /// removal, extraction and progress helpers read them to move the bar backwards and to keep
        /// working while the worker is cancelling.
        /// </summary>
        private bool _IsRollingBackInstall, _IsRollingBackUninstall;
        /// <summary>
        /// Progress kept as a double so fractional per-file increments add up; it is reported
        /// rounded through PercentsRounded.
        /// </summary>
        private double _percentsCurrent;
        /// <summary>
        /// Caches for StartMenuAllUsers and StartMenuCurrentUser; null means not yet computed.
        /// </summary>
        private string _CommonPrograms;
        private string _UserPrograms;
        /// <summary>
        /// Install folder of this exact version, read from the registry in the constructor; null or
        /// empty makes IsInstalled false.
        /// </summary>
        private string _InstallDirectory;
        /// <summary>
        /// The all-users default is replaced in the constructor by the hive where this version was
        /// found, or by itMeOnly when HKLM did not yield it.
        /// </summary>
        private InstallType _InstallType = InstallFramework.InstallType.itAllUsers;
        private InstallationInfo _InstallationInfo;
        private InstallWizardForm _InstallWizard;
        /// <summary>
        /// Assigned at the start of Install and Uninstall and used by every progress report and
        /// cancel check; SetupStart is called before that assignment.
        /// </summary>
        private InstallWorker _worker;
        /// <summary>
        /// Answer of the latest prompt, or the state a retry loop set itself; every retry loop here
        /// repeats while it equals aRetry, so the loops share it and run one at a time.
        /// </summary>
        private PendingOperationAction _pendingOperationAction;
        /// <summary>
        /// Created on the first GAC operation and reused for all later ones.
        /// </summary>
        private Publish _publish;
        private string _ProductLongName;
        private string _ReadmeFile;
        private WizardStateInstall _State;
        private Version _PreviousVersion;
        /// <summary>
        /// Filled once by the constructor with other versions found in the Uninstall keys; the
        /// current version is never added.
        /// </summary>
        private List<Pair<Version, InstallType>> _InstalledVersions = new List<Pair<Version, InstallType>>();
        /// <summary>
        /// Lazily built subset of _InstalledVersions that compare as older than Version.
        /// </summary>
        private List<Pair<Version, InstallType>> _PreviousVersions;
        /// <summary>
        /// Versions that PreviousUninstall removes; derived installers set it through the protected
        /// setter, and DllsInUseGet reads it to leave those versions out.
        /// </summary>
        private List<Pair<Version, InstallType>> _VersionsToUninstall;
        /// <summary>
        /// Each nullable flag is a lazy cache: null means not computed, and the matching property
        /// fills it on first read.
        /// </summary>
        private bool? _IsBeingModified;
        private bool? _IsBeingRemoved;
        private bool? _IsLoggedAsAdmin;
        private bool? _IsLoggedAsLocalSystem;
        private bool? _IsNewerVersionInstalled;
        private bool? _IsOlderVersionInstalled;
        private bool? _IsRunFromInstalledDirectory;
        private bool? _IsSilentInstallation;
        #endregion

        #region Constructors
        /// <summary>
        /// Maps each install and uninstall step to the resource key of its progress message; the
        /// state checks, rollbacks and file helpers look messages up here, so a step missing from
        /// these tables throws KeyNotFoundException when announced. It also loads the public key
        /// tokens that AssemblyIsOursCheck compares against.
        /// </summary>
        static InstallerBase() {

            // Progress messages
            _messagesInstall.Add(InstallProgress.ip1_ProcessesClose, "Install_MSG_ProcessesClose");
            _messagesInstall.Add(InstallProgress.ip2_PreviousUninstall, "Install_MSG_PreviousUninstall");
            _messagesInstall.Add(InstallProgress.ip3_Files, "Install_MSG_Files");
            _messagesInstall.Add(InstallProgress.ip4_GAC, "Install_MSG_GAC");
            _messagesInstall.Add(InstallProgress.ip5_TruestedURLs, "Install_MSG_TrustedURLs");
            _messagesInstall.Add(InstallProgress.ip6_Databases, "Install_MSG_Databases");
            _messagesInstall.Add(InstallProgress.ip7_ServicesInstall, "Install_MSG_ServicesInstall");
            _messagesInstall.Add(InstallProgress.ip8_VDirInstall, "Install_MSG_VDIRInstall");
            _messagesInstall.Add(InstallProgress.ip9_Links, "Install_MSG_Links");
            _messagesInstall.Add(InstallProgress.ipA_Registries, "Install_MSG_Registries");

            _messagesUninstall.Add(UninstallProgress.up1_ProcessesClose, "Uninstall_MSG_ProcessesClose");
            _messagesUninstall.Add(UninstallProgress.up2_Links, "Uninstall_MSG_Links");
            _messagesUninstall.Add(UninstallProgress.up3_ServicesUninstall, "Uninstall_MSG_Services");
            _messagesUninstall.Add(UninstallProgress.up4_VDirUninstall, "Uninstall_MSG_VDIR");
            _messagesUninstall.Add(UninstallProgress.up5_Databases, "Uninstall_MSG_Databases");
            _messagesUninstall.Add(UninstallProgress.up6_TrustedURLs, "Uninstall_MSG_TrustedURLs");
            _messagesUninstall.Add(UninstallProgress.up7_GAC, "Uninstall_MSG_GAC");
            _messagesUninstall.Add(UninstallProgress.up8_Files, "Uninstall_MSG_Files");
            _messagesUninstall.Add(UninstallProgress.up9_Registries, "Uninstall_MSG_Registries");

            // Public key tokens
            _ourPublicKeyTokens.Add(new byte[] { 0xda, 0x90, 0x10, 0x7c, 0x49, 0xe7, 0x8c, 0x81 });
            _ourPublicKeyTokens.Add(new byte[] { 0x80, 0x94, 0xd6, 0xb8, 0xf5, 0x59, 0xc5, 0xa5 });
        }

        /// <summary>
        /// Order matters: the resource assembly is set first, then the registry lookup fixes
        /// _InstallDirectory and _InstallType, then the version scan runs. These lookups call
        /// Version and Product through virtual dispatch before any derived constructor body has
        /// run, so overrides must not depend on derived-class constructor state.
        /// </summary>
        public InstallerBase() {
            this.Initialize();

            this._InstallDirectory = this.InstallLocationGet(out this._InstallType);
            this.InstalledVersionsFind();
        }
        #endregion

        #region Properties: Abstract
        /// <summary>
        /// File name of the application configuration file
        /// </summary>
        public abstract string AppConfigFileName { get; }
        /// <summary>
        /// Company name
        /// </summary>
        public abstract string Company { get; }
        /// <summary>
        /// List of all distributed files
        /// </summary>
        public abstract StringCollection FilesList { get; }
        /// <summary>
        /// Product name
        /// </summary>
        public abstract string Product { get; }
        /// <summary>
        /// Product version
        /// </summary>
        public abstract Version Version { get; }
        #endregion

        #region Methods: Abstract
        /// <summary>
        /// Perform all necessary operations, in order to install databases on new deployment
        /// </summary>
        protected virtual void DatabasesInstall() { }
        /// <summary>
        /// Removes previously installed databases
        /// </summary>
        protected virtual void DatabasesUninstall() { }
        /// <summary>
        /// Perform all necesarry operations, in order to decompress all distribution files into target deployment directory
        /// </summary>
        protected virtual void FilesInstall() { }
        /// <summary>
        /// Perform all necessary operations, in order to delete all distribution files
        /// </summary>
        protected virtual void FilesUninstall() { }
        /// <summary>
        /// Performs all necessary operations, in order to ste file links, needed by application
        /// </summary>
        protected virtual void LinksInstall() { }
        /// <summary>
        /// Performs all necessary operations, in order to remove file links, created by installation
        /// </summary>
        protected virtual void LinksUninstall() { }
        /// <summary>
        /// Perform all necessary operations, in order to register application to GAC
        /// </summary>
        protected virtual void GACInstall() { }
        /// <summary>
        /// Perfomr all rollback operations in the case of failed registration to GAC
        /// </summary>
        protected virtual void GACUninstall() { }
        /// <summary>
        /// Perform all necessary operations, in order to update IIS virtual directories
        /// </summary>
        protected virtual void VirtualDirectoriesInstall() { }
        /// <summary>
        /// Perform all necessary rollback operations in the case of failed IIS virtual directories update
        /// </summary>
        protected virtual void VirtualDirectoriesUninstall() { }
        /// <summary>
        /// Perform all necessary operations in order to install (upgrade) license file
        /// </summary>
        protected virtual void LicenseInstall() { }
        /// <summary>
        /// Performs setup operations before the beginning of the installation/uninstallation
        /// </summary>
        /// <param name="aIsInstalling"></param>
        protected virtual void SetupStart(bool aIsInstalling) {
            // For uninstall, the record written at install time is loaded from install.xml in
            // InstallDirectory, so later steps work from what was actually installed; an install
            // starts from the lazily created empty record.
            Tracer.Write(TraceLevel.Info, "InstallerBase.SetupStart");
            if (!aIsInstalling)
                InstallationInfoLoad();
        }
        /// <summary>
        /// Performs setup operations after the installation/uninstallation
        /// </summary>
        /// <param name="aIsInstalling"></param>
        protected virtual void SetupFinish(bool aIsInstalling) {
            // Only a completed install saves the record here; Install also saves it from its catch
            // block when a step throws.
            if (aIsInstalling)
                InstallationInfoSave();
            Tracer.Write(TraceLevel.Info, "InstallerBase.SetupFinish");
        }
        /// <summary>
        /// Removes each entry of VersionsToUninstall: first its help files, then everything listed
        /// in its install.xml, or, when that file is missing or empty, a best-effort cleanup driven
        /// by the current FilesList.
        /// </summary>
        protected virtual void PreviousUninstall() {

            /// Don't do anything if there are no previous versions installer
            if (VersionsToUninstall.Count == 0)
                return;

            // The 12-point share of the bar is split with integer division: 2 versions get 6 each,
            // 5 get 2 each (10 in total), and more than 12 get 0, so the bar does not move.
            int v = 12 / VersionsToUninstall.Count;

            foreach (Pair<Version, InstallType> p in VersionsToUninstall) {
                string d = InstallLocationGet(p.First, p.Second);

                this.HelpFilesUninstall(d);

                string content = FileContentRead(Path.Combine(d, "install.xml"));

                if (!String.IsNullOrEmpty(content))
                    this.PreviousUninstall(InstallationInfo.Deserialize(content), v);
                else
                    this.PreviousUninstall(p.First, p.Second, v);
            }
        }
        /// <summary>
        /// Checks whether processes which are used by install are running and asks user what to do
        /// </summary>
        protected virtual void ProcessesClose() {
        }
        /// <summary>
        /// These hooks are empty in the base class; Install, Uninstall and the rollbacks call them
        /// at fixed points, so overriding one is how a derived installer adds work to that step.
        /// </summary>
        protected virtual void RegistriesUninstall() { }
        protected virtual void RegistriesInstall() { }
        protected virtual void ServicesInstall() { }
        protected virtual void ServicesUninstall() { }
        protected virtual void ServicesStart() { }
        protected virtual void TrustedURLsInstall() { }
        protected virtual void TrustedURLsUninstall() { }
        #endregion

        #region Properties
        /// <summary>
        /// Currently instantiated installer
        /// </summary>
        public static InstallerBase Current {
            // Throws until Instantianate has stored an instance; the whole process shares that one
            // instance.
            get {
                if (_Current == null)
                    throw new ExceptionFramework("Installer is not instantianated.");

                return _Current;
            }
        }
        /// <summary>
        /// All other installed versions of the product
        /// </summary>
        public List<Pair<Version, InstallType>> InstalledVersions {
            get { return _InstalledVersions; }
        }
        public InstallWizardForm InstallWizard {
            get { return _InstallWizard; }
            set { _InstallWizard = value; }
        }
        /// <summary>
        /// A /modify switch on the command line makes the answer true for good. Without it, the
        /// stored false is recomputed on each read from IsInstalled, IsOlderVersionInstalled and
        /// IsBeingRemoved, so it can later turn true and then stays true. The switch must follow
        /// whitespace and be followed by whitespace or the end, and matching is case-sensitive, so
        /// "/Modify" does not count.
        /// </summary>
        public virtual bool IsBeingModified {
            get {
                if (!_IsBeingModified.HasValue)
                    _IsBeingModified = Regex.Match(Environment.CommandLine, @"\s+(?:/modify\s|/modify$)").Success;

                if (!_IsBeingModified.Value)
                    _IsBeingModified = IsInstalled && !IsOlderVersionInstalled && !IsBeingRemoved;

                return _IsBeingModified.Value;
            }
        }
        /// <summary>
        /// Same rules as /modify: preceded by whitespace, followed by whitespace or the end,
        /// case-sensitive; the first result is cached.
        /// </summary>
        public virtual bool IsBeingRemoved {
            get {
                if (!_IsBeingRemoved.HasValue)
                    _IsBeingRemoved = Regex.Match(Environment.CommandLine, @"\s+(?:/remove\s|/remove$)").Success;

                return _IsBeingRemoved.Value;
            }
        }
        /// <summary>
        /// Depends only on whether the constructor found an install folder for this exact version.
        /// </summary>
        public virtual bool IsInstalled {
            get { return !String.IsNullOrEmpty(_InstallDirectory); }
        }
        /// <summary>
        /// Asked once per instance and cached; registry hive choice, version scanning and GAC
        /// removal all branch on this or IsLoggedAsLocalSystem.
        /// </summary>
        public bool IsLoggedAsAdmin {
            get {
                if (!_IsLoggedAsAdmin.HasValue)
                    _IsLoggedAsAdmin = WindowsSecurityManager.LoggedAsAdminCheck();

                return _IsLoggedAsAdmin.Value;
            }
        }
        public bool IsLoggedAsLocalSystem {
            get {
                if (!_IsLoggedAsLocalSystem.HasValue)
                    _IsLoggedAsLocalSystem = WindowsSecurityManager.LoggedAsLocalSystemCheck();

                return _IsLoggedAsLocalSystem.Value;
            }
        }
        public virtual bool IsNewerVersionInstalled {
            get {
                if (!_IsNewerVersionInstalled.HasValue) {
                    foreach (Pair<Version, InstallType> p in _InstalledVersions) {
                        if (SystemUtils.VersionCompare(p.First, Version) > 0) {
                            _IsNewerVersionInstalled = true;
                            break;
                        }
                    }

                    if (!_IsNewerVersionInstalled.HasValue)
                        _IsNewerVersionInstalled = false;
                }

                return _IsNewerVersionInstalled.Value;
            }
        }
        /// <summary>
        /// Mirror of IsNewerVersionInstalled with a negative comparison; it feeds IsBeingModified,
        /// so an older same-build version makes a reinstall not count as a modification.
        /// </summary>
        public virtual bool IsOlderVersionInstalled {
            get {
                if (!_IsOlderVersionInstalled.HasValue) {
                    foreach (Pair<Version, InstallType> p in _InstalledVersions) {
                        if (SystemUtils.VersionCompare(p.First, Version) < 0) {
                            _IsOlderVersionInstalled = true;
                            break;
                        }
                    }

                    if (!_IsOlderVersionInstalled.HasValue)
                        _IsOlderVersionInstalled = false;
                }

                return _IsOlderVersionInstalled.Value;
            }
        }
        /// <summary>
        /// Compares the entry assembly path with the install folder as a case-insensitive substring
        /// after trimming, and caches the result; false when no install folder is known.
        /// </summary>
        public bool IsRunFromInstalledDirectory {
            get {
                if (!_IsRunFromInstalledDirectory.HasValue)
                    _IsRunFromInstalledDirectory = !String.IsNullOrEmpty(_InstallDirectory) &&
                        InstallFrameworkDefs.RESOURCE_ASSEMBLY.Location.ToLower().Trim().Contains(_InstallDirectory.ToLower().Trim());

                return _IsRunFromInstalledDirectory.Value;
            }
        }
        /// <summary>
        /// GetCommandLineArgs includes the executable path as the first element, and it is tested
        /// like any other argument.
        /// </summary>
        public bool IsSilentInstallation {
            get {
                if (!_IsSilentInstallation.HasValue) {
                    _IsSilentInstallation = false;

                    string[] args = Environment.GetCommandLineArgs();
                    if (args != null) {
                        foreach (string arg in args) {
                            if (arg.Trim().ToLower() == ARG_SILENT_INSTALLATION) {
                                _IsSilentInstallation = true;
                                break;
                            }
                        }
                    }
                }

                return _IsSilentInstallation.Value;
            }
        }
        /// <summary>
        /// The newest installed version which is older than the current one
        /// </summary>
        public Version PreviousVersion {
            get {
                if (_PreviousVersion == null) {
                    foreach (Pair<Version, InstallType> p in InstalledVersions) {
                        if (p.First < Version) {
                            if (_PreviousVersion == null || _PreviousVersion < p.First)
                                _PreviousVersion = p.First;
                        }
                    }
                }

                return _PreviousVersion;
            }
        }
        /// <summary>
        /// Built once on first read; later changes to InstalledVersions are not reflected.
        /// </summary>
        public List<Pair<Version, InstallType>> PreviousVersions {
            get {
                if (_PreviousVersions == null) {
                    _PreviousVersions = new List<Pair<Version, InstallType>>();

                    foreach (Pair<Version, InstallType> p in InstalledVersions) {
                        if (SystemUtils.VersionCompare(p.First, Version) < 0)
                            _PreviousVersions.Add(p);
                    }
                }

                return _PreviousVersions;
            }
        }
        /// <summary>
        /// ProductGroupName, ProductGroupNameConst and ProductShortName throw unless overridden;
        /// the start menu, install directory and registry path helpers use them, so any installer
        /// calling those helpers needs overrides.
        /// </summary>
        public virtual string ProductGroupName {
            get { throw new ExceptionMustBeOverriden(); }
        }
        public virtual string ProductGroupNameConst {
            get { throw new ExceptionMustBeOverriden(); }
        }
        public virtual string ProductLongName {
            get {
                if (String.IsNullOrEmpty(_ProductLongName))
                    _ProductLongName = ProductLongNameGet(Version.ToString());

                return _ProductLongName;
            }
        }
        public virtual string ProductShortName {
            get { throw new ExceptionMustBeOverriden(); }
        }
        public string ReadmeFile {
            get { return _ReadmeFile; }
            set { _ReadmeFile = value; }
        }
        public WizardStateInstall State {
            get { return _State; }
            set { _State = value; }
        }
        /// <summary>
        /// Null in the base class; a derived installer may return the application path.
        /// </summary>
        public virtual string TargetAppPath {
            get { return null; }
        }
        /// <summary>
        /// Never returns null: the first read creates an empty list.
        /// </summary>
        public List<Pair<Version, InstallType>> VersionsToUninstall {
            get { return _VersionsToUninstall ?? (_VersionsToUninstall = new List<Pair<Version, InstallType>>()); }
            protected set { _VersionsToUninstall = value; }
        }

        /// <summary>
        /// Computed once on first read, so VersionsToUninstall must be final by then; later changes
        /// are not seen.
        /// </summary>
        protected AssemblyNamesCollection DllsInUse {
            get { return _DllsInUse ?? (_DllsInUse = DllsInUseGet()); }
        }
        /// <summary>
        /// Created empty on first read unless SetupStart already loaded install.xml into the field;
        /// links, registry keys and file entries recorded during install accumulate here until
        /// InstallationInfoSave writes them.
        /// </summary>
        protected InstallationInfo InstallationInfo {
            get { return _InstallationInfo ?? (_InstallationInfo = new InstallationInfo()); }
        }
        protected virtual string InstallDirectory {
            get { return _InstallDirectory; }
        }
        protected virtual InstallType InstallType {
            get { return _InstallType; }
        }
        protected bool IsRollingBackInstall {
            get { return _IsRollingBackInstall; }
        }
        protected bool IsRollingBackUninstall {
            get { return _IsRollingBackUninstall; }
        }
        protected string StartMenuAllUsers {
            get {
                if (_CommonPrograms == null)
                    _CommonPrograms = StartMenuAllUsersGet(Version.ToString(2));

                return _CommonPrograms;
            }
        }
        protected string StartMenuCurrentUser {
            get {
                if (_UserPrograms == null)
                    _UserPrograms = StartMenuCurrentUserGet(Version.ToString(2));

                return _UserPrograms;
            }
        }
        #endregion

        #region Methods: Public
        /// <summary>
        /// Performs installation of the product
        /// </summary>
        public void Install(InstallWorker aBackgroundWorker) {

            // Steps run in fixed order. After each one, StateCheckInstall either rolls back and
            // returns false, or moves the bar to the finished step's value and announces the next
            // step. completedSteps counts only steps RollbackInstall can undo: closing processes
            // and removing older versions pass -1 and are never rolled back; FilesInstall is step
            // 1 and RegistriesInstall is step 8.
            try {
                this.SetupStart(true);
                this._worker = aBackgroundWorker;
                int completedSteps = 0;

                // Passes 0 as the percent and announces the first step before it starts; a cancel
                // at this point rolls back nothing.
                this.StateCheckInstall(-1, 0, (int)InstallProgress.ip1_ProcessesClose);
                this.ProcessesClose();
                if (!this.StateCheckInstall(-1, InstallProgress.ip1_ProcessesClose, (int)InstallProgress.ip2_PreviousUninstall))
                    return;

                this.PreviousUninstall();
                if (!this.StateCheckInstall(-1, InstallProgress.ip2_PreviousUninstall, (int)InstallProgress.ip3_Files))
                    return;

                this.FilesInstall();
                if (!this.StateCheckInstall(++completedSteps, InstallProgress.ip3_Files, (int)InstallProgress.ip4_GAC))
                    return;

                this.GACInstall();
                if (!this.StateCheckInstall(++completedSteps, InstallProgress.ip4_GAC, (int)InstallProgress.ip5_TruestedURLs))
                    return;

                this.TrustedURLsInstall();
                if (!this.StateCheckInstall(++completedSteps, InstallProgress.ip5_TruestedURLs, (int)InstallProgress.ip6_Databases))
                    return;

                this.DatabasesInstall();
                if (!this.StateCheckInstall(++completedSteps, InstallProgress.ip6_Databases, (int)InstallProgress.ip7_ServicesInstall))
                    return;

                this.ServicesInstall();
                if (!this.StateCheckInstall(++completedSteps, InstallProgress.ip7_ServicesInstall, (int)InstallProgress.ip8_VDirInstall))
                    return;

                this.VirtualDirectoriesInstall();
                if (!this.StateCheckInstall(++completedSteps, InstallProgress.ip8_VDirInstall, (int)InstallProgress.ip9_Links))
                    return;

                this.LinksInstall();
                if (!this.StateCheckInstall(++completedSteps, InstallProgress.ip9_Links, (int)InstallProgress.ipA_Registries))
                    return;

                this.RegistriesInstall();
                // Passes -1 as the message, so nothing further is announced. Its result is not
                // tested, so LicenseInstall, ServicesStart and SetupFinish run even after a
                // rollback triggered here.
                this.StateCheckInstall(++completedSteps, InstallProgress.ipA_Registries, -1);

                // License and service start come after the last progress check and are outside
                // rollback.
                this.LicenseInstall();
                this.ServicesStart();
                this.SetupFinish(true);
            }
            catch {
                // A throwing step saves the record collected so far to install.xml before
                // rethrowing, so a later uninstall can find what was created; no rollback runs on
                // this path.
                this.InstallationInfoSave();
                throw;
            }
        }
        /// <summary>
        /// Creates the installer of the specified type
        /// </summary>
        public static void Instantianate(Type aType) {

            // Accepts only types derived from InstallerBase; the binding flags allow a non-public
            // parameterless constructor. The new instance replaces any earlier one in Current.
            if (aType == null || !aType.IsSubclassOf(typeof(InstallerBase)))
                throw new ExceptionFramework("Cannot instantianate installer");

            _Current = Activator.CreateInstance(
                aType
                , BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                , null
                , new object[0]
                , FrameworkBaseDefs.CurrentCulture) as InstallerBase;
        }
        /// <summary>
        /// Performs uninstallation of the product
        /// </summary>
        public void Uninstall(InstallWorker aBackgroundWorker) {

            // Reverses Install's order: links, services, virtual directories, databases, trusted
            // URLs, GAC, files and registry are steps 1 to 8 for RollbackUninstall. There is no
            // catch block, so an exception propagates without saving the record.
            this.SetupStart(false);
            this._worker = aBackgroundWorker;
            int completedSteps = 0;

            this.StateCheckUninstall(-1, 0, (int)UninstallProgress.up1_ProcessesClose);
            this.ProcessesClose();
            if (!this.StateCheckUninstall(-1, UninstallProgress.up1_ProcessesClose, (int)UninstallProgress.up2_Links))
                return;

            this.LinksUninstall();
            if (!this.StateCheckUninstall(++completedSteps, UninstallProgress.up2_Links, (int)UninstallProgress.up3_ServicesUninstall))
                return;

            this.ServicesUninstall();
            if (!this.StateCheckUninstall(++completedSteps, UninstallProgress.up3_ServicesUninstall, (int)UninstallProgress.up4_VDirUninstall))
                return;

            this.VirtualDirectoriesUninstall();
            if (!this.StateCheckUninstall(++completedSteps, UninstallProgress.up4_VDirUninstall, (int)UninstallProgress.up5_Databases))
                return;

            this.DatabasesUninstall();
            if (!this.StateCheckUninstall(++completedSteps, UninstallProgress.up5_Databases, (int)UninstallProgress.up6_TrustedURLs))
                return;

            this.TrustedURLsUninstall();
            if (!this.StateCheckUninstall(++completedSteps, UninstallProgress.up6_TrustedURLs, (int)UninstallProgress.up7_GAC))
                return;

            this.GACUninstall();
            // Passes -1 as the next message, so no text is announced before FilesUninstall starts.
            if (!this.StateCheckUninstall(++completedSteps, UninstallProgress.up7_GAC, -1))
                return;

            this.FilesUninstall();
            if (!this.StateCheckUninstall(++completedSteps, UninstallProgress.up8_Files, (int)UninstallProgress.up9_Registries))
                return;

            this.RegistriesUninstall();
            this.StateCheckUninstall(++completedSteps, UninstallProgress.up9_Registries, -1);

            this.SetupFinish(false);
        }
        public string ProductLongNameGet(Version aVersion) {
            return this.ProductLongNameGet(aVersion.ToString(2));
        }
        #endregion

        #region Methods: Helper
        /// <summary>
        /// Math.Round rounds halves to even, so 72.5 reports 72 and 73.5 reports 74.
        /// </summary>
        private int PercentsRounded {
            get {
                return (int)System.Math.Round(this._percentsCurrent);
            }
        }

        /// <summary>
        /// Returns KeyValueConfig element if installation (broken installation) if available
        /// NOTE: [!!!] Do not call this property from inside of application installer, because
        /// "ProductShortNameIn" and "ProductLongNameIn" configuration values will not yet be
        /// updated. 
        /// </summary>
        /// <remarks>If en error occurs it returns null</remarks>
        protected KeyValueConfigurationElement AppSettingsElementGet(string aKey) {
            // Opens the configuration of the running executable; returns null when it has no
            // config file, and the indexer also yields null for a missing key.
            Configuration cfg = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

            if (cfg.HasFile) {
                return cfg.AppSettings.Settings[aKey];
            } else return null;
        }
        /// <summary>
        /// Check whether specified assemlbly is ours
        /// </summary>
        /// <remarks>
        /// Check is based on assembly strong name
        /// </remarks>
        protected bool AssemblyIsOursCheck(string aAssemblyPath) {

            // Empty or missing paths are not ours. GetAssemblyName throws for files that are not
            // managed assemblies, which is why the callers that pass arbitrary executables wrap
            // this call in try.
            if (String.IsNullOrEmpty(aAssemblyPath) || !File.Exists(aAssemblyPath))
                return false;

            AssemblyName an = AssemblyName.GetAssemblyName(aAssemblyPath);
            byte[] tok = an.GetPublicKeyToken();

            // Bytes are compared from last to first. The method returns true only when every byte
            // of one stored token equals the file's token at the same position; the first mismatch
            // moves on to the next stored token.
            foreach (byte[] pkt in _ourPublicKeyTokens) {
                for (int i = pkt.Length - 1; i >= 0; i--) {
                    if (pkt[i] != tok[i])
                        break;
                    else if (i == 0)
                        return true;
                }
            }

            return false;
        }
       
        /// <summary>
        /// Prepares and backups catalog to the specified directory.
        /// </summary>
        protected void CatalogBackup(string aServer, string aUsername, string aPassword, string aCatalogName, string aBackupPath, out ExceptionInstaller aException) {

            // Parameters reach the named SQL script by name, and SqlManager reports failure
            // through aException.
            ScriptParameterCollection param = new ScriptParameterCollection();
            param.Add("catalogName", aCatalogName);
            param.Add("backupPath", aBackupPath);

            SqlManager.ScriptNonQueryExecute("_catalog_Backup", aServer, aUsername, aPassword, param, out aException);
        }
        /// <summary>
        /// Prepares and restores catalog from the specified path.
        /// </summary>
        protected void CatalogRestore(string aServer, string aUsername, string aPassword, string aCatalogName, string aRestorePath, out ExceptionInstaller aException) {

            ScriptParameterCollection param = new ScriptParameterCollection();
            param.Add("catalogName", aCatalogName);
            // The restore path goes under the same parameter name CatalogBackup uses, so the
            // restore script reads it as backupPath.
            param.Add("backupPath", aRestorePath);

            SqlManager.ScriptNonQueryExecute("_catalog_Restore", aServer, aUsername, aPassword, param, out aException);
        }
        /// <summary>
        /// Returns specific desktop folder path
        /// </summary>
        /// <remarks>
        /// Supported only with Windows XP SP3 or greater.<br/>
        /// Uses SHGetFolderPath Windows API.
        /// </remarks>
        protected string DesktopAllUsersGet() {
            // Resolved through EnvironmentEx with the common-desktop CSIDL, while
            // DesktopCurrentUserGet uses Environment.GetFolderPath.
            return EnvironmentEx.FolderPathGet(FrameworkBase.Utils.CSIDL.CSIDL_COMMON_DESKTOPDIRECTORY);
        }
        /// <summary>
        /// Returns current user desktop folder path
        /// </summary>
        protected string DesktopCurrentUserGet() {
            return Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        }
        /// <summary>
        /// Creates directory if it doesn't exists
        /// </summary>
        protected void DirectoryCreate(string aDirectoryPath) {

            // Errors are logged and swallowed, so callers continue and any failure surfaces at the
            // next file operation in that folder.
            try {
                if (!Directory.Exists(aDirectoryPath))
                    Directory.CreateDirectory(aDirectoryPath);
            }
            catch (Exception ex) {
                Tracer.Write(InstallApplication.ErrorLevel, "InstallerBase.DirectoryCreate.catch.1", string.Format("Failed to create directory '{0}'", aDirectoryPath), ex);
            }
        }
        /// <summary>
        ///     Deletes directory if exists
        /// </summary>
        protected void DirectoryRemove(string aDirectoryPath) {
            // Non-recursive, as is the two-argument overload: Directory.Delete throws for a folder
            // that still has entries, and that takes the failure path of the retry loop.
            this.DirectoryRemove(aDirectoryPath, false);
        }
        /// <summary>
        ///     Deletes directory if exists
        /// </summary>
        protected void DirectoryRemove(string aDirectoryPath, bool aSilently) {
            this.DirectoryRemove(aDirectoryPath, false, aSilently);
        }
        /// <summary>
        ///     Deletes directory if exists
        /// </summary>
        protected void DirectoryRemove(string aDirectoryPath, bool aRecursively, bool aSilently) {
            // If the directory doesn't exist then return
            if (!Directory.Exists(aDirectoryPath))
                return;

            // Try to delete directory
            do {
                // Shared retry contract: success sets aNone; on failure a non-silent call lets the
                // EventPendingOperation handler choose, and only aRetry repeats the attempt;
                // silent mode gives up after one try.
                try {
                    Directory.Delete(aDirectoryPath, aRecursively); // This will delete the directory and all files and directories in it
                    this._pendingOperationAction = PendingOperationAction.aNone;
                }
                catch (Exception ex) {
                    Tracer.Write(InstallApplication.ErrorLevel, "InstallerBase.DirectoryRemove.protected.catch.1", string.Format("Failed to delete directory '{0}'", aDirectoryPath), ex);
                    // If not in silent mode then ask the user
                    if (!aSilently) {
                        Tracer.Write(TraceLevel.Info, "InstallerBase.DirectoryRemove.protected.catch.2", "Will ask user what to do");
                        // Tell to the user that the operation fails and check what to do
                        this.EventPendingOperationRaise(
                            PendingOperation.poFailedToRemoveFileOrDirectory
                            , aDirectoryPath);
                    }
                    else this._pendingOperationAction = PendingOperationAction.aNone;
                }
            } while (this._pendingOperationAction == PendingOperationAction.aRetry);
        }
        /// <summary>
        ///     Recursively deletes directory and only files presented in the file list
        /// </summary>
        protected void DirectoryRemove(string aDirectoryPath, StringCollection aFilesList, bool aSilently) {
            // Root and current folder start out equal; the private overload recurses with the root
            // fixed, so list entries stay relative to it.
            this.DirectoryRemove(aDirectoryPath, aDirectoryPath, aFilesList, aSilently);
        }
        protected void DirectoryRemoveIfEmpty(string aDirectoryPath) {

            // Removes silently, and only when the folder exists with no files or subfolders.
            if (Directory.Exists(aDirectoryPath) && Directory.GetFileSystemEntries(aDirectoryPath).Length == 0)
                this.DirectoryRemove(aDirectoryPath, true);
        }
        /// <summary>
        /// Removes all empty directories
        /// </summary>
        protected void EmptyDirectoriesRemove(string aDirectoryPath) {
            this.EmptyDirectoriesRemove(aDirectoryPath, false);
        }
        /// <summary>
        /// Removes all empty directories
        /// </summary>
        protected void EmptyDirectoriesRemove(string aDirectoryPath, bool aSilently) {

            // Works bottom-up: child folders are cleaned first, so a chain of nested empty folders
            // goes in one call, while a folder holding any file keeps itself and its parents.
            // Errors, such as a missing folder, are logged and end only this branch.
            try {
                foreach (string folder in Directory.GetDirectories(aDirectoryPath))
                    this.EmptyDirectoriesRemove(folder, aSilently);

                if (Directory.GetFileSystemEntries(aDirectoryPath).Length == 0) // remove all only empty directories
                    this.DirectoryRemove(aDirectoryPath, aSilently);
            }
            catch (Exception ex) {
                Tracer.Write(InstallApplication.ErrorLevel, "InstallerBase.EmptyDirectoriesRemove.catch.1", string.Format("Failed to delete an empty directory '{0}'", aDirectoryPath), ex);
            }
        }
        /// <summary>
        /// Determines whether extension association is empty, belongs to the current assembly or older assembly, that is ours.
        /// </summary>
        protected bool ExistingExtensionAssociationCheck(string aCommandPath) {

            // A missing or dangling command target is treated as free to take over.
            if (String.IsNullOrEmpty(aCommandPath) || !File.Exists(aCommandPath))
                return true;

            try {
                AssemblyName associatedAssembly = AssemblyName.GetAssemblyName(aCommandPath);
                // Takes over only when the associated file is ours and not newer than this
                // installer, e.g. our 2.0 is replaced by 2.1 but not the reverse. An executable
                // that is not a managed assembly throws in GetAssemblyName and ends in the catch
                // as false.
                if (Version.CompareTo(associatedAssembly.Version) >= 0 && AssemblyIsOursCheck(aCommandPath))
                    return true;
            }
            catch (Exception ex) {
                Tracer.Write(TraceLevel.Warning, "InstallerBase.ExistingExtensionAssociationCheck.catch.1", "Exception occured during checking extension association belonging to an existing assembly", ex);
                return false;
            }

            return false;
        }
        /// <summary>
        /// Associates file extension with specific application
        /// </summary>
        /// <param name="aExtension">Extension in format 'extension' (without dot).</param>
        /// <param name="aProgramPath">Program path.</param>
        /// <param name="aIconPath">Icon path.</param>
        protected void ExtensionAssociate(string aExtension, string aProgramPath, string aIconPath) {

            // Per-machine associations go under HKEY_CLASSES_ROOT; per-user ones go under
            // HKCU\Software\Classes, opened writable.
            RegistryKey hkcr = this.InstallType == InstallType.itAllUsers ?
                            Registry.ClassesRoot :
                            Registry.CurrentUser.OpenSubKey(@"Software\Classes", true);

            using (RegistryKey k1 = hkcr.CreateSubKey(string.Format(".{0}", aExtension))) {

                // The prog ID is the extension plus "file": for "abc", .abc points to "abcfile",
                // which holds DefaultIcon and shell\open\command.
                string progId = String.Format("{0}file", aExtension);
                k1.SetValue(string.Empty, progId);

                using (RegistryKey k2 = hkcr.CreateSubKey(progId)) {
                    // Create and set DefaultIcon
                    using (RegistryKey k3 = k2.CreateSubKey("DefaultIcon")) {
                        // Create shell subkey
                        using (RegistryKey k4 = k2.CreateSubKey("shell")) {
                            // Create open subkeys
                            using (RegistryKey k5 = k4.CreateSubKey("open")) {
                                RegistryKey k6;
                                // Create command subkey
                                // if doesn't exist => create & set values
                                if ((k6 = k5.OpenSubKey("command", true)) == null) {
                                    k6 = k5.CreateSubKey("command");
                                    k6.SetValue(string.Empty, string.Format("\"{0}\" \"%1\"", aProgramPath));
                                    k3.SetValue(string.Empty, string.Format("\"{0}\"", aIconPath));
                                }
                                else {
                                    string cmd = (string)k6.GetValue(string.Empty);
                                    // Captures the shortest text before whitespace and an
                                    // optionally quoted %1: for the command "C:\A\app.exe" "%1",
                                    // the group is the quoted path, and the Trim below removes the
                                    // quotes.
                                    string pathPattern = @"(?'path'.+?(?=\s\""?%1\""?))";
                                    Regex fileRegex = new Regex(pathPattern);
                                    Match m = fileRegex.Match(cmd);
                                    if (m.Success && this.ExistingExtensionAssociationCheck(m.Groups["path"].Value.Trim(new char[] {'"'})))
                                    {
                                        k6.SetValue(string.Empty, string.Format("\"{0}\" \"%1\"", aProgramPath));
                                        k3.SetValue(string.Empty, string.Format("\"{0}\"", aIconPath));
                                    }
                                }
                                k6.Close();
                            }
                        }
                    }
                }
            }

            // Refreshing the shell's association cache is best-effort; a failure is only logged.
            try {
                Win32Utils.FileAssociationRefresh();
            }
            catch (Exception ex) {
                Tracer.Write(InstallApplication.ErrorLevel, "InstallerBase.ExtensionAssociate", ex);
            }
        }

        /// <summary>
        /// Removes association of all files of specific extension
        /// </summary>
        /// <param name="aExtension">Extension in format 'extension' (without dot).</param>
        protected void ExtensionAssociationRemove(string aExtension) {
            
            // Works on HKEY_CLASSES_ROOT whatever the install type, deleting the extension key and
            // the prog ID key with all their subkeys.
            string extName = string.Format(".{0}", aExtension);
            if (Registry.ClassesRoot.OpenSubKey(extName) != null)
                Registry.ClassesRoot.DeleteSubKeyTree(extName);

            string progId = String.Format("{0}file", aExtension);
            if (Registry.ClassesRoot.OpenSubKey(progId) != null)
                Registry.ClassesRoot.DeleteSubKeyTree(progId);

            try {
                Win32Utils.FileAssociationRefresh();
            }
            catch (Exception ex) {
                Tracer.Write(InstallApplication.ErrorLevel, "InstallerBase.ExtensionAssociate", ex);
            }
        }
        /// <summary>
        /// Returns file content as a one string
        /// </summary>
        protected string FileContentRead(string aFilePath) {
            
            // Returns null on any read error, including a missing file; callers test IsNullOrEmpty
            // to choose a fallback.
            try {
                return File.ReadAllText(aFilePath);
            }
            catch (Exception ex) {
                Tracer.Write(InstallApplication.ErrorLevel, "InstallerBase.FileContentRead", string.Format("Cannot read file '{0}'", aFilePath), ex);
                return null;
            }
        }
        /// <summary>
        /// Copies file from one location to another
        /// </summary>
        protected void FileCopy(string aFilePathSource, string aFilePathTarget) {

            // A missing source is skipped silently; read-only is cleared on an existing target so
            // File.Copy can overwrite it, and the target folder is created first.
            if (!File.Exists(aFilePathSource))
                return;

            if (File.Exists(aFilePathTarget))
                SystemUtils.FileAttributeRemove(aFilePathTarget, FileAttributes.ReadOnly);

            string path = Path.GetDirectoryName(aFilePathTarget);
            DirectoryCreate(path);

            // Try to copy the file
            do {
                // On a copy failure the user is asked through the same
                // poFailedToRemoveFileOrDirectory operation used for removals, with the source
                // path as state; only aRetry tries again.
                try {
                    File.Copy(aFilePathSource, aFilePathTarget, true);
                    this._pendingOperationAction = PendingOperationAction.aNone;
                }
                catch (Exception ex) {
                    Tracer.Write(TraceLevel.Warning, "InstallerBase.FileCopy.catch.1", string.Format("Failed to copy file '{0}' to '{1}'. Will ask user what to do.",aFilePathSource, aFilePathTarget), ex);
                    // Tell to the user that the operation fails and check what to do
                    EventPendingOperationRaise(
                        PendingOperation.poFailedToRemoveFileOrDirectory
                        , aFilePathSource);
                }
            } while (this._pendingOperationAction == PendingOperationAction.aRetry);
        }
        /// <summary>
        /// Returns file content as a array of string, each line represents separate item
        /// </summary>
        protected string[] FileLinesRead(string aFilePath) {

            // Line-based twin of FileContentRead, logged at warning level; null on any error.
            try {
                return File.ReadAllLines(aFilePath);
            }
            catch (Exception ex) {
                Tracer.Write(TraceLevel.Warning, "InstallerBase.FileLinesRead", string.Format("Cannot read file '{0}'", aFilePath), ex);
                return null;
            }
        }
        /// <summary>
        /// Removes the file
        /// </summary>
        protected void FileRemove(string aFilePath) {
            this.FileRemove(aFilePath, false);
        }
        /// <summary>
        /// Removes the file
        /// </summary>
        protected void FileRemove(string aFilePath, bool aSilently) {

            // A file that is already gone counts as done.
            if (!File.Exists(aFilePath))
                return;
            // To avoid drarodore looping define a counter
            int RetryCounter = FILE_DELETE_RETRY_COUNT;
            // Try to delete the file
            do {
                try {
                    // Read-only is cleared first because File.Delete rejects read-only files.
                    File.SetAttributes(aFilePath, File.GetAttributes(aFilePath) & ~FileAttributes.ReadOnly);
                    File.Delete(aFilePath);
                    this._pendingOperationAction = PendingOperationAction.aNone;
                    Tracer.Write(TraceLevel.Info, "InstallerBase.FileRemove", string.Format("Successfully removed file '{0}'", aFilePath));
                }
                catch (Exception ex) {
                    // The counter is not reset after the user picks retry, so once the 30
                    // automatic retries are used up, each later failure in this call goes straight
                    // to the prompt.
                    if (RetryCounter > 0) {
                        RetryCounter--;
                        Thread.Sleep(FILE_DELETE_RETRY_TIME);
                        this._pendingOperationAction = PendingOperationAction.aRetry;
                    }
                    else {
                        Tracer.Write(InstallApplication.ErrorLevel, "InstallerBase.FileRemove.catch.1", string.Format("Failed to remove file '{0}'", aFilePath), ex);
                        // If not in silent mode then inform the user
                        if (!aSilently && !_isAborting) {
                            Tracer.Write(TraceLevel.Info, "InstallerBase.FileRemove.catch.2", "Will inform user of remove failure.");
                            // Tell to the user that the operation fails and check what to do
                            EventPendingOperationRaise(
                                PendingOperation.poFailedToRemoveFileOrDirectory
                                , aFilePath);
                        }
                        else
                            this._pendingOperationAction = PendingOperationAction.aNone;
                    }
                }
            } while (this._pendingOperationAction == PendingOperationAction.aRetry);
        }
        /// <summary>
        /// Writes file content from specified string.
        /// </summary>
        protected void FileWrite(string aFilePath, string aContent) {

            try {
                // Overwrites the whole file; errors are logged and swallowed, so callers,
                // including InstallationInfoSave, never learn of a failed write.
                File.WriteAllText(aFilePath, aContent);
            }
            catch (Exception ex) {
                Tracer.Write(InstallApplication.ErrorLevel, "InstallerBase.FileWrite", string.Format("Cannot write file '{0}'", aFilePath), ex);
            }
        }
        /// <summary>
        /// Deletes files and directories depending on decompress XML
        /// </summary>
        protected void FilesAndDirectoriesRemove(string aRootDirectoryName) {

            // Wraps the single root in a collection so the next overload pairs it with FilesList.
            StringCollection sc = new StringCollection();
            sc.Add(aRootDirectoryName);

            this.FilesAndDirectoriesRemove(sc);
        }
        /// <summary>
        /// Deletes files in specified directories located on different folders
        /// </summary>
        protected void FilesAndDirectoriesRemove(StringCollection aRootDirectoriesPathes) {

            List<StringCollection> filesToRemove = new List<StringCollection>();
            filesToRemove.Add(this.FilesList);

            this.FilesAndDirectoriesRemove(aRootDirectoriesPathes, filesToRemove);
        }
        /// <summary>
        /// Deletes files and its directories in specified directories depending on different file lists located at different directories.
        /// </summary>
        protected void FilesAndDirectoriesRemove(StringCollection aRootDirectoriesPathes, List<StringCollection> aFileLists) {

            // Progress share: normal removal spreads 60 points over all items, capped at 95; a
            // rollback spreads the distance from the current value down to 4. For example, 120
            // items give 0.5 each; rolling back from 76 with 36 items gives 2 each.
            int totalItemCount = 0;

            foreach (StringCollection sc in aFileLists)
                totalItemCount += sc.Count;

            double percents = this._percentsCurrent;                        // Read current increment progress persentage
            double uninstallationPercents = this._IsRollingBackInstall ?    // Set progress range for this phase
                percents - 4                                                // If we are rolling back installation then use 4% of progress bar
                : 60;                                                       // Otherwise use 60%

            // With empty file lists this division gives an drarodore increment, but no loop below
            // runs, so it is never applied.
            double uninstallationIncrementPercents = uninstallationPercents / totalItemCount;     // Calculate each item contribution to progress bar

            foreach (string rootDir in aRootDirectoriesPathes) {

                if (Directory.Exists(rootDir)) {

                    // Lists are matched to roots by position; IndexOf returns the first equal
                    // path, so a repeated root reuses the first root's list.
                    foreach (string fileItem in aFileLists[aRootDirectoriesPathes.IndexOf(rootDir)]) {

                        // Blocks while the worker is paused, then returns on cancel unless an
                        // install rollback is running, which must finish removing files; an early
                        // return also skips the empty-folder cleanup.
                        this._worker.CurrentThreadSuspendIfWorkSuspended();

                        // Ony terminate if cancelling and not a rolling back
                        if (!_IsRollingBackInstall && _worker.IsCancelling)
                            return;

                        ProgressMessage message = new ProgressMessage(true, _messagesUninstall[UninstallProgress.up8_Files], Path.GetFileName(fileItem));

                        this.ProgressMessageReport(this.PercentsRounded, message);                                        // Report only message - it will be set to the log
                        // List entries are relative paths appended to the root after
                        // DirectoryPathRefine has normalized it.
                        FileRemove(StringUtils.DirectoryPathRefine(rootDir, true) + fileItem);     // Remove file

                        if (_IsRollingBackInstall) {
                            // If Rolling back
                            double value = this._percentsCurrent - uninstallationIncrementPercents > 4 ?    // Make sure that our progress value is not less than 4%
                                    this._percentsCurrent - uninstallationIncrementPercents : 4;            // otherwise set it to 4%
                            this._percentsCurrent = value;
                        }
                        else {
                            // If not rolling back
                            double value = this._percentsCurrent + uninstallationIncrementPercents < 95 ?    // Make sure that our progress value is not more than 95%
                                    this._percentsCurrent + uninstallationIncrementPercents : 95;            // otherwise set it to 95%
                            this._percentsCurrent = value;
                        }

                        this.ProgressMessageReport(this.PercentsRounded, null);
                    }

                    // Remove all empty directories
                    this.EmptyDirectoriesRemove(rootDir);
                }
            }
        }
        /// <summary>
        /// Deletes files and its directories from default installation directory only (including help files).
        /// </summary>
        protected void FilesAndDirectoriesRemove() {

            // Help files go first; after them come all entries recorded under the application
            // directory in the install record.
            this.HelpFilesUninstall(this.InstallDirectory);

            int totalItemCount = this.InstallationInfo.ApplicationDir.Entries.Count;
            // With nothing recorded the bar jumps to the end of the phase: 4 during an install
            // rollback, otherwise 95.
            if (totalItemCount == 0)
            {
                int p = (this._IsRollingBackInstall == true) ? 4 : 95;
                this.ProgressMessageReport(p, null);
                return;
            }
            double percents = this._percentsCurrent;                             // Read current increment progress persentage
            double uninstallationPercents = this._IsRollingBackInstall ?         // Set progress range for this phase
                percents - 4                                                     // If we are rolling back installation then use 4% of progress bar
                : 60;                                                            // Otherwise use 60%

            double uninstallationIncrementPercents = uninstallationPercents / totalItemCount;     // Calculate each item contribution to progress bar

            // If the recorded folder is gone, nothing is removed and the bar does not advance.
            if (Directory.Exists(this.InstallationInfo.ApplicationDir.Value)) {

                foreach (EntryInfo ei in InstallationInfo.ApplicationDir.Entries) {

                    this._worker.CurrentThreadSuspendIfWorkSuspended();

                    // Ony terminate if cancelling and not a rolling back
                    if (!_IsRollingBackInstall && _worker.IsCancelling)
                        return;

                    ProgressMessage message = new ProgressMessage(true, _messagesUninstall[UninstallProgress.up8_Files], Path.GetFileName(ei.Value));

                    this.ProgressMessageReport(this.PercentsRounded, message);                     // Report only message - it will be set to the log
                    FileRemove(StringUtils.DirectoryPathRefine(InstallationInfo.ApplicationDir.Value, true) + ei.Value); // Remove file

                    if (_IsRollingBackInstall) {
                        // If Rolling back
                        double value = this._percentsCurrent - uninstallationIncrementPercents > 4 ?    // Make sure that our progress value is not less than 4%
                                this._percentsCurrent - uninstallationIncrementPercents : 4;            // otherwise set it to 4%
                        this._percentsCurrent = value;
                    }
                    else {
                        // If not rolling back
                        double value = this._percentsCurrent + uninstallationIncrementPercents < 95 ?    // Make sure that our progress value is not more than 95%
                                this._percentsCurrent + uninstallationIncrementPercents : 95;            // otherwise set it to 95%
                        this._percentsCurrent = value;
                    }

                    this.ProgressMessageReport(this.PercentsRounded, null);
                }

                // Remove all empty directories
                this.EmptyDirectoriesRemove(this.InstallationInfo.ApplicationDir.Value);
            }
        }
        /// <summary>
        /// Decompresses all embeded files and its directories
        /// </summary>
        /// <param name="aDestinationDirectoryPath">Specify destination directory where all files has to be decompressed. If destionation directory is not empty then all conflicted files will be overwritten.</param>
        protected bool FilesDecompress(string aDestinationDirectoryPath) {
            return this.FilesDecompress(aDestinationDirectoryPath, false);
        }
        /// <summary>
        /// Decompresses all embeded files and its directories
        /// </summary>
        /// <param name="aDestinationDirectoryPath">Specify destination directory where all files has to be decompressed. If destionation directory is not empty then all conflicted files will be overwritten.</param>
        /// <param name="aSilently">Specify is installation silent or not.</param>
        protected bool FilesDecompress(string aDestinationDirectoryPath, bool aSilently) {

            // The archive is an embedded resource of the entry assembly, named from its
            // default-namespace suffix plus "InstallResources.Install.zip";
            // GetManifestResourceStream returns null when no such resource exists.
            Stream zPack = InstallFrameworkDefs.RESOURCE_ASSEMBLY.GetManifestResourceStream(SystemUtils.DefaultNamespaceAttributeGet(InstallFrameworkDefs.RESOURCE_ASSEMBLY).DefaultNamespaceSufix + "InstallResources.Install.zip");
            this._entriesCount = ZipUtils.ZipEntiesCountGet(zPack);

            // Counting the entries reads the stream, so it is rewound before extraction.
            zPack.Position = 0;

            ZipUtils.Decompress(
                        this
                        , zPack
                        , aDestinationDirectoryPath
                        , this._worker
                        , this.OnEntryDecompress
                        , this.OnEntryDecompressFailed
                        , !this._IsRollingBackUninstall
                        , aSilently
                        );

            // False tells the caller the worker was cancelling when extraction returned.
            return !this._worker.IsCancelling;
        }
        /// <summary>
        /// Decompresses all embeded files and its directories
        /// </summary>
        /// <param name="aDestinationDirectoryPath">Specify destination directory where all files has to be decompressed. If destionation directory is not empty then all conflicted files will be overwritten.</param>
        /// <param name="aSilently">Specify is installation silent or not.</param>
        /// <param name="aOverwriteAll">Specify whether all existing files are overwritten without asking.</param>
        protected bool FilesDecompress(string aDestinationDirectoryPath, bool aSilently, bool aOverwriteAll) {

            // The flag persists for later extractions by this instance; OnEntryDecompressFailed
            // reads it to overwrite without asking.
            this._overwriteAll = aOverwriteAll;
            return this.FilesDecompress(aDestinationDirectoryPath, aSilently);
        }
        /// <summary>
        /// Loads list of all files from specified location.
        /// </summary>
        /// <remarks>
        /// Expects one file per line.
        /// </remarks>
        protected StringCollection FilesListLoad(string aFilePath) {

            // Each line becomes one entry, blank lines included; null when the file cannot be
            // read. FilesListSave ends every entry with a line break, and ReadAllLines adds no
            // entry after the final one, so save and load round-trip.
            string[] allFiles = this.FileLinesRead(aFilePath);

            if (allFiles != null) {

                StringCollection sc = new StringCollection();
                sc.AddRange(allFiles);

                return sc;
            }
            else
                return null;
        }
        /// <summary>
        /// Saves all files list to specified location
        /// </summary>
        protected void FilesListSave(string aDestinationFilePath) {

            StringBuilder allFiles = new StringBuilder();

            foreach (string file in this.FilesList) {
                allFiles.AppendLine(file);
            }

            this.FileWrite(aDestinationFilePath, allFiles.ToString());
        }

        /// <summary>
        ///     Instals assembly to the GAC
        /// </summary>
        protected void GACInstall(string aAssemblyPath) {
            // Failures are logged, not thrown, so callers cannot tell whether the assembly reached
            // the GAC.
            try {
                (this._publish ?? (this._publish = new Publish())).GacInstall(aAssemblyPath);
                Tracer.Write(TraceLevel.Info, "InstallerBase.GACInstall.label.1", string.Format("Assembly '{0}' successfully installed to GAC", aAssemblyPath));
            }
            catch (Exception ex) {
                Tracer.Write(InstallApplication.ErrorLevel, "InstallerBase.GACInstall.catch.1", string.Format("Failed to install assembly '{0}' to GAC", Path.GetFileName(aAssemblyPath)), ex);
            }
        }

        /// <summary>
        ///     Removes assembly from the GAC
        /// </summary>
        protected void GACUninstall(string aAssemblyPath) {
            try {
                (this._publish ?? (this._publish = new Publish())).GacRemove(aAssemblyPath);
                Tracer.Write(TraceLevel.Info, "InstallerBase.GACUninstall.label.1", string.Format("Assembly '{0}' successfully removed from GAC", aAssemblyPath));
            }
            catch (Exception ex) {
                Tracer.Write(InstallApplication.ErrorLevel, "InstallerBase.GACUninstall.catch.1", string.Format("Failed to uninstall assembly '{0}' from GAC", Path.GetFileName(aAssemblyPath)), ex);
            }
        }

        /// <summary>
        /// For aForVersion "2.1" this gives Program Files\Group\2.1\App; the version text is used
        /// exactly as passed.
        /// </summary>
        protected string InstallDirectoryGet(string aForVersion) {
            return string.Format(@"{0}\{1}\{2}\{3}",
                Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                this.ProductGroupName,
                aForVersion,
                this.ProductShortName);
        }

        protected void LinkCreate(string aLinkPath, string aTargetPath, string aDescription)
        {
            this.LinkCreate(aLinkPath, aTargetPath, String.Empty, aDescription, false);
        }
        protected void LinkCreate(string aLinkPath, string aTargetPath, string aDescription, bool aRunAsAdmin)
        {
            this.LinkCreate(aLinkPath, aTargetPath, String.Empty, aDescription, aRunAsAdmin);
        }
        /// <summary>
        /// The working directory is the target's folder, and arguments are set only when non-empty;
        /// errors are logged and the link is simply not created.
        /// </summary>
        protected void LinkCreate(string aLinkPath, string aTargetPath, string aParam, string aDescription, bool aRunAsAdmin) {
            try
            {
                using (ShellShortcut shortcut = new ShellShortcut(aLinkPath))
                {
                    if (!String.IsNullOrEmpty(aParam))
                        shortcut.Arguments = aParam;
                    shortcut.Description = aDescription;
                    shortcut.WorkingDirectory = Path.GetDirectoryName(aTargetPath);
                    shortcut.Path = aTargetPath;

                    if(aRunAsAdmin)
                        shortcut.RunAsAdminSet();

                    shortcut.Save();
                }
            }
            catch (Exception ex)
            {
                Tracer.Write(InstallApplication.ErrorLevel, string.Format("Failed to create link: name='{0}', target='{1}'", aLinkPath, aTargetPath), ex);
            }
        }
        protected void LinkRemove(string aLinkName)
        {
            // Silent: a missing link is ignored, and a locked one is retried for up to about 30
            // seconds without a prompt.
            this.FileRemove(aLinkName, true); // Remove silently
        }
        protected void LinksBasicCreate(string aTargetPath, string aStartingAssemblyLocation) {
            // The remove link points at the setup program copied under InstallDirectory\Install,
            // the same place SelfInstall and SelfUninstall use.
            string targetSetupPath = Path.Combine(Path.Combine(this.InstallDirectory, "Install"), Path.GetFileName(aStartingAssemblyLocation));

            // Get module name
            string moduleStart = ResourceUtils.CustomStringGet("Link_ModuleStart", InstallFrameworkDefs.RESOURCE_ASSEMBLY);
            string moduleRemove = ResourceUtils.CustomStringGet("Link_ModuleRemove", InstallFrameworkDefs.RESOURCE_ASSEMBLY);
            // Get link description
            string linkStartDescription = ResourceUtils.CustomStringGet("LinkDesc_ModuleStart", InstallFrameworkDefs.RESOURCE_ASSEMBLY);
            string linkRemoveDescription = ResourceUtils.CustomStringGet("LinkDesc_ModuleRemove", InstallFrameworkDefs.RESOURCE_ASSEMBLY);
            // Get file names
            string linkStartFilename = moduleStart + EXT_LINK;
            // The desktop link uses the two-part name, e.g. "Product v2.1.lnk", which
            // LinksBasicRemove rebuilds from the version.
            string linkDeskFilename = this.ProductLongNameGet(this.Version) + EXT_LINK;
            string linkRemoveFilename = moduleRemove + EXT_LINK;
            // Try to crate directories
            DirectoryCreate(this.StartMenuCurrentUser);
            // The current user's start menu folder is created in every case because the remove
            // link always goes there; the all-users folder is created only for all-users installs.
            // The remove link asks for elevation only for all-users installs on Windows 2000 or
            // later, by the integer order of OSVersion.
            if (this.InstallType == InstallType.itAllUsers)
                DirectoryCreate(this.StartMenuAllUsers);
            // Create desktop link
            LinkCreate(Path.Combine((this.InstallType == InstallType.itAllUsers ? this.DesktopAllUsersGet() : this.DesktopCurrentUserGet()), linkDeskFilename)
                , aTargetPath, linkStartDescription);
            // Create start menu link
            LinkCreate(Path.Combine((this.InstallType == InstallType.itAllUsers ? StartMenuAllUsers : StartMenuCurrentUser), linkStartFilename)
                , aTargetPath, linkStartDescription);
            // Create Install.exe link
            LinkCreate(Path.Combine(this.StartMenuCurrentUser, linkRemoveFilename)
                , targetSetupPath, linkRemoveDescription, (this.InstallType == InstallType.itAllUsers && (int)EnvironmentEx.OSVersion >= (int)OSVersion.osWin2000));
            //Installation info
            this.InstallationInfo.StartMenuCurrentUser.Value = this.StartMenuCurrentUser;
            this.InstallationInfo.StartMenuCurrentUser.Add(linkRemoveFilename);
            if (this.InstallType == InstallType.itAllUsers)
            {
                this.InstallationInfo.StartMenuAllUsers.Value = this.StartMenuAllUsers;
                this.InstallationInfo.StartMenuAllUsers.Add(linkStartFilename);
            }
            else
                this.InstallationInfo.StartMenuCurrentUser.Add(linkStartFilename);
            this.InstallationInfo.DeskTop.Value = (this.InstallType == InstallType.itAllUsers ? this.DesktopAllUsersGet() : this.DesktopCurrentUserGet());
            this.InstallationInfo.DeskTop.Add(linkDeskFilename);
        }
        protected void LinksBasicRemove(bool aRemoveFromAllUserStartMenu) {
            this.LinksBasicRemove(aRemoveFromAllUserStartMenu, this.Version);
        }
        protected void LinksBasicRemove(bool aRemoveFromAllUserStartMenu, Version aVersion) {
            // Get module name
            string moduleStart = ResourceUtils.CustomStringGet("Link_ModuleStart", InstallFrameworkDefs.RESOURCE_ASSEMBLY);
            string moduleRemove = ResourceUtils.CustomStringGet("Link_ModuleRemove", InstallFrameworkDefs.RESOURCE_ASSEMBLY);

            // Removal rebuilds every name from the version and looks on the current user's desktop
            // and in both start menu folders, so it works without an install record.
            LinkRemove(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), this.ProductLongNameGet(aVersion) + EXT_LINK));
            LinkRemove(Path.Combine(this.StartMenuCurrentUserGet(aVersion), moduleStart + EXT_LINK));
            LinkRemove(Path.Combine(this.StartMenuCurrentUserGet(aVersion), moduleRemove + EXT_LINK));

            if (aRemoveFromAllUserStartMenu) {
                LinkRemove(Path.Combine(this.StartMenuAllUsersGet(aVersion), moduleStart + EXT_LINK));
                LinkRemove(Path.Combine(this.StartMenuAllUsersGet(aVersion), moduleRemove + EXT_LINK));
            }
        }
        protected void ProcessClose(string aProcessName, SearchOptions aSearchOptions) {
            

            // Loops while the handler answers retry, so closing the listed processes and choosing
            // retry rescans; when nothing matches, the loop ends.
            do {
                Process[] p = Process.GetProcessesByName(aProcessName);
                if (p.Length > 0)
                {
                    List<Process> problematicProcesses = new List<Process>();

                    foreach (Process pm in p)
                    {
                        try {
                            // MainModule can throw for processes that cannot be inspected; those
                            // are logged and skipped.
                            string filename = pm.MainModule.FileName;
                            if (!this.AssemblyIsOursCheck(filename))
                                continue;

                            var v = AssemblyName.GetAssemblyName(filename).Version;
                            // Filters by version relative to this installer: with Version 2.1, a
                            // running 2.0 process counts for soAll, soPreviousAndCurrent and
                            // soPreviousOnly, but not for soCurrentOnly.
                            switch (aSearchOptions) {
                                case SearchOptions.soAll:
                                    problematicProcesses.Add(pm);
                                    break;
                                case SearchOptions.soCurrentOnly:
                                    if (SystemUtils.VersionCompare(v, this.Version) == 0)
                                        problematicProcesses.Add(pm);
                                    break;
                                case SearchOptions.soPreviousAndCurrent:
                                    if (SystemUtils.VersionCompare(v, this.Version) <= 0)
                                        problematicProcesses.Add(pm);
                                    break;
                                case SearchOptions.soPreviousOnly:
                                    if (SystemUtils.VersionCompare(v, this.Version) < 0)
                                        problematicProcesses.Add(pm);
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            Tracer.Write(TraceLevel.Info, "InstallerBase.ProcessClose.catch.1", "Error checking running processes" , ex);
                        }
                    }

                    if (problematicProcesses.Count > 0)
                        this.EventPendingOperationRaise(PendingOperation.poProcessesMustBeClosed, problematicProcesses.ToArray());
                    else
                        this._pendingOperationAction = PendingOperationAction.aNone;
                }
                else
                {
                    this._pendingOperationAction = PendingOperationAction.aNone;
                }
            } while (this._pendingOperationAction == PendingOperationAction.aRetry);
        }
        
        protected string ProductLongNameGet(string aVersion)
        {
            return this.Product + " v" + aVersion;
        }
        /// <summary>
        /// Report only message
        /// </summary>
        protected void ProgressMessageReport(string aMessage) {
            // Built with false, while step messages pass true with a resource key; the bar stays
            // at the current rounded value.
            ProgressMessage message = new ProgressMessage(false, aMessage);

            this.ProgressMessageReport(PercentsRounded, message);
        }
        /// <summary>
        /// Report message and percents
        /// </summary>
        protected void ProgressMessageReport(int aPercents, ProgressMessage aMessage) {
            // Every report goes through _worker, so Install or Uninstall must have assigned it
            // first.
            this._worker.ProgressReport(aPercents, aMessage);
        }

        protected void RegistryCurrentUserInstall() {

            // Writes InstallLocation and Version under Software\Company\Group\Version\Short in
            // HKCU, with the Version object stored in string form; the full key name is recorded
            // so PreviousUninstall can delete it.
            using (RegistryKey key = HKCUProductCreate()) {
                key.SetValue(INSTALL_INFO_FOLDER, this.InstallDirectory);
                key.SetValue(INSTALL_INFO_VERSION, this.Version);

                this.InstallationInfo.Registry.Add(key.Name);
            }
        }
        protected void RegistryCurrentUserUninstall()
        {
            this.RegistryCurrentUserUninstall(this.Version);
        }
        /// <summary>
        /// Opens the version-level key Software\Company\Group\Version writable and deletes only the
        /// ProductShortName subtree, leaving the group's other products. Errors such as a missing
        /// subkey are logged.
        /// </summary>
        protected void RegistryCurrentUserUninstall(Version aVersion) {

            try {
                RegistryKey key = HKCUProductVersionGet(true, aVersion);

                if (key != null)
                    key.DeleteSubKeyTree(this.ProductShortName);
            }
            catch (Exception ex) {
                Tracer.Write(TraceLevel.Warning, "InstallerBase.RegistryCurrentUserUninstall()", ex);
            }
        }
        /// <summary>
        /// Adds necessary information, related to installation/uninstallation and feature updates to registry.
        /// </summary>
        protected void RegistryInstall(
            string aIconPath
            , string aInstallDirectory
            , string aModifyPath
            , string aUninstallPath
            , bool aModifyCan
            , bool aRepairCan
            , bool aRemoveCan)
        {
            // The uninstall entry goes to HKLM for all-users installs and to HKCU otherwise, under
            // a key named ProductLongName with the full version.
            using (RegistryKey key = this.InstallType == InstallType.itAllUsers ? HKLMUninstallProductCreate() : HKCUUninstallProductCreate()) {
                key.SetValue("DisplayIcon", aIconPath);
                key.SetValue(INSTALL_INFO_FOLDER, aInstallDirectory);

                if (this.Company != null)
                    key.SetValue("Publisher", this.Company);

                key.SetValue("ModifyPath", aModifyPath);

                // Hide buttons for modification, removing or repair
                key.SetValue("NoModify", aModifyCan ? 0 : 1);
                key.SetValue("NoRepair", aRepairCan ? 0 : 1);
                key.SetValue("NoRemove", aRemoveCan ? 0 : 1);
                
                if (this.Version != null)
                    key.SetValue("DisplayVersion", this.Version);

                if (this.ProductLongName != null)
                    key.SetValue("DisplayName", this.ProductLongName);

                key.SetValue(UNINSTALL_STRING, aUninstallPath);

                // key.Name holds the root plus the path, e.g. HKEY_CURRENT_USER\Software\...,
                // which is the form RegistryKeyTryRemove parses later.
                InstallationInfo.Registry.Add(key.Name);
            }
        }
        protected bool RegistryKeyTryRemove(string aKey)
        {
            return this.RegistryKeyTryRemove(aKey, false);
        }
        protected bool RegistryKeyTryRemove(string aKey, bool aDeleteTree) {
            try {

                // Find the registry key
                int pos = aKey.IndexOf('\\');

                // Splits at the first backslash: "HKEY_LOCAL_MACHINE\Software\X" gives root
                // "HKEY_LOCAL_MACHINE" and subkey "Software\X"; a name with no backslash, or
                // starting with one, returns false.
                if (pos > 0) {
                    string rootKeyName = aKey.Substring(0, pos);
                    string subKey = aKey.Substring(pos + 1);

                    // Get the registry key
                    RegistryKey rootKey = this.RootKeyGet(rootKeyName);

                    if (rootKey != null) {
                        // Without aDeleteTree, DeleteSubKey throws for a key that has subkeys; the
                        // catch turns that into false.
                        if (aDeleteTree)
                            rootKey.DeleteSubKeyTree(subKey);
                        else rootKey.DeleteSubKey(subKey);

                        Tracer.Write(TraceLevel.Info, "InstallerBase.RegistryKeyTryRemove.label.1", string.Format("Successfully removed registry key '{0}' as tree={1}", aKey, aDeleteTree));
                        return true;
                    }
                }

                return false; // For some reason the key was not found
            }
            catch (Exception ex) {
                Tracer.Write(TraceLevel.Warning, "InstallerBase.RegistryKeyTryRemove()", ex); 
                return false;
            }
        }
        protected void RegistryUninstall()
        {
            this.RegistryUninstall(this.Version, this.InstallType);
        }
        protected void RegistryUninstall(Version aVersion, InstallType aInstallType) {

            // The key is opened only for its full name; RegistryKeyTryRemove reopens it from the
            // root to delete the whole tree.
            using (RegistryKey key = aInstallType == InstallType.itAllUsers ? HKLMUninstallProductGet(true, aVersion) : HKCUUninstallProductGet(true, aVersion)) {
                if (key != null) {
                    this.RegistryKeyTryRemove(key.Name, true);
                }
            }
        }
        /// <summary>
        /// Registry key related to the application
        /// </summary>
        protected RegistryKey RegKeyApplicationGet(bool aWritable)
        {
            // A writable request creates the key if it is missing; a read-only request opens it
            // and returns null when it does not exist.
            if (aWritable)
                return this.HKLMProductCreate();
            else
                return this.HKLMProductGet(aWritable);
        }
        protected void SelfInstall(string aStartingAssemblyLocation, string aDestinationDirectory) {

            string aStartingAssemblyName = Path.GetFileName(aStartingAssemblyLocation);

            // During an uninstall rollback the copy comes from the running entry assembly instead
            // of the given location.
            string source = this._IsRollingBackUninstall ? InstallFrameworkDefs.RESOURCE_ASSEMBLY.Location : aStartingAssemblyLocation;

            DirectoryCreate(aDestinationDirectory);
            FileCopy(source, Path.Combine(aDestinationDirectory, aStartingAssemblyName));
        }
        protected void SelfUninstall(string aStartingAssemblyLocation)
        {
            if (!String.IsNullOrEmpty(aStartingAssemblyLocation))
            {
                // Case-insensitive substring test: when the setup program sits inside the install
                // folder it is removed in place, with a prompt on failure; otherwise the copy
                // under InstallDirectory\Install is removed silently.
                if (aStartingAssemblyLocation.ToLower().Trim().Contains(InstallDirectory.ToLower().Trim()))
                {
                    this.FileRemove(aStartingAssemblyLocation);
                }
                else
                {
                    string aStartingAssemblyName = Path.GetFileName(aStartingAssemblyLocation);
                    this.FileRemove(Path.Combine(Path.Combine(this.InstallDirectory, "Install"), aStartingAssemblyName), true);
                }
            }
        }
        protected void ServiceInstall(string aServiceExecutable)
        {
            // Runs InstallUtil and waits at most 60 seconds; the exit code is not checked, and
            // after a timeout execution simply continues.
            Process.Start(ProcessStartInfoGet(false, aServiceExecutable)).WaitForExit(60000);
        }
        protected void ServiceUninstall(string aServiceExecutable)
        {
            Process.Start(ProcessStartInfoGet(true, aServiceExecutable)).WaitForExit(60000);
        }

        protected string StartMenuAllUsersGet(Version aForVersion)
        {
            return this.StartMenuAllUsersGet(aForVersion.ToString(2));
        }
        protected string StartMenuAllUsersGet(string aForVersion)
        {
            // The folder is "<ProductGroupName> v<version>" under the common programs folder, e.g.
            // "Group v2.1".
            return System.IO.Path.Combine(EnvironmentEx.FolderPathGet(FrameworkBase.Utils.CSIDL.CSIDL_COMMON_PROGRAMS)
                , String.Format("{0} v{1}",this.ProductGroupName, aForVersion));
        }
        protected string StartMenuCurrentUserGet(Version aForVersion)
        {
            return this.StartMenuCurrentUserGet(aForVersion.ToString(2));
        }
        protected string StartMenuCurrentUserGet(string aForVersion)
        {
            return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Programs)
                , String.Format("{0} v{1}",this.ProductGroupName, aForVersion));
        }

        /// <summary>
        /// Removes the trusted group
        /// </summary>
        protected static void TrustedGroupUninstall(string aGroupName) {

            try {

                // Loop through policy levels
                IEnumerator policyEnumerator = SecurityManager.PolicyHierarchy();

                // Only the Machine policy level changes: the first direct child of its root group
                // with exactly this name is removed and the policy saved. Groups named "<group> -
                // <site>" by TrustedSiteInstall do not match a plain group name.
                while (policyEnumerator.MoveNext()) {

                    PolicyLevel policyLevel = (PolicyLevel)policyEnumerator.Current;
                    if (policyLevel.Label == "Machine") {

                        // Get root code group and all its children
                        CodeGroup rootCodeGroup = policyLevel.RootCodeGroup;
                        CodeGroup codeGroup = null;
                        foreach (CodeGroup group in rootCodeGroup.Children) {
                            if (group.Name == aGroupName) {
                                codeGroup = group;
                                break;
                            }
                        }

                        if (codeGroup != null) {
                            rootCodeGroup.RemoveChild(codeGroup);
                            SecurityManager.SavePolicy();
                        }
                    }
                }
            }
            catch (Exception ex) {
                Tracer.Write(InstallApplication.ErrorLevel, "InstallerBase.TrustedGroupInstall.catch.1", "Failed to register a trusted group", ex);
            }
        }

        /// <summary>
        /// Adds all trusted sites
        /// </summary>
        protected static void TrustedSiteInstall(string aGroupName, string aSite) {

            TrustedSiteInstall(aGroupName, new string[] { aSite });
        }

        /// <summary>
        /// Adds all trusted sites
        /// </summary>
        protected static void TrustedSiteInstall(string aGroupName, string[] aSites) {

            try {
                // Loop through policy levels
                IEnumerator policyEnumerator = SecurityManager.PolicyHierarchy();

                while (policyEnumerator.MoveNext()) {
                    PolicyLevel policyLevel = (PolicyLevel)policyEnumerator.Current;

                    if (policyLevel.Label == "Machine") {

                        CodeGroup rootCodeGroup = policyLevel.RootCodeGroup;
                        // Each site becomes a FullTrust UnionCodeGroup under the Machine root
                        // named "<group> - <site>". A site that any direct child already grants
                        // FullTrust through a site condition, compared case-insensitively, is
                        // skipped whatever that child's name.
                        PermissionSet fullTrustPermissionSet = policyLevel.GetNamedPermissionSet(PSET_FULLTRUST);

                        foreach (string site in aSites) {
                            bool added = false;

                            foreach (CodeGroup child in rootCodeGroup.Children) {
                                if (child.MembershipCondition.GetType().Equals(typeof(SiteMembershipCondition)) &&
                                    child.PermissionSetName == PSET_FULLTRUST && ((SiteMembershipCondition)child.MembershipCondition).Site.ToLower() == site.ToLower()) {
                                    added = true;
                                    break;
                                }
                            }

                            if (!added) {

                                CodeGroup codeGroup =
                                    new UnionCodeGroup(new SiteMembershipCondition(site),
                                    new PolicyStatement(fullTrustPermissionSet));

                                codeGroup.Name = aGroupName + " - " + site;
                                rootCodeGroup.AddChild(codeGroup);
                            }
                        }

                        // Save policy
                        SecurityManager.SavePolicy();
                        // The policy is saved once after all sites, and the loop stops after the
                        // Machine level.
                        break;
                    }
                }
            }
            catch (Exception ex) {
                Tracer.Write(InstallApplication.ErrorLevel, "InstallerBase.TrustedSiteInstall.catch.1", "Failed to register a trusted site", ex);
            }
        }
        /// <summary>
        /// Adds specified url to trusted URLs
        /// </summary>
        protected static void TrustedURLInstall(string aGroupName, string aURL) {

            try {

                string fullURL;
                if (aURL.EndsWith("/"))
                    fullURL = aURL + "*";
                else
                    fullURL = aURL + "/*";

                // Loop through policy levels
                IEnumerator policyEnumerator = SecurityManager.PolicyHierarchy();

                while (policyEnumerator.MoveNext()) {
                    PolicyLevel policyLevel = (PolicyLevel)policyEnumerator.Current;

                    if (policyLevel.Label == "Machine") {

                        CodeGroup rootCodeGroup = policyLevel.RootCodeGroup;

                        foreach (CodeGroup group in rootCodeGroup.Children) {
                            // A child counts as a duplicate only when name, URL condition,
                            // FullTrust and URL (case-insensitive) all match, so the same URL
                            // under another group name is added again.
                            if (group.Name == aGroupName &&
                                    group.MembershipCondition.GetType().Equals(typeof(UrlMembershipCondition)) &&
                                    group.PermissionSetName == PSET_FULLTRUST && ((UrlMembershipCondition)group.MembershipCondition).Url.ToLower() == fullURL.ToLower()) {
                                // Return if already added
                                return;
                            }
                        }

                        PermissionSet fullTrustPermissionSet = policyLevel.GetNamedPermissionSet(PSET_FULLTRUST);
                        IMembershipCondition membershipCondition = new UrlMembershipCondition(fullURL);
                        CodeGroup codeGroup = new UnionCodeGroup(membershipCondition, new PolicyStatement(fullTrustPermissionSet));
                        codeGroup.Name = aGroupName;
                        rootCodeGroup.AddChild(codeGroup);

                        // Save policy
                        SecurityManager.SavePolicy();
                        break;
                    }
                }
            }
            catch (Exception ex) {
                Tracer.Write(InstallApplication.ErrorLevel, "InstallerBase.TrustedURLInstall.catch.1", "Failed to register a trusted URL", ex);
            }
        }
        #endregion

        #region Pending operation
        /// <summary>
        /// The UI subscribes to answer prompts; handlers set Action and ActionToAllApplied on the
        /// event arguments, and EventPendingOperationRaise copies those into the installer's
        /// fields.
        /// </summary>
        internal event EventHandlerPendingOperation EventPendingOperation;

        /// <summary>
        /// Deletes directory if exists
        /// </summary>
        private void DirectoryRemove(string aRootDirectory, string aDirectoryPath, StringCollection aFilesList, bool aSilently) {
            
            if(Directory.Exists(aDirectoryPath))
            {
                // Recurses with the root unchanged. A file is deleted only when its path, with the
                // refined root text removed, appears in aFilesList, so entries must be relative to
                // the root in that same form; unlisted files stay and keep their folders.
                foreach (string entry in Directory.GetFileSystemEntries(aDirectoryPath))
                {
                    if (Directory.Exists(entry))
                        this.DirectoryRemove(aRootDirectory, entry, aFilesList, aSilently);
                    else if (aFilesList.Contains(entry.Replace(StringUtils.DirectoryPathRefine(aRootDirectory, true), String.Empty)))
                    {
                        do {
                            try
                            {
                                File.Delete(entry);
                                this._pendingOperationAction = PendingOperationAction.aNone;
                            }
                            catch (Exception ex)
                            {
                                Tracer.Write(InstallApplication.ErrorLevel, "InstallerBase.DirectoryRemove.private.catch.1", string.Format("Cannot delete file '{0}'", entry), ex);
                                // If not in silent mode then ask the user
                                if (!aSilently)
                                {
                                    // The prompt names the containing folder, not the file that
                                    // failed.
                                    Tracer.Write(TraceLevel.Info, "InstallerBase.DirectoryRemove.private.catch.2", "Will ask user what to do");
                                    // Tell to the user that the operation fails and check what to do
                                    this.EventPendingOperationRaise(
                                        PendingOperation.poFailedToRemoveFileOrDirectory,
                                        StringUtils.DirectoryPathRefine(aDirectoryPath, false));
                                }
                                else this._pendingOperationAction = PendingOperationAction.aNone;
                            }
                        } while (this._pendingOperationAction == PendingOperationAction.aRetry);
                    }
                }
                // After the listed files are gone, empty folders at and below this one are
                // cleared.
                this.EmptyDirectoriesRemove(aDirectoryPath);
            }
        }
        /// <summary>
        /// Raises pending operation.
        /// </summary>
        /// <remarks>
        /// The operation has pharantesis in which we report to the uninstall form what to do about a trouble with
        /// deleting files.
        /// </remarks>
        /// <param name="aOperation">Specifies pending operation.</param>
        /// <param name="aState">Specifies target diretory path, the error assosiates with.</param>
        private void EventPendingOperationRaise(PendingOperation aOperation, object aState) {
            EventArgsPendingOperation ePO = new EventArgsPendingOperation(aOperation, aState);

            // Raise event
            if (EventPendingOperation != null)
                EventPendingOperation(this, ePO);

            // Set settings
            if (aOperation == PendingOperation.poFileAlreadyExists) {
                // For file-exists prompts, "apply to all" sets _skipAll when the answer is ignore
                // and _overwriteAll for any other answer; both then stay set for the rest of this
                // instance.
                if (ePO.Action == PendingOperationAction.aIgnore)
                    this._skipAll = ePO.ActionToAllApplied;
                else
                    this._overwriteAll = ePO.ActionToAllApplied;
            }

            // Every prompt overwrites the shared answer; choosing abort also sets _isAborting,
            // which stays true afterwards.
            this._pendingOperationAction = ePO.Action;
            this._isAborting = this._pendingOperationAction == PendingOperationAction.aAbort;
        }
        /// <summary>
        /// Deletes files in specified path.
        /// </summary>
        /// <param name="aDirectory">Specifies starting path for deleting files and directories</param>
        /// <param name="aMask">Specifies file mask</param>
        private void FilesRemove(string aDirectory, Regex aMask) {

            // Mask-based recursive removal used by the fallback PreviousUninstall. A matching .dll
            // leaves the GAC first only for admin or LocalSystem, and only when no version staying
            // installed records an assembly name found in DllsInUse.
            if (Directory.Exists(aDirectory)) {

                foreach (string file in Directory.GetFiles(aDirectory)) {
                    if (aMask.IsMatch(file)) {

                        if (IsLoggedAsAdmin || IsLoggedAsLocalSystem)
                        {
                            // Remove registration from GAC
                            if (Path.GetExtension(file) == ".dll" && 
                                            !this.DllsInUse.Contains(AssemblyName.GetAssemblyName(file)))
                                this.GACUninstall(file);
                        }

                        this.FileRemove(file);
                    }
                }

                foreach (string folder in Directory.GetDirectories(aDirectory))
                    this.FilesRemove(folder, aMask);
            }
        }
        #endregion

        #region Initialization
        private void Initialize() {

            // The entry assembly supplies the embedded archive, the self-install copy and the
            // run-from-install-folder test; it is stored in a static so all code reading
            // InstallFrameworkDefs sees the same assembly.
            InstallFrameworkDefs.RESOURCE_ASSEMBLY = Assembly.GetEntryAssembly();
        }
        #endregion

        #region Methods: Private
        /// <summary>
        /// Collects assemblies used by all installed versions, which are not going to be uninstalled
        /// </summary>
        private AssemblyNamesCollection DllsInUseGet() {

            // For each installed version not being removed, reads its install.xml and collects the
            // assembly names of recorded .dll entries, adding each only once; versions with no
            // install location or no record add nothing.
            AssemblyNamesCollection dlls = new AssemblyNamesCollection();

            foreach (Pair<Version, InstallType> p in InstalledVersions) {
                if (!VersionsToUninstall.Contains(p)) {
                    string location = InstallLocationGet(p.First, p.Second);

                    if (!String.IsNullOrEmpty(location)) {
                        string content = FileContentRead(Path.Combine(location, "install.xml"));

                        if (!String.IsNullOrEmpty(content)) {
                            InstallationInfo info = InstallationInfo.Deserialize(content);

                            foreach (EntryInfo ei in info.ApplicationDir.Entries) {
                                if (ei.Value.EndsWith(".dll")) {
                                    string path = Path.Combine(info.ApplicationDir.Value, ei.Value);
                                    AssemblyName an = AssemblyName.GetAssemblyName(path);

                                    if (!dlls.Contains(an))
                                        dlls.Add(an);
                                }
                            }
                        }
                    }
                }
            }

            return dlls;
        }
        /// <summary>
        /// Removes all registered help files from the specified installation directory
        /// </summary>
        private void HelpFilesUninstall(string aInstallDirectory) {

            try {
                // Maps the config file in the given install folder so its help section can be
                // read; any failure, including a missing config, is logged and no help files are
                // removed.
                ExeConfigurationFileMap map = new ExeConfigurationFileMap();
                map.ExeConfigFilename = Path.Combine(aInstallDirectory, this.AppConfigFileName);

                ConfigMapBase.MappedSectionsCreatedEnsure(map, new string[] { "helpSection" });

                foreach (HelpLanguageDescription language in HelpMap.Languages) {
                    foreach (HelpFileDescription file in language.RegisteredFiles)
                        this.FileRemove(Path.Combine(aInstallDirectory, file.LocalPath), true);
                }
            }
            catch (Exception ex) {
                Tracer.Write(TraceLevel.Warning, "InstallerBase.HelpFilesUninstall()", ex);
            }
        }
        private string InstallLocationGet(out InstallType aInstallType) {

            string location;

            // Only admin or LocalSystem look in HKLM first; if found there the type is all-users,
            // otherwise the HKCU lookup decides and the type is per-user even when nothing is
            // found.
            if (IsLoggedAsAdmin || IsLoggedAsLocalSystem) {
                if ((location = InstallLocationGet(Version, InstallType.itAllUsers)) != null) {
                    aInstallType = InstallType.itAllUsers;
                    return location;
                }
            }

            location = InstallLocationGet(Version, InstallType.itMeOnly);
            aInstallType = InstallType.itMeOnly;
            return location;
        }
        private string InstallLocationGet(Version aForVersion, InstallType aType) {

            // Reads InstallLocation from the Uninstall key named with the full version; a missing
            // key or a non-string value gives null.
            RegistryKey key = aType == InstallType.itAllUsers ? HKLMUninstallProductGet(false, aForVersion) : HKCUUninstallProductGet(false, aForVersion);

            if (key == null)
                return null;

            using (key) {
                return key.GetValue(INSTALL_INFO_FOLDER) as string;
            }
        }
        private string InstallerLocationGet(Version aForVersion, InstallType aType) {

            RegistryKey key = aType == InstallType.itAllUsers ? HKLMUninstallProductGet(false, aForVersion) : HKCUUninstallProductGet(false, aForVersion);

            if (key != null) {
                using (key) {
                    string uninstall = key.GetValue(UNINSTALL_STRING) as string;

                    if (!String.IsNullOrEmpty(uninstall)) {
                        // Keeps the text before the first '/': "C:\P\setup.exe /remove" keeps
                        // "C:\P\setup.exe " including the space, and a value starting with '/' is
                        // kept whole.
                        int pos = uninstall.IndexOf('/');
                        if (pos > 0)
                            uninstall = uninstall.Substring(0, pos);

                        return uninstall;
                    }
                }
            }

            return null;
        }
        private void InstallationInfoLoad() {

            // A missing or unreadable file leaves the current record, or the lazily created empty
            // one, in place.
            string content = FileContentRead(Path.Combine(InstallDirectory, "install.xml"));

            if (!String.IsNullOrEmpty(content))
                _InstallationInfo = InstallationInfo.Deserialize(content);
        }
        private void InstallationInfoSave() {

            // install.xml lists itself under the application directory, so the removal that walks
            // the record also deletes it.
            InstallationInfo.TargetEnsure(InstallTargets.itApplicationDirectory).Add("install.xml");
            FileWrite(Path.Combine(InstallDirectory, "install.xml"), InstallationInfo.Serialize());
        }
        private void InstalledVersionsFind(RegistryKey aPlace, InstallType aType) {

            foreach (string subKey in aPlace.GetSubKeyNames()) {
                // Only uninstall keys named "<Product> v" plus a four-part version, in any case (the
                // registry ignores case), count as installed versions. Spaces and square brackets in Product are escaped; other
                // characters go into the pattern as they are. These names match the keys written
                // under ProductLongName, which use the full Version.ToString(); that is four parts
                // when all four parts of Version are set.
                Match m = Regex.Match(
                    subKey
                    , "^" + Product.Replace(" ", @"\s").Replace("[", @"\[").Replace("]", @"\]") + @"\sv(?'version'\d+(\.\d+){3})$"
                    , RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Compiled);

                if (m.Success) {
                    Version v = new Version(m.Groups["version"].Value);

                    if (v.Build == Version.Build && v != Version)
                        _InstalledVersions.Add(new Pair<Version, InstallType>(v, aType));
                }
            }
        }
        private void InstalledVersionsFind() {

            // HKLM is scanned only for admin or LocalSystem, while HKCU is always scanned, so a
            // version present in both hives appears twice with different install types.
            if (IsLoggedAsAdmin || IsLoggedAsLocalSystem)
                InstalledVersionsFind(HKLMUninstallGet(false), InstallType.itAllUsers);

            InstalledVersionsFind(HKCUUninstallGet(false), InstallType.itMeOnly);
        }
        private void OnEntryDecompress(string aFileName) {

            // Called per extracted entry; an entry that does not exist as a file afterwards, such
            // as a folder, leaves the bar unchanged.
            if (File.Exists(aFileName)) {
                Tracer.Write(TraceLevel.Info, "InstallerBase.OnEntryDecompress.label.1", string.Format("Installed '{0}'", aFileName));

                ProgressMessage message = new ProgressMessage(true, _messagesInstall[InstallProgress.ip3_Files], Path.GetFileName(aFileName));
                ProgressMessageReport(PercentsRounded, message);

                // Normal extraction adds 56 points in total, capped at 72; 112 entries add 0.5
                // each. An uninstall rollback instead subtracts 60 points in total, never going
                // below 35.
                if (_IsRollingBackUninstall) {
                    double value = _percentsCurrent - 60d / _entriesCount;
                    _percentsCurrent = value < 35 ? 35 : value;
                }
                else {
                    double value = _percentsCurrent + 56d / _entriesCount;
                    _percentsCurrent = value > 72 ? 72 : value;
                }

                ProgressMessageReport(PercentsRounded, null);
            }
        }
        private bool OnEntryDecompressFailed(string aFileName) {

            Tracer.Write(TraceLevel.Info, "InstallerBase.OnEntryDecompressFailed.label.1", string.Format("File '{0}' already exists", aFileName));

            // Returns false, keeping the existing file, after skip-all, during an uninstall
            // rollback, or after an abort.
            if (_skipAll || _IsRollingBackUninstall || _isAborting)
                return false;

            // In the file-exists prompt a retry answer means overwrite; with _overwriteAll set,
            // the prompt is skipped and retry is assumed.
            if (!_overwriteAll)
                EventPendingOperationRaise(PendingOperation.poFileAlreadyExists, aFileName);
            else
                _pendingOperationAction = PendingOperationAction.aRetry;

            // Deleting the existing file makes room for the entry; true is returned once the loop
            // ends, and false when a failed delete is answered with ignore or abort.
            if (_pendingOperationAction == PendingOperationAction.aRetry) {
                do {
                    try {
                        File.Delete(aFileName);
                        _pendingOperationAction = PendingOperationAction.aNone;
                    }
                    catch (Exception ex) {
                        Tracer.Write(TraceLevel.Warning, "InstallerBase.OnEntryDecompressFailed.catch.1", string.Format("Failed to delete file '{0}'. Will ask user what to do", aFileName), ex);
                        EventPendingOperationRaise(PendingOperation.poFailedToRemoveFileOrDirectory, aFileName);

                        if (_pendingOperationAction == PendingOperationAction.aIgnore || _pendingOperationAction == PendingOperationAction.aAbort)
                            return false;
                    }
                } while (_pendingOperationAction == PendingOperationAction.aRetry);

                return true;
            }

            return false;
        }
        /// <summary>
        /// Uninstalls previous version described by its installation info
        /// </summary>
        private void PreviousUninstall(InstallationInfo aInstallationInfo, double aProgress) {

            // The share is divided by all entries of all targets, but only file-type entries
            // advance the bar. Files are removed silently, a .dll first leaves the GAC when
            // privileged and not in DllsInUse, and each target folder is then pruned of empty
            // subfolders.
            int entriesCount = aInstallationInfo.EntriesCountGet();

            // An empty record still advances the bar by the whole share. Example: a share of 6
            // over 12 entries adds 0.5 per file; the stored value keeps the fraction and only the
            // reported value is truncated.
            if (entriesCount != 0) {
                double increment = aProgress / entriesCount;

                foreach (TargetInfo target in aInstallationInfo.Targets) {
                    switch (target.ID) {
                        case InstallTargets.itApplicationDirectory:
                        case InstallTargets.itProgramFiles:
                        case InstallTargets.itStartMenuCurrentUser:
                        case InstallTargets.itStartMenuAllUsers:
                        case InstallTargets.itDesktop:
                            foreach (EntryInfo ei in target.Entries) {
                                string path = Path.Combine(target.Value, ei.Value);

                                if (IsLoggedAsAdmin || IsLoggedAsLocalSystem) {
                                    if (File.Exists(path) && Path.GetExtension(path) == ".dll" && !DllsInUse.Contains(AssemblyName.GetAssemblyName(path)))
                                        GACUninstall(path);
                                }

                                FileRemove(path, true);
                                ProgressMessageReport((int)(_percentsCurrent += increment), null);
                            }
                            EmptyDirectoriesRemove(target.Value, true);
                            break;
                        case InstallTargets.itRegistry:
                            foreach (EntryInfo ei in target.Entries)
                                RegistryKeyTryRemove(ei.Value, true);
                            break;
                    }
                }
            }
            else
                ProgressMessageReport((int)(_percentsCurrent += aProgress), null);
        }
        /// <summary>
        /// Uninstalls previous version without installation info
        /// </summary>
        private void PreviousUninstall(Version aVersion, InstallType aInstallType, double aProgress) {

            // Fallback for an older version without a record: links are removed by names rebuilt
            // from that version, and files come from this installer's FilesList, so files only the
            // old version shipped stay unless the mask removal below catches them.
            LinksBasicRemove(true, aVersion);

            string location = InstallLocationGet(aVersion, aInstallType);
            string installer = InstallerLocationGet(aVersion, aInstallType);

            if (Directory.Exists(location)) {
                StringCollection files = FilesList;

                if (files != null && files.Count != 0) {
                    double increment = aProgress / files.Count;

                    foreach (string file in files) {
                        string path = Path.Combine(location, file);

                        if (IsLoggedAsAdmin || IsLoggedAsLocalSystem) {
                            if (File.Exists(path) && Path.GetExtension(path) == ".dll" && !DllsInUse.Contains(AssemblyName.GetAssemblyName(path)))
                                GACUninstall(path);
                        }

                        FileRemove(path, true);
                        ProgressMessageReport((int)(_percentsCurrent += increment), null);
                    }

                    // The old installer, mask-matched DLLs and leftover empty folders are removed
                    // only when the old Uninstall key held an uninstall string.
                    if (!String.IsNullOrEmpty(installer)) {
                        FileRemove(installer, true);
                        FilesRemove(location, new Regex(DEVEXPRESS_REGEX, RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace));
                        EmptyDirectoriesRemove(location, true);
                    }
                }
                else
                    ProgressMessageReport((int)(_percentsCurrent += aProgress), null);
            }

            DirectoryRemoveIfEmpty(StartMenuCurrentUserGet(aVersion));
            DirectoryRemoveIfEmpty(StartMenuAllUsersGet(aVersion));

            // The version's Uninstall key is always removed; its HKCU product key is removed only
            // when not privileged.
            RegistryUninstall(aVersion, aInstallType);

            if (!IsLoggedAsAdmin && !IsLoggedAsLocalSystem)
                RegistryCurrentUserUninstall(aVersion);
        }
        private ProcessStartInfo ProcessStartInfoGet(bool aIsRemoving, string aServiceExecutable) {

            StringBuilder args = new StringBuilder();

            // Builds "\"<exe>\" /LogFile=\"\" /LogToConsole=true", prefixed with "/u " for
            // removal.
            if (aIsRemoving)
                args.Append("/u ");

            args.Append("\"");
            args.Append(aServiceExecutable);
            args.Append("\" /LogFile=\"\" /LogToConsole=true");

            // InstallUtil is taken from the running runtime's directory; no window is shown and
            // shell execute is off.
            ProcessStartInfo psi = new ProcessStartInfo(RuntimeEnvironment.GetRuntimeDirectory() + "InstallUtil.exe", args.ToString());
            psi.UseShellExecute = false;
            psi.CreateNoWindow = true;
            psi.WindowStyle = ProcessWindowStyle.Hidden;

            return psi;
        }
        private RegistryKey HKCUProductCreate() {
            string subKey = RegSubKeyProductGet(Version);
            return Registry.CurrentUser.CreateSubKey(subKey);
        }
        private RegistryKey HKCUProductVersionGet(bool aWritable, Version aVersion) {
            string subKey = RegSubKeyProductVersionGet(aVersion);
            return Registry.CurrentUser.OpenSubKey(subKey, aWritable);
        }
        private RegistryKey HKLMProductCreate() {
            string subKey = RegSubKeyProductGet(Version);
            return Registry.LocalMachine.CreateSubKey(subKey);
        }
        private RegistryKey HKLMProductGet(bool aWritable) {
            return HKLMProductGet(aWritable, Version);
        }
        private RegistryKey HKLMProductGet(bool aWritable, Version aVersion) {
            string subKey = RegSubKeyProductGet(aVersion);
            return Registry.LocalMachine.OpenSubKey(subKey, aWritable);
        }
        private RegistryKey HKCUUninstallGet(bool aWritable) {
            // The per-user Uninstall key is created when missing, which returns it writable,
            // whereas HKLMUninstallGet returns null in that case.
            return Registry.CurrentUser.OpenSubKey(REG_SUBKEY_UNINSTALL, aWritable) ?? Registry.CurrentUser.CreateSubKey(REG_SUBKEY_UNINSTALL);
        }
        private RegistryKey HKLMUninstallGet(bool aWritable) {
            return Registry.LocalMachine.OpenSubKey(REG_SUBKEY_UNINSTALL, aWritable);
        }
        private RegistryKey HKCUUninstallProductCreate() {

            RegistryKey uninstall = HKCUUninstallGet(true);

            if (uninstall == null)
                return null;

            using (uninstall) {
                // Disposing the parent after CreateSubKey leaves the returned child key open; the
                // caller owns it.
                return uninstall.CreateSubKey(ProductLongName);
            }
        }
        private RegistryKey HKLMUninstallProductCreate() {

            RegistryKey uninstall = HKLMUninstallGet(true);

            if (uninstall == null)
                return null;

            using (uninstall) {
                return uninstall.CreateSubKey(ProductLongName);
            }
        }
        private RegistryKey HKLMUninstallProductGet(bool aWritable, Version aVersion) {

            RegistryKey uninstall = HKLMUninstallGet(aWritable);

            if (uninstall == null)
                return null;

            using (uninstall) {
                // The product key is opened read-only whatever aWritable says, since the flag
                // applies only to the parent Uninstall key; its name uses the full version string.
                return uninstall.OpenSubKey(ProductLongNameGet(aVersion.ToString()));
            }
        }
        private RegistryKey HKCUUninstallProductGet(bool aWritable, Version aVersion) {

            RegistryKey uninstall = HKCUUninstallGet(aWritable);

            if (uninstall == null)
                return null;

            using (uninstall) {
                return uninstall.OpenSubKey(ProductLongNameGet(aVersion.ToString()));
            }
        }
        private string RegSubKeyProductGet(Version aVersion) {
            return string.Format(REG_FORMAT_PRODUCT, Company, ProductGroupNameConst, aVersion, ProductShortName);
        }
        private string RegSubKeyProductVersionGet(Version aVersion) {
            return string.Format(REG_FORMAT_PRODUCTGVERSION, Company, ProductGroupNameConst, aVersion);
        }
        private RegistryKey RootKeyGet(string aRootKey) {

            // Matches the root's full name case-insensitively, so "hkey_current_user" maps to
            // Registry.CurrentUser; an unknown name yields null.
            if (aRootKey.Equals(Registry.ClassesRoot.Name, StringComparison.OrdinalIgnoreCase))
                return Registry.ClassesRoot;
            if (aRootKey.Equals(Registry.CurrentConfig.Name, StringComparison.OrdinalIgnoreCase))
                return Registry.CurrentConfig;
            if (aRootKey.Equals(Registry.CurrentUser.Name, StringComparison.OrdinalIgnoreCase))
                return Registry.CurrentUser;
            if (aRootKey.Equals(Registry.DynData.Name, StringComparison.OrdinalIgnoreCase))
                return Registry.DynData;
            if (aRootKey.Equals(Registry.LocalMachine.Name, StringComparison.OrdinalIgnoreCase))
                return Registry.LocalMachine;
            if (aRootKey.Equals(Registry.PerformanceData.Name, StringComparison.OrdinalIgnoreCase))
                return Registry.PerformanceData;
            if (aRootKey.Equals(Registry.Users.Name, StringComparison.OrdinalIgnoreCase))
                return Registry.Users;

            return null;
        }
        /// <summary>
        /// Reverts completed installation steps, starting with the last one
        /// </summary>
        private void RollbackInstall(int aCompletedSteps) {

            ProgressMessage message;

            // Undoes step aCompletedSteps, then recurses downward, so registry (8) is undone first
            // and files (1) last; -1 or 0 stops at once. Each case first sets the bar to a fixed
            // point from 100 down to 76, so progress moves backwards, and the file removal then
            // carries it toward 4.
            switch (aCompletedSteps) {
                case 1:
                    FilesUninstall();
                    break;
                case 2:
                    _percentsCurrent = 76;
                    message = new ProgressMessage(true, _messagesUninstall[UninstallProgress.up7_GAC]);
                    ProgressMessageReport(PercentsRounded, message);
                    GACUninstall();
                    break;
                case 3:
                    _percentsCurrent = 80;
                    message = new ProgressMessage(true, _messagesUninstall[UninstallProgress.up6_TrustedURLs]);
                    ProgressMessageReport(PercentsRounded, message);
                    TrustedURLsUninstall();
                    break;
                case 4:
                    _percentsCurrent = 84;
                    message = new ProgressMessage(true, _messagesUninstall[UninstallProgress.up5_Databases]);
                    ProgressMessageReport(PercentsRounded, message);
                    DatabasesUninstall();
                    break;
                case 5:
                    _percentsCurrent = 88;
                    message = new ProgressMessage(true, _messagesUninstall[UninstallProgress.up3_ServicesUninstall]);
                    ProgressMessageReport(PercentsRounded, message);
                    ServicesUninstall();
                    break;
                case 6:
                    _percentsCurrent = 92;
                    message = new ProgressMessage(true, _messagesUninstall[UninstallProgress.up4_VDirUninstall]);
                    ProgressMessageReport(PercentsRounded, message);
                    VirtualDirectoriesUninstall();
                    break;
                case 7:
                    _percentsCurrent = 96;
                    message = new ProgressMessage(true, _messagesUninstall[UninstallProgress.up2_Links]);
                    ProgressMessageReport(PercentsRounded, message);
                    LinksUninstall();
                    break;
                case 8:
                    _percentsCurrent = 100;
                    message = new ProgressMessage(true, _messagesUninstall[UninstallProgress.up9_Registries]);
                    ProgressMessageReport(PercentsRounded, message);
                    RegistriesUninstall();
                    break;
                default:
                    return;
            }

            RollbackInstall(aCompletedSteps - 1);
        }
        /// <summary>
        /// Reverts completed uninstallation steps, starting with the last one
        /// </summary>
        private void RollbackUninstall(int aCompletedSteps) {

            ProgressMessage message;

            // Restores steps in the reverse of their removal order: registry (8) first at 100,
            // then files, whose extraction pulls the bar down to no less than 35, then GAC at 35,
            // down to links at 10.
            switch (aCompletedSteps) {
                case 1:
                    _percentsCurrent = 10;
                    message = new ProgressMessage(true, _messagesInstall[InstallProgress.ip9_Links]);
                    ProgressMessageReport(PercentsRounded, message);
                    LinksInstall();
                    break;
                case 2:
                    _percentsCurrent = 15;
                    message = new ProgressMessage(true, _messagesInstall[InstallProgress.ip7_ServicesInstall]);
                    ProgressMessageReport(PercentsRounded, message);
                    ServicesInstall();
                    break;
                case 3:
                    _percentsCurrent = 20;
                    message = new ProgressMessage(true, _messagesInstall[InstallProgress.ip8_VDirInstall]);
                    ProgressMessageReport(PercentsRounded, message);
                    VirtualDirectoriesInstall();
                    break;
                case 4:
                    _percentsCurrent = 25;
                    message = new ProgressMessage(true, _messagesInstall[InstallProgress.ip6_Databases]);
                    ProgressMessageReport(PercentsRounded, message);
                    DatabasesInstall();
                    break;
                case 5:
                    _percentsCurrent = 30;
                    message = new ProgressMessage(true, _messagesInstall[InstallProgress.ip5_TruestedURLs]);
                    ProgressMessageReport(PercentsRounded, message);
                    TrustedURLsInstall();
                    break;
                case 6:
                    _percentsCurrent = 35;
                    message = new ProgressMessage(true, _messagesInstall[InstallProgress.ip4_GAC]);
                    ProgressMessageReport(PercentsRounded, message);
                    GACInstall();
                    break;
                case 7:
                    FilesInstall();
                    break;
                case 8:
                    _percentsCurrent = 100;
                    message = new ProgressMessage(true, _messagesInstall[InstallProgress.ipA_Registries]);
                    ProgressMessageReport(PercentsRounded, message);
                    RegistriesInstall();
                    break;
                default:
                    return;
            }

            RollbackUninstall(aCompletedSteps - 1);
        }
        /// <summary>
        /// Checks whether installation was cancelled (then rolls back) and reports progress of the next step
        /// </summary>
        private bool StateCheckInstall(int aCompletedSteps, InstallProgress aProgress, int aMessageID) {

            // Blocks while the worker is paused. On cancel it undoes aCompletedSteps with the
            // rollback flag set only for that call, resets the bar to 0 and returns false.
            _worker.CurrentThreadSuspendIfWorkSuspended();

            if (_worker.IsCancelling) {
                _IsRollingBackInstall = true;
                RollbackInstall(aCompletedSteps);
                _IsRollingBackInstall = false;
                ProgressMessageReport(0, null);
                return false;
            }

            // Otherwise the finished step's enum value is used directly as the percent, and the
            // next step's message is looked up by id; an id of 0 or less gives no message.
            _percentsCurrent = (int)aProgress;
            ProgressMessage message = new ProgressMessage(true, aMessageID > 0 ? _messagesInstall[(InstallProgress)aMessageID] : null);
            ProgressMessageReport(PercentsRounded, message);
            return true;
        }
        /// <summary>
        /// Checks whether uninstallation was cancelled (then rolls back) and reports progress of the next step
        /// </summary>
        private bool StateCheckUninstall(int aCompletedSteps, UninstallProgress aProgress, int aMessageID) {

            _worker.CurrentThreadSuspendIfWorkSuspended();

            if (_worker.IsCancelling) {
                _IsRollingBackUninstall = true;
                RollbackUninstall(aCompletedSteps);
                // After an uninstall rollback the record is written back to install.xml, which the
                // install rollback does not do.
                InstallationInfoSave();
                _IsRollingBackUninstall = false;
                ProgressMessageReport(0, null);
                return false;
            }

            _percentsCurrent = (int)aProgress;
            ProgressMessage message = new ProgressMessage(true, aMessageID > 0 ? _messagesUninstall[(UninstallProgress)aMessageID] : null);
            ProgressMessageReport(PercentsRounded, message);
            return true;
        }
        #endregion
    }
}
