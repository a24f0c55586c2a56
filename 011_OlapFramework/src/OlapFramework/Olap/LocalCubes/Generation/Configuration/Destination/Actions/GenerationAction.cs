/*
 * Builds a local cube file for a destination server item, then publishes that file through the
 * file cache. ExecuteImplementation points the item at a new temporary .cub path and binds its
 * source server to the context's AMO server. Unless the item is writeback-only, it validates the
 * item, then creates the cube. After a successful run, WebPostExecute either compresses the file
 * into the cache or downloads the cached file into a new cache entry.
 */
using System;
using System.Net;
using FrameworkBase.Utils;
using FrameworkBase.Utils.Archivers;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.LocalCubes.Generation.Validation;
using OlapFramework.Utils.Download;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Actions
{
	[Serializable]
	public class GenerationAction : ActionBase
	{
		private ASAccessInfo _AccessInfoForGeneration = null;

		private string _LCPath;
		private readonly DestinationServerItem _LCServer;
		private string _LCUrl;
		private ValidationReport _Report;
		
		public GenerationAction(DestinationServerItem aLCServer, ASAccessInfo aAccessInfo)
			: base(aLCServer.SourceServer.ServerName, aLCServer.SourceServer.ServerVersion)
		{
			_LCServer = aLCServer;
			_AccessInfoForGeneration = aAccessInfo;
		}		
		
		public GenerationAction(DestinationServerItem aLCServer)
			: base(aLCServer.SourceServer.ServerName, aLCServer.SourceServer.ServerVersion)
		{
			_LCServer = aLCServer;
		}

		protected override void ExecuteImplementation(OlapExecutionContext aContext)
		{
			DestinationServerItem lcServer = _LCServer;
			string path;

			// The shared item's ServerName is overwritten with this temp path. Any file already at
			// that path is deleted, so Create writes a new file.
			_LCPath = path = FileTemp.Get("lc", "cub");

			lcServer.ServerName = path;
			if (System.IO.File.Exists(_LCServer.ServerName))
			{
			    System.IO.File.Delete(_LCServer.ServerName);
			}
			_LCServer.SourceServer.Server = aContext.AMOServer;
			if (!_LCServer.WritebackOnly)
			{
				var validationArgs = new ValidationArgs(null);
			    ((IValidatable)_LCServer).Validate(validationArgs);
			    _Report = validationArgs.Report;
                // A failed validation returns before Create is called. The report can still be
                // read through Report.
                if (!validationArgs.Report.Status) return;
			}
			// With no access info, as in the one-argument constructor, roles and effective user
			// are passed as null.
			_LCServer.Create(
                new CreationParameter
                {
                    SecurityRoles = _AccessInfoForGeneration == null ? null : _AccessInfoForGeneration.Roles,
                    EffectiveUserName = _AccessInfoForGeneration == null ? null : _AccessInfoForGeneration.EffectiveUserName
                });
		}

		public override void WebPostExecute()
		{
			base.WebPostExecute();
			if(Status != ActionStatus.asSuccessed) return;

			// With no URL yet, the local cube is zipped into a new cache file at level 6. LCPath
			// is then cleared, so it reads null afterwards.
			if (String.IsNullOrEmpty(_LCUrl))
			{
				string lcPath;
				FileCache.Instance.FilenameGenerate(out lcPath, out _LCUrl);
				ZipUtils.FileCompress(_LCPath, lcPath, ZipCompressionLevel.Level6);
				_LCPath = null;
			}
			else
			{
				string localPath;
				string localUrl;
				FileCache.Instance.FilenameGenerate(out localPath, out localUrl);
				long total; 
				long written;
				FileDownloader.IntoStreamDownload(
                    FileCache.UrlBuild(_LCUrl), 0, localPath, null, null, out total, out written);
				// If the bytes written differ from the reported total, a WebException is raised
				// and the URL is not replaced.
				if (total != written)
				{
					throw new WebException(String.Format("Download file failed. Was read {0} bytes of {1} bytes result.", written, total));
				}
				_LCUrl = localUrl;
			}
		}

		public override void WebPreExecute()
		{
			base.WebPreExecute();
		}

		public string LCPath
		{
			get { return _LCPath; }
		}
		
		public string LCUrl
		{
			get
            {
                // When UrlBuilder is set, it rewrites the stored URL on every read.
                return UrlBuilder == null ? _LCUrl : UrlBuilder(_LCUrl);
            }
		}

		public ValidationReport Report
		{
			get { return _Report; }
		}
	}
}
