using FrameworkBase.Business.DataPortal;
using FrameworkBase.Collections;

namespace FrameworkBase.Business.JobManager
{
	/// <summary>
	/// Creates and caches the job portals of JobPortalMap by ID.
	/// </summary>
	public static class JobPortalFactory
	{
		#region Variables
		private static readonly NameValueCollectionEx _Portals = new NameValueCollectionEx();
		#endregion

		/// <summary>
		/// Creates a portal for every configured description not cached yet.
		/// </summary>
		public static void AllJobPortalsInitialize()
		{
			lock (_Portals)
			{
				foreach (DataPortalDescription tDescription in JobPortalMap.Portals)
					if (!_Portals.Contains(tDescription.ID))
						_Portals.Add(tDescription.ID, tDescription.IsLocal ? new JobPortalBase(tDescription) : new JobPortalRemote(tDescription));
			}
		}

		public static NameValueCollectionEx JobPortals { get { return _Portals; } }
	}
}
