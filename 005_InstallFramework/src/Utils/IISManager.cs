/*
 * Manages IIS websites, virtual directories and application pools on one server through the
 * DirectoryServices metabase provider, and runs the tools at PATH_ASPNET_REGIIS and PATH_IISRESET
 * as hidden child processes. Each instance is bound to a server name, which RootPathGet turns into
 * the W3SVC root path; every other lookup builds its DirectoryEntry from that path, usually going
 * down from a numeric site id to the site's ROOT virtual directory. WebSiteCreate ties the parts
 * together: on IIS 7 it first creates a uniquely numbered application pool, then picks the next
 * free site id, writes the site and its root directory, runs the PATH_ASPNET_REGIIS tool against
 * it, and applies the extra bindings and the authentication. WebSiteRemove undoes this by reading
 * the site's pool id before it deletes the site, then dropping the pool. Query methods such as
 * InstalledWebSitesGet and WebSitesFind scan every child of the root and match sites by their
 * refined physical path and an id file stored there.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.DirectoryServices;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using InstallFramework.Business;
using InstallFramework.Windows.Forms;

using FrameworkBase;
using FrameworkBase.Utils;
using Log = FrameworkBase.Log;

namespace InstallFramework.Utils
{
    /// <summary>
    /// Instances cannot be built from outside; callers get the shared local instance through
    /// InstanceLocal or a cached per-server instance through RemoteInstanceGet, so all state is the
    /// server name fixed at construction.
    /// </summary>
    public class IISManager
    {
        #region Constants
        /// <summary>
        /// Prefix for pools made by ApplicationPoolCreate, which appends "(n)".
        /// ApplicationPoolRemove also uses it as a guard, so only pools whose names start with it
        /// can be deleted.
        /// </summary>
        private const string APP_POOL_DEFAULT_NAME = "BATAppPool";
        /// <summary>
        /// Name of the child under the W3SVC root that holds the application pools, joined on by
        /// AppPoolsGet.
        /// </summary>
        private const string APP_POOLS = "AppPools";
        /// <summary>
        /// Passed to Process.WaitForExit, which takes milliseconds, so each wait for the
        /// registration tool ends after two minutes at most, whether or not the tool has exited.
        /// </summary>
        private const int ASPREG_TIMEOUT = 120000;
        /// <summary>
        /// Comma-separated default documents used by the overloads of VirtualDirectoryCreate and
        /// WebSiteCreate that take no page list.
        /// </summary>
        private const string DEFAULT_PAGES = "default.aspx,default.asmx";
        /// <summary>
        /// Name of the virtual directory directly under each site; path, app root, pool id and auth
        /// flags are read from or written to this child.
        /// </summary>
        private const string ROOT = "root";
        /// <summary>
        /// Last segment of the root path built by RootPathGet, and the first segment of the AppRoot
        /// value and the tool argument written in WebSiteCreate.
        /// </summary>
        private const string W3SVC = "W3SVC";
        #endregion
                
        #region Fields
        /// <summary>
        /// Host part of every metabase path this instance builds; it is set once in the constructor
        /// and never changed.
        /// </summary>
        private string _serverName;
        private static IISManager _InstanceLocal = new IISManager();
        /// <summary>
        /// Cache keyed by the lower-cased, trimmed server name, so differently cased or padded
        /// names map to one instance.
        /// </summary>
        private static Dictionary<string, IISManager> _remoteInstances = new Dictionary<string, IISManager>();
        #endregion

        #region Constructors

        /// <summary>
        /// The parameterless constructor simply binds to the loopback address, which makes the
        /// local instance an ordinary server-bound instance.
        /// </summary>
        private IISManager() : this("127.0.0.1") { }
        private IISManager(string aServerName) { _serverName = aServerName; }
        #endregion

        #region Methods

        /// <summary>
        /// Private method that returns the AppPools DirectoryEntry.
        /// The DirectoryEntry returned is the one that corresponds
        /// with the IIS server used to create the IISManager instance.
        /// </summary>
        /// <returns>AppPools DirectoryEntry</returns>
        private DirectoryEntry AppPoolsGet()
        {
            // The caller owns the returned entry and must dispose it; ApplicationPoolCreate,
            // ApplicationPoolRemove and WebSiteWUserGet wrap it in using blocks.
            return new DirectoryEntry(string.Format("{0}\\{1}", RootPathGet(), APP_POOLS));
        }

        /// <summary>
        /// Reads the in-process ISAPI application list from the W3SVC root and returns true when
        /// any entry equals PATH_ASPNET_ISAPI_APP, ignoring case. FrameworkRegisteredEnsure uses
        /// this to decide whether to run the registration tool.
        /// </summary>
        bool FrameworkRegistredCheck()
        {
            using (DirectoryEntry root = RootDirectoryGet())
            {
                // InvokeGet returns the multi-valued property as an object array; the cast assumes
                // that shape, and any other shape throws to the caller, because nothing here
                // catches it.
                var arr = (object[])root.InvokeGet(InstallFrameworkDefs.IISAttributes[IISAttribute.iaInProcessIsapiApps]);
                foreach (string item in arr)
                {
                    // Null entries are skipped so the comparison cannot throw on a gap in the
                    // list.
                    if (item != null && item.Equals(InstallFrameworkDefs.PATH_ASPNET_ISAPI_APP, StringComparison.OrdinalIgnoreCase))
                        return true;
                }
                return false;
            }
        }
        private DirectoryEntry RootDirectoryGet()
        {
            return new DirectoryEntry(RootPathGet());
        }
        private string RootPathGet()
        {
            return string.Format("{0}://{1}/{2}", InstallFrameworkDefs.ADProtocols[ADProtocol.apIIS], _serverName, W3SVC);
        }

        /// <summary>
        /// Works on the site entry itself, whereas WebSiteAuthenticationGet reads the ROOT virtual
        /// directory beneath it. Any failure, such as a missing property, is logged as a warning
        /// and swallowed, so callers like WebSiteCreate carry on.
        /// </summary>
        private void WebSiteAuthenticationSet(DirectoryEntry aSite, bool aUseWinAuth)
        {
            try{
                IISAuthFlags authflags = (IISAuthFlags)aSite.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaAuthFlags]].Value;
                // With Windows auth, the lowest bit is cleared with the mask and the NTLM flag is
                // OR'ed in, so a stored value of 1 becomes 0 before NTLM is added. Without it,
                // only the Basic flag is OR'ed in and no bit is cleared, so flags already set stay
                // set.
                authflags = (IISAuthFlags)(aUseWinAuth ? ((int)authflags & 0xFFFFFFFE) | (int)IISAuthFlags.iafAuthNTLM : (int)authflags | (int)IISAuthFlags.iafAuthBasic);
                aSite.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaAuthFlags]].Value = authflags;
                aSite.CommitChanges();
            }catch(Exception ex){
                Log.Tracer.Write(System.Diagnostics.TraceLevel.Warning, "IISManager.WebSiteAuthenticationSet.catch.1", "Cannot find set authflags", ex);
            }
        }

        /// <summary>
        /// Method to obtain a virtual site given its code
        /// </summary>
        /// <param name="aSiteID">the virtual site id</param>
        /// <returns>the virtual site with site id = aSiteID</returns>
        private DirectoryEntry WebSiteGet(string aSiteID)
        {
            // Site ids are the numeric child names under W3SVC, so "4" becomes root path "/4"; the
            // caller disposes the entry.
            return new DirectoryEntry(string.Format("{0}/{1}", RootPathGet(), aSiteID));
        }

        /// <summary>
        /// True only when the major version equals IIS_7; every other major value, lower or higher,
        /// makes WebSiteCreate and WebSiteRemove skip pool handling.
        /// </summary>
        private bool UseApplicationPool
        {
            get { return IISVersionMajor == InstallFramework.IISVersionMajor.IIS_7; }
        }
        #endregion
                
        #region Public Methods
        
        /// <summary>
        /// Checks only that the file at PATH_INETINFO exists; it does not query the service.
        /// </summary>
        public bool IISInstalled
        {
            get { return File.Exists(InstallFrameworkDefs.PATH_INETINFO); }
        }
        
        /// <summary>
        /// Returns the Major part of the version of Inetinfo.exe
        /// </summary>
        public IISVersionMajor IISVersionMajor
        {
            get
            {
                // The file is read on each access, and GetVersionInfo throws FileNotFoundException
                // when it is absent, so check IISInstalled first on machines that may lack IIS.
                FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(InstallFrameworkDefs.PATH_INETINFO);
                // The product major number is cast straight to the enum, with no check that a
                // matching member exists.
                return (IISVersionMajor)(fvi.ProductMajorPart);
            }
        }
        /// <summary>
        /// Method to create a new application pool
        /// </summary>
        /// <param name="aIdentity">user/password of the base user of the new application pool</param>
        /// <returns>the name of the application pool created</returns>
        public string ApplicationPoolCreate(UserIdentity aIdentity)
        {
            // Assigned inside the loop on each pass, so after the loop it holds the first name
            // that no existing pool uses.
            string appPoolName = null;

            using (DirectoryEntry appPools = AppPoolsGet())
            {
                bool exists = true;
                int serial = 1;

                // Tries BATAppPool(1), BATAppPool(2) and so on, scanning all pools for each
                // candidate. If pools (1) and (2) exist, the third pass finds no match and keeps
                // BATAppPool(3). serial is incremented after the check, so its final value is one
                // past the chosen number.
                while (exists)
                {
                    appPoolName = string.Format("{0}({1})", APP_POOL_DEFAULT_NAME, serial);

                    exists = false;
                    foreach (DirectoryEntry child in appPools.Children)
                    {
                        // Compares ignoring case, so a pool named "batapppool(1)" also blocks
                        // serial 1.
                        if (child.Name.Equals(appPoolName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            exists = true;
                            break;
                        }
                    }

                    serial++;
                }

                // Creates the pool through the provider's create command with the application-pool
                // schema; the new entry is not persisted until CommitChanges below.
                using (DirectoryEntry appPool = (DirectoryEntry)appPools.Invoke(
                    InstallFrameworkDefs.ADCommands[ADCommand.acCreate], new object[] { InstallFrameworkDefs.ADSchemas[ADSchema.asApplicationPool], appPoolName }))
                {
                    // The pool runs under the given account, stored as "Domain\Login" with its
                    // password, so aIdentity must carry all three values.
                    appPool.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaAppPoolIdentityType]].Value = (int)ADAppPoolIdentityType.apitSpecificUser;
                    appPool.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaWAMUserName]].Value = string.Format("{0}\\{1}", aIdentity.Domain, aIdentity.Login);
                    appPool.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaWAMUserPass]].Value = aIdentity.Password;

                    if (IISVersionMajor == InstallFramework.IISVersionMajor.IIS_7)
                    {
                        // On IIS 7 the pool is also put into classic managed pipeline mode;
                        // earlier versions have no such property, so it is not written there.
                        appPool.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaManagedPipelineMode]].Value = (int)ADManagedPipelineMode.mpmClassic;
                    }

                    // The pool is committed before its parent so the new child and its properties
                    // exist before the AppPools container is saved.
                    appPool.CommitChanges();

                    appPools.CommitChanges();
                }
            }
            return appPoolName;
        }
        /// <summary>
        /// Method to remove application pool
        /// </summary>
        /// <param name="aPoolName">the name of the application pool to remove</param>
        public void ApplicationPoolRemove(string aPoolName)
        {
            // Names that do not start with the prefix are ignored silently, so pools not made by
            // ApplicationPoolCreate are never deleted. The prefix test is case-sensitive here,
            // unlike the creation check.
            if (aPoolName.StartsWith(APP_POOL_DEFAULT_NAME))
                using (DirectoryEntry appPools = AppPoolsGet())
                {
                    foreach (DirectoryEntry child in appPools.Children)
                    {
                        // Exact, case-sensitive match; only the first matching child is deleted,
                        // and the loop stops right after, because enumeration must not go on over
                        // a changed collection.
                        if (child.Name == aPoolName)
                        {
                            appPools.Invoke(InstallFrameworkDefs.ADCommands[ADCommand.acDelete], new object[] { InstallFrameworkDefs.ADSchemas[ADSchema.asApplicationPool], child.Name });
                            appPools.CommitChanges();
                            break;
                        }
                    }
                }
        }
        /// <summary>
        /// Returns the sites whose id-file version has the same Build number as aVersion, then
        /// filters them by aOptions. Keys are site ids, so a result for site "3" holds its
        /// description, root path and version.
        /// </summary>
        public Dictionary<string, WebSiteInfo> InstalledWebSitesGet(Version aVersion, string aIDFile, SearchOptions aOptions)
        {
            Dictionary<string, WebSiteInfo> retValue = new Dictionary<string, WebSiteInfo>();
            using (DirectoryEntry root = RootDirectoryGet())
            {
                // Every child of the root is tried, including non-site entries; any child that
                // fails a step below is skipped silently by the empty catch.
                foreach (DirectoryEntry website in root.Children) // Enumerate through the collection of websites
                {
                    try
                    {
                        // WebSitePathGet yields string.Empty on failure, and WebSiteVersionGet
                        // yields null when the id file is missing; new Version(null) then throws,
                        // so sites without an id file are dropped.
                        Version webSiteVersion = new Version(WebSiteVersionGet(WebSitePathGet(website), aIDFile));
                        if (aVersion.Build == webSiteVersion.Build)
                        {
                            string serverComment = website.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaServerComment]].Value.ToString();
                            string path;
                            using (DirectoryEntry virtualDirectory = website.Children.Find(ROOT, InstallFrameworkDefs.ADSchemas[ADSchema.asVirtualDirecotry]))
                                path = (string)virtualDirectory.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaPath]].Value;
                            // soAll keeps every build-matching site; the other three keep sites
                            // whose VersionCompare result against aVersion is zero or negative,
                            // strictly negative, or exactly zero. Any other option value adds
                            // nothing.
                            switch (aOptions)
                            {
                                case SearchOptions.soAll:
                                    retValue.Add(website.Name, new WebSiteInfo(website.Name, serverComment, path, webSiteVersion));
                                    break;
                                case SearchOptions.soPreviousAndCurrent:
                                    if (SystemUtils.VersionCompare(webSiteVersion, aVersion) <= 0)
                                    {
                                        retValue.Add(website.Name, new WebSiteInfo(website.Name, serverComment, path, webSiteVersion));
                                    }
                                    break;
                                case SearchOptions.soPreviousOnly:
                                    if (SystemUtils.VersionCompare(webSiteVersion, aVersion) < 0)
                                    {
                                        retValue.Add(website.Name, new WebSiteInfo(website.Name, serverComment, path, webSiteVersion));
                                    }
                                    break;
                                case SearchOptions.soCurrentOnly:
                                    if (SystemUtils.VersionCompare(webSiteVersion, aVersion) == 0)
                                    {
                                        retValue.Add(website.Name, new WebSiteInfo(website.Name, serverComment, path, webSiteVersion));
                                    }
                                    break;
                            }
                        }
                    }
                    catch { }
                }
            }
            return retValue;
        }

        public void FrameworkRegisteredEnsure()
        {
            // Runs the registration tool with "-i" only when the ISAPI entry is missing, so
            // repeated calls do not re-register.
            if (!FrameworkRegistredCheck())
            {
                ProcessStartInfo psi = new ProcessStartInfo(InstallFrameworkDefs.PATH_ASPNET_REGIIS, "-i");
                psi.WindowStyle = ProcessWindowStyle.Hidden;
                psi.WorkingDirectory = InstallFrameworkDefs.PATH_ENVIRONMENT;
                Process p = Process.Start(psi);
                // Waits up to ASPREG_TIMEOUT; if the tool is still running after that, WaitForExit
                // returns false and the process keeps running while this method returns.
                p.WaitForExit(ASPREG_TIMEOUT);
            }
        }
        /// <summary>
        /// Finds the first web service extension entry that mentions PATH_ASPNET_ISAPI_APP, reads
        /// its state and name, and invokes the enable command when the state's value is 0. Every
        /// exception is logged at InstallApplication.ErrorLevel and swallowed.
        /// </summary>
        public void FrameworkWebExtensionEnable()
        {
            try
            {
                using (DirectoryEntry root = RootDirectoryGet())
                {
                    var arr = (object[])root.InvokeGet(InstallFrameworkDefs.IISAttributes[IISAttribute.iaWebSvcExtRestrictionList]);
                    string item = string.Empty;
                    foreach (string i in arr)
                    {
                        // The entry is lower-cased before the search, so the match relies on
                        // PATH_ASPNET_ISAPI_APP being lower case itself.
                        if (!string.IsNullOrEmpty(i) && i.ToLower().Contains(InstallFrameworkDefs.PATH_ASPNET_ISAPI_APP))
                        {
                            item = i;
                            break;
                        }
                    }
                    {
                        string extName;
                        AllowDeny allow;
                        // When no entry mentions the library, the state is set to adDeny and a
                        // fixed extension name is used, so the enable command still runs with that
                        // name if adDeny's value is 0.
                        if (string.IsNullOrEmpty(item))
                        {
                            allow = AllowDeny.adDeny;
                            extName = "ASP.NET v2.0.50727";
                        }
                        else
                        {
                            // Entries are split on WEB_EXTENSION_PARAMETER_DELIMETER; field 0 is
                            // the allow/deny word, parsed ignoring case, and field 3 is the
                            // extension name. An entry with fewer than four fields throws and
                            // lands in the catch.
                            var parameters = item.Split(InstallFrameworkDefs.WEB_EXTENSION_PARAMETER_DELIMETER);

                            string allowStr = parameters[0];

                            allow = (AllowDeny)Enum.Parse(typeof(AllowDeny), allowStr, true);
                            extName = parameters[3];
                        }
                        
                        if ((int)allow == 0)
                        {
                            root.Invoke(InstallFrameworkDefs.IISWebServiceCommands[IISWebServiceCommand.iscEnableWebServiceExtension], new object[] { extName });
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Log.Tracer.Write(InstallApplication.ErrorLevel, "IISManager.FrameworkWebExtensionEnable", "Cannot allow ASP.NET filter on IIS server", ex);
            }
        }
        /// <summary>
        /// Lower-cases and trims the name, so " Web01" and "web01" return the same cached instance.
        /// The first call for a name creates and stores it, and later calls reuse it.
        /// </summary>
        public static IISManager RemoteInstanceGet(string aServerName)
        {
            string name = aServerName.ToLower().Trim();
            if (!_remoteInstances.ContainsKey(name))
                _remoteInstances.Add(name, new IISManager(name));

            return _remoteInstances[name];
        }
        /// <summary>
        /// Runs the program at PATH_IISRESET hidden and waits with no timeout, so the caller blocks
        /// until the reset ends.
        /// </summary>
        public void Reset()
        {
            Process iisReset = new Process();
            iisReset.StartInfo.FileName = InstallFrameworkDefs.PATH_IISRESET;
            iisReset.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            iisReset.Start();
            iisReset.WaitForExit();
        }
        /// <summary>
        /// Returns true when the site ends up started or starting. A stopped site gets Start and a
        /// paused site gets Continue, then the status is read again; any other state is left alone.
        /// The first status read is outside the try blocks, so an unknown site id throws to the
        /// caller.
        /// </summary>
        public bool SiteStartAttempt(string aSiteId)
        {
            WebServerStatus oldStatus;
            using (DirectoryEntry virtualSite = WebSiteGet(aSiteId))
            {
                oldStatus = (WebServerStatus)virtualSite.InvokeGet(InstallFrameworkDefs.IISWebServerCommands[IISWebServerCommand.iscStatus]);
                if (oldStatus != WebServerStatus.wsStarted)
                {
                    if (oldStatus == WebServerStatus.wsStopped)
                    {
                        try
                        {
                            virtualSite.Invoke(InstallFrameworkDefs.IISWebServerCommands[IISWebServerCommand.iscStart], new object[] { });
                            oldStatus = (WebServerStatus)virtualSite.InvokeGet(InstallFrameworkDefs.IISWebServerCommands[IISWebServerCommand.iscStatus]);
                        }
                        catch (Exception e)
                        {
                            // On failure the status is forced to stopped so the method returns
                            // false instead of reporting the stale value.
                            oldStatus = WebServerStatus.wsStopped;
                            Log.Tracer.Write(InstallApplication.ErrorLevel, "IISManager.SiteStartAttempt1", "Failed to start the web site", e);
                        }
                    }
                    else if(oldStatus == WebServerStatus.wsPaused)
                    {
                        try
                        {
                            virtualSite.Invoke(InstallFrameworkDefs.IISWebServerCommands[IISWebServerCommand.iscContinue], new object[] { });
                            oldStatus = (WebServerStatus)virtualSite.InvokeGet(InstallFrameworkDefs.IISWebServerCommands[IISWebServerCommand.iscStatus]);
                        }
                        catch(Exception e)
                        {
                            oldStatus = WebServerStatus.wsStopped;
                            Log.Tracer.Write(InstallApplication.ErrorLevel, "IISManager.SiteStartAttempt2", "Failed to resume the web site", e);
                        }
                    }
                }
            }
            return oldStatus == WebServerStatus.wsStarted || oldStatus == WebServerStatus.wsStarting;
        }

        /// <summary>
        /// Mirrors SiteStartAttempt, but only a started site is sent Stop; paused or starting sites
        /// are not touched, and the result is true only when the final status is stopped or
        /// stopping.
        /// </summary>
        public bool SiteStopAttempt(string aSiteId)
        {
            WebServerStatus oldStatus;
            using (DirectoryEntry virtualSite = WebSiteGet(aSiteId))
            {
                oldStatus = (WebServerStatus)virtualSite.InvokeGet(InstallFrameworkDefs.IISWebServerCommands[IISWebServerCommand.iscStatus]);
                if (oldStatus != WebServerStatus.wsStopped)
                {
                    if (oldStatus == WebServerStatus.wsStarted)
                    {
                        try
                        {
                            virtualSite.Invoke(InstallFrameworkDefs.IISWebServerCommands[IISWebServerCommand.iscStop], new object[] { });
                            oldStatus = (WebServerStatus)virtualSite.InvokeGet(InstallFrameworkDefs.IISWebServerCommands[IISWebServerCommand.iscStatus]);
                        }
                        catch (Exception e)
                        {
                            // On failure the status is forced to started so the method returns
                            // false.
                            oldStatus = WebServerStatus.wsStarted;
                            Log.Tracer.Write(InstallApplication.ErrorLevel, "IISManager.SiteStopAttempt1", "Failed to stop the web site", e);
                        }
                    }
                }
            }
            return oldStatus == WebServerStatus.wsStopped || oldStatus == WebServerStatus.wsStopping;
        }
        /// <summary>
        /// Public method to create a virtual directory.
        /// </summary>
        /// <param name="aName">Name of the virtual directory to create</param>
        /// <param name="aPath">the path to the new virtual directory</param>
        /// <param name="aSiteName">the id of the website where the new virtual directory belongs</param>
        public void VirtualDirectoryCreate(string aName, string aPath, string aSiteName)
        {
            VirtualDirectoryCreate(aName, aPath, aSiteName, DEFAULT_PAGES);
        }

        /// <summary>
        /// The new entry is committed once before its properties are set, so the directory exists
        /// in the metabase before the application-create command runs on it. Path, default
        /// documents and read access are then saved, and the commits run from the new folder up to
        /// the site. Adding a name that already exists under ROOT throws from the provider.
        /// </summary>
        public void VirtualDirectoryCreate(string aName, string aPath, string aSiteName, string aDefaultPages)
        {
            using (DirectoryEntry virtualSite = WebSiteGet(aSiteName))
            {
                using (DirectoryEntry rootDirectory = virtualSite.Children.Find(ROOT, InstallFrameworkDefs.ADSchemas[ADSchema.asVirtualDirecotry]))
                {
                    using (DirectoryEntry newVirtualFolder = rootDirectory.Children.Add(aName, InstallFrameworkDefs.ADSchemas[ADSchema.asVirtualDirecotry]))
                    {
                        newVirtualFolder.CommitChanges();
                        newVirtualFolder.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaPath]].Value = aPath;
                        newVirtualFolder.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaDefaultDoc]].Value = aDefaultPages;
                        // The app-create command is called with true, so the new directory is made
                        // an application root itself.
                        newVirtualFolder.Invoke(InstallFrameworkDefs.ADCommands[ADCommand.acAppCreate], new object[] { true });
                        // Add appends to the AccessRead property's values rather than replacing
                        // them.
                        newVirtualFolder.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaAccessRead]].Add(true);
                        newVirtualFolder.CommitChanges();
                        rootDirectory.CommitChanges();
                        virtualSite.CommitChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Public method to determine if a virtual directory exists
        /// </summary>
        /// <param name="aName">the name of the virtual directory to determine</param>
        /// <param name="aSiteName">the site name for the virtual directory to determine</param>
        /// <returns>true if the virtual directory exists</returns>
        public bool VirtualDirectoryExistCheck(string aName, string aSiteName)
        {
            // Looks only one level below the site's ROOT directory, with an exact, case-sensitive
            // name compare; nested directories are not found.
            using (DirectoryEntry virtualSite = WebSiteGet(aSiteName))
            {
                using (DirectoryEntry rootDirectory = virtualSite.Children.Find(ROOT, InstallFrameworkDefs.ADSchemas[ADSchema.asVirtualDirecotry]))
                {
                    foreach(DirectoryEntry child in rootDirectory.Children)
                    {
                        if(child.Name == aName)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Public method to remove a virtual directory.
        /// </summary>
        /// <param name="aName">Name of the virtual directory to remove</param>
        /// <param name="aSiteName">the id of the website where the virtual directory to remove belongs</param>
        public void VirtualDirectoryRemove(string aName, string aSiteName)
        {
            using (DirectoryEntry virtualSite = WebSiteGet(aSiteName))
            {
                using (DirectoryEntry rootDirectory = virtualSite.Children.Find(ROOT, InstallFrameworkDefs.ADSchemas[ADSchema.asVirtualDirecotry]))
                {
                    // Deletion goes through the parent's delete command with the virtual-directory
                    // schema and the name; an unknown name throws to the caller.
                    rootDirectory.Invoke(InstallFrameworkDefs.ADCommands[ADCommand.acDelete], new object[] { InstallFrameworkDefs.ADSchemas[ADSchema.asVirtualDirecotry], aName });
                    rootDirectory.CommitChanges();
                    virtualSite.CommitChanges();
                }
            }
        }

        /// <summary>
        /// Public method to change the websites´ identities
        /// </summary>
        /// <param name="aName">the virtual site name</param>
        /// <param name="aServerComment">The description of the website</param>
        /// <param name="aIdentities">Websites identities. May be empty</param>
        public void WebSiteChange(string aName, string aServerComment, WebSiteIdentityBC aIdentities)
        {
            // Replaces the site description and the full binding list. WebSiteCreate calls this to
            // add every binding after the first, because creation writes only Identities[0].
            using (DirectoryEntry virtualSite = WebSiteGet(aName))
            {
                // Writing index 0 replaces the first value of the description property instead of
                // the whole collection.
                virtualSite.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaServerComment]][0] = aServerComment;
                virtualSite.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaServerBindings]].Value = aIdentities.Identities;
                virtualSite.CommitChanges();
            }
        }
        
        /// <summary>
        /// Public method to create a new virtual site.
        /// The new virtual site is automatically suffixed with ´/Root´ and created as an application in IIS.
        /// </summary>
        /// <param name="aServerComment">The description of the website</param>
        /// <param name="aPath">the path to the new virtual site</param>
        /// <param name="aDefaultPages">list of default pages for the website</param>
        /// <param name="aIdentities">Websites identities.</param>
        /// <param name="aUserIdentity">Websites identities.</param>
        /// <param name="aUseWinAuth">Use windows authentication.</param>
        /// <returns>the new virtual site id. use this id to use WebSiteXXXX methods</returns>
        public string WebSiteCreate(string aServerComment, string aPath, string aDefaultPages, WebSiteIdentityBC aIdentities, UserIdentity aUserIdentity, bool aUseWinAuth)
        {
            // Site ids start at 1 when no numbered site exists.
            int nextSite = 1;
            
            string appPoolName = null;
            // The pool is created before the site, so if a later step throws, the pool stays
            // behind.
            if (UseApplicationPool)
            {
                appPoolName = this.ApplicationPoolCreate(aUserIdentity);
            }
            using (DirectoryEntry root = RootDirectoryGet())
            {
                int currentSite;
                // Picks one more than the highest numeric web-server id. With sites "1" and "3"
                // plus non-numeric children, nextSite ends at 4; gaps such as "2" are not reused.
                foreach(DirectoryEntry child in root.Children)
                {
                    if (child.SchemaClassName == InstallFrameworkDefs.ADSchemas[ADSchema.asWebServer] && int.TryParse(child.Name, out currentSite) && currentSite >= nextSite)
                    {
                        nextSite = currentSite + 1;  
                    }
                }
                using (DirectoryEntry child = (DirectoryEntry)root.Invoke(InstallFrameworkDefs.ADCommands[ADCommand.acCreate], new object[] { InstallFrameworkDefs.ADSchemas[ADSchema.asWebServer], nextSite }))
                {
                    // Properties are written with the provider's put command and only persisted by
                    // the set-info command that follows.
                    child.Invoke(InstallFrameworkDefs.ADCommands[ADCommand.acPut], new object[] { InstallFrameworkDefs.IISAttributes[IISAttribute.iaServerComment], aServerComment });
                    child.Invoke(InstallFrameworkDefs.ADCommands[ADCommand.acPut], new object[] { InstallFrameworkDefs.IISAttributes[IISAttribute.iaKeyType], InstallFrameworkDefs.ADSchemas[ADSchema.asWebServer] });
                    // Only the first binding is written here; an empty Identities collection
                    // throws at this index.
                    child.Invoke(InstallFrameworkDefs.ADCommands[ADCommand.acPut], new object[] { InstallFrameworkDefs.IISAttributes[IISAttribute.iaServerBindings], aIdentities.Identities[0] });
                    child.Invoke(InstallFrameworkDefs.ADCommands[ADCommand.acPut], new object[] { InstallFrameworkDefs.IISAttributes[IISAttribute.iaServerState], 1 });
                    child.Invoke(InstallFrameworkDefs.ADCommands[ADCommand.acPut], new object[] { InstallFrameworkDefs.IISAttributes[IISAttribute.iaFrontPageWeb], 1 });
                    child.Invoke(InstallFrameworkDefs.ADCommands[ADCommand.acPut], new object[] { InstallFrameworkDefs.IISAttributes[IISAttribute.iaDefaultDoc], aDefaultPages });
                    // Auto-start is turned on only when EnvironmentEx.IsServerOS is true.
                    child.Invoke(InstallFrameworkDefs.ADCommands[ADCommand.acPut], new object[] { InstallFrameworkDefs.IISAttributes[IISAttribute.iaServerAutoStart], EnvironmentEx.IsServerOS ? 1 : 0 });
                    child.Invoke(InstallFrameworkDefs.ADCommands[ADCommand.acPut], new object[] { InstallFrameworkDefs.IISAttributes[IISAttribute.iaConnectionTimeout], 3600 });
                    child.Invoke(InstallFrameworkDefs.ADCommands[ADCommand.acPut], new object[] { InstallFrameworkDefs.IISAttributes[IISAttribute.iaServerSize], 1 });

                    // The site is saved before its ROOT child is added, so the child is created
                    // under an existing parent.
                    child.Invoke(InstallFrameworkDefs.ADCommands[ADCommand.acSetInfo], new object[] { });

                    // The ROOT directory gets its path, read and script access, and high
                    // isolation; later lookups by other methods in this class rely on this ROOT
                    // child.
                    using (DirectoryEntry virtualDirectory = child.Children.Add(ROOT, InstallFrameworkDefs.ADSchemas[ADSchema.asVirtualDirecotry]))
                    {
                        virtualDirectory.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaAppIsolated]][0] = (int)ADAppIsolated.aisHighIsolated;
                        virtualDirectory.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaPath]][0] = aPath;
                        virtualDirectory.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaAccessFlags]][0] = (int)(ADAccessFlags.afRead | ADAccessFlags.afScript);
                        virtualDirectory.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaFrontPageWeb]][0] = 1;

                        // For site 4 the app root becomes "/LM/W3SVC/4/root".
                        virtualDirectory.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaAppRoot]][0] = string.Format("/LM/{0}/{1}/{2}", W3SVC, nextSite, ROOT);
                        // Without a pool (not IIS 7) the root gets a friendly name; with a pool,
                        // only the pool id is set, tying the site to the pool that WebSiteRemove
                        // later deletes.
                        if (string.IsNullOrEmpty(appPoolName))
                        {
                            virtualDirectory.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaAppFriendlyName]][0] = "Default Application";
                        }
                        else
                        {
                            virtualDirectory.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaAppPoolId]][0] = appPoolName;
                        }

                        virtualDirectory.CommitChanges();
                    }

                    child.CommitChanges();
                }

                // Runs the registration tool for this site only, with an argument such as "-sn
                // W3SVC/4/root", and waits up to ASPREG_TIMEOUT.
                ProcessStartInfo aspreg = new ProcessStartInfo(InstallFrameworkDefs.PATH_ASPNET_REGIIS, string.Format("-sn {0}/{1}/{2}", W3SVC, nextSite, ROOT));
                aspreg.WindowStyle = ProcessWindowStyle.Hidden;
                aspreg.WorkingDirectory = InstallFrameworkDefs.PATH_ENVIRONMENT;
                Process p = Process.Start(aspreg);
                p.WaitForExit(ASPREG_TIMEOUT);
            }

            // Extra bindings are applied after the site exists, through WebSiteChange, which
            // rewrites the description and the whole binding list.
            if (aIdentities.Identities.Length > 1)
            {
                WebSiteChange(nextSite.ToString(), aServerComment, aIdentities);
            }
            // Authentication is applied last; a failure there is logged and not rethrown, so the
            // new id is still returned.
            WebSiteAuthenticationSet(nextSite.ToString(), aUseWinAuth);
            return nextSite.ToString();
        }

        /// <summary>
        /// Public method to create a new virtual site.
        /// The new virtual site is automatically suffixed with ´/Root´ and created as an application in IIS.
        /// The virtual site returns default.aspx in default pages.
        /// </summary>
        /// <param name="aServerComment">The description of the website</param>
        /// <param name="aPath">the path to the new virtual site</param>
        /// <param name="aIdentities">Websites identities.</param>
        /// <param name="aUserIdentity">the identity of the user creating the virtual site.</param>
        /// <param name="aUseWinAuth">Use windows authentication.</param>
        /// <returns>the new virtual site id. use this id to use WebSiteXXXX methods</returns>
        public string WebSiteCreate(string aServerComment, string aPath, WebSiteIdentityBC aIdentities, UserIdentity aUserIdentity, bool aUseWinAuth)
        {
            // Same as the full overload, with DEFAULT_PAGES as the default documents.
            return WebSiteCreate(aServerComment, aPath, DEFAULT_PAGES, aIdentities, aUserIdentity, aUseWinAuth);
        }

        /// <summary>
        /// Public method to obtain information about a virtual site.
        /// </summary>
        /// <param name="aServerComment">returns the description of the website</param>
        /// <param name="aPath">returns the path to the virtual site</param>
        /// <param name="aName">the id of the virtual site</param>
        /// <returns>A collection of IIdentity with information about the virtual site</returns>
        public WebSiteIdentityBC WebSiteInfoGet(string aName, out string aServerComment, out string aPath)
        {
            using (DirectoryEntry virtualSite = WebSiteGet(aName))
            {
                // Both out values are assigned before any return below, so callers always receive
                // them unless an exception escapes.
                aServerComment = (string)virtualSite.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaServerComment]].Value;
                object prop = virtualSite.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaServerBindings]].Value;
                StringCollection identitiesStr = new StringCollection();

                using (DirectoryEntry rootDirectory = virtualSite.Children.Find(ROOT, InstallFrameworkDefs.ADSchemas[ADSchema.asVirtualDirecotry]))
                {
                    aPath = (string)rootDirectory.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaPath]].Value;
                }

                WebSiteIdentityBC retValue = new WebSiteIdentityBC();
                // The bindings property can hold several values as an array, one value, or
                // nothing; each case is normalised into identitiesStr, and with no bindings an
                // empty collection is returned.
                if (prop is Object[])
                {
                    foreach (Object o in (Object[])prop)
                    {
                        identitiesStr.Add(o.ToString());
                    }
                }
                else if (prop != null)
                {
                    identitiesStr.Add(prop.ToString());
                }
                else
                {
                    return retValue;
                }

                for (int i = 0, c = identitiesStr.Count; i < c; i++)
                {
                    string name = identitiesStr[i];
                    // Each binding has the form "ip:port:host". The IP is optional dotted digits,
                    // the port is one to five digits and the host is the rest. ":8080:" gives IP
                    // "All unassigned", port 8080 and an empty host header. Strings that do not
                    // match are skipped.
                    System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(name, @"^(?'ipaddress'\d{1,3}(\.\d{1,3}){3})?:(?'port'\d{1,5}):(?'hostheadername'.*)$",
                        System.Text.RegularExpressions.RegexOptions.ExplicitCapture);

                    if (match.Success)
                    {
                        WebSiteIdentityBO entry = (WebSiteIdentityBO)retValue.New();
                        entry.HostHeader = match.Groups["hostheadername"].Value;
                        // The port pattern only limits the digit count, so values above 65535 such
                        // as 99999 still convert.
                        entry.Port = Convert.ToInt32(match.Groups["port"].Value);
                        string t = match.Groups["ipaddress"].Value;
                        entry.IP = string.IsNullOrEmpty(t) ? "All unassigned" : t;
                    }
                }

                return retValue;
            }
        }

        /// <summary>
        /// Public method to obtain the path of a virtual site.
        /// </summary>
        /// <param name="aSiteID">the id of the virtual site</param>
        /// <returns>the path</returns>
        public string WebSitePathGet(string aSiteID)
        {
            // Resolves the site id to its entry, then delegates to the DirectoryEntry overload,
            // which returns string.Empty on failure.
            return this.WebSitePathGet(this.WebSiteGet(aSiteID));
        }

        /// <summary>
        /// Public method to obtain the authentication flags of a virtual site.
        /// </summary>
        /// <param name="aSiteID">the id of the virtual site</param>
        /// <returns>the authentication flags</returns>
        public IISAuthFlags WebSiteAuthenticationGet(string aSiteID)
        {
            return this.WebSiteAuthenticationGet(this.WebSiteGet(aSiteID));
        }

        /// <summary>
        /// Public method to obtain the authentication flags of a virtual site.
        /// </summary>
        /// <param name="aSite">the virtual site</param>
        /// <returns>the authentication flags</returns>
        public IISAuthFlags WebSiteAuthenticationGet(DirectoryEntry aSite)
        {
            // Reads the auth flags from the site's ROOT virtual directory; any failure, including
            // a missing ROOT, is logged as a warning and gives flags 0.
            try
            {
                using (DirectoryEntry rootDirectory = aSite.Children.Find(ROOT, InstallFrameworkDefs.ADSchemas[ADSchema.asVirtualDirecotry]))
                {
                    return (IISAuthFlags)(rootDirectory.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaAuthFlags]].Value);
                }
            }
            catch(Exception ex)
            {
                Log.Tracer.Write(System.Diagnostics.TraceLevel.Warning, "IISManager.WebSitePathGet.catch.1", "Cannot find website path", ex);
                return (IISAuthFlags)0;
            }
        }

        /// <summary>
        /// Public method to set the authentication of a virtual site.
        /// </summary>
        /// <param name="aSiteID">the id of the virtual site</param>
        /// <param name="aUseWinAuth">Use windows authentication.</param>
        public void WebSiteAuthenticationSet(string aSiteID, bool aUseWinAuth)
        {
            // Resolves the id and applies the same flag change as the private overload, inside a
            // using so the site entry is released.
            using (DirectoryEntry virtualSite = WebSiteGet(aSiteID))
            {
                this.WebSiteAuthenticationSet(virtualSite, aUseWinAuth);
            }
        }
        /// <summary>
        /// Public method to obtain the path of a virtual site.
        /// </summary>
        /// <param name="aSite">the virtual site</param>
        /// <returns>the path</returns>
        public string WebSitePathGet(DirectoryEntry aSite)
        {
            // Returns the ROOT directory's path after StringUtils.DirectoryPathRefine, so it
            // compares equal to other refined paths. On any failure it logs a warning and returns
            // string.Empty, which WebSitesFind and InstalledWebSitesGet rely on to get through
            // non-site children.
            try
            {
                using (DirectoryEntry rootDirectory = aSite.Children.Find(ROOT, InstallFrameworkDefs.ADSchemas[ADSchema.asVirtualDirecotry]))
                {
                    string retValue = (string)rootDirectory.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaPath]].Value;
                    return StringUtils.DirectoryPathRefine(retValue);
                }
            }
            catch(Exception ex)
            {
                Log.Tracer.Write(System.Diagnostics.TraceLevel.Warning, "IISManager.WebSitePathGet.catch.1", "Cannot find website path", ex);
                return string.Empty;
            }
        }
        /// <summary>
        /// Public method to remove a virtual site.
        /// </summary>
        /// <param name="aSiteID">the id of the virtual site that will be removed</param>
        public bool WebSiteRemove(string aSiteID)
        {
            // Read before deletion because the ROOT directory holding the pool id is gone once the
            // site is deleted.
            string appPoolId = null;

            try
            {
                if (UseApplicationPool)
                {
                    using (DirectoryEntry virtualSite = WebSiteGet(aSiteID))
                    {
                        DirectoryEntry virtualDirectory = new DirectoryEntry(string.Format("{0}\\{1}", virtualSite.Path, ROOT));

                        appPoolId = (string)virtualDirectory.InvokeGet(InstallFrameworkDefs.IISAttributes[IISAttribute.iaAppPoolId]);
                    }
                }

                using (DirectoryEntry root = RootDirectoryGet())
                {
                    // The site is deleted through the root's delete command with the web-server
                    // schema; failure returns false before any pool removal is tried.
                    root.Invoke(InstallFrameworkDefs.ADCommands[ADCommand.acDelete], new object[] { InstallFrameworkDefs.ADSchemas[ADSchema.asWebServer], aSiteID });
                }
            }
            catch(Exception e)
            {
                Log.Tracer.Write(InstallApplication.ErrorLevel, "IISManager.WebSiteRemove.catch.1", string.Format("Failed to remove website '{0}'", aSiteID), e);
                return false;
            }
            try
            {
                // ApplicationPoolRemove deletes only pools named with APP_POOL_DEFAULT_NAME, so a
                // site on another pool leaves that pool in place and the method still returns
                // true.
                if (UseApplicationPool && !string.IsNullOrEmpty(appPoolId))
                    ApplicationPoolRemove(appPoolId);
            }
            catch(Exception e)
            {
                Log.Tracer.Write(InstallApplication.ErrorLevel, "IISManager.WebSiteRemove.catch.0", string.Format("Failed to remove application for website '{0}'", aSiteID), e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Public method to find the virtual sites located at a path.
        /// </summary>
        /// <param name="aPath">the path of the virtual sites to find</param>
        /// <returns>the ids and descriptions of the virtual sites found</returns>
        public StringDictionary WebSitesFind(string aPath)
        {
            // Keys are site ids and values are their descriptions, for every web-server child
            // whose refined path equals the refined aPath.
            StringDictionary sds = new StringDictionary();
            using (DirectoryEntry root = RootDirectoryGet())
            {
                foreach (DirectoryEntry child in root.Children)
                {
                    // The schema check comes first, so non-site children never reach
                    // WebSitePathGet; the path comparison is exact and case-sensitive after
                    // refining both sides.
                    if (child.SchemaClassName == InstallFrameworkDefs.ADSchemas[ADSchema.asWebServer] && this.WebSitePathGet(child) == StringUtils.DirectoryPathRefine(aPath))
                    {
                        sds.Add(child.Name, child.Properties[InstallFrameworkDefs.IISAttributes[IISAttribute.iaServerComment]].Value as string);
                    }
                }
            }
            return sds;
        }

        /// <summary>
        /// Public method to obtain the framework version used for a virtual site
        /// </summary>
        /// <param name="aPath">the path of the website (value returned by WebSitePathGet)</param>
        /// <returns>the framework version used by the virtual site</returns>
        public string WebSiteVersionGet(string aPath, string aIDFile)
        {
            // aIDFile is appended directly to the refined path, so the two must join into a file
            // path as they stand. A missing file gives null, which InstalledWebSitesGet treats as
            // a skipped site.
            string installedVersionFile = string.Format("{0}{1}", StringUtils.DirectoryPathRefine(aPath), aIDFile);

            if (File.Exists(installedVersionFile))
                return SystemUtils.FileToString(installedVersionFile);

            return null;
        }

        /// <summary>
        /// Finds the pool named in the site's ROOT directory and returns that pool's WAM user name.
        /// It returns string.Empty when no pool matches by exact name, or logs a warning and
        /// returns string.Empty on any error.
        /// </summary>
        public string WebSiteWUserGet(string aSiteID)
        {
            try
            {
                string appPoolName;

                using (DirectoryEntry webSite = WebSiteGet(aSiteID))
                {
                    DirectoryEntry virtualPath = new DirectoryEntry(string.Format("{0}\\{1}", webSite.Path, ROOT));

                    appPoolName = (string)virtualPath.InvokeGet(InstallFrameworkDefs.IISAttributes[IISAttribute.iaAppPoolId]);
                }

                using (DirectoryEntry appPools = AppPoolsGet())
                {
                    foreach (DirectoryEntry appPool in appPools.Children)
                    {
                        if (appPool.Name == appPoolName)
                        {
                            return (string)appPool.InvokeGet(InstallFrameworkDefs.IISAttributes[IISAttribute.iaWAMUserName]);
                        }
                    }
                }
                return string.Empty;
            }
            catch (Exception e)
            {
                Log.Tracer.Write(TraceLevel.Warning, "IISManager.WebSiteWUserGet", e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Always returns the same instance, created at type initialisation for 127.0.0.1.
        /// </summary>
        public static IISManager InstanceLocal { get { return _InstanceLocal; } }

        #endregion
    }
}
