/*
 * Keeps the table of published installers in memory and in an XML file. The static constructor
 * loads the file named by UpdatesListFile and watches it, so later edits reload the table.
 * LastUpdatesFind answers version queries against the table. UpdateSave stores an installer file
 * and records it in the table. Startup failures are logged and leave the table unloaded.
 */
using System;
using System.Text;
using System.IO;
using System.Configuration;
using System.Xml.Serialization;
using System.Xml;
using System.Collections.Specialized;
using FrameworkBase.Log;
using FrameworkBase.Utils;

namespace BATDesktopServiceFramework.Utils
{
	public static partial class UpdatesManager
	{
		#region Private
		private static ApplicationUpdates _InstallersTAble;
		#endregion

        #region Ctor
        /// <summary>
        /// Runs once, before UpdatesManager is first used. The watcher is created only after the
        /// first load succeeds, so a bad file at startup means no automatic reloads.
        /// </summary>
        static UpdatesManager()
        {
            try
            {
                NameValueCollection settings = ConfigurationSettings.AppSettings;
                string updatesFile = settings[@"UpdatesListFile"];
                ProcessUpdatesFile(updatesFile);

                string updatesFileDir = Path.GetDirectoryName(updatesFile);
                string updatesFileName = Path.GetFileName(updatesFile);

                FileSystemWatcher fsw = new FileSystemWatcher(updatesFileDir, updatesFileName);
                fsw.Changed += OnUpdatesFileChanged;
                fsw.EnableRaisingEvents = true;
            }
            catch (Exception ex)
            {
                Logger.Instance.Write(new LogRecord(@"UpdatesManager.Constr", LogLevel.Stop, @"Updates File InValid", ex));
            }
        }
        #endregion

        private static void ProcessUpdatesFile(string aUpdatesFile)
		{
            // A null or empty path leaves the current table untouched, while a missing file
            // produces an empty table.
            if (string.IsNullOrEmpty(aUpdatesFile) == false)
            {
                if (File.Exists(aUpdatesFile) == true)
                {
                    using (StreamReader sr = new StreamReader(aUpdatesFile, Encoding.UTF8))
                    {
                        using (XmlTextReader xreader = new XmlTextReader(sr))
                        {
                            xreader.XmlResolver = null;
                            _InstallersTAble = (ApplicationUpdates)new XmlSerializer(typeof(ApplicationUpdates)).Deserialize(xreader);
                        }
                    }
                }
                else
                {
                    _InstallersTAble = new ApplicationUpdates();
                }
            }
        }

        private static void OnUpdatesFileChanged(object aSender, FileSystemEventArgs aArgs)
		{
			ProcessUpdatesFile(aArgs.FullPath);
		}

		public static ApplicationUpdates InstallersTable
		{
			get
			{
				return _InstallersTAble;
			}
		}

		public static void LastUpdatesFind(Version aVersion, out Version aLastMinor, out Version aLastMajor)
		{
			aLastMinor = aLastMajor = aVersion;

			if (InstallersTable != null)
			{
				foreach (UpdateVersionInfo item in InstallersTable.Updates)
				{
					foreach (UpdatePackageInfo packageInfo in item.Updates)
					{
						if (packageInfo.InstallType == InstallationType.Light)
						{
							if (item.Version > aLastMajor && item.Version.Major > aLastMajor.Major && item.Version.Build == aVersion.Build)
							{
								aLastMajor = item.Version;
							}
							else if (item.Version.Major == aLastMinor.Major && item.Version > aLastMinor && item.Version.Build == aVersion.Build)
							{
								aLastMinor = item.Version;
							}
							// Each version is judged once, at its first Light package.
							break;
						}
					}
				}
			}
		}

		public static void UpdateSave(Version aVersion, InstallationType aInstallationType, byte[] aInstallationPackage)
		{
			string updatesDir = ConfigurationSettings.AppSettings["UpdatesFolder"];
			string path = PathEx.Combine(new string[] { updatesDir, aVersion.ToString(), aInstallationType.ToString() });
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			string installerFileName = PathEx.Combine(new string[] { path, ConfigurationSettings.AppSettings["InstallerFileName"] });
			File.WriteAllBytes(installerFileName, aInstallationPackage);
			UpdateVersionInfo verInfo;
			if (!InstallersTable.Contains(aVersion))
			{
				verInfo = new UpdateVersionInfo();
				verInfo.Version = aVersion;
				InstallersTable.Updates.Add(verInfo);
			}
			else
			{
				verInfo = InstallersTable[aVersion];
			}
			if (!verInfo.ContainsInstallationType(aInstallationType))
			{
				UpdatePackageInfo upInfo = new UpdatePackageInfo();
				upInfo.InstallType = aInstallationType;
				upInfo.Path = installerFileName;
				verInfo.Updates.Add(upInfo);
			}
			else
			{
				verInfo[aInstallationType].Path = installerFileName;
			}
			UpdatesSave();
		}
	}
}
