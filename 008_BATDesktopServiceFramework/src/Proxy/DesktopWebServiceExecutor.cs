/*
 * Client for the desktop SOAP service. DesktopWebServiceExecutor is a lazily created singleton
 * whose methods all forward to one shared static proxy. That proxy is built on first use with its
 * URL and timeout. It wraps plain arguments in parameter objects and sends them through an Invoke
 * that can retry after an HTTP 407. When a result carries an error status, the proxy throws an
 * ExceptionFramework. Set ProxyLoginErrorHandler before making calls if a proxy-authentication
 * failure should be recoverable.
 */
using System;
using System.Collections.Generic;
using BATDesktopServiceFramework.Web.Services.WebMethodResults;
using BATDesktopServiceFramework.Web.Services.WebMethodParameters;
using System.Net;
using System.Web.Services;
using System.Web.Services.Protocols;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using FrameworkBase.Utils.Security;
using System.Xml.Serialization;
using System.Drawing;

namespace BATDesktopServiceFramework.Proxy
{
	public class DesktopWebServiceExecutor
	{
		/// <summary>
		/// Shared by every executor call and created once by the Proxy getter, so the URL, timeout
		/// and login handler set on it last for the whole process.
		/// </summary>
		private static DesktopWebSeviceProxy _Proxy;
		private static DesktopWebServiceExecutor _Instance;

		private static DesktopWebSeviceProxy Proxy
		{
			get
			{
				if (_Proxy == null)
				{
					_Proxy = new DesktopWebSeviceProxy();
					// The DesktopWebServiceUrl app setting overrides the built-in address, which
					// is used only when that key is absent.
					_Proxy.Url = System.Configuration.ConfigurationManager.AppSettings[@"DesktopWebServiceUrl"] ?? BATDesktopServiceFrameworkDefs.URL_DESKTOP_SITE;
                    // The timeout is in milliseconds, so each SOAP call may wait up to 60 seconds.
                    _Proxy.Timeout = 60000;
				}
				
				return _Proxy;
			}
		}

		public static DesktopWebServiceExecutor Instance
		{
			get
			{
				if (_Instance == null)
				{
					_Instance = new DesktopWebServiceExecutor();
				}
				return _Instance;
			}
		}

        /// <summary>
        /// Reading or writing this property creates the shared proxy if it does not exist yet. The
        /// delegate is stored on the proxy, and Invoke consults it when a call fails with HTTP 407.
        /// </summary>
        public static ProxyLoginErrorDelegate ProxyLoginErrorHandler
        {
            get
            {
                return Proxy.ProxySettingsEnsure;
            }
            set
            {
                Proxy.ProxySettingsEnsure = value;
            }
        }

		public bool EmailCheck(string aEmailAddress, out string aErrorMessage)
		{
			return Proxy.EmailCheck(aEmailAddress, out aErrorMessage);
		}

        public void ErrorLog(string aUserName, string aUserEmail, string aUserPhone, string aUserMessage, List<Bitmap> aScreenShots, List<ZipAttachment> aZipAttachments)
		{
            Proxy.ErrorLog(aUserName, aUserEmail, aUserPhone, aUserMessage, aScreenShots, aZipAttachments);
		}

		public bool UpdateCheck(Version aInstalledVersion, out Version aNewMinorVersion, out Version aNewMajorVersion)
		{
			return Proxy.UpdateCheck(aInstalledVersion, out aNewMinorVersion, out aNewMajorVersion);
		}
	}

	[WebServiceBinding(Name = @"DesktopWebServiceSoap", Namespace = @"DesktopWebService")]
	internal class DesktopWebSeviceProxy : SoapHttpClientProtocolEx
	{
		public ProxyLoginErrorDelegate ProxySettingsEnsure;

