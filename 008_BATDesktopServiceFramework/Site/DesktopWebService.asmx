<%@ WebService Language="C#" Class="DesktopWebService" %>
// The desktop web service: UpdateCheck, ErrorLog and EmailCheck of DesktopWebServiceBase.
[System.Web.Services.WebService(Namespace = "DesktopWebService")]
public class DesktopWebService : BATDesktopServiceFramework.Web.Services.DesktopWebServiceBase { }
