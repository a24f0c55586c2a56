using FrameworkBase.Business.DataPortal;
using FrameworkBase.Exceptions;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap.DataPortal.Results;
using OlapFramework.Utils.Download;
using System.IO;
using System.Threading;

namespace OlapFramework.Olap.DataPortal {
	/// <summary>
	/// Interface for querying service methods
	/// </summary>
	public interface IOlapQueueExecutor {
		/// <summary>
		/// Queue an DataPortal asynchronous Execute request
		/// </summary>
		/// <param name="aTicket">ref param ticket</param>
		/// <param name="aOlapDataPortal">Current working DataPortal</param>
		/// <param name="aParameter">Object sent to server for identifing parameters</param>
		/// <param name="aRequestInfo">ref container for request info</param>
		/// <param name="aExceptionRemote">Container for Exception</param>
		/// <returns>generated queue ID, 0 if empty</returns>
		string Queue(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterPage aParameter, ref OlapRequestInfo aRequestInfo, out ExceptionRemote aExceptionRemote);
		/// <summary>
		/// Post a ping call to the service at regular intervals
		/// </summary>
		/// <param name="aTicket">ref param ticket</param>
		/// <param name="aOlapDataPortal">Current working DataPortal</param>
		/// <param name="aID">ID of queue request that need to be pinged</param>
		/// <param name="aExceptionRemote">Container for Exception</param>
		void Ping(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, string aID, out ExceptionRemote aExceptionRemote);

		/// <summary>
		/// Cancells queued work loads
		/// </summary>
		/// <param name="aTicket">ref param ticket</param>
		/// <param name="aOlapDataPortal">Current working DataPortal</param>
		/// <param name="aID">ID of queue request that need to be canceled</param>
		/// <param name="aExceptionRemote">Container for Exception</param>
		void Cancel(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, string aID, out ExceptionRemote aExceptionRemote);

		/// <summary>
		/// Gets the result for a queue request.
		/// </summary>
		/// <param name="aTicket">ref param ticket</param>
		/// <param name="aOlapDataPortal">Current working DataPortal</param>
		/// <param name="aID">ID of queue request to get result for</param>
		/// <param name="aStreamToDownloadInto">Stream to download</param>
		/// <param name="aProgressCallback">Callback for progress status</param>
		/// <param name="aCancelEvent">Event to cancell</param>
		/// <param name="aIsMDXStatisticsSaved">Indicates whether MDX statistics must be saved</param>
		/// <param name="aExceptionRemote">Container for Exception</param>
		/// <returns>OlapDataPortalResultDownload</returns>
		OlapDataPortalResultDownload ResultGet(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, string aID, Stream aStreamToDownloadInto, EventHandlerDownloadProgressChanged aProgressCallback, WaitHandle aCancelEvent, bool aIsMDXStatisticsSaved, out ExceptionRemote aExceptionRemote);
	}
}
