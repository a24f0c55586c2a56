/*
 * Serves installer packages as file downloads from an ASP.NET page. OnInit reads the "subject"
 * query value and, for the installer subject, FullInstall reads "version" and "type", looks up the
 * file path through UpdatesManager.InstallersTable and streams the file to the response as a zip
 * attachment. Any other subject leaves the page to render normally.
 */
using System;
using System.IO;
using System.Threading;
using System.Web.UI;
using BATDesktopServiceFramework.Utils;
using FrameworkBase.Exceptions;
using FrameworkBase.Log;
using FrameworkBase.Utils;

namespace BATDesktopServiceFramework
{
    /// <summary>
    /// Download type subject
    /// </summary>
    public enum DownloadSubject
    {
        /// <summary>
        /// Installer download
        /// </summary>
        dsInstall = 1
    }
}

namespace BATDesktopServiceFramework.Web.Pages
{
    public abstract class DownloadPageBase : Page
    {
        protected DownloadPageBase() : base() { }
        
        /// <summary>
        /// Returns null when the version is not in the installers table, or when that version has
        /// no entry for the requested installation type; otherwise returns the stored path.
        /// </summary>
        private static String GetInstallationPath(Version aVersion, BATDesktopServiceFramework.InstallationType aType)
        {
            if (!UpdatesManager.InstallersTable.Contains(aVersion))
                return null;
            ApplicationUpdates psTable = UpdatesManager.InstallersTable;
            UpdateVersionInfo syUpdateInfo = psTable[aVersion];
            if (!syUpdateInfo.ContainsInstallationType(aType))
                return null;
            return (syUpdateInfo[aType]).Path;
        }
        private void FullInstall()
        {
            try
            {
                Version vVersion = new Version(Request.QueryString["version"]);
                String path = GetInstallationPath(vVersion, (BATDesktopServiceFramework.InstallationType)Int32.Parse(Request.QueryString["type"]));
                // Response.End stops the request here by raising ThreadAbortException, so nothing
                // is written when no path was found.
                if (String.IsNullOrEmpty(path))
                    Response.End();
                Response.Clear();
                Response.ContentType = "application/x-zip-compressed";
                Response.AddHeader("Content-disposition", "attachment; filename=" + Path.GetFileName(path));
                SystemUtils.FileToStreamCopy(path, Response.OutputStream);
                Response.End();
            }
            catch (ThreadAbortException) { }
            catch (Exception ex)
            {
                ExceptionFramework sfe = new ExceptionFramework("Cannot download file", ex);
                Logger.Instance.Write(new LogRecord("DownloadPageBase.InstallerDownload", LogLevel.Error, sfe.Message, sfe));
                throw sfe;
            }

        }
        protected override void OnInit(EventArgs aEventArgs)
        {
            base.OnInit(aEventArgs);
            int dsValue;
            // A subject that is missing or not an integer is ignored, and a value with no matching
            // case falls through the switch.
            if (Int32.TryParse(Request.QueryString["subject"], out dsValue))
            {
                DownloadSubject dsType = (DownloadSubject)dsValue;
                switch (dsType)
                {
                    case DownloadSubject.dsInstall:
                        FullInstall();
                        break;
                }
            }
        }
        
    }
}
