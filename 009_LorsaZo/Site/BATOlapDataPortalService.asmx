<%@ WebService Language="C#" Class="BATOlapDataPortalService" %>
// The remote OLAP data portal (011's OlapDataPortalRemote calls it), under the namespace its client uses.
[System.Web.Services.WebService(Namespace = "OlapDataPortalRemote")]
public class BATOlapDataPortalService : LorsaZo.Service.BATOlapDataPortalService { }
