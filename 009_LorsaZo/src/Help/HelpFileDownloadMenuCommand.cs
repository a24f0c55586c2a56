/*
 * Makes sure a help file is current before it is opened from the help menu. HelpFileExistsEnsure
 * runs the base check and, when a remote path is set, Download runs OnDownload on a worker thread
 * through FormUtils.ThreadExecute, while OnDownload_ProgessChanged turns progress reports into a
 * label and a percentage. OnDownload sends the MD5 of the newer local copy with the request and
 * saves the reply to a temporary file. It then moves that file into the application directory,
 * falling back to a per-user directory and then to the temporary file itself, and leaves the
 * chosen path in HelpFileFullName.
 */
using LorsaZo.Log;
using LorsaZo.Windows.Forms;
using FormsFramework.Common.Help;
using FormsFramework.Utils;
using FrameworkBase.Help;
using FrameworkBase.Log;
using FrameworkBase.Utils;
using OlapFramework;
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using OlapFramework.Utils.Download;

namespace LorsaZo.Help
{
	public class HelpFileDownloadMenuCommand : HelpFileMenuCommand
	{
		private readonly string _RemotePath;
		private readonly Control _Window;

		public HelpFileDownloadMenuCommand(string aLocalPath, string aRemotePath, Control aWindow)
			: base(aLocalPath)
		{
			this._RemotePath = aRemotePath;
			this._Window = aWindow;
		}

		/// <summary>
		/// Returns the success flag of ThreadExecute and ignores the worker's result object; a
		/// false return makes HelpFileExistsEnsure cancel the command.
		/// </summary>
		private bool Download()
		{
			object result;
			return FormUtils.ThreadExecute(this._Window, this.OnDownload, this.OnDownload_ProgessChanged, null, true, true, out result);
		}

		/// <summary>
		/// UserState holds the bytes received, then the total bytes. For example, 153600 of 409600
		/// shows as 150 and 400 KB, and a refresh is forced whenever the received count is an exact
		/// multiple of 51200.
		/// </summary>
		private WorkingProgressChangedResult OnDownload_ProgessChanged(ProgressChangedEventArgs e)
		{
			long[] sizes = (long[])e.UserState;
			long downloaded = sizes[0];
			long total = sizes[1];
			return new WorkingProgressChangedResult
			{
				ForceRefresh = (downloaded % 51200L == 0L),
				Label = string.Format(ResourceUtils.StringGet("HelpFileDownloadMenuCommand_DownloadString", typeof(LorsaZoDefs).Assembly), Math.Round((double)downloaded / 1024.0), Math.Round((double)total / 1024.0)),
				ProgressPercentage = e.ProgressPercentage
			};
		}

