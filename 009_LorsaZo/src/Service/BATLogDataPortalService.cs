/*
 * Log data portal web service that adds server configuration checks and reports logging as
 * configured only when the log section is valid.
 */
using FrameworkBase.Log.DataPortal;
using LorsaZo.Utils;

namespace LorsaZo.Service
{
	public class BATLogDataPortalService : LogDataPortalWebServiceBase
	{
		#region Constructors
		
		/// <summary>Constructor</summary>
		public BATLogDataPortalService() {}
		
		#endregion
		#region Methods

		protected override void ConfigValidate()
		{
			base.ConfigValidate();
			ConfigUtils.ServerConfigValidate();
		}
		
		/// <summary>
		/// Logging counts as configured only when the log configuration section passes validation.
		/// </summary>
		protected override bool IsLogConfigured { get { return ConfigUtils.IsLogSectionValid; } }

		#endregion
	}
}
