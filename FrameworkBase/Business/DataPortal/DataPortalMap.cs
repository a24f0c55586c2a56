using System.Configuration;
using FrameworkBase.Config;

namespace FrameworkBase.Business.DataPortal
{
	/// <summary>
	/// Section "dataPortalSection" of the configuration:
	/// &lt;dataPortalSection&gt;&lt;dataPortals&gt;&lt;dataPortal id="Default" ... /&gt;&lt;/dataPortals&gt;&lt;/dataPortalSection&gt;
	/// </summary>
	public class DataPortalMap : ConfigMapBase
	{
		#region Variables
		private const string P_dataPortals = "dataPortals";
		public const string SECTION_NAME = "dataPortalSection";
		private static DataPortalMap _Instance;
		#endregion

		public DataPortalMap() { }

		[ConfigurationProperty(P_dataPortals)]
		public DataPortalConfigCollection ConfigDataPortals
		{
			get { return (DataPortalConfigCollection)this[P_dataPortals]; }
			set { this[P_dataPortals] = value; }
		}

		#region Instance
		public static DataPortalConfigCollection DataPortals { get { return Instance.ConfigDataPortals; } }

		private static DataPortalMap Instance
		{
			get
			{
				if (_Instance == null || !AllowCachedInstance) _Instance = (DataPortalMap)InstanceGet(SECTION_NAME);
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
