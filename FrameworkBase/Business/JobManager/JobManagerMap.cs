using System.Configuration;
using FrameworkBase.Business.DataPortal;
using FrameworkBase.Config;

namespace FrameworkBase.Business.JobManager
{
	/// <summary>
	/// Section "jobManagerSection": the job managers (schedulers) the job portals hand jobs to, &lt;jobManagers&gt;&lt;dataPortal id="..." url="..." /&gt;&lt;/jobManagers&gt;.
	/// </summary>
	public class JobManagerMap : ConfigMapBase
	{
		#region Variables
		private const string P_portals = "jobManagers";
		public const string SECTION_NAME = "jobManagerSection";
		private static JobManagerMap _Instance;
		#endregion

		public JobManagerMap() { }

		[ConfigurationProperty(P_portals)]
		public DataPortalConfigCollection ConfigPortals
		{
			get { return (DataPortalConfigCollection)this[P_portals]; }
			set { this[P_portals] = value; }
		}

		#region Instance
		public static DataPortalConfigCollection Portals { get { return Instance.ConfigPortals; } }

		private static JobManagerMap Instance
		{
			get
			{
				if (_Instance == null || !AllowCachedInstance) _Instance = (JobManagerMap)InstanceGet(SECTION_NAME);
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
