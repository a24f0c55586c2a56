<%@ Application Language="C#" %>
<script runat="server">
	// The service's Logger writes into <site>/Logs.
	protected void Application_Start(object aSender, EventArgs aArgs)
	{
		BATDesktopServiceFramework.BATDesktopServiceFrameworkDefs.APPLICATION_DIRECTORY = HttpRuntime.AppDomainAppPath;
	}
</script>
