/*
 * Installs and removes the client on top of InstallerBase. Each override runs the base step first,
 * then adds its own work: unpacked files, a copy of the setup assembly in bin, links, registry
 * entries, GAC cleanup, trusted sites and a start-up batch file. While installing fresh, the
 * target comes from the wizard's State; when already installed, rolling back an uninstall or
 * without a State, it comes from the base class. On install, SetupFinish carries settings over
 * from the previous version. SilentInstall and SilentUnInstall run the whole sequence without UI
 * and then write a SETUP_FINISH event.
 */
namespace BATClientSetupWizard.Wizard
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.Configuration;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;

    using BATClientSetupWizard.Wizard.State;
    using LorsaZo.AppSettings;
    using FrameworkBase.Log;
    using FrameworkBase.Utils;
    using global::Install.Utils;
    using InstallFramework;
    using InstallFramework.Business;
    using InstallFramework.Common;
    using InstallFramework.Common.InstallInfo;
    using InstallFramework.Utils;
    using BATClientSetupWizard.Wizard;


    #endregion

    /// <summary>
    /// Defines operations to be fulfilled for the installation/uninstallation process of
    /// the Operator Entry Client application.
    /// </summary>
    public abstract class ClientInstaller : InstallerBase
    {
        #region Fields & Properties

        /// <summary>
        /// Executable name without extension, e.g. "Client" from "Client.exe". It names the process
        /// to close and the start-up batch file.
        /// </summary>
        private string _mStartingAssemblyFileNameWithoutExt;
        /// <summary>
        /// Executable name as given. It is joined to InstallDirectory for links, the registry
        /// entry, TargetAppPath and the batch file's START line.
        /// </summary>
        private string _mStartingAssemblyFileNameWithExt;
        /// <summary>
        /// Not set by the constructor, only through StartingAssemblyPath, so it stays null until
        /// assigned; install, uninstall, link and registry steps build paths from it.
        /// </summary>
        private string _mStartingAssemblyPath;

        /// <summary>
        /// Fixed version returned by Version. It forms the @"\{Version}_{ProductShortName}" segment
        /// searched in InstallDirectory and goes into the registry uninstall string.
        /// </summary>
        private Version _mVersion = new Version("3.16.0.0");

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ClientInstaller class.
        /// </summary>
        /// <param name="aFileNameWithExt">The executable file to start the application for this client.</param>
        protected ClientInstaller(string aFileNameWithExt)
        {
            _mStartingAssemblyFileNameWithExt = aFileNameWithExt;
            // Example: "Client.exe" gives "Client"; a name without extension is kept as is.
            _mStartingAssemblyFileNameWithoutExt = Path.GetFileNameWithoutExtension(aFileNameWithExt);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Installs the files for the Operator Entry Client.
        /// </summary>
        protected override void FilesInstall()
        {
            base.FilesInstall();

            bool decompressed = FilesDecompress(InstallDirectory);

            // The folder and the file list are recorded even when unpacking was cancelled, so the
            // rollback removes the files already unpacked.
            StringCollection filesList = FilesList;

            // Saves as Current Installtion Info.
            InstallationInfo.ApplicationDir.Value = InstallDirectory;

            // Log as Current Installtion Info.
            foreach (string file in filesList)
            {
                InstallationInfo.ApplicationDir.Add(file);
            }

            // The self-copy and batch file are handled only when decompression succeeds or an
            // uninstall is being rolled back.
            if (decompressed || IsRollingBackUninstall)
            {
                // Copies the setup assembly into <InstallDirectory>\bin and then records its
                // relative path, so the copy is tracked with the other files; RegistriesInstall
                // points the uninstall command at this copy.
                SelfInstall(_mStartingAssemblyPath, Path.Combine(InstallDirectory, "bin"));
                InstallationInfo.ApplicationDir.Add(Path.Combine("bin", Path.GetFileName(_mStartingAssemblyPath)));

                #region Localhost setting

                if (ShouldInstallStartUpBat)
                {
                    // The batch file is written only for the two default directories; a folder
                    // picked by the user gets none.
                    if (InstallDirectory == this.State.Destination.DefaultAdminsDirectory ||
                        InstallDirectory == this.State.Destination.DefaultUsersDirectory)
                    {
                        string localhostDir = InstallDirectory.Substring(0,
                            InstallDirectory.LastIndexOf(string.Format(@"\{0}_{1}", Version, ProductShortName)));

                        using (StreamWriter sw = File.CreateText(Path.Combine(localhostDir, _mStartingAssemblyFileNameWithoutExt + ".bat")))
                        {
                            sw.WriteLine(string.Format(@"START """" ""{0}\{1}""", (InstallDirectory), _mStartingAssemblyFileNameWithExt));
                            sw.WriteLine("EXIT");
                        }
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Removes files and directories associated to the installation.
        /// </summary>
        protected override void FilesUninstall()
        {
            base.FilesUninstall();

            // The self-copy in bin is removed before the recorded files and folders are deleted.
            SelfUninstall(_mStartingAssemblyPath);

            FilesAndDirectoriesRemove();

            // Same parent-folder rule as FilesInstall, but guarded: -1 (segment absent) or 0 skips
            // batch removal instead of throwing.
            int startingLocation = InstallDirectory.LastIndexOf(string.Format(@"\{0}_{1}", Version, ProductShortName));
            if (startingLocation > 0)
            {
                string localhostDir = InstallDirectory.Substring(0, startingLocation);

                string batFile = Path.Combine(localhostDir, _mStartingAssemblyFileNameWithoutExt + ".bat");
                if(ShouldInstallStartUpBat)
                if (File.Exists(batFile) && File.ReadAllText(batFile).Contains(Version.ToString()))
                {
                    FileRemove(batFile, true);
                }
            }
        }

        /// <summary>
        /// Installs this client in the GAC.
        /// </summary>
        protected override void GACInstall()
        {
            base.GACInstall();
        }

        /// <summary>
        /// Uninstalls this client from the GAC.
        /// </summary>
        protected override void GACUninstall()
        {
            base.GACUninstall();

            // Only an administrator or LocalSystem removes GAC entries; anyone else returns after
            // the base step.
            if (!IsLoggedAsAdmin && !IsLoggedAsLocalSystem)
            {
                //This can't be achieved for general users
                return;
            }

            //Try to uninstall not-references dlls at Global Assembly Cache
            string installDirectory = InstallDirectory;
            // A DLL leaves the GAC only if it still exists in the install directory and its
            // assembly name is not in DllsInUse.
            foreach (string fileRltv in FilesList)
            {
                string fileAbs = Path.Combine(installDirectory, fileRltv);
                if (File.Exists(fileAbs) && Path.GetExtension(fileAbs) == ".dll"
                     && !DllsInUse.Contains(AssemblyName.GetAssemblyName(fileAbs)))
                {
                    GACUninstall(fileAbs);
                }
            }
        }

        /// <summary>
        /// Desktop and Start menu installation.
        /// </summary>
        protected override void LinksInstall()
        {
            base.LinksInstall();

            // Links target the installed executable; the setup assembly path is passed as the
            // second argument.
            LinksBasicCreate(Path.Combine(InstallDirectory, _mStartingAssemblyFileNameWithExt), _mStartingAssemblyPath);
        }

        /// <summary>
        /// Removes Desktop and Start menu.
        /// </summary>
        protected override void LinksUninstall()
        {
            base.LinksUninstall();

            //StartMenu CurrentUser
            foreach (EntryInfo entryInfo in InstallationInfo.StartMenuCurrentUser.Entries)
            {
                // Each recorded Start menu entry is removed relative to the folder stored in
                // Value, and the folder itself goes only once it is empty.
                FileRemove(Path.Combine(InstallationInfo.StartMenuCurrentUser.Value, entryInfo.Value), IsSilentInstallation);
            }

            DirectoryRemoveIfEmpty(InstallationInfo.StartMenuCurrentUser.Value);

            //StartMenu AllUsers
            foreach (EntryInfo entryInfo in InstallationInfo.StartMenuAllUsers.Entries)
            {
                FileRemove(Path.Combine(InstallationInfo.StartMenuAllUsers.Value, entryInfo.Value), IsSilentInstallation);
            }

            DirectoryRemoveIfEmpty(InstallationInfo.StartMenuAllUsers.Value);

            //Desktop
            foreach (EntryInfo entryInfo in InstallationInfo.DeskTop.Entries)
            {
                // Desktop shortcuts are deleted one by one; the desktop folder is not removed.
                FileRemove(Path.Combine(InstallationInfo.DeskTop.Value, entryInfo.Value), IsSilentInstallation);
            }
        }

        /// <summary>
        /// Fulfills the pre-requirements before proceeding with the installation/uninstallation.
        /// </summary>
        /// <example>
        /// For instance:
        /// A close-process action for those process that may be under execution before starting the installation/uninstallation process.
        /// </example>
        protected override void ProcessesClose()
        {
            base.ProcessesClose();

            // Matches running processes by the executable name without extension, e.g. "Client".
            ProcessClose(_mStartingAssemblyFileNameWithoutExt, SearchOptions.soAll);
        }

        /// <summary>
        /// Installs end-user registries for the Operator Entry Client.
        /// </summary>
        protected override void RegistriesInstall()
        {
            base.RegistriesInstall();

            #region Gets Client App Info

            string aUninstallCommand = PathEx.Combine(new string[] { InstallDirectory, "bin", Path.GetFileName(_mStartingAssemblyPath) });

            #endregion
            #region Installs Operator Data DB registry

            RegistryInstall(Path.Combine(InstallDirectory, _mStartingAssemblyFileNameWithExt), InstallDirectory, string.Empty,
                aUninstallCommand + string.Format(@", Version={0}, Culture=neutral, PublicKeyToken=381adc1255a5c0b6", Version), false, false, true);

            #endregion
        }

        /// <summary>
        /// Uninstalls end-user registries for the Operator Entry Client.
        /// </summary>
        protected override void RegistriesUninstall()
        {
            base.RegistriesUninstall();

            foreach (EntryInfo entry in InstallationInfo.Registry.Entries)
            {
                // Tries to remove every registry key recorded in InstallationInfo.Registry.
                RegistryKeyTryRemove(entry.Value, true);
            }
        }

        /// <summary>
        /// Finishes the installation/uninstallation operation on the destination machine.
        /// </summary>
        /// <param name="aIsInstalling"><b>True</b> for installation, <b>False</b> for uninstallation.</param>
        protected override void SetupFinish(bool aIsInstalling)
        {
            base.SetupFinish(aIsInstalling);

            // Only installation migrates settings; uninstall stops after the base step.
            if (aIsInstalling)
            {
                bool settingSaveRequired = false;

                // Reset first, so a fresh install with no previous version keeps -1; when a
                // previous version exists, its ReportLCID overwrites this value.
                BATSharedFileSettings.Instance.ReportLCID = -1;

                if (PreviousVersion != null)
                {
                    // The previous version's shared settings are loaded by its version string and
                    // copied into the current Instance.
                    BATSharedFileSettings previousBATSharedFileSettings = new BATSharedFileSettings(PreviousVersion.ToString());
                    ArrayList serversPrevious = previousBATSharedFileSettings.Servers, serversCurrent = BATSharedFileSettings.Instance.Servers;
                    // Merges the two server lists: current entries keep their order and previous
                    // ones are appended unless already present. Example: current [A] and previous
                    // [A, B] give [A, B].
                    foreach (string server in serversPrevious)
                    {
                        if (!serversCurrent.Contains(server))
                        {
                            serversCurrent.Add(server);
                        }
                    }
                    BATSharedFileSettings.Instance.LCID = previousBATSharedFileSettings.LCID;
                    BATSharedFileSettings.Instance.ReportLCIDs = previousBATSharedFileSettings.ReportLCIDs;
                    BATSharedFileSettings.Instance.ReportLCID = previousBATSharedFileSettings.ReportLCID;
                    BATSharedFileSettings.Instance.Skin = previousBATSharedFileSettings.Skin;
                    BATSharedFileSettings.Instance.Servers = serversCurrent;
                    BATSharedFileSettings.Instance.SelectedServer = previousBATSharedFileSettings.SelectedServer;

                    // BATPrivateFileSettings
                    {
                        // Last login and authentication kind are copied and saved here at once;
                        // shared settings wait for the single Save below.
                        BATPrivateFileSettings previousBATPrivateSettings = new BATPrivateFileSettings(PreviousVersion.ToString());
                        BATPrivateFileSettings.Instance.LastLogin = previousBATPrivateSettings.LastLogin;
                        BATPrivateFileSettings.Instance.AuthenticationKind = previousBATPrivateSettings.AuthenticationKind;
                        BATPrivateFileSettings.Instance.Save();

                        settingSaveRequired = true;
                    }
                }

                #region Checks config file entries used before BATSharedFileSettings implementation
                {
                    // The legacy "serverList" setting is ';'-separated, e.g. "S1;S2", and is
                    // merged into Servers the same way. The first server becomes SelectedServer
                    // only when none is selected yet.
                    KeyValueConfigurationElement keyValueElement = AppSettingsElementGet("serverList");
                    if (keyValueElement != null && !string.IsNullOrEmpty(keyValueElement.Value))
                    {
                        string[] appSettingServerList = keyValueElement.Value.Split(new char[] { ';' });
                        ArrayList serversCurrent = BATSharedFileSettings.Instance.Servers;
                        foreach (string server in appSettingServerList)
                        {
                            if (!serversCurrent.Contains(server))
                            {
                                serversCurrent.Add(server);
                            }
                        }
                        BATSharedFileSettings.Instance.Servers = serversCurrent;
                        if (serversCurrent.Count > 0 && string.IsNullOrEmpty(BATSharedFileSettings.Instance.SelectedServer))
                        {
                            BATSharedFileSettings.Instance.SelectedServer = (string)serversCurrent[0];
                        }
                        settingSaveRequired = true;
                    }

                    // Shared settings are saved only when a previous version or a legacy server
                    // list was found; otherwise this method does not save the ReportLCID reset.
                    if (settingSaveRequired)
                    {
                        BATSharedFileSettings.Instance.Save();
                    }
                }
                #endregion
            }
        }

        protected override void TrustedURLsInstall()
        {
            base.TrustedURLsInstall();

            try
            {
                KeyValueConfigurationElement sites = AppSettingsElementGet("service_to_url");
                if (sites != null && !string.IsNullOrEmpty(sites.Value))
                {
                    foreach (string siteInfo in sites.Value.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
                    {
                        string[] siteInfoElements = siteInfo.Split(":".ToCharArray(), 2, StringSplitOptions.RemoveEmptyEntries);
                        string siteName = siteInfoElements[0];
                        string siteURL = siteInfoElements[1];
                        InstallerBase.TrustedSiteInstall(siteName, siteURL);
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is traced at Info level and does not stop the installation.
                Tracer.Write(System.Diagnostics.TraceLevel.Info, "Trust Website installation", "Failure to process service_to_url AppSetting correctly", ex);
            }
        }
        #endregion

        #region InstallerHelperBASE Members

        protected override string InstallDirectory
        {
            get
            {
                // While installing fresh, the wizard's chosen directory is used; when installed,
                // rolling back an uninstall or with no State, the base value is used.
                if (IsRollingBackUninstall || IsInstalled || State == null)
                {
                    return base.InstallDirectory;
                }

                return State.Destination.Directory;
            }
        }

        protected override InstallType InstallType
        {
            get
            {
                // Same source rule as InstallDirectory, applied to the install type.
                if (IsRollingBackUninstall || IsInstalled || State == null)
                {
                    return base.InstallType;
                }

                return State.Destination.InstallationType;
            }
        }

        /// <summary>
        /// Determines if to create or remove the start up batch file.
        /// </summary>
        protected virtual bool ShouldInstallStartUpBat
        {
            // Subclasses override this to turn off both creating and removing the start-up batch
            // file.
            get { return true; }
        }

        protected string StartingAssemblyPath
        {
            get { return _mStartingAssemblyPath; }
            set { _mStartingAssemblyPath = value; }
        }

        #endregion


        #region BATInstaller Members

        public void SilentInstall()
        {
            // Every previous version is queued for removal before installing.
            VersionsToUninstall = PreviousVersions; // if any previous version, removed

            if (IsInstalled)
            {
                // Reinstalling an installed version also queues the current version and install
                // type for removal.
                VersionsToUninstall.Add(new Pair<Version, InstallType>(Version, InstallType));
            }

            // Requires State to be set; creates the destination directory before Install runs.
            State.Destination.CreateTry();

            base.Install(new InstallWorker());

            #region Log file texts
            string logSource = InstallFrameworkDefs.LOG_FILE;
            try
            {
                string logDestination;
                // The log is copied into the install directory and that copy's path is reported.
                // If copying throws, the finally block still writes SETUP_FINISH with the original
                // log path and the exception propagates.
                logDestination = Path.Combine(InstallDirectory, Path.GetFileName(logSource));
                FileCopy(logSource, logDestination);
                logSource = logDestination;
            }
            finally
            {
                // The event type is Error when the tracer recorded any error.
                global::Install.Utils.EventLogger.Write(string.Format(@"SETUP_FINISH, {0}", logSource),
                    Tracer.HasErrors ? EventLogEntryType.Error : EventLogEntryType.Information);
            }
            #endregion
        }

        public void SilentUnInstall()
        {
            // When the product is not installed, nothing happens, not even the event log entry.
            if (IsInstalled)
            {
                base.Uninstall(new InstallWorker());

                EventLogger.Write(string.Format(@"SETUP_FINISH, {0}", InstallFrameworkDefs.LOG_FILE),
                    Tracer.HasErrors ? EventLogEntryType.Error : EventLogEntryType.Information);
            }
        }

        /// <summary>
        /// Determines if the Product is already installed in this machine.
        /// </summary>
        public override Boolean IsBeingRemoved
        {
            // Reports removal whenever the product is installed.
            get { return IsInstalled;}
        }

        private WizardStateClient mState;
        public WizardStateClient State
        {
            // May be null; InstallDirectory and InstallType then fall back to the base values.
            get { return mState ;}
            set { mState = value ; }
        }

        public override string TargetAppPath
        {
            get { return Path.Combine(InstallDirectory, _mStartingAssemblyFileNameWithExt); }
        }

        public override Version Version
        {
            get { return _mVersion; }
        }
        #endregion
    }
}
