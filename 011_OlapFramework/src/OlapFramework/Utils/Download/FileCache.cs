/*
 * Binds a "fileCache" configuration section and serves it as a shared instance that hands out
 * paired physical and web names for generated zip files, copies such files into a stream, and
 * removes old ones. Instance loads the section through ConfigMapBase, and PostDeserialize then
 * resolves the configured directory and URL against the current web request, so loading needs
 * HttpContext.Current. Each load also registers an hourly thread-pool callback that deletes zip
 * files older than a day from the current instance's directory. Name generation, file lookup and
 * cleanup all rely on the same directory, the backslash separator and the ".zip" suffix.
 */
using System;
using System.IO;
using System.Threading;
using System.Configuration;
using System.Web;
using FrameworkBase.Utils;
using FrameworkBase.Config;

namespace OlapFramework.Utils.Download
{
    public class FileCache : ConfigMapBase
	{
		#region Constants
		/// <summary>
		/// Measured in minutes (24 × 60) because UnusedFilesDelete compares it with
		/// TimeSpan.TotalMinutes.
		/// </summary>
		private const int ONE_DAY = 1440;

		private const string	
			P_physicalDir = "physicalDir",
			P_requestURL = "requestURL";

		public const string SECTION_NAME = "fileCache";
		#endregion Constants
	  
		#region Variables
		/// <summary>
		/// Resolved values set in PostDeserialize; the raw configuration text may still hold
		/// %PHYSICAL_DIR%, and _requestURL keeps %GUID% until FilenameGenerate fills it in.
		/// </summary>
		private string		_physicalDir;
		private string		_requestURL;
		#endregion Variables

		#region Construct
		public FileCache()
		{
			
		}
		#endregion Construct

		#region Static Instance
        /// <summary>
        /// Read by Instance and by the cleanup callback; Clear sets it to null so the next Instance
        /// read loads the section again.
        /// </summary>
        private static FileCache _Instance = null;
		#endregion Static Instance	

		#region Internal Properites
		[ConfigurationProperty(P_physicalDir, IsRequired = true)]
		public string PhysicalDirConfig 
		{
			get { return (string)this[P_physicalDir]; }
            set { this[P_physicalDir] = value; }
        }

		[ConfigurationProperty(P_requestURL, IsRequired = true)]
		public string RequestUrlConfig 
		{
			get { return (string)this[P_requestURL]; }
			set { this[P_requestURL] = value; }
		}
		#endregion Internal Properites

		#region Thread Logic
		/// <summary>
		/// The static field holds the most recent registration, while the instance field records
		/// the registration made when this instance was loaded so the finalizer can release it.
		/// </summary>
		private static System.Threading.RegisteredWaitHandle _cleanseThread;
		private System.Threading.RegisteredWaitHandle _ownCleanseThread;

		/// <summary>
		/// Unregister is given no wait handle to signal when the registration ends, and its result
		/// is not used.
		/// </summary>
		~FileCache()
		{
            System.Threading.RegisteredWaitHandle lCleanseThread1 = _ownCleanseThread;
            if (lCleanseThread1 != null)
            {
                bool ok = lCleanseThread1.Unregister(null);
            }
        }
		#endregion Thread Logic

