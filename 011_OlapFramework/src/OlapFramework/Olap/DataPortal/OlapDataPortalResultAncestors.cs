/*
 * Serializable result that holds a jagged array of unique names and an array of objects reported
 * as not found. The constructor builds both once from ArrayLists, and both are then read-only.
 */
using System;
using System.Collections;
using FrameworkBase;
using FrameworkBase.Data;

namespace OlapFramework.Olap.DataPortal
{
	/// <summary>
	/// OlapDataPortalResultAncestors Not serializable; Allowed Threading: yes is instance data, no is static data, instance is already thread-safe, static is thread-safe
	/// </summary>
	[Serializable]
	public class OlapDataPortalResultAncestors : XmlSerializableBase
	{
		#region Manual

		#region variables

		private object[] _NotFoundObjects;

		private string[][] _UniqueNames;

		#endregion // variables

		#region Construction

		/// <summary>
		/// Leaves both arrays null, so readers of a default instance must handle null.
		/// </summary>
		public OlapDataPortalResultAncestors()
		{
		} // OlapDataPortalResultAncestors.OlapDataPortalResultAncestors

		/// <summary>
		/// Each element of aUniqueNames must be a string[], or the foreach cast throws
		/// InvalidCastException. The inner arrays are stored by reference, not copied, so later
		/// changes to them show here.
		/// </summary>
		public OlapDataPortalResultAncestors(ArrayList aUniqueNames, ArrayList aNotFoundObjects)
		{
			this._UniqueNames = new string[aUniqueNames.Count][];
			int t=0;
			foreach (string[] i in aUniqueNames)
			{
				this._UniqueNames[t++] = i;
			}
			this._NotFoundObjects = (object[])aNotFoundObjects.ToArray(FrameworkBaseDefs.TYPE_OBJECT);
		} // OlapDataPortalResultAncestors.OlapDataPortalResultAncestors

		#endregion // Construction

		#region GetSet.read
		public object[] NotFoundObjects {get {return _NotFoundObjects;}}
		public string[][] UniqueNames {get {return _UniqueNames;}}
		#endregion // GetSet read: NotFoundObjects, UniqueNames

		#endregion // Manual
	}
}
