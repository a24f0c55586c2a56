using System;
using System.Diagnostics;
using System.Web.Services;
using FrameworkBase.Exceptions;
using FrameworkBase.Service;

namespace FrameworkBase.Business.DataPortal
{
	/// <summary>
	/// Server side of DataPortalRemote: runs the requests through the server's own (local) portal of the same ID,
	/// checks and renews tickets and issues one at logon. Failures go back inside the answer.
	/// </summary>
	[WebService(Namespace = DataPortalRemoteProxy.NAMESPACE)]
	public abstract class DataPortalWebServiceBase : WebServiceBase
	{
		#region Methods
		/// <summary>
		/// Every configured portal must be local and have a connection string.
		/// </summary>
		protected override void ConfigValidate()
		{
			base.ConfigValidate();
			foreach (DataPortalDescription tDescription in DataPortalMap.DataPortals)
				if (!tDescription.IsLocal || string.IsNullOrEmpty(tDescription.ConnectionString))
					throw new ExceptionFramework("Data portal '" + tDescription.ID + "' of the server must be local and have a connection string.", ExceptionKind.Configuration);
		}

		/// <summary>
		/// True for exceptions that are expected answers and are not written to the server's log.
		/// </summary>
		protected virtual bool IsExceptionSuppressedCheck(Exception aException)
		{
			return aException is ExceptionAuthenticateRequest;
		}

		[WebMethod]
		public byte[] Execute(ref DataPortalTicket aTicket, string aDataPortalID, byte[] aRequest)
		{
			object rResult = null;
			Exception tException = null;
			try
			{
				RequestValidate();
				DataPortalBase tDataPortal = DataPortalFactory.DataPortalCreate(aDataPortalID);
				DataPortalDescription tDescription = tDataPortal.Description;
				object tRequest = DataPortalRemoteProxy.Deserialize(aRequest);
				object[] tAction = tRequest is DataPortalParameter[] ? null : tRequest as object[];
				bool tIsLogon = tAction != null && tAction[0] is LogonPortalAction && (LogonPortalAction)tAction[0] == LogonPortalAction.lpaUserLogon;
				if (tDescription.TicketUse && !tIsLogon && (aTicket == null || !aTicket.ValidCheck(tDescription.TicketTimeout, tDescription.TicketKey)))
					throw new ExceptionAuthenticateRequest();
				rResult = tAction != null ? tDataPortal.NonDbQueryExecute(tAction[0], tAction[1]) : tDataPortal.Execute((DataPortalParameter[])tRequest);
				if (tIsLogon && true.Equals(rResult)) aTicket = new DataPortalTicket(User.Identity.Name, tDescription.TicketKey);
				else if (aTicket != null && tDescription.TicketUse) aTicket.Renew(tDescription.TicketKey);
			}
			catch (Exception e)
			{
				tException = e;
				if (!IsExceptionSuppressedCheck(e)) Trace.TraceError("{0}: {1}", GetType().FullName, e);
			}
			return DataPortalRemoteProxy.Serialize(new object[] { rResult, tException });
		}
		#endregion
	}
}
