using System;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;

namespace FrameworkBase.Business.DataPortal
{
	/// <summary>
	/// Creates and caches the configured business data portals by ID.
	/// </summary>
	public static class DataPortalFactory
	{
		#region Variables
		public const string DEFAULT_ID = "Default";
		private static readonly NameValueCollectionEx _DataPortals = new NameValueCollectionEx();
		#endregion

		#region Methods
		private static DataPortalBase DataPortalCreate(DataPortalDescription aDescription)
		{
			if (aDescription.IsLocal) return new DataPortalLocal(aDescription);
			return new DataPortalRemote(aDescription);
		}

		/// <summary>
		/// ID of the DataPortalAttribute of aType (inherited), or "Default" when it has none.
		/// </summary>
		public static string DataPortalIDGet(Type aType)
		{
			object[] tAttributes = aType.GetCustomAttributes(typeof(DataPortalAttribute), true);
			return tAttributes.Length == 0 ? DEFAULT_ID : ((DataPortalAttribute)tAttributes[0]).ID;
		}

		/// <summary>
		/// Creates a portal for every configured description not cached yet.
		/// </summary>
		public static void AllDataPortalsInitialize()
		{
			lock (_DataPortals)
			{
				foreach (DataPortalDescription tDescription in DataPortalMap.DataPortals)
					if (!_DataPortals.Contains(tDescription.ID)) _DataPortals.Add(tDescription.ID, DataPortalCreate(tDescription));
			}
		}

		/// <summary>
		/// The cached portal of aType's portal ID, created on first use.
		/// </summary>
		public static DataPortalBase DataPortalCreate(Type aType)
		{
			return DataPortalCreate(DataPortalIDGet(aType));
		}

		/// <summary>
		/// The cached portal with aID, created on first use; throws when the configuration has no such portal.
		/// </summary>
		public static DataPortalBase DataPortalCreate(string aID)
		{
			lock (_DataPortals)
			{
				object tFound;
				if (_DataPortals.Find(aID, out tFound)) return (DataPortalBase)tFound;
				foreach (DataPortalDescription tDescription in DataPortalMap.DataPortals)
				{
					if (tDescription.ID != aID) continue;
					DataPortalBase rDataPortal = DataPortalCreate(tDescription);
					_DataPortals.Add(aID, rDataPortal);
					return rDataPortal;
				}
			}
			throw new ExceptionFramework("Data portal '" + aID + "' is not configured in section '" + DataPortalMap.SECTION_NAME + "'.", ExceptionKind.Configuration);
		}
		#endregion

		#region Properties
		public static NameValueCollectionEx DataPortals { get { return _DataPortals; } }
		#endregion
	}
}
