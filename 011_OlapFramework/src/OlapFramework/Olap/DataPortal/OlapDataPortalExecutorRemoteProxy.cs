/*
 * Gives client code the data portal, queue, security and action executor operations by forwarding
 * each one as a SOAP call to a remote web service. The explicit interface methods call the
 * matching public web-service methods, which pack the ticket and parameters into Invoke and then
 * unpack the returned array into the return value, the updated ticket and, for most calls, a
 * remote exception. When the returned error is an ExceptionAuthenticateRequest and a subscriber to
 * EventAuthenticateRequest answers true, the interface method runs again with the ticket the
 * server sent back. ServerUrl, stored without a trailing slash, is the shared state that UrlBuild
 * puts in place of %WEB_DIR% in templates used by result downloads and by returned actions.
 * Getting a result takes two steps: the ResultGet SOAP reply only describes a file, and that file
 * is then fetched from its URL into the local file cache or straight into a caller's stream.
 */
namespace OlapFramework.Olap.DataPortal 
{

  /// <summary>
  /// Executor (WebService proxy).
  /// This provides methods over remote Web Services.
  /// </summary>
  [System.Web.Services.WebServiceBinding (Name="OlapDataPortalServiceSoap", Namespace="OlapDataPortalRemote")]
  public class OlapDataPortalExecutorRemoteProxy : FrameworkBase.Utils.SoapHttpClientProtocolEx, IOlapActionExecutor, IOlapDataPortalExecutor, IOlapQueueExecutor, IOlapSecurityExecutor {


    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="aURL">URL of Web Service.</param>
    /// <param name="aTimeout">Web Service request timeout (in seconds).</param>
    public OlapDataPortalExecutorRemoteProxy (string aURL, int aTimeout): base () {
      // NOTE: aTimeout is expressed in seconds, it has to be converted in milliseconds.
      Timeout = aTimeout * 1000;
      // Url is the SOAP endpoint that every Invoke in this class posts to. The conversion above
      // turns, for example, 30 seconds into 30000 milliseconds, and any timeout above 2147483
      // seconds no longer fits in an int after the multiplication. ServerUrl is not set here, so
      // UrlBuild has nothing to substitute until the internal setter assigns it.
      Url = aURL;
    }


    #region Code added to support IOlapExecutor members


    /// <summary>
    /// Occurs when expired user authentication has been detected.
    /// </summary>
    public event FrameworkBase.EventHandlerAuthenticateRequest EventAuthenticateRequest;


    /// <summary>
    /// Notify event to managed code.
    /// </summary>
    /// <returns></returns>
    private bool EventAuthenticateRequestRaise () {
      // Returns false when nobody has subscribed, so the caller keeps the failed result instead of
      // retrying. With several subscribers, the multicast call returns only the last handler's
      // answer. The wrappers below take true as permission to repeat the same call, and they
      // repeat again each time the new attempt fails the same way and a handler again answers
      // true.
      return EventAuthenticateRequest != null ? EventAuthenticateRequest() : false;
    }


    /// <summary>
    /// Backing field for ServerUrl. It starts as null and only ever holds the value left after the
    /// setter's trailing-slash trim.
    /// </summary>
    string _ServerUrl;


    /// <summary>
    /// Return or set Unity application server URL.
    /// </summary>
    public string ServerUrl {
      get {
        return _ServerUrl;
      }
      internal set {
        _ServerUrl = value;
        if (!string.IsNullOrEmpty (_ServerUrl) && _ServerUrl.EndsWith ("/"))
          _ServerUrl = _ServerUrl.Substring (0, _ServerUrl.Length - 1);
      }
    }


    /// <summary>
    /// Apply current web server URL to a template: %WEB_DIR% is replaced by the server URL.
    /// </summary>
    /// <param name="aTemplateUrl"></param>
    /// <returns></returns>
    string UrlBuild (string aTemplateUrl) {
      return aTemplateUrl.Replace ("%WEB_DIR%", ServerUrl);
    }


    #endregion // Code added to support IOlapExecutor members


    #region Code added to support IOlapDataPortalExecutor members


    /// <summary>
    /// aOlapDataPortal is not sent to the server: only the ticket and the parameter go into the
    /// SOAP call, and aOlapDataPortal is kept just to pass along on a retry. Because aTicket is
    /// passed by reference, the ticket the server returned is already in place when the call
    /// repeats, and the caller ends up with the ticket from the last attempt.
    /// </summary>
    OlapDataPortalResultAncestors IOlapDataPortalExecutor.AncestorsGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterAncestors aParameter, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      OlapDataPortalResultAncestors lResult;