		private void OnDownload(BackgroundWorkerEx e, DoWorkEventArgs aDoWork)
		{
			// Per-user fallback target under local application data, used when the application
			// directory cannot take the file.
			string recordingDir = PathEx.Combine(new string[]
			{
				Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
				LorsaZoDefs.PRODUCT_GROUP_NAME,
				"2.26.1.0",
				LorsaZoDefs.ProductShortName,
				base.HelpFileLocalName
			});

			// Cleared only when the temporary copy itself becomes the help file, so the finally
			// block must spare both the file and its directory.
			bool deleteTempFile = true;
			string tmpFileDirectory = FileTemp.Get();
			Directory.CreateDirectory(tmpFileDirectory);
			string tmpFileName = PathEx.Combine(new string[] { tmpFileDirectory, Path.GetFileName(base.HelpFileLocalName) });
			try
			{
				string helpFileCrc = string.Empty;
				// Of the two existing copies, the one with the later last-access time becomes
				// current and is hashed; when neither exists, the hash stays empty.
				DateTime inApplication = File.Exists(base.HelpFileInApplicationDir) ? File.GetLastAccessTime(base.HelpFileInApplicationDir) : DateTime.MinValue;
				DateTime inRecordingDir = File.Exists(recordingDir) ? File.GetLastAccessTime(recordingDir) : DateTime.MinValue;
				if (inRecordingDir > inApplication)
				{
					helpFileCrc = SystemUtils.FileToMd5String(base.HelpFileFullName = recordingDir);
				}
				else if (inApplication != DateTime.MinValue)
				{
					helpFileCrc = SystemUtils.FileToMd5String(base.HelpFileFullName = base.HelpFileInApplicationDir);
				}
				// Fills the placeholders of HelpMap.DownloadUrl with the server address ending in
				// exactly one slash, the URL-encoded MD5 and the URL-encoded remote path.
				StringBuilder url = new StringBuilder(HelpMap.DownloadUrl);
				url.Replace("%SITE%/", StringUtils.StringSuffixForce(MideLia.Server, "/"));
				url.Replace("%CRC%", HttpUtility.UrlEncode(helpFileCrc));
				url.Replace("%URL%", HttpUtility.UrlEncode(this._RemotePath));
				try
				{
					long expectedSize;
					long receivedSize;
					FileDownloader.IntoStreamDownload(url.ToString(), 0L, tmpFileName, delegate(long bytesDownload, long totalBytes)
					{
						if (!e.IsCancelling)
						{
							e.ProgressReport((int)Math.Round(100.0 * bytesDownload / totalBytes), new long[]
							{
								bytesDownload,
								totalBytes
							}, true);
						}
					}, null, out receivedSize, out expectedSize);
					// A download that stops short of the expected size is reported as a
					// WebException carrying both sizes.
					if (receivedSize != expectedSize)
					{
						throw new WebException(ResourceUtils.StringFormat(typeof(OlapFrameworkDefs).Assembly, "WebException_MSG_DownloadFailed_Size", new object[] {expectedSize, receivedSize}));
					}
					// When nothing was received, the copy chosen above stays as HelpFileFullName
					// and the temporary file is removed.
					if (receivedSize != 0L)
					{
						try
						{
							// An existing target is deleted first because File.Move fails when the
							// target exists; otherwise the target directory is created if it is
							// missing.
							if (File.Exists(base.HelpFileInApplicationDir))
							{
								File.Delete(base.HelpFileInApplicationDir);
							}
							else if (!Directory.Exists(Path.GetDirectoryName(base.HelpFileInApplicationDir)))
							{
								Directory.CreateDirectory(Path.GetDirectoryName(base.HelpFileInApplicationDir));
							}
							File.Move(tmpFileName, base.HelpFileInApplicationDir);
							base.HelpFileFullName = base.HelpFileInApplicationDir;
						}
						catch (Exception)
						{
							try
							{
								if (File.Exists(recordingDir))
								{
									File.Delete(recordingDir);
								}
								else if (!Directory.Exists(Path.GetDirectoryName(recordingDir)))
								{
									Directory.CreateDirectory(Path.GetDirectoryName(recordingDir));
								}
								File.Move(tmpFileName, recordingDir);
								base.HelpFileFullName = recordingDir;
							}
							catch (Exception moveException)
							{
								AlviRen.Instance.Write(new LogRecord[]
								{
									new LogRecord("HelpFileDownloadMenuCommand_MovingHelpFile", LogLevel.Error, moveException.Message, moveException)
								});
								deleteTempFile = false;
								base.HelpFileFullName = tmpFileName;
							}
						}
					}
				}
				catch (ThreadAbortException)
				{
				}
			}
			finally
			{
				if (deleteTempFile)
				{
					try
					{
						if (File.Exists(tmpFileName))
						{
							File.Delete(tmpFileName);
						}
						if (Directory.Exists(Path.GetDirectoryName(tmpFileName)))
						{
							Directory.Delete(Path.GetDirectoryName(tmpFileName));
						}
					}
					catch (Exception deleteException)
					{
						AlviRen.Instance.Write(new LogRecord[]
						{
							new LogRecord("HelpFileDownloadMenuCommand_DeletingTmpFile", LogLevel.Error, deleteException.Message, deleteException)
						});
					}
				}
			}
		}

		/// <summary>
		/// The base check runs first, then a failed download is ORed in, so a cancel from either
		/// source stands.
		/// </summary>
		protected override void HelpFileExistsEnsure(out bool aCancelExecute)
		{
			base.HelpFileExistsEnsure(out aCancelExecute);
			if (!string.IsNullOrEmpty(this._RemotePath))
			{
				aCancelExecute |= !this.Download();
			}
		}
	}
}
