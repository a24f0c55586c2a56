using System.Configuration;
using FrameworkBase.Business.DataPortal;
using FrameworkBase.Config;

namespace FrameworkBase.Log.DataPortal
{
	/// <summary>
	/// Section "logDataPortalSection": the log portals, &lt;logDataPortals&gt;&lt;dataPortal id="..." isLocal="..." url="..." /&gt;&lt;/logDataPortals&gt;.
	/// </summary>
	public class LogDataPortalMap : ConfigMapBase
	{
		#region Variables
		private const string P_portals = "logDataPortals";
		public const string SECTION_NAME = "logDataPortalSection";
		private static LogDataPortalMap _Instance;
		#endregion

		public LogDataPortalMap() { }

		[ConfigurationProperty(P_portals)]
		public DataPortalConfigCollection ConfigPortals
		{
			get { return (DataPortalConfigCollection)this[P_portals]; }
			set { this[P_portals] = value; }
		}

		#region Instance
		public static DataPortalConfigCollection Portals { get { return Instance.ConfigPortals; } }

		private static LogDataPortalMap Instance
		{
			get
			{
				if (_Instance == null || !AllowCachedInstance) _Instance = (LogDataPortalMap)InstanceGet(SECTION_NAME);
				return _Instance;
			}
		}

		/// <summary>
		/// Drops the cached section, so the next access reads the configuration again.
		/// </summary>
		public static void Clear()
		{
			_Instance = null;
		}
		#endregion
	}
}
