using System;

namespace OlapFramework.Olap.DataPortal
{
	/// <summary>
	/// OlapDataPortalResultMDDataSet. Serializable; Allowed Threading: yes is instance data, no is static data, instance is already thread-safe, static is thread-safe
	/// </summary>
	[Serializable]
	public class OlapDataPortalResultMDDataSet : FrameworkBase.Data.XmlSerializableBase
	{
		#region Manual

		#region variables

		private string _MDDataSet;

		#endregion // variables

		#region Construction

		/// <summary>
		/// Leaves MDDataSet null, so readers must handle a result that carries no data set.
		/// </summary>
		public OlapDataPortalResultMDDataSet()
		{
		} // OlapDataPortalResultMDDataSet.OlapDataPortalResultMDDataSet

		public OlapDataPortalResultMDDataSet(string aMDDataSet)
		{
			this._MDDataSet = aMDDataSet;
		} // OlapDataPortalResultMDDataSet.OlapDataPortalResultMDDataSet

		#endregion // Construction

		#region GetSet.read
		public string MDDataSet {get {return _MDDataSet;}}
		#endregion // GetSet read: MDDataSet


		#endregion // Manual
	}
}
