/*
 * Job portal web service that adds the application's server configuration checks to the base
 * validation.
 */
using FrameworkBase.Business.JobManager;
using LorsaZo.Utils;

namespace LorsaZo.Service
{
	public class BATJobPortalService : JobPortalWebServiceBase
	{
		#region Constructors
		
		/// <summary>Constructor</summary>
		public BATJobPortalService() {}
		
		#endregion
		#region Methods

		/// <summary>
		/// The base checks run first, then the application's server configuration checks.
		/// </summary>
		protected override void ConfigValidate()
		{
			base.ConfigValidate();
			ConfigUtils.ServerConfigValidate();
		}
		#endregion
	}
}
