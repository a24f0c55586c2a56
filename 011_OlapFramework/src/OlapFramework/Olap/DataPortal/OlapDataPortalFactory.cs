/*
 * Maps a class to a data portal through the ID on its OlapDataPortalAttribute, and keeps one
 * portal per ID in a static cache shared by all callers. OlapDataPortalCreate reads the ID and
 * returns the cached portal. If none is cached, it builds one from the matching OlapDataPortalMap
 * description and stores it. AllDataPortalsInitialize fills the cache for each configured
 * description ahead of time. Both hold the cache lock, so each ID is built once.
 */
using System;

using FrameworkBase.Collections;
using FrameworkBase.Exceptions;

using OlapFramework.Exceptions;
using OlapFramework.Olap.Attributes;

namespace OlapFramework.Olap.DataPortal
{
	/// <summary>
	/// OlapDataPortalFactory. Not serializable; Allowed Threading: yes is instance data, no is static data, instance is already thread-safe, static is thread-safe
	/// </summary>
	public class OlapDataPortalFactory
	{
		#region Manual

		#region variables

		/// <summary>
		/// Cache from portal ID to OlapDataPortalBase; it is also the lock object for both methods
		/// below.
		/// </summary>
		private static NameValueCollectionEx _DataPortals = new NameValueCollectionEx();

		#endregion // variables

		#region Construction

		public OlapDataPortalFactory()
		{
		} // OlapDataPortalFactory.OlapDataPortalFactory

		#endregion // Construction

		#region GetSet.read
		public static NameValueCollectionEx DataPortals {get {return _DataPortals;}}
		#endregion // GetSet read: DataPortals

		private static OlapDataPortalBase DataPortalCreate(OlapDataPortalDescription aDataPortalDescription)
		{
			// The description's IsLocal flag alone decides between a local and a remote portal.
			if (aDataPortalDescription.IsLocal)
			{
				return new OlapDataPortalLocal(aDataPortalDescription);
			}
			return new OlapDataPortalRemote(aDataPortalDescription);
		} // OlapDataPortalFactory.DataPortalCreate

		/// <summary>
		/// Takes the ID from the first OlapDataPortalAttribute found on the type or its ancestors,
		/// since inherit is true. A class without one throws ExceptionOlapDataPortal.
		/// </summary>
		private static string DataPortalIDGet(Type aClassType)
		{
			object[] tAttributes = aClassType.GetCustomAttributes(OlapFrameworkDefs.TYPE_OlapDataPortalAttribute, true);
			if (tAttributes.Length == 0)
			{
				throw new ExceptionOlapDataPortal(
					"Class '" + aClassType.Name + "' does not have '" + OlapFrameworkDefs.TYPE_OlapDataPortalAttribute.FullName + "' attribute.",
					ExceptionKind.Error);
			}
			return ((OlapDataPortalAttribute) tAttributes[0]).ID;
		} // OlapDataPortalFactory.DataPortalIDGet

		public static void AllDataPortalsInitialize()
		{
			lock (_DataPortals)
			{
				foreach (OlapDataPortalDescription tDescription in OlapDataPortalMap.DataPortals)
				{
					// IDs cached by an earlier call keep their existing portal.
					if (DataPortals.Contains(tDescription.ID)) continue;
					DataPortals.Add(tDescription.ID, DataPortalCreate(tDescription));
				}
			}
		} // OlapDataPortalFactory.AllDataPortalsInitialize

		public static OlapDataPortalBase OlapDataPortalCreate(Type aClassType)
		{
			// Read outside the lock, so a class without the attribute throws before the cache is
			// touched.
			string tID = DataPortalIDGet(aClassType);
			lock (_DataPortals)
			{
				object tCached;
				if (_DataPortals.Find(tID, out tCached))
				{
					return (OlapDataPortalBase) tCached;
				}
				object tDescription;
				if (OlapDataPortalMap.DataPortals.Find(tID, out tDescription))
				{
					OlapDataPortalBase rDataPortal = DataPortalCreate((OlapDataPortalDescription) tDescription);
					_DataPortals.Add(tID, rDataPortal);
					return rDataPortal;
				}
				// An ID missing from the configuration yields null and is not cached, so the next
				// call looks it up again.
				return null;
			}
		} // OlapDataPortalFactory.OlapDataPortalCreate

		#endregion // Manual
	}
}
