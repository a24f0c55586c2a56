using System.Configuration;
using FrameworkBase.Config;

namespace OlapFramework.Olap.DataPortal
{
	/// <summary>
	/// Mapping configuration for section type <see cref="OlapDataPortalMap"/>:
	/// <code>
	/// &lt;olapDataPortalSection&gt;
	///		&lt;olapDataPortals&gt;
	///			&lt;olapDataPortal id="1" embedded="false" statistics="false" url="http://localhost/OlapDataPortalServer/default1.aspx" /&gt;
	///			&lt;olapDataPortal id="2" embedded="false" statistics="false" url="http://localhost/OlapDataPortalServer/default1.aspx" /&gt;
	///		&lt;/olapDataPortals&gt;
	///	&lt;/olapDataPortalSection&gt;
	/// </code>
	/// </summary>
	public class OlapDataPortalMap : ConfigMapBase
	{
		#region Manual

		#region variables

		private const string P_olapDataPortals = "olapDataPortals";

		public const string SECTION_NAME = "olapDataPortalSection";

		private static OlapDataPortalMap _Instance = null;

		#endregion // variables

		public OlapDataPortalMap()
		{
		} // OlapDataPortalMap.OlapDataPortalMap

		[ConfigurationProperty(P_olapDataPortals)]
		public OlapDataPortalConfigCollection ConfigDataPortals
		{
			get {return (OlapDataPortalConfigCollection) this[P_olapDataPortals];}
			set {this[P_olapDataPortals] = value;}
		}

		#region Instance

		/// <summary>
		/// The setter changes the cached section instance. A later re-read, after Clear or when
		/// caching is off, drops that change.
		/// </summary>
		public static OlapDataPortalConfigCollection DataPortals
		{
			get {return Instance.ConfigDataPortals;}
			set {Instance.ConfigDataPortals = value;}
		}

		/// <summary>
		/// When AllowCachedInstance is false, the section is read again on every access. Otherwise
		/// the first read is kept until Clear is called.
		/// </summary>
		private static OlapDataPortalMap Instance
		{
			get
			{
				if (_Instance == null || !AllowCachedInstance)
				{
					_Instance = (OlapDataPortalMap) InstanceGet(SECTION_NAME);
				}
				return _Instance;
			}
		}

		/// <summary>
		/// Use it if you want to call read on GetMap after InstanceSet
		/// </summary>
		public static void Clear()
		{
			_Instance = null;
		} // OlapDataPortalMap.Clear

		#endregion // Instance


		#endregion // Manual
	}
}
