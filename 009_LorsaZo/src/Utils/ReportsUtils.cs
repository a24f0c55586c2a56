/*
 * Opens report attachments and report URLs for the user. Each file reference is cached under the
 * user's application data folder, in a folder per reference ID. FileReferenceShow reuses the
 * cached copy when its size and write time match. Otherwise it runs
 * FileReferenceShowWorkerFramework on a background worker through FormUtils.ThreadExecute, and
 * FileReferenceShowProgressFramework turns the worker's progress reports into label text. The
 * worker downloads a zip into a temporary folder, unpacks it and moves the file into the cache. It
 * hands back a triplet of path, success flag and exception, which the caller uses to open the
 * file. FileInFolderCombine checks every path built from the file name.
 */
using System;
using FormsFramework.Windows.Forms;
using System.Windows.Forms;
using System.ComponentModel;
using System.Net;
using FormsFramework.Utils;
using System.Diagnostics;
using System.Threading;
using FrameworkBase.Utils;
using AppSetting = LorsaZo.AppSettings;
using FrameworkBase.Log;
using LorsaZo.Log;
using System.IO;
using OlapFramework.Utils.Download;
using FrameworkBase.Utils.Archivers;
using LorsaZo.Business;

namespace LorsaZo.Utils
{
    public static class ReportsUtils
    {
        /// <summary>
        /// Joins a folder and a file name, and throws ArgumentException when the full result lies
        /// outside that folder. The folder is normalized to end in exactly one separator so that a
        /// sibling folder with a longer name cannot match. For example, with folder C:\cache\5 the
        /// prefix is C:\cache\5\, so a name of ..\a.txt (giving C:\cache\a.txt) and a name of
        /// ..\55\a.txt are both rejected. The comparison ignores case.
        /// </summary>
        private static String FileInFolderCombine(String aDirectoryPath, String aFileName)
        {
            String vFilePath = PathEx.Combine(aDirectoryPath, aFileName);
            String vFullDirectory = Path.GetFullPath(aDirectoryPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!Path.GetFullPath(vFilePath).StartsWith(vFullDirectory, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid file name: " + aFileName);
            }
            return vFilePath;
        }

        /// <summary>
        /// Background step; aArg.Argument is the pair of file reference and cache folder passed in
        /// by FileReferenceShow. On success aArg.Result becomes (cache path, true, null). If the
        /// unpacked file cannot be moved into the cache, it becomes (temporary path, false,
        /// exception), and the temporary folder is kept so that file still exists. When FileRead
        /// returns null or empty content, nothing is downloaded and aArg.Result is left unset.
        /// </summary>
        private static void FileReferenceShowWorkerFramework(BackgroundWorkerEx aWorker, DoWorkEventArgs aArg)
        {
            Pair<ReportFileReferenceClass, String> vParam = (Pair<ReportFileReferenceClass, String>)aArg.Argument;
            ReportFileReferenceClass vFileReference = vParam.First;
            String vDirectoryPath = vParam.Second;
            // The path is checked first, so a bad file name fails before any temporary folder is
            // created.
            String vFilePath = FileInFolderCombine(vDirectoryPath, vFileReference.FileName);
            Boolean vDeleteTempFolder = true;

            // The temporary name is used as a folder. It holds both the downloaded zip, named
            // after the file without its extension, and the unpacked file.
            String vTempFile = FileTemp.Get();
            Directory.CreateDirectory(vTempFile);
            String vDownloadPath = PathEx.Combine(vTempFile, Path.GetFileNameWithoutExtension(vFileReference.FileName) + ".zip");
            String vTmpTempFile = FileInFolderCombine(vTempFile, vFileReference.FileName);

            try
            {
                String vContent = ReportFileReferenceClass.FileRead(vFileReference.ID);
                if (!String.IsNullOrEmpty(vContent))
                {
                    try
                    {
                        Int64 vDownloadedBytes;
                        Int64 vTotalBytes;
                        FileDownloader.IntoStreamDownload(
                            vContent,
                            0,
                            vDownloadPath,
                            delegate(Int64 nDownloadedBytes, Int64 nTotalBytes)
                            {
                                // Progress is reported as a rounded percentage plus the two byte
                                // counts, which FileReferenceShowProgressFramework reads back. For
                                // example, 102400 of 300000 bytes gives round(34.13) = 34. Reports
                                // stop once cancellation has begun.
                                if (!aWorker.IsCancelling)
                                {
                                    aWorker.ProgressReport(
                                        (int)Math.Round(((Double)(100 * nDownloadedBytes) / nTotalBytes)),
                                        new Int64[] { nDownloadedBytes, nTotalBytes },
                                        true);
                                }
                            },
                            null,
                            out vDownloadedBytes,
                            out vTotalBytes
                            );

                        // A download counts as complete only when every expected byte arrived and
                        // at least one did. A short or empty download raises a WebException that
                        // carries both sizes.
                        if (vDownloadedBytes == vTotalBytes && vDownloadedBytes != 0)
                        {
                            try
                            {
                                ZipUtils.ToFileDecompress(vDownloadPath, vTmpTempFile);
                                // The write time is set to the reference's FileDate so that
                                // FileReferenceShow's size and date check matches this copy next
                                // time.
                                File.SetLastWriteTime(vTmpTempFile, vFileReference.FileDate);

                                // An older cached copy is removed first because File.Move does not
                                // overwrite. The cache folder is created only when it is missing.
                                if (File.Exists(vFilePath))
                                {
                                    File.Delete(vFilePath);
                                }
                                else if (!Directory.Exists(vDirectoryPath))
                                {
                                    Directory.CreateDirectory(vDirectoryPath);
                                }
                                File.Move(vTmpTempFile, vFilePath);

                                aArg.Result = new Triplet<String, Boolean, Exception>(vFilePath, true, null);
                            }
                            catch (Exception vException)
                            {
                                // Keeping the temporary folder leaves the unpacked file in place,
                                // so the caller can open it from there instead.
                                vDeleteTempFolder = false;
                                aArg.Result = new Triplet<String, Boolean, Exception>(vTmpTempFile, false, vException);
                            }
                        }
                        else
                        {
                            throw new WebException(ResourceUtils.StringFormat(typeof(OlapFramework.OlapFrameworkDefs).Assembly, "WebException_MSG_DownloadFailed_Size", vTotalBytes, vDownloadedBytes));
                        }
                    }
                    catch (ThreadAbortException)
                    {
                        // drop it
                    }
                }
            }
            finally
            {
                // The zip is always removed. The unpacked file and its folder are removed only
                // when the result does not point into them. Directory.Delete is not recursive
                // here, so it fails if anything else remains in the folder. Cleanup failures are
                // only logged as warnings, not thrown.
                try
                {
                    if (File.Exists(vDownloadPath))
                    {
                        File.Delete(vDownloadPath);
                    }

                    if (vDeleteTempFolder)
                    {
                        if (File.Exists(vTmpTempFile))
                        {
                            File.Delete(vTmpTempFile);
                        }
                        if (Directory.Exists(vTempFile))
                        {
                            Directory.Delete(vTempFile);
                        }
                    }
                }
                catch (Exception vException)
                {
                    AlviRen.Instance.Write(new LogRecord("ReportsUtils.FileReferenceShow.Worker", LogLevel.Warning, vException.Message, vException));
                }
            }
        } // ReportsUtils.FileReferenceShowWorkerFramework

        /// <summary>
        /// Turns a progress report from the worker into label text showing rounded kilobytes. For
        /// example, 102400 of 300000 bytes gives 100 and 293. A refresh is forced only when the
        /// downloaded count is an exact multiple of 51200 bytes (50 KB), as 102400 is.
        /// </summary>
        private static WorkingProgressChangedResult FileReferenceShowProgressFramework(ProgressChangedEventArgs aProgressEvent)
        {
            Boolean vForceRefresh = false;
            String vLabel;

            Int64[] vGUServer = (Int64[])aProgressEvent.UserState;
            Int64 vLocalValue = vGUServer[0];
            Int64 vServerValue = vGUServer[1];
            if ((vLocalValue % (1024 * 50)) == 0)
            {
                vForceRefresh = true;
            }
            vLabel = String.Format(ResourceUtils.StringGet("ReportsUtils_DownloadString", typeof(LorsaZo.LorsaZoDefs).Assembly), Math.Round(((Double)vLocalValue) / 1024), Math.Round(((Double)vServerValue) / 1024));
            return new WorkingProgressChangedResult()
            {
                ForceRefresh = vForceRefresh,
                Label = vLabel,
                ProgressPercentage = aProgressEvent.ProgressPercentage
            };
        } // ReportsUtils.FileReferenceShowProgressFramework

        /// <summary>
        /// Opens a report file, downloading it into the cache first when needed. Any exception,
        /// including an invalid file name rejected by FileInFolderCombine, ends in an error message
        /// box instead of propagating.
        /// </summary>
        public static void FileReferenceShow(Control aOwner, ReportFileReferenceClass aFileReference)
        {
            try
            {
                // The cache folder path is built from application data, then the company and
                // product group names, a fixed folder name, FileCache and the reference ID, so
                // each reference gets its own folder.
                String[] vArray = new String[6];

                vArray[0] = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                vArray[1] = LorsaZoDefs.ASSEMBLY_COMPANY;
                vArray[2] = LorsaZoDefs.PRODUCT_GROUP_NAME;
                vArray[3] = "2.26.1.0";
                vArray[4] = "FileCache";
                vArray[5] = aFileReference.ID.ToString();

                String vDirectoryPath = PathEx.Combine(vArray);
                String vFilePath = FileInFolderCombine(vDirectoryPath, aFileReference.FileName);

                if (File.Exists(vFilePath))
                {
                    FileInfo vFileInfo = new FileInfo(vFilePath);
                    // A cached file with matching size and last write time is opened directly. If
                    // either differs, the user is asked whether to replace it, with No as the
                    // default button. Answering No opens the existing copy; Yes falls through to
                    // the download.
                    if ((vFileInfo.Length == aFileReference.FileSize && vFileInfo.LastWriteTime == aFileReference.FileDate) || AdvancedMessageBox.Show(aOwner, ResourceUtils.StringGet("ReportsUtils_FileReference_ReplaceFile", typeof(LorsaZoDefs).Assembly), null, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        Process.Start(vFilePath);
                        return;
                    }
                }

                Object vResult;
                // ThreadExecute runs the worker together with the progress handler. When it
                // returns false, nothing is opened.
                Boolean vWorkResult = FormUtils.ThreadExecute(aOwner,
                    FileReferenceShowWorkerFramework, FileReferenceShowProgressFramework,
                    new Pair<ReportFileReferenceClass, String>(aFileReference, vDirectoryPath),
                    true, true, out vResult);

                if (vWorkResult)
                {
                    Triplet<String, Boolean, Exception> vResultTT = (Triplet<String, Boolean, Exception>)vResult;
                    // If the move into the cache failed, the failure is logged and the user is
                    // warned. The file is still opened, from the temporary path held in First.
                    if (!vResultTT.Second)
                    {
                        String vStrException = ResourceUtils.StringGet("ReportsUtils_FileReference_NoMove", typeof(LorsaZo.LorsaZoDefs).Assembly);
                        AlviRen.Instance.Write(new LogRecord("ReportsUtils.FileReferenceShow", LogLevel.Warning, vStrException, vResultTT.Third));
                        AdvancedMessageBox.Show(aOwner, vStrException, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    Process.Start(vResultTT.First);
                }
            }
            catch (Exception vException)
            {
                AdvancedMessageBox.Show(aOwner, ResourceUtils.StringGet("ReportsUtils_FileReference_Errors", typeof(LorsaZo.LorsaZoDefs).Assembly), null, MessageBoxButtons.OK, MessageBoxIcon.Error, vException.Message);
            }
        } // ReportsUtils.FileReferenceShow

        /// <summary>
        /// Passes the report's Content to Process.Start, which lets the shell open it, for example
        /// a web address in the default browser. Any failure is shown in an error message box.
        /// </summary>
        public static void UrlShow(IWin32Window aOwner, ReportUrlClass aReportUrl)
        {
            try
            {
                Process.Start(aReportUrl.Content);
            }
            catch (Exception vException)
            {
                AdvancedMessageBox.Show(aOwner, ResourceUtils.StringGet("ReportsUtils_UrlShow_Errors", typeof(LorsaZo.LorsaZoDefs).Assembly), null, MessageBoxButtons.OK, MessageBoxIcon.Error, vException.Message);
            }
        } // ReportsUtils.UrlShow
    }
}