      lResult = AncestorsGet (ref aTicket, aParameter, out aExceptionRemote);
      // Three nested checks must all pass: an error came back, it is an authentication request
      // rather than some other failure, and a subscriber agreed to go on. Any other remote error
      // stays in aExceptionRemote for the caller, together with whatever result came back. A
      // retry's result and exception replace this attempt's completely.
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapDataPortalExecutor) this).AncestorsGet (ref aTicket, aOlapDataPortal, aParameter, out aExceptionRemote);

      // Reached on success, on an error other than an authentication request, or when no handler
      // agreed to retry. In the error cases lResult is whatever the server put in the reply's
      // return slot.
      return lResult;
    }


    /// <summary>
    /// Same retry pattern as AncestorsGet. The reply type is OlapDataPortalResultTable, the same
    /// result type that MetadataDiscover returns.
    /// </summary>
    OlapDataPortalResultTable IOlapDataPortalExecutor.Drillthrough (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterDrillthrough aParameter, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      OlapDataPortalResultTable lResult;

      lResult = Drillthrough (ref aTicket, aParameter, out aExceptionRemote);
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapDataPortalExecutor) this).Drillthrough (ref aTicket, aOlapDataPortal, aParameter, out aExceptionRemote);

      return lResult;
    }


    /// <summary>
    /// Forwards an MDX parameter to the MDXExecute SOAP method and applies the shared
    /// authentication retry. Its result is an OlapDataPortalResultMDDataSet, not the table type
    /// that Drillthrough and MetadataDiscover return.
    /// </summary>
    OlapDataPortalResultMDDataSet IOlapDataPortalExecutor.MDXExecute (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterMDX aParameter, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      OlapDataPortalResultMDDataSet lResult;

      lResult = MDXExecute (ref aTicket, aParameter, out aExceptionRemote);
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapDataPortalExecutor) this).MDXExecute (ref aTicket, aOlapDataPortal, aParameter, out aExceptionRemote);

      return lResult;
    }


    /// <summary>
    /// The wrapper adds nothing but the retry. Each sibling method has its own copy of that check
    /// rather than a shared helper, so a change to the retry rule has to be made in every one of
    /// them.
    /// </summary>
    OlapDataPortalResultTable IOlapDataPortalExecutor.MetadataDiscover (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterMetadata aParameter, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      OlapDataPortalResultTable lResult;

      lResult = MetadataDiscover (ref aTicket, aParameter, out aExceptionRemote);
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapDataPortalExecutor) this).MetadataDiscover (ref aTicket, aOlapDataPortal, aParameter, out aExceptionRemote);

      return lResult;
    }


    /// <summary>
    /// Same forward-and-retry shape, with the test parameter and an OlapDataPortalResultTest reply.
    /// </summary>
    OlapDataPortalResultTest IOlapDataPortalExecutor.Test (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterTest aParameter, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      OlapDataPortalResultTest lResult;

      lResult = Test (ref aTicket, aParameter, out aExceptionRemote);
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapDataPortalExecutor) this).Test (ref aTicket, aOlapDataPortal, aParameter, out aExceptionRemote);

      return lResult;
    }


    /// <summary>
    /// Forwards a cube update and retries on an authentication request. A retry sends the same
    /// update parameter a second time; the wrapper makes no check of what the first attempt did on
    /// the server.
    /// </summary>
    OlapDataPortalResultStatus IOlapDataPortalExecutor.UpdateCube (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterUpdateCube aParameter, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      OlapDataPortalResultStatus lResult;

      lResult = UpdateCube (ref aTicket, aParameter, out aExceptionRemote);
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapDataPortalExecutor) this).UpdateCube (ref aTicket, aOlapDataPortal, aParameter, out aExceptionRemote);

      return lResult;
    }


    #endregion // Code added to support IOlapDataPortalExecutor members


    #region Code added to support IOlapQueueExecutor members


    /// <summary>
    /// Void operations follow the same rule. With no result to return, the outcome reaches the
    /// caller only through aTicket and aExceptionRemote, and a retry simply overwrites both.
    /// </summary>
    void IOlapQueueExecutor.Cancel (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aDataPortal, string aID, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      Cancel (ref aTicket, aID, out aExceptionRemote);
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            ((IOlapQueueExecutor) this).Cancel (ref aTicket, aDataPortal, aID, out aExceptionRemote);
    }


    /// <summary>
    /// Takes only a string ID to identify its target, like Cancel and ResultGet. aOlapDataPortal
    /// again stays local and is passed along only on a retry.
    /// </summary>
    void IOlapQueueExecutor.Ping (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, string aID, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      Ping (ref aTicket, aID, out aExceptionRemote);
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            ((IOlapQueueExecutor) this).Ping (ref aTicket, aOlapDataPortal, aID, out aExceptionRemote);
    }


    /// <summary>
    /// Besides the ID string it returns, the server can replace aRequestInfo, which travels both
    /// ways by reference in the SOAP call.
    /// </summary>
    string IOlapQueueExecutor.Queue (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterPage aParameter, ref OlapRequestInfo aRequestInfo, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      string lResult;

      // Remove the stream since we cannot reference to the caller.
      aParameter.StreamToWriteInto = null;
      // The line above changes the caller's own parameter object, so after this method returns its
      // StreamToWriteInto is null even if the call fails. On a retry the recursive call clears it
      // again, which changes nothing further.
      lResult = Queue (ref aTicket, aParameter, ref aRequestInfo, out aExceptionRemote);
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapQueueExecutor) this).Queue (ref aTicket, aOlapDataPortal, aParameter, ref aRequestInfo, out aExceptionRemote);

      // Returns the string from the reply's return slot. The stream the caller had set on the
      // parameter is not put back.
      return lResult;
    }


    /// <summary>
    /// Fetches a finished result in two stages. A SOAP call first returns an
    /// OlapDataPortalResultDownload that describes the file with a URL template, an expected Size
    /// and a Compressed flag, and the file is then downloaded from the expanded URL. When
    /// aStreamToDownloadInto is null, the bytes go to a new file in the FileCache and the result
    /// records that file. When a stream is given, the bytes go to a temporary file, are unzipped if
    /// needed and copied into that stream. aCancelEvent goes to the downloader in both branches,
    /// aProgressCallback only in the stream branch, and neither is sent to the server.
    /// </summary>
    OlapDataPortalResultDownload IOlapQueueExecutor.ResultGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, string aID, System.IO.Stream aStreamToDownloadInto, OlapFramework.Utils.Download.EventHandlerDownloadProgressChanged aProgressCallback, System.Threading.WaitHandle aCancelEvent, bool aIsMDXStatisticsSaved, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      OlapDataPortalResultDownload result;
      long lSizeDownload;

      // aIsMDXStatisticsSaved is the only option sent to the server here. The download runs only
      // when the reply carries a non-null result, so an error reply without a result goes straight
      // to the authentication check at the end.
      result = ResultGet (ref aTicket, aID, aIsMDXStatisticsSaved, out aExceptionRemote);
      // Notify calling procedure caller and inform to read from the file which stream points to.
      if (aStreamToDownloadInto == null) {
        if (result != null) {
          string lFileCacheFilename;
          string lFileCacheFilenameFull;

          // Yields a short and a full file name. The short one is passed to the downloader, and
          // the full one is stored on the result once the size check passes.
          OlapFramework.Utils.Download.FileCache.Instance.FilenameGenerate (out lFileCacheFilename, out lFileCacheFilenameFull);
          // Don't notify progress, as the returned stream is of a different size.
          OlapFramework.Utils.Download.FileDownloader.IntoStreamDownload (UrlBuild (result.URL), result.Size, lFileCacheFilename, null, aCancelEvent, out lSizeDownload);
          // The reported Size is the only check on the download. If the server said 1048576 bytes
          // and 1000000 arrived, both numbers are formatted into the resource message, the failure
          // is traced, and the WebException propagates without the result being tied to a cache
          // file.
          if (result.Size != lSizeDownload) {
            System.Exception lException;

            // The resource is looked up in the assembly that holds OlapFrameworkDefs, with the
            // expected size and the received size as the two format arguments.
            lException = new System.Net.WebException (FrameworkBase.Utils.ResourceUtils.StringFormat (typeof (OlapFrameworkDefs).Assembly, "WebException_MSG_DownloadFailed_Size2", result.Size, lSizeDownload));
            // The trace entry names the unexpanded result.URL template, not the address the
            // download actually used, and it is written at Info level.
            FrameworkBase.Log.Tracer.Write (System.Diagnostics.TraceLevel.Info, "OlapDataPortalExecutorRemoteProxy.ResultGet", "Error downloading from " + result.URL, lException);
            // The same exception object that was logged is thrown, so the caller sees the size
            // message.
            throw lException;
          }

          // If the process till this point didn't throw any exception, then the proxy knows the downloaded result can be marked as deletable.
          result.CacheFileNameSet (lFileCacheFilenameFull);
        }
      }
      else // Directly download into given stream.
        if (result != null) {
          string lOlapResultFile;
          ICSharpCode.SharpZipLib.Zip.ZipFile lZip = null;
          // Controls the finally block. It stays false on the path where the copy completes, so
          // the temporary download is deleted. The catch block sets it to true, which leaves the
          // file on disk when unzipping or copying fails.
          bool lIsFileDeletionAllowed = false;
          System.IO.Stream lStreamFromFile = null;

          // The download always lands in a temporary file first, so the size check and the
          // optional unzip can run before any byte reaches the caller's stream.
          lOlapResultFile = FrameworkBase.Utils.FileTemp.Get (string.Empty, "zip");
          // Unlike the cache branch, this download reports progress through aProgressCallback.
          // Cancellation works the same way in both branches, through aCancelEvent.
          OlapFramework.Utils.Download.FileDownloader.IntoStreamDownload (UrlBuild (result.URL), result.Size, lOlapResultFile, aProgressCallback, aCancelEvent, out lSizeDownload);
          // A size mismatch is thrown here, before the try block, so the finally cleanup does not
          // run and the temporary file stays where the download left it.
          if (result.Size != lSizeDownload)
            throw new System.Net.WebException (FrameworkBase.Utils.ResourceUtils.StringFormat (typeof (OlapFrameworkDefs).Assembly, "WebException_MSG_DownloadFailed_Size2", result.Size, lSizeDownload));
          // Unzip the file and send it to the stream with no other action.

          try {
            // Decompress, if needed.
            if (result.Compressed) {
              // A compressed result is read as a zip archive whose payload is the entry named
              // Data. Only that entry is read; any other entries in the archive are not touched.
              lZip = new ICSharpCode.SharpZipLib.Zip.ZipFile (lOlapResultFile);
              lStreamFromFile = lZip.GetInputStream (lZip.GetEntry ("Data"));
            }
            else // No compression done, just deliver the response from the Web Service with no more action).
              lStreamFromFile = new System.IO.FileStream (lOlapResultFile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            // Copies the whole unzipped or raw content into the caller's stream. The finally block
            // below closes only the zip and the stream opened here, never aStreamToDownloadInto.
            FrameworkBase.Utils.SystemUtils.StreamCopy (lStreamFromFile, aStreamToDownloadInto);
          }
          catch (System.Exception lException) {
            lIsFileDeletionAllowed = true;
            // A failure while opening the archive, reading the entry or writing to the caller's
            // stream is wrapped in an ExceptionFramework that carries the original exception.
            throw new FrameworkBase.Exceptions.ExceptionFramework ("Error unzipping contents downloaded from the server", lException);
          }
          finally {
            // Cleanup runs on both outcomes. Each close is guarded because either object can still
            // be null if an earlier step threw, and the deletion is guarded by an Exists check as
            // well.
            if (lZip != null)
              lZip.Close ();
            if (lStreamFromFile != null)
              lStreamFromFile.Close ();
            if (!lIsFileDeletionAllowed)
              if (System.IO.File.Exists (lOlapResultFile))
                System.IO.File.Delete (lOlapResultFile);
          }
        }  

      // The authentication check runs only after any download attempt. A retry repeats both the
      // SOAP call and the download, with the same stream, callback and cancel event.
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapQueueExecutor) this).ResultGet (ref aTicket, aOlapDataPortal, aID, aStreamToDownloadInto, aProgressCallback, aCancelEvent, aIsMDXStatisticsSaved, out aExceptionRemote);

      // Returned from both branches. In the stream branch the result still carries its URL and
      // Size, but no cache file is set on it, because the content has already been written into
      // the caller's stream.
      return result;
    }


    #endregion // Code added to support IOlapQueueExecutor members


    #region Code added to support IOlapSecurityExecutor members


    /// <summary>
    /// Two values come back besides the ticket: the bool result and aIsPerspective, both taken from
    /// the reply. On a retry, both are overwritten by the second attempt.
    /// </summary>
    bool IOlapSecurityExecutor.CubeExistCheck (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterCubeCheck aParameter, out bool aIsPerspective, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      bool lResult;

      lResult = CubeExistCheck (ref aTicket, aParameter, out aIsPerspective, out aExceptionRemote);
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapSecurityExecutor) this).CubeExistCheck (ref aTicket, aOlapDataPortal, aParameter, out aIsPerspective, out aExceptionRemote);

      return lResult;
    }


    /// <summary>
    /// Checks several cubes in one round trip and returns a CollectionInfo, the same type that
    /// CubesGet, DatabasesGet, DimensionsGet and HierarchiesGet return.
    /// </summary>
    OlapFramework.Olap.Security.CollectionInfo IOlapSecurityExecutor.CubesExistCheck (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterCubesCheck aParameter, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      OlapFramework.Olap.Security.CollectionInfo lResult;

      lResult = CubesExistCheck (ref aTicket, aParameter, out aExceptionRemote);
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapSecurityExecutor) this).CubesExistCheck (ref aTicket, aOlapDataPortal, aParameter, out aExceptionRemote);

      return lResult;
    }


    /// <summary>
    /// Only the ticket and the cubes parameter reach the server, and a retry sends them again
    /// unchanged.
    /// </summary>
    OlapFramework.Olap.Security.CollectionInfo IOlapSecurityExecutor.CubesGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityCubes aParameter, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      OlapFramework.Olap.Security.CollectionInfo lResult;

      lResult = CubesGet (ref aTicket, aParameter, out aExceptionRemote);
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapSecurityExecutor) this).CubesGet (ref aTicket, aOlapDataPortal, aParameter, out aExceptionRemote);

      return lResult;
    }


    /// <summary>
    /// Same shape as CubesGet, with a databases parameter in place of the cubes one.
    /// </summary>
    OlapFramework.Olap.Security.CollectionInfo IOlapSecurityExecutor.DatabasesGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityDatabases aParameter, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      OlapFramework.Olap.Security.CollectionInfo lResult;

      lResult = DatabasesGet (ref aTicket, aParameter, out aExceptionRemote);
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapSecurityExecutor) this).DatabasesGet (ref aTicket, aOlapDataPortal, aParameter, out aExceptionRemote);

      return lResult;
    }


    /// <summary>
    /// Same shape again. The dimensions parameter is the only input besides the ticket.
    /// </summary>
    OlapFramework.Olap.Security.CollectionInfo IOlapSecurityExecutor.DimensionsGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityDimensions aParameter, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      OlapFramework.Olap.Security.CollectionInfo lResult;

      lResult = DimensionsGet (ref aTicket, aParameter, out aExceptionRemote);
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapSecurityExecutor) this).DimensionsGet (ref aTicket, aOlapDataPortal, aParameter, out aExceptionRemote);

      return lResult;
    }


    /// <summary>
    /// Same forward-and-retry shape for hierarchies. A null CollectionInfo in the reply reaches the
    /// caller as is.
    /// </summary>
    OlapFramework.Olap.Security.CollectionInfo IOlapSecurityExecutor.HierarchiesGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityHierarchies aParameter, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      OlapFramework.Olap.Security.CollectionInfo lResult;

      lResult = HierarchiesGet (ref aTicket, aParameter, out aExceptionRemote);
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapSecurityExecutor) this).HierarchiesGet (ref aTicket, aOlapDataPortal, aParameter, out aExceptionRemote);

      return lResult;
    }


    /// <summary>
    /// Unlike the other security listings, this returns a plain string array, taken from the
    /// reply's return slot as is. A null array from the server reaches the caller unchanged.
    /// </summary>
    string[] IOlapSecurityExecutor.LevelsGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityLevels aParameter, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      string[] lResult;

      lResult = LevelsGet (ref aTicket, aParameter, out aExceptionRemote);
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapSecurityExecutor) this).LevelsGet (ref aTicket, aOlapDataPortal, aParameter, out aExceptionRemote);

      return lResult;
    }


    /// <summary>
    /// A void call whose only outcomes are the updated ticket and the remote exception. It accepts
    /// the base parameter type, and a retry sends the same parameter object again.
    /// </summary>
    void IOlapSecurityExecutor.ProcessesForConnectionClose (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterBase aParameter, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      ProcessesForConnectionClose (ref aTicket, aParameter, out aExceptionRemote);
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            ((IOlapSecurityExecutor) this).ProcessesForConnectionClose (ref aTicket, aOlapDataPortal, aParameter, out aExceptionRemote);
    }


    /// <summary>
    /// Sends an array of role parameters in one call, so a single authentication retry sends the
    /// whole array again.
    /// </summary>
    void IOlapSecurityExecutor.RoleInfoDelete (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityRoles[] aParameters, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      RoleInfoDelete (ref aTicket, aParameters, out aExceptionRemote);
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            ((IOlapSecurityExecutor) this).RoleInfoDelete (ref aTicket, aOlapDataPortal, aParameters, out aExceptionRemote);
    }


    /// <summary>
    /// Returns one RoleInfo for the role-info parameter. RoleInfoSet uses the same parameter type
    /// to write.
    /// </summary>
    OlapFramework.Olap.Security.RoleInfo IOlapSecurityExecutor.RoleInfoGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityRoleInfo aParameter, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      OlapFramework.Olap.Security.RoleInfo lResult;

      lResult = RoleInfoGet (ref aTicket, aParameter, out aExceptionRemote);
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapSecurityExecutor) this).RoleInfoGet (ref aTicket, aOlapDataPortal, aParameter, out aExceptionRemote);

      return lResult;
    }


    /// <summary>
    /// Writes role information with the same parameter type RoleInfoGet reads with. Being void, it
    /// reports failure only through aExceptionRemote.
    /// </summary>
    void IOlapSecurityExecutor.RoleInfoSet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityRoleInfo aParameter, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      RoleInfoSet (ref aTicket, aParameter, out aExceptionRemote);
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            ((IOlapSecurityExecutor) this).RoleInfoSet (ref aTicket, aOlapDataPortal, aParameter, out aExceptionRemote);
    }


    /// <summary>
    /// Takes a single roles parameter and returns a string array. The plural RoleNamesForDeleteGet
    /// below takes an array of the same parameter type and returns a KeyValueCollectionEx instead.
    /// </summary>
    string[] IOlapSecurityExecutor.RoleNameForDeleteGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityRoles aParameter, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      string[] lResult;

      lResult = RoleNameForDeleteGet (ref aTicket, aParameter, out aExceptionRemote);
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapSecurityExecutor) this).RoleNameForDeleteGet (ref aTicket, aOlapDataPortal, aParameter, out aExceptionRemote);

      return lResult;
    }


    /// <summary>
    /// Array counterpart of RoleNameForDeleteGet. All parameters go in one SOAP call, and the reply
    /// is one keyed collection.
    /// </summary>
    FrameworkBase.Collections.KeyValueCollectionEx IOlapSecurityExecutor.RoleNamesForDeleteGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityRoles[] aParameters, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      FrameworkBase.Collections.KeyValueCollectionEx lResult;

      lResult = RoleNamesForDeleteGet (ref aTicket, aParameters, out aExceptionRemote);
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapSecurityExecutor) this).RoleNamesForDeleteGet (ref aTicket, aOlapDataPortal, aParameters, out aExceptionRemote);

      return lResult;
    }


    /// <summary>
    /// Shares the OlapDataPortalParameterSecurityRolesBackup parameter type with
    /// RolesBackupRestore, but returns a RolesBackupInfo.
    /// </summary>
    OlapFramework.Olap.Security.RolesBackupInfo IOlapSecurityExecutor.RolesBackupGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityRolesBackup aParameter, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      OlapFramework.Olap.Security.RolesBackupInfo lResult;

      lResult = RolesBackupGet (ref aTicket, aParameter, out aExceptionRemote);
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapSecurityExecutor) this).RolesBackupGet (ref aTicket, aOlapDataPortal, aParameter, out aExceptionRemote);

      return lResult;
    }


    /// <summary>
    /// Same parameter type as RolesBackupGet. The reply is a RolesRestoreInfo, and a retry sends
    /// the same restore request again.
    /// </summary>
    OlapFramework.Olap.Security.RolesRestoreInfo IOlapSecurityExecutor.RolesBackupRestore (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityRolesBackup aParameter, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      OlapFramework.Olap.Security.RolesRestoreInfo lResult;

      lResult = RolesBackupRestore (ref aTicket, aParameter, out aExceptionRemote);
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapSecurityExecutor) this).RolesBackupRestore (ref aTicket, aOlapDataPortal, aParameter, out aExceptionRemote);

      return lResult;
    }


    /// <summary>
    /// Returns the bool from the SecurityTest SOAP method and applies the shared authentication
    /// retry. SecurityTestSingle also goes through this method.
    /// </summary>
    bool IOlapSecurityExecutor.SecurityTest (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityTest aParameter, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      bool lResult;

      lResult = SecurityTest (ref aTicket, aParameter, out aExceptionRemote);
      if (aExceptionRemote != null)
        if (aExceptionRemote.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapSecurityExecutor) this).SecurityTest (ref aTicket, aOlapDataPortal, aParameter, out aExceptionRemote);

      return lResult;
    }

    /// <summary>
    /// It calls the interface SecurityTest rather than the SOAP method, so it gets that method's
    /// authentication retry along with its result.
    /// </summary>
    bool IOlapSecurityExecutor.SecurityTestSingle (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityTest aParameter, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote) {
      // The web service has one test method; the single-member test goes through it as well.
      return ((IOlapSecurityExecutor) this).SecurityTest (ref aTicket, aOlapDataPortal, aParameter, out aExceptionRemote);
    }


    #endregion // Code added to support IOlapSecurityExecutor members


    #region Web service methods


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <param name="aException"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/AncestorsGet", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public OlapFramework.Olap.DataPortal.OlapDataPortalResultAncestors AncestorsGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterAncestors aParameter, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      // Invoke sends the two inputs under the SOAP action named in the attribute. It returns an
      // array with the return value first, then the ref and out values in parameter order: here
      // [0] is the result, [1] the updated ticket and [2] the remote exception. The casts assume
      // exactly that layout, so adding or reordering parameters on either side shifts every index.
      object[] lResults = Invoke ("AncestorsGet", new object[] {
        aTicket, 
        aParameter});
      // The ticket is replaced by the server's copy on every call, which is what lets the wrappers
      // retry with the newest ticket.
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[2]));
      return ((OlapFramework.Olap.DataPortal.OlapDataPortalResultAncestors)(lResults[0]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <param name="aException"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/Drillthrough", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public OlapFramework.Olap.DataPortal.OlapDataPortalResultTable Drillthrough (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterDrillthrough aParameter, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      // Same layout: [0] the result table, [1] the ticket, [2] the exception.
      object[] lResults = Invoke ("Drillthrough", new object[] {
        aTicket, 
        aParameter});
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[2]));
      return ((OlapFramework.Olap.DataPortal.OlapDataPortalResultTable)(lResults[0]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <param name="aException"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/MDXExecute", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public OlapFramework.Olap.DataPortal.OlapDataPortalResultMDDataSet MDXExecute (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterMDX aParameter, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      // Same layout, with the multidimensional result set in slot [0].
      object[] lResults = Invoke ("MDXExecute", new object[] {
        aTicket, 
        aParameter});
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[2]));
      return ((OlapFramework.Olap.DataPortal.OlapDataPortalResultMDDataSet)(lResults[0]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <param name="aException"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/MetadataDiscover", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public OlapFramework.Olap.DataPortal.OlapDataPortalResultTable MetadataDiscover (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterMetadata aParameter, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      // Same layout as Drillthrough, since both return an OlapDataPortalResultTable.
      object[] lResults = Invoke ("MetadataDiscover", new object[] {
        aTicket, 
        aParameter});
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[2]));
      return ((OlapFramework.Olap.DataPortal.OlapDataPortalResultTable)(lResults[0]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <param name="aException"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/Test", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public OlapFramework.Olap.DataPortal.OlapDataPortalResultTest Test (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterTest aParameter, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      // Same layout: [0] the test result, [1] the ticket, [2] the exception.
      object[] lResults = Invoke ("Test", new object[] {
        aTicket, 
        aParameter});
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[2]));
      return ((OlapFramework.Olap.DataPortal.OlapDataPortalResultTest)(lResults[0]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <param name="aException"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/UpdateCube", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public OlapFramework.Olap.DataPortal.OlapDataPortalResultStatus UpdateCube (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterUpdateCube aParameter, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      // Same layout, with the status result in slot [0].
      object[] lResults = Invoke ("UpdateCube", new object[] {
        aTicket, 
        aParameter});
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[2]));
      return ((OlapFramework.Olap.DataPortal.OlapDataPortalResultStatus)(lResults[0]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aID"></param>
    /// <param name="aException"></param>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/Cancel", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public void Cancel (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, string aID, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      // With no return value, the array starts with the ref ticket: [0] is the ticket and [1] the
      // exception. aID is sent but not returned.
      object[] lResults = Invoke ("Cancel", new object[] {
        aTicket, 
        aID});
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[0]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[1]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aID"></param>
    /// <param name="aException"></param>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/Ping", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public void Ping (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, string aID, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      // Same void layout as Cancel: [0] the ticket, [1] the exception.
      object[] lResults = Invoke ("Ping", new object[] {
        aTicket, 
        aID});
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[0]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[1]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <param name="aRequestInfo"></param>
    /// <param name="aException"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/Queue", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public string Queue (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterPage aParameter, ref OlapFramework.Olap.OlapRequestInfo aRequestInfo, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      // [0] is the returned ID string, [1] the ticket, [2] the request info and [3] the exception.
      // The request info goes out as the third input and comes back replaced.
      object[] lResults = Invoke ("Queue", new object[] {
        aTicket, 
        aParameter, 
        aRequestInfo});
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      aRequestInfo = ((OlapFramework.Olap.OlapRequestInfo)(lResults[2]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[3]));
      return ((string)(lResults[0]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aID"></param>
    /// <param name="aIsMDXStatisticsSaved"></param>
    /// <param name="aException"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/ResultGet", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public OlapFramework.Olap.DataPortal.OlapDataPortalResultDownload ResultGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, string aID, bool aIsMDXStatisticsSaved, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      // aIsMDXStatisticsSaved travels as the third input but is input-only, so the reply layout is
      // still [0] the download descriptor, [1] the ticket, [2] the exception.
      object[] lResults = Invoke ("ResultGet", new object[] {
        aTicket, 
        aID, 
        aIsMDXStatisticsSaved});
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[2]));
      return ((OlapFramework.Olap.DataPortal.OlapDataPortalResultDownload)(lResults[0]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <param name="aIsPerspective"></param>
    /// <param name="aException"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/CubeExistCheck", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public bool CubeExistCheck (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterCubeCheck aParameter, out bool aIsPerspective, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      // [0] is the bool result, [1] the ticket, [2] aIsPerspective and [3] the exception. The two
      // bool casts unbox, so both values have to be present in the reply.
      object[] lResults = Invoke ("CubeExistCheck", new object[] {
        aTicket, 
        aParameter});
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      aIsPerspective = ((bool)(lResults[2]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[3]));
      return ((bool)(lResults[0]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <param name="aException"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/CubesExistCheck", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public OlapFramework.Olap.Security.CollectionInfo CubesExistCheck (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterCubesCheck aParameter, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      // Same three-slot layout, with a CollectionInfo in slot [0].
      object[] lResults = Invoke ("CubesExistCheck", new object[] {
        aTicket, 
        aParameter});
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[2]));
      return ((OlapFramework.Olap.Security.CollectionInfo)(lResults[0]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <param name="aException"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/CubesGet", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public OlapFramework.Olap.Security.CollectionInfo CubesGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityCubes aParameter, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      // Same three-slot layout, with a CollectionInfo in slot [0].
      object[] lResults = Invoke ("CubesGet", new object[] {
        aTicket, 
        aParameter});
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[2]));
      return ((OlapFramework.Olap.Security.CollectionInfo)(lResults[0]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <param name="aException"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/DatabasesGet", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public OlapFramework.Olap.Security.CollectionInfo DatabasesGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityDatabases aParameter, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      // Same three-slot layout, with a CollectionInfo in slot [0].
      object[] lResults = Invoke ("DatabasesGet", new object[] {
        aTicket, 
        aParameter});
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[2]));
      return ((OlapFramework.Olap.Security.CollectionInfo)(lResults[0]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <param name="aException"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/DimensionsGet", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public OlapFramework.Olap.Security.CollectionInfo DimensionsGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityDimensions aParameter, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      // Same three-slot layout, with a CollectionInfo in slot [0].
      object[] lResults = Invoke ("DimensionsGet", new object[] {
        aTicket, 
        aParameter});
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[2]));
      return ((OlapFramework.Olap.Security.CollectionInfo)(lResults[0]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <param name="aException"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/HierarchiesGet", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public OlapFramework.Olap.Security.CollectionInfo HierarchiesGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityHierarchies aParameter, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      // Same three-slot layout, with a CollectionInfo in slot [0].
      object[] lResults = Invoke ("HierarchiesGet", new object[] {
        aTicket, 
        aParameter});
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[2]));
      return ((OlapFramework.Olap.Security.CollectionInfo)(lResults[0]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <param name="aException"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/LevelsGet", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public string[] LevelsGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityLevels aParameter, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      // Same three-slot layout. Slot [0] is cast straight to a string array.
      object[] lResults = Invoke ("LevelsGet", new object[] {
        aTicket, 
        aParameter});
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[2]));
      return ((string[])(lResults[0]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <param name="aException"></param>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/ProcessesForConnectionClose", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public void ProcessesForConnectionClose (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterBase aParameter, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      // Void layout: [0] the ticket, [1] the exception.
      object[] lResults = Invoke ("ProcessesForConnectionClose", new object[] {
        aTicket, 
        aParameter});
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[0]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[1]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameters"></param>
    /// <param name="aException"></param>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/RoleInfoDelete", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public void RoleInfoDelete (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityRoles[] aParameters, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      object[] lResults = Invoke ("RoleInfoDelete", new object[] {
        aTicket, 
        aParameters});
      // The role parameter array is sent as one input. The reply holds only [0] the ticket and [1]
      // the exception.
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[0]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[1]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <param name="aException"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/RoleInfoGet", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public OlapFramework.Olap.Security.RoleInfo RoleInfoGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityRoleInfo aParameter, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      object[] lResults = Invoke ("RoleInfoGet", new object[] {
        aTicket, 
        aParameter});
      // Same three-slot layout, with a RoleInfo in slot [0].
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[2]));
      return ((OlapFramework.Olap.Security.RoleInfo)(lResults[0]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <param name="aException"></param>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/RoleInfoSet", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public void RoleInfoSet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityRoleInfo aParameter, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      object[] lResults = Invoke ("RoleInfoSet", new object[] {
        aTicket, 
        aParameter});
      // Void layout: [0] the ticket, [1] the exception.
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[0]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[1]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <param name="aException"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/RoleNameForDeleteGet", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public string[] RoleNameForDeleteGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityRoles aParameter, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      object[] lResults = Invoke ("RoleNameForDeleteGet", new object[] {
        aTicket, 
        aParameter});
      // Same three-slot layout, with a string array in slot [0].
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[2]));
      return ((string[])(lResults[0]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameters"></param>
    /// <param name="aException"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/RoleNamesForDeleteGet", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public FrameworkBase.Collections.KeyValueCollectionEx RoleNamesForDeleteGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityRoles[] aParameters, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      object[] lResults = Invoke ("RoleNamesForDeleteGet", new object[] {
        aTicket, 
        aParameters});
      // Same three-slot layout, with a KeyValueCollectionEx in slot [0].
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[2]));
      return ((FrameworkBase.Collections.KeyValueCollectionEx)(lResults[0]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <param name="aException"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/RolesBackupGet", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public OlapFramework.Olap.Security.RolesBackupInfo RolesBackupGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityRolesBackup aParameter, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      object[] lResults = Invoke ("RolesBackupGet", new object[] {
        aTicket, 
        aParameter});
      // Same three-slot layout, with a RolesBackupInfo in slot [0].
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[2]));
      return ((OlapFramework.Olap.Security.RolesBackupInfo)(lResults[0]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <param name="aException"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/RolesBackupRestore", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public OlapFramework.Olap.Security.RolesRestoreInfo RolesBackupRestore (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityRolesBackup aParameter, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      object[] lResults = Invoke ("RolesBackupRestore", new object[] {
        aTicket, 
        aParameter});
      // Same three-slot layout, with a RolesRestoreInfo in slot [0].
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[2]));
      return ((OlapFramework.Olap.Security.RolesRestoreInfo)(lResults[0]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <param name="aException"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/SecurityTest", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public bool SecurityTest (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityTest aParameter, out FrameworkBase.Exceptions.ExceptionRemote aException) {
      object[] lResults = Invoke ("SecurityTest", new object[] {
        aTicket, 
        aParameter});
      // Same three-slot layout. Slot [0] is unboxed to bool, so the reply has to carry a value
      // there.
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      aException = ((FrameworkBase.Exceptions.ExceptionRemote)(lResults[2]));
      return ((bool)(lResults[0]));
    }


    #endregion // Web service methods


    #region Code added to support IOlapActionExecutor members


    /// <summary>
    /// Tests lResult.Exception instead of an out parameter, because the action SOAP methods return
    /// their error inside the result object. Otherwise the retry rule is the same as in the data
    /// portal wrappers.
    /// </summary>
    OlapFramework.Olap.DataPortal.Results.ActionCancelResult IOlapActionExecutor.ExecutionCancelGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterAction aParameter) {
      OlapFramework.Olap.DataPortal.Results.ActionCancelResult lResult;

      lResult = ExecutionCancelGet (ref aTicket, aParameter);
      if (lResult.Exception != null)
        if (lResult.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapActionExecutor) this).ExecutionCancelGet (ref aTicket, aOlapDataPortal, aParameter);

      return lResult;
    }


    /// <summary>
    /// Same retry rule as ExecutionCancelGet, on the status result's own Exception property.
    /// </summary>
    OlapFramework.Olap.DataPortal.Results.ActionExecutionStatusResult IOlapActionExecutor.ExecutionStatusGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterAction aParameter) {
      OlapFramework.Olap.DataPortal.Results.ActionExecutionStatusResult lResult;

      lResult = ExecutionStatusGet (ref aTicket, aParameter);
      if (lResult.Exception != null)
        if (lResult.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapActionExecutor) this).ExecutionStatusGet (ref aTicket, aOlapDataPortal, aParameter);

      return lResult;
    }


    /// <summary>
    /// Same retry rule, applied to the queue result returned by the ActionExecuteQueue SOAP method.
    /// </summary>
    OlapFramework.Olap.DataPortal.Results.ActionQueueResult IOlapActionExecutor.ActionExecuteQueue (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterAction aParameter) {
      OlapFramework.Olap.DataPortal.Results.ActionQueueResult lResult;

      lResult = ActionExecuteQueue (ref aTicket, aParameter);
      if (lResult.Exception != null)
        if (lResult.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapActionExecutor) this).ActionExecuteQueue (ref aTicket, aOlapDataPortal, aParameter);

      return lResult;
    }


    /// <summary>
    /// Same retry rule. After it, this wrapper also attaches URL expansion to the returned action.
    /// </summary>
    OlapFramework.Olap.DataPortal.Results.ActionResult IOlapActionExecutor.ActionExecuteEnd (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterAction aParameter) {
      OlapFramework.Olap.DataPortal.Results.ActionResult lResult;

      lResult = ActionExecuteEnd (ref aTicket, aParameter);
      if (lResult.Exception != null)
        if (lResult.Exception is FrameworkBase.Exceptions.ExceptionAuthenticateRequest)
          if (EventAuthenticateRequestRaise ())
            return ((IOlapActionExecutor) this).ActionExecuteEnd (ref aTicket, aOlapDataPortal, aParameter);

      // Runs after the retry check, so on a retried call the recursive call has already done this.
      // It gives the returned action the UrlBuild method as a delegate bound to this proxy, so
      // later URL expansion uses this proxy's ServerUrl.
      if (lResult != null && lResult.Action != null)
        lResult.Action.UrlBuilder = new UrlBuilder (UrlBuild);

      return lResult;
    }


    #endregion // Code added to support IOlapActionExecutor members
    

    #region Web service methods


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/ExecutionCancelGet", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public OlapFramework.Olap.DataPortal.Results.ActionCancelResult ExecutionCancelGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterAction aParameter) {
      // Action calls declare no exception out parameter, so the reply is only [0] the result and
      // [1] the ticket. Errors travel inside the result's Exception property, which is what the
      // IOlapActionExecutor wrappers test.
      object[] lResults = Invoke ("ExecutionCancelGet", new object[] {
        aTicket, 
        aParameter});
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      return ((OlapFramework.Olap.DataPortal.Results.ActionCancelResult)(lResults[0]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/ExecutionStatusGet", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public OlapFramework.Olap.DataPortal.Results.ActionExecutionStatusResult ExecutionStatusGet (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterAction aParameter) {
      // Same two-slot layout: [0] the status result, [1] the ticket.
      object[] lResults = Invoke ("ExecutionStatusGet", new object[] {
        aTicket, 
        aParameter});
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      return ((OlapFramework.Olap.DataPortal.Results.ActionExecutionStatusResult)(lResults[0]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/ActionExecuteQueue", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public OlapFramework.Olap.DataPortal.Results.ActionQueueResult ActionExecuteQueue (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterAction aParameter) {
      // Same two-slot layout: [0] the queue result, [1] the ticket.
      object[] lResults = Invoke ("ActionExecuteQueue", new object[] {
        aTicket, 
        aParameter});
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      return ((OlapFramework.Olap.DataPortal.Results.ActionQueueResult)(lResults[0]));
    }


    /// <summary>
    /// Web service method invocation.
    /// </summary>
    /// <param name="aTicket"></param>
    /// <param name="aParameter"></param>
    /// <returns></returns>
    [System.Web.Services.Protocols.SoapDocumentMethod ("OlapDataPortalRemote/ActionExecuteEnd", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public OlapFramework.Olap.DataPortal.Results.ActionResult ActionExecuteEnd (ref FrameworkBase.Business.DataPortal.DataPortalTicket aTicket, OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterAction aParameter) {
      // Same two-slot layout. The action in the result arrives without a UrlBuilder; the interface
      // wrapper attaches one afterwards.
      object[] lResults = Invoke ("ActionExecuteEnd", new object[] {
        aTicket, 
        aParameter});
      aTicket = ((FrameworkBase.Business.DataPortal.DataPortalTicket)(lResults[1]));
      return ((OlapFramework.Olap.DataPortal.Results.ActionResult)(lResults[0]));
    }


    #endregion // Web service methods


  } // OlapDataPortalExecutorRemoteProxy



} // OlapFramework.Olap.DataPortal