        /// <summary>
        /// Hides the base Invoke, so every typed SOAP method below goes through this loop. On a 407
        /// Proxy Authentication Required the handler is asked to repair the proxy settings. If it
        /// returns true, the same call is sent again, and this repeats for as long as the handler
        /// keeps returning true. A missing handler, a false answer or any other WebException
        /// rethrows the original exception.
        /// </summary>
        protected object[] Invoke(string aMethodName, object[] aParamters)
        {
            while (true)
            {
                try
                {
                    return base.Invoke(aMethodName, aParamters);
                }
                catch (WebException ex)
                {
                    // Only a WebException that carries a response with status 407 is recoverable.
                    // Failures with no response, such as timeouts, go straight to the rethrow.
                    if (ex.Response != null && ((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                    {
                        if (ProxySettingsEnsure == null || ProxySettingsEnsure() == false)
                        {
                            throw;
                        }
                        continue;
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// Document/literal wrapped binding: the SOAP action is the service namespace plus the
        /// method name, and the single return value arrives as results[0].
        /// </summary>
        [SoapDocumentMethod(@"DesktopWebService/EmailCheck", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void EmailCheck(EmailCheckParameter aParameter, out EmailCheckResult aResult)
		{
			object[] results = this.Invoke(@"EmailCheck", new object[] { aParameter });
			aResult = ((EmailCheckResult)(results[0]));
		}

		[SoapDocumentMethod(@"DesktopWebService/ErrorLog", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void ErrorLog(ErrorLogParameter aParameter, out ErrorLogResult aResult)
		{
			object[] results = this.Invoke(@"ErrorLog", new object[] { aParameter });
            aResult = ((ErrorLogResult)(results[0]));
		}

        [SoapDocumentMethod(@"DesktopWebService/UpdateCheck", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void UpdateCheck(UpdateCheckParameter aParameter, out UpdateCheckResult aResult)
        {
            object[] results = this.Invoke(@"UpdateCheck", new object[] {aParameter});
            aResult = ((UpdateCheckResult)(results[0]));
        }

        /// <summary>
        /// A server-side failure comes back as Status.sError in the result, not as a SOAP fault. It
        /// is turned into an ExceptionFramework, with the full server text as the inner exception.
        /// </summary>
        public void ErrorLog(string aUserName, string aUserEmail, string aUserPhone, string aUserMessage, List<Bitmap> aScreenShots, List<ZipAttachment> aZipAttachments)
        {
            ErrorLogParameter aParameter = new ErrorLogParameter();
            aParameter.Name = aUserName;
            aParameter.Email = aUserEmail;
            aParameter.Message = aUserMessage;
            aParameter.Phone = aUserPhone;
            aParameter.ScreenShots = aScreenShots;
            aParameter.ZipAttachments = aZipAttachments;

            ErrorLogResult aResult;
            ErrorLog(aParameter, out aResult);
            
            if (aResult.Status == Status.sError)
            {
                throw new ExceptionFramework(aResult.ExceptionMessage, new ExceptionFramework(aResult.ExceptionFullText));
            }
        }

        /// <summary>
        /// Returns the server's verdict on the address and passes out its error text. If the server
        /// reports an error status, ExceptionFramework is thrown instead, with ExceptionFullText as
        /// the inner exception.
        /// </summary>
        public bool EmailCheck(string aEmailAddress, out string aErrorMesaage)
        {
            EmailCheckResult aResult;
            EmailCheckParameter aParameter = new EmailCheckParameter();
            aParameter.Email = aEmailAddress;

            EmailCheck(aParameter, out aResult);

            aErrorMesaage = aResult.ErrorMessage;

            if (aResult.Status == Status.sError)
            {
                throw new ExceptionFramework(aResult.ExceptionMessage, new ExceptionFramework(aResult.ExceptionFullText));
            }

            return aResult.Result;
        }

        /// <summary>
        /// Asks the server for newer versions than the installed one. Each out value is null when
        /// the server reports no newer version of that kind.
        /// </summary>
        public bool UpdateCheck(Version aInstalledVersion, out Version aNewMinorVersion, out Version aNewMajorVersion)
        {
            UpdateCheckResult aResult;
            UpdateCheckParameter aParameter = new UpdateCheckParameter();
            aParameter.InstalledVersion = aInstalledVersion;

            UpdateCheck(aParameter, out aResult);

            if (aResult.Status == Status.sError)
            {
                throw new ExceptionFramework(aResult.ExceptionMessage, new ExceptionFramework(aResult.ExceptionFullText));
            }
            
            aNewMajorVersion = aResult.NewerMajorVersion;
            aNewMinorVersion = aResult.NewerMinorVersion;

            return (aNewMajorVersion != null || aNewMinorVersion != null);
        }
	}
}
