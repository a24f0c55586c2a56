using FrameworkBase.Business.DataPortal;
using FrameworkBase.Collections;

namespace FrameworkBase.Log.DataPortal
{
	/// <summary>
	/// Creates and caches the log portals of LogDataPortalMap by ID.
	/// </summary>
	public static class LogDataPortalFactory
	{
		#region Variables
		private static readonly NameValueCollectionEx _Portals = new NameValueCollectionEx();
		#endregion

		/// <summary>
		/// Creates a portal for every configured description not cached yet.
		/// </summary>
		public static void AllDataPortalsInitialize()
		{
			lock (_Portals)
			{
				foreach (DataPortalDescription tDescription in LogDataPortalMap.Portals)
					if (!_Portals.Contains(tDescription.ID))
						_Portals.Add(tDescription.ID, tDescription.IsLocal ? new LogDataPortalBase(tDescription) : new LogDataPortalRemote(tDescription));
			}
		}

		public static NameValueCollectionEx DataPortals { get { return _Portals; } }
	}
}
