using System.Net;
using System.Web.Services.Protocols;

namespace FrameworkBase.Utils
{
	/// <summary>
	/// SOAP proxy base: every proxy sends the process-wide credentials (or the default network credentials when none are set).
	/// </summary>
	public class SoapHttpClientProtocolEx : SoapHttpClientProtocol
	{
		#region Variables
		private static ICredentials _Credential;
		#endregion

		public SoapHttpClientProtocolEx()
		{
		}

		/// <summary>
		/// Credentials for all web-service and download requests of the process; null means the default network credentials.
		/// </summary>
		public static ICredentials Credential
		{
			get { return _Credential; }
			set { _Credential = value; }
		}

		/// <summary>
		/// Applies the current credentials to each request, so a later change of Credential reaches proxies made earlier.
		/// </summary>
		protected override WebRequest GetWebRequest(System.Uri aUri)
		{
			Credentials = _Credential ?? CredentialCache.DefaultNetworkCredentials;
			return base.GetWebRequest(aUri);
		}
	}
}
