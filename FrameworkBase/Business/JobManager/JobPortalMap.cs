using System.Configuration;
using FrameworkBase.Business.DataPortal;
using FrameworkBase.Config;

namespace FrameworkBase.Business.JobManager
{
	/// <summary>
	/// Section "jobPortalSection": the job (scheduler) portals, &lt;jobPortals&gt;&lt;dataPortal id="..." isLocal="..." url="..." /&gt;&lt;/jobPortals&gt;.
	/// </summary>
	public class JobPortalMap : ConfigMapBase
	{
		#region Variables
		private const string P_portals = "jobPortals";
		public const string SECTION_NAME = "jobPortalSection";
		private static JobPortalMap _Instance;
		#endregion

		public JobPortalMap() { }

		[ConfigurationProperty(P_portals)]
		public DataPortalConfigCollection ConfigPortals
		{
			get { return (DataPortalConfigCollection)this[P_portals]; }
			set { this[P_portals] = value; }
		}

		#region Instance
		public static DataPortalConfigCollection Portals { get { return Instance.ConfigPortals; } }

		private static JobPortalMap Instance
		{
			get
			{
				if (_Instance == null || !AllowCachedInstance) _Instance = (JobPortalMap)InstanceGet(SECTION_NAME);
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
