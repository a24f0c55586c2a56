using System.Web.Services;
using FrameworkBase.Exceptions;
using FrameworkBase.Service;

namespace FrameworkBase.Log.DataPortal
{
	/// <summary>
	/// Server side of the log portals; refuses to serve while the server's logging is not configured.
	/// </summary>
	[WebService(Namespace = "LogDataPortalRemote")]
	public abstract class LogDataPortalWebServiceBase : WebServiceBase
	{
		/// <summary>
		/// True when the server's log settings are usable.
		/// </summary>
		protected virtual bool IsLogConfigured { get { return true; } }

		protected override void ConfigValidate()
		{
			base.ConfigValidate();
			if (!IsLogConfigured) throw new ExceptionFramework("The log of the server is not configured.", ExceptionKind.Configuration);
		}
	}
}
