<%-- Stand-in for the vendor's licence web service (DesktopLicWebService): it refuses every request with Status.sError and a message, so no key is ever confirmed or registered online. --%>
<%@ WebService Language="C#" Class="DesktopLicWebService" %>
using System;
using System.Web.Services;
using BATDesktopLicenser.Proxy.Parameters;
using BATDesktopLicenser.Proxy.Results;

[WebService(Namespace = "DesktopLicWebService")]
public class DesktopLicWebService : WebService
{
	private const string REFUSAL = "The licence service refuses all requests here.";

	/// <summary>Marks the result as failed with the refusal message, which the client raises as an exception.</summary>
	private static T Refuse<T>(T aResult) where T : ResultBase
	{
		aResult.Exception = new InvalidOperationException(REFUSAL);
		return aResult;
	}

	[WebMethod]
	public void RegistrationCheck(RegistrationCheckParameter aParameter, out RegistrationCheckResult aResult) { aResult = Refuse(new RegistrationCheckResult()); }

	[WebMethod]
	public void RegistrationLog(RegistrationLogParameter aParameter, out ResultBase aResult) { aResult = Refuse(new ResultBase()); }

	[WebMethod]
	public void LicenseMailMessageGet(MessageGetParameter aParameter, out MessageGetResult aResult) { aResult = Refuse(new MessageGetResult()); }

	[WebMethod]
	public void LicenseDiscountGet(DiscountGetParameter aParameter, out DiscountGetResult aResult) { aResult = Refuse(new DiscountGetResult()); }

	[WebMethod]
	public void ProductPaymentUrlGet(ProductPaymentUrlParameter aParameter, out ProductPaymentUrlResult aResult) { aResult = Refuse(new ProductPaymentUrlResult()); }
}
