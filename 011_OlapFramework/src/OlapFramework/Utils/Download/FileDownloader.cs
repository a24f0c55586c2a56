/*
 * Downloads a URL into a local file in 64 KB chunks, calling a progress callback and stopping
 * early once a cancel handle is signaled. Credentials come from
 * SoapHttpClientProtocolEx.Credential when it is set, otherwise from the default network
 * credentials. The short overload forwards to the full one and drops the content length.
 */
using System;
using System.Net;
using System.IO;
using System.Threading;
using FrameworkBase.Utils;

namespace OlapFramework.Utils.Download
{
    public class FileDownloader
    {
        public FileDownloader() { }

        /// <summary>
        /// Forwards to the full overload and discards the reported content length.
        /// </summary>
        public static void IntoStreamDownload(string aUrl, long aExpectedLength, string aFileToDownloadInto, EventHandlerDownloadProgressChanged aProgressCallback, System.Threading.WaitHandle aCancelEvent, out long aReadLength)
        {
            long lContextLength;
            IntoStreamDownload(aUrl, aExpectedLength, aFileToDownloadInto, aProgressCallback, aCancelEvent, out lContextLength, out aReadLength);
        }

        /// <summary>
        /// A positive expected length must equal the response ContentLength, or a WebException is
        /// thrown before the file is created; zero or less skips the check, so expecting 1000 bytes
        /// against a reported 900 throws. The target file is created or truncated, and the callback
        /// first receives (0, total), then the running byte count after each chunk.
        /// </summary>
        public static void IntoStreamDownload(string aUrl, long aExpectedLength, string aFileToDownloadInto, EventHandlerDownloadProgressChanged aProgressCallback, System.Threading.WaitHandle aCancelEvent, out long aContentLength, out long aReadLength)
        {
            WebRequest lRequest = WebRequest.Create(new Uri(aUrl));

            if (SoapHttpClientProtocolEx.Credential != null) lRequest.Credentials = SoapHttpClientProtocolEx.Credential;
            else lRequest.Credentials = CredentialCache.DefaultNetworkCredentials;

            WebResponse lRespone = null;
            try
            {
                lRespone = lRequest.GetResponse();
                // Both out values are set only after a response arrives; if GetResponse throws,
                // the caller receives the exception instead.
                aReadLength = 0;
                aContentLength = lRespone.ContentLength;
                if (aExpectedLength > 0 && aExpectedLength != aContentLength) throw new WebException(ResourceUtils.StringFormat(typeof(OlapFrameworkDefs).Assembly, "WebException_MSG_DownloadFailed_Size", aExpectedLength, aContentLength));

                Stream inStream = null;
                FileStream outStream = null;
                try
                {
                    inStream = lRespone.GetResponseStream();
                    outStream = new FileStream(aFileToDownloadInto, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);

                    if (aProgressCallback != null) aProgressCallback(0, aContentLength);

                    int readLength;
                    byte[] nextBuffer = new byte[65536]; //64kb
                    while ((readLength = inStream.Read(nextBuffer, 0, nextBuffer.Length)) > 0)
                    {
                        outStream.Write(nextBuffer, 0, readLength);
                        aReadLength = aReadLength + readLength;
                        if (aProgressCallback != null) aProgressCallback(aReadLength, aContentLength);
                        // WaitOne with a zero timeout only polls the handle. On cancel the request
                        // is aborted and the loop ends, leaving a partial file and the number of
                        // bytes written so far in aReadLength.
                        if (aCancelEvent != null && aCancelEvent.WaitOne(0, false))
                        {
                            lRequest.Abort();
                            break;
                        }
                    }
                }
                catch (ThreadAbortException) { lRequest.Abort(); throw; }
                finally
                {
                    if (inStream != null) inStream.Close();
                    if (outStream != null) outStream.Close();
                }
            }
            finally
            {
                // The response is closed in the outer finally, so it is released even when the
                // size check throws or the thread is aborted.
                if (lRespone != null)
                {
                    lRespone.Close();
                    ((IDisposable)lRespone).Dispose();
                }
            }
        }        
    }
}
