using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;


using OlapFramework.Olap.Attributes;

namespace OlapFramework.Olap.DataPortal
{
	/// <summary>
	/// - Construction.
	/// 
	/// Not serializable; Allowed Threading: yes is instance data, no is static data, instance is already thread-safe, static is thread-safe
	/// </summary>
	public class OlapDataPortalLocal : OlapDataPortalBase
	{
		private bool _Statistics;

		#region Construction

		/// <summary><para>Construction</para></summary>
		public OlapDataPortalLocal(OlapDataPortalDescription aDataPortalDescription) : base(aDataPortalDescription)
		{
			// The flag is read once here, so later changes to the description do not reach this
			// portal.
			_Statistics = aDataPortalDescription.Statistics;
		} // OlapDataPortalLocal.OlapDataPortalLocal

		#endregion // Construction

		#region GetSet.read
		/// <summary>
		/// All local portals share one executor instance; only the statistics flag differs per
		/// portal.
		/// </summary>
		protected internal override IOlapDataPortalExecutor Executor {get {return OlapDataPortalExecutorLocal.Instance;}}
		public bool Statistics {get {return _Statistics;}}
		#endregion // GetSet.read
	}
}
