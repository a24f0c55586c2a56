using FrameworkBase.Business.DataPortal;
using FrameworkBase.Exceptions;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap.DataPortal.Results;

namespace OlapFramework.Olap.DataPortal {
	/// <summary>
	/// Service the DataPortal
	/// </summary>
	public interface IOlapDataPortalExecutor: IOlapActionExecutor, IOlapQueueExecutor, IOlapSecurityExecutor {
		/// <summary>
		/// DataPortal synchronous queries
		/// </summary>
		/// <param name="aTicket">ref param ticket</param>
		/// <param name="aOlapDataPortal">Current working DataPortal</param>
		/// <param name="aParameter">Object sent to server for identifing parameters</param>
		/// <param name="aExceptionRemote">ExceptionRemote</param>
		/// <returns>OlapDataPortalResultTable</returns>
		OlapDataPortalResultTable Drillthrough(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterDrillthrough aParameter, out ExceptionRemote aExceptionRemote);

		/// <summary>
		/// DataPortal synchronous queries
		/// </summary>
		/// <param name="aTicket">ref param ticket</param>
		/// <param name="aOlapDataPortal">Current working DataPortal</param>
		/// <param name="aParameter">Object sent to server for identifing parameters</param>
		/// <param name="aExceptionRemote">ExceptionRemote</param>
		/// <returns>OlapDataPortalResultAncestors <DataTable.Columns = [ColumnUniqueName, ColumnDepth, ColumnIsModified] /></returns>
		OlapDataPortalResultAncestors AncestorsGet(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterAncestors aParameter, out ExceptionRemote aExceptionRemote);
		/// <summary>
		/// DataPortal synchronous queries
		/// </summary>
		/// <param name="aTicket">ref param ticket</param>
		/// <param name="aOlapDataPortal">Current working DataPortal</param>
		/// <param name="aDataPortalParameter">Object sent to server for identifing parameters</param>
		/// <param name="aExceptionRemote">ExceptionRemote</param>
		/// <returns>OlapDataPortalResultTable</returns>
		OlapDataPortalResultTable MetadataDiscover(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterMetadata aDataPortalParameter, out ExceptionRemote aExceptionRemote);
	
		/// <summary>
		/// DataPortal synchronous queries
		/// </summary>
		/// <param name="aTicket">ref param ticket</param>
		/// <param name="aOlapDataPortal">Current working DataPortal</param>
		/// <param name="aParameter">Object sent to server for identifing parameters</param>
		/// <param name="aExceptionRemote">ExceptionRemote</param>
		/// <returns>OlapDataPortalResultMDDataSet</returns>
		OlapDataPortalResultMDDataSet MDXExecute(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterMDX aParameter, out ExceptionRemote aExceptionRemote);

		/// <summary>
		/// DataPortal synchronous queries
		/// </summary>
		/// <param name="aTicket">ref param ticket</param>
		/// <param name="aOlapDataPortal">Current working DataPortal</param>
		/// <param name="aParameter">Object sent to server for identifing parameters</param>
		/// <param name="aExceptionRemote">ExceptionRemote</param>
		/// <returns>OlapDataPortalResultTest</returns>
		OlapDataPortalResultTest Test(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterTest aParameter, out ExceptionRemote aExceptionRemote);

		/// <summary>
		/// DataPortal synchronous queries
		/// </summary>
		/// <param name="aTicket">ref param ticket</param>
		/// <param name="aOlapDataPortal">Current working DataPortal</param>
		/// <param name="aParameter">Object sent to server for identifing parameters</param>
		/// <param name="aExceptionRemote">ExceptionRemote</param>
		/// <returns>OlapDataPortalResultStatus</returns>
		OlapDataPortalResultStatus UpdateCube(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterUpdateCube aParameter, out ExceptionRemote aExceptionRemote);
	}
}
