using FrameworkBase.Business.DataPortal;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap.DataPortal.Results;

namespace OlapFramework.Olap.DataPortal {
	/// <summary>
	/// Service the DataPortal
	/// </summary>
	public interface IOlapActionExecutor {
		/// <summary>
		/// DataPortal synchronous actions
		/// </summary>
		/// <param name="aTicket">ref param ticket</param>
		/// <param name="aOlapDataPortal">Current working DataPortal</param>
		/// <param name="aParameter">Object sent to server for identifing an action</param>
		/// <returns>ActionCancelResult</returns>
		ActionCancelResult ExecutionCancelGet(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterAction aParameter);

		/// <summary>
		/// DataPortal synchronous actions
		/// </summary>
		/// <param name="aTicket">ref param ticket</param>
		/// <param name="aOlapDataPortal">Current working DataPortal</param>
		/// <param name="aParameter">Object sent to server for identifing an action</param>
		/// <returns>ActionExecutionStatusResult</returns>
		ActionExecutionStatusResult ExecutionStatusGet(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterAction aParameter);

		/// <summary>
		/// DataPortal synchronous actions
		/// </summary>
		/// <param name="aTicket">ref param ticket</param>
		/// <param name="aOlapDataPortal">Current working DataPortal</param>
		/// <param name="aParameter">Object sent to server for identifing an action</param>
		/// <returns>ActionQueueResult</returns>
		ActionQueueResult ActionExecuteQueue(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterAction aParameter);

		/// <summary>
		/// DataPortal synchronous actions
		/// </summary>
		/// <param name="aTicket">ref param ticket</param>
		/// <param name="aOlapDataPortal">Current working DataPortal</param>
		/// <param name="aParameter">Object sent to server for identifing an action</param>
		/// <returns>ActionResult</returns>
		ActionResult ActionExecuteEnd(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterAction aParameter);
	}
}
