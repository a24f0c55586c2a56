<%@ WebService Language="C#" Class="BATDataPortalService" %>
// The business-object data portal (FrameworkBase's DataPortalRemote calls it), under the namespace its client uses.
[System.Web.Services.WebService(Namespace = FrameworkBase.Business.DataPortal.DataPortalRemoteProxy.NAMESPACE)]
public class BATDataPortalService : LorsaZo.Service.BATDataPortalService { }
