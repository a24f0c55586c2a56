using System;
using FrameworkBase.Exceptions;

namespace FrameworkBase.Business.DataPortal
{
	/// <summary>
	/// Data portal that sends its requests to the data-portal web service at the description's URL.
	/// </summary>
	public class DataPortalRemote : DataPortalBase
	{
		#region Variables
		private readonly DataPortalRemoteProxy _Proxy;
		#endregion

		public DataPortalRemote(DataPortalDescription aDescription) : base(aDescription)
		{
			_Proxy = new DataPortalRemoteProxy(aDescription.URL, aDescription.Timeout);
		}

		/// <summary>
		/// Raised when the server refused the ticket; when a handler returns true (logged in again) the request is repeated.
		/// </summary>
		public event EventHandlerAuthenticateRequest EventAuthenticateRequest;

		#region Methods
		/// <summary>
		/// Moves the service to the folder aURL, keeping the service's file name.
		/// </summary>
		public void URLSet(string aURL)
		{
			if (!aURL.EndsWith("/")) aURL = aURL + "/";
			_Proxy.Url = aURL + _Proxy.Url.Substring(_Proxy.Url.LastIndexOf('/') + 1);
		}

		private object RequestSend(object aRequest)
		{
			while (true)
			{
				DataPortalTicket tTicket = Ticket;
				object[] tAnswer = (object[])DataPortalRemoteProxy.Deserialize(_Proxy.Execute(ref tTicket, Description.ID, DataPortalRemoteProxy.Serialize(aRequest)));
				Ticket = tTicket;
				Exception tException = tAnswer[1] as Exception;
				if (tException == null) return tAnswer[0];
				if (!(tException is ExceptionAuthenticateRequest) || EventAuthenticateRequest == null || !EventAuthenticateRequest())
					throw new ExceptionFramework(tException.Message, tException);
			}
		}

		public override DataPortalResult[] Execute(DataPortalParameter[] aParameters)
		{
			return (DataPortalResult[])RequestSend(aParameters);
		}

		public override object NonDbQueryExecute(object aAction, object aParameters)
		{
			return RequestSend(new object[] { aAction, aParameters });
		}
		#endregion
	}
}
