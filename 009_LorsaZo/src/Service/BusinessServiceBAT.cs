using System.Windows.Forms;

namespace LorsaZo.Service
{
	/// <summary>
	/// BL WebService для BAT
	/// </summary>
	public class BATWebService : FrameworkBase.Service.WebServiceBase
	{
		/// <summary>
		///  онструктор
		/// </summary>
		public BATWebService()
		{}

		/// <summary>
		///  онфиг-валидаци€
		/// </summary>
		protected override void ConfigValidate()
		{
			// Base validation runs first, then the BAT server sections are checked; a missing
			// section surfaces as ExceptionConfig from ServerConfigValidate.
			base.ConfigValidate();
			Utils.ConfigUtils.ServerConfigValidate();
		}
	}

	/// <summary>
	/// Ѕизнес сервис OlapDataPortal-а дл€ BAT.
	/// </summary>
	public class BATOlapDataPortalService : OlapFramework.Olap.DataPortal.OlapDataPortalWebServiceBase
	{
		/// <summary>
		/// онструктор
		/// </summary>
		public BATOlapDataPortalService() : base()
		{
		}
		/// <summary>
		///  онфиг-валидаци€ в сервисах
		/// </summary>
		protected override void ConfigValidate()
		{
			// Same order as in BATWebService, so both services require the same server sections.
			base.ConfigValidate();
			Utils.ConfigUtils.ServerConfigValidate();
		}
	}
}