		#region ConfigMapBase overrides
		#region PostSerialize
		/// <summary>
		/// When post-deserialize actions are disabled, both resolved fields stay null. For an
		/// application path "C:\App\", the trailing backslash is dropped to "C:\App"; an empty
		/// physicalDir becomes "C:\App\FileCache", and "%PHYSICAL_DIR%\Files" becomes
		/// "C:\App\Files". An empty requestURL falls back to the application path.
		/// </summary>
		protected override void PostDeserialize()
		{
			base.PostDeserialize();

			if (!FrameworkBase.Config.ConfigMapBase.AllowPostDeserializeActions) return;

			string lPhysicalDir = HttpContext.Current.Request.PhysicalApplicationPath;
            string lPhysicalDir2 = lPhysicalDir;
            if (lPhysicalDir2.EndsWith(@"\")) lPhysicalDir2 = lPhysicalDir2.Substring(0, lPhysicalDir2.Length - 1);

            _physicalDir = this.PhysicalDirConfig;
			if (string.IsNullOrEmpty(_physicalDir)) _physicalDir = lPhysicalDir2 + @"\FileCache";
			_physicalDir = _physicalDir.Replace("%PHYSICAL_DIR%", lPhysicalDir2);

			_requestURL = this.RequestUrlConfig;
            if (string.IsNullOrEmpty(_requestURL)) _requestURL = FrameworkBase.Utils.WebUtils.ApplicationPathGet(HttpContext.Current);			
		}
		#endregion PostSerialize
		#endregion ConfigMapBase overrides
        
        #region Public Methods
        public static void Clear()
        {
            _Instance = null;
        }

		#region Filename Generation
        /// <summary>
        /// One new Guid per call names both the physical file "&lt;dir&gt;\&lt;guid&gt;.zip" and
        /// the web URL where %GUID% is replaced, so a guid taken from the URL can be handed back to
        /// FileToStreamDump.
        /// </summary>
        public void FilenameGenerate(out string aFilenamePhysical, out string aFilenameWeb) 
		{
			FilenameGenerate(Guid.NewGuid().ToString(), out aFilenamePhysical, out aFilenameWeb);
		}

		private void FilenameGenerate(string aID, out string aFilenamePhysical, out string aFilenameWeb)
		{
			aFilenamePhysical = FilenamePhysicalGet(aID);
			aFilenameWeb = _requestURL.Replace("%GUID%", aID);
		}

		/// <summary>
		/// The ".zip" suffix must match the "*.zip" pattern in UnusedFilesDelete, or generated
		/// files would never be removed.
		/// </summary>
		private string FilenamePhysicalGet(string aGuid)
		{
            System.Text.StringBuilder lFilenamePhysical = new System.Text.StringBuilder(this._physicalDir);
            lFilenamePhysical.Append(@"\");
            lFilenamePhysical.Append(aGuid);
			lFilenamePhysical.Append(".zip");
			return lFilenamePhysical.ToString();
		}
		#endregion Filename Generation

		#region Clean Unused files

		/// <summary>
		/// The callback fires every hour because the event it waits on is never set and the
		/// registration is not one-shot. It returns silently when there is no instance or the
		/// directory cannot be listed, and a failed delete only skips that file. A file created 25
		/// hours earlier (1500 minutes &gt; 1440) is deleted.
		/// </summary>
		private static void UnusedFilesDelete(object aState, bool aTimeOut)
		{
            #region Get the Files
            DateTime lNow = DateTime.Now;

            if (_Instance == null) return;

            System.Collections.IEnumerable files;
            try { files = System.IO.Directory.GetFiles(_Instance._physicalDir, "*.zip"); }
            catch { return; }

			foreach (string file in files)
				if ((lNow - System.IO.File.GetCreationTime(file)).TotalMinutes > ONE_DAY)
					try { System.IO.File.Delete(file); }
					catch { }
            #endregion
		}
		#endregion Clean Unused files

		#region DumpFile
		/// <summary>
		/// The path is built from Instance rather than from this object, so it follows whichever
		/// configuration is currently loaded. A null or empty guid or a missing file writes
		/// nothing. Data is copied in 64 KB chunks, and the finally block closes the source before
		/// the optional delete, which also runs if copying threw.
		/// </summary>
		public void FileToStreamDump(Stream aDestinationStream, string aSourceFileGuid, bool aDeleteFile)
		{
			if (aSourceFileGuid == null || aSourceFileGuid.Length == 0) return;

			string lFilenamePhysical = Instance.FilenamePhysicalGet(aSourceFileGuid);
			if (System.IO.File.Exists(lFilenamePhysical))
			{
				FileStream sourceStream = new FileStream(lFilenamePhysical, FileMode.Open, FileAccess.Read, FileShare.Read);
				try
				{
					byte[] nextBuffer = new byte[65536]; //64kb
					int readLength;
					while ((readLength = sourceStream.Read(nextBuffer, 0, nextBuffer.Length)) > 0) aDestinationStream.Write(nextBuffer, 0, readLength);
				}
				finally
				{
					sourceStream.Close();
					if (aDeleteFile) System.IO.File.Delete(lFilenamePhysical);
				}
			}
		}
		#endregion DumpFile

		#endregion Public Methods

		#region Internal Methods

		#region Handling Local links
		/// <summary>
		/// Replaces %WEB_DIR% with the application path of the current request, so it needs
		/// HttpContext.Current.
		/// </summary>
		public static string UrlBuild(string aUrl)
		{
			return aUrl.Replace("%WEB_DIR%", FrameworkBase.Utils.WebUtils.ApplicationPathGet(HttpContext.Current));
		}
		#endregion Handling Local links   
		#endregion Internal Methods

		#region Static Properties	
		/// <summary>
		/// Loads again when nothing is cached or cached instances are disallowed, and each load
		/// registers another hourly cleanup (3,600,000 ms). If the section yields no instance, the
		/// registration still happens but is not recorded on an instance.
		/// </summary>
		public static FileCache Instance
		{
			get 
			{ 
				if (_Instance == null || !FrameworkBase.Config.ConfigMapBase.AllowCachedInstance)
				{
					_Instance = (FileCache)FrameworkBase.Config.ConfigMapBase.InstanceGet(SECTION_NAME);

					//Init Clean Up Task
					_cleanseThread = System.Threading.ThreadPool.RegisterWaitForSingleObject(
                        new ManualResetEvent(false),
                        new WaitOrTimerCallback(UnusedFilesDelete),
                        null,
                        3600000, //1h 
						false
                    );
					if (_Instance != null) _Instance._ownCleanseThread = _cleanseThread;
				}
				return _Instance;
			}
		}
		#endregion Static Properties	
	}
}
