using System;

namespace OlapFramework.Olap.DataPortal
{
	/// <summary>
	/// OlapDataPortalResultStatus. Serializable; Allowed Threading: yes is instance data, no is static data, instance is already thread-safe, static is thread-safe
	/// </summary>
	[Serializable]
	public class OlapDataPortalResultStatus : FrameworkBase.Data.XmlSerializableBase
	{
		#region Manual

		#region variables

		private bool _Status;

		#endregion // variables

		#region Construction

		public OlapDataPortalResultStatus()
		{
		} // OlapDataPortalResultStatus.OlapDataPortalResultStatus

		public OlapDataPortalResultStatus(bool aStatus)
		{
			this._Status = aStatus;
		} // OlapDataPortalResultStatus.OlapDataPortalResultStatus

		#endregion // Construction

		#region GetSet.read
		/// <summary>
		/// Status is settable, so a result's status can change after construction.
		/// </summary>
		public bool Status {get {return _Status;} set {_Status = value;}}
		#endregion // GetSet read: Status


		#endregion // Manual
	}
}
