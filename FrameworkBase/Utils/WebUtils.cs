using System;
using System.Net;
using System.Web;

namespace FrameworkBase.Utils
{
	/// <summary>
	/// Web helpers: texts of web failures and the root URL of a web application.
	/// </summary>
	public static class WebUtils
	{
		/// <summary>Message shown when the server cannot be reached.</summary>
		public const string WebExceptionErrorMessage = "The server could not be reached. Please check the network connection, the server address and the proxy settings.";

		/// <summary>The failure's status, with the HTTP status code and description when the server answered.</summary>
		public static string WebExceptionStatusToString(WebException aException)
		{
			HttpWebResponse vResponse = aException.Response as HttpWebResponse;
			return vResponse == null ? aException.Status.ToString()
				: string.Format("{0} ({1} {2})", aException.Status, (int)vResponse.StatusCode, vResponse.StatusDescription);
		}

		/// <summary>The URL of the application's root, ending with "/": "http://host/app/".</summary>
		public static string ApplicationPathGet(HttpContext aContext)
		{
			HttpRequest vRequest = aContext.Request;
			return vRequest.Url.GetLeftPart(UriPartial.Authority) + StringUtils.StringSuffixForce(vRequest.ApplicationPath, "/");
		}
	}
}
