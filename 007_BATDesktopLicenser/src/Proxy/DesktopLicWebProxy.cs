/*
 * SOAP client for the licensing service. Each public function packs its plain arguments into a
 * parameter object and calls the matching SOAP-attributed method. That method sends the object
 * through the retrying Invoke and casts the first returned object to the expected result type. The
 * function then turns an sError status into an exception and returns the one field the caller
 * needs. Invoke repeats a call after an HTTP 407 for as long as the ProxySettingsEnsure callback
 * returns true. RegistrationCheck also sends a ticket that is made once per proxy, and it rejects
 * a reply that does not echo that ticket back.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Web.Services.Protocols;
using System.Web.Services.Description;
using System.Web.Services;
using System.Xml.Serialization;
using FrameworkBase.Utils.Security;
using FrameworkBase.Exceptions;
using BATDesktopLicenser.Exceptions;
using BATDesktopLicenser.Proxy.Parameters;
using BATDesktopLicenser.Proxy.Results;

namespace BATDesktopLicenser.Proxy
{
    [System.Web.Services.WebServiceBindingAttribute(Name = "DesktopLicWebServiceSoap", Namespace = "DesktopLicWebService")]
    internal class DesktopLicWebProxy : FrameworkBase.Utils.SoapHttpClientProtocolEx
    {
        /// <summary>
        /// Called after a 407 Proxy Authentication Required response. Returning true retries the
        /// same call, while returning false or leaving the field null rethrows the error.
        /// </summary>
        public ProxyLoginErrorDelegate ProxySettingsEnsure = null;
        /// <summary>
        /// Filled on first read of Ticket and kept for the life of this proxy.
        /// </summary>
        private string _Ticket = null;        

        #region Constructor

        public DesktopLicWebProxy() { }
        #endregion

        /// <summary>
        /// Hides the base Invoke, and every SOAP method below calls this.Invoke, so they all go
        /// through this version. There is no retry count: the loop ends only on success or when an
        /// exception escapes.
        /// </summary>
        protected object[] Invoke(string aMethodName, object[] aParamters)
        {
            while (true)
            {
                try { return base.Invoke(aMethodName, aParamters); }
                catch (System.Net.WebException WE)
                {
                    // Only a 407 reply leads to a retry. Any other WebException, including one
                    // that carries no response, is rethrown unchanged.
                    if (WE.Response != null && ((System.Net.HttpWebResponse)(WE.Response)).StatusCode == System.Net.HttpStatusCode.ProxyAuthenticationRequired)
                    {
                        // The bare throw keeps the original exception and its stack trace.
                        if (ProxySettingsEnsure == null || !ProxySettingsEnsure()) { throw; }
                    }
                    else { throw; }
                }
            }
        }

        /// <summary>
        /// The caller's aData becomes the parameter's SerialKey.
        /// </summary>
        private static RegistrationLogParameter RegistrationLogParameterPrepare(string aData, long aWindowsID, long aUserID, long aInstallationID)
        {
            return new RegistrationLogParameter(aData, aWindowsID, aUserID, aInstallationID);
        }

        #region Methods

        /// <summary>
        /// Document/literal wrapped binding. The service returns a single object, so results[0] is
        /// the whole reply and is cast to DiscountGetResult.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethod("DesktopLicWebService/LicenseDiscountGet", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LicenseDiscountGet(DiscountGetParameter aParameter, out DiscountGetResult aResult)
        {
            object[] results = this.Invoke("LicenseDiscountGet", new object[] { aParameter });
            aResult = (DiscountGetResult)results[0];
        }

        [System.Web.Services.Protocols.SoapDocumentMethod("DesktopLicWebService/LicenseMailMessageGet", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LicenseMailMessageGet(MessageGetParameter aParameter, out MessageGetResult aResult)
        {
            object[] results = this.Invoke("LicenseMailMessageGet", new object[] { aParameter });
            aResult = (MessageGetResult)results[0];
        }

        [System.Web.Services.Protocols.SoapDocumentMethod("DesktopLicWebService/RegistrationCheck", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RegistrationCheck(RegistrationCheckParameter aParameter, out RegistrationCheckResult aResult)
        {
            object[] results = this.Invoke("RegistrationCheck", new object[] { aParameter });
            aResult = (RegistrationCheckResult)results[0];
        }

        [System.Web.Services.Protocols.SoapDocumentMethod("DesktopLicWebService/RegistrationLog", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RegistrationLog(RegistrationLogParameter aParameter, out ResultBase aResult)
        {
            object[] results = this.Invoke("RegistrationLog", new object[] { aParameter });
            aResult = (ResultBase)results[0];
        }

        [System.Web.Services.Protocols.SoapDocumentMethod("DesktopLicWebService/ProductPaymentUrlGet", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ProductPaymentUrlGet(ProductPaymentUrlParameter aParameter, out ProductPaymentUrlResult aResult)
        {
            object[] results = this.Invoke("ProductPaymentUrlGet", new object[] { aParameter });
            aResult = (ProductPaymentUrlResult)results[0];
        }

        #endregion

        #region Public Functions
        //--------------------------------------------<	Public Functions	>-----------------------------

        public System.Guid LicenseDiscountGet(string aFrom, string aFromName, string aMailMessage, string aContactEmail1, string aContactName1, string aContactEmail2, string aContactName2, string aContactEmail3, string aContactName3, int aLCID)
        {
            // aFrom is stored as Email and aFromName as Name. The contact pairs are copied in
            // order, and aLCID becomes Language.
            DiscountGetParameter Parameter = new DiscountGetParameter();
            Parameter.Contact1Email = aContactEmail1;
            Parameter.Contact2Email = aContactEmail2;
            Parameter.Contact3Email = aContactEmail3;
            Parameter.Contact1Name = aContactName1;
            Parameter.Contact2Name = aContactName2;
            Parameter.Contact3Name = aContactName3;
            Parameter.Email = aFrom;
            Parameter.Name = aFromName;
            Parameter.MailMessage = aMailMessage;
            Parameter.Language = aLCID;

            DiscountGetResult Result;
            LicenseDiscountGet(Parameter, out Result);
            // Only sError is treated as failure, and any other status is accepted. The thrown
            // exception carries the short message, with the server's full text as its inner
            // exception.
            if (Result.Status == Status.sError) { throw new FrameworkBase.Exceptions.ExceptionFramework(Result.ExceptionMessage, new FrameworkBase.Exceptions.ExceptionFramework (Result.ExceptionFullText)); }
            // Returns only the Guid, and Guid.Empty if the server set none. The reply's boolean
            // Result is not checked here.
            return Result.Guid;
        }

        public string LicenseMailMessageGet()
        {
            MessageGetResult Result;
            // The language is the LCID of the current thread's culture, for example 1033 under
            // en-US.
            LicenseMailMessageGet(new MessageGetParameter(System.Threading.Thread.CurrentThread.CurrentCulture.LCID), out Result);
            if (Result.Status == Status.sError) { throw new FrameworkBase.Exceptions.ExceptionFramework(Result.ExceptionMessage, new FrameworkBase.Exceptions.ExceptionFramework(Result.ExceptionFullText)); }
            return Result.Message;
        }

        private string Ticket
        {
            // The first read stores DateTime.Now formatted in the current culture, and later reads
            // return that same string. As a result, every RegistrationCheck on this proxy sends
            // the same ticket.
            get { return string.IsNullOrEmpty(_Ticket) ? _Ticket = System.DateTime.Now.ToString() : _Ticket; }
        }

        public bool RegistrationCheck(int aKeyNumber)
        {
            RegistrationCheckResult Result;
            RegistrationCheck(new RegistrationCheckParameter(aKeyNumber, Ticket), out Result);
            
            // A server error is raised as ExceptionLicense of type eltErrorServerComunication,
            // checked before the ticket.
            if (Result.Status == Status.sError) { throw new ExceptionLicense(Result.ExceptionMessage, ExceptionLicenseType.eltErrorServerComunication, new FrameworkBase.Exceptions.ExceptionFramework(Result.ExceptionFullText)); }
            // The server must echo the ticket it was sent. A different value raises eltBadTicket,
            // even when the status is not sError.
            if (Ticket != Result.Ticket) { throw new ExceptionLicense(ExceptionLicenseType.eltBadTicket); }
            return Result.Result;
        }

        public void RegistrationLog(string aData, long aWindowsID, long aUserID, long aInstallationID)
        {
            ResultBase Result;
            RegistrationLog(RegistrationLogParameterPrepare(aData, aWindowsID, aUserID, aInstallationID), out Result);
            if (Result.Status == Status.sError) { throw new FrameworkBase.Exceptions.ExceptionFramework(Result.ExceptionMessage, new FrameworkBase.Exceptions.ExceptionFramework(Result.ExceptionFullText)); }
        }

        public string ProductPaymentUrlGet(int aLCID, bool aIsDiscount, System.Guid aDiscountGuid)
        {
            ProductPaymentUrlResult Result;
            // Each field is set explicitly, so the parameter's read-back defaults do not apply
            // here.
            ProductPaymentUrlParameter Parameter = new ProductPaymentUrlParameter();
            Parameter.IsDiscount = aIsDiscount;
            Parameter.Language = aLCID;
            Parameter.DiscountGuid = aDiscountGuid;
            ProductPaymentUrlGet(Parameter, out Result);
            if (Result.Status == Status.sError) { throw new FrameworkBase.Exceptions.ExceptionFramework(Result.ExceptionMessage, new FrameworkBase.Exceptions.ExceptionFramework(Result.ExceptionFullText)); }
            return Result.Url;
        }
        #endregion
    }
}
