using System.Web.Services;
using FrameworkBase.Service;

namespace FrameworkBase.Business.JobManager
{
	/// <summary>
	/// Server side of the job portals.
	/// </summary>
	[WebService(Namespace = "JobPortalRemote")]
	public abstract class JobPortalWebServiceBase : WebServiceBase
	{
	}
}
